/*
 * Plays a boss attack as a chain of clip steps on one Animation component. Init binds the owning
 * boss. Prepare resets every step, picks the normal or double clip name, fills in missing
 * durations and sets wrap modes. Each Update then crossfades to the current step, adds frame time
 * to it, stops it when its duration is used up and moves on. When the last step ends, the sequence
 * disables itself and reports this to the boss through BePlayAttackAnm. CanWeaponLaunch lets
 * weapons fire only during steps flagged launchWeapon, and optionally only near a given frame.
 */
using UnityEngine;

[System.Serializable]
public class dfAttackAnim
{
    public enum ATTACKTYPE
    {
        ATTACK_START = 0,
        ATTACK_HOLD,
        ATTACK_END,
        ATTACK_COUNT
    }

    [System.Serializable]
    public class AnmInfo
    {
        public string           anmStr;
        public string         anmDoubleStr;
        /// <summary>
        /// Step length in seconds; Prepare replaces a value below 0.0001 with the clip length and
        /// writes it back.
        /// </summary>
        public float            anmTime = 0.0f;

        /// <summary>
        /// Seconds this step has run in the current pass; reset to zero by Prepare.
        /// </summary>
        [System.NonSerialized]
        public float            playTime = 0.0f;
        /// <summary>
        /// Clip name actually crossfaded and stopped, chosen by Prepare from anmDoubleStr or
        /// anmStr.
        /// </summary>
        [System.NonSerialized]
        public string           playStr;
        [System.NonSerialized]
        public bool             bPlay = false;
        public bool             bLoop = false;
        public bool             launchWeapon = false;
        /// <summary>
        /// Frame, counted at 30 per second, around which firing is allowed; zero or less allows
        /// firing for the whole step.
        /// </summary>
        public int              launchFrame = 0;
    }

    public Animation mAnmNode;

    public AnmInfo[] anmInfos;

    /// <summary>
    /// Current step; it reaches anmInfos.Length once the last step has finished.
    /// </summary>
    private int        mAnmIdx;
    private bool       bEnable;
    private bool      bPaused = false;

    private dfEnemyBoss parentBoss = null;

    public void Init(dfMecha boss)
    {
        mAnmIdx = 0;
        parentBoss = boss as dfEnemyBoss;
    }

    public void Prepare(bool bUseDouble)
    {
        for (int i = 0; i < anmInfos.Length; ++i)
        {
            anmInfos[i].playTime = 0.0f;
            anmInfos[i].bPlay = false;
            if (bUseDouble && anmInfos[i].anmDoubleStr.Length > 0)
            {
                anmInfos[i].playStr = anmInfos[i].anmDoubleStr;
            }
            else
            {
                anmInfos[i].playStr = anmInfos[i].anmStr;
            }

            // An unset duration becomes one full play of the selected clip, and the stored value
            // persists into later Prepare calls.
            if (anmInfos[i].anmTime < 0.0001f)
            {
                anmInfos[i].anmTime = mAnmNode[anmInfos[i].playStr].length;
            }

            // Looping clips keep repeating until playTime reaches anmTime; one-shot clips play
            // once.
            if (anmInfos[i].bLoop == false)
            {
                mAnmNode[anmInfos[i].playStr].wrapMode = WrapMode.Once;
            }
            else
            {
                mAnmNode[anmInfos[i].playStr].wrapMode = WrapMode.Loop;
            }
        }

        mAnmIdx = 0;
        bEnable = true;
        bPaused = false;
        
    }

    public void Update()
    {
        if (anmInfos.Length <= 0)
        {
            return;
        }

        if (!bEnable)
        {
            return;
        }

        if (bPaused)
        {
            return;
        }

        {
            if (anmInfos[mAnmIdx].playTime < anmInfos[mAnmIdx].anmTime)
            {
                // If the anmStr clip is already playing, the step counts as started and is not
                // rewound or crossfaded again.
                if (mAnmNode.IsPlaying(anmInfos[mAnmIdx].anmStr))
                {
                    anmInfos[mAnmIdx].bPlay = true;
                }
                if (anmInfos[mAnmIdx].bPlay == false)
                {
                    // Rewind before crossfading so the step always starts from its first frame.
                    mAnmNode[anmInfos[mAnmIdx].anmStr].time = 0.0f;
					mAnmNode.CrossFade(anmInfos[mAnmIdx].playStr);
                    anmInfos[mAnmIdx].bPlay = true;
                }
                anmInfos[mAnmIdx].playTime += Time.deltaTime;
                // With anmTime 1.0 at 60 frames per second, this trips after about 60 frames, then
                // the clip stops and the next step starts on the following Update.
                if (anmInfos[mAnmIdx].playTime >= anmInfos[mAnmIdx].anmTime)
                {
                    mAnmNode.Stop(anmInfos[mAnmIdx].playStr);
                    anmInfos[mAnmIdx].bPlay = false;
                    mAnmIdx++;
                }
            }
        }

        // Past the last step the sequence stays off until Prepare is called again.
        if (mAnmIdx >= anmInfos.Length)
        {
            bEnable = false;
        }

        // Written every active frame, so the boss sees false on the frame the sequence ends.
        parentBoss.BePlayAttackAnm = bEnable;
    }

    public bool BePaused
    {
        get { return bPaused; }
        set { bPaused = value; }
    }

    public bool CanWeaponLaunch()
    {
        // With no steps configured, firing is never held back.
        if (anmInfos.Length <= 0)
        {
            return true;
        }

        if (!bEnable)
        {
            return false;
        }

        // Firing is allowed only inside a step flagged launchWeapon, and only before its time runs
        // out.
        bool bLaunch = (anmInfos[mAnmIdx].playTime <= anmInfos[mAnmIdx].anmTime) && anmInfos[mAnmIdx].launchWeapon;
        if (!bLaunch)
        {
            return false;
        }

        if (anmInfos[mAnmIdx].launchFrame > 0)
        {
            // For example, launchFrame 15 gives 0.5 seconds, so firing is allowed only while
            // playTime is between 0.45 and 0.55.
            float deltaFrame = anmInfos[mAnmIdx].playTime - ((float)(anmInfos[mAnmIdx].launchFrame)) * 1.0f / 30.0f;
            if (Mathf.Abs(deltaFrame) > 0.05f)
            {
                bLaunch = false;
            }
        }

        return bLaunch;
    }
}
