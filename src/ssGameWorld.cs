/*
 * Builds and runs one race: Awake collects the manager components on this object, allocates a
 * pooled "Compass" root, and places the player car and every camera rig under it. A coroutine then
 * waits one frame for start-game data before starting the timeline. The timeline moves through
 * GameTimelineState values in steps scheduled with Invoke (count-down, ask NO2, play, ask gas,
 * ghost rider or friend relay, close ask gas), and every state write goes through
 * ssGame.Instance.CheckPauseState. Update runs the skip-gas-station animation, the bonus-task
 * label, the out-of-gas game-over timer, and distance and events in boss and station modes. The
 * Duplicate, Clone and UpdateCompass helpers keep spawned objects parented to the current compass,
 * so positions stay local to it.
 */
using UnityEngine;
using System.Collections.Generic;


public class ssGameWorld : MonoBehaviour, ssIWarmupIngameGoCollector
{

  // Timeline enum
  public enum GameTimelineState
  {
    INIT,   //! before the count-down: the timeline has not started

    COUNT_DOWN,   //! 倒计时

    ASK_NO2,    //! 问玩家要不要NO2

    PLAY,   //! 等待踩点

    ASK_GAS,    //! 问玩家要不要助力抽

    GHOST_RIDER,  //! 幽灵骑士，你先跑，回来后复活

    FRIEND_RELAY, //! 好友接力，只走到下个氮气站然后结束，一般用于Debug，正常流程不会执行这个状态

    AFTER_ASK_GAS,    //! 问完助力抽之后,如果买了就开始索价

    GAME_REFRESHTOKEN,  //! 游戏中refreshtoken(比赛过程中不继续计时)

    GAME_UPDATEBUFF,  //! buffers being updated in game; no pause dialog
  }
  

  /// <summary>
  /// Each assignment first passes the new value to ssGame.Instance.CheckPauseState and only then
  /// stores it, so ssGame sees the change before the field does. Code here writes the state only
  /// through this setter, which keeps that hook running on every transition.
  /// </summary>
  public GameTimelineState m_GameTimeLineState
  {
    get { return _GameTimeLineState; }
    set
    {
      ssGame.Instance.CheckPauseState(value);
      _GameTimeLineState = value;
    }
  }

  public enum GameMode
  {
    GAMEMODE_NORMAL,
    GAMEMODE_COMBO_OIL,
    GAMEMODE_BOSS,
    GAMEMODE_STATION
  }

  public delegate void NotifyInGameUI();
  public delegate void NotifyInGameUIAmount(float fillAmount);

  /// <summary>
  /// Static UI hooks that outlive this component; OnDestroy sets all three back to null so handlers
  /// from a finished race are not held by the class.
  /// </summary>
  public static NotifyInGameUI NotifyStartConsumeGas = null;
  public static NotifyInGameUI NotifyStopConsumeGas = null;
  public static NotifyInGameUIAmount NotifyStartFillOilBar = null;

  /// <summary>
  /// Resolves through ssGame.Instance rather than keeping its own static field, and returns null
  /// when no ssGame exists. The static Clone and World2Compass-style helpers dereference it
  /// directly, so they require a live ssGame that has a GameWorld.
  /// </summary>
  public static ssGameWorld Instance
  {
    get
    {
      if (ssGame.Instance == null)
      {
        return null;
      }
      return ssGame.Instance.GameWorld;
    }
  }

  public bool HasCorner = true;

  /// <summary>
  /// Scene-level mode. IsInDFBossMode and IsInStationMode test this first, before falling back to
  /// the race mode or the static gameMode.
  /// </summary>
  public GameMode eSceneModeType = GameMode.GAMEMODE_COMBO_OIL;

	
	//start boss animation time
	public const float BOSS_START_ANIMATION_TIME = 4.0f;
	public const float BOSS_START_REALSTART_TIME = 6.0f;

	/// <summary>
	/// Boss config ID passed to GetBossConfig in GenerateStartAnimBoss; it is static and not
	/// readonly.
	/// </summary>
	public static uint START_ANIM_BOSS_ID = 60020u;
	
	private GameTimelineState _GameTimeLineState;
	
  // Game mode
	private static IntCrypto _gameMode = new IntCrypto((int)GameMode.GAMEMODE_BOSS);
	public static GameMode gameMode 
	{
		get { return (GameMode)_gameMode.Value; }
		set { _gameMode.Value = (int)value; }
	}

	// Sub components
	private ssTrackManager TrackMgrInstance = null;
    /// <summary>
    /// Awake fills these manager references with GetComponent on this same GameObject. The
    /// exception is BufferMgr, which comes from the player car and is replaced by SetPlayerVehicle.
    /// </summary>
    public ssTrackManager TrackMgr { get { return TrackMgrInstance; } }
    
	private ssNPCVehicleManager NPCVehicleMgrInstance = null;
    public ssNPCVehicleManager NPCVehicleMgr { get { return NPCVehicleMgrInstance; } }
    
	private ssPickupItemManager PickupItemMgrInstance = null;
    public ssPickupItemManager PickupItemMgr { get { return PickupItemMgrInstance; } }

	private ssBufferMgr BufferMgrInstance = null;
    public ssBufferMgr BufferMgr { get { return BufferMgrInstance; } }
    
	private ssScoreMgr ScoreMgrInstance = null;
    public ssScoreMgr ScoreMgr { get { return ScoreMgrInstance; } }

	private ssBossManager BossMgrInstance = null;
    public ssBossManager BossMgr { get { return BossMgrInstance; } }

	private ssHelpManager HelpMgrInstance = null;
    public ssHelpManager HelpMgr { get { return HelpMgrInstance; } }

	private ssPlayerVehicle PlayerVehicleInstance = null;
    /// <summary>
    /// The setter swaps only the reference; SetPlayerVehicle also re-parents the car, copies its
    /// state and rebinds the buffer manager and camera rigs.
    /// </summary>
    public ssPlayerVehicle PlayerVehicle { get { return PlayerVehicleInstance; } set { PlayerVehicleInstance = value; } }

    // Enemy prefabs
    public dfGameObjResources EnemyMechaRes;
    public dfGameObjResources EnemyMechaBossRes;
    [HideInInspector]
    public dfEventManager EventManager;
    public dfItemManager dfItemManager;
    public StationModeManager StationModeMgr;

    // Debug Station Mode settings
    public int Debug_StationID;
    public int Debug_StationStarLevel;
    public string Debug_StationTrackName;
    public float Debug_StartDistance;

    // Cameras
    Camera _uiCamera;
    Camera _CurCamera;
    Camera _CameraA;
    GameObject cameraABoostEffect;
    GameObject normalSpeedCameraEffect;
    Camera _CameraB;
    Camera _CameraC;
    /// <summary>
    /// Filled in InitCamera from rigs past index 2, keyed by instance name with "(Clone)" removed;
    /// SmoothToCameraBoss looks entries up as "BossCamera_" plus a two-digit id.
    /// </summary>
    Dictionary<string, Camera> _CameraBoss;
	ssMainCamera MainCameraInstance;
    
    GameObject GameUIObject;
    GameObject CompassObject;
    GameObject CompassObjectBossMode;
    GameObjectPool gameObjectPool;

    public float SpeedCameraEffectToggleSpeed = 300f;
    public float minSpeedCameraEffectInterval = 0.5f;

    /// <summary>
    /// Delay before PlaySpeedupCam in the normal and DF boss starts; the skip-card start uses a
    /// fixed 1 s instead.
    /// </summary>
    public float StartCameraShakeTime = 2f;

    public GameObject[] MainCameraTemplates;
	/// <summary>
	/// One instantiated rig per entry in MainCameraTemplates, in the same order. Slots 0, 1 and 2
	/// become cameras A, B and C and any later slots become boss cameras, so InitCamera needs at
	/// least three templates.
	/// </summary>
	protected GameObject[] MainCameraArray;

	// Smooth camera switching
	private GameObject smoothCamer;
	/// <summary>
	/// Counts outstanding smooth switches. SmoothSwitch2Camera increments it,
	/// SmoothBackToCameraImpl decrements it and restores the previous view only at zero, and
	/// OnLerpToCameraBeforeStartGameFinish forces it back to 0.
	/// </summary>
	public int smoothCameraReference;
	private Camera TargetCamera;
	/// <summary>
	/// ssGame.MainCameraID captured when a smooth switch begins; SmoothBackToCameraImpl returns to
	/// that rig and uses rig 0 when the index is past the array.
	/// </summary>
	private int PreCameraIndex = -1;

	// Misc values
	protected float _FadeInSpeed; 
	protected Color _FogColor;
	protected float _FogDensity;
	protected float _FogStartDistance;
	protected float _FogEndDistance;
	protected FloatCrypto _TrackHeight = new FloatCrypto(0f);
	private float _gameStartTime = 0.0f;
	/// <summary>
	/// Seconds accumulated in Update while the game-over condition holds; Update resets it to 0
	/// whenever the condition clears and ends the game once it passes 3.
	/// </summary>
	private float mGameOverTime = 0.0f;
	private float fadeTime;

	/// <summary>
	/// Once set, Update stops refreshing the bonus-task label. oldTaskCount keeps the last shown
	/// progress so the label is rebuilt only when the value grows.
	/// </summary>
	private bool m_SingleTaskComplete;
	private int oldTaskCount;

	public float MaxGameOverTime = 2.0f;

	/// <summary>
	/// Weak reference, filled lazily by uiBufferAdded from the in-game UI object.
	/// </summary>
	private ssWeakRef<BufferAdded> _uiBufferAdded = new ssWeakRef<BufferAdded>(null);

	/// <summary>
	/// Set in OnDestroy; SetMainCamCullingMask checks it and does nothing after teardown.
	/// </summary>
	private bool bDestroyed = false;

	public bool m_IsUsedNO2 = false;

	/// <summary>
	/// Reads ssGame.UICamera on each call, not the _uiCamera field that Awake and the end
	/// coroutines write.
	/// </summary>
	public Camera uiCamera { get { return ssGame.UICamera; } }
	public Camera CurCamera { get { return _CurCamera; } set { _CurCamera = value; } }
	public Camera CameraA { get { return _CameraA; } }
  

  // 是否能开启连击动能系统
  public static bool EnableComboEnergyMode
  {
    get
    {
      if (gameMode == GameMode.GAMEMODE_COMBO_OIL ||
          gameMode == GameMode.GAMEMODE_BOSS)
      {
          return true;
      }

      if (gameMode == GameMode.GAMEMODE_STATION)
      {
          bool enable = false;
          if (ssPlayerInfo.Instance.StartGameDataParam != null &&
              ssPlayerInfo.Instance.StartGameDataParam.bHasStationStartParam > 0 &&
              ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam != null)
          {
              Protocol.SingleStationGameCfg cfg = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
              enable = ssUtil.HasEnableFlag(cfg.dwEnableOpts, 1);
          }
          return enable;
      }
      else
      {
          return false;
      }
    }
  }

