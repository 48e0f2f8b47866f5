using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music, sound effects and racer voices. Plays through AudioSources on one object kept across
/// scenes: one source for the music and a set of effect sources, reused once they stop. The
/// music and effect switches are saved in PlayerPrefs (EnableBGM, EnableSfx; on by default).
/// Effects come from text lists (LocalConfig/EffectSoundList...), one effect a line: the
/// SoundEffectType name, a tab or spaces, and the clip path under Resources; empty lines and lines
/// starting with // are skipped. Voices are Sounds/Character/&lt;racer id&gt;/&lt;VoiceType name&gt;.
/// </summary>
public class ssAudioManager
{
    private const string BgmKey = "EnableBGM";
    private const string SfxKey = "EnableSfx";
    private const string BgmPath = "Sounds/Music/";
    private const string RockFallPath = "Sounds/RockFall/";
    private const string CharacterPath = "Sounds/Character/";

    /// <summary>
    /// At most this many effects sound at once; a further one is dropped.
    /// </summary>
    private const int MaxSfxSources = 32;

    private static ssAudioManager mInstance = null;
    public static ssAudioManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ssAudioManager();
            }
            return mInstance;
        }
    }

    private static float mBgmVolume = 1f;
    private static float mSfxVolume = 1f;
    private static bool mMute = false;
    private static bool mPaused = false;

    private GameObject mRoot = null;
    private AudioSource mBgmSource = null;
    private List<AudioSource> mSfxSources = new List<AudioSource>();
    // The volume each effect source was asked for, before the global effect volume.
    private Dictionary<AudioSource, float> mSfxBaseVolume = new Dictionary<AudioSource, float>();
    private List<AudioSource> mPausedSources = new List<AudioSource>();
    // Clips loaded by PlaySfxOnce, released when their source has stopped.
    private Dictionary<AudioSource, AudioClip> mOnceClips = new Dictionary<AudioSource, AudioClip>();

    private Dictionary<SoundEffectType, AudioClip> mEffects = new Dictionary<SoundEffectType, AudioClip>();
    private AudioClip[] mVoices = new AudioClip[(int)VoiceType.COUNT];
    private AudioClip[] mRockFallEffects = new AudioClip[(int)RockModeSoundEffect.COUNT];

    // Effects of these types do not overlap: while one plays, another of its type is not started.
    private Dictionary<SoundEffectType, AudioSource> mPlayOnlyOnce = new Dictionary<SoundEffectType, AudioSource>();
    private static readonly SoundEffectType[] PlayOnlyOnceTypes = new SoundEffectType[]
    {
        SoundEffectType.ESET_EAT_GOLD,
        SoundEffectType.ESET_EAT_RUBY,
        SoundEffectType.ESET_HELICOPTER_ENGINE,
        SoundEffectType.miniGun_hit,
        SoundEffectType.laser_hit,
        SoundEffectType.missle_hit,
        SoundEffectType.Laser_hit_loop,
        SoundEffectType.NPC_pass,
    };

    private bool mEnableBGM;
    private bool mEnableSfx;
    private BGStatus mCurBGM = BGStatus.BGS_NONE;
    private bool mBgmLoop = true;

    private ssAudioManager()
    {
        mEnableBGM = PlayerPrefs.GetInt(BgmKey, 1) == 1;
        mEnableSfx = PlayerPrefs.GetInt(SfxKey, 1) == 1;
    }

    #region switches and volumes
    public bool EnableBGM
    {
        get { return mEnableBGM; }
        set
        {
            mEnableBGM = value;
            PlayerPrefs.SetInt(BgmKey, value ? 1 : 0);
            PlayerPrefs.Save();
            if (value)
            {
                // The music of the current state starts again.
                if (mCurBGM != BGStatus.BGS_NONE)
                {
                    StartBGM(mCurBGM, mBgmLoop);
                }
            }
            else if (mBgmSource != null)
            {
                mBgmSource.Stop();
            }
        }
    }

    public bool EnableSfx
    {
        get { return mEnableSfx; }
        set
        {
            mEnableSfx = value;
            PlayerPrefs.SetInt(SfxKey, value ? 1 : 0);
            PlayerPrefs.Save();
            if (!value)
            {
                StopAllSoundSfx();
            }
        }
    }

    public static float BgmVolume
    {
        set
        {
            mBgmVolume = Mathf.Clamp01(value);
            Instance.ApplyVolumes();
        }
    }

    public static float SfxVolume
    {
        set
        {
            mSfxVolume = Mathf.Clamp01(value);
            Instance.ApplyVolumes();
        }
    }

    public static bool Mute
    {
        set
        {
            mMute = value;
            ssAudioManager inst = Instance;
            if (inst.mBgmSource != null)
            {
                inst.mBgmSource.mute = value;
            }
            foreach (AudioSource source in inst.mSfxSources)
            {
                if (source != null)
                {
                    source.mute = value;
                }
            }
        }
    }

    /// <summary>
    /// Pauses every playing source (the app went to the background) and resumes them after.
    /// </summary>
    public static void Pause(bool bPause)
    {
        ssAudioManager inst = Instance;
        if (bPause == mPaused)
        {
            return;
        }
        mPaused = bPause;
        if (bPause)
        {
            inst.mPausedSources.Clear();
            if (inst.mBgmSource != null && inst.mBgmSource.isPlaying)
            {
                inst.mPausedSources.Add(inst.mBgmSource);
            }
            foreach (AudioSource source in inst.mSfxSources)
            {
                if (source != null && source.isPlaying)
                {
                    inst.mPausedSources.Add(source);
                }
            }
            foreach (AudioSource source in inst.mPausedSources)
            {
                source.Pause();
            }
        }
        else
        {
            foreach (AudioSource source in inst.mPausedSources)
            {
                if (source != null)
                {
                    source.Play();
                }
            }
            inst.mPausedSources.Clear();
        }
    }

    private void ApplyVolumes()
    {
        if (mBgmSource != null)
        {
            mBgmSource.volume = mBgmVolume;
        }
        foreach (AudioSource source in mSfxSources)
        {
            float baseVolume;
            if (source != null && mSfxBaseVolume.TryGetValue(source, out baseVolume))
            {
                source.volume = baseVolume * mSfxVolume;
            }
        }
    }
    #endregion

    #region sources
    private GameObject Root
    {
        get
        {
            if (mRoot == null)
            {
                mRoot = new GameObject("ssAudioManager");
                UnityEngine.Object.DontDestroyOnLoad(mRoot);
                mBgmSource = null;
                mSfxSources.Clear();
                mSfxBaseVolume.Clear();
                mPausedSources.Clear();
                mOnceClips.Clear();
                foreach (SoundEffectType type in new List<SoundEffectType>(mPlayOnlyOnce.Keys))
                {
                    mPlayOnlyOnce[type] = null;
                }
            }
            return mRoot;
        }
    }

    private AudioSource BgmSource
    {
        get
        {
            GameObject root = Root;
            if (mBgmSource == null)
            {
                mBgmSource = root.AddComponent<AudioSource>();
                mBgmSource.mute = mMute;
                mBgmSource.volume = mBgmVolume;
            }
            return mBgmSource;
        }
    }

    /// <summary>
    /// A source that plays nothing now (a new one while fewer than MaxSfxSources exist); null if
    /// all are busy.
    /// </summary>
    private AudioSource GetFreeSfxSource()
    {
        GameObject root = Root;
        foreach (AudioSource source in mSfxSources)
        {
            if (source != null && !source.isPlaying && !mPausedSources.Contains(source) && !mOnceClips.ContainsKey(source))
            {
                return source;
            }
        }
        if (mSfxSources.Count >= MaxSfxSources)
        {
            return null;
        }
        AudioSource newSource = root.AddComponent<AudioSource>();
        newSource.mute = mMute;
        mSfxSources.Add(newSource);
        return newSource;
    }

    private AudioSource StartSfx(AudioSource source, AudioClip clip, bool loop, float volume)
    {
        source.Stop();
        source.clip = clip;
        source.loop = loop;
        mSfxBaseVolume[source] = volume;
        source.volume = volume * mSfxVolume;
        source.Play();
        return source;
    }

    /// <summary>
    /// Called by ssGame every frame: releases the clips of one-shot sounds that have ended.
    /// </summary>
    public void Update()
    {
        if (mOnceClips.Count == 0 || mPaused)
        {
            return;
        }
        List<AudioSource> ended = null;
        foreach (KeyValuePair<AudioSource, AudioClip> pair in mOnceClips)
        {
            if (pair.Key == null || !pair.Key.isPlaying)
            {
                if (ended == null)
                {
                    ended = new List<AudioSource>();
                }
                ended.Add(pair.Key);
            }
        }
        if (ended == null)
        {
            return;
        }
        foreach (AudioSource source in ended)
        {
            AudioClip clip = mOnceClips[source];
            mOnceClips.Remove(source);
            if (source != null && source.clip == clip)
            {
                source.clip = null;
            }
            Resources.UnloadAsset(clip);
        }
    }
    #endregion

    #region music
    public static void PlayBGM(BGStatus status, bool loop = true)
    {
        ssAudioManager inst = Instance;
        inst.mCurBGM = status;
        inst.mBgmLoop = loop;
        if (inst.mEnableBGM)
        {
            inst.StartBGM(status, loop);
        }
    }

    public static void StopBGM()
    {
        ssAudioManager inst = Instance;
        inst.mCurBGM = BGStatus.BGS_NONE;
        if (inst.mBgmSource != null)
        {
            inst.mBgmSource.Stop();
        }
    }

    private void StartBGM(BGStatus status, bool loop)
    {
        AudioSource source = BgmSource;
        AudioClip clip = Resources.Load(BgmPath + status.ToString(), typeof(AudioClip)) as AudioClip;
        if (clip == null)
        {
            ssLogger.LogWarning("ssAudioManager: no music for " + status);
            return;
        }
        if (source.clip == clip && source.isPlaying)
        {
            return;
        }
        source.Stop();
        source.clip = clip;
        source.loop = loop;
        source.volume = mBgmVolume;
        source.Play();
    }
    #endregion

    #region effects
    /// <summary>
    /// Reads an effect list and loads its clips; the effects of several lists add up.
    /// </summary>
    public void LoadSoundEffectSync(string listPath)
    {
        TextAsset list = Resources.Load(listPath) as TextAsset;
        if (list == null)
        {
            ssLogger.LogWarning("ssAudioManager: no effect list " + listPath);
            return;
        }
        string[] lines = list.text.Split('\n');
        Resources.UnloadAsset(list);
        char[] separators = new char[] { '\t', ' ' };
        foreach (string rawLine in lines)
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line.StartsWith("//"))
            {
                continue;
            }
            string[] parts = line.Split(separators, 2, StringSplitOptions.RemoveEmptyEntries);
            SoundEffectType type;
            if (parts.Length < 2 || !Enum.TryParse<SoundEffectType>(parts[0], out type)
                || type <= SoundEffectType.NONE || type >= SoundEffectType.COUNT)
            {
                ssLogger.LogWarning("ssAudioManager: bad line in " + listPath + ": " + line);
                continue;
            }
            AudioClip clip = Resources.Load(parts[1].Trim(), typeof(AudioClip)) as AudioClip;
            if (clip != null)
            {
                mEffects[type] = clip;
            }
        }
    }

    /// <summary>
    /// Starts the race with no effect of the non-overlapping types playing.
    /// </summary>
    public void InitPlayOnlyOnceSoundType()
    {
        mPlayOnlyOnce.Clear();
        foreach (SoundEffectType type in PlayOnlyOnceTypes)
        {
            mPlayOnlyOnce[type] = null;
        }
    }

    /// <summary>
    /// Plays a loaded effect; the position is not used (the sounds are not placed in space).
    /// Returns the playing source, or null when effects are off or the effect is not loaded.
    /// </summary>
    public AudioSource playEffect(SoundEffectType type, Vector3 pos, bool loop = false)
    {
        AudioClip clip;
        if (!mEnableSfx || !mEffects.TryGetValue(type, out clip) || clip == null)
        {
            return null;
        }

        AudioSource playing;
        bool onlyOnce = mPlayOnlyOnce.TryGetValue(type, out playing);
        if (onlyOnce && playing != null && playing.isPlaying && playing.clip == clip)
        {
            return playing;
        }

        AudioSource source = PlaySfx(clip, loop, 1f, type);
        if (onlyOnce)
        {
            mPlayOnlyOnce[type] = source;
        }
        return source;
    }

    /// <summary>
    /// Plays a clip on a free effect source; null when effects are off or all sources are busy.
    /// </summary>
    public static AudioSource PlaySfx(AudioClip clip, bool loop = false, float volume = 1f, SoundEffectType type = SoundEffectType.NONE)
    {
        ssAudioManager inst = Instance;
        if (clip == null || !inst.mEnableSfx)
        {
            return null;
        }
        AudioSource source = inst.GetFreeSfxSource();
        if (source == null)
        {
            return null;
        }
        return inst.StartSfx(source, clip, loop, volume);
    }

    /// <summary>
    /// Plays a clip on the source a caller keeps (one source per vehicle sound).
    /// </summary>
    public void PlayAudioClipWithSource(AudioSource source, AudioClip clip, bool loop, float volume)
    {
        if (source == null || clip == null || !mEnableSfx)
        {
            return;
        }
        StartSfx(source, clip, loop, volume);
    }

    /// <summary>
    /// Loads a clip by its Resources path, plays it once and releases it when it has ended.
    /// </summary>
    public static void PlaySfxOnce(string clipPath)
    {
        ssAudioManager inst = Instance;
        if (!inst.mEnableSfx || string.IsNullOrEmpty(clipPath))
        {
            return;
        }
        AudioClip clip = Resources.Load(clipPath, typeof(AudioClip)) as AudioClip;
        AudioSource source = PlaySfx(clip, false, 1f, SoundEffectType.NONE);
        if (source != null)
        {
            inst.mOnceClips[source] = clip;
        }
    }

    public void PlayRandomSound(ref List<AudioClip> clips)
    {
        if (clips == null || clips.Count == 0)
        {
            return;
        }
        PlaySfx(clips[UnityEngine.Random.Range(0, clips.Count)], false, 1f, SoundEffectType.NONE);
    }

    public static void PlayRockFallEffect(RockModeSoundEffect effect)
    {
        ssAudioManager inst = Instance;
        int index = (int)effect;
        if (index < 0 || index >= inst.mRockFallEffects.Length)
        {
            return;
        }
        if (inst.mRockFallEffects[index] == null)
        {
            inst.mRockFallEffects[index] = Resources.Load(RockFallPath + effect.ToString(), typeof(AudioClip)) as AudioClip;
        }
        PlaySfx(inst.mRockFallEffects[index], false, 1f, SoundEffectType.NONE);
    }

    /// <summary>
    /// Stops every effect (the music goes on).
    /// </summary>
    public static void StopAllSoundSfx()
    {
        ssAudioManager inst = Instance;
        foreach (AudioSource source in inst.mSfxSources)
        {
            if (source != null)
            {
                source.Stop();
                inst.mPausedSources.Remove(source);
            }
        }
        inst.Update();
    }
    #endregion

    #region voices
    /// <summary>
    /// Loads the voices of a racer, one clip per VoiceType.
    /// </summary>
    public void LoadCharacterAudioSync(uint racerID)
    {
        string folder = CharacterPath + racerID.ToString() + "/";
        for (int i = 0; i < mVoices.Length; i++)
        {
            mVoices[i] = Resources.Load(folder + ((VoiceType)i).ToString(), typeof(AudioClip)) as AudioClip;
        }
    }

    public void playVoice(VoiceType voice, Vector3 pos)
    {
        int index = (int)voice;
        if (index < 0 || index >= mVoices.Length)
        {
            return;
        }
        PlaySfx(mVoices[index], false, 1f, SoundEffectType.NONE);
    }

    /// <summary>
    /// Leaving the race: stops and forgets the loaded effects and voices.
    /// </summary>
    public void UnLoadVoicesAndEffects()
    {
        StopAllSoundSfx();
        foreach (AudioClip clip in mEffects.Values)
        {
            Resources.UnloadAsset(clip);
        }
        mEffects.Clear();
        for (int i = 0; i < mVoices.Length; i++)
        {
            if (mVoices[i] != null)
            {
                Resources.UnloadAsset(mVoices[i]);
                mVoices[i] = null;
            }
        }
        mPlayOnlyOnce.Clear();
    }
    #endregion
}
