/*
 * Runs one scene transition at a time. A Load* helper fills a SceneLoadingDesc and passes it to
 * LoadScene, which stores a copy and raises bRequestLoading. Once no network task is pending,
 * Update either fades a curtain in and calls LoadTransitionScene when the tween ends, or calls it
 * at once. While the next level runs, the static properties expose the stored descriptor and
 * SceneToLoad resolves the final scene index. OnLoadingComplete runs the completion callback,
 * resets the descriptor and clears bLoading so the next request is accepted.
 */
using System;
using UnityEngine;

/// <summary>
/// Being a struct, it is copied into the loader's field, so later changes to the caller's variable
/// have no effect.
/// </summary>
public struct SceneLoadingDesc
{
    public ESceneType                   sceneType;
    public Color                        FadeInitColor;  
    public Color                        FadeOutColor;
    public float                        FadeOutTime;
    public float                        FadeInTime;
    public float                        DelayFadeIn;

    public string                       m_BG;

    public float                        MinTimeForTransition;	//最短转换时间，如果使用，就需要注意在Loading过程中更新UI，否则游戏会认为出问题了
    public bool                         bShowTips;

    public OnSceneTransitionComplete    CompleteCallback;
    public OnCustomLoading              CustomLoadingCallback;

    /// <summary>
    /// Defaults are ST_Game, transparent black fading to opaque black, 0.2 s each way, and no
    /// delay, minimum time, tips or background.
    /// </summary>
    public void Reset()
    {
        sceneType       = ESceneType.ST_Game;
        FadeInitColor   = new Color(0, 0, 0, 0);
        FadeOutColor    = Color.black;
        FadeOutTime     = 0.2f;
        FadeInTime      = 0.2f;
        DelayFadeIn     = 0.0f;

        MinTimeForTransition = 0.0f;
        bShowTips       = false;
        CompleteCallback = null;

        m_BG = string.Empty;
    }
};

public static class ssSceneLoader
{
    private const int GAME_SCENE_NUM = 5;

    private static SceneLoadingDesc Desc;

    private static bool bRequestLoading = false;
    private static GameObject _curtainObj;
    private static bool bLoading        = false;

    public static void LoadScene(ref SceneLoadingDesc loadingDesc)
    {
        // Requests made while a load runs, until OnLoadingComplete clears bLoading, are dropped.
        if( false == bLoading )
        {
            bLoading = true;
            bRequestLoading = true;
            Desc = loadingDesc;

            WGPlatform.Instance.ClearCallback();
        }
    }

    public static void LoadEntryScene( OnSceneTransitionComplete completeCallback = null, OnCustomLoading customLoadingCallback = null )
    {
        // This local Desc shadows the static field and reaches it only through LoadScene.
        SceneLoadingDesc Desc = new SceneLoadingDesc();
        Desc.Reset();

        Desc.sceneType = ESceneType.ST_Entry;
        Desc.FadeOutColor = Color.white;
        Desc.FadeInTime = 0.0f;

        Desc.CompleteCallback = completeCallback;
        Desc.CustomLoadingCallback = customLoadingCallback;

        LoadScene(ref Desc);
    }

    public static void LoadTutorialScene( OnSceneTransitionComplete completeCallback = null, OnCustomLoading customLoadingCallback = null )
    {
        // The race mode is set even when LoadScene drops the request.
        ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ROOKIE_TUTORIAL;

        SceneLoadingDesc Desc = new SceneLoadingDesc();
        Desc.Reset();

        Desc.MinTimeForTransition = 1.0f;
        Desc.sceneType = ESceneType.ST_Tutorial;
        Desc.bShowTips = true;
        Desc.CompleteCallback = completeCallback;
        Desc.CustomLoadingCallback = customLoadingCallback;

        Desc.m_BG = "FrontCover";
        Desc.FadeOutColor = new Color(1, 1, 1, 1);
        Desc.FadeInitColor = new Color(1, 1, 1, 0);
        Desc.FadeInTime = 0.5f;

        LoadScene(ref Desc);
    }