  /// <summary>
  /// True when the scene is set up as BOSS, or when the race mode is GM_DF whatever the scene type;
  /// the static gameMode is not consulted.
  /// </summary>
  public bool IsInDFBossMode
  {
      get
      {
          if (eSceneModeType == GameMode.GAMEMODE_BOSS)
          {
              return true;
          }
          return ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF;
      }
  }


  /// <summary>
  /// True when either the scene type or the static gameMode is STATION.
  /// </summary>
  public bool IsInStationMode
  {
      get
      {
          if (eSceneModeType == GameMode.GAMEMODE_STATION)
          {
              return true;
          }
          return (gameMode == GameMode.GAMEMODE_STATION);
      }
  }

  /// <summary>
  /// The station variants stay false until StationModeMgr exists, and Awake creates it only in
  /// station mode. In a DF boss scene both IsInShootingMode and IsInBossMode are true through
  /// IsInDFBossMode alone.
  /// </summary>
  public bool IsInStationShootingMode
  {
      get
      {
          return (IsInStationMode && StationModeMgr != null && StationModeMgr.IsCurStationShooting);
      }
  }

  public bool IsInStationBossMode
  {
      get
      {
          return (IsInStationMode && StationModeMgr != null && StationModeMgr.IsCurStationBoss);
      }
  }

  public bool IsInShootingMode
  {
      get
      {
          return (IsInDFBossMode || IsInStationShootingMode);
      }
  }

  public bool IsInBossMode
  {
      get
      {
          return (IsInDFBossMode || IsInStationBossMode);
      }
  }

	/// <summary>
	/// Awake resets it to false. While it is true, Update's game-over check fires even if the
	/// player still has gas.
	/// </summary>
	private BoolCrypto _EndByStationCondition = new BoolCrypto(false);

	public bool EndByStationCondition
	{
		get { return _EndByStationCondition.Value; }
		set { _EndByStationCondition.Value = value; }
	}
	
	// 修改特效位置
	public void ModifyCameraEffectPos(float x)
	{
		Vector3 temp = cameraABoostEffect.transform.localPosition;
		temp.x = x * 0.3f;
		cameraABoostEffect.transform.localPosition = temp;
	}

	// 前方有急弯和连击增幅时满速相机特效
	public void ActiveCameraBoostEffect(bool bActive, bool bBoost = false)
	{
		if (bActive == true)
		{
			if (IsUsingCameraA == false && bBoost == true)
			{
				cameraABoostEffect.GetComponent<MeshRenderer>().enabled = true;
			}
			else
			{
				cameraABoostEffect.GetComponent<MeshRenderer>().enabled = false;
			}
		}
		else
		{
			cameraABoostEffect.GetComponent<MeshRenderer>().enabled = false;
		}
	}

	public Camera CameraB { get { return _CameraB; } }
	public Camera CameraC { get { return _CameraC; } }
	public Dictionary<string, Camera> CameraBoss { get { return _CameraBoss; } }

	public bool IsUsingCameraA { get { return _CameraA == CurCamera; } }
	public ssMainCamera MainCamera { get { return MainCameraInstance; } }

	public GameObject GameUI { get { return GameUIObject; } }
	/// <summary>
	/// CompassObject is allocated in Awake and swapped by UpdateCompass, so this throws if read
	/// before Awake.
	/// </summary>
	public Transform Compass { get { return CompassObject.transform; } }

	// 战斗模式下用的副相机节点
	public Transform CompassBossMode
	{
		get
		{
			if (CompassObjectBossMode != null)
			{
				return CompassObjectBossMode.transform; 
			}

			return null;
		}
	}
	public GameObjectPool GameObjPool { get { return gameObjectPool; } }

	/// <summary>
	/// When the weak reference has gone stale, it re-fetches BufferAdded from the current
	/// GameUIObject. After the end coroutines clear GameUIObject it can return null.
	/// </summary>
	public BufferAdded uiBufferAdded
	{
		get
		{
			if (!_uiBufferAdded.IsValid && GameUIObject)
			{
				_uiBufferAdded.Target = GameUIObject.GetComponent<BufferAdded>();
			}
			return _uiBufferAdded.Target;
		}
	}

	/// <summary>
	/// All camera rigs minus the boss-camera entries, clamped at 0; for example 5 rigs with 2 boss
	/// entries gives 3.
	/// </summary>
	public int MainCameraNum { get { int num = MainCameraArray != null ? MainCameraArray.Length : 0; num -= _CameraBoss != null ? _CameraBoss.Count : 0; return Mathf.Max(0, num); } }

	/// <summary>
	/// The fog and fade properties have setters only; UpdateFog reads the stored values.
	/// </summary>
	public float FadeInSpeed { 
		set { _FadeInSpeed = value;	} 
	}

	public Color FogColor { 
		set { _FogColor = value; }
	}

	public float FogDensity {
		set { _FogDensity = value; }
	}

	public float FogStartDistance { 
		set { _FogStartDistance = value; }
	}

	public float FogEndDistance { 
		set { _FogEndDistance = value; }
	}

	public float TrackHeight
	{
		get { return _TrackHeight.Value; }
	}

	public float GameStartTime
	{
		get { return _gameStartTime; }
	}

	private FloatCrypto _fCurDistance = new FloatCrypto(0f);

	public float fCurDistance
	{
		get { return _fCurDistance.Value; }
		set { _fCurDistance.Value = value; }
	}

	/// <summary>
	/// Counts outstanding stop requests. Each StopIncreaseDistance adds one,
	/// ContinueIncreaseDistance removes one without going below zero, and ForceIncreaseDistance
	/// drops all of them. For example, two stops and one continue leave 1, so boss-mode distance
	/// stays frozen.
	/// </summary>
	public IntCrypto dwStopIncreaseDistanceEventNum = new IntCrypto(0);
	public bool bStopIncreaseDistance
	{
		get { return dwStopIncreaseDistanceEventNum.Value > 0; }
		set { }
	}
	public void StopIncreaseDistance()
	{
		++dwStopIncreaseDistanceEventNum.Value;
	}
	public void ContinueIncreaseDistance()
	{
		if (dwStopIncreaseDistanceEventNum.Value > 0)
		{
			--dwStopIncreaseDistanceEventNum.Value;
		}
	}
	public void ForceIncreaseDistance()
	{
		if (dwStopIncreaseDistanceEventNum.Value > 0)
		{
			dwStopIncreaseDistanceEventNum.Value = 0;
		}
	}

	/// <summary>
	/// Static flag. Awake clears it and Update sets it when game over fires; after that the task
	/// label, distance accumulation and the game-over trigger itself all stop.
	/// </summary>
	public static bool IsGameOver { get; set; }

	/// <summary>
	/// Each template goes through Duplicate, so the rigs are parented under Compass and Awake must
	/// allocate the compass first. Every rig's child "Camera" is left disabled with occlusion
	/// culling off; SwitchMainCamera or the boss start camera enables one later.
	/// </summary>
	void InitCamera()
	{
		// Instantiate all cameras
		MainCameraArray = new GameObject[MainCameraTemplates.Length];
		for (int i = 0; i < MainCameraTemplates.Length; i++)
		{
			MainCameraArray[i] = Duplicate(MainCameraTemplates[i], null);
			MainCameraArray[i].GetComponentInChildren<Camera>().useOcclusionCulling = false;
			MainCameraArray[i].transform.Find("Camera").camera.enabled = false;
		}

		// Assign normal camera, celling special camera first
		_CameraA = MainCameraArray[0].transform.Find("Camera").camera;
		_CameraB = MainCameraArray[1].transform.Find("Camera").camera;
		_CameraC = MainCameraArray[2].transform.Find("Camera").camera;

		// Boss cameras take slots from 3 upward. Null slots are skipped, and Dictionary.Add throws
		// if two instances share a name once "(Clone)" is stripped.
		int nBossCameraCout = MainCameraArray.Length - 3;
		_CameraBoss = new System.Collections.Generic.Dictionary<string, Camera>();
		for (int i = 0; i < nBossCameraCout; ++i)
		{
			GameObject mainCameraObject = MainCameraArray[i + 3];
			
			if(mainCameraObject)
			{
				string strObjName = mainCameraObject.name.Replace("(Clone)", string.Empty);
				
				_CameraBoss.Add(strObjName, mainCameraObject.transform.Find("Camera").camera);
			}
		}

		// Both screen-line effects are looked up under camera A and start inactive.
		cameraABoostEffect = _CameraA.transform.Find("SceenLineBigBoost").gameObject;
		cameraABoostEffect.SetActiveRecursively(false);

        normalSpeedCameraEffect = _CameraA.transform.Find("SceenLineSpeed").gameObject;
        normalSpeedCameraEffect.SetActiveRecursively(false);

        ssGFXQuality.Instance.ApplyLayerCullingSetting();
    }

