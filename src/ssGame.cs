/*
 * Acts as the single persistent game controller that survives scene loads: Awake sets up platform,
 * TssSdk, profile, graphics quality, collision engine and server notification handlers, and later
 * duplicates destroy themselves. Each frame, Update drives the server manager, resources,
 * coroutines and audio, throttles the frame rate after idle periods and handles the Escape quit
 * dialog. Once the game is not paused, it also advances heart, heartbeat and energy timers and the
 * scene loader. Pause state lives in static flags shared by SetPause, PauseImmediatelly and
 * OnApplicationPause. Segmented server notifications are stitched into one static buffer before
 * being unpacked, and non-warning log messages are written to crash-log files.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ssGame : MonoBehaviour
{
    //配置游戏默认参数
    public static string AppUpgradeUrlAdress = string.Empty;

    /// <summary>
    /// Target frame rates passed to ssUtil.SetTargetFPS; PauseImmediatelly picks
    /// HardwarePauseFrameCount, PauseGameFrameCount or NormalFrameCount, and Update uses the idle
    /// values after a period without input.
    /// </summary>
    private const int NormalFrameCount = 30;
    private const int NonGameIdleFrameCount = 30;
    private const int InGameIdleFrameCount = 30;
    private const int PauseGameFrameCount = 18;
    private const int HardwarePauseFrameCount = 10;
    //  UI时，10秒无触控之后，进入无限撞墙Idle状态，减少CPU的消耗
    private const float UISwitch2IdleStateTime = 10.0f;
    /// <summary>
    /// Seconds without any key or touch in game mode before Update considers lowering the frame
    /// rate; outside game mode UISwitch2IdleStateTime applies instead.
    /// </summary>
    private const float InGameSwitch2IdleStateTime = 20.0f;

    /// <summary>
    /// Size in bytes of the static dataCache that HandleNtfSegment fills; a segmented message whose
    /// pieces add up to more than this is dropped.
    /// </summary>
    public const int MaxCacheLength = 307200;

    // 安全SDK的游戏ID
    private const uint TssGameID = 0u;

    public int GameLevelID = 0;

    //连接服务器
    //连接对象
    //游戏存在的对象
    private WorldSvrManager svrMgr = null;
    public ssPlayerProfile m_PlayerProfile = new ssPlayerProfile();
    public ssPlayerInfo m_PlayerInfo = new ssPlayerInfo();
    public ssAudioManager AudioMgr = null;

    private ssGFXQuality _GfxQuality = null;
    /// <summary>
    /// Delay used by the last InvokeHeartBeat call, reused by DelayHeartBeat to push the pending
    /// heartbeat back by one full period.
    /// </summary>
    private float LastHeartBeatDelayTime = 0.0f;
    /// <summary>
    /// Real-time moment (Time.realtimeSinceStartup) when the next heartbeat request is due; -1 or
    /// any value not above zero means no heartbeat is scheduled.
    /// </summary>
    private float NextHeartBeatTime = -1f;
    private WGPlatform mPlatform = null;
    private bool _InGameMode = false;
    private static UnityEngine.Camera _UICamera = null;
    private float lastKeyTime = 0.0f;

    /// <summary>
    /// Weak reference so this persistent object does not keep a scene's ssGameWorld alive; the
    /// GameWorld getter looks it up again by object name when it becomes invalid.
    /// </summary>
    private ssWeakRef<ssGameWorld> GameWorldInstance = new ssWeakRef<ssGameWorld>(null);

    private ssNetTextureMgr _netTextureMgr = new ssNetTextureMgr();
    
    /// <summary>
    /// Set by the first Awake only; later instances see it non-null and destroy their own
    /// GameObject.
    /// </summary>
    private static ssGame SingletonInstance = null;

    /// <summary>
    /// Cleared after the first low-memory alert, so OnLowMemory shows the dialog at most once per
    /// run.
    /// </summary>
    private bool bShowLowMemoryWarning = true;
    /// <summary>
    /// Set by RaiseDummyCrash so that HandleLog, on the next error it sees, clears the flag instead
    /// of scheduling yet another RaiseDummyCrash.
    /// </summary>
    private bool bRaisingDummyCrash = false;

    public static int LoginCount = 0;
    public static bool StartTutorialByRePlayTutoral = false;
    /// <summary>
    /// Backing store for bTutorial, held in a BoolCrypto and read or written only through its Value
    /// property.
    /// </summary>
    private static BoolCrypto _bTutorial = new BoolCrypto(false);
    public static bool bTutorialEnd = false;
    /// <summary>
    /// true表示用户处于迷路状态
    /// </summary>
    public static bool bGuest = false;
    public static bool bGuestEnd = false;

    /// <summary>
    /// Compared with MenuToturialStart.EnterFrom.WORLD in Update and OnLowMemory to decide whether
    /// Escape and low memory act as in the main menu or pause the tutorial.
    /// </summary>
    public static int ms_iTutorialFrom = MenuToturialStart.EnterFrom.WORLD;//进入新手教程的地点, 默认为世界模式

    public static bool showSwitchPlatformTip = false;
    //是否可以用SNS分享
    public static bool bCanShareSNS = false;
    [NonSerialized]
    [HideInInspector]
    public static bool bTutorialShowTip = false;
    public static int LoginCountSinceApplicationBegin = 0;
    
    public static bool bWXInstalled = false;
    /// <summary>
    /// Last segment accepted by HandleNtfSegment; its sequence ID is compared with each new segment
    /// so that pieces of different messages are never mixed.
    /// </summary>
    private Protocol.CSNtyMsgSegmentPara ntfMsgSegmentPara = null;
    /// <summary>
    /// Static so one buffer of MaxCacheLength bytes is shared by all instances; Awake allocates it
    /// only while it is still null.
    /// </summary>
    public static byte[] dataCache;
    /// <summary>
    /// Number of bytes of the current segmented message already copied into dataCache, and the
    /// write position for the next segment.
    /// </summary>
    private int offset = 0;
    /// <summary>
    /// Item-expiry notification that arrived while Garage.Instance was null; OnLoadingComplete
    /// replays it once the garage exists. Only the latest such message is kept.
    /// </summary>
    private Protocol.CSMsg cachedNtfItemOverdue = null;

    public  static bool bBuyTrophyInGame = false;
    public static int MainCameraID = 0;

    public static bool IsQuickLogin = false;//表示使用的是快速登录
    public static bool UseQuickLoginPay = false;//正在购买

    /// <summary>
    /// Returns null until the first ssGame has run Awake.
    /// </summary>
    public static ssGame Instance
    {
        get
        {
            return ssGame.SingletonInstance;
        }
    }

    public static bool bTutorial
    {

        get
        {
            return _bTutorial.Value;
        }
        set
        {
            _bTutorial.Value = value;
        }
    }


    /// <summary>
    /// Gives null whenever InGameMode is false, even if a world object exists; otherwise re-finds
    /// the object named "ssGameWorld" when the weak reference is invalid, and still returns null if
    /// no such object is present.
    /// </summary>
    public ssGameWorld GameWorld
    {
        get
        {
            if (!InGameMode)
            {
                return null;
            }

            //如果找不到，dummy一个
            if (!GameWorldInstance.IsValid)
            {
                GameObject obj = GameObject.Find("ssGameWorld");
                if (obj)
                {
                    GameWorldInstance.Target = obj.GetComponent<ssGameWorld>();
                }
            }

            return GameWorldInstance.Target;
        }
    }

    public ssGFXQuality GfxQuality
    {
        get
        {
            return _GfxQuality;
        }
    }

    public static ssNetTextureMgr NetTextureMgr
    {
        get
        {
            return SingletonInstance == null ? null : SingletonInstance._netTextureMgr;
        }
    }

    public WGPlatform CurrentWGPlatform
    {
        get
        {
            return mPlatform;
        }
    }

    private static bool bPaused = false;
    private static bool bHardwarePaused = false;
    public static bool Paused
    {
        get
        {
            return bPaused;
        }
    }

    public static bool IsHardwarePaused
    {
        get
        {
            return bHardwarePaused;
        }
    }

    public bool InGameMode
    {
        get
        {
            return _InGameMode;
        }
        set
        {
            _InGameMode = value;
        }
    }


    /// <summary>
    /// Lazily finds the object tagged "UICamera" and caches its camera; while no tagged object
    /// exists it keeps searching on every access and returns null.
    /// </summary>
    public static Camera UICamera
    {
        get
        {
            if (_UICamera == null)
            {
                GameObject uiCameraRoot = GameObject.FindGameObjectWithTag("UICamera");
                if (uiCameraRoot != null)
                {
                    _UICamera = uiCameraRoot.camera;
                }
            }
            return _UICamera;
        }
        set
        {
            _UICamera = value;
        }
    }

    /// <summary>
    /// NetDelay and RTT are combined in RequestHeartBeat into the client time sent with each hello
    /// request.
    /// </summary>
    public static float NetDelay = 0f;
    public static int RTT = 0;

    /// <summary>
    /// Registered in Awake as CryptoBase.crackHandler; when invoked it marks the player as no
    /// longer clean by setting NoCrack to false.
    /// </summary>
    void CrackHandler()
    {
        ssPlayerInfo.Instance.NoCrack = false;
    }

    /// <summary>
    /// Runs before OnEnable, so SingletonInstance is already set when OnEnable decides whether to
    /// register the log callback.
    /// </summary>
    void Awake()
    {
        // The buffer is static, so a second instance's Awake finds it allocated and keeps the data
        // already in it.
        if (dataCache == null)
            dataCache = new byte[MaxCacheLength];

        // These setup steps come before the duplicate check, so every instance runs them,
        // including ones about to be destroyed.
        CryptoBase.crackHandler = new CrackHandler(CrackHandler);

        svrMgr = WorldSvrManager.Instance;
        // Turns a layer index into a bit mask; for example layer 8 gives 1 << 8 = 256.
        ssVehicle.Layer = 1 << UnityEngine.LayerMask.NameToLayer("Car");

        // A second ssGame, for example one in a scene loaded again, removes its whole GameObject
        // and stops here, so the rest of the setup runs once.
        if (SingletonInstance)
        {
            Destroy(gameObject);
            return;
        }

        // Everything after this runs only for the surviving singleton, which keeps its GameObject
        // across scene loads.
        DontDestroyOnLoad(gameObject);
        ssGame.SingletonInstance = this;
        mPlatform = this.gameObject.AddComponent<WGPlatform>();

        TssSdk.TssSdkInit(TssGameID);

        m_PlayerProfile.LoadData();

        AudioMgr = ssAudioManager.Instance;
                    
        GameObject prefab = Resources.Load("GFX/ssGFXQuality") as GameObject;
        _GfxQuality = prefab.GetComponent<ssGFXQuality>();
        _GfxQuality.Initialize();

        // The cast keeps only the low 32 bits of the tick count, which is enough to give a
        // different seed on each launch.
        UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;

        ssUtil.SetTargetFPS(NormalFrameCount);

        //全局广播栏
        prefab = Resources.Load("UI/Normal/ViewBroadcast") as GameObject;
        if (prefab != null)
        {
            DontDestroyOnLoad(Instantiate(prefab));
        }

        // Camera choice saved in PlayerPrefs, with 2 used when no value has been stored yet.
        MainCameraID = PlayerPrefs.GetInt("MainCameraID", 2);

        // The "HelpFinished" key acts as a first-run marker: CreateHelpStatus writes it along with
        // all the per-hint flags.
        if (!PlayerPrefs.HasKey("HelpFinished"))
        {
            CreateHelpStatus();
        }
		RegisterGlobalNotifies();

        //碰撞组件和参数初始化
        CollisionEngine.Initialize();
        // Stored so OnApplicationPause can tell whether the install state of this platform changed
        // while the app was in the background.
        bWXInstalled = mPlatform.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID);
    }


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the pause check below, so the profile, the server manager, resources,
        // coroutines and audio keep updating while the game is paused.
        ssPlayerProfile.Instance.Update();

        //这个更新必须放在Update的最前面
        svrMgr.Update();

        // Any key or touch restarts the idle timer and restores the normal frame rate.
        if (Input.anyKey)
        {
            lastKeyTime = Time.time;
            ssUtil.SetTargetFPS(NormalFrameCount);            
        }

        //断网的情况下不要进行这样的降帧处理
        if (!bHardwarePaused && ssPlayerInfo.ID != 0)
        {
            // Example: outside game mode with the last input at 100 s, the idle branch can fire
            // from 110.01 s on; in game mode it waits until after 120 s. It only acts while
            // targetFrameRate is above 30.
            float fSwitch = UISwitch2IdleStateTime;
            if (InGameMode)
    	    {
        	    fSwitch = InGameSwitch2IdleStateTime;
    	    }
    	    if (Time.time - lastKeyTime > fSwitch && UnityEngine.Application.targetFrameRate > NormalFrameCount)
            {
                if (InGameMode)
                {
                    ssUtil.SetTargetFPS(InGameIdleFrameCount);
                }
                else
                {
                    ssUtil.SetTargetFPS(NormalFrameCount);
                }
            }
        }
        

        ResourceManager.Instance.Update();

        // Fed with real time rather than scaled time, so scheduled invokes such as the 0.2 s quit
        // delay still advance while Time.timeScale is 0.
        CoroutineManager.Update(Time.realtimeSinceStartup);

        if (AudioMgr != null)
        {
            AudioMgr.Update();
        }

        // Escape is ignored while paused, while a popup is open or while a scene is loading, so
        // the quit dialog cannot stack on another dialog.
        if (Input.GetKeyUp(KeyCode.Escape) && !ssGame.Paused && !MenuPopUp.IsShow && !ssSceneLoader.IsLoading)
        {
            //这里还是主菜单时，再弹出是否退出游戏的对话框
            if ((!MenuComponent<MenuToturialStart>.HasInstance) || (ms_iTutorialFrom == MenuToturialStart.EnterFrom.WORLD))
            {
                MenuPopUp.Create(MenuPopUp.eStyle.YesNo, this.gameObject, "ApplicationQuit", "ApplicationQuitCancel", Localization.instance.Get("QuitGame"));
                if (MenuTalks.m_Menu == null || MenuTalks.m_Menu.gameObject == null)
                {
                    this.PauseImmediatelly(true);
                }
            }
            else
            {
                ssGame.Instance.SetPause(true);
            }
        }

        // Everything below is frozen while paused, including the heartbeat: a heartbeat that falls
        // due during a pause is sent on the first unpaused frame.
        if (ssGame.Paused)
        {
            return;
        }
        //时间更新什么的~~都停掉
        //不放在Young下~~因为换装时会修改时间
        ssHeartData.UpdateHeartCount();
        UpdateHeartBeat();
        ssEnergyData.UpdateEnergyCount();

        ssSceneLoader.Update();
    }

    /// <summary>
    /// Yes answer of the quit dialog opened in Update; the quit is delayed by 0.2 s through
    /// CoroutineManager, which keeps running while paused.
    /// </summary>
    private void ApplicationQuit()
    {
        CoroutineManager.Invoke(this, "InvokeQuit", 0.2f);
    }

    /// <summary>
    /// No answer of the quit dialog: when the pause menu may be shown, the hard pause from Update
    /// is turned into SetPause(true), which opens that menu; otherwise the game is simply resumed.
    /// </summary>
    private void ApplicationQuitCancel()
    {
        if (MenuTalks.m_Menu != null && MenuTalks.m_Menu.gameObject != null)
        {
            return;
        }

        if (ShouldPauseShowDlg())
        {
            SetPause(true);
        }
        else
        {
            PauseImmediatelly(false);
        }        
    }

    private void InvokeQuit()
    {
        UnityEngine.Application.Quit();
    }

    /// <summary>
    /// Applies a pause directly: stops scaled time, mutes and pauses audio, tells the graphics
    /// quality component and GameDataStaticMgr, and lowers the frame rate, without opening any
    /// menu.
    /// </summary>
    public void PauseImmediatelly(bool bPause)
    {
        // A time scale of 0 freezes everything driven by scaled time; realtimeSinceStartup-based
        // timers such as the heartbeat are unaffected.
        Time.timeScale = bPause ? 0.0f : 1.0f;
        ssAudioManager.Mute = bPause;
        ssAudioManager.Pause(bPause);

        if (GfxQuality)
        {
            GfxQuality.OnAppPause(bPause);
        }

        // A hardware pause takes precedence: it gives 10 fps whether pausing or resuming;
        // otherwise pausing gives 18 fps and resuming gives 30.
        if (ssGame.bHardwarePaused)
        {
            ssUtil.SetTargetFPS(HardwarePauseFrameCount);
        }
        else
        {
            ssUtil.SetTargetFPS(bPause ? PauseGameFrameCount : ssGame.NormalFrameCount);    
        }

        bPaused = bPause;
        GameDataStaticMgr.Pause(bPause);
    }

    //检查一下状态是不是有效
    public void CheckPauseState(ssGameWorld.GameTimelineState _newState)
    {
        // Called when the game timeline changes state: if the paused game would switch between
        // showing and not showing the pause dialog, it is resumed so that it does not stay paused
        // in a form that no longer fits.
        if (Paused)
        {
            bool bPrev = ShouldPauseShowDlg();
            bool bLater = ShouldPauseShowDlg(_newState);

            if (bPrev != bLater)
            {
                SetPause(false);
            }
        }
    }
    
    /// <summary>
    /// False outside game mode, since GameWorld is then null.
    /// </summary>
    private bool ShouldPauseShowDlg()
    {
        return GameWorld != null && ShouldPauseShowDlg(GameWorld.m_GameTimeLineState);
    }

    /// <summary>
    /// True only when ViewInGame exists and the state is not one of the four gas, buff or token
    /// states, unless an open tutorial says the pause dialog may be shown.
    /// </summary>
    private bool ShouldPauseShowDlg(ssGameWorld.GameTimelineState _state)
    {
        return ((_state != ssGameWorld.GameTimelineState.AFTER_ASK_GAS
                && _state != ssGameWorld.GameTimelineState.GAME_UPDATEBUFF
                && _state != ssGameWorld.GameTimelineState.ASK_GAS
                && _state != ssGameWorld.GameTimelineState.GAME_REFRESHTOKEN)
                || (MenuComponent<MenuToturialStart>.HasInstance && MenuComponent<MenuToturialStart>.Instance.CanShowPauseDlg()))
                && ViewInGame.Instance != null;
    }

    /// <summary>
    /// Main pause entry: while the pause dialog is allowed, a pause opens the pause menu and a
    /// resume request does nothing here; otherwise coroutines and the game are paused or resumed
    /// directly.
    /// </summary>
    public void SetPause(bool bPause)
    {
        // After game over, pause and resume requests are ignored completely.
        if (GameWorld != null && ssGameWorld.IsGameOver)
        {
            return;
        }

        // Pausing while waiting in the PVP match queue leaves the queue and sends the garage back
        // to the PVP room view.
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_MATCH && bPause && ViewGarage.Instance != null)
        {
            ssWorldPVPData.RequestReqCancelJoinMatch();
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_ROOM);
        }

        if (ShouldPauseShowDlg())
        {
            // This dialog path is skipped only when both bGuest and bGuestEnd are true; that case
            // falls through to the direct pause below.
            if (!ssGame.bGuest || !ssGame.bGuestEnd)
            {
                if (bPause)
                {
                    //倒计时的时候不想让对话框弹出来
                    if (MenuComponent<MenuInGame>.Instance.m_CountDown != null)
                    {
                        MenuComponent<MenuInGame>.Instance.m_CountDown.GetComponent<CountDown2>().ClearCoroutine();
                        GameObject.Destroy(MenuComponent<MenuInGame>.Instance.m_CountDown);
                    }
					
                    ViewInGame.Instance.ShowPauseMenu(true);
                    PauseImmediatelly(true);
                }
                return;
            }
        }
        // Coroutines are paused only on this path; the pause-menu path above leaves them running.
        CoroutineManager.SetPause(bPause);
        PauseImmediatelly(bPause);
    }

    private void UpdateHeartBeat()
    {
        // NextHeartBeatTime is set to -1 before sending, so one due time produces only one request
        // until the response schedules the next one.
        if (NextHeartBeatTime > 0f && Time.realtimeSinceStartup > NextHeartBeatTime)
        {
            NextHeartBeatTime = -1f;
            RequestHeartBeat();
        }
    }

    /// <summary>
    /// Schedules a hello request delayTime seconds of real time from now, 60 by default, replacing
    /// any earlier schedule.
    /// </summary>
    public void InvokeHeartBeat(float delayTime = 60f)
    {
        NextHeartBeatTime = Time.realtimeSinceStartup + delayTime;
        LastHeartBeatDelayTime = delayTime;
    }

    public void CancelInvokeHeartBeat()
    {
        NextHeartBeatTime = -1f;
    }

    /// <summary>
    /// 延长一个周期, 有请求时调用
    /// </summary>
    public void DelayHeartBeat()
    {
        // Has no effect when no heartbeat is scheduled, so it cannot restart heartbeats that were
        // cancelled.
        if (NextHeartBeatTime > 0f)
        {
            NextHeartBeatTime = Time.realtimeSinceStartup + LastHeartBeatDelayTime;
        }
    }

    private void RequestHeartBeat()
    {
        Protocol.CSMsg req = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_HELLO);
        // Example: NetDelay 80 and RTT 100 give 80 / 8 + 100 * 0.875 = 10 + 87.5 = 97.5, sent as
        // 97 after the cast to uint.
        req.stMsgPara.stReqHelloPara.dwClientTime = (uint)(NetDelay / 8.0f + RTT * 0.875f);
        Network.Instance.SendCSMsg(ref req, new CSMsgDelegate(ResponseHeartBeat));
    }

    /// <summary>
    /// On success the server's wNextHelloInterval becomes the next delay, keeping the cycle going;
    /// on failure no new heartbeat is scheduled and the network's default error handling takes
    /// over.
    /// </summary>
    private void ResponseHeartBeat(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            //正常间隔，再发下一次请求
            InvokeHeartBeat(msg.stMsgPara.stResHelloPara.wNextHelloInterval);
        }
        else
        {
            Network.Instance.DefaultErrorHandler(false);
        }
    }

    /// <summary>
    /// Unity calls this when the app goes to or returns from the background; pause is true when
    /// leaving.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        TssSdk.TssSdkSetGameStatus(pause ? TssSdk.EGAMESTATUS.ENTERBACKGROUND : TssSdk.EGAMESTATUS.ENTERFOREGROUND);

        // On return, if the splash view is shown and the platform's install state has changed
        // since it was last stored, the entry scene is loaded again.
        if (ViewSplash.Instance != null && !pause && (bWXInstalled != mPlatform.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID)))
        {

            ssSceneLoader.LoadEntryScene(null);
        }
        bWXInstalled = mPlatform.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID);

        // While a MenuTalks menu is open or bBuyTrophyInGame is set, the app pause is not passed
        // on to SetPause.
        if (MenuTalks.m_Menu != null && MenuTalks.m_Menu.gameObject != null)
        {
        }
        else if (!bBuyTrophyInGame)
        {
            SetPause(pause);
        }
        
        //恢复鉴权的时候。loading到地15秒没有消失。补发客户端鉴权
        if (!pause) 
        {
            // On every return to the foreground, a 15-second loading timeout is set that names
            // "ProcessAuth".
            MenuLoading.SetTimeOut("ProcessAuth", 15.0f);
        }
    }

    /// <summary>
    /// First-run defaults: "HelpFinished" and "ChangeView" start at 0 and every other hint key
    /// starts at 1.
    /// </summary>
    public void CreateHelpStatus()
    {
        PlayerPrefs.SetInt("HelpFinished", 0);
        PlayerPrefs.SetInt("LeftButton", 1);
        PlayerPrefs.SetInt("RightButton", 1);
        PlayerPrefs.SetInt("ChangeView", 0);
        PlayerPrefs.SetInt("EST_PASS", 1);
        PlayerPrefs.SetInt("EST_CHA", 1);
        PlayerPrefs.SetInt("EST_SIDEDESTROY", 1);
        PlayerPrefs.SetInt("EST_GETCOIN", 1);
        PlayerPrefs.SetInt("EBT_DRIFT", 1);
        PlayerPrefs.SetInt("EBT_SPECIAL_MINIBOOST", 1);
        PlayerPrefs.SetInt("NoJump", 1);
        PlayerPrefs.SetInt("EBT_BIGBOOST", 1);
        PlayerPrefs.SetInt("EBT_ANTICOLLISION", 1);
        PlayerPrefs.SetInt("EBT_MAGNITUDE", 1);
        PlayerPrefs.SetInt("EBT_GHOST", 1);
        PlayerPrefs.SetInt("EBT_LAND_MINIBOOST", 1);
        PlayerPrefs.SetInt("EST_TOPDESTROY", 1);
        PlayerPrefs.SetInt("GetMissile", 1);
        PlayerPrefs.SetInt("EST_GASSTATION", 1);
        PlayerPrefs.SetInt("EAT_CAPTURE", 1);
        PlayerPrefs.SetInt("GameEnd", 1);
    }

    void OnLevelWasLoaded()
    {
        Network.Instance.TrafficStatistic();
    }

    /// <summary>
    /// Links server notification IDs to their handlers in Network; called once, from the
    /// singleton's Awake.
    /// </summary>
    private void RegisterGlobalNotifies()
    {
        //注册全局通知处理函数

        //刷新Token ntf
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_REFRESH_TOKEN, HandleNtfRefreshToken);

        //服务器告知被踢下线
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_SVR_KICK_OFF, HandleNtfServerKickOff);

        //战绩更新通知
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_ACHIEVEMENT_UPDATED, HandleNtfAchievementUpdated);

        //升级通知
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_LEVEL_UP, HandleNtfLevelUp);

        //任务列表更新通知
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_TASK_UPDATED, HandleNtfTaskUpdated);

        //系统广播
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_SYSTEM_BROADCAST, HandleNtfSystemBroadcast);

        //邮件更新通知
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_MAIL_UPDATED, HandleNtfMailUpdated);

        // 协议切片
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_MSG_SEGMENT, HandleNtfSegment);

        // 版本不匹配
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_MSG_UNPACK_FAILED, HandleNtfSvrUnpackMsgFailed);

        //用于更新奖杯数
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_TRIGGER_UPDATE_TROPHY, HandleNtfUpdateTrophy);

        //比赛任务进度同步
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_MATCH_NTY_TASK_STATUS, HandleNtfMatchTaskUpdated);

        //道具过期ntf,协议内容为Protocol.CSNtyItemOverduePara
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_NTY_ITEM_OVERDUE, HandleNtyItemOverduePara);
        //pvp ready
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_GAME_NTY_PVP_MATCH_READY, ssWorldPVPData.HandleNtyPVPMatchReady);
        //pvp 匹配超时
        Network.Instance.RegisterServerNotification(Protocol.CSMSGIDS.CS_MSG_GAME_NTY_PVP_MATCHING_TIMEOUT, ssWorldPVPData.HandleNtyPVPMatchingTimeout);
    }

    /// <summary>
    /// A trophy notification carries no count of its own; it only triggers a new trophy request.
    /// </summary>
    private void HandleNtfUpdateTrophy(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            ssPlayerInfo.RequestGetTrophy(false);
        }
    }

    /// <summary>
    /// Rebuilds a message the server sent in numbered pieces. Example: three 1000-byte pieces with
    /// bTotalNum 3 grow offset 0 -&gt; 1000 -&gt; 2000 -&gt; 3000, and on bCurIdx 2 the 3000 bytes
    /// are unpacked and handed to Network.ProcessMsg.
    /// </summary>
    private void HandleNtfSegment(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSNtyMsgSegmentPara para = msg.stMsgPara.stNtyMsgSegmentPara;

            // A piece with a new sequence ID drops the partial data of the old message, and
            // reassembly restarts with this piece written at offset 0.
            if (ntfMsgSegmentPara != null)
            {
                if (para.dwSequenceID != ntfMsgSegmentPara.dwSequenceID)
                {
                    ntfMsgSegmentPara = null;
                    offset = 0;

                    ssLogger.LogWarning("Something wrong!!!");
                }
            }

            // Rejects a piece with no data, a stated length longer than its data, or one that
            // would run past the end of dataCache; the whole partial message is discarded.
            if (para.szData == null
                || (long)para.dwDataLen > para.szData.Length
                || (long)offset + (long)para.dwDataLen > dataCache.Length)
            {
                ntfMsgSegmentPara = null;
                offset = 0;

                ssLogger.LogWarning("Segment Msg Length Invalid!!!");
                return;
            }

            // 拼凑切片
            Buffer.BlockCopy(para.szData, 0, dataCache, offset, (int)para.dwDataLen);
            // Remembering this piece lets the next one be checked against its sequence ID.
            ntfMsgSegmentPara = para;

            if (ntfMsgSegmentPara != null)
            {
                offset += (int)para.dwDataLen;
            }

            // Completion is judged only by the index of the last piece received, so pieces must
            // arrive in order; bytes are joined in arrival order.
            if (ntfMsgSegmentPara.bCurIdx + 1 == ntfMsgSegmentPara.bTotalNum)
            {
                uint cnt = (uint)offset;
                ntfMsgSegmentPara = null;

                // 拼凑完成，处理
                Protocol.CSMsg msgSegReassembled = new Protocol.CSMsg();
                // Reads only the first cnt bytes of the shared buffer; bytes left from earlier,
                // longer messages beyond that point are ignored.
                tsf4g_tdr_csharp.TdrReadBuf buf = new tsf4g_tdr_csharp.TdrReadBuf(ref dataCache, (int)cnt);

                tsf4g_tdr_csharp.TdrError.ErrorType err = msgSegReassembled.unpack(ref buf, 0);
                
                if (err == tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
                {
                    // 处理
                    Network.Instance.ProcessMsg(msgSegReassembled);
                }
                else
                {
                    ssLogger.LogWarning("Unpack Segment Msg Failed!!!");
                }

                // Reset whether or not unpacking succeeded, so the next segmented message starts
                // at the beginning of the buffer.
                offset = 0;
            }
        }
    }


    /// <summary>
    /// Token refresh notices are applied only outside game mode; during a race they are dropped.
    /// </summary>
    private void HandleNtfRefreshToken(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (!Instance.InGameMode)
        {
            LoginInfo.Instance.RefreshToken(msg.stMsgPara.stNtyRefreshTokenPara);
        }
    }

    /// <summary>
    /// Any loading overlay is removed first; for every reason except a destroyed game, a popup
    /// whose button calls ResetToMainMenu is shown and the game is paused.
    /// </summary>
    private void HandleNtfServerKickOff(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ForceDeleteObject();

        switch (msg.stMsgPara.stNtySvrKickOffPara.stReasonInfo.wID)
        {
            // A destroyed PVP game shows no popup, but still clears coroutines and resets the
            // network below.
            case (ushort)Protocol.RETCODE.RET_PVP_KICK_OFF_GAME_DESTORY:
                break;
            case (ushort)Protocol.RETCODE.RET_PVP_KICK_OFF_OPEN_ID_CHANGED:
                MenuPopUp.Create(MenuPopUp.eStyle.Done, this.gameObject, "ResetToMainMenu", string.Empty, Localization.instance.Get("ServerKickOff"));
                Instance.SetPause(true);
                break;
            default:
                MenuPopUp.Create(MenuPopUp.eStyle.Done, this.gameObject, "ResetToMainMenu", string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stNtySvrKickOffPara.stReasonInfo));
                Instance.SetPause(true);
                break;
        }

        // Runs for every reason: pending coroutines are dropped and the network connection is
        // reset.
        CoroutineManager.Clear();
        Network.Instance.Reset(0);
    }

    private void HandleNtfAchievementUpdated(CSMsgResult result, Protocol.CSMsg msg)
    {        
    }

    private void HandleNtfLevelUp(CSMsgResult result, Protocol.CSMsg msg)
    {
        // 更新经验值
        ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.ullExp = msg.stMsgPara.stNtyLevelUpPara.ullCurExp;
    }

    private void HandleNtfTaskUpdated(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (!Instance.InGameMode)
        {
            ssTaskData.RequestGetTaskList();
        }
    }

    private void HandleNtfMatchTaskUpdated(CSMsgResult result, Protocol.CSMsg msg)
    {
        ssStarRaceData.RequestGetTaskInfo();
    }

    /// <summary>
    /// Broadcasts of type 1 go to the lottery menu while it is active and are not shown in the
    /// global broadcast bar; all others go to ViewBroadcast.
    /// </summary>
    private void HandleNtfSystemBroadcast(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            Protocol.SystemBroadcast broadcast = msg.stMsgPara.stNtySystemBroadcastPara.stSystemBroadcast;

            if (ViewBroadcast.Instance != null && broadcast != null)
            {
                bool needShow = true;
                if (broadcast.bBroadCastType == 1 && MenuComponent<MenuLottery>.HasInstance && MenuComponent<MenuLottery>.Instance.gameObject.active)//抽奖的广播换地方
                {
                    MenuComponent<MenuLottery>.Instance.PushBroadcastMsg(broadcast.bLoopNum, StringUtility.UTF8BytesToString(ref broadcast.szContent));
                    needShow = false;
                }

                if (needShow)
                {
                    ViewBroadcast.Instance.SetMessage(broadcast.bLoopNum, StringUtility.UTF8BytesToString(ref broadcast.szContent));
                }
            }
        }
    }

    void HandleNtfMailUpdated(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            ssMailData.RequestGetMail((Protocol.ENMMAILTYPE)msg.stMsgPara.stNtyMailUpdatedPara.bMailType, null);
        }
    }

    /// <summary>
    /// The server could not unpack a client message: the player is logged out, the network is
    /// reset, and the splash view shows a message with the download address, which is kept for
    /// UpdateGameVersion.
    /// </summary>
    private void HandleNtfSvrUnpackMsgFailed(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSNtyMsgUnpackFailedPara para = msg.stMsgPara.stNtyMsgUnpackFailedPara;
            Instance.ResetToMainMenu();
            Network.Instance.Reset(0);

            String msge = ssUtil.GetTipsString(para.stResultInfo);
            Protocol.DataVersion version = para.stClientVersion_Android;
            AppUpgradeUrlAdress = StringUtility.UTF8BytesToString(ref para.szDownloadURL_Android);

            // When the server's Android version differs in major or minor number, the required
            // version is added to the message; when it matches, a generic invalid-client message
            // is used instead.
            if ((ssPlayerProfile.Instance.Ver.ToVer0() != version.dwMajor || ssPlayerProfile.Instance.Ver.ToVer1() != version.dwMinor))
            {
                msge += string.Format(Localization.instance.Get("WithVersion"), ssPlayerProfile.Version.Create(version.dwMajor, version.dwMinor));
            }
            else
            {
                msge = Localization.instance.Get("ClientNotValidInfo");
            }
            ViewSplash.SetSplashShowMsgInfo(msge, 5f, true, AppUpgradeUrlAdress, Localization.instance.Get("ClickDownload"));
        }
    }

    /// <summary>
    /// Logs out, then opens the address saved by HandleNtfSvrUnpackMsgFailed, if one was received.
    /// </summary>
    public void UpdateGameVersion()
    {
        ResetToMainMenu();
        if (!string.IsNullOrEmpty(AppUpgradeUrlAdress))
        {
            UnityEngine.Application.OpenURL(AppUpgradeUrlAdress);
        }

    }

    /// <summary>
    /// Called when loading finishes: replays an item-expiry notification that arrived before the
    /// garage existed, then forgets it.
    /// </summary>
    public void OnLoadingComplete()
    {
        if (Garage.Instance != null)
        {
            if (cachedNtfItemOverdue != null)
            {
                HandleNtyItemOverduePara(CSMsgResult.NoError, cachedNtfItemOverdue);
                cachedNtfItemOverdue = null;
            }
        }
    }

    /// <summary>
    /// Removes expired items from the local item list and shows one popup listing them; while no
    /// garage exists the message is only cached for OnLoadingComplete.
    /// </summary>
    private void HandleNtyItemOverduePara(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            if (Garage.Instance != null)
            {
                Protocol.CSNtyItemOverduePara para = msg.stMsgPara.stNtyItemOverduePara;

                if (para != null)
                {
                    string strMsg = string.Empty;
                    Localization local = Localization.instance;
                    bool bNeedRefreshData = false;
                    // Example with items A and B: the text becomes FollowingItemOutData + A +
                    // SplitSign + B, then EndSign, all localized; an item the player does not own
                    // adds an empty name.
                    for (int i = 0; i < para.wItemNum; i++)
                    {
                        string itemName = string.Empty;
                        uint itemCount = 0;
                        if (ssItemData.HasThisItem(para.ItemID[i], ref itemName, ref itemCount))
                        {
                            ssItemData.m_ItemList.Remove(para.ItemID[i]);
                            bNeedRefreshData = true;
                        }

                        if (i != 0)
                            strMsg += Localization.instance.Get("SplitSign");
                        else
                            strMsg += Localization.instance.Get("FollowingItemOutData");

                        strMsg += itemName;
                    }

                    // The popup appears for any non-zero item count, but garage, VIP and shop
                    // menus are refreshed only if at least one item was actually removed.
                    if (para.wItemNum > 0)
                    {
                        strMsg += Localization.instance.Get("EndSign");
                        MenuPopUp.Create(MenuPopUp.eStyle.Done, strMsg);
                        if (bNeedRefreshData)
                        {
                            if (Garage.Instance)
                            {
                                Garage.Instance.Refresh();
                            }

                            MenuComponent<MenuGarage>.Refresh();
                            MenuComponent<MenuBuyVIP>.Refresh();
                            MenuComponent<MenuShop>.Refresh();
                        }
                    }
                    
                }
            }
            else
            {
                // Overwrites any message cached before, so only the latest notification is
                // replayed.
                cachedNtfItemOverdue = msg;
            }
        }
    }

    /// <summary>
    /// Resumes first so that time scale, audio and frame rate are back to normal, then logs the
    /// player out.
    /// </summary>
    public void ResetToMainMenu()
    {
        SetPause(false);

        ssPlayerInfo.Instance.Logout();
    }

    /// <summary>
    /// bForceLogout表示在token无效的情况下要不要强制跳转到登录界面
    /// </summary>
    public void RefreshTokenEx(bool bForceLogout)
    {
        LoginInfo.Instance.RefreshToken(bForceLogout);
    }

    public void RefreshToken()
    {
        LoginInfo.Instance.RefreshToken(false);
    }

    /// <summary>
    /// Sets the flag before the null dereference, so the error this raises is written by HandleLog
    /// without scheduling another call.
    /// </summary>
    private void RaiseDummyCrash()
    {
        bRaisingDummyCrash = true;
        GameObject go = null;
        // AddComponent on a null reference throws a NullReferenceException, which Unity logs as an
        // exception.
        go.AddComponent<RedPoint>();
    }

    /// <summary>
    /// Unity calls this on a low-memory warning: unused assets are unloaded outside game mode or on
    /// low-memory devices, and a one-time alert is shown.
    /// </summary>
    private void OnLowMemory()
    {
        //处于非局内状态或者低端设备，通知所有预存在Bundle中的资源从内存中释放
        if (!InGameMode || ssUtil.IsLowMemDeivce())
        {
            Resources.UnloadUnusedAssets();
        }

        // Before the first alert, an in-game menu is paused, except in a tutorial entered from the
        // world, where MenuInGame.OnPause is not called.
        if (bShowLowMemoryWarning)
        {
            if (MenuComponent<MenuInGame>.HasInstance)
            {
                if (!MenuComponent<MenuToturialStart>.HasInstance || (ms_iTutorialFrom != MenuToturialStart.EnterFrom.WORLD))
                {
                    MenuComponent<MenuInGame>.Instance.OnPause();
                }
            }

            ssUtil.ShowAlertDialog(Localization.instance.Get("AlertDialogTitle"),
                Localization.instance.Get("LowMemoryAlertMessage"),
                Localization.instance.Get("AlertDialogCancelButtonTitle"));

            bShowLowMemoryWarning = false;
        }
    }

    /// <summary>
    /// Only the singleton registers the log callback, so destroyed duplicates never replace it.
    /// </summary>
    void OnEnable()
    {
        if (SingletonInstance == this)
            Application.RegisterLogCallback(HandleLog);
    }

    void OnDisable()
    {
        if (SingletonInstance == this)
            Application.RegisterLogCallback(null);
    }

    void OnDestroy()
    {
        if (SingletonInstance == this)
        {
            CollisionEngine.Free();
        }
    }
    
    /// <summary>
    /// Writes each message that is not a plain log or warning to a crash-log file, skipping Unity's
    /// serialization-layout message.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type != LogType.Warning && type != LogType.Log)
        {
            if (!logString.Contains("A script behaviour has a different serialization layout when loading"))
            {
                string defaultCachePath = Utility.streamingAssetsPath + "/cache.crashlog";
                string oldCache = string.Empty;

                try
                {
                    // When a recent tomb*.txt file exists, the message and any cached crash log
                    // are appended to it and the cache file is deleted.
                    string filePath = ssUtil.GetLatestFile(Utility.GetAndroidTombPath(), "tomb*.txt", 5.0);
                    if (!string.IsNullOrEmpty(filePath))
                    {
                        if (System.IO.File.Exists(defaultCachePath))
                        {
                            oldCache = System.IO.File.ReadAllText(defaultCachePath);
                            System.IO.File.Delete(defaultCachePath);
                        }

                        string oldInfo = System.IO.File.ReadAllText(filePath);
                        System.IO.File.WriteAllText(filePath, oldInfo + "\n" + logString + "\n" + stackTrace + "\n" + oldCache);
                    }
                    else
                    {
                        if (System.IO.File.Exists(defaultCachePath))
                        {
                            oldCache = System.IO.File.ReadAllText(defaultCachePath);
                        }

                        // With no tomb file, the message is put before the old cache text, and
                        // RaiseDummyCrash is scheduled 0.5 s later unless this message came from
                        // RaiseDummyCrash itself.
                        System.IO.File.WriteAllText(Utility.streamingAssetsPath + "/cache.crashlog", logString + "\n" + stackTrace + "\n" + oldCache);
                        if (bRaisingDummyCrash)
                        {
                            bRaisingDummyCrash = false;
                        }
                        else
                        {
                            Invoke("RaiseDummyCrash", 0.5f);
                        }
                    }
                }
                catch (Exception)
                {
                    // 目前的解决方案是在程序域生成缓存文件
                    System.IO.File.WriteAllText(Utility.streamingAssetsPath + "/" + System.DateTime.Now.ToString("yyMMddhhmmss") + ".crashlog", logString + "\n" + stackTrace);
                }
            }
        }
    }
}

/// <summary>
/// Inspector entry for one prefab; Init takes the runtime pool from the template's ssObjectPool
/// component and Clear drops it again.
/// </summary>
[System.Serializable]
public class PrefabCfg
{
    public GameObject template = null;

    [NonSerialized]
    [HideInInspector]
    public ssObjectPool pool = null;

    /// <summary>
    /// Leaves pool null when there is no template or the template has no ssObjectPool.
    /// </summary>
    public virtual void Init()
    {
        if (template == null)
            return;

        if (template.GetComponent<ssObjectPool>() == null)
            return;

        pool = template.GetComponent<ssObjectPool>().RuntimePool;
    }

    public virtual void Clear()
    {
        pool = null;
    }
};

/// <summary>
/// Inspector entry for several prefabs, keeping one pool per template at the same index.
/// </summary>
[System.Serializable]
public class MultiPrefabsCfg
{
    public GameObject[] templates = null;

    [NonSerialized]
    [HideInInspector]
    public ssObjectPool[] pools = null;

    [NonSerialized]
    [HideInInspector]
    public int totalAllocCount = 0;

    /// <summary>
    /// Builds a pools array as long as templates; null templates leave null slots, and each
    /// non-null template is expected to have an ssObjectPool component.
    /// </summary>
    public virtual void Init()
    {
        if (templates == null)
            return;

        int cnt = templates.Length;
        pools = new ssObjectPool[cnt];

        for (int i = 0; i < cnt; i++)
        {
            if (templates[i] != null)
            {
                pools[i] = templates[i].GetComponent<ssObjectPool>().RuntimePool;
            }
        }
    }

    public virtual void Clear()
    {
        pools = null;
    }
};

/// <summary>
/// Prefab entry with a weight that applies only within a level range.
/// </summary>
[System.Serializable]
public class ProbalityPrefabCfg : PrefabCfg
{
    public int probality;
    public int minAppearLevel;
    public int maxAppearLevel = -1;

    /// <summary>
    /// Returns probality for minAppearLevel &lt;= CurLevel &lt; maxAppearLevel, or with no upper
    /// bound when maxAppearLevel is -1, and 0 otherwise. Example: min 2, max 5 gives probality for
    /// levels 2 to 4 and 0 for levels 1 and 5.
    /// </summary>
    public int GetProbality(int CurLevel)
    {
        if (CurLevel >= minAppearLevel)
        {
            if (CurLevel < maxAppearLevel || maxAppearLevel == -1)
            {
                return probality;
            }
        }

        return 0;

    }

};