    public static void LoadGarageScene( OnSceneTransitionComplete completeCallback = null, OnCustomLoading customLoadingCallback = null )
    {
        SceneLoadingDesc Desc = new SceneLoadingDesc();
        Desc.Reset();

        Desc.sceneType = ESceneType.ST_Garage;
        Desc.FadeInTime = 0.0f;
        Desc.CompleteCallback = completeCallback;
        Desc.CustomLoadingCallback = customLoadingCallback;

        LoadScene(ref Desc);
    }

    public static void LoadGameScene( OnSceneTransitionComplete completeCallback, OnCustomLoading customLoadingCallback = null )
    {
        SceneLoadingDesc Desc = new SceneLoadingDesc();
        Desc.Reset();

        // sceneType stays ST_Game from Reset, so SceneToLoad will pick a random game scene.
        Desc.MinTimeForTransition = 1.0f;

        Desc.bShowTips = true;
        Desc.CompleteCallback = completeCallback;
        Desc.CustomLoadingCallback = customLoadingCallback;

        Desc.m_BG = "FrontCover";
        Desc.FadeOutColor = new Color(1, 1, 1, 1);
        Desc.FadeInitColor = new Color(1, 1, 1, 0);
        Desc.FadeInTime = 0.5f;

        LoadScene(ref Desc);
    }

    public static void LoadSpecialGameScene(ESceneType eSceneType, OnSceneTransitionComplete completeCallback, OnCustomLoading customLoadingCallback = null)
    {
        SceneLoadingDesc Desc = new SceneLoadingDesc();
        Desc.Reset();

        Desc.sceneType  = eSceneType;
        Desc.MinTimeForTransition = 1.0f;

        Desc.bShowTips = false;
        Desc.CompleteCallback = completeCallback;
        Desc.CustomLoadingCallback = customLoadingCallback;

        Desc.m_BG = "FrontCover";
        Desc.FadeOutColor = new Color(1, 1, 1, 1);
        Desc.FadeInitColor = new Color(1, 1, 1, 0);
        Desc.FadeInTime = 0.5f;

        LoadScene(ref Desc);
    }

    public static void RemoveCurtain()
    {
        // Unity's object test is false for a missing or destroyed curtain, so a call with no
        // curtain does nothing.
        if (_curtainObj)
        {
            UnityEngine.Object.Destroy(_curtainObj);
            _curtainObj = null;
        }
    }

    public static void OnLoadingComplete()
    {
        // Without an active load it returns early, so repeated calls run the callback once per
        // load.
        if (bLoading != true)
        {
            return;
        }
        
        // The callback is read before Desc.Reset clears it, and bLoading is cleared last, so a
        // LoadScene made from the callback or from ssGame's handler is ignored.
        if( CompleteCallback != null )
        {
            CompleteCallback();
        }

        Desc.Reset();
        ssGame.Instance.OnLoadingComplete();
        bLoading = false;
    }

    public static void Update()
    {
		// This static class gets no Unity messages, so Update must be driven every frame from
		// outside; the load waits while the profile has a network task pending.
		if( bRequestLoading == true && false == ssPlayerProfile.Instance.HasNetTask )
		{ 
			GameObject uiCameraObj = ssGame.UICamera.gameObject;
			// With a positive fade-out time, the curtain tweens from FadeInitColor to FadeOutColor
			// over FadeOutTime, and its end loads the level; otherwise the level loads at once.
			if( FadeOutTime > 0 && null != uiCameraObj)
			{
				_curtainObj = UnityEngine.Object.Instantiate(Resources.Load("UI/Normal/Curtain")) as GameObject;
				_curtainObj.transform.parent = uiCameraObj.transform;
				_curtainObj.transform.localPosition = new Vector3(0,0,-100);
				_curtainObj.transform.localScale = Vector3.one;

				_curtainObj.GetComponentInChildren<UIStretch>().uiCamera = uiCameraObj.camera;

				UISprite Sprite     = _curtainObj.GetComponentInChildren<UISprite>();
				Sprite.color        = FadeInitColor;

				TweenColor TweenAlpha = TweenColor.Begin( Sprite.gameObject, FadeOutTime, FadeOutColor );
                TweenAlpha.onFinished = OnTweenComplete;
			}
			else
			{
				LoadTransitionScene();
			}

			// Cleared so each request starts one curtain or load only.
			bRequestLoading = false;
		}
    }