	/// <summary>
	/// Order matters here. Stats are cleared first, and a debug ssGame with synchronously loaded
	/// audio is built if none exists. The pool is initialised before the compass is allocated, the
	/// compass before the car is placed under it, and the car before the cameras. Station and boss
	/// setup come before warmup, because warmup reads StationModeMgr.
	/// </summary>
	void Awake()
	{
        // Drops the previous race's statistics; InitGameDataStaticMgr adds the component back when
        // acceleration begins.
        GameDataStaticMgr.Destroy();

		if (ssGame.Instance == null)
		{
		    //! 调试场景，初始化全局单例ssGame
            GameObject ssGameObj = new GameObject("ssGame");
		    ssGame ssInstance = ssGameObj.AddComponent<ssGame>();
		    ssInstance.InGameMode = true;


		    ssAudioManager.Instance.LoadCharacterAudioSync(ssPlayerInfo.CurRacerID);
		    ssAudioManager.Instance.LoadSoundEffectSync("LocalConfig/EffectSoundList");
			ssAudioManager.Instance.LoadSoundEffectSync("LocalConfig/EffectSoundListDF");
			ssAudioManager.Instance.InitPlayOnlyOnceSoundType();
		}

		// 天梯默认为氮气模式，这样不用扣钱
		if (ssGame.bGuest == true)
			gameMode = GameMode.GAMEMODE_NORMAL;
		// Static, so it must be cleared for each new world.
		IsGameOver = false;

		MiniBoostBuffer.Init();

        TrackMgrInstance = GetComponent<ssTrackManager>();
        NPCVehicleMgrInstance = GetComponent<ssNPCVehicleManager>();
        PickupItemMgrInstance = GetComponent<ssPickupItemManager>();
        ScoreMgrInstance = GetComponent<ssScoreMgr>();
        BossMgrInstance = GetComponent<ssBossManager>();
        HelpMgrInstance = GetComponent<ssHelpManager>();

		gameObjectPool = GetComponent<GameObjectPool>();
		
		//! 回收r之前场景中的物体
		gameObjectPool.Init();

		// The boss-mode node and the player-follow node are parented under this compass, so they
		// move with it.
		CompassObject = gameObjectPool.Allocate("Compass");
		
		// 战斗模式副相机节点
		CompassObjectBossMode = gameObjectPool.Allocate("CompassBossMode");
		CompassObjectBossMode.transform.parent = Compass;

        PlayerFollowNode = gameObjectPool.Allocate("FollowPlayerMode");
        followPlayerTrans = PlayerFollowNode.transform;
        followPlayerTrans.parent = Compass;

		// Instantiate player prefab
        GameObject PlayerCarObject = Duplicate(ssPlayerProfile.Instance.GetVehiclePrefab(ssPlayerInfo.CurVehicleID, true), null);
        PlayerVehicleInstance = PlayerCarObject.GetComponent<ssPlayerVehicle>();

        // The player level is the sum of the three enhancement levels, for example 3 + 2 + 4 = 9.
        // In the tutorial, or when the vehicle is not listed, ScoreMgr.playerLvl is left as it
        // was.
        if (!ssGame.bTutorial && ssVehicleData.m_VehicleList.ContainsKey(ssPlayerInfo.CurVehicleID))
        {
            ssVehicleInfo curInfo = ssVehicleData.m_VehicleList[ssPlayerInfo.CurVehicleID];

            int CapacityLevel = curInfo.EnhanceLvl[0].Value;
            int ForceLevel = curInfo.EnhanceLvl[1].Value;
            int BalanceLevel = curInfo.EnhanceLvl[2].Value;

            ScoreMgr.playerLvl = CapacityLevel + ForceLevel + BalanceLevel;
        }

		// Taken from the car rather than from this object, so replacing the car in
		// SetPlayerVehicle must rebind it.
		BufferMgrInstance = PlayerCarObject.GetComponent<ssBufferMgr>();

        _uiCamera = ssGame.UICamera;

		//	Reset Boss effect
		BossMgr.Reset();

        ssRacer.CreateRacer();



		RemindStatus();

		// Waiting for service information(for skip gas station)
		StartCoroutine(FillInfoAfterAwake());

		EndByStationCondition = false;
		// Must come before the IsInBossMode check below, because IsInStationBossMode reads
		// StationModeMgr.
		if(IsInStationMode)
		{
			StationModeMgr = new StationModeManager();
			StationModeMgr.Initialize();
		}

		if( IsInBossMode )
		{
            // The inspector-hidden EventManager is initialised only in boss mode, and Update calls
            // it only under the same condition.
            EventManager.Initialize();
		}

		// Reuses a "ViewInGame" object already in the scene; otherwise it loads the prefab and
		// places it at y = -100.
		GameUIObject = GameObject.Find("ViewInGame");
		if (GameUIObject == null)
		{
			GameUIObject = Instantiate(Resources.Load("UI/Normal/ViewInGame"), new Vector3(0.0f, -100.0f, 0.0f), Quaternion.identity) as GameObject;
		}

		InitCamera();
		
		Shader.WarmupAllShaders();
		
		//! 预加载游戏中创建的物体
		WarmupInGameGameObjects();
	}
	
	// Fill skip game status info at the front(It depends on the network info,so wait at the beginning)
	public System.Collections.IEnumerator FillInfoAfterAwake()
	{
		yield return null;
		Protocol.SkipStageInfo info = null;
		Protocol.StartGameData gameData = ssPlayerInfo.Instance.StartGameDataParam;
		if (gameData != null)
		{
			info = gameData.stSkipStageInfo;
		}
		//Guest demo
		else if (ssGame.bGuest == true)
		{
			Protocol.SkipStageInfo item = new Protocol.SkipStageInfo();
			item.construct();
			SetSkipGasStation(item);
		}
		if (info != null)
		{
			SetSkipGasStation(info);
		}

		//Pause world move in station mode
		if(IsInStationMode)
			Time.timeScale = 0.0f;

		if (IsInDFBossMode)
		{
			// Stays true until FinshBossStartAnim; while it is set, Update does not advance
			// boss-mode distance.
			bInBossStartAnim = true;
			GenerateStartAnimBoss();
			Invoke("RealStartTimelineCountDown", BOSS_START_REALSTART_TIME);
			Invoke("FinshBossStartAnim", BOSS_START_ANIMATION_TIME);
			if (m_StartAnimBossMecha)
			{
                Camera startGameBossCamera = m_StartAnimBossMecha.SpawnSpeCamera;
                if (startGameBossCamera)
                {
					// The rig camera is disabled and the boss's spawn camera becomes CurCamera for
					// the intro; the change-view button is hidden until the lerp back finishes.
					if (CurCamera)
					{
						CurCamera.enabled = false;
					}
					CurCamera = startGameBossCamera;
					CurCamera.enabled = true;
			
			        if(MenuComponent<MenuInGame>.HasInstance)
			        {
                    	MenuComponent<MenuInGame>.Instance.HideChangeView();
					}
				}
            }
		}
		else
		{
			SwitchMainCamera();

			yield return new WaitForSeconds(0.1f);

			RealStartTimelineCountDown();
		}
        
	}

	[HideInInspector]
	public bool bInBossStartAnim = false;

	private float fSkipGasStationTime = 0;
	private float fTotleSkipGasStationTime = 0;
	public Protocol.SkipStageInfo stSkipGasStationInfo;

	// Skipp gas station when player has buy any token item
	static public bool GotSkipInfoCard()
	{
		Protocol.StartGameData gameData = ssPlayerInfo.Instance.StartGameDataParam;
        if (gameData != null && gameData.stSkipStageInfo.dwSkipStageNum > 0 && ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_DF)
		{
			return true;
		}
		return false;
	}
	public void SetSkipGasStation(Protocol.SkipStageInfo skipInfo)
	{
		//Mechine supplement gas
		PlayerVehicleInstance.AddGas((float)skipInfo.dwExtraGasRatio * 0.001f + 1.0f);
		//Zoom skip gas staion
		int nGoTheNumberOfGasStation = (int)skipInfo.dwSkipStageNum;
		// Skipping happens only with a positive count outside DF boss mode; otherwise
		// stSkipGasStationInfo is cleared to null.
		if (nGoTheNumberOfGasStation > 0 && !IsInDFBossMode)
		{
			bIsInSkipGasStationAnim = true;

			// wShowTime divided by 1000 sets both the total and the remaining animation time; for
			// example 9000 gives 9.
			fTotleSkipGasStationTime = skipInfo.wShowTime / 1000;
			fSkipGasStationTime = skipInfo.wShowTime / 1000;
			stSkipGasStationInfo = skipInfo;

			//Skip track
			int nGoTrackIndex = skipInfo.bTrackIdx;
			TrackMgrInstance.StartSkipTrackIndex(nGoTrackIndex);
			// The gas stage index jumps straight to the skip count, and three blocks are added to
			// the station block count.
			PickupItemMgrInstance.gasStationCfg.mGasStageIndex = (int)stSkipGasStationInfo.dwSkipStageNum;

			PickupItemMgrInstance.gasStationBlockCount += 3;
		}
		else
		{
			stSkipGasStationInfo = null;
		}
	}
	/// <summary>
	/// Starts acceleration, switches to skip speed and adds a BIGBOOST buffer that lasts the whole
	/// skip time. Nothing happens in DF boss mode.
	/// </summary>
	void EnterSkipGastionAnim()
	{
		if (!IsInDFBossMode)
		{
            PlayerVehicle.bBeginAccel = true;
			bIsInSkipGasStationAnim = true;

            // 进入跳站动画的时候绘油也要暂停
            PlayerVehicle.StopGasConsume();

			PlayerVehicle.EnterSkipGastionAnimSpeed();
			BufferMgrInstance.ActiveBuffer(EBufferType.EBT_BIGBOOST, true, false, fTotleSkipGasStationTime);
		}
	}
	/// <summary>
	/// Reverses EnterSkipGastionAnim and then rebuilds the stats. ClearData plus
	/// InitGameDataStaticMgr stamp the countdown end at this moment, then score and coins are set
	/// to the full initial values from the skip info. The timeline continues with TimelineAskNO2
	/// here instead of through the normal Invoke. stSkipGasStationInfo must not be null.
	/// </summary>
	void ExitSkipGastionAnim()
	{
		PlayerVehicle.ExitSkipGastionAnimSpeed();
		TrackMgrInstance.EndSkipTrackIndex();
        
        ssPlayerVehicle.Instance.ResumeGasConsume();

		BufferMgrInstance.DeActiveBuffer(EBufferType.EBT_BIGBOOST);
		
		//	Include score、trackdistance、oil、and other part need skip
		
		//Clear assumed game time
		GameDataStaticMgr.ClearData();
		InitGameDataStaticMgr();
		
		GameDataStaticMgr.Score = (int)stSkipGasStationInfo.dwInitScore;
		GameDataStaticMgr.TotalCoinCount = (int)stSkipGasStationInfo.dwInitGold;
		
		TimelineAskNO2();

		bIsInSkipGasStationAnim = false;
	}

	/// <summary>
	/// Kept as a BoolCrypto. SetSkipGasStation and EnterSkipGastionAnim set it and
	/// ExitSkipGastionAnim clears it last; Update calls _UpdateSkipGasStation only while it is
	/// true.
	/// </summary>
	public bool bIsInSkipGasStationAnim
	{
		get
		{
			return _bIsInSkipGasStationAnim.Value;
		}
		set
		{
			_bIsInSkipGasStationAnim.Value = value;
		}
	}

	private BoolCrypto _bIsInSkipGasStationAnim = new BoolCrypto(false);

	/// <summary>
	/// Counts down each frame and ramps score and coins linearly with the elapsed fraction: total
	/// 10 s with 4 s left gives rate 0.6, so 60% of dwInitScore. With a show time of 0, the first
	/// call goes straight to ExitSkipGastionAnim.
	/// </summary>
	private void _UpdateSkipGasStation()
	{
		if (bIsInSkipGasStationAnim)
		{
			if (fSkipGasStationTime > 0)
			{
				fSkipGasStationTime -= Time.deltaTime;
				// Skip speed is dropped for the last 2 s; this call repeats every frame in that
				// window.
				if (fSkipGasStationTime < 2.0f)
				{
					PlayerVehicle.ExitSkipGastionAnimSpeed();
				}

				float nRate = Mathf.Clamp01((fTotleSkipGasStationTime - fSkipGasStationTime) / fTotleSkipGasStationTime);

				GameDataStaticMgr.Score = (int)((float)stSkipGasStationInfo.dwInitScore * nRate);
				GameDataStaticMgr.TotalCoinCount = (int)((float)stSkipGasStationInfo.dwInitGold * nRate);
				

				//Calculate skip distance
				int nCurrentPassedGasStationCount = ssPlayerVehicle.Instance.PassedGasStationCount;
				float nTotleDistance = ssPickupItemManager.Instance.GetStationDistance(nCurrentPassedGasStationCount + 1);
				
				// Each skipped station gets an equal slice of time. With 9 s and 3 stations the
				// slice is 3 s, so at 4 s elapsed nStationNumber is 1 and the fraction within the
				// slice is (4 - 3) / 3 = 0.33.
				float fGasStationAnimDuringTime = fTotleSkipGasStationTime / (float)stSkipGasStationInfo.dwSkipStageNum;
				
				int nStationNumber = (int)((fTotleSkipGasStationTime - fSkipGasStationTime) / fGasStationAnimDuringTime);
				
				float nRateInSmallStation = ((fTotleSkipGasStationTime - fSkipGasStationTime) - fGasStationAnimDuringTime * nStationNumber) / fGasStationAnimDuringTime;
				
				// Advances at most one station per frame when the slice index is ahead of the
				// passed count; otherwise it sets the mileage inside the current station to the
				// station distance times the slice fraction.
				if (nStationNumber > nCurrentPassedGasStationCount)
				{
					//前进一座氮气站
					
					
					// 这段代码只能用在 跳氮气站 功能里
					PlayerVehicleInstance.GasStationUP();
					PickupItemMgrInstance.gasStationBlockCount += (7+nCurrentPassedGasStationCount);
					ssScoreMgr.Instance.Level += 1;
					
					
					
				}
				else
				{
					float nSetGasStationTime = nTotleDistance * nRateInSmallStation;
					ssPlayerVehicle.Instance.SetCurGasStationMileage(nSetGasStationTime);
					
					
				}
			}
			else
			{
				ExitSkipGastionAnim();
			}
		}
	}

