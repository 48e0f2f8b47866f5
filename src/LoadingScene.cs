/*
 * Drives the loading screen between scenes. Awake sets the graphics mode, fills the tip, task and
 * score widgets and starts LoadLevel, while Update animates a dotted loading label. LoadLevel
 * frees unused assets, may play a one-time comic, loads ssSceneLoader.SceneToLoad additively and
 * runs any custom loading coroutine. It then either fades the screen out or finishes at once. Both
 * routes end in OnComplete, which destroys this screen, unloads the textures recorded in
 * AssetsNeeds2BeUnLoaded and calls ssSceneLoader.OnLoadingComplete. The comic wait depends on
 * m_IsShowComicOver being set to true from outside this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingScene : MonoBehaviour
{
    const string KEYPREFIX = "Tip_";

    /// <summary>
    /// Sets how many dot strings setLoopStr builds and how many steps Update cycles through.
    /// </summary>
    private int strLoopNum = 7;
    private string[] loadingStr;
    private float lastTime;
    private int curLoopNum = 0;

    public bool m_IsShowComicOver = false;
    private GameObject m_Comic;
    private AudioSource m_ComicAudio;
    public GameObject m_Tips1;
    public GameObject m_BackGroudTex;
    public GameObject m_ForGroudTex;
    public GameObject m_TipsRootObj;
    public GameObject m_NoTaskLabel;
    public GameObject m_RightRootObj;
    public GameObject m_LBRootObj;

    /// <summary>
    /// Textures loaded for this screen are collected here so OnComplete can unload them once the
    /// screen is gone.
    /// </summary>
    List<Object> AssetsNeeds2BeUnLoaded = new List<Object>();

    public GameObject TipGo;
    public UILabel loadingstr;
    public UILabel m_MaxScore;
    private int TipsCount = 0;

    public GameObject cheShen;

    private void Awake()
    {
        setLoopStr();
        lastTime = Time.time;

        ssSceneLoader.RemoveCurtain();

        // Only these four scene types switch ssGFXQuality into game mode; every other type exits
        // it.
        if (ssSceneLoader.SceneTypeToLoad == ESceneType.ST_Game
            || ssSceneLoader.SceneTypeToLoad == ESceneType.ST_Tutorial
            || ssSceneLoader.SceneTypeToLoad == ESceneType.ST_DFGame
            || ssSceneLoader.SceneTypeToLoad == ESceneType.ST_Station)
        {
            ssGFXQuality.Instance.OnEnterGameMode();
        }
        else
        {
            ssGFXQuality.Instance.OnExitGameMode();
        }
        //start load level async and wait until complete
        StartCoroutine(LoadLevel());

        // StartCoroutine ran LoadLevel only up to its first yield, so the widget setup below
        // finishes before the scene load proceeds. Both textures start in FadeOutColor, and
        // LoadLevel later tweens the background toward FadeInitColor.
        m_BackGroudTex.GetComponent<UITexture>().color = ssSceneLoader.FadeOutColor;
        m_ForGroudTex.GetComponent<UITexture>().color = ssSceneLoader.FadeOutColor;

        // tips
        if (ssSceneLoader.bShowTips)
        {
            NGUITools.SetActive(m_TipsRootObj, true);
            NGUITools.SetActive(m_RightRootObj, true);
            NGUITools.SetActive(m_LBRootObj, true);
            // The cheShen panel shows only in combo race mode and only when the close tag for
            // combo-mode display is not set.
            bool CheshenVisible = !ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_COMBO_MODE_DISPLAY) && ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_COMBO;
            NGUITools.SetActive(cheShen, CheshenVisible);
            if (CheshenVisible && ssGameData.m_GameModeInfo.Count > 0)
            {
                // For a speed combo mode with a nonzero end time, the Time label shows the seconds
                // left, computed as end time minus current seconds since 1970; otherwise the BG
                // child is hidden.
                if (ssGameData.m_GameModeInfo[0].bGameMode == (byte)EComboGameModeType.CGMT_SPEED && ssGameData.m_GameModeInfo[0].dwGameModeEndTime != 0)
                {
                    UILabel time = cheShen.transform.Find("Time").GetComponent<UILabel>() ;
                    time.text = ssUtil.GetExpireString((int)(ssGameData.m_GameModeInfo[0].dwGameModeEndTime - ssUtil.GetNowSecondsSinc1970()));
                }
                else
                {
                    GameObject time = cheShen.transform.Find("BG").gameObject;
                    time.active = false;
                }
            }

            // Guests lose the right panel and task tips, and their max score label is never filled
            // in.
            if (ssGame.bGuest)
            {
                m_RightRootObj.SetActiveRecursively(false);
                m_TipsRootObj.SetActiveRecursively(false);
            }
            else
            {
                m_MaxScore.text = ssUtil.FmtNum(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScore);
            }

            // Tip keys run from Tip_0 upward; Random.Range with int bounds excludes the upper
            // bound, so with 5 tips one of Tip_0 to Tip_4 is chosen.
            TipsCount = Localization.instance.GetPrefixCount(KEYPREFIX);
            TipGo.GetComponent<UILocalize>().key = KEYPREFIX + Random.Range(0, TipsCount);

            float offsetx = 92;
            float offsety = -376;

            // j counts only the tasks actually shown, so each row sits 44 units below the previous
            // one: the third shown task gets y = -376 - 2*44 = -464.
            int j = 0;
            for (int i = 0; i < ssTaskData.m_NormalTaskList.Count; i++)
            {
                // Only tasks with progress occasion and status both 0 are listed, and outside
                // GM_DF mode the random car, skill and race task types are skipped.
                if ((ssTaskData.m_NormalTaskList[i].stDescInfo.bProgressOccasion == 0) && (ssTaskData.m_NormalTaskList[i].stTaskInfo.bStatus == 0))
                {
                    if (ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_DF && (ssTaskData.m_NormalTaskList[i].stDescInfo.bType == (int)Db.ERandomTaskType.RTT_RANDOM_CAR
                        || ssTaskData.m_NormalTaskList[i].stDescInfo.bType == (int)Db.ERandomTaskType.RTT_RANDOM_SKILL
                        || ssTaskData.m_NormalTaskList[i].stDescInfo.bType == (int)Db.ERandomTaskType.RTT_RANDOM_RACE))
                          {
                              continue;
                          }
                    GameObject go = Instantiate(Resources.Load("UI/Normal/ItemLoadingTask")) as GameObject;
                    go.transform.parent = m_TipsRootObj.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = new Vector3(offsetx, offsety - j * 44, 0);
                    j++;
                    // Each row reads the brief description followed by progress, for example "(
                    // 3/10 )".
                    go.GetComponentInChildren<UILabel>().text = StringUtility.UTF8BytesToString(ref ssTaskData.m_NormalTaskList[i].stDescInfo.szBriefDesc)
                        + "( " + ssTaskData.m_NormalTaskList[i].stTaskInfo.dwProgress.ToString() + "/" + ssTaskData.m_NormalTaskList[i].stDescInfo.dwTotalProgress.ToString() + " )";
                }
            }

            // The no-task label shows only when the task list itself is empty; a list whose
            // entries were all filtered out leaves it hidden.
            m_NoTaskLabel.active = false;
            if (ssTaskData.m_NormalTaskList.Count == 0)
            {
                m_NoTaskLabel.active = true;

                if (ssGame.bTutorial)
                {
                    m_NoTaskLabel.GetComponent<UILabel>().text = Localization.instance.Get("TutorialTip");
                }
            }

            // When ssSceneLoader.BG is not empty, a fixed pair of textures is loaded in place of
            // the current ones and recorded for unloading in OnComplete.
            if (ssSceneLoader.BG != string.Empty)
            {
                Texture loadingBG = Resources.Load("UI/Loading/Crash_BG_01") as Texture;
                Texture loadingbgfront = Resources.Load("UI/Loading/Crash_01") as Texture;
                m_BackGroudTex.GetComponent<UITexture>().mainTexture = loadingBG;
                m_ForGroudTex.GetComponent<UITexture>().mainTexture = loadingbgfront;
                AssetsNeeds2BeUnLoaded.Add(loadingBG);
                AssetsNeeds2BeUnLoaded.Add(loadingbgfront);
            }
        }
        else
        {
            // Without tips, only the LB root stays visible.
            NGUITools.SetActive(m_TipsRootObj, false);
            NGUITools.SetActive(m_RightRootObj, false);
            NGUITools.SetActive(m_LBRootObj, true);
            NGUITools.SetActive(cheShen, false);
        }
    }

    void Update()
    {
        // Every 0.3 s of game time the label advances one step; with strLoopNum 7 it shows 1, 2,
        // up to 7 dots, then wraps back to 1.
        if (Time.time > lastTime + 0.3f)
        {
            lastTime = Time.time;
            curLoopNum++;
            if (curLoopNum >= strLoopNum)
            {
                curLoopNum = 0;
            }
            loadingstr.text = Localization.instance.Get("ViewLoading_Loading") + loadingStr[curLoopNum];
        }
    }

    IEnumerator LoadLevel()
    {
        float loadingStartTime = Time.realtimeSinceStartup;
        // Unused assets are released before the next scene loads, and the coroutine waits until
        // that finishes.
        yield return Resources.UnloadUnusedAssets();

        string comicPath = null;
        string comicKey = string.Empty;
        // Scene 16 in GM_DF mode sets both a comic prefab path and a key; scene 17 in GM_STATION
        // sets only the key, leaving comicPath null.
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF && ssSceneLoader.SceneToLoad == 16)
        {
            comicPath = "UI/Fighter/Comic";
            comicKey = "FirstShowComic1";
        }

        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION && ssSceneLoader.SceneToLoad == 17)
        {
            comicPath = null;
            comicKey = "FirstShowComic2";
        }

        // The comic runs only with a path and no stored key; storing the key first means it shows
        // once per PlayerPrefs store.
        if( comicPath != null && !PlayerPrefs.HasKey(comicKey) )
        {
            PlayerPrefs.SetInt(comicKey, 1);
            Object comic = Resources.Load(comicPath);
            m_Comic = Instantiate(comic) as GameObject;
            m_ComicAudio = m_Comic.GetComponent<AudioSource>();
            comic = null;
            m_Comic.transform.parent = transform;
            m_Comic.transform.localScale = Vector3.one;

            // Background music stops before the comic, and the comic's own AudioSource plays only
            // when sound effects are enabled.
            ssAudioManager.StopBGM();
            if (ssAudioManager.Instance.EnableSfx && m_ComicAudio)
            {
                m_ComicAudio.Play();
            }

            // Loading stays paused, one frame at a time, until m_IsShowComicOver turns true.
            while (!m_IsShowComicOver)
            {
                yield return null;
            }

            // The comic's audio clip and its first sprite's atlas texture are unloaded explicitly,
            // alongside destroying the audio component and the instance.
            Destroy(m_ComicAudio);
            Resources.UnloadAsset(m_ComicAudio.clip);
            m_ComicAudio = null;
            UISprite tex = m_Comic.GetComponentInChildren<UISprite>();
            Destroy(m_Comic);
            Resources.UnloadAsset(tex.atlas.texture);
        }

        // The scene is loaded additively, so this loading screen stays alive until OnComplete
        // destroys it.
        yield return Application.LoadLevelAdditiveAsync(ssSceneLoader.SceneToLoad);


        // An optional custom loading coroutine runs to its end before any fading starts.
        OnCustomLoading customLoadingCallback = ssSceneLoader.CustomLoadingCallback;
        if (customLoadingCallback != null)
            yield return StartCoroutine(customLoadingCallback());

        int waitFrame = 2;
        while (waitFrame > 0)
        {
            --waitFrame;
            yield return null;
        }

        // With a positive FadeInTime, the screen fades first and OnComplete runs from the tween
        // callback; with zero or less it completes at once.
        if (ssSceneLoader.FadeInTime > 0)
        {
            if (ssSceneLoader.DelayFadeIn > 0)
            {
                // delay用realtime判断
                float fadeStartTime = Time.realtimeSinceStartup;
                while (Time.realtimeSinceStartup - fadeStartTime < ssSceneLoader.DelayFadeIn)
                {
                    yield return null;
                }
            }
            float duration = ssSceneLoader.FadeInTime;
            Color clr = ssSceneLoader.FadeInitColor;
            // The background tweens to FadeInitColor over FadeInTime seconds and calls OnComplete
            // when finished, while each MultiTweenAlpha fades a shown widget root to alpha 0 over
            // the same duration.
            TweenColor tween = TweenColor.Begin(m_BackGroudTex, duration, clr);
            tween.onFinished = OnTweenComplete;
            if (ssSceneLoader.bShowTips)
            {
                MultiTweenAlpha.Begin(m_TipsRootObj, duration, 0, -1);
                MultiTweenAlpha.Begin(m_RightRootObj, duration, 0, -1);
                MultiTweenAlpha.Begin(m_LBRootObj, duration, 0, -1);
                MultiTweenAlpha.Begin(cheShen, duration, 0, -1);
            }
            else
            {
                MultiTweenAlpha.Begin(m_LBRootObj, duration, 0, -1);
            }
        }
        else
        {
            OnComplete();
        }
    }

    void OnTweenComplete(UITweener tween)
    {
        OnComplete();
    }

    void OnComplete()
    {
        // Unity applies Destroy at the end of the frame, so the cleanup below still runs.
        Destroy(gameObject);

        int nLen = AssetsNeeds2BeUnLoaded.Count;
        for (int i = 0; i < nLen; ++i)
        {
            Resources.UnloadAsset(AssetsNeeds2BeUnLoaded[i]);
        }
        AssetsNeeds2BeUnLoaded.Clear();

        ssSceneLoader.OnLoadingComplete();

        // On low-memory devices, unused assets are also released after loading.
        if (ssUtil.IsLowMemDeivce())
        {
            Resources.UnloadUnusedAssets();
        }
    }

    void setLoopStr()
    {
        // Entry i holds i+1 dots: ".", "..", up to seven dots for strLoopNum 7.
        loadingStr = new string[strLoopNum];
        for (int i = 0; i < strLoopNum; i++ )
        {
            if (i == 0)
            {
                loadingStr[i] = ".";
            }
            else
            {
                loadingStr[i] = loadingStr[i - 1] + ".";
            }
        }       
    }
}
