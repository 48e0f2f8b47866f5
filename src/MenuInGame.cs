/*
 * Runs the in-race HUD. RebuildWidget sets which widgets show, Update polls per-frame state, and
 * public Show/Hide/Start/Stop methods and button handlers react to game events. Nested
 * serializable helpers own sub-panels: GoldAddOil fills coin-driven oil skill slots, LevelGoal
 * draws station-mode goals and their live progress, and EmergentGas shows the out-of-gas offer.
 * The emergent-gas flow goes from RefreshGasStatus (picks the offer) to a button handler (requests
 * or buys) to a network callback (applies the server's gas value). Static flags in
 * ssEmergentGasData and the static countdown timer link those steps. Most timed effects pair a
 * Show or Start call with a hide scheduled through Invoke, a coroutine or a tween's onFinished
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuInGame : MenuComponent<MenuInGame>, ssIWarmupIngameGoCollector
{
	/// <summary>
	/// One oil progress slot. GoldAddOil.RebuildWidget sets totalCoinNeeded from a skill. Each
	/// write to curCoinCount then redraws the fill and checks whether the slot's target has been
	/// reached.
	/// </summary>
	[System.Serializable]
	public class GoldAddOilItem
	{
		public GameObject m_OilGO;
		public UIFilledSprite m_OilFillSprite;
	
		[System.NonSerialized]
		[HideInInspector]
		public int totalCoinNeeded;
		/// <summary>
		/// Writing this value redraws the fill and may complete the slot. Completion compares the
		/// global GameDataStaticMgr.TotalCoinCount with the target, not the stored count.
		/// </summary>
		public int curCoinCount
		{
			get { return _curCoinCount; }
			set
			{
				_curCoinCount = value;
				// Clamp01 keeps the fill within 0..1, so a count above the target shows a full bar
				// rather than overflowing it.
				m_OilFillSprite.fillAmount = Mathf.Clamp01((float)_curCoinCount / (float)totalCoinNeeded);
				
				// Gold carried in from a skipped stage (dwInitGold) is subtracted, so it does not
				// count toward the target. With 150 total coins, 50 carried and 100 needed, 150 -
				// 50 = 100 >= 100, and the slot completes.
				int startGameCarryGold = 0;
				Protocol.StartGameData startParam = ssPlayerInfo.Instance.StartGameDataParam;
				if (startParam != null && startParam.stSkipStageInfo != null)
					startGameCarryGold = (int)startParam.stSkipStageInfo.dwInitGold;
				
				if ((GameDataStaticMgr.TotalCoinCount - startGameCarryGold) >= totalCoinNeeded)
				{
					BufferAdded tempBufferAdded = ssGameWorld.Instance.uiBufferAdded;
					if (tempBufferAdded)
					{
						tempBufferAdded.OnAddBuffer(EBufferType.EBT_SkillOil, null, 0, 0);
					}
					
					// The slot is hidden and bActive cleared so that AddGold stops feeding it.
					// This means the EBT_SkillOil buffer is added once per activation, not on
					// every later coin.
					m_OilGO.SetActiveRecursively(false);
					bActive = false;
				}
			}
		}
		
		int _curCoinCount = 0;
		[System.NonSerialized]
		public bool bActive = false;
	}

	[System.Serializable]
	public class GoldAddOil
	{
		public GameObject m_OilSkillHead;
		public GoldAddOilItem[] mAddOilList;
		
		/// <summary>
		/// Pairs slot i with the i-th EBT_EATGOLDADDOIL skill, and hides and deactivates any slot
		/// beyond the skill count. With no such skill, only the header is hidden and the slots keep
		/// their previous state.
		/// </summary>
		public void RebuildWidget()
		{
			List<VehicleSkillBuffer> allGoldOilSkills = VehicleSkillBuffer.GetSkills(EBufferType.EBT_EATGOLDADDOIL);
			if (allGoldOilSkills != null && allGoldOilSkills.Count > 0)
			{
				m_OilSkillHead.SetActiveRecursively(true);
				
				for (int loop = 0; loop < mAddOilList.Length; loop++)
				{
					// The fill is redrawn from the slot's previous target before totalCoinNeeded
					// is replaced by the skill's BufferLifeTime truncated to int. When the
					// previous target is 0, the bar shows empty.
					if (loop < allGoldOilSkills.Count)
					{
						//刷新buff进度
						if (mAddOilList[loop].totalCoinNeeded > 0)
							mAddOilList[loop].m_OilFillSprite.fillAmount = Mathf.Clamp01((float)mAddOilList[loop].curCoinCount / (float)mAddOilList[loop].totalCoinNeeded);
						else
							mAddOilList[loop].m_OilFillSprite.fillAmount = 0;
						
						//打开UI显示
						mAddOilList[loop].totalCoinNeeded = (int)allGoldOilSkills[loop].BufferLifeTime;
						mAddOilList[loop].m_OilGO.SetActiveRecursively(true);
						mAddOilList[loop].bActive = true;
					}
					else
					{
						mAddOilList[loop].m_OilGO.SetActiveRecursively(false);
						mAddOilList[loop].bActive = false;
					}
				}
			}
			else
				m_OilSkillHead.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Adds the same amount to every active slot. Each addition goes through the curCoinCount
		/// setter, so a slot can complete and switch itself off in the middle of this loop.
		/// </summary>
		public void AddGold(int value)
		{
			for (int loop = 0; loop < mAddOilList.Length; loop++)
			{
				if (mAddOilList[loop].bActive)
					mAddOilList[loop].curCoinCount += value;
			}
		}
	}

	/// <summary>
	/// Station-mode goal panel. Awake must run before RebuildWidget because it creates m_ItemList.
	/// RebuildWidget builds the goal items once, guarded by m_Showed, and Update then refreshes
	/// them every frame.
	/// </summary>
	[System.Serializable]
	public class LevelGoal
	{
		public GameObject m_Goals;
		public GameObject m_GoalsBackGround;
		public UIGrid m_goalGrid;
		
		public GameObject m_MileType;
		public GameObject m_SpeedType;
		public GameObject m_TimeType;
		
		/// <summary>
		/// Set once the goal items have been built. It blocks any later rebuild and gates the
		/// per-frame Update.
		/// </summary>
		private bool m_Showed;
		private List<GameObject> m_ItemList;
		/// <summary>
		/// Rate config taken from the station start data. RebuildLevelTypeWidget,
		/// UpdateLevelTypeWidget and ShowSpeedWarning read its logic type and first end condition.
		/// </summary>
		private Protocol.SingleRateCfg m_rateCfg;
		
		public void Awake()
		{
			m_Showed = false;
			m_ItemList = new List<GameObject>();
			
			// The goals root is shown only in station mode. The three level-type panels and the
			// background stay hidden until RebuildWidget picks one.
			m_Goals.SetActiveRecursively(false);
			if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION)
				m_Goals.SetActiveRecursively(true);
			
			m_MileType.SetActiveRecursively(false);
			m_SpeedType.SetActiveRecursively(false);
			m_TimeType.SetActiveRecursively(false);
			m_GoalsBackGround.SetActiveRecursively(false);
		}
		
		public void RebuildWidget()
		{
			// Building needs three things: station mode, a station start-parameter flag equal to
			// 1, and no earlier successful build.
			if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION && ssPlayerInfo.Instance.StartGameDataParam.bHasStationStartParam == 1 && !m_Showed)
			{
				Protocol.SingleStationGameCfg stationGameConfig = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
				if (stationGameConfig != null && stationGameConfig.stRateCfg != null)
				{
					m_rateCfg = stationGameConfig.stRateCfg;
					if (m_rateCfg != null)
					{
						for (int i = 0; i < m_rateCfg.stWinConds.bCondNum; i++)
						{
							Protocol.JudgeCond judgeCond = m_rateCfg.stWinConds.astConds[i];
							// HP and boss-HP conditions get no goal item. Every other condition
							// type loads the ItemGoal prefab under the grid at unit scale and zero
							// local position, and initialises it with that condition.
							switch ((Protocol.ENMCONDPARAMTYPE)judgeCond.bParamType)
							{
							case Protocol.ENMCONDPARAMTYPE.ECPT_HP:
							case Protocol.ENMCONDPARAMTYPE.ECPT_BOSSHP:
								break;
							default:
								GameObject itemObj = GameObject.Instantiate(Resources.Load("UI/Normal/ItemGoal")) as GameObject;
								itemObj.transform.parent = m_goalGrid.transform;
								itemObj.transform.localScale = Vector3.one;
								itemObj.transform.localPosition = Vector3.zero;
								itemObj.GetComponent<ItemGoal>().Init(judgeCond);
								m_ItemList.Add(itemObj);
								break;
							}
						}
						
						// Reposition lays out the new grid children first, so the background can
						// then be sized to the final item count.
						m_goalGrid.Reposition();
						SetGoldBackGround();
						m_Showed = true;
					}
				}
				
				// Chooses the time, mileage or speed panel for the captured rate config's logic
				// type.
				RebuildLevelTypeWidget();
			}
			
			// Outside station mode the goals background is hidden again on every rebuild.
			if (ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_STATION &&
			    m_GoalsBackGround)
				m_GoalsBackGround.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Stretches only the background's y scale to fit the items: 33 per item plus 20, so 3
		/// items give 3 * 33 + 20 = 119. With no items the background is hidden instead.
		/// </summary>
		private void SetGoldBackGround()
		{
			if (m_GoalsBackGround != null)
			{
				int count = m_ItemList.Count;
				if (count <= 0)
				{
					m_GoalsBackGround.SetActiveRecursively(false);
					return;
				}
				
				m_GoalsBackGround.SetActiveRecursively(true);
				Vector3 scale;
				scale = new Vector3();
				scale.x = m_GoalsBackGround.transform.localScale.x;
				scale.y = count * 33 + 20;
				scale.z = m_GoalsBackGround.transform.localScale.z;
				m_GoalsBackGround.transform.localScale = scale;
			}
		}
		
		/// <summary>
		/// Hides all three panels, then shows at most one of them based on bLogicType. Each panel
		/// reads its goal from the first end condition; unlisted logic types leave all three
		/// hidden.
		/// </summary>
		private void RebuildLevelTypeWidget()
		{
			m_MileType.SetActiveRecursively(false);
			m_SpeedType.SetActiveRecursively(false);
			m_TimeType.SetActiveRecursively(false);
			
			Protocol.ENMSTATIONLOGICTYPE mLogicType = (Protocol.ENMSTATIONLOGICTYPE)m_rateCfg.bLogicType;
			switch (mLogicType)
			{
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_MILAGE:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_ACCUCOMBO:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_SCORE:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_DF_BOSSMODE:
				m_TimeType.SetActiveRecursively(true);
				// The limit is in milliseconds. 65432 gives 65 seconds and (65432 - 65000) / 10 =
				// 43 hundredths, shown as "65.43". D2 pads single digits, so 5 hundredths becomes
				// "05".
				uint time = m_rateCfg.stEndConds.astConds[0].dwParamValue;
				uint seconds = time / 1000;
				uint ms = (time - seconds * 1000) / 10;
				m_TimeType.transform.Find("LabelLeftTime").GetComponent<UILabel>().text =
					seconds.ToString() + "." + ms.ToString("D2");
				break;
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_DESTROY:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_CONTCOMBO:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_BARRIER:
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_DF_MODE:
				m_MileType.SetActiveRecursively(true);
				// The mileage goal is shown as the raw first end-condition value, with no unit
				// conversion.
				uint goal = m_rateCfg.stEndConds.astConds[0].dwParamValue;
				m_MileType.transform.Find("LabelGoal").GetComponent<UILabel>().text =
					goal.ToString();
				break;
			case Protocol.ENMSTATIONLOGICTYPE.ESLT_CPSPEED_MILAGE:
				// The speed logic type is handed to ShowSpeedWarning, which also writes the speed
				// goal and resets its caution and win markers.
				ShowSpeedWarning(true);
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Per-frame counterpart of RebuildLevelTypeWidget. It reads run time or mileage from the
		/// station mode manager and redraws the matching panel; the speed type and other types are
		/// not updated here.
		/// </summary>
		private void UpdateLevelTypeWidget()
		{
			if (m_rateCfg != null)
			{
				Protocol.ENMSTATIONLOGICTYPE mLogicType = (Protocol.ENMSTATIONLOGICTYPE)m_rateCfg.bLogicType;
				switch (mLogicType)
				{
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_MILAGE:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_ACCUCOMBO:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_SCORE:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_DF_BOSSMODE:
					uint currentTime = (uint)ssGameWorld.Instance.StationModeMgr.GetStationData(Protocol.ENMCONDPARAMTYPE.ECPT_RUNTIME);
					
					uint limitmTime = m_rateCfg.stEndConds.astConds[0].dwParamValue;
					// Clamping before the subtraction keeps the unsigned leftTime from wrapping
					// below zero once the run time passes the limit. The label then stays at
					// "0.00".
					if (currentTime > limitmTime)
						currentTime = limitmTime;
					uint leftTime = limitmTime - currentTime;
					
					uint leftSecond = leftTime / 1000;
					uint leftMs = (leftTime - leftSecond * 1000) / 10;
					m_TimeType.transform.Find("LabelLeftTime").GetComponent<UILabel>().text =
						leftSecond.ToString() + "." + leftMs.ToString("D2");
					break;
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_DESTROY:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_CONTCOMBO:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_BARRIER:
				case Protocol.ENMSTATIONLOGICTYPE.ESLT_DF_MODE:
					uint currentMileage = (uint)ssGameWorld.Instance.StationModeMgr.GetStationData(Protocol.ENMCONDPARAMTYPE.ECPT_MILAGE);
					
					uint goalMileage = m_rateCfg.stEndConds.astConds[0].dwParamValue;
					// Mileage is clamped to the goal so the arrow stops at the top. The arrow's y
					// lerps from -88 to 62, so 500 of 1000 puts it at -88 + 0.5 * 150 = -13.
					if (currentMileage > goalMileage)
						currentMileage = goalMileage;					
					m_MileType.transform.Find("LabelCurrent").GetComponent<UILabel>().text = currentMileage.ToString();
					
					Transform arrowTrans = m_MileType.transform.Find("Arrow");
					arrowTrans.localPosition = new Vector3(arrowTrans.localPosition.x,
						Mathf.Lerp(-88f,62f, currentMileage/(float)goalMileage), arrowTrans.localPosition.z);
					break;
				default:
					break;
				}
			}
		}
		
		/// <summary>
		/// Runs only in station mode after the goals were built. Each ItemGoal's Update is called
		/// directly from here, then the level-type panel is redrawn.
		/// </summary>
		public void Update()
		{
			if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION && m_Showed)
			{
				for (int i = 0; i < m_ItemList.Count; i++)
					m_ItemList[i].GetComponent<ItemGoal>().Update();
				
				UpdateLevelTypeWidget();
			}
		}
		
		/// <summary>
		/// Destroys every instantiated goal item and empties the list.
		/// </summary>
		private void Reset()
		{
			for (int i = 0; i < m_ItemList.Count; i++)
				GameObject.Destroy(m_ItemList[i]);
			
			m_ItemList.Clear();
		}

		/// <summary>
		/// Formats seconds as m:ss with minutes capped at 59, so 125.7 gives 2 minutes and 125 % 60
		/// = 5 seconds, shown as "2:05".
		/// </summary>
		private string GetTimeString(float time)
		{
			uint minute = (uint)(time / 60);
			minute = (uint)(minute > 59 ? 59 : minute);
			uint second = ((uint)time) % 60;
			return minute.ToString() + ":" + second.ToString("d2");
		}
		
		/// <summary>
		/// Shows or hides the speed panel, writes the first end condition's value as the speed
		/// goal, and always resets both the caution and win markers to hidden.
		/// </summary>
		public void ShowSpeedWarning(bool bShow)
		{
			m_SpeedType.SetActiveRecursively(bShow);
			
			uint speedGoal = m_rateCfg.stEndConds.astConds[0].dwParamValue;
			m_SpeedType.transform.Find("LabelGoal").GetComponent<UILabel>().text = speedGoal.ToString();
			
			m_SpeedType.transform.Find("UI_LevelType_caution").gameObject.SetActiveRecursively(false);
			m_SpeedType.transform.Find("UI_LevelType_win").gameObject.SetActiveRecursively(false);
		}
		
		/// <summary>
		/// Toggles the caution marker only when its active state differs from the request, so
		/// repeated calls with the same value do nothing.
		/// </summary>
		public void ShowSpeedWarningLowSpeed(bool bShow)
		{
			GameObject lowSpeedObj = m_SpeedType.transform.Find("UI_LevelType_caution").gameObject;
			if (lowSpeedObj != null && lowSpeedObj.active != bShow)
				lowSpeedObj.SetActiveRecursively(bShow);
		}
		
		/// <summary>
		/// Uses the same change-only guard as ShowSpeedWarningLowSpeed, here for the win marker.
		/// </summary>
		public void ShowSpeedWarningWin(bool bShow)
		{
			GameObject winObj = m_SpeedType.transform.Find("UI_LevelType_win").gameObject;
			if (winObj != null && winObj.active != bShow)
				winObj.SetActiveRecursively(bShow);
		}
	}
	
	public GameObject m_ButtonBoom = null;
	public UIFilledSprite m_BoomCooldown = null;

	public GameObject m_BossWarning = null;
	public GameObject m_BossBattleRank = null;
	public GameObject m_BossBlood = null;
	public UIFilledSprite m_BossBloodFill;
	public UILabel m_BossBloodPercent = null;
	public GameObject m_BossBloodEliteFlag = null;
	
	public GameObject m_TopLeftChestEffect = null;
	public UILabel m_TopLeftDistanceBossNum = null;
	public GameObject m_DFBossHead = null;
	public GameObject m_Distance = null;
	/// <summary>
	/// Both the HP bar and the gas bar are tweened between these two positions. During a boss
	/// transition one bar moves out before the other moves in.
	/// </summary>
	public Vector3 m_HPFadeInPos = new Vector3(-35f, 24f, 0f);
	public Vector3 m_HPFadeOutPos = new Vector3(-90f, 24f, 0f);
	public GameObject m_ObjHP = null;
	public UIFilledSprite m_HPSprite = null;
	public UIFilledSprite m_HPRedSprite = null;
	public UILabel m_HPPercent = null;

	public Transform m_TranStationCount;
	public Transform m_TranEmergent;
	public Transform m_TranRacer;
	public Transform m_TranSkillOil;
	public Transform m_TranOilStationSpot;

	public GameObject m_ChangeCamera = null;
	public UILabel m_ChangeCameraLabel = null;
	
	public GameObject m_GameRecord = null;
	
	public GameObject m_SingleTask = null;
	public UILabel m_SingleTaskLabel = null;
	
	public GameObject m_ButtonLeft = null;
	public GameObject m_ButtonRight = null;
	public GameObject m_ButtonJump = null;
	public GameObject m_ButtonNO2 = null;
	public GameObject m_ButtonBoost = null;
	public GameObject m_ButtonTurbo = null;

	/// <summary>
	/// Authored position of the left racer panel, captured in Awake before the panel is moved
	/// off-screen to x = -410. StartBigBoost tweens the panel back to it.
	/// </summary>
	private Vector3 m_OrigRacerPos;
	public GameObject m_LeftRacerRoot = null;
	public UISprite m_RacerHead = null;
	public UISprite m_VehicleSkill = null;
	
	public GameObject m_FriendRelay = null;
	public GameObject m_FriendRelayProgress = null;
	private UIFilledSprite m_FriendRelayProgressSprite = null;
	
	public GameObject m_RockWarning = null;
	public GameObject m_NormalWarning = null;
	
	public GameObject barFlyingEffect = null;
	[HideInInspector]
	public GameObject m_CountDown = null;

	public GameUIPerfectDodge m_PerfectDodge;
	
	public GameObject[] rockDodge;
	public UILabel[] rockDodgeScore;
	
	public AudioClip PerfectDodgeSoundEffect = null;

	//玩家名字节点
	public Transform NPCPlayerNameTrans = null;
		
	//helicopter
	public GameObject heliCopterAppear = null;
	public GameObject heliCopterDestroied = null;
	public GameObject heliCopterWin = null;
		
	//chase boss
	public GameObject chaseBegin = null;
	public UISprite chaseBeginSpritePlayerPortrait = null;
	public GameObject chaseSuccess = null;
	public UISprite chaseSpritePlayerPortrait = null;
	public GameObject ChaseSuccessScore = null;
	public UILabel SuccessScore = null;
	public GameObject chaseFailed = null;
	/// <summary>
	/// Set by UpdateChaseScore. It is shown and then reset to 0 when a drag-racer win portrait is
	/// displayed.
	/// </summary>
	private int chaseScore = 0;
		
	//defeat boss
	public GameObject defeatBoss = null;

	//Energy Button
	public GameObject mEnergyBreadTransBtn;
	public GameObject mOilFreeBtn;
	private Vector3 wordEffectPos = new Vector3(-0.25f, 0.3f, 0.0f);
	public GameObject fingerSlider;
	public ParticleSystem wordParticle;
	public Animation wordAnim;
	public Color NewColor;
	
	/// <summary>
	/// Captured from chaseSuccess in Awake. Every enemy portrait bounces in to this position and
	/// slides out to m_EnemyDissapearPos at x = 420.
	/// </summary>
	Vector3 m_EnemyOriginPos;
	Vector3 m_EnemyDissapearPos;
	
	public GameObject AwardlevelAnim;
	public GameObject SkipLevelAnim;
	/// <summary>
	/// Becomes true once ShowHideSkipLevelAnim hides the skip-level animation. After that, Awake
	/// does not show it and RebuildWidget keeps it hidden.
	/// </summary>
	public bool bShow = false;
	public UISlicedSprite awardlevelCover;
	
	public GameObject gasRemind;
	/// <summary>
	/// PlayerPrefs key for the gas reminder. Awake appends the player ID so each player has their
	/// own flag.
	/// </summary>
	string gasRemindStr = "GasRemind";

	/// <summary>
	/// Set by CancelEmergentGas. From then on, RefreshGasStatus no longer offers the trophy
	/// purchase.
	/// </summary>
	private bool giveupCharge = false;

	/// <summary>
	/// Inspector defaults only. Awake overwrites both prices with the player's first-buy gas
	/// prices.
	/// </summary>
	public uint buyInGameTrophyPrice = 999;
	private uint buyInGameGoldPrice = 9999;

	public AudioClip ChallengeProvCarWin = null;
	public AudioClip ChallengeProvCarFailed = null;

	public GameObject[] m_inputBtns;
	
	public enum AddGasType
	{
		none,
		normalUseItem,
		buyUseGold,
		buyUseTrophy,
		freeUse,
	}

	public enum BossBattleLeftHeadTipsType
	{
		Enter,
		Start,
		Percentage80,
		Percentage50,
		Percentage10,
		Death,
		Leave
	}

	public enum EnergyState
	{
		ES_NONE,
		ES_OIL_FREE,
		ES_LARGER_TRANS,
	}

	/// <summary>
	/// While true, every RebuildWidget hides the defeat-boss animation.
	/// </summary>
	bool mHideDefeatBoss = true;
	/// <summary>
	/// Set by HideChangeView and cleared by ShowChangeView, so rebuilds keep the change-view
	/// control hidden once it was hidden.
	/// </summary>
	bool mHideChangeView = false;

	/// <summary>
	/// Reusable two-byte buffer for the camera label. SetCameraText writes only the first byte.
	/// </summary>
	byte[] temp = new byte[2];
	
	/// <summary>
	/// In station mode with a rate config, hides the distance, record, coin/score, task and
	/// milestone widgets. The milestone-level widget is shown back only for the three mileage logic
	/// types listed below.
	/// </summary>
	public void HideUI()
	{
		if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION &&
		    ssPlayerInfo.Instance.StartGameDataParam.bHasStationStartParam == 1)
		{
			Protocol.SingleStationGameCfg stationGameConfig = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
			if (stationGameConfig != null && stationGameConfig.stRateCfg != null)
			{
				Protocol.SingleRateCfg rateCfg = stationGameConfig.stRateCfg;
				if (rateCfg != null)
				{
					if( m_Distance != null )
						m_Distance.SetActiveRecursively(false);
					m_GameRecord.SetActiveRecursively(false);
					m_objCoinAndScore.SetActiveRecursively(false);
					m_SingleTask.SetActiveRecursively(false);
					m_MileStone.SetActiveRecursively(false);
					Protocol.ENMSTATIONLOGICTYPE mLogicType = (Protocol.ENMSTATIONLOGICTYPE)rateCfg.bLogicType;
					switch (mLogicType)
					{
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_ACCUCOMBO:
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_SCORE:
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM:
						break;
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_DESTROY:
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_CONTCOMBO:
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO:
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_BARRIER:
						break;
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_MILAGE:
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_FASTBURN_MILAGE:
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_CPSPEED_MILAGE:
						// Only these three logic types show the milestone-level widget; the other
						// cases add nothing to the hiding above.
						if (null != m_MileStoneLevel)
						{
							m_MileStoneLevel.SetActiveRecursively(true);
						}
						break;
					case Protocol.ENMSTATIONLOGICTYPE.ESLT_DF_MODE:
						break;
					default:
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Seconds since the emergent-gas countdown started; any negative value means no countdown is
	/// running. It is static so EmergentGas.OnCountDown and SetAddGasType can reach it.
	/// </summary>
	private static float emergentGasCountDownTimer = -1;
	
	protected ssPlayerInfo PlayerInfo
	{
		get
		{
			if (_playerInfo == null)
			{
				_playerInfo = ssPlayerInfo.Instance;
			}
			return _playerInfo;
		}
	}
	ssPlayerInfo _playerInfo;
	
	/// <summary>
	/// Re-fetches the vehicle singleton whenever the cached one is null or its GameObject is
	/// inactive.
	/// </summary>
	protected ssPlayerVehicle player
	{
		get
		{
			if (_player == null || _player.CachedGameObject.active == false)
			{
				_player = ssPlayerVehicle.Instance;
			}
			return _player;
		}
	}
	ssPlayerVehicle _player;

	void Update()
	{
		// The countdown lasts 3 seconds: after 1.5 s the fill is 0.5. Once the fill reaches 0,
		// both emergent-gas flags are cleared, and this repeats every frame until SetAddGasType
		// resets the timer to -1.
		if (MenuInGame.emergentGasCountDownTimer >= 0f)
		{
			MenuInGame.emergentGasCountDownTimer += Time.deltaTime;
			emergentGas.countdownSprite.fillAmount = 1.0f - MenuInGame.emergentGasCountDownTimer / 3.0f;
			if (emergentGas.countdownSprite.fillAmount <= 0f)
			{
				ssEmergentGasData.InEmergentGasProgress = false;
				ssEmergentGasData.InBuyEmergentGasStatus = false;
			}
		}

		// Energy buttons are only offered after gas consumption has started, or in station mode.
		// Full energy offers the large transform; enough accumulated energy offers oil-free (never
		// in station mode); otherwise both buttons hide.
		if (ssGameWorld.EnableComboEnergyMode)
		{
			float accEnergy = player.AccumulateEnergy;

			if (player.StartConsumeGas == true ||
				ssGameWorld.gameMode == ssGameWorld.GameMode.GAMEMODE_STATION)
			{
				// TriggerFullEnergy and TriggerCanUseOilFreeBuffer return early when already in
				// their state, so buttons are toggled only when the state changes.
				if (ssPlayerVehicle.EnergyFull == true)
				{
					TriggerFullEnergy();
				}
				else if (accEnergy >= player.minOilFreeEnergy && ssGameWorld.gameMode != ssGameWorld.GameMode.GAMEMODE_STATION)
				{
                    TriggerCanUseOilFreeBuffer();
				}
				else
				{
					// The state is reset every frame here, but each button is deactivated only
					// while active, so the reset does no work once both are hidden.
					mEnergyBtnState = EnergyState.ES_NONE;
					if (mOilFreeBtn.active)
						mOilFreeBtn.SetActiveRecursively(false);
					if (mEnergyBreadTransBtn.active)
						mEnergyBreadTransBtn.SetActiveRecursively(false);
				}
			}
			else
			{
				mEnergyBtnState = EnergyState.ES_NONE;
				if (mOilFreeBtn.active)
					mOilFreeBtn.SetActiveRecursively(false);
				if (mEnergyBreadTransBtn.active)
					mEnergyBreadTransBtn.SetActiveRecursively(false);
			}
		}


		if (ssGameWorld.Instance.IsInDFBossMode || ssGameWorld.Instance.IsInStationShootingMode)
		{
			// Progress runs between the previous and next boss event distances. With 1000 and 3000
			// and a current distance of 2000, the factor is 0.5 and the car marker sits at x = 188
			// * 0.5 + 122 = 216. The step runs only when next minus previous is positive.
			if (ssGameWorld.Instance.EventManager.uNextBossEventDis - ssGameWorld.Instance.EventManager.uPreBossEventDis > 0)
			{
				float processFactor = ((float)(ssGameWorld.Instance.fCurDistance - ssGameWorld.Instance.EventManager.uPreBossEventDis)) / ((float)(ssGameWorld.Instance.EventManager.uNextBossEventDis - ssGameWorld.Instance.EventManager.uPreBossEventDis));
				m_Distance.transform.Find("Car").localPosition = new Vector3(188.0f * processFactor + 122.0f, -41.0f, 0.0f);
				m_Distance.transform.FindChild("FillYellow").GetComponent<UIFilledSprite>().fillAmount = processFactor;
			}

			// Low gas means below 20% of the tank: with a capacity of 100, the warning starts
			// below 20 and stops above 20. bInNoOilWarningStatus makes Start and Stop run once per
			// crossing, not every frame.
			float lowGas = 0.2f * player.MaxFuelTankCapacity;
			if (bInNoOilWarningStatus)
			{
				if (ssPlayerVehicle.Instance.Gas > lowGas)
				{
					StopLowHPWarning();
				}
			}
			else
			{
				if (ssPlayerVehicle.Instance.Gas < lowGas)
				{
					StartLowHPWarning();
				}
			}
			
			// The HP bar shows gas as a fraction of tank capacity. The percent text appears only
			// in station shooting mode and is capped at 100%.
			float hp = player.Gas/ssPlayerVehicle.Instance.MaxFuelTankCapacity;
			m_HPSprite.fillAmount = Mathf.Clamp01(hp);
			
			if (m_HPPercent)
			{
				if (ssGameWorld.Instance.IsInStationShootingMode)
				{
					m_HPPercent.gameObject.SetActiveRecursively(true);
					hp = Mathf.Min(1f, hp);
					m_HPPercent.text = ((int)(hp * 100)) + "%";
				}
				else
				{
					m_HPPercent.gameObject.SetActiveRecursively(false);
				}
			}

			// The boss fill is HP / MaxHP. The percentage label shows only in station boss mode
			// while the blood bar itself is active.
			if (ssGameWorld.Instance.EventManager.BossMecha != null)
			{
				float bloodFill = ssGameWorld.Instance.EventManager.BossMecha.HP / ssGameWorld.Instance.EventManager.BossMecha.MaxHP;
				m_BossBloodFill.fillAmount = Mathf.Clamp01(bloodFill);
				if (m_BossBloodPercent)
				{
					if (ssGameWorld.Instance.IsInStationBossMode && m_BossBlood.active)
					{
						m_BossBloodPercent.gameObject.SetActiveRecursively(true);
						m_BossBloodPercent.text = ((int)(bloodFill * 100)) + "%";
					}
					else
					{
						m_BossBloodPercent.gameObject.SetActiveRecursively(false);
					}
				}
			}
		}

		// Outside station mode the level-type panels are forced hidden every frame.
		// LevelGoal.Update itself does nothing outside station mode.
		if (ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_STATION)
		{
			levelGoal.m_MileType.SetActiveRecursively(false);
			levelGoal.m_SpeedType.SetActiveRecursively(false);
			levelGoal.m_TimeType.SetActiveRecursively(false);
		}
		
		levelGoal.Update();
	}
	
	/// <summary>
	/// Plays the no-oil warning sound and loops a reddish tint tween on the HP sprite.
	/// StopLowHPWarning replaces that tween with a 0.1 s one-shot back to white.
	/// </summary>
	void StartLowHPWarning()
	{
		bInNoOilWarningStatus = true;
		player.PlayVehicleSound(ssVehicle.VehicleSoundType.noOilWarning);
		TweenColor t = TweenColor.Begin(m_HPSprite.gameObject,0.8f,new Color(1.0f,0.5f,0.5f));
		t.style = UITweener.Style.Loop;
	}
	
	void StopLowHPWarning()
	{
		bInNoOilWarningStatus = false;
		player.StopVehicleSound(ssVehicle.VehicleSoundType.noOilWarning);
		Color c = new Color(1f,1f,1f);
		TweenColor t = TweenColor.Begin(m_HPSprite.gameObject,0.1f, c);
		t.style = UITweener.Style.Once;
	}
	
	#region Emergent Gas
	
	/// <summary>
	/// Panel for the out-of-gas offer. SetAddGasType shows or hides it and picks its icons and
	/// buttons. OnCountDown starts the 3-second countdown that MenuInGame.Update draws.
	/// </summary>
	[System.Serializable]
	public class EmergentGas
	{
		public GameObject nodeHead;
		public UISprite typeIcon;
		public UILabel typeCount;
		
		public UISprite addGasTypeIcon;
		
		public GameObject btnNormalUse;
		
		public GameObject btnGoldBuyUse;
		public UILabel useGoldCount;
		
		public GameObject btnTrophyBuyUse;
		public UILabel useTrophyCount;
		
		public GameObject countdown;
		public UIFilledSprite countdownSprite;
		
		public void OnCountDown()
		{
			MenuInGame.emergentGasCountDownTimer = 0f;
		}
		
		public void SetAddGasType(AddGasType type, int count = 0, int useCount = 0)
		{
			// Any visible type marks the buy status as active. Hiding clears that status only when
			// no request is in progress, and always stops the countdown.
			if (type != AddGasType.none)
			{
				ssEmergentGasData.InBuyEmergentGasStatus = true;
				nodeHead.SetActiveRecursively(true);
			}
			else
			{
				if (!ssEmergentGasData.InEmergentGasProgress)
				{
					ssEmergentGasData.InBuyEmergentGasStatus = false;
				}
				nodeHead.SetActiveRecursively(false);
				MenuInGame.emergentGasCountDownTimer = -1f;
			}
			
			// nodeHead.SetActiveRecursively(true) has just reactivated every child button, so each
			// case only hides the buttons that do not apply. The none case matches no branch and
			// leaves the panel hidden.
			switch (type)
			{
			// For the free case, the count label shows localized text instead of a number.
			case AddGasType.freeUse:
				typeIcon.spriteName = "ItemIcon14";
				typeCount.text = Localization.instance.Get("VipFreeThisWeek");
				addGasTypeIcon.spriteName = "ItemIcon14";
				btnGoldBuyUse.SetActiveRecursively(false);
				btnTrophyBuyUse.SetActiveRecursively(false);
				break;
			case AddGasType.normalUseItem:
				typeIcon.spriteName = "ItemIcon14";
				typeCount.text = count.ToString();
				addGasTypeIcon.spriteName = "ItemIcon14";
				btnGoldBuyUse.SetActiveRecursively(false);
				btnTrophyBuyUse.SetActiveRecursively(false);
				break;
			// For the gold case, count is the player's gold and useCount is the gold price.
			case AddGasType.buyUseGold:		
				typeIcon.spriteName = "Gold";
				addGasTypeIcon.spriteName = "ItemIcon14";
				typeCount.text = count.ToString();
				useGoldCount.text = useCount.ToString();
				btnNormalUse.SetActiveRecursively(false);
				btnTrophyBuyUse.SetActiveRecursively(false);
				break;
			// For the trophy case, count is the player's trophies and useCount is the trophy
			// price.
			case AddGasType.buyUseTrophy:
				typeIcon.spriteName = "Trophy";
				addGasTypeIcon.spriteName = "addGas";
				typeCount.text = count.ToString();
				useTrophyCount.text = useCount.ToString();
				btnNormalUse.SetActiveRecursively(false);
				btnGoldBuyUse.SetActiveRecursively(false);
				break;
			}
		}
	}
	
	#endregion //Emergent Gas
	
	public GoldAddOil goldAddOil;
	public LevelGoal levelGoal;

	private GameObject curEnemyAnim;
	
	public GameObject barEffect;
	
	public EmergentGas emergentGas;

	public UISprite[] turboSrpite;
	public UILabel turboCount;
	public UISprite maxSpeed;

	public GameObject[] hideTutorial;
	
	private bool isSliding = false;

	private bool bInNoOilWarningStatus = false;
	
	private ScoreAdded _uiScoAdded;
	private ScoreAdded uiScoAdded
	{
		get
		{
			if (_uiScoAdded == null)
			{
				_uiScoAdded = ssGameWorld.Instance.GameUI.GetComponent<ScoreAdded>();
			}
			return _uiScoAdded;
		}
	}
	
	bool ForceArmoredCar = false;
	public bool ShouldGenerateArmoredCar { get { return ForceArmoredCar; } }
	
	bool m_IsUsedEmergentGas;

	BufferAdded uiBufferAdded;
	BufferAdded UIBufferAdded
	{
		get
		{
			if (uiBufferAdded == null)
			{
				uiBufferAdded = ssGameWorld.Instance.uiBufferAdded;
			}
			return uiBufferAdded;
		}
	}

	ssScoreMgr _scoreMgr;
	ssScoreMgr scoreMgr
	{
		get
		{
			if (_scoreMgr == null) { _scoreMgr = ssScoreMgr.Instance; }
			return _scoreMgr;
		}
	}
	
	/// <summary>
	/// The energy button currently offered. Update and the Trigger methods set it; the two use
	/// handlers consume it, and RebuildWidget mirrors it onto the buttons.
	/// </summary>
	EnergyState mEnergyBtnState = EnergyState.ES_NONE;
	
	/// <summary>
	/// Resets the static emergent-gas state, sets up portraits and off-screen start positions,
	/// loads prices, hides transient buttons and prepares LevelGoal.
	/// </summary>
	void Awake()
	{
		ssEmergentGasData.InEmergentGasProgress = false;
		ssEmergentGasData.InBuyEmergentGasStatus = false;
		MenuInGame.emergentGasCountDownTimer = -1f;
		
		//侧面逸散的形象
		m_RacerHead.spriteName = "G" + ssPlayerInfo.CurRacerID;
		// The vehicle-skill portrait is placed at the racer head's spot; StartBigBoost shows one
		// or the other there.
		m_VehicleSkill.gameObject.transform.localPosition = m_RacerHead.gameObject.transform.localPosition;
		
		//大招动画剪影形象
		chaseSpritePlayerPortrait.spriteName = m_RacerHead.spriteName;
		chaseSpritePlayerPortrait.MakePixelPerfect();
		chaseBeginSpritePlayerPortrait.spriteName = m_RacerHead.spriteName;
		chaseBeginSpritePlayerPortrait.MakePixelPerfect();
		
		m_OrigRacerPos = m_LeftRacerRoot.gameObject.transform.localPosition;
		// Moves the panel to x = -410, keeping y and z, so it starts off-screen until
		// StartBigBoost slides it in.
		m_LeftRacerRoot.gameObject.transform.localPosition = new Vector3(-410, m_OrigRacerPos.y, m_OrigRacerPos.z);	
		
		ChaseSuccessScore.SetActiveRecursively(false);
		
		// Every chase and helicopter portrait starts at the disappear position: x = 420 with the
		// origin's y and z.
		m_EnemyOriginPos = chaseSuccess.transform.localPosition;
		m_EnemyDissapearPos = new Vector3(420f, m_EnemyOriginPos.y, m_EnemyOriginPos.z);
		chaseSuccess.transform.localPosition = m_EnemyDissapearPos;
		chaseBegin.transform.localPosition = m_EnemyDissapearPos;
		chaseFailed.transform.localPosition = m_EnemyDissapearPos;
		heliCopterAppear.transform.localPosition = m_EnemyDissapearPos;
		heliCopterDestroied.transform.localPosition = m_EnemyDissapearPos;
		heliCopterWin.transform.localPosition = m_EnemyDissapearPos;
		
		// These values override the inspector defaults of 999 and 9999.
		buyInGameTrophyPrice = ssPlayerInfo.Instance.FirstBuyGasTrophyPrice;
		buyInGameGoldPrice = ssPlayerInfo.Instance.FirstBuyGasGoldPrice;

		if (AwardlevelAnim)
		{
			AwardlevelAnim.SetActiveRecursively(false);
		}
		
		// The skip-level animation shows only if it has not been hidden before and the game world
		// reports a skip info card.
		ShowHideSkipLevelAnim(!bShow && ssGameWorld.GotSkipInfoCard());
		
		wordAnim.gameObject.SetActiveRecursively(false);
		mEnergyBreadTransBtn.SetActiveRecursively(false);
		mOilFreeBtn.SetActiveRecursively(false);
		emergentGas.SetAddGasType(MenuInGame.AddGasType.none);
		
		UIMaxSpeed();
		// Five seconds later, SetPanel2Static marks the panel's widgets as static.
		Invoke("SetPanel2Static", 5.0f);
		
		// Initial camera label; SetCameraText recomputes it on every rebuild.
		if (ssGame.MainCameraID != 0)
			m_ChangeCameraLabel.text = "A";
		else
			m_ChangeCameraLabel.text = "B";
		SetFingerSlider();
		
		// Appends the player ID, so an ID of 0 gives exactly the key that _RefreshGasRemind skips.
		gasRemindStr += ssPlayerInfo.ID;
		
		ssGame.bBuyTrophyInGame = false;

		// Must run before LevelGoal.RebuildWidget so the goal item list exists.
		levelGoal.Awake();
	}
	
	/// <summary>
	/// Hides transient widgets. Boss widgets are hidden only in DF boss or station shooting mode,
	/// chest widgets in station boss mode, and the milestone in DF boss mode.
	/// </summary>
	void Start()
	{
		m_FriendRelay.SetActiveRecursively(false);
		m_FriendRelayProgress.SetActiveRecursively(false);
		
		m_NormalWarning.SetActiveRecursively(false);
		m_RockWarning.SetActiveRecursively(false);
		
		if(ssGameWorld.Instance)
		{
			if(ssGameWorld.Instance.IsInDFBossMode
			|| ssGameWorld.Instance.IsInStationShootingMode)
			{
				m_BossWarning.SetActiveRecursively(false);
				m_BossBlood.SetActiveRecursively(false);
				m_BossBattleRank.SetActiveRecursively(false);
			}
		}

		if (ssGameWorld.Instance.IsInStationBossMode)
		{
			m_Distance.transform.Find("Chest").gameObject.SetActiveRecursively(false);
			m_Distance.transform.Find("ChestSprite").gameObject.SetActiveRecursively(false);
			m_TopLeftChestEffect.SetActiveRecursively(false);
		}
		
		if (ssGameWorld.Instance.IsInDFBossMode)
		{
			m_MileStone.SetActiveRecursively(false);
		}
		
		HidePlayHitedEffect();

		if (null != m_MileStoneLevel)
		{
			m_MileStoneLevel.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Runs once, five seconds after Awake, through Invoke.
	/// </summary>
	void SetPanel2Static()
	{
		GetComponent<UIPanel>().widgetsAreStatic = true;
	}
	
	/// <summary>
	/// Chooses the emergent-gas offer shown during ASK_GAS. An owned item or VIP free grant comes
	/// first, then gold if gold exceeds the price, then a trophy purchase unless the player gave up
	/// charging.
	/// </summary>
	public void RefreshGasStatus()
	{
		ssGameWorld gameWorld = ssGameWorld.Instance;
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		uint emergentGasId = 14;
		int itemEmergentGasCount = playerInfo.GetItemCount(emergentGasId);
		// With gold 10000 and a price of 9999 the gold offer is allowed; with exactly 9999 it is
		// not, because the comparison is strict.
		bool canFree = itemEmergentGasCount > 0 || (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(emergentGasId));
		bool canBuyGold = !canFree && (ssPlayerInfo.Gold > buyInGameGoldPrice);
		bool showMsg = canFree || canBuyGold;
		
		ChaseSuccessScore.SetActiveRecursively(false);
		
		// Offered only outside guest and tutorial, in the ASK_GAS state, with a non-zero trophy
		// price. Everything else hides the panel.
		if (!ssGame.bGuest && !ssGame.bTutorial && gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_GAS && buyInGameTrophyPrice != 0)
		{
			// Once emergent gas has been used this run, or nothing free or gold-buyable is left,
			// the offer falls through to the trophy purchase.
			if (!m_IsUsedEmergentGas && showMsg)
			{
				if (canFree)
				{
					if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(emergentGasId))
						emergentGas.SetAddGasType(AddGasType.freeUse, itemEmergentGasCount);
					else
						emergentGas.SetAddGasType(AddGasType.normalUseItem, itemEmergentGasCount);
				}
				else
					emergentGas.SetAddGasType(AddGasType.buyUseGold, ssPlayerInfo.Gold, (int)buyInGameGoldPrice);
			}
			else if (!giveupCharge && buyInGameTrophyPrice != 0)
				emergentGas.SetAddGasType(AddGasType.buyUseTrophy, ssPlayerInfo.Trophy, (int)buyInGameTrophyPrice);
			else
				emergentGas.SetAddGasType(AddGasType.none);
		}
		else
			emergentGas.SetAddGasType(AddGasType.none);
	}
	
	/// <summary>
	/// Recomputes widget visibility from the mode, timeline state and item counts, then refreshes
	/// the nested panels, the gas offer and various transient effects.
	/// </summary>
	public override void RebuildWidget()
	{
		ssGameWorld gameWorld = ssGameWorld.Instance;

		// The single-task widget is hidden in tutorial, guest, DF and station modes.
		if (ssGame.bTutorial || ssGame.bGuest ||
		    ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF || ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION)
		    m_SingleTask.SetActiveRecursively(false);
		goldAddOil.RebuildWidget();
		levelGoal.RebuildWidget();
	    
		// The energy buttons mirror the state that Update last chose.
		mEnergyBreadTransBtn.SetActiveRecursively(mEnergyBtnState == EnergyState.ES_LARGER_TRANS);
		mOilFreeBtn.SetActiveRecursively(mEnergyBtnState == EnergyState.ES_OIL_FREE);
	    wordAnim.gameObject.SetActiveRecursively(false);
		
		if (AwardlevelAnim)
		{
			AwardlevelAnim.SetActiveRecursively(false);
		}
		
		// Once bShow is set, the skip-level animation is kept hidden on every rebuild.
		if (SkipLevelAnim && bShow)
			SkipLevelAnim.SetActiveRecursively(false);
		
		// DF boss mode hides NO2 and turbo. Boost needs ASK_NO2, item 42 in stock and NO2 unused.
		// Boom needs PLAY outside tutorial with item 43 in stock; it shows "X" plus the count and
		// resets the cooldown fill.
		if (ssGameWorld.Instance.IsInDFBossMode)
		{
			m_ButtonNO2.SetActiveRecursively(false);
			m_ButtonTurbo.SetActiveRecursively(false);
			
			if (gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_NO2 &&
			    ssPlayerInfo.Instance.GetItemCount(42) > 0 && !gameWorld.m_IsUsedNO2)
			{
				m_ButtonBoost.SetActiveRecursively(true);
			}
			else
			{
				m_ButtonBoost.SetActiveRecursively(false);
			}
			
			int ItemBoom = ssPlayerInfo.Instance.GetItemCount(43);
			if (!ssGame.bTutorial && gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY && ItemBoom > 0)
			{
				m_ButtonBoom.SetActiveRecursively(true);
				
				m_BoomCooldown.fillAmount = 0f;
				if (ItemBoom > 0)
				{
					m_ButtonBoom.GetComponentInChildren<UILabel>().enabled = true;
					m_ButtonBoom.GetComponentInChildren<UILabel>().text = "X" + ItemBoom;
				}
			}
			else
			{
				m_ButtonBoom.SetActiveRecursively(false);
			}
		}
		else
		{
			m_ButtonBoost.SetActiveRecursively(false);
			
			// Outside DF boss mode, boom is hidden in DF and station modes, and the boost button
			// is always hidden.
			if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF ||
			    ssGameWorld.Instance.IsInStationMode)
			{
				if (m_ButtonBoom != null)
					m_ButtonBoom.SetActiveRecursively(false);
			}

			// NO2 shows only during ASK_NO2, when item 11 is owned or VIP-free and NO2 has not
			// been used yet.
			if (gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_NO2)
			{
				if (ssPlayerInfo.Instance.GetItemCount(11) > 0 || (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(11)))
				{
					if (!gameWorld.m_IsUsedNO2)
						m_ButtonNO2.SetActiveRecursively(true);
					else
						m_ButtonNO2.SetActiveRecursively(false);
				}
				else
				{
					m_ButtonNO2.SetActiveRecursively(false);
				}
			}
			else
			{
				m_ButtonNO2.SetActiveRecursively(false);
			}
			
			// Turbo shows in PLAY outside tutorial and station mode while item 10 is in stock,
			// labelled "X" plus the count.
			int itemTurboCount = ssPlayerInfo.Instance.GetItemCount(10);
			if (!ssGame.bTutorial &&
			    !ssGameWorld.Instance.IsInStationMode &&
			    gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY &&
			    itemTurboCount > 0)
			{
				m_ButtonTurbo.SetActiveRecursively(true);
				if (itemTurboCount > 0)
				{
					m_ButtonTurbo.GetComponentInChildren<UILabel>().enabled = true;
					m_ButtonTurbo.GetComponentInChildren<UILabel>().text = "X" + itemTurboCount;
				}
			}
			else
			{
				m_ButtonTurbo.SetActiveRecursively(false);
			}
		}

		// Also refreshes the gas offer and resets transient effects: perfect dodge unless it is
		// playing, every rock-dodge label, defeat boss, and the change view when flagged as
		// hidden.
		RefreshGasStatus();
		if (m_PerfectDodge != null && !m_PerfectDodge.IsPlaying)
		{
			m_PerfectDodge.gameObject.SetActiveRecursively(false);
		}

		for (int i = 0; i < rockDodge.Length; i++)
		{
			rockDodge[i].SetActiveRecursively(false);
		}

		if (mHideDefeatBoss)
		{
			defeatBoss.SetActiveRecursively(false);
		}
		if (mHideChangeView)
		{
			HideChangeView();
		}

		// Lets the chasing timer clear itself if it is no longer live.
		ChasingTimer _timer = ChasingTimer.Instance;
		if (_timer)
		{
			_timer.ClearTimerIfNotLive();
		}
		
		_RefreshGasRemind();

		SetCameraText();
		SetFingerSlider();
		
		if (MenuToturialStart.HasInstance)
		{
			_RefreshTutUI();
		}
		
		barFlyingEffect.SetActiveRecursively(false);

		// The pause button is hidden when the game started in WorldPVP mode.
		SetPauseBtnShow(ssGameData.m_StartGameMode != ssGameData.StartGameMode.WorldPVP);

		// HideUI runs last, so station-mode hiding overrides anything activated earlier in this
		// rebuild.
		HideUI();
	}
	
	/// <summary>
	/// Shows the gas reminder until this player's PlayerPrefs value is 1. When the key is exactly
	/// "GasRemind0" (player ID 0), the reminder is left as it is.
	/// </summary>
	private void _RefreshGasRemind()
	{
		if (gasRemindStr != "GasRemind0")
		{
			if (PlayerPrefs.GetInt(gasRemindStr) == 1)
			{
				gasRemind.SetActiveRecursively(false);
			}
			else
			{
				gasRemind.SetActiveRecursively(true);
			}
		}
	}
	
	/// <summary>
	/// In the tutorial, lets the tutorial menu hide its objects and present the left, right and
	/// jump buttons. The gas reminder shows only once the tutorial allows gas consumption.
	/// </summary>
	private void _RefreshTutUI()
	{
		MenuToturialStart _tutMenu = MenuToturialStart.Instance;
		
		_tutMenu.HideInGameUIObjs();
		_tutMenu.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Left);
		_tutMenu.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Right);
		_tutMenu.PresentBtnState(MenuToturialStart.ETutCtrlBtn.EFB_Jump);
		if (_tutMenu.CanStartConsumeGas() == true)
		{
			_RefreshGasRemind();
		}
		else
		{
			gasRemind.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Spawns the countdown prefab under the UI camera at y = 120, at unit scale.
	/// </summary>
	public void ShowCountDown4S()
	{
		m_CountDown = GameObject.Instantiate(Resources.Load("UI/Normal/CountDown2")) as GameObject;
		m_CountDown.transform.parent = ViewInGame.Instance.m_UICamera.transform;
		m_CountDown.transform.localPosition = new Vector3 (0, 120f, 0);
		m_CountDown.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Same spawn as ShowCountDown4S, but also sets m_Is3S on the CountDown2 component.
	/// </summary>
	public void ShowCountDown3S()
	{
		m_CountDown = GameObject.Instantiate(Resources.Load("UI/Normal/CountDown2")) as GameObject;
		m_CountDown.transform.parent = ViewInGame.Instance.m_UICamera.transform;
		m_CountDown.transform.localPosition = new Vector3 (0, 120f, 0);
		m_CountDown.transform.localScale = Vector3.one;
		m_CountDown.GetComponent<CountDown2>().m_Is3S = true;
	}

	/// <summary>
	/// Cycles through the camera IDs: with 3 cameras, ID 2 wraps to 0. The new ID is saved under
	/// "MainCameraID".
	/// </summary>
	private void OnChangeView()
	{
		if (++ssGame.MainCameraID >= ssGameWorld.Instance.MainCameraNum)
			ssGame.MainCameraID = 0;
		
		ssGameWorld.Instance.SwitchMainCamera(false, 0, null);
		SetCameraText();

		PlayerPrefs.SetInt("MainCameraID", ssGame.MainCameraID);
	}
	
	/// <summary>
	/// The label letter is 'A' plus the camera ID, so ID 1 gives 'B'. Only camera 0 sets
	/// ScoreAdded.IsMainCam.
	/// </summary>
	public void SetCameraText()
	{
		uiScoAdded.IsMainCam = false;
		
		temp[0] = (byte)'A';
		if (ssGame.MainCameraID == 0)
			uiScoAdded.IsMainCam = true;

		temp[0] += (byte)ssGame.MainCameraID;
		m_ChangeCameraLabel.text = StringUtility.UTF8BytesToString( ref temp );
	}

	/// <summary>
	/// Pauses outside INIT, ASK_GAS and AFTER_ASK_GAS while a vehicle exists and no non-pausable
	/// skip-gas animation is running. Because &amp;&amp; binds tighter than ||, the tutorial pauses
	/// in every state.
	/// </summary>
	public void OnPause()
	{
		if (ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.INIT
		    && ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.AFTER_ASK_GAS
		    && ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.ASK_GAS
		    && ssPlayerVehicle.Instance
		    && (ssPlayerVehicle.Instance.InSkipGastionAnim == false || ssPlayerVehicle.Instance.CanPauseInSkipGasAnim == true)
		    || ssGame.bTutorial)
		{
			ssGame.Instance.SetPause(true);
		}
	}
	
	/// <summary>
	/// Stores the score that the next drag-racer win portrait displays.
	/// </summary>
	public void UpdateChaseScore(int Score)
	{
		chaseScore = Score;
	}
		
	/// <summary>
	/// Cancels any pending hide and hides the current portrait first, so only one portrait shows at
	/// a time. Picks a portrait by enemy type and behaviour, bounces it in over 0.2 s, and
	/// schedules the hide after lastTime seconds.
	/// </summary>
	public void Show(EnemyType type, EnemyBehavor behavor, float lastTime)
	{
		CancelInvoke("HideEnemyPortrait");
		HideEnemyPortrait();
		
		switch (type)
		{
			case EnemyType.dragRacer:
				if (behavor == EnemyBehavor.appear)
				{
					curEnemyAnim = chaseBegin;
				}
				else if (behavor == EnemyBehavor.win)
				{
					if (ChallengeProvCarWin != null)
						ssAudioManager.PlaySfx(ChallengeProvCarWin, false, 1.0f, SoundEffectType.NONE);
					
					// On a drag-racer win the stored chase score is shown, then reset to 0.
					ChaseSuccessScore.SetActiveRecursively(true);
					SuccessScore.text = chaseScore.ToString();
					curEnemyAnim = chaseSuccess;
					chaseScore = 0;
				}
				else
				{
					if (ChallengeProvCarFailed != null)
						ssAudioManager.PlaySfx(ChallengeProvCarFailed, false, 1.0f, SoundEffectType.NONE);
					
					curEnemyAnim = chaseFailed;
				}
				break;
			case EnemyType.bossHelicopter:
				if (behavor == EnemyBehavor.appear)
				{
					curEnemyAnim = heliCopterAppear;
				}
				else if (behavor == EnemyBehavor.win)
				{					
					curEnemyAnim = heliCopterWin;
				}
				else
				{
					curEnemyAnim = heliCopterDestroied;				
				}
				break;
			default:
				break;
		}
		
		// The chosen portrait is activated before it is tweened in from its disappear position.
		curEnemyAnim.SetActiveRecursively(true);
		TweenPosition tp = TweenPosition.Begin(curEnemyAnim, 0.2f, m_EnemyOriginPos);
		tp.method = UITweener.Method.BounceIn;
		Invoke("HideEnemyPortrait", lastTime);
	}
		
	/// <summary>
	/// Tween callback that deactivates the portrait once it has slid out.
	/// </summary>
	void OnFinishHideEnemyPortrait(UITweener tween)
	{
		tween.gameObject.SetActiveRecursively(false);
	}
		
	/// <summary>
	/// Slides the current portrait out and deactivates it when the tween ends. curEnemyAnim is
	/// cleared at once, so a second call only hides the score.
	/// </summary>
	void HideEnemyPortrait()
	{
		if (curEnemyAnim)
		{
			TweenPosition tp = TweenPosition.Begin(curEnemyAnim.gameObject,0.2f, m_EnemyDissapearPos);
			tp.method = UITweener.Method.EaseOut;
			tp.onFinished = OnFinishHideEnemyPortrait;
		}
		curEnemyAnim = null;
		ChaseSuccessScore.SetActiveRecursively(false);
	}
		
	/// <summary>
	/// Slides the left portrait in and schedules StopBigBoost: after 1 s when triggered by bought
	/// gas, otherwise after 3 s.
	/// </summary>
	public void StartBigBoost(bool reasonBuyGus = false, bool byVehicleSkill = false, EBufferType bufferType = EBufferType.EBT_NONE)
	{
		//左侧形象出现
		uint vehicleId = ssPlayerInfo.CurVehicleID;
		bool isSpiritVeh = ssPlayerProfile.Instance.m_VehicleData[vehicleId].bVehicleType == (uint)VehicleType.VT_SPIRIT;
		ssVehicleInfo veh = ssVehicleData.QueryVehicleInfo(vehicleId);
		
		m_LeftRacerRoot.gameObject.SetActiveRecursively(true);
		
		// Only a spirit vehicle's skill with known vehicle info shows the vehicle-skill image;
		// every other case shows the racer head.
		if (byVehicleSkill && isSpiritVeh && veh != null)
		{
			m_VehicleSkill.spriteName = "G" + veh.NativeID;
			m_RacerHead.gameObject.SetActiveRecursively(false);
			m_VehicleSkill.gameObject.SetActiveRecursively(true);
		}
		else
		{
			m_RacerHead.spriteName = "G" + ssPlayerInfo.CurRacerID;
			m_RacerHead.gameObject.SetActiveRecursively(true);
			m_VehicleSkill.gameObject.SetActiveRecursively(false);
		}
		
		m_RacerHead.MakePixelPerfect();
		m_VehicleSkill.MakePixelPerfect();
		
		//绘图部分
		TweenPosition t = TweenPosition.Begin(m_LeftRacerRoot.gameObject, 0.2f, m_OrigRacerPos);
		t.method = UITweener.Method.BounceIn;
		
		// A buffer icon is added when triggered by bought gas or with an explicit type. Without an
		// explicit type it defaults to EBT_RacerSkillStart.
		if (reasonBuyGus || bufferType != EBufferType.EBT_NONE)
		{
			//氮气BUFF
			if (UIBufferAdded != null)
			{
				EBufferType bufferType2add = (bufferType != EBufferType.EBT_NONE) ? bufferType : EBufferType.EBT_RacerSkillStart;
				UIBufferAdded.OnAddBuffer(bufferType2add);
			}
		}

		if (reasonBuyGus)
		{
			CoroutineManager.Invoke(this, "StopBigBoost", 1.0f, new object[] { reasonBuyGus });
		}
		else
			CoroutineManager.Invoke(this, "StopBigBoost", 3.0f, new object[] { reasonBuyGus });
	}
	
	/// <summary>
	/// Slides the portrait back to x = -410 with z set to 0, and deactivates it in OnBigBoostHide.
	/// </summary>
	public void StopBigBoost(bool reasonBuyGus)
	{
		TweenPosition t = TweenPosition.Begin(m_LeftRacerRoot.gameObject, 0.2f, new Vector3(-410, m_OrigRacerPos.y, 0));
		t.method = UITweener.Method.EaseOut;
		t.onFinished = OnBigBoostHide;
	}
	
	void OnBigBoostHide(UITweener tweener)
	{
		m_LeftRacerRoot.gameObject.SetActiveRecursively(false);
	}

	public void EventShowBossHP()
	{

	}
	
	public void EventHideBossHP()
	{
	}
	
	public void EventSetBossHP(float sliderValue)
	{
	}
	
	/// <summary>
	/// Skipped in station mode. StartCoroutine needs an active GameObject, so nothing shows while
	/// this object is inactive.
	/// </summary>
	public void ShowBossBattleLeftHead(BossBattleLeftHeadTipsType type, float delayTime = 2f)
	{
		if (ssGameWorld.Instance && ssGameWorld.Instance.IsInStationMode)
			return ;
		
		if (gameObject.active)
		{
			StartCoroutine(ShowBossBattleHead(type, delayTime));
		}
	}
	
	/// <summary>
	/// Boss IDs are rounded down to a multiple of 10 (6023 becomes 6020). The Enter tip uses
	/// START_ANIM_BOSS_ID instead of the current boss event.
	/// </summary>
	IEnumerator ShowBossBattleHead(BossBattleLeftHeadTipsType type, float delayTime)
	{
		uint bossID = 0;
		
		if (type == BossBattleLeftHeadTipsType.Enter)
		{
			bossID = ssGameWorld.START_ANIM_BOSS_ID / 10;
		}
		else
		{
			if (ssGameWorld.Instance.EventManager.CurBossEventInfo != null)
			{
				bossID = ssGameWorld.Instance.EventManager.CurBossEventInfo.dwBossID / 10;
			}
		}
		bossID *= 10;
		
		if (type == BossBattleLeftHeadTipsType.Enter ||type == BossBattleLeftHeadTipsType.Start)
		{
			// The sound is offset from BOSS1 by the rounded ID / 10 minus 6000, so a rounded ID of
			// 60010 selects BOSS1 + 1. Only Enter and Start tips play it.
			SoundEffectType SoundType = (SoundEffectType)((int)SoundEffectType.BOSS1 + (int)bossID/10 - 6000);
			if (ssAudioManager.Instance != null)
			{
				ssAudioManager.Instance.playEffect(SoundType,Vector3.zero,false);
			}
		}
		
		
		// The head sprite is named by the rounded ID. The label uses a localized key per tip type
		// with a random numeric suffix.
		UISprite DFBossHead = m_DFBossHead.transform.Find("Character/Parent/BK").GetComponent<UISprite>();
		DFBossHead.spriteName = bossID.ToString();
		DFBossHead.MakePixelPerfect();
		if( type == BossBattleLeftHeadTipsType.Enter )
		{
			m_DFBossHead.transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("BossBattleEnterStr"+ NGUITools.RandomRange(1,6));
		}
		else if( type == BossBattleLeftHeadTipsType.Start )
		{
			m_DFBossHead.transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("BossBattleStartStr" + NGUITools.RandomRange(1,6));
		}
		else if( type == BossBattleLeftHeadTipsType.Percentage80 )
		{
			m_DFBossHead.transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("BossBattlePercentage80Str" + NGUITools.RandomRange(1,6));
		}
		else if( type == BossBattleLeftHeadTipsType.Percentage50 )
		{
			m_DFBossHead.transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("BossBattlePercentage50Str" + NGUITools.RandomRange(1,6));
		}
		else if( type == BossBattleLeftHeadTipsType.Percentage10 )
		{
			m_DFBossHead.transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("BossBattlePercentage10Str" + NGUITools.RandomRange(1,6));
		}
		else if( type == BossBattleLeftHeadTipsType.Death )
		{
			m_DFBossHead.transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("BossBattleDeathStr" + NGUITools.RandomRange(1,6));
		}
		else
		{
			m_DFBossHead.transform.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("BossBattleLeaveStr" + NGUITools.RandomRange(1,6));
		}
		
		// Slides the head in to (0, -40), waits delayTime, then slides it out to (-360, -40).
		TweenPosition t = TweenPosition.Begin(m_DFBossHead, 0.2f, new Vector3(0f,-40f,0f));
		yield return new WaitForSeconds(delayTime);
		t = TweenPosition.Begin(m_DFBossHead, 0.2f, new Vector3(-360f,-40f,0f));
	}

	/// <summary>
	/// Swaps the bars on boss entry: the gas bar goes out, then after 0.3 s the HP bar comes in,
	/// with the red damage bar synced to the current gas fraction.
	/// </summary>
	IEnumerator EnterBossBattle()
	{
		
		SetGasBarFadeState(false, 0.3f);
		yield return new WaitForSeconds(0.3f);
		SetHpFadeState(true, 0.3f);
		m_HPRedSprite.fillAmount = Mathf.Clamp01(player.Gas/ssPlayerVehicle.Instance.MaxFuelTankCapacity);
	}

	/// <summary>
	/// Reverse of EnterBossBattle: the HP bar goes out, then after 0.3 s the gas bar comes back in.
	/// </summary>
	IEnumerator LeaveBossBattle()
	{
		SetHpFadeState(false, 0.3f);
		yield return new WaitForSeconds(0.3f);
		SetGasBarFadeState(true, 0.3f);
	}

	/// <summary>
	/// Moves the gas bar to the shared in or out position over _fadeTime seconds.
	/// </summary>
	public void SetGasBarFadeState(bool _fadeIn, float _fadeTime = 0.3f)
	{
		Vector3 fadePos = _fadeIn ? m_HPFadeInPos : m_HPFadeOutPos;
		TweenPosition.Begin(m_objGasBar, _fadeTime, fadePos);
	}

	public void SetHpFadeState(bool _fadeIn, float _fadeTime = 0.3f)
	{
		Vector3 fadePos = _fadeIn ? m_HPFadeInPos : m_HPFadeOutPos;
		TweenPosition.Begin(m_ObjHP, _fadeTime, fadePos);
	}
	
	public void OnBossAwardEventFinsih()
	{
	}
	
	/// <summary>
	/// Shows the normal warning and hides it after time seconds.
	/// </summary>
	public void StartWarning(float time)
	{
		m_NormalWarning.SetActiveRecursively(true);
		Invoke("StopWarning", time);
	}
	
	public void StopWarning()
	{
		m_NormalWarning.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Shows the blood bar. When a boss mecha exists, it also sets the head sprite to "B" plus the
	/// boss ID rounded down to 10s.
	/// </summary>
	public void ShowBossBlood()
	{
		m_BossBlood.SetActiveRecursively(true);
		if (ssGameWorld.Instance.EventManager.BossMecha != null)
		{
			// The elite flag is hidden unless the boss ID ends in 9; nothing here turns it back
			// on.
			if (ssGameWorld.Instance.EventManager.CurBossEventInfo.dwBossID % 10 != 9)
			{
				m_BossBloodEliteFlag.SetActiveRecursively(false);
			}
			
			uint bossID = ssGameWorld.Instance.EventManager.CurBossEventInfo.dwBossID / 10;
			bossID *= 10;
			m_BossBlood.transform.Find("BossHead/Head").GetComponent<UISprite>().spriteName = "B" + bossID.ToString();
		}
	}
	
	public void HideBossBlood()
	{
		m_BossBlood.SetActiveRecursively(false);
	}
	
	public void ShowHP()
	{
		if (gameObject.active)
		{
			StartCoroutine(EnterBossBattle());
		}
	}
	
	public void HideHP()
	{
		if (gameObject.active)
		{
			StartCoroutine(LeaveBossBattle());
		}
	}
	
	/// <summary>
	/// Hides the game record and fills in the boss name, level and head sprite, then plays the
	/// prompt sound. After time seconds, StopBossWarning chains the Start head tip.
	/// </summary>
	public void StartBossWarning(float time, string bossName = "", int bossLevel = 1, uint bossID = 0)
	{
		m_BossWarning.SetActiveRecursively(true);
		m_GameRecord.SetActiveRecursively(false);
		
		UILabel Name = m_BossWarning.transform.Find("Title/Name").GetComponent<UILabel>();
		UILabel LV = m_BossWarning.transform.Find("Title/LV").GetComponent<UILabel>();
		UISprite Head = m_BossWarning.transform.Find("Circle/Boss").GetComponent<UISprite>();
		
		Name.text = bossName;
		LV.text = "Lv" + bossLevel.ToString();
		
		// Integer division rounds the ID down to a multiple of 10 for the sprite name.
		bossID = bossID/10 * 10;
		Head.spriteName = bossID.ToString();
		Head.MakePixelPerfect();
		
		Invoke("StopBossWarning", time);
		
		if (ssAudioManager.Instance != null)
		{
			ssAudioManager.Instance.playEffect(SoundEffectType.tank_prompt,Vector3.zero,false);
		}
		
	}
	
	public void StopBossWarning()
	{
		m_BossWarning.SetActiveRecursively(false);
		ShowBossBattleLeftHead(BossBattleLeftHeadTipsType.Start, 2f);
	}

	/// <summary>
	/// The next boss number is the count of bosses already met plus one.
	/// </summary>
	public void UpdateBossLevel()
	{
		m_TopLeftDistanceBossNum.text = (GameDataStaticMgr.MeetBossList.Count + 1).ToString();
	}	

	/// <summary>
	/// Plays the chest effect and writes "x" plus the chest count.
	/// </summary>
	public void ShowPickupChest(int chestNum)
	{
		m_TopLeftChestEffect.SendMessage("Play");
		m_Distance.transform.Find("Chest").GetComponent<UILabel>().text = "x" + chestNum.ToString();
	}
	
	/// <summary>
	/// Skipped in station mode. Shows the result with the boss's rounded "_Win" sprite and the
	/// formatted score, then hides after 3 s, which also restores the game record.
	/// </summary>
	public void ShowBossBattleRank(int rank, int score, uint bossID)
	{
		if (ssGameWorld.Instance.IsInStationMode)
			return ;
		
		m_BossBattleRank.SetActiveRecursively(true);
		
		UISprite boss = m_BossBattleRank.transform.Find("CenterCircle/Ball/BossParent/Boss").GetComponent<UISprite>();
		bossID  = (bossID / 10) * 10;
		boss.spriteName = bossID.ToString() + "_Win";

		UILabel s1 = m_BossBattleRank.transform.Find("Score/Score"). GetComponent<UILabel>();
		s1.text = ssUtil.FmtNum(score);

		GameObject s1_star = m_BossBattleRank.transform.Find ("CenterCircle/Title/RankStar/1").gameObject;
		GameObject s2_star = m_BossBattleRank.transform.Find ("CenterCircle/Title/RankStar/2").gameObject;
		GameObject s3_star = m_BossBattleRank.transform.Find ("CenterCircle/Title/RankStar/3").gameObject;

		// Ranks 1, 2 or 3 keep only their own star; any other rank hides all three.
		switch (rank) 
		{
			case 1:
				s2_star.SetActiveRecursively (false);
				s3_star.SetActiveRecursively (false);
				break;
			case 2:
				s1_star.SetActiveRecursively (false);
				s3_star.SetActiveRecursively (false);
				break;
			case 3:
				s1_star.SetActiveRecursively (false);
				s2_star.SetActiveRecursively (false);
				break;
			default:
				s1_star.SetActiveRecursively (false);
				s2_star.SetActiveRecursively (false);
				s3_star.SetActiveRecursively (false);
				break;
		}

		if (ssAudioManager.Instance != null)
		{
			ssAudioManager.Instance.playEffect(SoundEffectType.tank_winning,Vector3.zero,false);
		}

		UILabel boss_text = m_BossBattleRank.transform.Find ("CenterCircle/Ball/Dialog/Label").GetComponent<UILabel>();
		// Random.Range with int arguments excludes the upper bound, so the key suffix is 1, 2 or
		// 3.
		boss_text.text = Localization.instance.Get("BossBattleRankStr"+ Random.Range(1, 4));

		Invoke("HideBossBattleRank", 3f);
	}
	
	public void HideBossBattleRank()
	{
		m_BossBattleRank.SetActiveRecursively(false);
		m_GameRecord.SetActiveRecursively(true);
	}
	
	/// <summary>
	/// Shows the friend relay and hides it after a fixed 2 seconds.
	/// </summary>
	public void ShowFriendRelay(float time)
	{
		m_FriendRelay.SetActiveRecursively(true);
		Invoke("HideFriendRelay", 2f);
	}
	
	public void ShowFriendRelayProgress()
	{
		m_FriendRelayProgress.SetActiveRecursively(true);
		UpdateFriendRelayProgress(1f);
	}
	
	/// <summary>
	/// Values outside 0..1 are ignored. The "Progress" sprite is looked up on first use and cached.
	/// </summary>
	public void UpdateFriendRelayProgress(float _progress)
	{
		if (_progress >= 0f && _progress <= 1f)
		{
			if (!m_FriendRelayProgressSprite)
			{
				Transform progressNode = m_FriendRelayProgress.transform.Find("Progress");
				
				if (progressNode)
					m_FriendRelayProgressSprite = progressNode.gameObject.GetComponent<UIFilledSprite>();
			}
			
			if (m_FriendRelayProgressSprite)
			{
				m_FriendRelayProgressSprite.fillAmount = _progress;
			}
		}
	}
	
	/// <summary>
	/// Lagging damage bar: a rise snaps the red fill up at once, and every call then tweens to the
	/// new value over 1 s. A drop from 0.8 to 0.5 drains visibly.
	/// </summary>
	public void ApplyDamageReduceHP(float gas)
	{
		float value = Mathf.Clamp01(gas/ssPlayerVehicle.Instance.MaxFuelTankCapacity);
		if (value > m_HPRedSprite.fillAmount)
		{
			m_HPRedSprite.fillAmount = value;
		}
		TweenFillAmount t = TweenFillAmount.Begin(m_HPRedSprite.gameObject,1.0f,value);
	}
	
	public void HideFriendRelayProgress()
	{
		m_FriendRelayProgress.SetActiveRecursively(false);
	}
	
	public void HideFriendRelay()
	{
		m_FriendRelay.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Plays the warning sound, shows the rock warning and hides it after time seconds (3 by
	/// default).
	/// </summary>
	public void StartRockWarning(float time = 3f)
	{
		ssAudioManager.PlaySfxOnce("Sounds/BOSS/warnning");
		m_RockWarning.SetActiveRecursively(true);
		Invoke("StopRockWarning", time);
	}
	
	public void StopRockWarning()
	{
		m_RockWarning.SetActiveRecursively(false);
	}

	/// <summary>
	/// The sound and the score display are each skipped when their reference is null.
	/// </summary>
	public void ShowPerfectDodge(int score)
	{
		if(PerfectDodgeSoundEffect != null)
		{
			ssAudioManager.PlaySfx(PerfectDodgeSoundEffect, false, 1.0f, SoundEffectType.NONE);
		}
		if(m_PerfectDodge != null)
		{
			m_PerfectDodge.ShowPerfectDodgeScore(score);
		}
	}
	
	/// <summary>
	/// Plays the defeat-boss animation and hides it after 3 seconds.
	/// </summary>
	public void ShowDefeatBoss()
	{
		defeatBoss.SetActiveRecursively(true);
		defeatBoss.animation.Play();
		Invoke("HideDefeatBoss", 3.0f);
	}
	
	public void HideDefeatBoss()
	{
		defeatBoss.SetActiveRecursively(false);
	}

	/// <summary>
	/// A VIP with item 11 free gets one added through mail data before UseItem consumes one. Marks
	/// NO2 used and moves the timeline to PLAY, so the next rebuild hides the NO2 button.
	/// </summary>
	void OnNO2()
	{
		if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(11))
			ssMailData.AddItem(11, 1);
		
		ssGameWorld.Instance.m_IsUsedNO2 = true;
		ssPlayerInfo.Instance.UseItem(11);
		ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
		MenuComponent<MenuInGame>.Refresh();
	}
	
	/// <summary>
	/// Consumes item 42 with no VIP check, marks NO2 used and resumes PLAY before refreshing the
	/// menu.
	/// </summary>
	void OnBoost()
	{
		ssGameWorld.Instance.m_IsUsedNO2 = true;
		ssPlayerInfo.Instance.UseItem(42);
		ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
		MenuComponent<MenuInGame>.Refresh();
	}
	
	#region Emergent Gas

	/// <summary>
	/// Applies granted gas. Marks emergent gas as used so the next RefreshGasStatus offers
	/// trophies, consumes item 14, logs the add-gas event with the amount, and shows the buffer
	/// icon.
	/// </summary>
	public void RealUseEmergentGas(float addOilAmount)
	{
		// A VIP with item 14 free gets one added through mail data before UseItem consumes one.
		if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(14))
			ssMailData.AddItem(14, 1);
		
		m_IsUsedEmergentGas = true;
		
		ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssUtil.ZeroVect);
		ssPlayerInfo.Instance.UseItem(14);
		
		GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_USE_EMERGENCY_GAS, addOilAmount);

		UIBufferAdded.OnAddBuffer(EBufferType.EBT_EMERGENT_GAS);
		
		if (!ssPlayerVehicle.Instance.InBossBattle)
			ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_TURBO, ssPlayerVehicle.Instance, ssUtil.ZeroVect, true);
		
		ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
		
		RefreshGasStatus();
	}
	
	/// <summary>
	/// Marks the request as in progress, sends it, pauses, and shows a loading screen.
	/// GameResponseUseEmergentGasItem releases the loading screen and resumes on a transport
	/// success.
	/// </summary>
	public void OnEmergentGas()
	{
		ssEmergentGasData.InEmergentGasProgress = true;
		
		Protocol.CSMsg csMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_USE_EMERGENCY_GAS);
		Protocol.CSReqUseEmergencyGasPara stReqPara = csMsg.stMsgPara.stReqUseEmergencyGasPara;
		// Mileage is sent in thousandths: 12.5 becomes 12500.
		stReqPara.dwCurMilage = (uint)(ssPlayerVehicle.Instance.GetRunMileage() * 1000.0f);
		stReqPara.dwCurScore = (uint)(GameDataStaticMgr.Score);
		stReqPara.wSequence = (ushort)ssPlayerInfo.GameUseGasRandSeed;
		Network.Instance.SendCSMsg(ref csMsg, GameResponseUseEmergentGasItem);
		
		ssGame.Instance.SetPause(true);

		MenuLoading.Create(string.Empty);
	}
	
	/// <summary>
	/// Acts only when the large-transform button is offered and the player is not in a boss battle.
	/// Clearing EnergyFull stops Update from offering the button again right away.
	/// </summary>
	void OnUseBreadBigEnergy()
	{
		if (null != ssPlayerVehicle.Instance && false == ssPlayerVehicle.Instance.InBossBattle
			&& EnergyState.ES_LARGER_TRANS == mEnergyBtnState)
		{
			mEnergyBreadTransBtn.SetActiveRecursively(false);
			mEnergyBtnState = EnergyState.ES_NONE;
			ssPlayerVehicle.EnergyFull = false;
			ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_LARGER_TRANS);
		}
	}
	
	/// <summary>
	/// Switches to the large-transform offer once and hides the oil-free button; later calls in the
	/// same state do nothing.
	/// </summary>
	private void TriggerFullEnergy()
	{
		if (EnergyState.ES_LARGER_TRANS == mEnergyBtnState)
			return ;
		
		mEnergyBtnState = EnergyState.ES_LARGER_TRANS;
		mEnergyBreadTransBtn.SetActiveRecursively(true);
		mOilFreeBtn.SetActiveRecursively(false);
	}
	
	
	private void TriggerCanUseOilFreeBuffer()
	{
		if (EnergyState.ES_OIL_FREE == mEnergyBtnState)
			return ;
		mEnergyBtnState = EnergyState.ES_OIL_FREE;
		mOilFreeBtn.SetActiveRecursively(true);
		mEnergyBreadTransBtn.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Acts only when the oil-free button is offered and the player is not in a boss battle, then
	/// clears EnergyFull and activates the oil-free buffer.
	/// </summary>
	void OnUseOilFreeBuffer()
	{
		if (null != ssPlayerVehicle.Instance && ssPlayerVehicle.Instance.InBossBattle == false
			&& (EnergyState.ES_OIL_FREE == mEnergyBtnState))
		{
			mOilFreeBtn.SetActiveRecursively(false);
			mEnergyBtnState = EnergyState.ES_NONE;
			ssPlayerVehicle.EnergyFull = false;
			ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_OILFREE);
		}
	}

	/// <summary>
	/// The loading screen is always released. On transport success the game resumes and the
	/// in-progress flag clears; a failed server result shows a tip instead of adding gas.
	/// </summary>
	void GameResponseUseEmergentGasItem(CSMsgResult result, Protocol.CSMsg msg)
	{
		MenuLoading.ReleaseObject();
		
		if (CSMsgResult.NoError == result)
		{
			ssGame.Instance.SetPause(false);
			ssEmergentGasData.InEmergentGasProgress = false;
			Protocol.CSResUseEmergencyGasPara stResPara = msg.stMsgPara.stResUseEmergencyGasPara;
			
			if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
			{
				ssPlayerInfo.GameUseGasRandSeed = 0;
				
				// The server sends gas in thousandths: 45000 becomes 45. The vehicle's gas is then
				// set to that value.
				float oilAdjustValue = (float)stResPara.dwCurGas / 1000f;
				RealUseEmergentGas(oilAdjustValue);
				
				ssPlayerVehicle.Instance.Gas = oilAdjustValue;
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, ssUtil.GetTipsString(stResPara.stResultInfo));
			}
		}
		else
		{
			// A transport failure keeps the game paused and offers a retry through OnEmergentGas,
			// or a cancel.
			string info = string.Empty;
			switch (result)
			{
			case CSMsgResult.MsgTimeOut:
				info = Localization.instance.Get("MsgTimeOut");
				break;
			case CSMsgResult.NetworkError:
				info = Localization.instance.Get("NetworkError");
				break;
			case CSMsgResult.InternalError:
				info = Localization.instance.Get("InternalError");
				break;
			}

			MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, OnEmergentGas, CancelEmergentGas, info + " " + Localization.instance.Get("SureOrNot"));
		}
	}
	
	/// <summary>
	/// With too few trophies, pauses and asks to go to the shop; on quick login it shows a notice
	/// whose button cancels. Otherwise the trophy purchase is requested at once.
	/// </summary>
	public void OnBuyEmergentGasByTrophy()
	{
		ssEmergentGasData.InEmergentGasProgress = true;
		if (ssPlayerInfo.Trophy < buyInGameTrophyPrice)
		{
			if (!ssGame.IsQuickLogin)
			{
				object[] param = new object[2] { buyInGameTrophyPrice, ssPlayerInfo.Trophy,};
				MenuPopUp.Create(MenuPopUp.eStyle.YesNo, ChargeTrophy, CancelEmergentGas,
					Localization.instance.Get("NotEnoughTrophy") + Localization.instance.Get("SureOrNot"), param);
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, CancelEmergentGas, null, Localization.instance.Get("FBEmergentGasAndroid"));
			}
			ssGame.Instance.SetPause(true);
		}
		else
		{
			ssEmergentGasData.RequestBuyEmergentGas((int)ssEmergentGasData.BuyType.TROPHY);
		}
	}
	
	/// <summary>
	/// Reports two button events and opens the diamond shop, with BuyOver as the callback when it
	/// closes.
	/// </summary>
	void ChargeTrophy()
	{
		SystemUtil.MTAButtonReport("jump_diamond_shop");
		SystemUtil.MTAButtonReport("jump_diamond_shop_gas");
		MenuShopDiamond.Create(new MenuShopDiamond.callback(this.BuyOver));
	}

	void OnBuyTrophyAndroid()
	{
		WGPlatform.Instance.LaunchAndroidPay();
	}
	
	/// <summary>
	/// After the shop closes, resumes, refreshes the offer, and retries the purchase only if
	/// trophies now cover the price.
	/// </summary>
	public void BuyOver()
	{
		ssGame.Instance.SetPause(false);
		RefreshGasStatus();
		if (ssPlayerInfo.Trophy >= buyInGameTrophyPrice)
			ssEmergentGasData.RequestBuyEmergentGas((int)ssEmergentGasData.BuyType.TROPHY);
	}
	
	/// <summary>
	/// Clears both emergent-gas flags, resumes, records the refusal so trophies are no longer
	/// offered, and moves the timeline to PLAY.
	/// </summary>
	public void CancelEmergentGas()
	{
		ssEmergentGasData.InEmergentGasProgress = false;
		ssEmergentGasData.InBuyEmergentGasStatus = false;
		ssGame.Instance.SetPause(false);
		giveupCharge = true;
		ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
	}
	
	/// <summary>
	/// Marks the request in progress and asks ssEmergentGasData to buy with gold; no price check is
	/// done here.
	/// </summary>
	public void OnBuyEmergentGasbyGold()
	{
		ssEmergentGasData.InEmergentGasProgress = true;
		ssEmergentGasData.RequestBuyEmergentGas((int)ssEmergentGasData.BuyType.GOLD);
	}
	
	#endregion //Emergent Gas
	
	public void UltraTurbo(bool bFullEnergy)
	{
	}
	
	/// <summary>
	/// Walks buffer types from EBT_WINDACCEL up to, not including, EBT_MAX. Performs every skill
	/// that exists, has a positive cooldown time and is manually performed.
	/// </summary>
	void OnPerformVehicleSkill()
	{
		for (EBufferType bt = EBufferType.EBT_WINDACCEL; bt < EBufferType.EBT_MAX; ++bt)
		{
			VehicleSkillBuffer skill = VehicleSkillBuffer.GetSkill(bt);
			if (skill != null && skill.SkillCDTime > 0 && skill.ManualPerform)
			{
				VehicleSkillBuffer.PerformSkill(skill.BufferType);
			}
		}
	}
	
	/// <summary>
	/// Consumes item 10 only when no turbo buffer is active and the vehicle has gas.
	/// </summary>
	void OnTurbo()
	{
		ssPlayerVehicle player = ssPlayerVehicle.Instance;
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		int itemTurboCount = playerInfo.GetItemCount(10);
		
		// Ignored without item 10, or within 3 of max speed: with a max of 60, any velocity.z from
		// 57 upward.
		if (itemTurboCount <= 0 || (player.Velocity.z >= player.MaxSpeed - 3.0f))   return;
		
		TurboBuffer turbo = ssGameWorld.Instance.BufferMgr.GetBufferItem(EBufferType.EBT_TURBO) as TurboBuffer;
		
		if (!turbo.Active && ssPlayerVehicle.Instance.HasGas)
		{
			playerInfo.UseItem(10);
			MenuComponent<MenuInGame>.Refresh();
			// itemTurboCount was read before the use, so a value of 1 means the last turbo is gone
			// and the button hides at once.
			if (itemTurboCount - 1 == 0)
			{
				m_ButtonTurbo.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Redraws the cooldown first. Fires only with gas and zero remaining cooldown, then tweens the
	/// fill from 1 to 0 over the total cool time, following game time scale.
	/// </summary>
	void OnBoom()
	{
		RefreshBoomButton();
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		
		NuclearBoomBuffer nuclearBoom = ssGameWorld.Instance.BufferMgr.GetBufferItem(EBufferType.EBT_NUCLEAR_BOOM) as NuclearBoomBuffer;
		if (ssPlayerVehicle.Instance.HasGas && ssBufferMgr.BufferCurCoolTime[(int)EBufferType.EBT_NUCLEAR_BOOM].Value == 0f)
		{
			m_BoomCooldown.fillAmount = 1.0f;
			TweenFillAmount t = TweenFillAmount.Begin(m_BoomCooldown.gameObject, ssBufferMgr.BufferTotalCoolTime[(int)EBufferType.EBT_NUCLEAR_BOOM].Value, 0f);
			t.ignoreTimeScale = false;
			playerInfo.UseItem(43);
			MenuComponent<MenuInGame>.Refresh();
		}
	}
	
	/// <summary>
	/// Sets the fill to remaining / total and tweens it to 0 over the remaining seconds: 4 of 10
	/// starts at 0.4 and empties in 4 s.
	/// </summary>
	public void RefreshBoomButton()
	{
		float value = ssBufferMgr.BufferCurCoolTime[(int)EBufferType.EBT_NUCLEAR_BOOM].Value;
		float total = ssBufferMgr.BufferTotalCoolTime[(int)EBufferType.EBT_NUCLEAR_BOOM].Value;
	
		m_BoomCooldown.fillAmount = value / total;
		TweenFillAmount t = TweenFillAmount.Begin(m_BoomCooldown.gameObject, value, 0f);
		t.ignoreTimeScale = false;
	}
	
	/// <summary>
	/// Hides the change-view control and sets the flag so later rebuilds hide it again.
	/// </summary>
	public void HideChangeView()
	{
		m_ChangeCameraLabel.transform.parent.gameObject.SetActiveRecursively(false);
		SetActiveCView(false);
		mHideChangeView = true;
	}
	
	public void ShowChangeView()
	{
		m_ChangeCameraLabel.transform.parent.gameObject.SetActiveRecursively(true);
		SetActiveCView(true);
		mHideChangeView = false;
	}
	
	/// <summary>
	/// Toggles every direct child of the help manager's root named "ChangeView".
	/// </summary>
	public void SetActiveCView(bool isActive)
	{
		Transform root = ssHelpManager.Instance.rootTrans();
		if (root)
		{
			foreach (Transform child in root)
			{
				if (child.name == "ChangeView")
				{
					child.gameObject.SetActiveRecursively(isActive);
				}
			}
		}		
	}

	/// <summary>
	/// Every application pause or resume notification calls OnPause, which can only pause.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		OnPause();
	}
	
	/// <summary>
	/// With isAll, every direct child of this menu is hidden; otherwise only the hideTutorial list.
	/// </summary>
	public void SetTutorialMenu(bool isAll) 
	{

		if (isAll) 
		{
			foreach (Transform child in transform) {
				child.gameObject.SetActiveRecursively (false);
			}

		} else {
			for (int i = 0; i < hideTutorial.Length; i++) 
			{
				hideTutorial[i].SetActiveRecursively(false);
			}
		}
	}
	
	public void SetSingleTaskLabel(string str)
	{
		m_SingleTaskLabel.text = str;
	}

	/// <summary>
	/// Shows the word animation, plays the particles, and hides the animation after 0.3 s.
	/// </summary>
	public void SingleTaskEffect()
	{
		wordAnim.gameObject.SetActiveRecursively(true);
		wordParticle.Play();
		Invoke("DisableSingleTaskEffect", 0.3f);
	}

	private void DisableSingleTaskEffect()
	{
		wordAnim.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// At max speed the max-speed sprite becomes visible grey, the sprite named "Turbo" turns
	/// transparent, the other turbo sprites turn grey and the count is hidden. Otherwise everything
	/// turbo is opaque white and the max-speed sprite is transparent.
	/// </summary>
	public void UIMaxSpeed(bool isMaxSpeed = false)
	{
		if (isMaxSpeed)
		{
			maxSpeed.color = new Color (0.65f, 0.65f, 0.65f, 1f);
			
			for (int i=0; i<turboSrpite.Length; i++) 
			{
				if (turboSrpite[i].name == "Turbo")
				{
					turboSrpite[i].color = new Color (0.6f, 0.6f, 0.6f, 0f);
				}
				else
				{
					turboSrpite[i].color = new Color (0.75f, 0.75f, 0.75f, 0.75f);
				}
			}
			
			turboCount.color = new Color (1f, 1f, 1f, 0f);
		}
		else
		{
			maxSpeed.color = new Color (1f, 1f, 1f, 0f);

			for (int i=0; i<turboSrpite.Length; i++) 
			{
				turboSrpite[i].color = new Color (1f, 1f, 1f, 1f);
			}

			turboCount.color = new Color (1f, 1f, 1f, 1f);
		}
	}

	public void RemindPassInOut(bool isIn)
	{
	}
	
	public void remindHidePlay()
	{
	}

	public GameObject m_MileStone = null;
	public GameObject m_MileStoneLevel = null;
	public GameObject m_objCoinAndScore = null;
	public GameObject[] m_objCoinAndScoreEffs;

	public GameObject m_objPauseBtn;
	public GameObject m_objGasBar;
	
	/// <summary>
	/// Shows or hides the coin and score group and always hides its effect objects.
	/// </summary>
	public void SetMileGoldShowNoEff(bool bShow)
	{
		m_objCoinAndScore.SetActiveRecursively(bShow);
		for (int i = 0; i < m_objCoinAndScoreEffs.Length; i++)
			m_objCoinAndScoreEffs[i].SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Moves the bar between y = 65 (shown) and y = -75 (hidden), but only when it sits on the
	/// wrong side of 0. Hiding also hides the reminder.
	/// </summary>
	public void SetGasBarShow(bool bShow)
	{
		Vector3 pos = m_objGasBar.transform.localPosition;
		if ((bShow && pos.y < 0) || (!bShow && pos.y > 0))
		{
			pos.y = (pos.y < 0) ? 65 : -75;
			m_objGasBar.transform.localPosition = pos;
		}

		if (!bShow)
			gasRemind.SetActiveRecursively(false);
	}

	public void HideGasBarTips()
	{
		if (gasRemind != null)
			gasRemind.SetActiveRecursively(false);
	}
	public void SetPauseBtnShow(bool bShow)
	{
		m_objPauseBtn.SetActiveRecursively(bShow);
	}
	
	/// <summary>
	/// The isSliding guard ignores repeat calls while the hint shows. SetFingerSlider hides it
	/// again after 1.1 s.
	/// </summary>
	public void ActiveFingerSlider()
	{
		if(!isSliding)
		{
			isSliding = true;
			fingerSlider.SetActiveRecursively(true);
			Invoke("SetFingerSlider", 1.1f);
		}
	}
	
	public void SetFingerSlider()
	{
		isSliding = false;
		fingerSlider.SetActiveRecursively(false);
	}
	
	public UILabel[] winScore;
	/// <summary>
	/// Shows the score in units of 10000 using integer division, so 25000 shows 2 on every label.
	/// </summary>
	public void SetWinScore(int score = 1000)
	{
		for (int i=0; i<winScore.Length; i++)
		{
			int myScore = score / 10000;
			winScore[i].text = myScore.ToString();	
		}
	}
	
	/// <summary>
	/// Waits PreActTime, then fades the cover in. It then waits keepTime plus fadeinTime, counted
	/// from the start of the fade-in, before fading out.
	/// </summary>
	private IEnumerator RealActiveWhiteCover( float PreActTime = 1f, float fadeinTime = 1f, float keepTime = 1f, float fadeoutTime = 1f )
	{
		yield return new WaitForSeconds(PreActTime);
		TweenAlpha.Begin(awardlevelCover.gameObject, fadeinTime, 1.0f);
		yield return new WaitForSeconds(keepTime + fadeinTime);
		TweenAlpha.Begin(awardlevelCover.gameObject, fadeoutTime, 0.0f);
	}
	
	/// <summary>
	/// The enum value indexes both arrays. The hide coroutine starts only while this object is
	/// active.
	/// </summary>
	public void ActiveRockEscType(RockEscType rockEscType, int escScore, float stopTime = 1.2f)
	{
		rockDodge[(int)rockEscType].SetActiveRecursively(true);
		rockDodgeScore[(int)rockEscType].text = escScore.ToString();
		
		if (gameObject.active)
		{
			StartCoroutine(DeactiveRockEscType(rockEscType, stopTime));
		}
	}
	
	public IEnumerator DeactiveRockEscType(RockEscType rockEscType, float stopTime = 1.2f)
	{
		yield return new WaitForSeconds(stopTime);
		rockDodge[(int)rockEscType].SetActiveRecursively(false);
	}

	/// <summary>
	/// Shows the award-level animation when it exists.
	/// </summary>
	public void ShowEnterAwardLevelAnim()
	{
		if (AwardlevelAnim != null)
		{
			AwardlevelAnim.SetActiveRecursively(true);
		}
	}
	
	public void ActiveWhiteCover( float PreActTime = 1f, float fadeinTime = 1f, float keepTime = 1f, float fadeoutTime = 1f )
	{
	}
	
	public void HideEnterAwardLevelAnim()
	{
		if (AwardlevelAnim != null)
		{
			AwardlevelAnim.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Shows or hides the skip-level animation and the track's enter effect.
	/// </summary>
	public void ShowHideSkipLevelAnim(bool bShow)
	{
		if (SkipLevelAnim)
			SkipLevelAnim.SetActiveRecursively(bShow);
		
		ssTrackManager.AwardLevelSetting awardLevelSetting = ssTrackManager.Instance.awardLevelSetting;
		if (awardLevelSetting != null)
		{
			GameObject enterEffect = awardLevelSetting.enterEffect;
			if (enterEffect)
			{
				if (bShow)
				{
					// While shown, the enter effect is parented to the player vehicle, offset by
					// (0, 5, -10) from its configured position. Hiding detaches it again.
					enterEffect.transform.parent = player.selfTransform;
					enterEffect.transform.localPosition = awardLevelSetting.enteEffectPos + new Vector3(0, 5f, -10f);
					enterEffect.transform.localEulerAngles = ssUtil.ZeroVect;
					enterEffect.transform.localScale = ssUtil.OneVect;
				}
				else
				{
					enterEffect.transform.parent = null;
				}
				enterEffect.SetActiveRecursively(bShow);
			}
		}
		
		// Any hide sets bShow, so Awake and RebuildWidget will not show the skip-level animation
		// again.
		if (!bShow)
		{
			this.bShow = true;
		}
	}
	
	/// <summary>
	/// Acts only when the effect exists and is inactive. With _autoHide it is hidden after 1 s.
	/// </summary>
	public void ShowPlayerHitedEffect(bool _autoHide = true)
	{
		if (m_PlayerHitedEffect && !m_PlayerHitedEffect.active)
		{
			m_PlayerHitedEffect.SetActiveRecursively(true);
			
			if (_autoHide)
			{
				Invoke("HidePlayHitedEffect", 1f);
			}
		}
	}
	
	public void HidePlayHitedEffect()
	{
		if (m_PlayerHitedEffect && m_PlayerHitedEffect.active)
		{
			m_PlayerHitedEffect.SetActiveRecursively(false);
		}
	}
	
	public GameObject m_PlayerHitedEffect = null;

	/// <summary>
	/// Collector interface method: adds the two energy buttons to the caller's list.
	/// </summary>
	public void GetWarmupGameObjects(ref List<GameObject> _result)
	{
		_result.Add(mOilFreeBtn);
		_result.Add(mEnergyBreadTransBtn);
	}
	
	/// <summary>
	/// Triggers haste fly only when the skill UI exists and is not fading, and a racer exists.
	/// </summary>
	void OnPerformRacerSkill_HasteFly()
	{
		if (m_RacerSkill_HasteFly)
		{
			GameUISkillCD skillUI = m_RacerSkill_HasteFly.GetComponent<GameUISkillCD>();
			if (skillUI && !skillUI.FadeInOut)
			{
				if (ssRacer.Instance != null)
				{
					ssRacer.Instance.TriggerHasteFly();
				}
			}
		}
	}
	
	public GameObject m_RacerSkill_HasteFly = null;
	
	/// <summary>
	/// Passes the enable state to the skill UI's display when both the object and its component
	/// exist.
	/// </summary>
	public void SetRacerSKillEnableState_HasteFly(bool _enable)
	{
		if (m_RacerSkill_HasteFly)
		{
			GameUISkillCD skillUI = m_RacerSkill_HasteFly.GetComponent<GameUISkillCD>();
			if (skillUI)
			{
				skillUI.SetDisplayState(_enable);
			}
		}
	}
}