	/// <summary>
	/// Clears the emergent-gas purchase flag left from an earlier race and, with a skip card, hides
	/// the skip-level animation after 6 s.
	/// </summary>
	void Start() 
	{
		ssEmergentGasData.InBuyEmergentGasStatus = false;

		if (GotSkipInfoCard())
		{
			Invoke("HideSkipLevelAnim", BOSS_START_REALSTART_TIME);
		}
	}

	void HideSkipLevelAnim()
	{
		MenuComponent<MenuInGame>.Instance.ShowHideSkipLevelAnim(false);
	}

	public void TimelineCountDown()
	{
	}
	//Add cinematic camera effect
	private dfEnemyBoss m_StartAnimBossMecha;

	/// <summary>
	/// Without a boss config it switches to the normal camera and spawns nothing. Otherwise the
	/// boss appears 50 units ahead of the player at NPC spawn height, at an x that is a multiple of
	/// 5 from NGUITools.RandomRange(-1, 1), under the boss-mode compass node. Its head tip is
	/// scheduled for 2 s later.
	/// </summary>
	void GenerateStartAnimBoss()
	{
        SSRes.FlightModeBoss pBossCfg = ssPlayerProfile.Instance.GetBossConfig(START_ANIM_BOSS_ID);
		if (pBossCfg == null)
		{
			SwitchMainCamera();
			return;
        }

		Vector3 spawnPosition;
		
		spawnPosition.x = NGUITools.RandomRange(-1, 1) * 5;
		spawnPosition.y = ssTrackManager.Instance.NPCSpawnHeight;
		spawnPosition.z = ssPlayerVehicle.Instance.Position.z + 50.0f;

		ssObjectPool phBossMechaPool = null;
		if (Instance.EnemyMechaBossRes != null)
		{
			phBossMechaPool = Instance.EnemyMechaBossRes.GenerateGameObjPool((int)pBossCfg.dwResID);
			if (phBossMechaPool != null)
			{
				m_StartAnimBossMecha = phBossMechaPool.AllocEx<dfEnemyBoss>(spawnPosition, Quaternion.identity, Vector3.one, Instance.CompassBossMode);
				m_StartAnimBossMecha.InitByCfg(pBossCfg, null);
				m_StartAnimBossMecha.InitBossState(dfEnemyBoss.BossType.EBT_StartGame);
				Invoke("ShowStartBossBattleLeftHead", 2);
			}
		}
	}