    /// <summary>
    /// Reading this has side effects. Each read sets ssGame.Instance.InGameMode: true for ST_Game,
    /// ST_DFGame, ST_Station and ST_Tutorial, and false otherwise. For ST_Game, each read also
    /// draws a new random scene into GameDataStaticMgr.bSceneID, so two reads can differ. Every
    /// other type returns its own enum value.
    /// </summary>
    public static int SceneToLoad
    {
        get
        {
            if( Desc.sceneType == ESceneType.ST_Game )
            {
                int nSceneIndex = 0;
                if( ssGFXQuality.Instance.CurrentLevel > ssGFXQuality.EQualityLevel.QL_Middle )
                {
                    nSceneIndex = 8;
                }

                // Random.Range on ints excludes the upper bound, which gives five scenes starting
                // at the ST_Game value, shifted by 8 for levels lighter than QL_Middle. If ST_Game
                // were 10, QL_High and QL_Middle give 10..14 and QL_Low and QL_VeryLow 18..22.
                GameDataStaticMgr.bSceneID = (byte)(UnityEngine.Random.Range((int)Desc.sceneType, (int)Desc.sceneType+GAME_SCENE_NUM) + nSceneIndex);

                ssGame.Instance.InGameMode = true;

                return (int)(GameDataStaticMgr.bSceneID);
            }
            else if( Desc.sceneType == ESceneType.ST_DFGame ||
                     Desc.sceneType == ESceneType.ST_Station )
            {
                ssGame.Instance.InGameMode = true;

                return (int)(Desc.sceneType);
            }
            else if (Desc.sceneType == ESceneType.ST_Tutorial)
            {
                ssGame.Instance.InGameMode = true;
            }
            else
            {
                ssGame.Instance.InGameMode = false;
            }

            return (int)(Desc.sceneType);
        }
    }
    public static ESceneType SceneTypeToLoad
    {
        get
        {
            return Desc.sceneType;
        }
    }

    /// <summary>
    /// These are read-only views of the stored descriptor; after OnLoadingComplete they return the
    /// Reset defaults.
    /// </summary>
    public static Color FadeInitColor
    {
        get { return Desc.FadeInitColor; }
    }
    public static Color FadeOutColor
    {
        get { return Desc.FadeOutColor; }
    }
    public static float FadeOutTime
    {
        get { return Desc.FadeOutTime; }
    }
    public static float FadeInTime
    {
        get { return Desc.FadeInTime; }
    }

    public static float DelayFadeIn
    {
        get { return Desc.DelayFadeIn; }
    }

    public static float MinTimeForTransition
    {
        get { return Desc.MinTimeForTransition; }
    }

    public static string BG
    {
        get { return Desc.m_BG; }
    }

    public static bool bShowTips
    {
        get { return Desc.bShowTips; }
    }

    public static bool IsLoading
    {
        get { return bLoading; }
    }

    public static OnCustomLoading CustomLoadingCallback
    {
        get { return Desc.CustomLoadingCallback; }
    }

    private static OnSceneTransitionComplete CompleteCallback
    {
        get { return Desc.CompleteCallback; }
    }

    static void OnTweenComplete(UITweener tween)
    {

        LoadTransitionScene();
    }
    /// <summary>
    /// Desc is not cleared here, so SceneToLoad and the fade properties still describe the
    /// requested transition after this level loads.
    /// </summary>
    static void LoadTransitionScene()
    {
        MenuLoading.ForceDeleteObject();

        Application.LoadLevel(8);
    }
};