	void ShowStartBossBattleLeftHead()
	{
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            MenuComponent<MenuInGame>.Instance.ShowBossBattleLeftHead(MenuInGame.BossBattleLeftHeadTipsType.Enter, 4);
        }
	}

	/// <summary>
	/// The flag makes this run only once. The boss voices, runs away and hands the camera back
	/// through FinishStartGameBossCamera; without a spawned boss only the flag and camera steps
	/// run.
	/// </summary>
	void FinshBossStartAnim()
	{
		if (bInBossStartAnim)
		{
			if (m_StartAnimBossMecha != null)
			{
				if (ssAudioManager.Instance != null)
				{
					ssAudioManager.Instance.playEffect(SoundEffectType.Mech_voice, m_StartAnimBossMecha.CachedTM.position);
				}

				m_StartAnimBossMecha.StartRunAway(2.5f);
			}
			bInBossStartAnim = false;
			
			StartCoroutine(FinishStartGameBossCamera());
		}
	}

	/// <summary>
	/// After 0.8 s it blends back to the main rig over 1 s, using the intro camera's
	/// ssCameraCurveContainer curve if there is one. A second coroutine waits the same second,
	/// shows the change-view button and resets smoothCameraReference, which the switch had
	/// incremented.
	/// </summary>
	System.Collections.IEnumerator FinishStartGameBossCamera()
	{
		yield return new WaitForSeconds(0.8f);

        float cameraLerpTime = 1;

        ssCameraCurveContainer curve = CurCamera.gameObject.GetComponent<ssCameraCurveContainer>();
        AnimationCurve lerpCurve = null;
		
        if (curve)
        {
            lerpCurve = curve.lerpCurve;
        }

        SwitchMainCamera(true, cameraLerpTime, lerpCurve);

        StartCoroutine(OnLerpToCameraBeforeStartGameFinish(cameraLerpTime));
		
	}
	
	
    System.Collections.IEnumerator OnLerpToCameraBeforeStartGameFinish(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        if(MenuComponent<MenuInGame>.HasInstance)
        {
            MenuComponent<MenuInGame>.Instance.ShowChangeView();
        }

        smoothCameraReference = 0;
        
    }

	/// <summary>
	/// Enters COUNT_DOWN and takes one of three start paths. A DF boss race asks NO2 and
	/// accelerates at once. A skip-card race runs the skip animation, and ExitSkipGastionAnim later
	/// asks NO2. A normal race accelerates at 3 s and asks NO2 at 4 s, except in the tutorial,
	/// where neither is scheduled. The start time is recorded last in every path.
	/// </summary>
	void RealStartTimelineCountDown()
	{
        ssAudioManager.StopBGM();
		m_GameTimeLineState = GameTimelineState.COUNT_DOWN;

        if (PlayerVehicle != null)
        {
            PlayerVehicle.RealStartGame();
        }

		if( IsInDFBossMode)
		{
			Invoke("PlaySpeedupCam", StartCameraShakeTime);
			TimelineAskNO2(); 
			BeginAccel(); 
		}
		else if (GotSkipInfoCard())
		{
			Invoke("PlaySpeedupCam", 1f);
			PlayBackGroundMusic();
			EnterSkipGastionAnim();
		}
		else
		{
			if (!ssGame.bTutorial)
			{
				Invoke("PlaySpeedupCam", StartCameraShakeTime);
				Invoke("TimelineAskNO2", 4f);
				Invoke("BeginAccel", 3f);
			}

			MenuComponent<MenuInGame>.Instance.ShowCountDown4S();
			ssAudioManager.PlaySfxOnce("Sounds/UI/COUNT_DOWN");
		}
		

		//Fill game record recorder
		_gameStartTime = Time.time;
	}

    private void PlaySpeedupCam()
    {
        PlayCamShake(true, "Speedup_Start", 0.4f);
    }

	/// <summary>
	/// Loads the sounds and then yields one frame. LoadAndPrePlaySounds always loads the base
	/// effect list and adds the DF list only in DF boss or station shooting mode, so Instance must
	/// exist.
	/// </summary>
	public static System.Collections.IEnumerator PreLoading()
	{
		LoadAndPrePlaySounds();
		yield return null;
	}
	
	public static void LoadAndPrePlaySounds()
	{
		ssAudioManager.Instance.LoadSoundEffectSync("LocalConfig/EffectSoundList");

		if(Instance.IsInDFBossMode || Instance.IsInStationShootingMode)
		{
			ssAudioManager.Instance.LoadSoundEffectSync("LocalConfig/EffectSoundListDF");
		}
        
		ssAudioManager.Instance.InitPlayOnlyOnceSoundType();
        ssAudioManager.Instance.LoadCharacterAudioSync(ssPlayerInfo.CurRacerID);
	}


	/// <summary>
	/// Re-adds the stats component, lets the car accelerate outside the tutorial, and starts the
	/// station boss event when that mode applies.
	/// </summary>
	public void BeginAccel()
	{
		InitGameDataStaticMgr();

		if (!ssGame.bTutorial)
		{
			PlayerVehicle.bBeginAccel = true;
		}
        
        if(IsInStationBossMode)
        {
            StationModeMgr.StartBossEvent();
        }
	}

	/// <summary>
	/// Adds a fresh GameDataStaticMgr component on each call and stamps the game-time and real-time
	/// milliseconds since level start as the countdown end.
	/// </summary>
	private void InitGameDataStaticMgr()
	{
        gameObject.AddComponent<GameDataStaticMgr>();

		GameDataStaticMgr.CountDownEndTime = GameDataStaticMgr.SinceLevelStartMilliSeconds; 
        GameDataStaticMgr.RealCountDownEndTime = GameDataStaticMgr.SinceLevelStartRealMilliSeconds; 
	}

	/// <summary>
	/// Station mode goes straight to PLAY. Otherwise the start data's random item ID is read, or 0
	/// without start data. Items 33 and 29 start a buffer with duration -1, once per player info
	/// through m_bRandItemActed.
	/// </summary>
	void TimelineAskNO2()
	{
        PlayBackGroundMusic();

        if (IsInStationMode)
        {
            TimelinePlay();
            return;
        }

		//Active rand item
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		uint nItemID = 0;
		if (playerInfo.StartGameDataParam != null)
		{
			nItemID = playerInfo.StartGameDataParam.dwRandItemID;
		}
		bool bRandomItemMagnitude = nItemID == 33u;
		bool bRandomItemSuperNitro = nItemID == 29u;
		
		if (bRandomItemMagnitude && !playerInfo.m_bRandItemActed)
		{
			ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_RAND_ITEM_MAGNITUDE, true, false, -1);
			playerInfo.m_bRandItemActed = true;
		}
		
		if (bRandomItemSuperNitro && !playerInfo.m_bRandItemActed)
		{
			ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_RAND_ITEM_SUPER_NITRO, true, false, -1);
			playerInfo.m_bRandItemActed = true;
		}
		else
		{
			if (!GotSkipInfoCard())
			{
				m_GameTimeLineState = GameTimelineState.ASK_NO2;
				MenuComponent<MenuInGame>.Refresh();
			}
		}
		
		
		// PLAY follows 3 s later on every non-station path.
		Invoke("TimelinePlay", 3f);
	}
    

    public void PlayBackGroundMusic()
    {
        if (IsInDFBossMode)
		{
			ssAudioManager.PlayBGM(BGStatus.BGS_GAME_WarMode, true);
        }
        else
        {
            ssAudioManager.PlayBGM(BGStatus.BGS_GAME_INFINITE, true);
        }
    }

	void TimelinePlay()
	{
		m_GameTimeLineState = GameTimelineState.PLAY;
		MenuComponent<MenuInGame>.Refresh();
	}
	
	/// <summary>
	/// Item 32, if not yet used, activates its buffer instead of asking. Otherwise it enters
	/// ASK_GAS, starts the emergent-gas countdown and moves to TimeLineGhostRider 3 s later.
	/// </summary>
	public void TimelineAskGas()
	{
		ssLogger.Log(m_GameTimeLineState);
		//Active rand item
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		uint nItemID = 0;
		if (playerInfo.StartGameDataParam != null)
		{
			nItemID = playerInfo.StartGameDataParam.dwRandItemID;
		}
		bool bRandomItemEmergentGas = nItemID == 32u;
		
		if (bRandomItemEmergentGas && !playerInfo.m_bRandItemActed)
		{
			ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_RAND_ITEM_EMERGENT_GAS, true, false, -1);
			playerInfo.m_bRandItemActed = true;
		}
		else
		{
			
			m_GameTimeLineState = GameTimelineState.ASK_GAS;
			
			MenuComponent<MenuInGame>.Refresh();
			
			MenuComponent<MenuInGame>.Instance.emergentGas.OnCountDown();
			
			Invoke("TimeLineGhostRider", 3f);
		}
	}
	

	/// <summary>
	/// Does nothing without a car. Possession ends first. With gas the ask closes into PLAY;
	/// without gas it tries the ghost rider, and if that returns false it falls through to the
	/// friend relay.
	/// </summary>
	public void TimeLineGhostRider()
	{
		if(!PlayerVehicleInstance) return;

		if (PlayerVehicleInstance.PossessData.bPossessNPC)
		{
			PlayerVehicleInstance.StopPossess();
		}

		if (PlayerVehicleInstance.HasGas)
		{
			TimePointCloseAskGas();
		}
		else if (PlayerVehicleInstance.StartGhostRider())
		{
			MenuComponent<MenuInGame>.Instance.RefreshGasStatus();
		}
		else
		{
			TimeLineFriendRelay();
		}
	}
	
	/// <summary>
	/// A relay starts only without gas; if it does not start, TimePointCloseAskGas decides between
	/// PLAY and the explosion.
	/// </summary>
	public void TimeLineFriendRelay()
	{
		if(!PlayerVehicleInstance) return;

		if (PlayerVehicleInstance.PossessData.bPossessNPC)
		{
			PlayerVehicleInstance.StopPossess();
		}

		if(!PlayerVehicleInstance.HasGas && PlayerVehicleInstance.StartFriendRelay())
		{
			MenuComponent<MenuInGame>.Instance.RefreshGasStatus();
		}
		else
		{
			TimePointCloseAskGas();
		}
	}
	
	/// <summary>
	/// Both assignments reach CheckPauseState. With gas the state ends in PLAY; without gas it
	/// stays AFTER_ASK_GAS while the explosion coroutine runs.
	/// </summary>
	public void TimePointCloseAskGas()
	{
		m_GameTimeLineState = GameTimelineState.AFTER_ASK_GAS;

		if (PlayerVehicleInstance.HasGas)
		{
			m_GameTimeLineState = GameTimelineState.PLAY;
		}
		else
		{
			StartCoroutine(PlayerVehicleInstance.CarExplodsion());
		}

		MenuComponent<MenuInGame>.Refresh();
	}

	/// <summary>
	/// Tears down the in-game UI, pending Invokes, static NPC data, audio, managed coroutines, the
	/// help manager and the pool. It waits for UnloadUnusedAssets, then builds the end view at x =
	/// 10, y = -100 and either shows it directly or after a dialog.
	/// </summary>
	System.Collections.IEnumerator LoadEndMenuCoroutine()
	{
		NPCPossess.Reset();
		_uiCamera = null;

		ViewInGame.Instance.ForceClear();
		GameUIObject.transform.parent = null;
		NGUITools.Destroy(GameUIObject);
		GameUIObject = null;
		CancelInvoke();
		
		ssNPCVehicle.DestroyStaticElement();
		ssAudioManager.StopBGM();
        ssAudioManager.StopAllSoundSfx();

		CoroutineManager.Clear();

		NGUITools.Destroy(HelpMgrInstance);

        gameObjectPool.ForceClear();
		yield return Resources.UnloadUnusedAssets();
		GameUIObject = Instantiate(Resources.Load("UI/Normal/ViewGameEnd"), new Vector3(10.0f, -100.0f, 0.0f), Quaternion.identity) as GameObject;

        bool bPassed = ssUtil.HasCertainInfo(ssGameData.m_SingleEndGameResult.dwFlag, Protocol.ENMENDGAMEFLAG.EEGF_WIN_STATION);
        Protocol.SingleStationCfg cfg = ssLevelData.GetLevelCfg(ssLevelData.m_SelectedLevelID);

        // The dialog appears only when the start mode is 0, the level's rate record is below 1,
        // the race is a station race, the config's third dialog ID is non-zero and the station was
        // won. ShowEndMenu then waits for the dialog's onFinished.
        if ((int)ssGameData.m_StartGameMode == 0
                && ssLevelData.GetRateRecord(ssLevelData.m_SelectedLevelID) < 1
                && ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION
                && cfg.wDialogID3 != 0 && bPassed)
        {
            
            MenuTalks.Instance.onFinished = ShowEndMenu;
            MenuTalks.Instance.ShowTalks(cfg.wDialogID3);
        }
        else
        {
            ShowEndMenu();
        }
        
		ssAudioManager.PlayBGM(BGStatus.BGS_GAME_END, true);
        

		//! Play result red bar animation
		if (ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_STATION)
		{
			uint racerID = ssPlayerInfo.CurRacerID;
			string pathPrefix = string.Empty;

			// Builds "Sounds/UI/" plus a language folder, the enum name and the racer ID; for
			// example racer 7 outside Chinese gives "Sounds/UI/English/EVT_GAMEEND7".
			if (Localization.instance.currentLanguage == "Chinese")
				pathPrefix = "Chinese/";
			else
				pathPrefix = "English/";

			string voicePath = "Sounds/UI/" + pathPrefix + VoiceType.EVT_GAMEEND.ToString() + "{0}";
			
			voicePath = string.Format(voicePath, racerID.ToString());
			ssAudioManager.PlaySfxOnce(voicePath);
		}

        // 将之前remove和hide的资源进行完全的清理
        MenuLoading.ReleaseObject();
	}

    /// <summary>
    /// Hands the race mode to ViewGameEnd on the current GameUIObject and does nothing if that
    /// component is missing.
    /// </summary>
    void ShowEndMenu()
    {
        ViewGameEnd gameEndLogic = GameUIObject.GetComponent<ViewGameEnd>();
        if (gameEndLogic != null)
        {
            gameEndLogic.SetGameEndMode(ssPlayerInfo.m_RaceMode);
        }
    }
    
    public void LoadEndMenu()
	{
		MenuLoading.Create(Localization.instance.Get("EndingGame"));
		StartCoroutine("LoadEndMenuCoroutine");
	}

	public void LoadTutorialEndMenu2()
	{
		MenuLoading.Create(Localization.instance.Get("EndingGame"));
		StartCoroutine("LoadEndTutorialCoroutine2");
	}

	/// <summary>
	/// Lighter teardown than the other end coroutines: GameUIObject and pending Invokes are kept
	/// and no end view is built. It plays the end music and a voice from
	/// "Sounds/UI/20001/EVT_END_TUTORIAL" with the racer ID fixed in code.
	/// </summary>
	System.Collections.IEnumerator LoadEndTutorialCoroutine2()
	{
		NPCPossess.Reset();
		
		ssNPCVehicle.DestroyStaticElement();
		
		ssAudioManager.StopBGM();
        ssAudioManager.StopAllSoundSfx();

		CoroutineManager.Clear();

		NGUITools.Destroy(HelpMgrInstance);

        gameObjectPool.ForceClear();

		yield return Resources.UnloadUnusedAssets();

		int racerID = 20001;
		ssAudioManager.PlayBGM(BGStatus.BGS_GAME_END, true);
		
		string voicePath = string.Format("Sounds/UI/{0}/{1}",racerID, VoiceType.EVT_END_TUTORIAL);
		
		voicePath = string.Format(voicePath, racerID.ToString());
		ssAudioManager.PlaySfxOnce(voicePath);

        // 将之前remove和hide的资源进行完全的清理
        MenuLoading.ReleaseObject();

		ssGame.bTutorialShowTip = false;
	}

	public void LoadTutorialEndMenu()
	{
		MenuLoading.Create(Localization.instance.Get("EndingGame"));
		StartCoroutine("LoadEndTutorialCoroutine");
	}
	
	/// <summary>
	/// Same teardown as LoadEndMenuCoroutine, followed by the ViewTutorialEnd prefab and a voice
	/// path under "Sounds/Character" for the fixed racer ID.
	/// </summary>
	System.Collections.IEnumerator LoadEndTutorialCoroutine()
	{
		NPCPossess.Reset();
		_uiCamera = null;
		ViewInGame.Instance.ForceClear();
		
		GameUIObject.transform.parent = null;
		NGUITools.Destroy(GameUIObject);
		GameUIObject = null;
		CancelInvoke();
		
		ssNPCVehicle.DestroyStaticElement();
		
		ssAudioManager.StopBGM();
        ssAudioManager.StopAllSoundSfx();

		CoroutineManager.Clear();

		NGUITools.Destroy(HelpMgrInstance);

        gameObjectPool.ForceClear();

		yield return Resources.UnloadUnusedAssets();
		
		GameUIObject = Instantiate(Resources.Load("UI/Normal/ViewTutorialEnd"), new Vector3(10.0f, -100.0f, 0.0f), Quaternion.identity) as GameObject;
		
		ViewTutorialEnd tutorial = GameUIObject.GetComponent<ViewTutorialEnd>();
		if(tutorial != null)
		{
		}
		
		int racerID = 20001;
		ssAudioManager.PlayBGM(BGStatus.BGS_GAME_END, true);
		
		string voicePath = string.Format("Sounds/Character/{0}/{1}", racerID, VoiceType.EVT_END_TUTORIAL);
		
		voicePath = string.Format(voicePath, racerID.ToString());
		ssAudioManager.PlaySfxOnce(voicePath);

        // 将之前remove和hide的资源进行完全的清理
        MenuLoading.ReleaseObject();

		ssGame.bTutorialShowTip = false;
		
	}

	/// <summary>
	/// Mutes the current boss's audio source. A tutorial opens the tutorial end, a guest runs the
	/// guest end, and a logged-in player finishes the stats and then either requests the end of the
	/// game or, when NoCrack is false, shows a popup that calls ResetToMainMenu. Vehicle sounds
	/// stop in every case.
	/// </summary>
	void GameOver()
	{
		//! 停止Boss的背景音乐
		if(ssBossManager.Instance && ssBossManager.Instance.CurrentBoss != null)
		{
			ssBossManager.Instance.CurrentBoss.GetGameObject().audio.enabled = false;
		}

		if (ssGame.bTutorial)
		{
			LoadTutorialEndMenu2();
		}
		else if (ssGame.bGuest == true)
		{
			ssGame.bGuestEnd = true;
			ssGameData.GuestEndGame();
		}
		else if (ssPlayerInfo.m_SelfPlayerBaseInfo != null)
		{
			GameDataStaticMgr.OnGameFinish();
			if (ssPlayerInfo.Instance.NoCrack)
			{
				ssGameData.RequestEndGame(Protocol.CLIENTENDGAMEREASON.CEGR_GAMEOVER);
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, base.gameObject, "ResetToMainMenu", string.Empty, Localization.instance.Get("Crack"));
			}
		}
		ssPlayerVehicle.Instance.StopAllVehicleSounds();
		ssPlayerVehicle.Instance.PlayVehicleSound(ssVehicle.VehicleSoundType.stopSound, false, 1.0f, true);
	}

	/// <summary>
	/// Lerps the RenderSettings fog toward the targets, adding 0.05 to fadeTime per step until it
	/// reaches 1 / _FadeInSpeed; a speed of 2 gives 10 steps. Yielding a float waits one frame in
	/// Unity. fadeTime is reset so a later run starts over.
	/// </summary>
	System.Collections.IEnumerator UpdateFog()
	{
		while (fadeTime < 1.0f / _FadeInSpeed)
		{
			fadeTime += 0.05f;
			float lerpT = Time.deltaTime * _FadeInSpeed;
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, _FogColor, lerpT);
			RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, _FogDensity, lerpT);
			RenderSettings.fogStartDistance = Mathf.Lerp(RenderSettings.fogStartDistance, _FogStartDistance, lerpT);
			RenderSettings.fogEndDistance = Mathf.Lerp(RenderSettings.fogEndDistance, _FogEndDistance, lerpT);
			yield return 0.05f;
		}

		fadeTime = 0;

	}
	
	/// <summary>
	/// Per frame, in this order: the skip animation, the bonus-task label, the game-over check, the
	/// quality tick, boss distance and events, the station manager, and the racer.
	/// </summary>
	void Update()
	{
    	if (bIsInSkipGasStationAnim)
    	{
    	    _UpdateSkipGasStation(); 
    	}

		if (!(m_SingleTaskComplete) && ssPlayerInfo.m_SelfPlayerBaseInfo != null && !IsGameOver)
		{
			//singleTask
			int singleTaskType = 0;
			// Task types 1 to 8 pick a statistic; any other type leaves the value at 0.
			switch (ssPlayerInfo.m_SelfPlayerBaseInfo.bSingleGameBonusTaskType)
			{
				case 1:
					singleTaskType = GameDataStaticMgr.MaxComboChaCount;
					break;
				case 2:
					singleTaskType = GameDataStaticMgr.TotalChaCount;
					break;
				case 3:
					singleTaskType = GameDataStaticMgr.PassedCheckPointNum;
					break;
				case 4:
					singleTaskType = GameDataStaticMgr.Score;
					break;
				case 5:
					singleTaskType = GameDataStaticMgr.No2DestroyRecord;
					break;
				case 6:
					singleTaskType = GameDataStaticMgr.ShootCarNum;
					break;
				case 7:
					singleTaskType = GameDataStaticMgr.DestroyedHelicopterNum;
					break;
				case 8:
					singleTaskType = GameDataStaticMgr.TotalCoinCount;
					break;
				default:
					break;
			}

			// A value of 0 rebuilds the label every frame, and other values rebuild it only when
			// they grow. Reaching the threshold with a non-zero value clamps to the threshold,
			// turns literal "\n" into newlines, plays the effect and stops tracking.
			if (singleTaskType == 0 || singleTaskType > oldTaskCount)
			{
				string singleTaskStr = null;
				uint threshold = ssPlayerInfo.m_SelfPlayerBaseInfo.dwSingleGameBonusTaskThreshold;
				byte taskType = ssPlayerInfo.m_SelfPlayerBaseInfo.bSingleGameBonusTaskType;

				if (singleTaskType != 0 && singleTaskType >= threshold)
				{ 
					singleTaskType = (int)threshold;
				
					singleTaskStr = Localization.instance.Get("SingleTaskInGame_Completed_" + taskType);
					singleTaskStr = singleTaskStr.Replace("\\n", "\n");
					
					m_SingleTaskComplete = true;
				
					MenuComponent<MenuInGame>.Instance.SingleTaskEffect();
				}
				else
				{
					oldTaskCount = singleTaskType;
				    // Thresholds above 1000 are shown divided by 1000 with integer division and
				    // the "SingleTaskWan" suffix; for example 2500 of 5000 shows as 2 and 5.
				    if (threshold > 1000)
                    {
					    singleTaskStr = string.Format(Localization.instance.Get("SingleTaskInGame_" + taskType), 
					            string.Format("{0}{1}", singleTaskType / 1000, Localization.instance.Get("SingleTaskWan")), 
					            string.Format("{0}{1}", threshold / 1000, Localization.instance.Get("SingleTaskWan")));
                    }
                    else
                    {
						singleTaskStr = string.Format(Localization.instance.Get("SingleTaskInGame_" + taskType), singleTaskType, threshold);
                    }
                }
				
				MenuComponent<MenuInGame>.Instance.SetSingleTaskLabel(singleTaskStr);
			}
		}

		// && binds tighter than ||, so this is true when no emergent-gas purchase or progress is
		// active, or whenever the state is not ASK_GAS.
		bool isEmergentGas = !ssEmergentGasData.InBuyEmergentGasStatus && !ssEmergentGasData.InEmergentGasProgress || m_GameTimeLineState != GameTimelineState.ASK_GAS;
		// Game over triggers on the station end condition, or on running out of gas outside
		// award-level status, but never during FRIEND_RELAY or GHOST_RIDER. It fires once more
		// than 3 s have accumulated, or as soon as the boss battle explosion has happened.
		if ((EndByStationCondition && !IsGameOver) || (!PlayerVehicleInstance.HasGas && !IsGameOver && !ssPlayerVehicle.InAwardLevelStatus && isEmergentGas))
		{
			if (m_GameTimeLineState != GameTimelineState.FRIEND_RELAY && m_GameTimeLineState != GameTimelineState.GHOST_RIDER)
			{
                if (mGameOverTime > 3f || PlayerVehicle.BossBattleExploded)
				{
					SetActiveCView(false);
					GameOver();
					
					IsGameOver = true;
					if (null != PlayerVehicleInstance)
					{
						PlayerVehicleInstance.OnGameOver();
					}
				}
				mGameOverTime += Time.deltaTime;
			}
		}
		else
		{
			mGameOverTime = 0f;
		}

		ssGFXQuality.Instance.Tick();
			// Distance grows by |z velocity| times frame time, for example 40 × 0.02 = 0.8. It is
			// skipped while stopped, during the intro or countdown, when paused, or after game
			// over. Events still receive the distance every frame, and the follow node tracks the
			// player's local z.
			if( IsInBossMode )
			{
                float velocity = Mathf.Abs(ssPlayerVehicle.Instance.Velocity.z);
                if (!bStopIncreaseDistance && !bInBossStartAnim && m_GameTimeLineState != GameTimelineState.COUNT_DOWN && !ssGame.Paused && !IsGameOver)
				{
					fCurDistance += velocity * Time.deltaTime;
				}

				EventManager.Update(Time.deltaTime, fCurDistance);

				followPlayerTrans.localPosition = new Vector3(0f, 0f, ssPlayerVehicle.Instance.CachedTM.localPosition.z);
			}
		if( IsInStationMode )
		{
			StationModeMgr.Update(Time.deltaTime);
		}

        if (ssRacer.Instance != null)
        {
            ssRacer.Instance.Update();
        }
	}

	/// <summary>
	/// Disables the current camera and picks the rig from ssGame.MainCameraID, using 0 when the ID
	/// is past the array. MainCamera updates immediately even for a smooth switch, which leaves
	/// _CurCamera unchanged.
	/// </summary>
	public void SwitchMainCamera(bool _smooth = false, float _smoothTime = 0f, AnimationCurve _controlCurve = null)
	{
		if (CurCamera != null)
			CurCamera.enabled = false;

		int targetIndex = ssGame.MainCameraID >= MainCameraArray.Length ? 0 : ssGame.MainCameraID;
		GameObject mainCameraObject = MainCameraArray[targetIndex];
		MainCameraInstance = mainCameraObject.GetComponent<ssMainCamera>();
		
		if (!_smooth)
		{
			_CurCamera = mainCameraObject.transform.Find("Camera").GetComponent<Camera>();
			CurCamera.enabled = true;
		}
		else
		{
			SmoothSwitch2Camera(mainCameraObject.transform.Find("Camera").GetComponent<Camera>(), _smoothTime, _controlCurve);
		}
	}

	void DisableAllCamera()
	{
		CameraA.enabled = false;
		CameraB.enabled = false;
		CameraC.enabled = false;
	}
    /// <summary>
    /// If the target already renders, it only records TargetCamera, which later makes
    /// SmoothBackToCameraImpl skip the restore. Otherwise it creates the "SmoothCamera" object on
    /// first use. If that camera is still rendering from an earlier blend, the new blend starts
    /// from it, so switches chain. Its far plane becomes the larger of CameraB's and the first
    /// camera's.
    /// </summary>
    void SmoothSwitch2Camera(Camera targetCamera, float smoothTime = 2f, AnimationCurve _controlCurve = null)
    {
        ++smoothCameraReference;
        MenuComponent<MenuInGame>.Instance.HideChangeView();
        if (targetCamera.enabled)
        {
            TargetCamera = targetCamera;
            return;
        }
        CurCamera.enabled = false;
        PreCameraIndex = ssGame.MainCameraID;

        SmoothCamera smoothCameraScript;
        Camera firstCamera, secondCamera;

        if (smoothCamer == null)
        {
            smoothCamer = new GameObject("SmoothCamera");
            secondCamera = smoothCamer.AddComponent<Camera>();
            smoothCameraScript = smoothCamer.AddComponent<SmoothCamera>();
            firstCamera = CurCamera;
        }
        else
        {
            secondCamera = smoothCamer.camera;
            smoothCameraScript = smoothCamer.GetComponent<SmoothCamera>();
            if (!secondCamera.enabled) firstCamera = CurCamera;
            else firstCamera = secondCamera;
        }

        DisableAllCamera();
        //logic setting for first camera & second camera
        secondCamera.clearFlags = firstCamera.clearFlags;
        secondCamera.cullingMask = firstCamera.cullingMask;
        secondCamera.depth = firstCamera.depth;
        secondCamera.fov = firstCamera.fov;
        secondCamera.far = (CameraB.far > firstCamera.far ? CameraB.far : firstCamera.far);

        //logic for smooth camera script
        smoothCameraScript.SetSmoothCamera(firstCamera, targetCamera, false, smoothTime, _controlCurve);

    }

    public void SmoothToCameraB()
	{
		SmoothSwitch2Camera(CameraB);
	}

	public void SmoothToCameraA()
	{
		SmoothSwitch2Camera(CameraA);
	}

	public void SmoothToCameraC()
	{
		SmoothSwitch2Camera(CameraC);
	}

	// 战斗切换到Next视角
	public void SmoothToCameraBoss(int _bossCameraId)
	{
        if (CameraBoss != null)
        {
            string bossCameraIDString = "BossCamera_" + _bossCameraId.ToString("D2");
            Camera cameraObj = null;

            if (CameraBoss.TryGetValue(bossCameraIDString, out cameraObj))
            {
                SmoothSwitch2Camera(cameraObj);
            }
        }
	}

	/// <summary>
	/// Runs at once for a delay of zero or less; otherwise CoroutineManager calls the method by
	/// name after the delay.
	/// </summary>
	public void SmoothBackToPreviouCamera(float delay = 0, float smoothTime = 2f)
	{
		if (delay <= 0)
		{
			SmoothBackToCameraImpl(smoothTime);
		}
		else
		{
			CoroutineManager.Invoke(this, "SmoothBackToCameraImpl", delay, smoothTime);
		}
	}

	/// <summary>
	/// Returns while other switches are outstanding. At zero it shows the change-view button, then
	/// stops if no smooth camera was ever made or if TargetCamera is enabled. Otherwise it blends
	/// from the smooth camera back to the rig at PreCameraIndex.
	/// </summary>
	void SmoothBackToCameraImpl(float smoothTime)
	{
		--smoothCameraReference;
		if (smoothCameraReference > 0)
		{
			return;
		}
		MenuComponent<MenuInGame>.Instance.ShowChangeView();
		if (smoothCamer == null)
		{
			return;
		}
		if (TargetCamera != null && TargetCamera.enabled)
		{
			return;
		}

		{
			Camera dcamera = smoothCamer.camera;
			CameraB.enabled = false;
			CurCamera.enabled = false;
			SmoothCamera sc = smoothCamer.GetComponent<SmoothCamera>();
		
			GameObject obj = MainCameraArray[PreCameraIndex >= MainCameraArray.Length ? 0 : PreCameraIndex];
			sc.SetSmoothCamera(dcamera, obj.transform.Find("Camera").camera, false, smoothTime);
		}
	}

	/// <summary>
	/// NameToLayer returns -1 for unknown names, and -1 &amp; 31 is 31, so an unknown name toggles
	/// layer 31 on every rig.
	/// </summary>
	public void SetMainCamCullingMask(string layerName, bool enable)
	{
		if (!bDestroyed && MainCameraArray != null)
		{
			foreach (GameObject obj in MainCameraArray)
			{
				if(obj)
				{
					Camera cam = obj.transform.Find("Camera").camera;
					if (enable)
					{
						cam.cullingMask |= (1 << (LayerMask.NameToLayer(layerName) & 31));
					}
					else
					{
						cam.cullingMask &= ~(1 << (LayerMask.NameToLayer(layerName) & 31));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The state copy runs before oldVehicle.Reset, so the new car reads the old values before they
	/// are cleared. The old car is deactivated and unparented, and every rig's player and buffer
	/// references move to the new car.
	/// </summary>
	public void SetPlayerVehicle(ssPlayerVehicle newVehicle, float speedFactor, bool copyState = true)
	{
		ssPlayerVehicle oldVehicle = PlayerVehicleInstance;

		newVehicle.selfTransform.parent = Compass;
		newVehicle.ResetActivity();

		if (copyState)
		{
			newVehicle.CopyStateFrom(oldVehicle, speedFactor);
		}

		oldVehicle.Reset();
		oldVehicle.GiftGas = 0;
		oldVehicle.gameObject.SetActiveRecursively(false);
		oldVehicle.selfTransform.parent = null;

		PlayerVehicleInstance = newVehicle;
		BufferMgrInstance = newVehicle.GetComponent<ssBufferMgr>();

		for (int i = 0; i < MainCameraArray.Length; i++)
		{
			MainCameraArray[i].GetComponent<ssMainCamera>().player = newVehicle;
			MainCameraArray[i].GetComponent<ssMainCamera>().playerBuffer = BufferMgrInstance;
		}

		newVehicle.DrivenByRacer(ssPlayerInfo.CurRacerID);
	}

	/// <summary>
	/// Called with the old and new compass transforms before the old one goes back to the pool.
	/// </summary>
	public delegate void UpdateCompassDelegate(Transform oldCompass, Transform newCompass);
	public UpdateCompassDelegate EventUpdateCompass { get; set; }

	public void UpdateCompass(Transform NewTM, bool bForCorner = true)
	{
		UpdateCompass(NewTM.position, NewTM.eulerAngles, bForCorner);
	}

	/// <summary>
	/// Swaps in a fresh pooled compass at the given pose and re-parents the camera rigs, the car
	/// and the boss-mode node. The track manager is told, the old compass returns to the pool only
	/// after everything has left it, and all colliders are resynced.
	/// </summary>
	public void UpdateCompass(Vector3 pos, Vector3 euler, bool bForCorner = true)
	{
		GameObject oldCompass = CompassObject;

		CompassObject = GameObjectPool.Instance.Allocate("Compass");
		CompassObject.transform.position = pos;
		CompassObject.transform.eulerAngles = euler;

		if (EventUpdateCompass != null)
		{
			EventUpdateCompass(oldCompass.transform, CompassObject.transform);
		}

		// for normal mode,effect wont change
		foreach (GameObject cameraObject in MainCameraArray)
		{
			cameraObject.transform.parent = Compass;	// 没考虑副相机
		}
		PlayerVehicle.transform.parent = Compass;

		// 战斗模式主相机需要跟着playerVehicle定位
		if (CompassBossMode != null)
		{
			CompassBossMode.parent = Compass;
        
			// The node's offset is pushed into each child and the node is zeroed, so children keep
			// their place relative to the new compass when the node has no rotation or scale.
			foreach (Transform tn in CompassBossMode)
			{
				tn.localPosition += CompassBossMode.localPosition;
			}
			CompassBossMode.localPosition = new Vector3(0f, 0f, 0f);
		}

		TrackMgr.OnUpdateCompass(bForCorner);

		GameObjectPool.Instance.Del(ref oldCompass);

		foreach(CollisionBehaviour behaviour in CollisionBehaviour.CollisionBehaviourList)
		{
			behaviour.SyncAllColliders();
		}
	}

	/// <summary>
	/// The fresh instance is unparented, so its world pose equals the template's. That pose is
	/// reapplied as a local pose under Parent, or under Compass by default; a prefab at z = 10 ends
	/// 10 units along the compass forward.
	/// </summary>
	public GameObject Duplicate(GameObject Template, Transform Parent = null)
	{
		GameObject Instance = Instantiate(Template) as GameObject;
        
		Vector3 pos = Instance.transform.position;
		Vector3 eulerAngle = Instance.transform.eulerAngles;

		if (!Parent) Parent = Compass;
		Instance.transform.parent = Parent;

		Instance.transform.localPosition = pos;
		Instance.transform.localEulerAngles = eulerAngle;

		return Instance;
	}

	/// <summary>
	/// Same as the template version but takes the object from the pool. A null pool or a failed
	/// allocation returns null, and the pooled object's current world pose becomes its local pose.
	/// </summary>
	public GameObject Duplicate(ssObjectPool Pool, Transform Parent = null)
	{
		if (Pool == null) return null;
		GameObject Instance = Pool.Alloc();
		if (!Instance) return null;

		Vector3 pos = Instance.transform.position;
		Vector3 eulerAngle = Instance.transform.eulerAngles;

		if (!Parent) Parent = Compass;
		Instance.transform.parent = Parent;

		Instance.transform.localPosition = pos;
		Instance.transform.localEulerAngles = eulerAngle;

		return Instance;
	}

	/// <summary>
	/// These overloads then overwrite the pose with the given values, taken as local to the
	/// compass.
	/// </summary>
	public GameObject Duplicate(ssObjectPool Pool, Vector3 position, Quaternion rotation)
	{
		GameObject instance = Duplicate(Pool, null);
		if (instance)
		{
			instance.transform.localPosition = position;
			instance.transform.localRotation = rotation;
		}
		return instance;
	}

	public GameObject Duplicate(GameObject Template, Vector3 position, Quaternion rotation)
	{
		GameObject instance = Duplicate(Template, null);
		if (instance)
		{
			instance.transform.localPosition = position;
			instance.transform.localRotation = rotation;
		}
		return instance;
	}

	/// <summary>
	/// The forwarding overloads parent under the compass. The world-pose overloads below skip
	/// Instance and do not parent.
	/// </summary>
	public static GameObject Clone(ssObjectPool Pool, Transform Parent = null)
	{
		return Instance.Duplicate(Pool, Parent);
	}

	public static GameObject Clone(GameObject Template, Transform Parent = null)
	{
		return Instance.Duplicate(Template, Parent);
	}

	public static GameObject Clone(ssObjectPool Pool, Vector3 worldPos, Quaternion worldRot)
	{
		GameObject instance = Pool.Alloc();
		if (instance)
		{
			instance.transform.position = worldPos;
			instance.transform.rotation = worldRot;
		}
		return instance;
	}

	public static GameObject Clone(GameObject Template, Vector3 worldPos, Quaternion worldRot)
	{
		return Instantiate(Template, worldPos, worldRot) as GameObject;
	}

	/// <summary>
	/// These helpers use whichever compass is current, so stored results go stale after
	/// UpdateCompass swaps it.
	/// </summary>
	public static Vector3 World2Compass(Vector3 worldPosition)
	{
		return Instance.CompassObject.transform.InverseTransformPoint(worldPosition);
	}

	public static Vector3 Compass2World(Vector3 compassPosition)
	{	

		return Instance.CompassObject.transform.TransformPoint(compassPosition);
	}

	public static Vector3 WorldDir2Compass(Vector3 worldDir)
	{
		return Instance.CompassObject.transform.InverseTransformDirection(worldDir);
	}

	public static Vector3 CompassDir2World(Vector3 compassDir)
	{
		return Instance.CompassObject.transform.TransformDirection(compassDir);
	}

	public static Vector3 World2Node(Vector3 worldPos, Transform Node)
	{
		return Node.InverseTransformPoint(worldPos);
	}

	public static Vector3 Node2World(Vector3 nodePos, Transform Node)
	{
		return Node.TransformPoint(nodePos);
	}

	/// <summary>
	/// Walks children depth-first, including inactive ones, and sets each renderer it finds.
	/// </summary>
	public static void RecursiveEnableRenderer(GameObject obj, bool bEnable)
	{
		Renderer render = obj.renderer;
		if (render)
		{
			render.enabled = bEnable;
		}
		
		Transform ob = null;
		Transform ot = obj.transform;
		int count = ot.GetChildCount();
		for (int i = 0; i < count; i++)
		{
			ob = ot.GetChild(i);
			RecursiveEnableRenderer(ob.gameObject, bEnable);
		}
	}
	
	/// <summary>
	/// Activates or deactivates each direct child with its subtree; trans itself is left unchanged.
	/// </summary>
	public static void ActiveChildren(Transform trans, bool bActive)
	{
		{
			int count = trans.GetChildCount();
			Transform child;
			for (int i = 0; i < count; ++i)
			{
				child = trans.GetChild(i);
				child.gameObject.SetActiveRecursively(bActive);
			}
		}
	}

    /// <summary>
    /// Blends the named clip at shakeValue and "None" at the remainder, for example 0.4 and 0.6.
    /// Stopping halts both clips. Rigs without the named clip are skipped.
    /// </summary>
    public void PlayCamShake(bool playShake, string animName = "Boost_Shake", float shakeValue = 0.4f)
	{
        if (playShake)
        {
            foreach (GameObject obj in MainCameraArray)
            {
                Animation cameraAnim = obj.transform.Find("Camera").animation;
				if(cameraAnim.GetClip(animName))
				{
					cameraAnim.Blend(animName, shakeValue);
					cameraAnim.Blend("None", 1 - shakeValue);
				}
            }
        }
        else
        {
            foreach (GameObject obj in MainCameraArray)
            {
                Animation cameraAnim = obj.transform.Find("Camera").animation;
				if(cameraAnim.GetClip(animName))
				{
					cameraAnim.Stop(animName);
					cameraAnim.Stop("None");
				}
            }
        }
    }

    /// <summary>
    /// Enables the state and sets its weight without calling Play. It returns the clip length from
    /// the last rig that has it, or 0 when none does.
    /// </summary>
    public float PlayCameraAnim(string animname, float blendWeight = 1.0f)
    {
        float spendtime = 0f;
        foreach (GameObject obj in MainCameraArray)
        {
            Animation cameraAnim = obj.transform.Find("Camera").animation;
            if (cameraAnim[animname] != null)
            {
                cameraAnim[animname].enabled = true;
                cameraAnim[animname].weight = blendWeight;
                spendtime = cameraAnim[animname].length;
            }
        }
        return spendtime;
    }

    /// <summary>
    /// Every rig must carry the clip, because the state's length is read without a check; the
    /// length of the last rig is returned.
    /// </summary>
    public float PlayCamExplosionShakeOnce()
    {
        float spendTime = 0f;
        foreach (GameObject obj in MainCameraArray)
        {
            Animation cameraAnim = obj.transform.Find("Camera").animation;
            cameraAnim.Play("Explosion_Shake");
            spendTime = cameraAnim["Explosion_Shake"].length;
        }
        return spendTime;
    }

    public float PlayHelicopterCrashShakeOnce()
    {
        float spendTime = 0f;
        foreach (GameObject obj in MainCameraArray)
        {
            Animation cameraAnim = obj.transform.Find("Camera").animation;
            cameraAnim.Play("HeliCrash_Shake");
            spendTime = cameraAnim["HeliCrash_Shake"].length;
        }
        return spendTime;
    }

	/// <summary>
	/// Marks the world destroyed and cancels Invokes and coroutines so no timeline step runs
	/// afterwards. It clears the static hooks and saves PlayerPrefs, including the gas remind key,
	/// releases shared statics and audio, and destroys the racer created in Awake.
	/// </summary>
	void OnDestroy()
	{
		NPCPossess.Reset();
		
		bDestroyed = true;
		CancelInvoke();
		StopAllCoroutines();

		NotifyStartConsumeGas = null;
		NotifyStopConsumeGas = null;
		NotifyStartFillOilBar = null;

		PlayerPrefs.Save();

		ssNPCVehicle.DestroyStaticElement();
		GameDataStaticMgr.Clear();
		ssAudioManager.StopBGM();
		ssAudioManager.StopAllSoundSfx();
        ssAudioManager.Instance.UnLoadVoicesAndEffects();
        
        ssRockFallMode.Destroy();

		CoroutineManager.Clear();

        if (ssPlayerInfo.Instance != null)
        {
            ssPlayerInfo.Instance.FriendRelayDFModePara = null;
        }

        ssBufferMgr.ClearBufferLife();

        ssRacer.DestroyRacer();
	}

	/// <summary>
	/// With a Root it allocates a pooled object named "Compass" plus the ID at the root's world
	/// pose; without one it returns Tile unchanged.
	/// </summary>
	public static GameObject CreateCompass(int instanceID, GameObject Root, GameObject Tile)
	{
		if (Root)
		{
			GameObject Compass = GameObjectPool.Instance.Allocate("Compass" + instanceID);
			Compass.transform.position = Root.transform.position;
			Compass.transform.rotation = Root.transform.rotation;
			return Compass;
		}
		return Tile;
	}

	//! 判断当前局部x坐标处在哪个小道上，返回-1，0，1(从左至右)
	public static int IsInSideTrack(float localX)
	{
		int num = Mathf.RoundToInt(localX / 5);
		if (num == -ssTrackManager.TrackWidth) return -1;
		if (num == ssTrackManager.TrackWidth) return 1;
		return 0;
	}

	//! 当GameWorld和GameMenu的状态冲突时处理m_bChangeView的状态
	public void SetActiveCView(bool isActive)
	{
		Transform parent = ssHelpManager.Instance.rootTrans();
		if (parent)
		{
			foreach(Transform child in parent)
			{
				if(child.name == "ChangeView")
				{
					child.gameObject.SetActiveRecursively(isActive);
				}
			}
		}
	}

	//! 检查状态，没状态保存则保存0
	public void RemindStatus()
	{
		string name = "GasRemind" + ssPlayerInfo.ID;
		if (name != "GasRemind0" && !PlayerPrefs.HasKey(name))
		{
			PlayerPrefs.SetInt(name, 0);
		}
	}
    
    /// <summary>
    /// Allocated in Awake under the first compass; in boss mode Update sets its local z to the
    /// player's local z each frame.
    /// </summary>
    GameObject PlayerFollowNode;
    Transform followPlayerTrans;
    public Transform FollowPlayerNode
    {
        get
        {
            return PlayerFollowNode.transform;
        }
    }

    /// <summary>
    /// Implements the warmup collector on this world. DF boss mode adds all boss resources, station
    /// boss mode adds only the current station boss when its config exists, and other modes add
    /// nothing.
    /// </summary>
    public void GetWarmupGameObjects( ref List<GameObject> _result )
    {
        if (EnemyMechaBossRes != null)
        {
            if (IsInDFBossMode)
            {
                EnemyMechaBossRes.GetWarmupGameObjects(ref _result);
            }
            else if (IsInStationBossMode)
            {
                uint curStationBossId = StationModeMgr.CurStationBossId;
                SSRes.FlightModeBoss pBossCfg = ssPlayerProfile.Instance.GetBossConfig(curStationBossId);

                if (pBossCfg != null)
                {
                    EnemyMechaBossRes.GetWarmupGameObject(ref _result, (int)curStationBossId);
                }
            }
        }
    }
    
    /// <summary>
    /// Warms this world's own boss objects first. It then reads "LocalConfig/Preload", treats each
    /// non-empty line as a resource path, and asks every collector component on that prefab,
    /// inactive children included, for more objects before a second warmup pass.
    /// </summary>
    private void WarmupInGameGameObjects()
    {
        List<GameObject> arrayWarmupGO = new List<GameObject>();

        arrayWarmupGO.Clear();
        GetWarmupGameObjects(ref arrayWarmupGO);
        WarmupGameObjectList(arrayWarmupGO, true);

        arrayWarmupGO.Clear();
        TextAsset textPreload = Resources.Load("LocalConfig/Preload") as TextAsset;

        if (textPreload)
        {
            string[] arrText = textPreload.text.Split('\n');
            Resources.UnloadAsset(textPreload);

            if (arrText != null)
            {
                for (int i = 0, lenArrText = arrText.Length; i < lenArrText; ++i)
                {
                    string trimedText = arrText[i];
                    if (trimedText != null && trimedText != string.Empty)
                    {
                        GameObject goCollector = Resources.Load(trimedText) as GameObject;
                        if (goCollector)
                        {
                            Component[] arrSorterCollector = goCollector.GetComponentsInChildren(typeof(ssIWarmupIngameGoCollector), true);
                            if (arrSorterCollector != null)
                            {
                                for (int j = 0, lenArrSorterCollector = arrSorterCollector.Length; j < lenArrSorterCollector; ++j)
                                {
                                    ssIWarmupIngameGoCollector sorterCollector = arrSorterCollector[j] as ssIWarmupIngameGoCollector;
                                    if (sorterCollector != null)
                                    {
                                        sorterCollector.GetWarmupGameObjects(ref arrayWarmupGO);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        WarmupGameObjectList(arrayWarmupGO, true);

    }
    /// <summary>
    /// With _createWarmupInstance it works on instantiated copies, keeping null slots, and destroys
    /// them afterwards; otherwise it uses the given objects and leaves them active. Each object is
    /// activated and its animation weights are set to 0, and material pass counts and mesh vertex
    /// counts are read with the results discarded.
    /// </summary>
    public void WarmupGameObjectList(List<GameObject> _goList, bool _createWarmupInstance)
    {
        if (_goList != null)
        {
            List<GameObject> warmupedGoList = _goList;

            if (_createWarmupInstance)
            {
                warmupedGoList = new List<GameObject>(_goList.Count);
                for (int i = 0, lenGoListinstance = _goList.Count; i < lenGoListinstance; ++i)
                {
                    GameObject goInstance = _goList[i];
                    GameObject warmupInstance = (goInstance ? Instantiate(goInstance) as GameObject : null);
                    warmupedGoList.Add(warmupInstance);
                }
            }

            for (int j = 0, lenGoListWarm = warmupedGoList.Count; j < lenGoListWarm; ++j)
            {
                GameObject warmupGO = warmupedGoList[j];
                if (warmupGO)
                {
                    warmupGO.SetActiveRecursively(true);

                    Animation[] arrAnimWarm = warmupGO.GetComponentsInChildren<Animation>();
                    foreach (Animation animWarmpup in arrAnimWarm)
                    {
                        foreach (AnimationState animState in animWarmpup)
                        {
                            animState.weight = 0;
                        }
                    }

                    //! Render Thread Optimize.
                    MeshRenderer[] arrMeshRenderer = warmupGO.GetComponentsInChildren<MeshRenderer>();
                    foreach (MeshRenderer mr in arrMeshRenderer)
                    {
                        if (mr)
                        {
                            Material[] arrMat = mr.sharedMaterials;
                            foreach (Material mat in arrMat)
                            {
                                int passCount = mat.passCount;
                            }
                        }
                    }

                    MeshFilter[] arrMeshfilter = warmupGO.GetComponentsInChildren<MeshFilter>();
                    foreach (MeshFilter mf in arrMeshfilter)
                    {
                        if (mf && mf.sharedMesh)
                        {
                            int temp = mf.sharedMesh.vertexCount;
                        }
                    }

                    if (_createWarmupInstance)
                    {
                        // Unity defers Object.Destroy to the end of the frame, so every copy
                        // exists together for the rest of this frame.
                        Object.Destroy(warmupGO);
                    }
                }
            }
        }
    }
}
