using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class ssPlayerVehicle : ssVehicle
{
	public const int maxAccumulateEnergy = 1000;
	private const float ChangeCompassThreshold = 9000.0f;
	private const float scoreUpdateInterval = 0.1f;
	private const float InputAccelTurnThresholdA = 0.2f;
	private const float InputAccelTurnThresholdB = 0.35f;
	private const float BossBattleHpRatio = 1000.0f;
	private const float BossBattleHpRatioInOne = 0.001f;
	private const int ReviveInvincibleTime = 3;
	private const float GhostRiderLaneChangeTurningAngle = 30.0f;
	private const float noOilWarningFrequency = 1.2f;
	
	public GameObject playerCfgTemplate;
    
    private GameObject playerCfg;
    
    private BaseVehicleCfg playerBaseCfg;
	
	public EnergyBarUVPan energyBar;

    public AnimationCurve WindAccelCurve;

	[HideInInspector]
	public float NativeMass;
	[HideInInspector]
	public int MassBufferCount;

	public GameObject frontbackCollisionTemplate;
	private ParticleSystem frontBackColParticle;
	private GameObject LeftCollisionSocket;
	private GameObject RightCollisionSocket;
	private GameObject m_LeftWindSocket;
	private GameObject m_RightWindSocket;
	public GameObject SideCollisionEffectTemplate;
	private GameObject SideCollisionEffect;
	public GameObject speedLineTemplate;
	private GameObject speedLine;
	private bool enabledSpeedLine;
	public GameObject BLightGlowEffectTemplate;
	private int mPassedGasStationCount;
	private float StopSideEffectTime;
	private bool bInDelayStopSideEffectState;
	private bool bCanAddJumpCount;
	protected float Driftratio;
	private Transform mCameraTarget;
	private Material skyMat;
	private float highSpeedLastTime;
	public Transform CapturePoint;
	protected GameObject OldCorps;
	private bool beMaxSpeed;
	protected bool bHasStarted;
	private bool realStartGame;
	protected Vector3 LastInputAccel;
	protected byte LastTurnDir;
	protected GameObject burnoutEffectL;
	protected GameObject burnoutEffectR;
	private GameObject startEffect;
	private float lastMileageScoreUpdateTime;
	private float BeforeCollisionSpeed;
	private Vector3 m_OrigPlayerColliderSize;
	private GameObject m_LeftWind;
	private GameObject m_RightWind;
	protected GameObject FakeVehicle;
	private float sStoredGasConsumeSpeed;
	private float enterSpeed;
	private GameObject enterLeaveEffect;
	private Vector3 leaveEffectPos;
	private float leaveTime;
	private GameObject bossBattleDestroyEffect;
	private GameObject bossBattleReviveShield;
	private bool IsInSkipGastionAnim;
	private ssPlayerVehicle friendVehicle;
	private ssPlayerVehicle ownerVehicle;
	private GameObject breakUpEffectNormal;
	private GameObject breakUpEffectBoss;
	private AudioClip relayAudio;
	private Protocol.VehiclePhyParam friendVehiclePhyParam;
	private GameObject alarmLamp;
	private ssPlayerVehicle ghostRiderVehicle;
	private ssPlayerVehicle ghostRiderOwnerVehicle;
	private GameObject[] trafficCollisionEffect;

	protected Dictionary<GameObject, bool> ActivityTable = new Dictionary<GameObject, bool>();

	public static bool StartCutTest = false;

	FloatCrypto _GasConsumeSpeed = new FloatCrypto(0.3f);

	public float GasConsumeSpeed 
	{
		get 
		{
			return _GasConsumeSpeed.Value;
		}
		set 
		{
			_GasConsumeSpeed.Value = value;
		}
	}
	
	FloatCrypto _MaxFuelTankCapacity = new FloatCrypto(12.0f);

	public float MaxFuelTankCapacity
	{
		get
		{
			return _MaxFuelTankCapacity.Value;
		}
		set
		{
			_MaxFuelTankCapacity.Value = value;
		}
	}

	FloatCrypto _GasStationAddGasRate = new FloatCrypto(0.4f);

	public float GasStationAddGasRate
	{
		get
		{
			return _GasStationAddGasRate.Value;
		}
		set
		{
			_GasStationAddGasRate.Value = value;
		}
	}

	FloatCrypto _EmergentGasAddGasRate = new FloatCrypto(0.4f);

	public float EmergentGasAddGasRate
	{
		get
		{
			return _EmergentGasAddGasRate.Value;
		}
		set
		{
			_EmergentGasAddGasRate.Value = value;
		}
	}
	
	
	FloatCrypto _comboOilAddRate = new FloatCrypto(0.1f); //加油比例

	public float ComboOilAddRate 
	{
		get 
		{
			return _comboOilAddRate.Value;
		}
		set 
		{
			_comboOilAddRate.Value = value;
		}
	}

	public PlayerPossess PossessData;
	public int AccelLvl;
    public int MaxSpeedLvl;
    public int GasConsumeSpeedLvl;
    public int HPLvl;

    public virtual bool BeRobotCar
    {
        get 
        {
            return false;
        }
    }

    /// <summary>
    /// 升空时间，允许给玩家预留反应时间，判断玩家是否在玩金币游戏
    /// </summary>
    public float MaxWindAccelForbidTime = 0.2f;
    public int PlayerWindAccelerationDistance = 130;
    FloatCrypto mWinAccelCoef = new FloatCrypto(1.0f);
	
	int mWindAccelNPCIndex = -1;
	public float DragFactor = 10.0f;
	protected GameObject[] glowTrails = new GameObject[2];
	public Vector3 frontBackCollisionEffectPos = new Vector3(0, 0, 3);
	
	/// <summary>
	/// 速度线出现最低阈值
	/// </summary>
	public float minSpeedLineVelocity = 50.0f;

	BoolCrypto mBeInMagneticMode = new BoolCrypto();

	private float GasLiter
	{
		get
		{
			return _GasLiter.Value;
		}
		set
		{
			if(ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_GAS
				&& _GasLiter.Value <= 0f
				&& value > _GasLiter.Value
				&& value > 0f)
			{
				Revive();
			}

			_GasLiter.Value = value;
		}
	}
	FloatCrypto _GasLiter = new FloatCrypto(0.0f);
	public float maxSideEffectDelayTime = 0.3f;
	IntCrypto _comboPassCount = new IntCrypto(0);
	int mComboPassCount {
		get {
			return _comboPassCount.Value;
		}
		set {
			_comboPassCount.Value = value;
		}
	}
	FloatCrypto _totalMileage = new FloatCrypto(0.0f);
	float TotalMileage {
		get {
			return _totalMileage.Value;
		}
		set {
			_totalMileage.Value = value;
		}
	}
	FloatCrypto _BossMileage = new FloatCrypto(0f);
	float BossMileage {
		get {
			return _BossMileage.Value;
		}
		set {
			_BossMileage.Value = value;
		}
	}
	FloatCrypto _AwardMileage = new FloatCrypto(0f);
	float AwardMileage {
		get {
			return _AwardMileage.Value;
		}
		set {
			_AwardMileage.Value = value;
		}
	}
	FloatCrypto _MaxMileage = new FloatCrypto(0f);
	float MaxMileage {
		get {
			return _MaxMileage.Value;
		}
		set {
			_MaxMileage.Value = value;
		}
	}
	private bool HNoJumpFinished = true;
	private bool HGetMissileFinished = true;
	
	IntCrypto _GiftGas = new IntCrypto();

	public int GiftGas
	{
		get
		{
			return _GiftGas.Value;
		}
		set
		{
			_GiftGas.Value = value;
		}
	}

	FloatCrypto _CurrentDriftLenth = new FloatCrypto(0.0f);

	public float CurrentDriftLenth
	{
		get
		{
			return _CurrentDriftLenth.Value;
		}
		set
		{
			_CurrentDriftLenth.Value = value;
		}
	}

	public override bool CanDefendNegativeAttack()
	{
		return base.CanDefendNegativeAttack() || CanUseEnergyProtected();
	}

	FloatCrypto _accumulateEnergy = new FloatCrypto(0.0f); //目前已有的能量
	FloatCrypto _minDestroyEnergy = new FloatCrypto(300.0f); //能破坏车辆的能量阈值
	FloatCrypto _protectedCostEnergy = new FloatCrypto(300.0f); //无敌状态消耗能量值
	FloatCrypto _minOilFreeEnergy = new FloatCrypto(600.0f); //可以节油的能量阈值

	FloatCrypto SpecialEnergyBoostBufferLength = new FloatCrypto(0.5f);

	public bool CanUseEnergyProtected()
	{
		return AccumulateEnergy >= minDestroyEnergy && !ForbidEnergyAdd;
	}
	
	/// <summary>
	/// 使用节能 避硬
	/// </summary>
	public void UseEnergyEnergyProtected()
	{
		if(energyProtectEffect != null)
		{
			AccumulateEnergy -= consumePowerValueCrashCar;
			
			MiniBoostBuffer buffer = BufferMgr.GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer;
			ComboChaCollision = true;
			GameDataStaticMgr.TriggerEnergyBuffer(Protocol.ConsumePowerEventID.ECPEID_PROTECT, consumePowerValueCrashCar);
			GameDataStaticMgr.RealComboCount++;
			buffer.PlayEffects(this, selfTransform.position, SpecialEnergyBoostBufferLength, false);
			BreakEnergyProtectEffect();
			GameDataStaticMgr.DestroyedCarNum++;
			Invoke("ShowEnergyDestroyEffect", 1f);
		}
	}
	
	public void DisableAndStopEnergyAccum()
	{
		if(!ssGameWorld.EnableComboEnergyMode)
			return;
		
		HideEnergyDestroyEffect();
		ShowEnergyBar(false);
	}

	public void EnableAndResumeEnergyAccum()
	{
		if(!ssGameWorld.EnableComboEnergyMode)
			return;

		ShowEnergyBar(true);
		UpdateEnergyBar();
		HideEnergyProtectBreakEffect();
	}
	
	GameObject energyProtectEffect;
	GameObject energyProtectEffectBreak; //使用后，突出一个碎裂的效果

	public void HideEnergyDestroyEffect()
	{
		if(energyProtectEffect != null)
		{
			energyProtectEffect.SetActiveRecursively(false);
		}
	}
	
	public void BreakEnergyProtectEffect()
	{
		HideEnergyDestroyEffect();
		
		if(energyProtectEffectBreak != null)
		{
			energyProtectEffectBreak.SetActiveRecursively(true);
			Invoke("HideEnergyProtectBreakEffect", 1f);
		}
	}
	
	void HideEnergyProtectBreakEffect()
	{
		if(energyProtectEffectBreak != null)
		{
			energyProtectEffectBreak.SetActiveRecursively(false);
		}
	}

	void ShowEnergyDestroyEffect()
	{
		if(!ssGameWorld.EnableComboEnergyMode || InBossBattle)
			return;

		if(energyProtectEffect != null)
		{
			energyProtectEffect.SetActiveRecursively(AccumulateEnergy >= minDestroyEnergy
				&& AccumulateEnergy < BossBattleHpRatio
				&& !(sGasConsumeRefCount > 0));
		}
	}
	
	public float AccumulateEnergy
	{
		get 
		{
			return _accumulateEnergy.Value;
		}
		set 
		{
			_accumulateEnergy.Value = value;
		}
	}

	public float minDestroyEnergy
	{
		get 
		{
			return _minDestroyEnergy.Value;
		}
		protected set 
		{
			_minDestroyEnergy.Value = value;
		}
	}

	public float consumePowerValueCrashCar
	{
		get 
		{
			return _protectedCostEnergy.Value;
		}
		protected set 
		{
			_protectedCostEnergy.Value = value;
		}
	}

	public float minOilFreeEnergy
	{
		get 
		{
			return _minOilFreeEnergy.Value;
		}
		protected set 
		{
			_minOilFreeEnergy.Value = value;
		}
	}
	
	static BoolCrypto energyFull = new BoolCrypto(false);

	public static bool EnergyFull
	{
		get
		{
			return energyFull.Value;
		}
		set
		{
			energyFull.Value = value;
			
			ssPlayerVehicle player = ssPlayerVehicle.Instance;
			if(player != null && player.energyBar != null)
			{
				player.energyBar.EnergyFull = value;
			}
		}
	}
	
	static BoolCrypto forbidEnergyAdd = new BoolCrypto(false);
	
	public static bool ForbidEnergyAdd 
	{
		get 
		{
			return forbidEnergyAdd.Value;
		}
		set 
		{
			forbidEnergyAdd.Value = value;
		}
	}	

	IntCrypto _racerID = new IntCrypto();
	
	public uint RacerID 
	{
		get 
		{
			return (uint)_racerID.Value;
		} 
		set 
		{
			_racerID.Value = (int)value;
		}
	}

	/// <summary>
	/// 编辑器内使用的赛车ID
	/// </summary>
	[SerializeField]
	private int editorRacerID;

	public int EditorRacerID
	{
		get
		{
			return editorRacerID;
		}
		set
		{
			editorRacerID = value;
		}
	}
	
	ssBufferMgr _bufferMgr;
	protected ssBufferMgr BufferMgr
	{
		get
		{
			if(_bufferMgr == null || _bufferMgr != ssBufferMgr.Instance)
			{
				_bufferMgr = ssBufferMgr.Instance;
			}
			return _bufferMgr;
		}
	}
	
	public static ssPlayerVehicle Instance 
	{
        get {
			if(ssGameWorld.Instance == null)
				return null;
			
			return ssGameWorld.Instance.PlayerVehicle;
		}
    }

	ssTrackManager trackMgr;
	public Transform CameraTarget
	{
		get
		{
			if(!mCameraTarget)
			{
				mCameraTarget = meshObjTransform.Find("CameraTarget");
			}
			return mCameraTarget;
		}
	}

	public bool EnableCha
	{
		get
		{
			return mEnabledCha.Value > 0;
		}
		set
		{
			if(value)
			{
				mEnabledCha.Value++;
			}
			else
			{
				mEnabledCha.Value--;
			}
			
			ssLogger.Log("EnableChaValue = " + mEnabledCha.Value);
			
			CutTesterRB.collider.enabled = mEnabledCha.Value > 0;
			CutTesterRB.gameObject.SetActiveRecursively(mEnabledCha.Value > 0);
		}
	}
	
	private IntCrypto mEnabledCha = new IntCrypto(1);//just for safe

	public float WinAccelCoef 
	{
		set {
			mWinAccelCoef.Value = value;
		}
	}

	public float StartAccelCoef = 0.15f; // during start game, the power is limited

	/// <summary>
	/// 是否开始消耗油量
	/// </summary>
	BoolCrypto _bBeginAccel = new BoolCrypto(false);
	
	public bool bBeginAccel
	{
		get {
			return _bBeginAccel.Value;
		}
		set
		{
			_bBeginAccel.Value = value;
			if(value)
			{
				if(ssGameWorld.NotifyStopConsumeGas != null)
				{
					ssGameWorld.NotifyStartConsumeGas();
				}
				if(ssGameWorld.NotifyStartFillOilBar != null)
				{
					ssGameWorld.NotifyStartFillOilBar(1f);
				}
				ShowEnergyBar(true);
			}
		}
	}

	/// <summary>
	/// 速度特效
	/// </summary>
	[System.Serializable()]
	public class SpeedEffect
	{
		public GameObject effectTemplate;
		
		public string[] effectSockets;
		private Transform[] effectScoketsTrans;
		
		public Transform[] robotEffectScoketsTrans;
		
		[System.NonSerialized]
		[HideInInspector]
		public GameObject[] effects;
		
		private bool lastVisibleStatus;
		
		public void Show(bool bShow)
		{
			if(effects == null || bShow == lastVisibleStatus)
				return;
			
			lastVisibleStatus = bShow;			
			
			int len = effects.Length;
			for(int i = 0; i < len; ++i)
			{
				effects[i].SetActiveRecursively(bShow);
			}
		}
		
		public void Init(Transform meshObjTrans)
		{
			if(effects != null)
				return;
				
			lastVisibleStatus = false;
			
			int len = effectSockets.Length;
			effects = new GameObject[len];
			effectScoketsTrans = new Transform[len];

			for(int i = 0; i < len; ++i)
			{
				effectScoketsTrans[i] = meshObjTrans.Find(effectSockets[i]);
				effects[i] = ssGameWorld.Clone (effectTemplate, effectScoketsTrans[i]);
				effects[i].SetActiveRecursively(false);
			}
		}
		
		public void SwitchSocket(bool isRobot)
		{			
			if(isRobot)
			{
				int len = robotEffectScoketsTrans.Length;
				for(int i = 0; i < len; ++i)
				{
					effects[i].transform.parent = robotEffectScoketsTrans[i];
					effects[i].transform.localPosition = Vector3.zero;
					effects[i].transform.localRotation = Quaternion.identity;
				}
			}	
			else
			{
				int len = effectSockets.Length;
				for(int i = 0; i < len; ++i)
				{
					effects[i].transform.parent = effectScoketsTrans[i];
					effects[i].transform.localPosition = Vector3.zero;
					effects[i].transform.localRotation = Quaternion.identity;
				}
			}
		}
	}
	
	public SpeedEffect speedEffect;

	void UpdateSpeedLine()
	{
		if (Velocity.z > minSpeedLineVelocity && !enabledSpeedLine)
		{
			speedLine.SetActiveRecursively(true);
			enabledSpeedLine = true;
		}
		else if(Velocity.z < minSpeedLineVelocity && enabledSpeedLine)
		{
			speedLine.SetActiveRecursively(false);
			enabledSpeedLine = false;
		}
	}
	
	
	bool _StartConsumeGasNormal
	{
		get
		{
			return bBeginAccel && GetRunMileage()>= 0f && GasConsumeSpeed > 0.0f;
		}
	}

	public bool StartConsumeGas
	{
		get
		{
			if(ssGame.bTutorial)
			{
				if(MenuComponent<MenuToturialStart>.HasInstance)
				{
					return MenuComponent<MenuToturialStart>.Instance.CanStartConsumeGas();
				}
				else
				{
					return false;
				}
			}
			else if(ssGameWorld.Instance.IsInStationMode)
			{
				//确保不是在除站点模式外其他条件达成的结束判断
				return ssGameWorld.Instance.StationModeMgr.HasGasConsumeEndCondition()
						&& _StartConsumeGasNormal;
			}
			else
			{
				return _StartConsumeGasNormal;
			}
		}
	}

	/// <summary>
	/// 被攻击的速度削减程度
	/// </summary>
	public float HitGasLoss = 1f;

	/// <summary>
	/// 是否以减速的方式（VS 减少一个油箱）予以反馈。
	/// <para>在经典模式中，只有该值为false时，HitGasLoss生效。其余情况下以HitVelocityLoss生效</para>
	/// </summary>
	public bool ReduceSpeedInsteadOfGas = true;

	/// <summary>
	/// 被攻击的速度削减比例
	/// <para>在经典模式中，只有ReduceSpeedInsteadOfGas为true时，HitVelocityLoss生效。其余情况下ReduceSpeedInsteadOfGas强制设为true</para>
	/// </summary>
	public float HitVelocityLoss = 0.5f;

	BoolCrypto enterFlyModeChangeCamera = new BoolCrypto(false);

	private void GasConsume()
	{
		if(!InBossBattle
			&& IsSelfVehicle
			&& !ssGameWorld.Instance.bInBossStartAnim
			&& !bInBossModeSuperStartJet
		)
		{
			if(StartConsumeGas)
			{
				GasLiter -= GasConsumeSpeed * Time.deltaTime;
			}
			else
			{
				GameDataStaticMgr.fTotalNormalZeroGasConsumeTime += Time.deltaTime * 1000;
			}
		}
		
		
		if(IsSelfVehicle
			&& !startingGhostRider.Value
			&& !startingFriendRelay.Value
		)
		{
			if(GasLiter < 0.0f || HasDieInBossBattle)
			{
				mGasStatus = false;
				GasLiter = 0.0f;
				StopVehicleSound(VehicleSoundType.noOilWarning);

				if(ssGameWorld.Instance.IsInStationMode)
				{
					return;
				}
				
				if(No2Mode || (bJumping && Velocity.z > 3f))
				{
					if(!InBossBattle)
					{
						GameDataStaticMgr.fTotalSpecialZeroGasConsumeTime += Time.deltaTime * 1000;
					}
				}
				
				if(HasGas == false)
				{
					if(!InBossBattle && MenuComponent<MenuInGame>.HasInstance)
					{
						bool bUseFreeOil = false;
						if(EnergyFull)
						{
							bUseFreeOil = true;
							MenuComponent<MenuInGame>.Instance.SendMessage("OnUseBreadBigEnergy");
						}
						else if(AccumulateEnergy >= minOilFreeEnergy)
						{
							bUseFreeOil = true;
							MenuComponent<MenuInGame>.Instance.SendMessage("OnUseOilFreeBuffer");
						}
						
						if(bUseFreeOil)
						{
							return;
						}
					}					
					
					
					if(GiftGas > 0)
					{
						GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_RACER_SKILL, 0.4f * player.MaxFuelTankCapacity);
					
						BufferMgr.ActiveBuffer(EBufferType.EBT_EMERGENT_GAS, this, selfTransform.position);
						if(MenuComponent<MenuInGame>.HasInstance)
						{
							MenuComponent<MenuInGame>.Instance.StartBigBoost(true);
						}
						GiftGas--;
					}
					else if(!InBossBattle && VehicleSkillBuffer.CanPerformSkill(EBufferType.EBT_BIGBOOST))
					{
						VehicleSkillBuffer.PerformSkill(EBufferType.EBT_BIGBOOST);
					}
					else if(gameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.ASK_GAS
							&& gameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.AFTER_ASK_GAS
							&& gameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.FRIEND_RELAY
							&& gameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.GHOST_RIDER
					)
					{
						if(ssRacer.Instance == null || !ssRacer.Instance.RefillGas())
						{
							gameWorld.TimelineAskGas();
						}
					}
				}
			}
			else
			{
				NoOilJumpCount = 0;
				mGasStatus = true;
				if(gameWorld.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_GAS)
				{
					gameWorld.TimePointCloseAskGas();
				}
			}
		}
	}
	
	public void AddGas(float Rate = 0.4f, bool clampOil = false)
	{	
		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_ADDOIL_EFFECT, selfTransform.position);
		GasLiter += MaxFuelTankCapacity * Rate;
		if(clampOil)
		{
			GasLiter = Mathf.Clamp(GasLiter, 0, MaxFuelTankCapacity);
		}
		mGasStatus = true;
		ssGameWorld.IsGameOver = false;
	}

	public float GetRunMileage()
	{
		return MaxMileage;
	}

	public float CurGasStationMileage
	{
		get;
		protected set;
	}

	/// <summary>
	/// 加油站里程差
	/// </summary>
	/// <param name="fCurMileage"> 假如大于零,也当做正数来看  在加油站区域里面 </param>
	public void SetCurGasStationMileage(float fCurMileage)
	{ 
		CurGasStationMileage = fCurMileage;
	}

	public void GasStationUP()
	{
		CurGasStationMileage = 0;
		mPassedGasStationCount++;
	}

	public int PassedGasStationCount
	{
		get
		{
			return mPassedGasStationCount;
		}
	}

	int sGasConsumeRefCount
	{
		get
		{
			return _sGasConsumeRefCount.Value;
		}
		set
		{
			_sGasConsumeRefCount.Value = value;
		}
	}
	IntCrypto _sGasConsumeRefCount = new IntCrypto(0);
	
	public void StopGasConsume()
	{
		if(sGasConsumeRefCount == 0 && GasConsumeSpeed > 0)
		{
			sStoredGasConsumeSpeed = GasConsumeSpeed;
			GasConsumeSpeed = 0;
			if(ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.FRIEND_RELAY
				&& ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.GHOST_RIDER
			)
			{
				ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.PLAY;
			}

			if(!ForbidEnergyAdd)
			{
				DisableAndStopEnergyAccum();
			}
			
			if(ssGameWorld.NotifyStopConsumeGas != null)
			{
				ssGameWorld.NotifyStopConsumeGas();
			}
		}
		sGasConsumeRefCount++;
	}
	
	public void ResumeGasConsume()
	{
		if(sGasConsumeRefCount > 0)
		{
			sGasConsumeRefCount--;
			if(sGasConsumeRefCount == 0)
			{
				GasConsumeSpeed = sStoredGasConsumeSpeed;
				
				//部分环节暂停能量累计，但不是所有环节，例如油车大喇叭（InBossBattle）,暂停统一在EnterBossBattleMode实现
				if(!InBossBattle)
				{
					EnableAndResumeEnergyAccum();
				}

				if(ssGameWorld.NotifyStopConsumeGas != null)
				{
					ssGameWorld.NotifyStartConsumeGas();
				}
			}
		}
	}
	
	/// <summary>
	/// 吃到NO2加速
	/// </summary>
	public IntCrypto CarryNo2Num = new IntCrypto(0);

	IEnumerator _DrivenByRacer(uint racerID, float delay) {
		if(delay > 0.001f)
			yield return new WaitForSeconds(delay);
		
		if(PossessData.bPossessNPC)
			BufferMgr.StopAll();

		ulong bufferArray = 0;
		if(ssPlayerInfo.Instance.StartGameDataParam != null)
			bufferArray = ssPlayerInfo.Instance.StartGameDataParam.ullBufferFlag;
		
		//有以下buffer在模拟器里面会发生崩溃。
		#if !UNITY_EDITOR
		for(EBufferType type = EBufferType.EBT_WINDACCEL; type < (EBufferType)48; type++)
		{
			if(ssUtil.HasBuffer(bufferArray, type))
			{
				BufferMgr.ActiveBuffer(type, false);
			}
		}
		#endif
	}

	public void DrivenByRacer(uint racerID, float delay = 0.5f)
	{
		ssGame.Instance.StartCoroutine(_DrivenByRacer(racerID, delay));
	}
	
	static FloatCrypto _PossessStartTime = new FloatCrypto(0.0f);

	static float PossessStartTime
	{
		get
		{
			return _PossessStartTime.Value;
		}
		set
		{
			_PossessStartTime.Value = value;
		}
	}

	bool mBWindAccelStatus = false;
	public bool WinAccelStatus
	{
		get
		{
			return mBWindAccelStatus;
		}
	}

	public int NPCIndex
	{
		get
		{
			if(mBWindAccelStatus) //原来的策划要求框加速过程中也保存同样的索引，就不需要这个判断了
				return mWindAccelNPCIndex;
			
			return -1;
		}
	}

	private float AdditionalAccel = 0.0f;

	public virtual bool TryToPossess(ssNPCVehicle targetVehicle)
	{
		if(!PossessData.bPossessNPC && targetVehicle.CanBePossessed() &&
		   //圈内没有碰到NPC车前处于飞行状态的话则返回不做劫持处理
		   !InAwardLevelStatus && !FlyStatus && !InBossBattle
		 && ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.FRIEND_RELAY
		 && ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.GHOST_RIDER
		)
		{
			OnLanded();
			BufferMgr.StopAll();
			ClearNo2Mode();
			BufferMgr.SetBufferParam(EBufferType.EBT_GHOST, new object[] { true });
			BufferMgr.GetBufferItem(EBufferType.EBT_GHOST).StopEffects();

            StopGasConsume();

			ssPlayerVehicle targetPlayer = targetVehicle.PossessData.PlayerVehicle;
			targetPlayer.selfTransform.position = targetVehicle.selfTransform.position;
			targetPlayer.selfTransform.eulerAngles = targetVehicle.selfTransform.eulerAngles;
			targetPlayer.Velocity.z = Velocity.z;
            targetPlayer.GasConsumeSpeed = 0f;      //进入新卡车时，由于石油消耗停止至开始劫持时间间隔，会有一瞬间判断没有石油为死亡状态，这里停下石油消耗
			targetPlayer.CurGasStationMileage = CurGasStationMileage;
			targetPlayer.AwardMileage = AwardMileage;
			targetPlayer.BossMileage = BossMileage;
			targetPlayer.TotalMileage = TotalMileage;
			targetPlayer.MaxMileage = MaxMileage;
			targetPlayer.sGasConsumeRefCount = sGasConsumeRefCount;
			targetPlayer.sStoredGasConsumeSpeed = sStoredGasConsumeSpeed;

			targetPlayer.PossessData.bPossessNPC = true;
			float fPossessTime = PossessData.MaxPossessTime * targetVehicle.PossessData.AntiPossess;
			targetPlayer.PossessData.MaxPossessPower = fPossessTime;
			targetPlayer.PossessData.PossessPower = fPossessTime;
			targetPlayer.PossessData.AntiPossess = targetVehicle.PossessData.AntiPossess;

			targetPlayer.PossessData.Self = this;
			targetPlayer.PossessData.Self.CheckLand = null;
			targetPlayer.bJumpBtnDown = false;
			
			if(targetPlayer.CapturePoint != null)
			{
				ReachCapturePoint = false;
				targetPlayer.OldCorps = FakeVehicle;
				FakeVehicle.transform.position = selfTransform.position;
				FakeVehicle.transform.eulerAngles = selfTransform.eulerAngles;
				FakeVehicle.transform.parent = targetPlayer.CapturePoint;
				targetPlayer.OldCorps.SetActiveRecursively(true);
				targetPlayer.ResetCorps(FakeVehicle.transform);
			}
			
			gameWorld.SetPlayerVehicle(targetPlayer, targetVehicle.PossessData.SpeedFactor, true);
			
			targetPlayer.speedEffect.Show(false);
			targetPlayer.mGasStatus = true; //进入新卡车时，即使没有石油，也要先把mGasStatus调置true，防止判断没有石油为死亡状态
			targetPlayer.PossessData.PlayEffect();

			//拷贝BUFFER
			foreach(EBufferType buffer in targetVehicle.PossessData.Buffers)
			{
				ssBufferMgr.Instance.ActiveBuffer(buffer, true, false);
			}
			targetVehicle.OnPossessed();
			
			PossessStartTime = Time.time;
			
			ssNPCVehicleManager.CurRiderCarCount++;
			GameDataStaticMgr.IncHijackTruckNum();
			GameDataStaticMgr.DestroyedCarNumInCurTruck = 0;
			
			//占领音效
			ssAudioManager.Instance.playVoice(VoiceType.EVT_POSESS, Vector3.zero);
			ssAudioManager.Instance.playEffect(SoundEffectType.ESET_MORPH, Vector3.zero);
			//播放清理道路盾
			targetPlayer.ClearNearNpcCar();
			
			return true;
		}

		return false;
	}

	protected virtual void PrepareFakeVehicle()
	{
		if(FakeVehicle || !PossessData.Native)
			return;
		//创建车壳
		FakeVehicle = UnityEngine.Object.Instantiate(MeshWithAnimObject) as GameObject;
		GameObject fs = UnityEngine.Object.Instantiate(FakeShadow) as GameObject;
        fs.transform.parent = FakeVehicle.transform;
        fs.transform.localPosition = ssUtil.ZeroVect;
        fs.transform.localEulerAngles = ssUtil.ZeroVect;
		fs.GetComponent<ssVehicleFakeShadow>().enabled = false; //停止影子效果
		AddAlarmLamp(FakeVehicle.transform);

		FakeVehicle.SetActiveRecursively(false);

		//工具栏相关内容初始化
		sGasConsumeRefCount = 0;
		sStoredGasConsumeSpeed = 0f;
	}
	
	private void ResetCorps(Transform trans)
	{
		int len = trans.childCount;
		for(int i = 0; i < len; ++i)
		{
			Transform child = trans.GetChild(i);
			if(child.name.Contains("JetSocket"))
			{
				child.gameObject.SetActiveRecursively(false);
			}
			else if(child.name.Contains("AntiCollider"))
			{
				child.gameObject.SetActiveRecursively(false);
			}
			else if(child.name.Contains("GunSocket"))
			{
				child.gameObject.SetActiveRecursively(false);
			}
			else if(child.name.Contains("LightGlowSocket"))
			{
				child.gameObject.SetActiveRecursively(false);
			}
			else if(child.name.Contains("BigBoost"))
			{
				child.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public virtual void StopPossess(bool ForceStop = false)
	{
		if(OldCorps)
		{
			OldCorps.SetActiveRecursively(false);
			OldCorps = null;
			ReachCapturePoint = false;
		}
		
		bool bNotInNO2Mode = !No2Mode;
		
		bool bCanStopPossessByLand = bNotInNO2Mode && (!bJumping) && (!player.FlyStatus) && ControlMode == EPlayerVehicleControlMode.PVCM_Normal;
		
		if(PossessData.bPossessNPC)
		{
			if(bCanStopPossessByLand || ForceStop)
			{
				float passTime = (Time.time - PossessStartTime) * 1000; //秒转化为毫秒
				if(GameDataStaticMgr.Instance != null)
				{
					GameDataStaticMgr.Instance.wAccHijackTruckTime += passTime;
					
					if(GameDataStaticMgr.Instance.wMaxHijackTruckTime < passTime)
					{
						GameDataStaticMgr.Instance.wMaxHijackTruckTime = (ushort)passTime;
					}
				}
				selfTransform.localScale = ssUtil.OneVect; //恢复比例。
				CheckLand = null;
				UseDelegateTrackLeft = false;
				UseDelegateTrackRight = false;
				PossessData.DelayRecycleEffect();
				BufferMgr.StopAll();

				mEnableCollision = 1;
				ClearNo2Mode();
				BeProtectedState = false;

				PossessData.Self.sGasConsumeRefCount = sGasConsumeRefCount;
				PossessData.Self.sStoredGasConsumeSpeed = sStoredGasConsumeSpeed;
				PossessData.Self.selfTransform.position = selfTransform.position;
				PossessData.Self.selfTransform.eulerAngles = selfTransform.eulerAngles;
				PossessData.Self.Velocity.z = Velocity.z;
				PossessData.Self.CurGasStationMileage = CurGasStationMileage;
				PossessData.Self.AwardMileage = AwardMileage;
				PossessData.Self.BossMileage = BossMileage;
				PossessData.Self.TotalMileage = TotalMileage;
				PossessData.Self.MaxMileage = MaxMileage;
				PossessData.Self.GiftGas = GiftGas;

				
				PossessData.Self.speedEffect.Show(false);
				gameWorld.SetPlayerVehicle(PossessData.Self, -1.0f, true);
				
				PossessData.Self.ResumeGasConsume();

				//停止劫持时需要关闭涡轮增压
				BufferMgr.ActiveBuffer(EBufferType.EBT_TURBO, false, false);
				
				//油车不劫持时，在减少石油消耗状态下，停止能量累计
				if(PossessData.Self.sGasConsumeRefCount > 0)
				{
					PossessData.Self.DisableAndStopEnergyAccum();
				}
				
				if(UIBufferAdded.IsGhost)
				{
					BufferMgr.SetBufferParam(EBufferType.EBT_GHOST, new object[] { true });
					BufferMgr.GetBufferItem(EBufferType.EBT_GHOST).StopEffects();
				}

				selfTransform.position = ssUtil.ZeroVect;
				//播放清理道路盾
				PossessData.Self.ClearNearNpcCar();
				GameDataStaticMgr.DestroyedCarNumInCurTruck = 0;
			}
		}
	}
	
	bool ReachCapturePoint = false;
	
	protected virtual void UpdatePossessState()
	{
		if(PossessData.bPossessNPC)
		{
			PossessData.PossessPower -= PossessData.AntiPossess * Time.deltaTime;
			if(PossessData.PossessPower < 0.00001f)
			{
				StopPossess(false);
				return;
			}
			
			//切换新车模型
			if(OldCorps && !ReachCapturePoint)
			{
				Vector3 corpsPos = Vector3.MoveTowards(OldCorps.transform.localPosition, ssUtil.ZeroVect, 15f * Time.deltaTime);
				Vector3 corpsAngle = Vector3.MoveTowards(OldCorps.transform.localEulerAngles, ssUtil.ZeroVect, 15f * Time.deltaTime);
				if(Vector3.SqrMagnitude(corpsPos) < /*0.2f * 0.2f */0.04f)
				{
					ReachCapturePoint = true;
					OldCorps.transform.localPosition = ssUtil.ZeroVect;
					OldCorps.transform.localEulerAngles = ssUtil.ZeroVect;
				}
				else
				{
					OldCorps.transform.localPosition = corpsPos;
					OldCorps.transform.localEulerAngles = corpsAngle;
				}
			}
		}
		
		if(mCameraShakeTime > 0f)
		{
			mCameraShakeTime -= Time.deltaTime;
			if(mCameraShakeTime < 0f)
			{
				if(No2Mode)
				{
					gameWorld.PlayCamShake(true, "Boost_Shake");
				}
				else
				{
					gameWorld.PlayCamShake(false, "Boost_Shake");
				}
			}
		}
	}

	public override void Jump()
	{
		if(!startingGhostRider.Value)
		{
			base.Jump();
			bCanAddJumpCount = true;
		}
	}
	
	float mCameraShakeTime = 0;

	private void OnApplicationPause(bool pause)
	{
		bLeftBtnPressed = bRightBtnPressed = false;
	}
	
	/// <summary>
	/// 完美闪避，闪避火箭炮子弹的完美闪避次数检测类
	/// </summary>
	PerfectDodgeChecker mDodgeChecker;
	public PerfectDodgeChecker DodgeChecker
	{
		get
		{
			if(mDodgeChecker == null)
			{
				mDodgeChecker = new PerfectDodgeChecker();
			}
			return mDodgeChecker;
		}
	}
	
	WeaponSystem mWeaponSystem;
	
	public virtual void AttackBoss()
	{
		if(ssBossManager.Instance.CurrentBoss == null)
			return;
		
		if(mWeaponSystem == null)
		{
			mWeaponSystem = gameObject.AddComponent<WeaponSystem>();
		}
		
		mWeaponSystem.AttackTarget(ssBossManager.Instance.CurrentBoss.GetGameObject().transform, 0);
		
		if(!HGetMissileFinished && ssHelpManager.HelpRootCom != null)
		{
			HGetMissileFinished = ssHelpManager.HelpRootCom.HelpPause("GetMissile", null);
		}
	}
	
	public void ExplodedByBoomTarget(BoomTarget boomTarget)
	{
		mCameraShakeTime = gameWorld.PlayCamExplosionShakeOnce();
		
		if(No2Mode)
		{
		}
		else if(BeProtectedState)
		{
			BufferMgr.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
		}
		else if(PossessData.bPossessNPC)
		{
			StopPossess(false);
		}
		else
		{
			BufferMgr.DeActiveBuffer(EBufferType.EBT_TURBO); // 武器打击时需要将涡轮增压消除
			if(ReduceSpeedInsteadOfGas)
			{
				SetVelocity(GetVelocity() * HitVelocityLoss);
			}
			else
			{
				Gas -= HitGasLoss;
			}
			DodgeChecker.SetPerfectDodgeFailed(boomTarget.BoomRound);
			
			float ratio = Mathf.Min(1f, Mathf.Abs(Velocity.z / 350));
			ratio = Mathf.Pow(ratio, 0.3f);
			PlayAnimation("PlayerCar_CollsionShake", ratio);
		}
	}

	static public bool InAwardLevelStatus
	{
		get
		{
			return _InAwardLevelStatus.Value;
		}
		set
		{
			_InAwardLevelStatus.Value = value;
		}
	}
	static BoolCrypto _InAwardLevelStatus = new BoolCrypto(false);
	
	GameObject _enterEffect;
	GameObject _leaveEffect;

	public void SetEnterAwardMask(GameObject enterEffect, float enterTime, Vector3 enterEffectPos, GameObject leaveEffect, float leaveTime, Vector3 leaveEffectPos)
	{
        _enterEffect = enterEffect;
        _leaveEffect = leaveEffect;
        this.leaveTime = leaveTime;
        this.leaveEffectPos = leaveEffectPos;

		 gameWorld.SmoothToCameraB();

		if(_enterEffect)
		{
			_enterEffect.transform.parent = gameWorld.CurCamera.transform;
			_enterEffect.transform.localPosition = enterEffectPos;
			_enterEffect.transform.localEulerAngles = ssUtil.ZeroVect;
			_enterEffect.SetActiveRecursively(true);
		}

		enterLeaveEffect = _enterEffect;
		if(MenuComponent<MenuInGame>.HasInstance)
		{
			MenuComponent<MenuInGame>.Instance.ShowEnterAwardLevelAnim();
			MenuComponent<MenuInGame>.Instance.ActiveWhiteCover(0.2f, 0.3f, 0.3f, 0.3f);
			CoroutineManager.Invoke(MenuComponent<MenuInGame>.Instance, "HideEnterAwardLevelAnim", 2f);
		}

		StopGasConsume();

		InAwardLevelStatus = true;
		Jump();
		CoroutineManager.Invoke(this, "EndEnterAwardLevelStatus", enterTime + 1f);
		
		//声音
		ssAudioManager.PlayBGM(BGStatus.BGS_GAME_AWARD_LEVEL, true);
		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_ENTER_AWARD_LEVEL, Vector3.zero);
		
		if(lastEnterAwardLevelMileage > 0)
		{
			float mileage = TotalMileage - lastEnterAwardLevelMileage;
			if(GameDataStaticMgr.iSecSR_MinRange > mileage)
			{
				GameDataStaticMgr.iSecSR_MinRange = (int)mileage;
			}
		}
		
		BeforeEnterAwardLevelScore = GameDataStaticMgr.Score;
		if(lastAwardLevelDissapearTime > 0)
		{	
			int surivalTime = (int)(UnityEngine.Time.time - lastAwardLevelDissapearTime) * maxAccumulateEnergy;
			if(GameDataStaticMgr.iSecSR_MinTime > surivalTime)
			{
				GameDataStaticMgr.iSecSR_MinTime = surivalTime;
			}
		}
		

		//保存本次圈的里程 为了计算下一个圈的生存距离
		lastEnterAwardLevelMileage = TotalMileage;
		lastAwardMileage = AwardMileage;
	}
	
	public void EnterAwardLevel(Vector3 pos)
	{
		Position = pos;
		
		enterSpeed = Velocity.z;
	}
	
	protected void EndEnterAwardLevelStatus()
	{	
		Velocity.z = enterSpeed;
		ClosenterLeaveEffect(true);
	}
	
	int BeforeEnterAwardLevelScore = 0;
	float lastAwardMileage = 0.0f;
	float lastLeaveTime = 0;
	float lastEnterAwardLevelMileage = -1f;
	protected void ClosenterLeaveEffect(bool bEnter)
	{
		if(enterLeaveEffect)
		{
			enterLeaveEffect.transform.parent = null;
			enterLeaveEffect.SetActiveRecursively(false);
		}

		if(!bEnter)
		{
			ResumeGasConsume();
			int mileage = (int)(AwardMileage - lastAwardMileage);
			if(GameDataStaticMgr.iSecSR_MaxRange < mileage)
			{
				GameDataStaticMgr.iSecSR_MaxRange = mileage;
			}
			lastAwardLevelDissapearTime = UnityEngine.Time.time;
		}	
	}
	float lastAwardLevelDissapearTime = -1;
	int lastAwardLevelScore = -1;

	public void LeaveAwardLevel()
	{
        if(UnityEngine.Time.time - lastLeaveTime < 5f)
			return;
		
        lastLeaveTime = UnityEngine.Time.time;
		GameDataStaticMgr.IncAwardLevelTimes();
		gameWorld.SmoothBackToPreviouCamera(-1f, leaveTime + 1f);
		
		if(_leaveEffect)
		{
			_leaveEffect.transform.parent = gameWorld.CurCamera.transform;
			_leaveEffect.transform.localPosition = leaveEffectPos;
			_leaveEffect.transform.localEulerAngles = ssUtil.ZeroVect;
			_leaveEffect.SetActiveRecursively(true);			
		}
		int score = GameDataStaticMgr.Score - BeforeEnterAwardLevelScore;
		if(GameDataStaticMgr.iSecSR_Score < score)
		{
			GameDataStaticMgr.iSecSR_Score = score;
		}
		lastAwardLevelScore = score;
		
		enterLeaveEffect = _leaveEffect;
		
		BigBoostBuffer buffer = BufferMgr.GetBufferItem(EBufferType.EBT_BIGBOOST) as BigBoostBuffer;
		BufferMgr.ActiveBuffer(EBufferType.EBT_BIGBOOST, true, false);
		buffer.ReduceBufferLife(2.5f);

		CoroutineManager.Invoke(this, "ClosenterLeaveEffect", leaveTime, false);
		CoroutineManager.Invoke(this, "ResumeGameMode", 0.5f);

		//声音
		ssGameWorld.Instance.PlayBackGroundMusic();
		ssAudioManager.Instance.playEffect(SoundEffectType.ESET_LEAVE_AWARD_LEVEL, Vector3.zero);
		
		//明确告知TrackManager离开了奖励模式, 进入这里时还在奖励模式里
		ssTrackManager.Instance.RealLeaveAwardStatus();
		
		MenuComponent<MenuInGame>.Instance.ActiveWhiteCover(0.4f, 0.3f, leaveTime - 2.8f, 1.3f);
	}
	
	protected void ResumeGameMode()
	{
		InAwardLevelStatus = false;
		ssTrackManager.Instance.awardLevelSetting.BInAwardLevelStatus = false;
	}
	
	static public bool InRockFallMode
	{
		get
		{
			return _InRockFallMode.Value;
		}
		set
		{
			_InRockFallMode.Value = value;
		}
	}
	static BoolCrypto _InRockFallMode = new BoolCrypto(false);

	static public bool InNormalBossMode
	{
		get
		{
			return _InNormalBossMode.Value;
		}
		set
		{
			_InNormalBossMode.Value = value;
		}
	}
	static BoolCrypto _InNormalBossMode = new BoolCrypto(false);
	
	public bool InConcentrateFireMode
    {
        set
        {
            if (value)
            {
				ControlMode = EPlayerVehicleControlMode.PVCM_ConcentrateFire;
				cachedGenericEventHandler = UICamera.genericEventHandler;
                UICamera.genericEventHandler = this.CachedGameObject;
            }
            else
            {
				ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
				UICamera.genericEventHandler = cachedGenericEventHandler;
				cachedGenericEventHandler = null;
				ResetSubTrack();
			}
        }
		get
		{
			return ControlMode == EPlayerVehicleControlMode.PVCM_ConcentrateFire;
		}
    }

	GameObject cachedGenericEventHandler = null;
	enum DragDirection
	{
		E_None,
		E_Left,
		E_Right,
	}
	
	DragDirection dragDirection = DragDirection.E_None;
	private void OnDrag(Vector2 delta)
	{
		ssLogger.LogWarning("delta.x = " + delta.x);
		switch(ControlMode)
		{
		case EPlayerVehicleControlMode.PVCM_ConcentrateFire:
			float tc_distance = Screen.width > 0 ? DragFactor / Screen.width : 0f;
            if (delta.x >= tc_distance)
                dragDirection = DragDirection.E_Right;
            else if (delta.x <= -tc_distance)
                dragDirection = DragDirection.E_Left;
            else
                dragDirection = DragDirection.E_None;
			break;
		}
	}

	public void UpdateWinAccelStatus(ssNPCVehicle npc, int npcIndex, bool bTestStopWinAccel = false)
	{			
		if(!bTestStopWinAccel && RestCollisionStayTime > 0f)
		{
			return;
		}		
		
		Vector3 PlayerPos = Position;
		Vector3 NpcPos = npc.Position;
		int PlayerChannel = Channel;
		int NpcChannel = npc.Channel;
		float Dist_Z = NpcPos.z - PlayerPos.z;
		float Dist_Y = NpcPos.y - PlayerPos.y;

		if(bTestStopWinAccel || !HasGas || ssGameWorld.Instance.EndByStationCondition)
		{		
			if(PlayerChannel == NpcChannel && mBWindAccelStatus)
			{
				mBWindAccelStatus = false;
				mWindAccelNPCIndex = -1;
				BufferMgr.DeActiveBuffer(EBufferType.EBT_WINDACCEL);
			}			
			return;
		}
			
		if(PlayerChannel == NpcChannel && Dist_Z < PlayerWindAccelerationDistance 
			&& Dist_Z > 0 && Mathf.Abs(Dist_Y) < 1.0f)
		{
			mBWindAccelStatus = true;
			mWindAccelNPCIndex = npcIndex;
			BufferMgr.ActiveBuffer(EBufferType.EBT_WINDACCEL, this, npc.selfTransform.position);				
		}
		else if(mBWindAccelStatus)
		{
			mBWindAccelStatus = false;
			mWindAccelNPCIndex = -1;
			BufferMgr.DeActiveBuffer(EBufferType.EBT_WINDACCEL);			
		}
	}

	public override void Reset (Transform resetTransform = null)
	{
		base.Reset (resetTransform);
	}

	public void ClearAllEffect()
	{
		BufferMgr.StopAll();
		ClearNo2Mode();
	}

	BoolCrypto _bInBossModeSuperStartJet = new BoolCrypto(false);
	public bool bInBossModeSuperStartJet
	{
		get
		{
			return _bInBossModeSuperStartJet.Value;
		}
		set
		{
			_bInBossModeSuperStartJet.Value = value;
		}
	}
	
	public bool InSkipGastionAnim
	{
		get
		{
			return IsInSkipGastionAnim;
		}
	}
	
	BoolCrypto canPauseInSkipGasAnim = new BoolCrypto(false);
	
	public bool CanPauseInSkipGasAnim 
	{
		get 
		{
			return canPauseInSkipGasAnim.Value;
		}
	}
	
	public void EnterSkipGastionAnimSpeed()
	{
		if(!IsInSkipGastionAnim)
		{
			MaxSpeed *= 2f;

			IsInSkipGastionAnim = true;
			
			if(CachedGO.active)
			{
				StartCoroutine(SetCanPauseInSkipGasAnim());
			}
		}
	}
	
	IEnumerator SetCanPauseInSkipGasAnim()
	{
		yield return new WaitForSeconds(1.5f);
		canPauseInSkipGasAnim.Value = true;
	}
	
	public void ExitSkipGastionAnimSpeed()
	{
		if(IsInSkipGastionAnim)
		{			
			ResetToNormalMaxSpeed();
			IsInSkipGastionAnim = false;
			canPauseInSkipGasAnim.Value = false;
		}
	}

	public void SetInBossModeSuperStartJet(bool bInStartJet)
	{

		if(!realStartGame || !ssGameWorld.Instance.BufferMgr.FinishPrePlayAllBuffers)
			return;

		if(bInStartJet)
		{
			MaxSpeed *= 5f;

			StopGasConsume();
		}
		else 
		{
			ResetToNormalMaxSpeed();
			ResumeGasConsume();
		}
		 

		bInBossModeSuperStartJet = bInStartJet;
	}
	
	FloatCrypto NormalMaxSpeed = new FloatCrypto(0);
	
	public void ResetToNormalMaxSpeed()
	{
		//恢复正常的最大速度
		MaxSpeed = NormalMaxSpeed.Value;
	}

	
	#region neworder
	public int BossBattleSpeed = 75; // 75m/s = 270km/h
	
    //******************* Boss Battle *******************//
	
	BoolCrypto m_InBossBattle = new BoolCrypto(false);
	public bool InBossBattle
	{
		get
		{
			return m_InBossBattle.Value;
		}
		protected set
		{
			m_InBossBattle.Value = value;
		}
	}
	
	BoolCrypto bossBattleexploded = new BoolCrypto(false);
	
	public System.Collections.IEnumerator TryEnterBossBattle(bool _playerDeadCheck = true, float _delay = 3.0f)
	{
        if(_delay > 0.0f)
			yield return new WaitForSeconds(_delay);
		
		EnterBossBattle(_playerDeadCheck);
	}
	public void EnterBossBattle(bool _playerDeadCheck = true)
	{
		DisableAndStopEnergyAccum();
		
		// start dfmode
		if(_playerDeadCheck && GasLiter <= 0.0f)
		{
			GasLiter = 1.0f / (MaxFuelTankCapacity * BossBattleHpRatio);
		}

		EquipWeapon();
		InBossBattle = true;
		if(!bInBossModeSuperStartJet)
		{
            if(!IsGhostRider)
            {
                Velocity.z = BossBattleSpeed;
                Velocity.LockZ(true);
            }
            else
            {
                AdditionalAccel = GhostRiderAcceleration;
                MaxSpeed = GhostRiderMaxSpeed;
            }
				
		}

		if(bossBattleReviveShield)
			bossBattleReviveShield.SetActiveRecursively(IsFriendVehicle);
		
		BufferMgr.StopComboCoolDown();
		if (ssRacer.Instance != null)
			ssRacer.Instance.SetHasteFlyEnableState(false);
	}
	
	public void ExitBossBattle()
	{
		UnequipWeapon();
		Velocity.LockZ(false);
		InBossBattle = false;
		ssGame.Instance.StartCoroutine(ReviveInvincibleFinish(0));
		EnableAndResumeEnergyAccum();
		if(ssRacer.Instance != null)
			ssRacer.Instance.SetHasteFlyEnableState(true);
	}
	
	public void AddGasAfterDefeatBoss()
	{
		int old = (int)(Gas * BossBattleHpRatio);
		Protocol.StartGameData startData = ssPlayerInfo.Instance.StartGameDataParam;
		float num = 0;
		if(startData != null && startData.bHasDFModeInfo != 0)
		{
			num = startData.stDFModeInfo.dwDefeatBossHPRecoveryRatio * 0.01f;
		}			
		AddGas(num, true);
		int now = (int)(Gas * BossBattleHpRatio);
		
		if(GameDataStaticMgr.Instance!=null)
		{
			var gas = now - old;
			GameDataStaticMgr.Instance.stBossBaseStatistics.wWonRefuelGas = (ushort)gas;
			GameDataStaticMgr.AddGasEvent(
				Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_DEFEAT_BOSS, gas / BossBattleHpRatio);
		}
	}

	public override float ApplyDamage(float _damage, GameObject _killer, DamageType _bType)
	{
		if(IsGhostRider && !HasDieInBossBattle)
		{
			StopGhostRider();
			return 0.0f;
		}
        else if(bInBossModeSuperStartJet || isReviveInvincible.Value 
			|| ssGameWorld.Instance.EndByStationCondition)
			return 0.0f;
		
		var largerTrans = ssGameWorld.Instance.BufferMgr.GetBufferItem(EBufferType.EBT_LARGER_TRANS)
		as LargerTransBuffer;

		if(!InBossBattle)
		{
			if(CanDefendNegativeAttack() || PossessData.bPossessNPC)
			{
				if(No2Mode || bHasShield || !EnableCollision || GhostMode || PossessData.bPossessNPC)
				{
				}
				else if(BeProtectedState)
				{
					gameWorld.BufferMgr.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
				}
				else if(CanUseEnergyProtected())
				{
					UseEnergyEnergyProtected();
				}
				
				return 0.0f;
			}
		}
		
		var OilFreeBuffer = ssGameWorld.Instance.BufferMgr.GetBufferItem(EBufferType.EBT_OILFREE) as OilFreeBuffer;
		if(OilFreeBuffer.Active)
		{
			ssGameWorld.Instance.BufferMgr.DeActiveBuffer(EBufferType.EBT_OILFREE);
		} 
		
		if(!IsFriendVehicle && Gas > 0)
		{
			switch (_bType) {
			case DamageType.BULLET_MISSLE:
				gameWorld.PlayCameraAnim("Missile_Shake");
				if(!IsPlayingAnimation("PlayerCar_MissleHitShake"))
					PlayAnimation("PlayerCar_MissleHitShake");
				break;

			case DamageType.BULLET_LASER:
				if(!IsPlayingAnimation("PlayerCar_LaserHitShake"))
					PlayAnimation("PlayerCar_LaserHitShake");
				break;

			case DamageType.MECHA_MISSLE_TRUCK:
				gameWorld.PlayCameraAnim("HeliCrash_Shake", 0.5f);
				break;
				
			case DamageType.MECHA_ENEMY:
				gameWorld.PlayCamExplosionShakeOnce();
				if(!IsPlayingAnimation("PlayerCar_CollsionShake"))
					PlayAnimation("PlayerCar_CollsionShake");
				break;

			default:
				break;
			}
			
			Gas -= _damage * BossBattleHpRatioInOne;

			//处理到末尾的伤害溢出问题
			if(ssGameWorld.Instance && ssGameWorld.Instance.IsInStationShootingMode 
				&& Gas < MaxFuelTankCapacity*0.01f)
			{
				_damage += Gas;
				Gas = 0;
			}

			if(MenuComponent<MenuInGame>.HasInstance)
			{
				MenuComponent<MenuInGame>.Instance.ApplyDamageReduceHP(Gas);
				MenuComponent<MenuInGame>.Instance.ShowPlayerHitedEffect(true);
			}
			
			GasConsume();
			if(Gas <= 0 && InBossBattle)
			{
				HasDieInBossBattle = true;
			}
			var isBreakUp = base.ApplyDamage(_damage, _killer, _bType);

			if(_damage > 0)
			{
				if(_killer)
				{
					var enemyBullet = _killer.GetComponent<DamageBase>();
					if(enemyBullet && enemyBullet.Owner)
					{
						if(_bType == DamageType.BULLET_LASER)
							GameDataStaticMgr.HitedByLaserTime += Time.deltaTime;
						else if(_bType == DamageType.BULLET_MISSLE)
							GameDataStaticMgr.HitedByMissileNum++;
							
						dfEnemyMecha enemyMecha = enemyBullet.Owner.GetComponent<dfEnemyMecha>();
						if(enemyMecha.eMechaType == dfEnemyMecha.EnemyMechaType.Boss && enemyBullet.GetBulletBase && enemyBullet.GetBulletBase.launcher)
						{
							uint times = enemyBullet.Continuous ? (uint)(Time.deltaTime * BossBattleHpRatio) : 1;
							GameDataStaticMgr.FillBossDamageData(enemyBullet.GetBulletBase.launcher.dwWeaponID,
								times, (uint)_damage);
							if(_bType == DamageType.BULLET_MINIGUN)
								GameDataStaticMgr.HitedByBossBullet++;
						}
						else if (enemyMecha.eMechaType == dfEnemyMecha.EnemyMechaType.NORMAL)
						{
							EnemyMechaDamageStatistics(enemyMecha, _damage);
							if (_bType == DamageType.BULLET_MINIGUN)
								GameDataStaticMgr.HitedByMobBullet++;
						}
					}
					
					dfEnemyMecha mecha = _killer.GetComponent<dfEnemyMecha>();
					EnemyMechaDamageStatistics(mecha, _damage);
					
				}
				
				//单次伤害最大值
				GameDataStaticMgr.fPlayerHpLossMax = Mathf.Max(GameDataStaticMgr.fPlayerHpLossMax, _damage);
				
				//单场单次最低损失（所有玩家受到攻击未死亡的最少值）
				if(GameDataStaticMgr.fPlayerHpLossMin <= 0)
				{
					GameDataStaticMgr.fPlayerHpLossMin = _damage;
				}
				else
				{
					GameDataStaticMgr.fPlayerHpLossMin = Mathf.Min(GameDataStaticMgr.fPlayerHpLossMin, _damage);
				}
				
				//激光伤害被进行了五次应用，该数据不准
				if(_bType != DamageType.BULLET_LASER)
					GameDataStaticMgr.PlayerHitedNum++;

				if(!hasTakeDamage.Value)
				{
					hasTakeDamage.Value = true;
					GameDataStaticMgr.IntactTime = (float)GameDataStaticMgr.TotalGameTime;
				}
			}
			else
			{
				ssLogger.LogError("某次伤害值小于0");
			}
			
			return _damage;
		}
		
		return 0.0f;
	}
	
	public bool HasTakeDamage
	{
		get
		{
			return hasTakeDamage.Value;
		}
	}
	
	private void EnemyMechaDamageStatistics(dfEnemyMecha _enemyMecha, float _damage)
	{
		if(_enemyMecha && _enemyMecha.eMechaType == dfEnemyMecha.EnemyMechaType.NORMAL)
		{
			GameDataStaticMgr.Instance.stBossBaseStatistics.stBossMinionInfo.dwPlayerHittedNum += 1;
			GameDataStaticMgr.Instance.stBossBaseStatistics.stBossMinionInfo.dwPlayerTotalDamage += (uint) _damage;
			if(GameDataStaticMgr.Instance.stBossBaseStatistics.stBossMinionInfo.dwMinPerPlayerDamage <= 0)
			{
				GameDataStaticMgr.Instance.stBossBaseStatistics.stBossMinionInfo.dwMinPerPlayerDamage = (uint) _damage;
			}
			else
			{
				GameDataStaticMgr.Instance.stBossBaseStatistics.stBossMinionInfo.dwMinPerPlayerDamage = 
					(uint)Mathf.Min((int)GameDataStaticMgr.Instance.stBossBaseStatistics.stBossMinionInfo.dwMinPerPlayerDamage, (int)_damage);
			}
			
			if(ssGameWorld.Instance) 
			{
				if(ssGameWorld.Instance.IsInStationBossMode) 
				{
					if(ssGameWorld.Instance.EventManager.IsInBossEvent()) 
					{
						dfBossEvent.BossBattleState battleType = ssGameWorld.Instance.EventManager.GetCurBossEventState();
						if(battleType == dfBossEvent.BossBattleState.NpcBattle)
						{
							GameDataStaticMgr.NpcBattleHitedByCarNum++;
						}
						else if(battleType == dfBossEvent.BossBattleState.BossBattle) 
						{
							var bossMob = _enemyMecha as dfEnemyBossMob;
							if(bossMob) 
							{
								if(bossMob.mobType == dfEnemyBossMob.MobType.EMT_ArmedLocomotive)
									GameDataStaticMgr.HitedByArmedLocomotiveNum++;
								else if(bossMob.mobType == dfEnemyBossMob.MobType.EMT_OilCan)
									GameDataStaticMgr.HitedByOilCanNum++;
							}
						}
					}
				}
				else if(ssGameWorld.Instance.IsInStationShootingMode)
				{
					GameDataStaticMgr.NpcBattleHitedByCarNum++;
				}
			}	
		}
	}

	public bool HasDieInBossBattle
	{
		get
		{
			return hasDieInBossBattle.Value;
		}
		protected set
		{
			hasDieInBossBattle.Value = value;
			
			if(InBossBattle)
			{
				if(value)
				{
					UnequipWeapon();
					if(bossBattleDestroyEffect && !startingFriendRelay.Value)
					{
						bossBattleDestroyEffect.SetActiveRecursively(true);
					}
				}
				else
				{
					EquipWeapon();
					if(bossBattleDestroyEffect)
					{
						bossBattleDestroyEffect.SetActiveRecursively(false);
					}
				}
			}
		}
	}
	
	BoolCrypto hasDieInBossBattle = new BoolCrypto(false);
	BoolCrypto isReviveInvincible = new BoolCrypto(false);
	BoolCrypto hasTakeDamage = new BoolCrypto(false);
	
	public IEnumerator CarExplodsion()
	{
		if(ssGameWorld.Instance.IsInShootingMode && InBossBattle)
		{
			yield return new WaitForSeconds(1.5f);
			if(MeshObject)
			{
				MeshObject.SetActiveRecursively(false);
			}
			if(bossBattleDestroyEffect)
			{
				Transform blackTrans = bossBattleDestroyEffect.transform.Find("Black");
				if(blackTrans)
				{
					blackTrans.gameObject.SetActiveRecursively(false);
				}
				
				Transform explodeTrans = bossBattleDestroyEffect.transform.Find("baoz");
				if(explodeTrans)
				{
					ParticleSystem explodePs = explodeTrans.gameObject.GetComponent<ParticleSystem>();
					if(explodePs)
					{
						explodePs.Play();
					}
				}
			}
			yield return new WaitForSeconds(1.0f);
			bossBattleexploded.Value = true;
		}
	}
	public bool BossBattleExploded
	{
		get
		{
			return bossBattleexploded.Value;
		}
	}
	
	public void OnGameOver()
	{	
	}
	
	private void Revive()
	{
		if(PossessData.bPossessNPC == true)
			return;
	
		if(IsSelfVehicle 
			&& ssGameWorld.Instance.IsInDFBossMode)
		{
			if(InBossBattle)
			{
				ReviveInBossBattle();
			}
			else
			{
				ReviveInStreet();
			}
		}
	}
	
	void ReviveInStreet()
	{
		float energyTax = 1000.0f - AccumulateEnergy; //以能量增幅方式处理，充满
		if(energyTax > 0)
		{
			AddPureEnergy(energyTax, Protocol.AddPowerEventID.EAPEID_COMBO, false);
		}
		EnergyFull = false;

		ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_LARGER_TRANS, this, CachedTM.position, true, false, 3);
	}
	
	void ReviveInBossBattle()
	{
		if(HasDieInBossBattle)
		{
			HasDieInBossBattle = false;
			if(bossBattleReviveShield != null)
			{ 
				bossBattleReviveShield.SetActiveRecursively(true);
			}
			isReviveInvincible.Value = true;
			ssGame.Instance.StartCoroutine(ReviveInvincibleFinish(ReviveInvincibleTime));
		}
	}
	
	IEnumerator ReviveInvincibleFinish(int _delay)
	{	
		if(isReviveInvincible.Value)
		{
			if(_delay > 0)
			{
				yield return new WaitForSeconds(_delay);
			}
			isReviveInvincible.Value = false;
			
			if(bossBattleReviveShield != null)
			{
				bossBattleReviveShield.SetActiveRecursively(false);
			}
		}
	}


	#endregion neworder
	#region new relay
	protected override SoundEffectType hitSound {
		get
		{
			//碰撞到任何车辆 作为被击打行为
			return SoundEffectType.ESET_PLAYER_VEHICLE_BE_HITED;
		}
		
	}
	
	BoolCrypto startingFriendRelay = new BoolCrypto(false);
	BoolCrypto hasUsedFriendRelay = new BoolCrypto(false);
	FloatCrypto friendRelayTime = new FloatCrypto(0f);
	FloatCrypto totalRelayTime = new FloatCrypto(0f);

	/// <summary>
	/// 是不是好友载具
	/// </summary>
	public bool IsFriendVehicle
	{
		get
		{
			return friendVehicle == null && ownerVehicle != null;
		}
	}

	public bool StartingFriendRelay
	{
		get
		{
			return startingFriendRelay.Value;
		}
	}
	
	/// <summary>
	/// 开始好友接力模式
	/// </summary>
	/// <returns></returns>
	public bool StartFriendRelay()
	{
		if(friendVehiclePhyParam != null && !hasUsedFriendRelay.Value && ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.FRIEND_RELAY) {
			if(null == friendVehicle && ssPlayerProfile.Instance != null) {
				var prefab = ssPlayerProfile.Instance.GetVehiclePrefab(friendVehiclePhyParam.dwVehicleID, true);
				if(prefab && null != ssGameWorld.Instance) {
					var go = ssGameWorld.Instance.Duplicate(prefab);
					if(go) {
						friendVehicle = go.GetComponent<ssPlayerVehicle>();
						if(friendVehicle) {
							friendVehicle.GasConsumeSpeed = 0;
							friendVehicle.ownerVehicle = this;
							friendVehicle.friendVehiclePhyParam = friendVehiclePhyParam;

							friendVehicle.AddGas(1f, true);
						}
					}
				}
			}
			ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.FRIEND_RELAY;
			startingFriendRelay.Value = true;
			ssGame.Instance.StartCoroutine(RealStartFriendRelay());
			if(null != ssPickupItemManager.Instance) {
				ssPickupItemManager.Instance.RecycleForbiddenItems();
			}

			if (ssRacer.Instance != null)
				ssRacer.Instance.SetHasteFlyEnableState(false);
			if(MenuComponent<MenuInGame>.HasInstance) {
				if(InBossBattle) {
					MenuComponent<MenuInGame>.Instance.SetHpFadeState(false);
				}
				else {
					MenuComponent<MenuInGame>.Instance.SetGasBarFadeState(false);
				}
			}
				
			return true;
		}
		return false;
	}
	
	IEnumerator RealStartFriendRelay()
	{
		totalRelayTime.Value = ssFriendRelayInfo.RelayTime;
		MenuComponent<MenuInGame>.Instance.ShowFriendRelay(totalRelayTime.Value);
		if(null != ssNPCVehicleManager.Instance) {
			ssNPCVehicleManager.Instance.DestroyAllLiveNpc();
		}
		AdditionAccel = InBossBattle ? playerBaseCfg.myAccBoss : playerBaseCfg.myAccNormal;
		float delayTime = InBossBattle ? playerBaseCfg.changeDelayBoss : playerBaseCfg.changeDelayNormal;
		PlayRelayEffect(delayTime);
		yield return new WaitForSeconds(delayTime);
		if(null == friendVehicle || !friendVehicle.bHasStarted) {
			yield return new WaitForSeconds(scoreUpdateInterval);
		}
		MenuComponent<MenuInGame>.Instance.ShowFriendRelayProgress();
		PreRelay(friendVehicle);
		StopGasConsume();
		if(ssGameWorld.NotifyStopConsumeGas != null)
		{
			ssGameWorld.NotifyStopConsumeGas();
		}

		GameDataStaticMgr.friendRelayMaxSpeed.Value = 0;
		GameDataStaticMgr.friendRelayMilage.Value = (long)MaxMileage;
		GameDataStaticMgr.friendRelayBeginTime.Value = GameDataStaticMgr.SinceLevelStartMilliSeconds;

		friendVehicle.Velocity.OnVelocityZChange = friendVehicle.RecordFriendRelayMaxSpeed;

		ChangeVehicle(friendVehicle, 0.0f);
		friendVehicle.friendRelayTime.Value = totalRelayTime.Value;
		friendVehicle.SetNameLabel(ssFriendRelayInfo.dwCurrentBindFriendUID, string.Empty);
		PostRelay(InBossBattle, friendVehicle);
		startingFriendRelay.Value = false;
	    hasUsedFriendRelay.Value = true;
	}

	public void StopFriendRelay()
	{
		if(ownerVehicle) {
			PreRelay(ownerVehicle);
			ChangeVehicle(ownerVehicle, 0.0f);
			GameDataStaticMgr.friendRelayMilage.Value = (long)MaxMileage - GameDataStaticMgr.friendRelayMilage.Value;
			GameDataStaticMgr.friendRelayEndTime.Value = GameDataStaticMgr.SinceLevelStartMilliSeconds;
			Velocity.OnVelocityZChange = null;
			ownerVehicle.ResumeGasConsume();
			if(ssGameWorld.NotifyStopConsumeGas != null)
			{
				ssGameWorld.NotifyStartConsumeGas();
			}
			if(MenuComponent<MenuInGame>.HasInstance) {
				if(InBossBattle) {
					MenuComponent<MenuInGame>.Instance.SetHpFadeState(true);
				}
				else {
					MenuComponent<MenuInGame>.Instance.SetGasBarFadeState(true);
				}
			}
			PostRelay(InBossBattle, ownerVehicle);
			ownerVehicle.Velocity.z = 0f;
			ownerVehicle.AdditionAccel = 0f;
			if(MenuComponent<MenuInGame>.HasInstance) {
				MenuComponent<MenuInGame>.Instance.HideFriendRelayProgress();
			}
			ssGameWorld.Instance.TimePointCloseAskGas();
		}
	}

	void PreRelay(ssPlayerVehicle _target)
	{
		ClearAllEffect();
	}
	
	void PostRelay(bool _InBossBattle, ssPlayerVehicle _target)
	{
		if(_target)
		{
			if(_target.IsFriendVehicle && !_target.bBeginAccel)
			{
				//发动好友接力时要激活bBeginAccel（虽然在机场不删除油量，但车辆本身应该先是起步加速状态）
				_target.bBeginAccel = true;
			}
			
			_target.EnableAndResumeEnergyAccum();


			if(_InBossBattle)
			{
				_target.EnterBossBattle(false);
				//以避免等概率被击杀的复苏情况
				_target.HasDieInBossBattle = _target.Gas <= 0f;
			
				ExitBossBattle();
				if(bossBattleReviveShield)
					bossBattleReviveShield.SetActiveRecursively(_target.IsFriendVehicle);
			}
			else if(_target.IsFriendVehicle && _target.friendRelayTime != null)
			{
				//以能量增幅方式处理，充满
				float energyTax = BossBattleHpRatio - _target.AccumulateEnergy;
				if(energyTax > 0f)
				{
					_target.AddPureEnergy(energyTax, Protocol.AddPowerEventID.EAPEID_COMBO, false);
				}
				EnergyFull = false;
			
				ssBufferMgr.Instance.SetBufferParam(EBufferType.EBT_LARGER_TRANS, 
					new object[]{playerBaseCfg.friendAccelerate, ssGameWorld.EnableComboEnergyMode});				
				ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_LARGER_TRANS, _target, _target.selfTransform.position
					, true, false, _target.friendRelayTime.Value);
			}
			
			PlayRelaySfx(_target);
			
			AddAlarmLamp(_target);
		}
	}
	
	void PlayRelayEffect(float _duration)
	{
		if(_duration > 0f)
		{
			if(!breakUpEffectNormal && playerBaseCfg.friendRelayEffectNormal)
			{
				breakUpEffectNormal = ssGameWorld.Clone(playerBaseCfg.friendRelayEffectNormal, meshWithAnimTrans.parent.parent);
			}
			
			if(!breakUpEffectBoss && playerBaseCfg.friendRelayEffectBoss)
			{
				breakUpEffectBoss = ssGameWorld.Clone(playerBaseCfg.friendRelayEffectBoss, meshWithAnimTrans.parent.parent);
			}
			
			if(!relayAudio && playerBaseCfg.friendRelayAudio)
			{
				relayAudio = playerBaseCfg.friendRelayAudio;
			}
			
			if(breakUpEffectNormal)
			{
				breakUpEffectNormal.SetActiveRecursively(false);
			}
			
			if(breakUpEffectBoss)
			{
				breakUpEffectBoss.SetActiveRecursively(false);
			}

			GameObject _relayEffect = InBossBattle ? breakUpEffectBoss : breakUpEffectNormal;
			if(_relayEffect)
			{
				Animation _ani = _relayEffect.GetComponent<Animation>();
				if(_ani)
				{
					AnimationClip _clip = _ani.clip;
					if(_clip)
					{
						float _speed = 1.0f;
						if(_clip.length > 0f)
						{
							_speed *= _duration / _clip.length;
						}
						_ani[_clip.name].speed = 1.0f / _speed;
						
						_relayEffect.SetActiveRecursively(true);
						ssGame.Instance.StartCoroutine(StopRelayEffect(_duration, _relayEffect));
					}
				}
			}
		}
	}
	
	void PlayRelaySfx(ssPlayerVehicle _target)
	{
		if(_target && _target.relayAudio)
		{
			ssAudioManager.PlaySfx(_target.relayAudio);
		}
	}
	
	IEnumerator StopRelayEffect(float _delay, GameObject _relayEffect)
	{
		yield return new WaitForSeconds(_delay);
		if(_relayEffect)
		{
			_relayEffect.SetActiveRecursively(false);
		}
	}
	
	void ChangeVehicle(ssPlayerVehicle _newVehicle, float _speedFactor)
	{
		if(_newVehicle)
		{
			_newVehicle.selfTransform.position = selfTransform.position;
			_newVehicle.selfTransform.eulerAngles = selfTransform.eulerAngles;
			_newVehicle.Velocity.z = Velocity.z;
			_newVehicle.CurGasStationMileage = CurGasStationMileage;
			
			//a car swapped in mid-corner drives the rest of this car's drift
			if(DriftStatus)
			{
				_newVehicle.ControlMode = ControlMode;
				_newVehicle.DriftCfg = DriftCfg;
				_newVehicle.DriftTrack = DriftTrack;
				_newVehicle.Driftratio = Driftratio;
				_newVehicle.rootMotion = rootMotion;
				_newVehicle.RootMotionObject = RootMotionObject;
				RootMotionObject.transform.parent = _newVehicle.selfTransform;
				rootMotion.Owner = _newVehicle;
				ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
				RootMotionObject = null;
				rootMotion = null;
			}
			
			//swap 3 Energe Value
			_newVehicle.minDestroyEnergy = minDestroyEnergy;
			_newVehicle.minOilFreeEnergy = minOilFreeEnergy;
			_newVehicle.consumePowerValueCrashCar = consumePowerValueCrashCar;
			
			//swap Gas Value
			float oldGas = _newVehicle.Gas;
			bool oldGasStatus = _newVehicle.mGasStatus;
			int oldGift = _newVehicle.GiftGas;
			
			gameWorld.SetPlayerVehicle(_newVehicle, _speedFactor, true);
			
			_newVehicle.bJumping = bJumping;
			_newVehicle.totalRelayTime.Value = totalRelayTime.Value;
			
			//swap Gas Value
			_newVehicle.Gas = oldGas;
			_newVehicle.mGasStatus = oldGasStatus;
			_newVehicle.GiftGas = oldGift;
			//swap Gas Value end  
		}
	}
	
	void UpdateFriendRelay()
	{
		if(IsFriendVehicle
			&& friendRelayTime.Value > 0f
			&& !InAwardLevelStatus
		) {
			friendRelayTime.Value -= Time.deltaTime;
			if(MenuComponent<MenuInGame>.HasInstance) {
				float ratio = totalRelayTime.Value > 0 ? friendRelayTime.Value / totalRelayTime.Value : 1f;
				MenuComponent<MenuInGame>.Instance.UpdateFriendRelayProgress(ratio);
			}
			if(friendRelayTime.Value <= 0f) {
				friendRelayTime.Value = 0f;
				StopFriendRelay();
			}
		}
	}

	void RecordFriendRelayMaxSpeed(float _speed)
	{
		if(ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.FRIEND_RELAY)
		{
			GameDataStaticMgr.friendRelayMaxSpeed.Value = Mathf.Max(GameDataStaticMgr.friendRelayMaxSpeed.Value, (int)_speed);
		}
	}

	public override void PickUpItem(ssPickupItem _item)
	{
		if(_item)
		{
			if(_item.CanPickdeUpInFriendRelay || (!hasUsedGhostRider.Value && !hasUsedFriendRelay.Value))
			{
				base.PickUpItem(_item);
			}
		}
	}

	protected override void PickupdfItem(dfPickupItem _dfItem)
	{
		if(_dfItem)
		{
			_dfItem.PickedupByPlayer();
		}
	}

	static void AddAlarmLamp(ssPlayerVehicle _target)
	{
		if(ssGameWorld.Instance.IsInDFBossMode && _target)
		{
			if(_target.alarmLamp)
			{
				_target.alarmLamp.SetActiveRecursively(true);
			}
			else if(_target.meshWithAnimTrans)
			{
				_target.alarmLamp = AddAlarmLamp(_target.meshWithAnimTrans);
			}
		}
	}

	static GameObject AddAlarmLamp(Transform _meshWithAnimTrans)
	{
		if(ssGameWorld.Instance.IsInDFBossMode && _meshWithAnimTrans)
		{
			Transform socket = _meshWithAnimTrans.FindChild("AlarmLampSocket");
			if(socket)
			{
				GameObject lampPrefab = Resources.Load("Player/Iterm/Car_AlarmLamp_IG") as GameObject;
				GameObject lamp = ssGameWorld.Instance.Duplicate(lampPrefab);
				if(lamp)
				{
					lamp.transform.parent = socket;
					lamp.transform.localPosition = Vector3.zero;
					lamp.transform.localRotation = Quaternion.identity;
					lamp.SetActiveRecursively(true);
					return lamp;
				}
			}
		}
		return null;
	}
	
	FloatCrypto passionDodge = new FloatCrypto(0f);
    public float PassionDodge
    {
        get
        {
            return passionDodge.Value;
        }
    }

    float GhostRiderMaxSpeed
    {
        get
        {
            return InBossBattle ? ghostRiderMaxSpeedBossBattle.Value : ghostRiderMaxSpeed.Value;
        }
    }

    float GhostRiderAcceleration
    {
        get
        {
            return InBossBattle ? ghostRiderAccelerationBossBattle.Value : ghostRiderAcceleration.Value;
        }
    }

	public bool EnableGhostRider
	{
		get
		{
			return GhostRiderMaxSpeed > 0f && GhostRiderAcceleration > 0f;
		}
	}

	public bool IsSelfVehicle
	{
		get
		{
			return !IsFriendVehicle && !IsGhostRider;
		}
	}
	
	public bool IsGhostRider
	{
		get
		{
			return ghostRiderVehicle == null && ghostRiderOwnerVehicle != null;
		}
	}
	FloatCrypto ghostRiderAcceleration = new FloatCrypto(0);
	FloatCrypto ghostRiderMaxSpeed = new FloatCrypto(0);
	FloatCrypto ghostRiderAccelerationBossBattle = new FloatCrypto(0);
	FloatCrypto ghostRiderMaxSpeedBossBattle = new FloatCrypto(0);
	FloatCrypto ghostRiderTime = new FloatCrypto(0);
	FloatCrypto ghostRiderTimer = new FloatCrypto(0);
	FloatCrypto ghostRiderInitSpeed = new FloatCrypto(60);
	
	BoolCrypto startingGhostRider = new BoolCrypto(false);
	BoolCrypto hasUsedGhostRider = new BoolCrypto(false);
	
	/// <summary>
	/// 开始灵魂车模式
	/// </summary>
	public bool StartGhostRider()
	{
		bool _nowInBossEvent = ssGameWorld.Instance && ssGameWorld.Instance.EventManager != null;
		_nowInBossEvent &= _nowInBossEvent ? ssGameWorld.Instance.EventManager.IsInBossEvent() : false;
		_nowInBossEvent &= _nowInBossEvent ? (ssGameWorld.Instance.EventManager.GetCurBossEventState() >= dfBossEvent.BossBattleState.BossBattle
			|| ssGameWorld.Instance.EventManager.IsInBossEventBoundaryCondition()) : false;
		if (EnableGhostRider && !hasUsedGhostRider.Value && ssGameWorld.Instance.m_GameTimeLineState != ssGameWorld.GameTimelineState.GHOST_RIDER && !_nowInBossEvent)
		{
			CreateGhostRiderGo();
			if (ghostRiderGo)
			{
				ghostRiderVehicle = ghostRiderGo.GetComponent<ssPlayerVehicle>();
				if (ghostRiderVehicle)
				{
					ghostRiderVehicle.GasConsumeSpeed = 0f;
                    ghostRiderVehicle.ghostRiderOwnerVehicle = this;
                    ghostRiderVehicle.friendVehiclePhyParam = friendVehiclePhyParam;
                    ghostRiderVehicle.Velocity.z = 0f;
                    ghostRiderVehicle.Velocity.LockZ(true);
                    ghostRiderVehicle.AddGas(1f, true);

					ssGameWorld.Instance.m_GameTimeLineState = ssGameWorld.GameTimelineState.GHOST_RIDER;
					startingGhostRider.Value = true;
                    ghostRiderVehicle.startingGhostRider.Value = true;
					ssGame.Instance.StartCoroutine(RealStartGhostRider());
					if (null != ssPickupItemManager.Instance)
					{
						ssPickupItemManager.Instance.RecycleForbiddenItems();
					}
                    
                    if (ssRacer.Instance != null)
                        ssRacer.Instance.SetHasteFlyEnableState(false);
					
					return true;
					
				}
			}
		}
		return false;
	}

    void CreateGhostRiderGo()
    {
        if (null == ghostRiderGo && playerBaseCfg != null && playerBaseCfg.ghostRider)
        {
            ghostRiderGo = ssGameWorld.Instance.Duplicate(playerBaseCfg.ghostRider);
        }
    }
    
    IEnumerator RealStartGhostRider()
	{
		ClearAllEffect();
		if(ghostRiderCarDestroyEffect)
		{
			ghostRiderCarDestroyEffect.SetActiveRecursively(true);
		}
		
		yield return new WaitForSeconds(1.5f);
		
		if(null == ghostRiderVehicle || !ghostRiderVehicle.bHasStarted) {
			yield return new WaitForSeconds(scoreUpdateInterval);
		}

		if(MeshObject)
		{
			MeshObject.SetActiveRecursively(false);
		}
		
		if(ghostRiderCarDestroyEffect)
		{
			Transform blackTrans = ghostRiderCarDestroyEffect.transform.Find("Black");
			if(blackTrans)
			{
				blackTrans.gameObject.SetActiveRecursively(false);
			}
			
			Transform explodeTrans = ghostRiderCarDestroyEffect.transform.Find("baoz");
			if(explodeTrans)
			{
				ParticleSystem explodePs = explodeTrans.gameObject.GetComponent<ParticleSystem>();
				if(explodePs)
				{
					explodePs.Play();
				}
			}
		}
		yield return new WaitForSeconds(0.2f);
		StopGasConsume();
		if(ssGameWorld.NotifyStopConsumeGas != null)
		{
			ssGameWorld.NotifyStopConsumeGas();
		}
        
        // 由于协程非阻塞，在切换之前先记录ghostRiderVehicle的状态
        bool ghostRiderIsJumping = ghostRiderVehicle.IsJumping;
		ChangeVehicle(ghostRiderVehicle, 0.0f);
        ghostRiderVehicle.IsJumping = ghostRiderIsJumping;
        MenuComponent<MenuInGame>.Instance.ShowFriendRelayProgress();
		startingGhostRider.Value = false;
        ghostRiderVehicle.startingGhostRider.Value = false;
		
		if(InBossBattle) 
		{
			ghostRiderVehicle.EnterBossBattle();
		}
        ghostRiderVehicle.ShowEnergyBar(false);
        ghostRiderVehicle.AccumulateEnergy = 0f;
		EnergyFull = false;
		ghostRiderVehicle.AdditionAccel = GhostRiderAcceleration;
        ghostRiderVehicle.Velocity.LockZ(false);
        ghostRiderVehicle.Velocity.z += ghostRiderInitSpeed.Value;
        ghostRiderVehicle.ghostRiderTimer.Value = ghostRiderVehicle.ghostRiderTime.Value;
        ghostRiderVehicle.realStartGame = true;
		ssGameWorld.Instance.StartCoroutine(ghostRiderVehicle.GhostRiderSpawn());
		GameDataStaticMgr.ghostRiderTime.Value = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds;
		hasUsedGhostRider.Value = true;
	}
	
	IEnumerator GhostRiderSpawn()
	{
		ClearNearNpcCar(2f);
		float delay = PlayAnimation("NpcCar_SoulMotor_Spawn");
		if(delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		PlayAnimation("NpcCar_SoulMotor_Idle");
	}
	
	public override void OnLanded()
	{
		base.OnLanded();
		if(IsGhostRider && !IsPlayingAnimation("NpcCar_SoulMotor_Spawn"))
		{
			PlayAnimation("NpcCar_SoulMotor_Idle");
		}
	}
	
	public void StopGhostRider()
	{
		GasLiter = -1.0f;
		mGasStatus = false;
		Velocity.z = 0.0f;
		AdditionAccel = 0f;
		ResumeGasConsume();
		if(ssGameWorld.NotifyStartConsumeGas != null)
		{
			ssGameWorld.NotifyStartConsumeGas();
		}
		if(MenuComponent<MenuInGame>.HasInstance) {
			MenuComponent<MenuInGame>.Instance.HideFriendRelayProgress();
		}
		if(InBossBattle) {
			HasDieInBossBattle = true;
		}
		PlayAnimation ("NpcCar_SoulMotor_Death");

		GameDataStaticMgr.ghostRiderTime.Value = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds - GameDataStaticMgr.ghostRiderTime.Value;
		
		ssGameWorld.Instance.TimeLineFriendRelay();
	}
	
	private void UpdateGhostRider()
	{
		if(!ssGame.Paused && IsGhostRider
			&& ghostRiderTimer.Value > 0f
			&& !InAwardLevelStatus
		) {
			ghostRiderTimer.Value -= Time.deltaTime;
			if(MenuComponent<MenuInGame>.HasInstance) {
				float ratio = ghostRiderTime.Value > 0 ? ghostRiderTimer.Value / ghostRiderTime.Value : 1f;
				MenuComponent<MenuInGame>.Instance.UpdateFriendRelayProgress(ratio);
			}
			if(ghostRiderTimer.Value <= 0f) {
				ghostRiderTimer.Value = 0f;
				StopGhostRider();
			}
		}
	}
	GameObject ghostRiderGo = null;
    GameObject ghostRiderCarDestroyEffect = null;
    protected override float GetLaneChangeTurningAngle()
    {
        if (!IsGhostRider)
            return base.GetLaneChangeTurningAngle();
        return -GhostRiderLaneChangeTurningAngle;
    }

    protected override void SetLaneChangeRotation(float _angle)
    {
        if (!IsGhostRider)
            base.SetLaneChangeRotation(_angle);
        else
            DestZaw = _angle;
    }

    protected override void ResetZawNotInFlyStatus()
    {
        if(!IsGhostRider)
        {
            base.ResetZawNotInFlyStatus();
        }
    }

    protected override float GetChangeSubTrackSpeedRatio()
    {
        if (IsGhostRider && ghostRiderOwnerVehicle && ghostRiderOwnerVehicle.MaxSpeed > 0)
            return Mathf.Clamp01(Mathf.Abs(Velocity.z) / ghostRiderOwnerVehicle.MaxSpeed);
        else
            return base.GetChangeSubTrackSpeedRatio();
    }

	#endregion new relay
	
	#region new body
	void InitVehicleSkillParam(Protocol.VehicleSkill[] _vehicleSkillArray)
	{
		if(_vehicleSkillArray != null && _vehicleSkillArray.Length > 0)
		{
			int nLen = _vehicleSkillArray.Length;
			for(int i = 0; i < nLen; ++i)
			{
				Protocol.VehicleSkill vehicleSkill = _vehicleSkillArray[i];
				if(vehicleSkill != null)
				{
					switch(vehicleSkill.wID)
					{
						case 20://超载速度 cm->m
                            passionDodge.Value = vehicleSkill.iPara1 * BossBattleHpRatioInOne;
						    break;
						case 21:// 灵魂车 ms→s,cm/ms→m/s 
                            ghostRiderTime.Value = vehicleSkill.iPara1 * BossBattleHpRatioInOne;
                            ghostRiderAcceleration.Value = vehicleSkill.iPara2 * BossBattleHpRatioInOne;
                            ghostRiderAccelerationBossBattle.Value = vehicleSkill.iPara2 * BossBattleHpRatioInOne;
                            ghostRiderMaxSpeed.Value = vehicleSkill.iPara3 * BossBattleHpRatioInOne;
                            ghostRiderMaxSpeedBossBattle.Value = vehicleSkill.iPara3 * BossBattleHpRatioInOne;
                            break;
                        default:
                            break;
					}
				}
			}
		}
	}
	#endregion
	#region VehicleFather

	private bool bLeftBtnPressed;
	private bool bRightBtnPressed;

	public bool LeftBtnPressed
	{
		get
		{
			return bLeftBtnPressed && UnityEngine.Input.touchCount > 0;
		}
		set
		{
			bLeftBtnPressed = value;
		}
	}
	
	public bool RightBtnPressed
	{
		get
		{
			return bRightBtnPressed && UnityEngine.Input.touchCount > 0;
		}
		set
		{
			bRightBtnPressed = value;
		}
	}
	
	private bool bJumpBtnDown;
	public bool JumpBtnDown
	{
		get
		{
			return bJumpBtnDown;
		}
		set
		{
			bJumpBtnDown = value;
		}
	}
	
	public float Gas
	{
		get
		{
			return GasLiter;
		}
		set
		{
			GasLiter = value;
		}
	}

	public bool MagneticMode
	{
		get
		{
			return mBeInMagneticMode.Value;
		}
		set
		{
			mBeInMagneticMode.Value = value;
		}
	}

	public override bool HasGas
	{
		get
		{
			return !HasDieInBossBattle && (InAwardLevelStatus || sGasConsumeRefCount > 0 || base.HasGas);
		}
	}

	public int ComboPassCount
	{
		get
		{
			return GameDataStaticMgr.MaxComboPassCount;
		}
		set
		{
			GameDataStaticMgr.MaxComboPassCount = value;
		}
	}

	public void IncComboPass(Vector3 eventPos, int targetChannel, bool bPlayerNPC = false)
	{
		mComboPassCount++;
		if(GameDataStaticMgr.MaxComboPassCount < mComboPassCount)
		{
			GameDataStaticMgr.MaxComboPassCount = mComboPassCount;
		}
		ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_PASS, Velocity.z, eventPos, Mathf.Abs(Channel - targetChannel), ComboPassCount, bPlayerNPC, true);
	}

	public void TryToJumpPass()
	{
		if(bInitiativeJumping && IsJumping && bCanAddJumpCount)
		{
			GameDataStaticMgr.JumpCount++;
			bCanAddJumpCount = false;
		}
	}

	public override bool IsNPC()
	{
		return false;
	}

	public void CopyStateFrom(ssPlayerVehicle srcVehicle, float SpeedFactor)
	{
		if(SpeedFactor > 0f)
		{
			ChangeSubTrackMaxSpeed = srcVehicle.ChangeSubTrackMaxSpeed * SpeedFactor;
			ChangeSubTrackMinSpeed = srcVehicle.ChangeSubTrackMinSpeed * SpeedFactor;
			JumpSpeed = srcVehicle.JumpSpeed * SpeedFactor;
			mWinAccelCoef.Value = srcVehicle.mWinAccelCoef.Value * SpeedFactor;
			AccelCoef = srcVehicle.AccelCoef * SpeedFactor;
			MaxSpeed = srcVehicle.MaxSpeed * SpeedFactor;
			AccelerationCurve = srcVehicle.AccelerationCurve;
			WindAccelCurve = srcVehicle.WindAccelCurve;
			CollisionSpeed = srcVehicle.CollisionSpeed;
			MaxCollisionStayTime = srcVehicle.MaxCollisionStayTime;
		}
		PreVelocity = srcVehicle.PreVelocity;
		HP = srcVehicle.HP;
		AccumulateEnergy = srcVehicle.AccumulateEnergy;
		Gas = srcVehicle.Gas;
		mGasStatus = srcVehicle.mGasStatus;
		EnableJump = srcVehicle.EnableJump;
		lastEnterAwardLevelMileage = srcVehicle.lastEnterAwardLevelMileage;
		lastAwardLevelDissapearTime = srcVehicle.lastAwardLevelDissapearTime;
		leaveTime = srcVehicle.leaveTime;
		BeforeEnterAwardLevelScore = srcVehicle.BeforeEnterAwardLevelScore;
		lastAwardLevelScore = srcVehicle.lastAwardLevelScore;
		lastAwardMileage = srcVehicle.lastAwardMileage;
		lastLeaveTime = srcVehicle.lastLeaveTime;
		_GroundHeight = srcVehicle._GroundHeight;
		GameDataStaticMgr.VehicleID = srcVehicle.VehicleID;
		RacerID = srcVehicle.RacerID;
		TotalMileage = srcVehicle.TotalMileage;
		mComboPassCount = srcVehicle.mComboPassCount;
		MaxMileage = srcVehicle.MaxMileage;
		mPassedGasStationCount = srcVehicle.mPassedGasStationCount;
		MaxFuelTankCapacity = srcVehicle.MaxFuelTankCapacity;
		GasStationAddGasRate = srcVehicle.GasStationAddGasRate;
		EmergentGasAddGasRate = srcVehicle.EmergentGasAddGasRate;
		GiftGas = srcVehicle.GiftGas;
		LastTurnDir = srcVehicle.LastTurnDir;
		bLeftBtnPressed = srcVehicle.bLeftBtnPressed;
		bRightBtnPressed = srcVehicle.bRightBtnPressed;
		LastInputAccel = srcVehicle.LastInputAccel;

		if(srcVehicle.mVehicleSounds != null)
		{
			int len = srcVehicle.mVehicleSounds.Length;
			if(mVehicleSounds == null)
			{
				mVehicleSounds = new AudioSource[len];
			}
			for(int i = 0; i < len; ++i)
			{
				mVehicleSounds[i] = srcVehicle.mVehicleSounds[i];
			}
		}

		if(srcVehicle.CarAudioEffects != null)
		{
			int len = srcVehicle.CarAudioEffects.Length;
			if(CarAudioEffects == null)
			{
				CarAudioEffects = new List<AudioClip>[len];
			}
			for(int i = 0; i < len; ++i)
			{
				CarAudioEffects[i] = srcVehicle.CarAudioEffects[i];
			}
		}
		ResetSubTrack();
	}

	protected override void Init(SSRes.VehicleParam param, SSRes.VehicleParamDeathMode deathParam = null)
	{
		if(param == null)
			return;

		VehicleID = (uint)param.iVehicleID;
		InitialSpeed = param.fInitialSpeed;
		Damping = param.fDamping;
		Bounciness = param.fBounciness;
		Mass = param.fMass;
		ChangeSubTrackMaxSpeed = param.fChangeSubTrackMaxSpeed;
		ChangeSubTrackMinSpeed = param.fChangeSubTrackMinSpeed;
		JumpSpeed = param.fJumpSpeed;
		JumpCD = param.fJumpCD;
		Gravity = param.fGravity;
		MaxFuelTankCapacity = param.fTankCapacity;
		mWinAccelCoef.Value = param.fWinAccelCoef;
		Name = StringUtility.UTF8BytesToString(ref param.szName);
		Rate = param.chRate;
		AccelCoef = param.AccelCoef[AccelLvl];
		MaxSpeed = IsGhostRider ? GhostRiderMaxSpeed : param.MaxSpeed[MaxSpeedLvl];
		NormalMaxSpeed.Value = MaxSpeed;
		HP = param.HP[HPLvl];
		GasConsumeSpeed = param.GasConsumSpeed[GasConsumeSpeedLvl];

		ssPlayerProfile profile = ssPlayerProfile.Instance;
		AccelerationCurve = profile.GetAccelCurve(param.bAccelerationCurveID);
		WindAccelCurve = profile.GetWinAccelCurve(param.bWinAccelCurveID);
		CollisionSpeed = param.fCollisionSpeed;
		MaxCollisionStayTime = param.fMaxCollisionStayTime;
		GameDataStaticMgr.VehicleID = VehicleID;
		bInBossModeSuperStartJet = false;
		IsInSkipGastionAnim = false;
	}

	public void PlayBournoutEffect()
	{
		if(BeRobotCar)
		{
			ssTransformVehicle transformVehicle = Instance as ssTransformVehicle;
			if(!transformVehicle._RobotActive)
			{
				PlayBournoutEffect(playerBaseCfg.startDelayTime);
			}
		}
	}

	public void PlayBournoutEffect(float startDelayTime)
	{
		CancelInvoke("StopBurnoutEffect");

		if(!burnoutEffectL)
		{
			burnoutEffectL = ssGameWorld.Clone(Resources.Load(playerBaseCfg.BurnoutEffectPath) as GameObject, meshWithAnimTrans.Find("LeftWheelSocket"));
			if(burnoutEffectL)
			{
				burnoutEffectL.transform.localScale = Vector3.one;
			}
		}
		else
		{
			burnoutEffectL.SetActiveRecursively(true);
		}

		if(!burnoutEffectR)
		{
			burnoutEffectR = ssGameWorld.Clone(Resources.Load(playerBaseCfg.BurnoutEffectPath) as GameObject, meshWithAnimTrans.Find("RightWheelSocket"));
			if(burnoutEffectR)
			{
				burnoutEffectR.transform.localScale = Vector3.one;
			}
		}
		else
		{
			burnoutEffectR.SetActiveRecursively(true);
		}

		Invoke("StopBurnoutEffect", playerBaseCfg.BurnoutLastTime);
		Invoke("PlayStartEffect", startDelayTime);
	}

	void StopBurnoutEffect()
	{
		if(burnoutEffectL)
		{
			burnoutEffectL.SetActiveRecursively(false);
		}
		if(burnoutEffectR)
		{
			burnoutEffectR.SetActiveRecursively(false);
		}
	}

	public void PlayStartEffect()
	{
		CancelInvoke("StopStartEffect");

		if(!startEffect)
		{
			startEffect = ssGameWorld.Clone(Resources.Load(playerBaseCfg.StartShakingEffectPath) as GameObject, meshWithAnimTrans);
		}
		else
		{
			startEffect.SetActiveRecursively(true);
		}

		Invoke("StopStartEffect", playerBaseCfg.startLifeTime);
	}

	void StopStartEffect()
	{
		if(startEffect)
		{
			startEffect.SetActiveRecursively(false);
		}
	}

	protected override void InitAnimation(Animation anim)
	{
		VehicleAnimation = anim;
		foreach(AnimationClip clip in playerBaseCfg.Animations)
		{
			if(clip != null && VehicleAnimation.GetClip(clip.name) == null)
			{
				VehicleAnimation.AddClip(clip, clip.name);
			}
		}
		VehicleAnimation["None"].enabled = true;
		VehicleAnimation["None"].weight = 1f;
	}

	protected override void Init(Protocol.VehiclePhyParam param)
	{
		VehicleID = param.dwVehicleID;
		InitialSpeed = param.dwInitialSpeed * BossBattleHpRatioInOne;
		Damping = param.dwDamping * BossBattleHpRatioInOne;
		Bounciness = param.dwBounciness * BossBattleHpRatioInOne;
		Mass = param.dwMass * BossBattleHpRatioInOne;
		NativeMass = Mass;
		ChangeSubTrackMaxSpeed = param.dwChangeSubTrackMaxSpeed * BossBattleHpRatioInOne;
		ChangeSubTrackMinSpeed = param.dwChangeSubTrackMinSpeed * BossBattleHpRatioInOne;
		JumpSpeed = param.dwJumpSpeed * BossBattleHpRatioInOne;
		JumpCD = param.dwJumpCD * BossBattleHpRatioInOne;
		Gravity = param.dwGravity * BossBattleHpRatioInOne;
		MaxFuelTankCapacity = param.dwTankCapacity * BossBattleHpRatioInOne;
		mWinAccelCoef.Value = param.dwWinAccelCoef * BossBattleHpRatioInOne;
		GasStationAddGasRate = param.bCheckPointGasRatio * 0.01f;
		EmergentGasAddGasRate = param.bEmergentGasRatio * 0.01f;
		PossessData.MaxPossessTime = param.wHijackTime * BossBattleHpRatioInOne;
		Name = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetVehicleParam(VehicleID).szName);
		AccelCoef = param.dwAccelCoef * BossBattleHpRatioInOne;
		MaxSpeed = IsGhostRider ? GhostRiderMaxSpeed : param.dwMaxSpeed * BossBattleHpRatioInOne;
		NormalMaxSpeed.Value = MaxSpeed;
		GasConsumeSpeed = param.dwGasConsumSpeed * BossBattleHpRatioInOne;
		HP = (int)param.dwLife;

		ssPlayerProfile profile = ssPlayerProfile.Instance;
		AccelerationCurve = profile.GetAccelCurve(param.bAccelerationCurveID);
		WindAccelCurve = profile.GetWinAccelCurve(param.bWinAccelCurveID);
		CollisionSpeed = param.iCollisionSpeed * BossBattleHpRatioInOne;
		MaxCollisionStayTime = param.dwMaxCollisionStayTime * BossBattleHpRatioInOne;
		ScaleCha(new Vector3(param.wChaDistRatioX * BossBattleHpRatioInOne, param.wChaDistRatioY * BossBattleHpRatioInOne, param.wChaDistRatioZ * BossBattleHpRatioInOne));
		GameDataStaticMgr.VehicleID = VehicleID;
		BufferMgr.SeverUpdateBufferLife(param);

		if(ssPlayerInfo.Instance.StartGameDataParam != null)
		{
			scoreMgr.ScoreFactor = ssPlayerInfo.Instance.StartGameDataParam.wScoreRatio * BossBattleHpRatioInOne;
		}
		scoreMgr.EnergyScoreFactor = param.dwEnergyBombScoreRatio * BossBattleHpRatioInOne;
		scoreMgr.ShootScoreFactor = param.dwShootScoreRatio * BossBattleHpRatioInOne;

		if(IsSelfVehicle)
		{
			Protocol.StartGameData startData = ssPlayerInfo.Instance.StartGameDataParam;
			if(startData != null)
			{
				if(startData.bHasComboModeCfg == 1)
				{
					Protocol.ComboModeCfg comboCfg = startData.stComboModeCfg;
					minDestroyEnergy = comboCfg.dwFirstLvlPowerThreshold;
					minOilFreeEnergy = comboCfg.dwSecondLvlPowerThreshold;
					consumePowerValueCrashCar = comboCfg.dwConsumePowerValueCrashCar / BossBattleHpRatio;
				}

				if(startData.bHasDFModeInfo == 1)
				{
					Protocol.DFModeInfo dfModeInfo = startData.stDFModeInfo;
					int weaponNum = dfModeInfo.bWeaponNum;
					if(weaponNum > 0)
					{
						int weaponArrayLen = dfModeInfo.astWeaponParam.Length;
						if(weaponNum >= weaponArrayLen)
						{
							ssLogger.LogError("服务器下发的武器数量(" + dfModeInfo.bWeaponNum + ")超过了武器数组的长度（" + dfModeInfo.astWeaponParam.Length + ")");
						}
						int count = Mathf.Min(weaponNum, weaponArrayLen);
						CreateWeaponController();
						for(int i = 0; i < count; ++i)
						{
							Protocol.WeaponParam weaponParam = dfModeInfo.astWeaponParam[i];
							AddWeapon(i, weaponParam);
						}
					}
				}

				if(startData.bHasFriendRelayCarParam == 1)
				{
					friendVehiclePhyParam = startData.stFriendRelayCarVehicleParam;
					ssFriendRelayInfo.m_BindedFriendList.Add(ssFriendRelayInfo.dwCurrentBindFriendUID, ssFriendRelayInfo.wTimeToNextBind);
				}
				else
				{
					friendVehiclePhyParam = null;
				}
			}
		}
		else if(IsFriendVehicle)
		{
			Protocol.DFModeVisibleInfo friendDFModePara = ssPlayerInfo.Instance.FriendRelayDFModePara;
			if(friendDFModePara != null)
			{
				CreateWeaponController();
				AddWeapon(0, friendDFModePara.dwMainWeaponID, (uint)friendDFModePara.wMainWeaponLvl);
				ssPlayerInfo.Instance.FriendRelayDFModePara = null;
			}
		}
	}

	public void SaveVehicleParam(ref Protocol.VehiclePhyParam param)
	{
		if(param == null)
			return;

		param.dwVehicleID = VehicleID;
		param.dwInitialSpeed = (uint)(InitialSpeed * BossBattleHpRatio);
		param.dwDamping = (uint)(Damping * BossBattleHpRatio);
		param.dwBounciness = (uint)(Bounciness * BossBattleHpRatio);
		param.dwMass = (uint)(NativeMass * BossBattleHpRatio);
		param.dwChangeSubTrackMaxSpeed = (uint)(ChangeSubTrackMaxSpeed * BossBattleHpRatio);
		param.dwChangeSubTrackMinSpeed = (uint)(ChangeSubTrackMinSpeed * BossBattleHpRatio);
		param.dwJumpSpeed = (uint)(JumpSpeed * BossBattleHpRatio);
		param.dwJumpCD = (uint)(JumpCD * BossBattleHpRatio);
		param.dwGravity = (uint)(Gravity * BossBattleHpRatio);
		param.dwTankCapacity = (uint)(MaxFuelTankCapacity * BossBattleHpRatio);
		param.dwWinAccelCoef = (uint)(mWinAccelCoef.Value * BossBattleHpRatio);
		param.bCheckPointGasRatio = (byte)(GasStationAddGasRate * 100f);
		param.bEmergentGasRatio = (byte)(EmergentGasAddGasRate * 100f);
		param.dwAccelCoef = (uint)(AccelCoef * BossBattleHpRatio);

		float maxSpeed = IsGhostRider && ghostRiderOwnerVehicle != null ? ghostRiderOwnerVehicle.MaxSpeed : MaxSpeed;
		param.dwMaxSpeed = (uint)(maxSpeed * BossBattleHpRatio);
		param.dwGasConsumSpeed = (uint)(GasConsumeSpeed * BossBattleHpRatio);
		param.dwLife = (uint)HP;
		param.wHijackTime = (ushort)(PossessData.MaxPossessTime * BossBattleHpRatio);
		param.iCollisionSpeed = (int)(CollisionSpeed * BossBattleHpRatio);
		param.dwMaxCollisionStayTime = (uint)(MaxCollisionStayTime * BossBattleHpRatio);
		GetChaScale(ref param.wChaDistRatioX, ref param.wChaDistRatioY, ref param.wChaDistRatioZ);
		BufferMgr.SaveUpdateBufferLife(ref param);

		if(ssPlayerInfo.Instance.StartGameDataParam != null)
		{
			ssPlayerInfo.Instance.StartGameDataParam.wScoreRatio = (ushort)(scoreMgr.ScoreFactor * BossBattleHpRatio);
		}
		param.dwEnergyBombScoreRatio = (uint)(scoreMgr.EnergyScoreFactor * BossBattleHpRatio);
		param.dwShootScoreRatio = (uint)(scoreMgr.ShootScoreFactor * BossBattleHpRatio);
	}

	VehicleSoundType GetClipTypeByName(string clipName)
	{
		for(VehicleSoundType type = VehicleSoundType.frontCollision; (int)type < 13; type++)
		{
			if(clipName.Contains(type.ToString()))
			{
				return type;
			}
		}
		return VehicleSoundType.none;
	}

	protected override void InitSound()
	{
		if(PossessData.bPossessNPC)
			return;

		BaseVehicleCfg cfg = playerCfg.GetComponent<BaseVehicleCfg>();
		CarAudioEffects = new List<AudioClip>[13];
		foreach(string clipName in cfg.AndioNames)
		{
			if(!string.IsNullOrEmpty(clipName))
			{
				AudioClip clip = Resources.Load(VehicleSoundPath + clipName) as AudioClip;
				if(clip != null)
				{
					VehicleSoundType type = GetClipTypeByName(clipName);
					if(type != VehicleSoundType.none)
					{
						if(CarAudioEffects[(int)type] == null)
						{
							CarAudioEffects[(int)type] = new List<AudioClip>();
						}
						CarAudioEffects[(int)type].Add(clip);
					}
				}
			}
		}
	}

	protected override void OnDestroy()
	{
		if(ExplosingSounds != null)
		{
			ExplosingSounds.Clear();
		}
		if(PassingSounds != null)
		{
			PassingSounds.Clear();
		}
		ExplosingSounds = null;
		PassingSounds = null;

		if(mVehicleSounds != null)
		{
			for(int i = 0; i < mVehicleSounds.Length; ++i)
			{
				UnityEngine.Object.Destroy(mVehicleSounds[i]);
			}
			mVehicleSounds = null;
		}

		base.OnDestroy();

		if(gameWorld != null)
		{
			gameWorld.PlayerVehicle = null;
		}

		ResourceManager.Instance.ReleaseResOf(ResourceManager.EType.audioclip);
		EnergyFull = false;
		ForbidEnergyAdd = false;
		InRockFallMode = false;
		InAwardLevelStatus = false;
		StartCutTest = false;
		dragDirection = DragDirection.E_None;
	}

	public void ResetActivity()
	{
		gameObject.active = true;
		ResetActivityInternal(null);
	}

	protected void ResetActivityInternal(Transform TM)
	{
		if(!TM)
		{
			TM = selfTransform;
		}

		foreach(Transform child in TM)
		{
			GameObject childGo = child.gameObject;
			if(ActivityTable.ContainsKey(childGo))
			{
				bool active = ActivityTable[childGo];
				childGo.active = !active;
				childGo.active = active;
			}
			ResetActivityInternal(child);
		}
	}

	protected void BuildActivityTable(Transform TM)
	{
		if(!TM)
		{
			TM = selfTransform;
		}

		foreach(Transform child in TM)
		{
			GameObject childGo = child.gameObject;
			ActivityTable[childGo] = childGo.active;
			BuildActivityTable(child);
		}
	}

	public void ManualStart()
	{
		realStartGame = true;
		Start();
	}

	public void RealStartGame()
	{
		InRockFallMode = false;
		InAwardLevelStatus = false;
		PlayVehicleSound(VehicleSoundType.engineSound3, false, EngineSoundVolume, true);
		realStartGame = true;
		dragDirection = DragDirection.E_None;
	}
	
	protected override void Start ()
	{
		ShowEnergyBar(false);
		InAwardLevelStatus = false;
	    StartCutTest = false;
	
		if(!bHasStarted)
		{
		    playerCfg = UnityEngine.Object.Instantiate(playerCfgTemplate) as GameObject;
		    playerCfg.transform.parent = selfTransform;
		    playerBaseCfg = playerCfg.GetComponent<BaseVehicleCfg>();
			
			trackMgr = ssTrackManager.Instance;
			CheckLand = null;
			
			Protocol.StartGameData startData = ssPlayerInfo.Instance.StartGameDataParam;
			if(startData != null)
			{
				InitVehicleSkillParam(startData.astVehicleSkill);
			}
			
			if(PossessData.Native)
			{
				RacerID = ssPlayerInfo.CurRacerID;
				DrivenByRacer(RacerID);
				Protocol.VehiclePhyParam vehiclePhyParam = IsFriendVehicle ? friendVehiclePhyParam : ssPlayerInfo.Instance.RemoteVehiclePhyParam;
				if(ssGame.bGuest)
				{
					RacerID = (uint)EditorRacerID;
					ssPlayerProfile profile = ssPlayerProfile.Instance;
					DrivenByRacer(RacerID);

					VehicleID = (uint)EditorVehicleID;
					Init(profile.GetVehicleParam(VehicleID), profile.GetVehicleDeathModeParam(VehicleID));
				}
				else
				{
					Init(vehiclePhyParam);
				}
			}
			
			

			base.Start();

			PickupTester = selfTransform.Find("PickupTester").gameObject.rigidbody;
			PickupTesterCollider = selfTransform.Find("PickupTester").gameObject.GetComponent<BoxCollider>();
			m_OrigPlayerColliderSize = PickupTesterCollider.size;
			CutTesterRB = selfTransform.Find("CutTester").gameObject.rigidbody;

			SuperNo2GameObj = selfTransform.Find("SuperNo2Tester").gameObject;
			ClearNo2Mode();
			SuperNo2Tester = SuperNo2GameObj.rigidbody;
			
			string path = IsGhostRider ? "MeshWithAnim/Car_SoulMotor_Black/" : "MeshWithAnim/";
			Transform socket = meshObjTransform.Find(path + "LBLightGlowSocket");
            glowTrails[0] = ssGameWorld.Clone(BLightGlowEffectTemplate, socket);
			socket = meshObjTransform.Find(path + "RBLightGlowSocket");
			glowTrails[1] = ssGameWorld.Clone(BLightGlowEffectTemplate, socket);
			
			
			
			speedEffect.Init(meshObjTransform);
			
			LeftCollisionSocket = selfTransform.Find("LeftCollisionSocket").gameObject;
			RightCollisionSocket = selfTransform.Find("RightCollisionSocket").gameObject;
			m_LeftWindSocket = selfTransform.Find("Mesh/MeshWithAnim/LeftFlySocket").gameObject;
			m_RightWindSocket = selfTransform.Find("Mesh/MeshWithAnim/RightFlySocket").gameObject;

            SideCollisionEffect = UnityEngine.Object.Instantiate(SideCollisionEffectTemplate) as GameObject;
            SideCollisionEffect.transform.localPosition = ssUtil.ZeroVect;
			StopSideCollisionEffect(true);

			if(ssGameWorld.EnableComboEnergyMode && !PossessData.bPossessNPC)
			{
				AccumulateEnergy = 0;

				GameObject energyBar = ssGameWorld.Clone(playerBaseCfg.energyBarTemplate, selfTransform);

				this.energyBar = energyBar.GetComponent<EnergyBarUVPan>();

				EnergyFull = false;		
				
				energyProtectEffect = ssGameWorld.Clone(playerBaseCfg.protectedEffectTemplate, meshObjTransform);
                energyProtectEffect.SetActiveRecursively(false);
				bossBattleReviveShield = energyProtectEffect;
				
				energyProtectEffectBreak = ssGameWorld.Clone(playerBaseCfg.protectedEffectBreakTemplate, selfTransform);
				energyProtectEffectBreak.SetActiveRecursively(false);
			}
			
			if(!bossBattleDestroyEffect || !ghostRiderCarDestroyEffect)
			{
				if(playerBaseCfg.bossBattleDestroyEffect)
				{
					GameObject battleDestroyEffect = ssGameWorld.Clone(playerBaseCfg.bossBattleDestroyEffect, selfTransform);
					if(battleDestroyEffect)
					{
						battleDestroyEffect.SetActiveRecursively(false);
						
						if(ssGameWorld.Instance 
							&& ssGameWorld.Instance.IsInShootingMode)
						{
							bossBattleDestroyEffect = battleDestroyEffect;
						}
						
						ghostRiderCarDestroyEffect = battleDestroyEffect;
					}
				}
			}
			
			speedLine = ssGameWorld.Clone(speedLineTemplate, meshObjTransform);
			speedLine.SetActiveRecursively(false);
			enabledSpeedLine = false;
									
			frontBackColParticle = ssGameWorld.Clone(frontbackCollisionTemplate, meshObjTransform).GetComponent<ParticleSystem>();
			frontBackColParticle.playOnAwake = false;
			frontBackColParticle.loop = false;
			frontBackColParticle.Stop();
			
			if(CarAudioEffects != null)
			{
	            PlayVehicleSound(VehicleSoundType.engineSound1, true, EngineSoundVolume);
			}
			
			skyMat = GameObject.Find("Sky").renderer.material;

			HideAntiCollider();
			
			BuildActivityTable(null);
			
			bHasStarted = true;
			
			ulong bufferArray = 0;
			if(ssPlayerInfo.Instance.StartGameDataParam != null)
			{
				bufferArray = ssPlayerInfo.Instance.StartGameDataParam.ullBufferFlag;
			}
			
			EBufferType[] radarBuffers = new[]
							{
								EBufferType.EBT_RADAR,
								EBufferType.EBT_SCORE_ENHANCER,
								EBufferType.EBT_MASS_ENLARGER,
								EBufferType.EBT_EFFICIENT_GAS
							};
			
			bool flg = false;
			int len = radarBuffers.Length;
			
			for(int i = 0; i < len; ++i)
			{
				if(ssUtil.HasBuffer(bufferArray, radarBuffers[i]))
				{
					flg = true;	
					break;
				}
			}
			
			if(flg)
			{
				//判断自动增加道具
				if(ssVipData.m_VipLevel > 0)
				{
					for(int i = 0; i < ssVipData.m_VipFreeItemID.Count; i++)
					{
						uint itemid = ssVipData.m_VipFreeItemID[i];
						if(ssPlayerProfile.Instance.m_ItemData[itemid].iConsumeType == 1)
						{
							ssMailData.AddItem(itemid, 1);
						}
					}
				}
				foreach(ssItemInfo iteminfo in ssItemData.m_ItemList.Values)
				{
					if(iteminfo.bAutoUse && iteminfo.Count > 0)
					{
						ssPlayerInfo.Instance.UseItem(iteminfo.ID);
					}
				}
			}
			
			PrepareFakeVehicle();
			
			InitClearNearNpcCar();

			if(!ssGameWorld.Instance.IsInStationMode) {
				ShowShieldNormal(false);
			}

			if(!IsFriendVehicle) 
			{
				if(!breakUpEffectNormal && playerBaseCfg.friendRelayEffectNormal)
				{
					breakUpEffectNormal = ssGameWorld.Clone(playerBaseCfg.friendRelayEffectNormal, meshWithAnimTrans.parent.parent);
					if(breakUpEffectNormal)
					{
						breakUpEffectNormal.SetActiveRecursively(false);
					}
				}

				if(!breakUpEffectBoss && playerBaseCfg.friendRelayEffectBoss)
				{
					breakUpEffectBoss = ssGameWorld.Clone(playerBaseCfg.friendRelayEffectBoss, meshWithAnimTrans.parent.parent);
					if(breakUpEffectBoss)
					{
						breakUpEffectBoss.SetActiveRecursively(false);
					}
				}
			}
			AddAlarmLamp(this);
			InitTrafficCollisionEffect();
		}
		
		if(PlayerPrefs.HasKey("HelpFinished") && PlayerPrefs.GetInt("HelpFinished") == 0)
		{
			if(PlayerPrefs.HasKey("NoJump") && PlayerPrefs.GetInt("NoJump") == 0)
			{
				HNoJumpFinished = false;
			}
			if(PlayerPrefs.HasKey("GetMissile") && PlayerPrefs.GetInt("GetMissile") == 0)
			{
				HGetMissileFinished = false;
			}
		}
		busHins = ((Component)gameWorld.CameraA).GetComponentInChildren<BusHint>();
	}
	
	BusHint busHins;

	protected override void Update()
	{
		if(Input.touchCount < 1)
		{
			LeftBtnPressed = RightBtnPressed = false;
		}

		if(Time.deltaTime < 0.000001f)
			return;

		if(ssGameWorld.IsGameOver || BossBattleExploded)
		{
			if(InBossBattle)
			{
				if(IsJumping)
				{
					Velocity.y -= Gravity * Time.deltaTime;
				}
				bool bLocalDelta = false;
				Vector3 moveDelta = CalcMoveDelta(ref bLocalDelta);
				if(bLocalDelta)
				{
					moveDelta = selfTransform.root.TransformDirection(moveDelta);
				}
				Move(ref HitInfo, moveDelta.normalized, moveDelta.magnitude, false, 0);
				PostMove();
				UpdateMeshRotation();
			}
			return;
		}

		GasConsume();
		UpdateVelocity();
		base.Update();
		UpdatePossessState();
		UpdateSpeedLine();
		InfoUpdate();
		CheckRealStopSideCollisionEffect();
		IsMaxSpeed();
		VehicleSkillBuffer.UpdateAll(Time.deltaTime);
		dragDirection = DragDirection.E_None;

		if(ControlMode != EPlayerVehicleControlMode.PVCM_Drift && ssTrackManager.Instance.CornerConfig != null)
		{
			if(Position.z >= ssTrackManager.Instance.CornerTileGo.transform.localPosition.z)
			{
				if(FlyStatus)
				{
					BufferMgr.DeActiveBuffer(EBufferType.EBT_FLY);
				}
				ControlMode = EPlayerVehicleControlMode.PVCM_Drift;
				GameDataStaticMgr.IncDriftTimes();
				CreateCornerRoot();
				DriftTrack = ClosestSubTrack;
				DriftTrack = Mathf.Abs(DriftTrack - 2);
				selfTransform.position = DriftCfg.animStarters[DriftTrack].transform.position;
				Driftratio = 0f;
				rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2], Driftratio, true);
				rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2 + 1], 1f - Driftratio, true);
				rootMotion.Play(Velocity.z / DriftCfg.DriftSpeed * 0.5f + 0.5f, 0f);
				CurrentDriftLenth = 0f;
				BufferMgr.ActiveBuffer(EBufferType.EBT_DRIFT, this, transform.position);
				PlayVehicleSound(VehicleSoundType.driftSound, false, 1f);
			}
		}

		if(Position.z > ChangeCompassThreshold)
		{
			Vector3 compassOffset = new Vector3(0f, 0f, ChangeCompassThreshold);
			ssGameWorld.Instance.UpdateCompass(compassOffset, Vector3.zero, false);
			ssGameWorld.Instance.Compass.position = Vector3.zero;
			HidePlayerTrailEffect(1f);
		}

		if(ssPlayerInfo.Instance.NoCrack && !gameObject.CompareTag("PlayerVehicle"))
		{
			ssPlayerInfo.Instance.NoCrack = false;
		}

		UpdateFriendRelay();
		UpdateGhostRider();
		UpdateNoOilWarning();
	}

	void HidePlayerTrailEffect(float showTime = 1f)
	{
		foreach(GameObject effect in Instance.speedEffect.effects)
		{
			effect.SetActiveRecursively(false);
		}
		Invoke("ShowPlayerTrailEffect", showTime);
	}

	void ShowPlayerTrailEffect()
	{
		foreach(GameObject effect in Instance.speedEffect.effects)
		{
			effect.SetActiveRecursively(true);
		}
	}

	void IsMaxSpeed()
	{
		if(!beMaxSpeed && Velocity.z >= MaxSpeed - 0.5f)
		{
			MenuComponent<MenuInGame>.Instance.UIMaxSpeed(true);
			beMaxSpeed = true;
		}
		else if(beMaxSpeed && Velocity.z < MaxSpeed - 0.5f)
		{
			MenuComponent<MenuInGame>.Instance.UIMaxSpeed(false);
			beMaxSpeed = false;
		}
	}

	public void PickUpNo2InStationMode()
	{
		CarryNo2Num.Value++;
		CalcNo2AdditionMaxSpeed();
	}

	void LostNo2InStationMode()
	{
		if(ssGameWorld.Instance.StationModeMgr != null)
		{
			Protocol.LogicNitro nitroCfg = ssGameWorld.Instance.StationModeMgr.GetLogicNitroCfg();
			if(CarryNo2Num.Value > 0 && BeforeCollisionSpeed >= nitroCfg.wCollisionLoseSpeed && nitroCfg.dwCollisionLose > 0)
			{
				int dropNum = Mathf.Min(CarryNo2Num.Value, (int)nitroCfg.dwCollisionLose);
				CarryNo2Num.Value -= (int)nitroCfg.dwCollisionLose;
				if(CarryNo2Num.Value < 0)
				{
					CarryNo2Num.Value = 0;
				}
				GameDataStaticMgr.LoseNo2NumInStation.Value += dropNum;
				CalcNo2AdditionMaxSpeed();
				PlayTrafficCollisionEffct(TrafficCollisionEffectType.ETCET_DropNo2, dropNum);
			}
		}
	}

	void CalcNo2AdditionMaxSpeed()
	{
		if(ssGameWorld.Instance.StationModeMgr != null)
		{
			Protocol.LogicNitro nitroCfg = ssGameWorld.Instance.StationModeMgr.GetLogicNitroCfg();
			AdditionMaxSpeed = (long)nitroCfg.dwNitroSpeedUp * CarryNo2Num.Value;
			if(MaxSpeed > nitroCfg.wMaxSpeed)
			{
				AdditionMaxSpeed -= MaxSpeed - nitroCfg.wMaxSpeed;
			}
			if(AdditionMaxSpeed < 0f)
			{
				AdditionMaxSpeed = 0f;
			}
		}
	}

	void LostStationRedRubyNum()
	{
		if(GameDataStaticMgr.RedRubyNum.Value > 0 && ssGameWorld.Instance.StationModeMgr != null)
		{
			Protocol.LogicGetGem gemCfg = ssGameWorld.Instance.StationModeMgr.GetLogicGemCfg();
			if(gemCfg != null && gemCfg.dwCollisionLose > 0)
			{
				int dropNum = Mathf.Min(GameDataStaticMgr.RedRubyNum.Value, (int)gemCfg.dwCollisionLose);
				GameDataStaticMgr.RedRubyNum.Value -= (int)gemCfg.dwCollisionLose;
				if(GameDataStaticMgr.RedRubyNum.Value < 0)
				{
					GameDataStaticMgr.RedRubyNum.Value = 0;
				}
				GameDataStaticMgr.LoseRedRubyNumInStation.Value += dropNum;
				PlayTrafficCollisionEffct(TrafficCollisionEffectType.ETCET_DropRuby, dropNum);
			}
		}
	}

	void UpdateVelocity()
	{
		if(FlyStatus)
			return;

		if(!HasGas || ssGameWorld.Instance.EndByStationCondition)
		{
			if(Mathf.Abs(Velocity.z) < 0.1f)
			{
				Acceleration = 0f;
				Velocity.z = 0f;
			}
			else
			{
				Acceleration = -2f * Velocity.z;
			}
		}
		else
		{
			Acceleration = AccelerationCurve.Evaluate(Velocity.z * 110f / MaxSpeed) * AccelCoef;
			if(mBWindAccelStatus)
			{
				AdditionalAccel = WindAccelCurve.Evaluate(Velocity.z * 110f / MaxSpeed) * mWinAccelCoef.Value;
			}
			else
			{
				AdditionalAccel = 0f;
			}
			AdditionalAccel += BufferMgr.GetTotalAcceleration(Velocity.z);
			if(Velocity.z < MaxSpeed || AdditionalAccel < 0f)
			{
				Acceleration += AdditionalAccel;
			}
		}

		if(!bBeginAccel)
		{
			Acceleration *= StartAccelCoef;
		}

		if(mBeStartSideCollisionEffect)
		{
			if(Velocity.z > 10f)
			{
				Acceleration = Mathf.Min(Acceleration, 0.001f);
			}
			else if(HasGas)
			{
				Acceleration = 7f;
			}
		}

		if(!mBeStartSideCollisionEffect)
		{
			Acceleration = Mathf.Min(60f, Acceleration + Damping);
		}
		else
		{
			Acceleration = Mathf.Min(60f, Acceleration);
		}

		if(speedEffect != null)
		{
			if(!FlyStatus)
			{
				speedEffect.Show(AdditionAccel > 0f || AdditionalAccel >= 5f);
			}
			else
			{
				speedEffect.Show(false);
			}
		}
	}

	public void GetSocketTransforms(ref List<Transform> list, Transform trans, string name)
	{
		int len = trans.childCount;
		for(int i = 0; i < len; ++i)
		{
			Transform child = trans.GetChild(i);
			if(child.childCount > 0)
			{
				GetSocketTransforms(ref list, child, name);
			}
			if(child.name.Contains(name))
			{
				list.Add(child);
			}
		}
	}

	public override void OnRootMotionEnd()
	{
		ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
		gameWorld.UpdateCompass(trackMgr.CornerRoot.transform, true);
		DriftBuffer driftBuffer = BufferMgr.GetBufferItem(EBufferType.EBT_DRIFT) as DriftBuffer;
		if(driftBuffer)
		{
			driftBuffer.DriftStopEffects();
		}
		StopVehicleSound(VehicleSoundType.driftSound);
		EnableJump = true;
		base.OnRootMotionEnd();
		busHins.IsNoJump = false;
		GameDataStaticMgr.lastDriftTime = Time.time;
	}

	protected override void SwapCurTarSubTrack()
	{
		base.SwapCurTarSubTrack();
		mBWindAccelStatus = false;
		mWindAccelNPCIndex = -1;
	}

	protected override void OnMove(Vector3 MoveDelta)
	{
		base.OnMove(MoveDelta);

		Transform hitTrans = null;
		RaycastHit[] hits = PickupTester.SweepTestAll(MoveDelta.normalized, MoveDelta.magnitude);
		foreach(RaycastHit hit in hits)
		{
			hitTrans = hit.transform;
			if(hitTrans.CompareTag("PickupItem"))
			{
				ssPickupItem item = hitTrans.GetComponent<ssPickupItem>();
				PickUpItem(item);
			}
		}

		hits = CutTesterRB.SweepTestAll(MoveDelta.normalized, MoveDelta.magnitude);
		float cutInMinZ = Position.z + 2f;
		foreach(RaycastHit hit in hits)
		{
			CutTester cutTester = hit.transform.GetComponent<CutTester>();
			if(cutTester != null)
			{
				if(cutInMinZ < cutTester.Position.z)
				{
					cutTester.StartTestCutIn(selfTransform.position);
					if(MenuComponent<MenuToturialStart>.HasInstance)
					{
						MenuComponent<MenuToturialStart>.Instance.OnEnterChaRegion(hit.transform.gameObject);
					}
					break;
				}
			}
		}

		if(No2Mode)
		{
			hits = SuperNo2Tester.SweepTestAll(MoveDelta.normalized, MoveDelta.magnitude);
			foreach(RaycastHit hit in hits)
			{
				hitTrans = hit.transform;
				if(hitTrans.CompareTag("NPCVehicle"))
				{
					ssNPCVehicle npc = hitTrans.GetComponent<ssNPCVehicle>();
					if(!npc.CanBePossessed())
					{
						npc.Explode(this);
					}
				}
				else if(hitTrans.CompareTag("BarrablePickupItem"))
				{
					ssPickupItem item = hitTrans.GetComponent<ssPickupItem>();
					if(item != null)
					{
						PickUpItem(item);
					}
				}
			}
		}
	}

	public void AddPureEnergy(float deltaEnergy, Protocol.AddPowerEventID energyType, bool dataCollect = true)
	{
		if(!ssGameWorld.EnableComboEnergyMode
			|| InBossBattle
			|| EnergyFull
			|| PossessData.bPossessNPC
			|| ForbidEnergyAdd
			|| ssGameWorld.Instance.bIsInSkipGasStationAnim
			|| (!StartConsumeGas && !ssGameWorld.Instance.IsInStationMode)
			|| !IsSelfVehicle)
		{
			return;
		}

		float energy = AccumulateEnergy;
		if(energy < maxAccumulateEnergy)
		{
			energy += deltaEnergy;
			if(energy >= maxAccumulateEnergy)
			{
				energy = maxAccumulateEnergy;
				EnergyFull = true;
				GameDataStaticMgr.AddEnergy(energyType, energy - AccumulateEnergy, dataCollect);
				energy = 0f;
				AccumulateEnergy = 0f;
				ShowEnergyDestroyEffect();
			}
			else
			{
				GameDataStaticMgr.AddEnergy(energyType, energy - AccumulateEnergy, dataCollect);
				if(energy >= minDestroyEnergy && AccumulateEnergy < minDestroyEnergy)
				{
					AccumulateEnergy = energy;
					ShowEnergyDestroyEffect();
				}
				else
				{
					AccumulateEnergy = energy;
				}
			}

			if(energyBar != null)
			{
				energyBar.SetBarPos(energy / maxAccumulateEnergy);
			}
		}
	}

	public void AddEnergy(int comboTimes)
	{
		if(!ssGameWorld.EnableComboEnergyMode
			|| EnergyFull
			|| PossessData.bPossessNPC
			|| ForbidEnergyAdd
			|| (!StartConsumeGas && !ssGameWorld.Instance.IsInStationMode)
			|| !IsSelfVehicle)
		{
			return;
		}

		float energy = 0f;
		Protocol.StartGameData startData = ssPlayerInfo.Instance.StartGameDataParam;
		if(startData != null && startData.bHasComboModeCfg == 1)
		{
			Protocol.ComboModeCfg comboCfg = startData.stComboModeCfg;
			for(int i = (int)comboCfg.dwAddPowerValueComboNum - 1; i >= 0; --i)
			{
				if(comboTimes >= (long)comboCfg.astAddPowerComboArray[i].dwComboNum)
				{
					energy = comboCfg.astAddPowerComboArray[i].dwPowerValue / BossBattleHpRatio;
					break;
				}
			}
		}
		AddPureEnergy(energy, Protocol.AddPowerEventID.EAPEID_COMBO, true);
	}

	public void ShowEnergyBar(bool bShow)
	{
		if(!ssGameWorld.EnableComboEnergyMode)
			return;

		if(energyBar != null)
		{
			energyBar.ShowEnergyBar(IsSelfVehicle && bShow && !(sGasConsumeRefCount > 0));
		}
	}

	public void StartGiant()
	{
		if(energyBar)
		{
			energyBar.OnStartGiant();
		}
	}

	public void UpdateEnergyBar(bool UpdateProtectState = true)
	{
		if(!ssGameWorld.EnableComboEnergyMode || !IsSelfVehicle)
			return;

		if(energyBar != null)
		{
			energyBar.SetBarPos(AccumulateEnergy / maxAccumulateEnergy);
		}

		if(UpdateProtectState)
		{
			if(AccumulateEnergy == maxAccumulateEnergy)
			{
				EnergyFull = true;
			}
			else
			{
				ShowEnergyDestroyEffect();
			}
		}

		if(sGasConsumeRefCount > 0)
		{
			DisableAndStopEnergyAccum();
		}
	}

	public void FireEnergyBomb(float radius)
	{
		Collider[] hitItems = Physics.OverlapSphere(selfTransform.position, radius, ssVehicle.Layer);
		int nLen = hitItems.Length;
		for(int i = 0; i < nLen; ++i)
		{
			ssNPCVehicle hitVehicle = hitItems[i].transform.GetComponent<ssNPCVehicle>();
			if(hitVehicle != null)
			{
				bool bCanBePossessed = hitVehicle.CanBePossessed();
				if(!bCanBePossessed || (bCanBePossessed && !IsJumping))
				{
					hitVehicle.DestroyNPCCar(2.0f, false, true, DestroyType.EDT_ENERGY_BOMB);
					ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_ENERGYBOMB, Velocity.z, hitVehicle.transform.position);
				}
			}
		}
	}
	
	public GameObject ClearEffectTemplate;
	
	GameObject ClearEffectInst;
	Transform ClearSocket;
	float ClearRadius;
	
	/// <summary>
	/// 酷炫播放道具效果
	/// </summary>
	public void InitClearNearNpcCar()
	{
		ClearEffectTemplate = playerBaseCfg.ItemTimeReachedEffectTemplate;
		ClearRadius = playerBaseCfg.ItemTimeReachedClearRadius;
		ClearSocket = selfTransform.Find("Mesh");
		if(ClearSocket == null)
		{
			ClearSocket = selfTransform;
		}
		
		if(ClearEffectInst == null)
		{
			ClearEffectInst = ssGameWorld.Clone(ClearEffectTemplate, ClearSocket);
			ClearEffectInst.SetActiveRecursively(false);
		}
	}
	
	public void ClearNearNpcCar(float _radio = 1.0f)
	{
		if(!realStartGame || ssGame.bTutorial) {
			return;
		}


		if(ClearEffectInst == null)
		{
			ClearEffectInst = ssGameWorld.Clone(ClearEffectTemplate, ClearSocket);			
		}
		ClearEffectInst.SetActiveRecursively(true);
		Invoke("_HideClearNearNpcCarEffect", 0.5f);
		BufferMgr.StopComboCoolDown();
		
		Collider[] hitItems = Physics.OverlapSphere(selfTransform.position, ClearRadius * _radio, ssVehicle.Layer);
		int nLen = hitItems.Length;
		int effectiveCount = 0;
		if(nLen > 0) {
			for(int i = 0; i < nLen; ++i)
			{
				ssNPCVehicle hitVehicle = hitItems[i].transform.GetComponent<ssNPCVehicle>();
				if(hitVehicle != null)
				{
					bool bCanBePossessed = hitVehicle.CanBePossessed();
					if(!bCanBePossessed)
					{
						hitVehicle.DestroyNPCCar(2.0f, false, true, DestroyType.EDT_CLEARNPC);
						ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_DESTROY_ITEMTIMEREACHED, Velocity.z, hitVehicle.transform.position);
						effectiveCount++;
					}
				}
			}
		}
		
		GameDataStaticMgr.AddItemEffectInfo(EBufferType.EBT_ITEMTIME_REACHED, 0f, effectiveCount);
	}
	
	void _HideClearNearNpcCarEffect()
	{
		ClearEffectInst.SetActiveRecursively(false);
	}

	void InfoUpdate()
	{
		if(ssBossManager.Instance.ExcludeMileage())
		{
			BossMileage += Velocity.z * Time.deltaTime;
		}
		else if(InAwardLevelStatus)
		{
			AwardMileage += Velocity.z * Time.deltaTime;
			GameDataStaticMgr.AwardMileage += Velocity.z * Time.deltaTime;
			GameDataStaticMgr.fTotalAwardStageTime += Time.deltaTime * 1000;
			if(Time.time - lastMileageScoreUpdateTime > scoreUpdateInterval)
			{
				lastMileageScoreUpdateTime = Time.time;
				scoreMgr.AddScore(Protocol.ScoreType.EST_MILEAGE_AWARD, GameDataStaticMgr.AwardMileage, ssUtil.ZeroVect);
			}
		}
		else if(DriftStatus)
		{
			float driftDelta = Velocity.z * Time.deltaTime;
			GameDataStaticMgr.TotalDriftLength += driftDelta;
			CurrentDriftLenth += driftDelta;
			if(Time.time - lastMileageScoreUpdateTime > scoreUpdateInterval)
			{
				lastMileageScoreUpdateTime = Time.time;
				scoreMgr.AddScore(Protocol.ScoreType.EST_MILEAGE_DRIFT, GameDataStaticMgr.TotalDriftLength, ssUtil.ZeroVect);
			}
		}
		else
		{
			if(!ssGameWorld.Instance.bIsInSkipGasStationAnim)
			{
				TotalMileage += Velocity.z * Time.deltaTime;
				CurGasStationMileage += Velocity.z * Time.deltaTime;
			}
			if(Time.time - lastMileageScoreUpdateTime > scoreUpdateInterval)
			{
				lastMileageScoreUpdateTime = Time.time;
				if(ssGameWorld.Instance.IsInDFBossMode)
				{
					scoreMgr.AddScore(Protocol.ScoreType.EST_MILEAGE, ssGameWorld.Instance.fCurDistance, ssUtil.ZeroVect);
				}
				else
				{
					scoreMgr.AddScore(Protocol.ScoreType.EST_MILEAGE, TotalMileage, ssUtil.ZeroVect);
				}
			}
		}

		MaxMileage = Mathf.Max(TotalMileage, MaxMileage);
		GameDataStaticMgr.TotalMileage = MaxMileage;

		if(trackMgr.CanJump(Position.z))
		{
			EnableJump = false;
			if(!HNoJumpFinished && ssHelpManager.HelpRootCom)
			{
				HNoJumpFinished = ssHelpManager.HelpRootCom.HelpPause("NoJump", null);
			}
			busHins.IsNoJump = true;
			busHins.ClearData();
		}
	}

	public virtual void OnCutIn(Vector3 position)
	{
		if(EnableCha)
		{
			ssNPCVehicle.PlayPassingRandomSound();
			BufferMgr.ActiveBuffer(EBufferType.EBT_MINIBOOST, this, position);
		}
	}

	protected override void NoCollisionProcess()
	{
		if(bCollidingRightSide)
		{
			ActiveSideCollisionEffect(RightCollisionSocket);
			bCollidingRightSide = false;
		}
		else if(bCollidingLeftSide)
		{
			ActiveSideCollisionEffect(LeftCollisionSocket);
			bCollidingLeftSide = false;
		}
		else
		{
			StopSideCollisionEffect(false);
		}
	}

	void CheckSideCollisionEffect(RaycastHit HitInfo)
	{
		if(gameObject.active && HitInfo.transform.CompareTag("NPCVehicle"))
		{
			HitInfo.normal = gameWorld.Compass.InverseTransformDirection(HitInfo.normal);
			Direction dir = GetCollisionDir(HitInfo);
			if(dir == Direction.Left)
			{
				ActiveSideCollisionEffect(LeftCollisionSocket);
				PlayVehicleSound(VehicleSoundType.sidecollision, true, 1f);
			}
			else if(dir == Direction.Right)
			{
				ActiveSideCollisionEffect(RightCollisionSocket);
				PlayVehicleSound(VehicleSoundType.sidecollision, true, 1f);
			}
			else
			{
				StopSideCollisionEffect(false);
				if(dir == Direction.Front)
				{
					frontBackColParticle.transform.localPosition = frontBackCollisionEffectPos;
					if(!frontBackColParticle.isPlaying)
					{
						frontBackColParticle.Play();
						PlayVehicleSound(VehicleSoundType.skidSound, false, 1f);
						PlayVehicleSound(VehicleSoundType.frontCollision, false, 1f, true);
						if(IsGhostRider)
						{
							StopGhostRider();
						}
						if(ssGameWorld.Instance.IsInStationMode && !ssGameWorld.Instance.EndByStationCondition)
						{
							LostNo2InStationMode();
							LostStationRedRubyNum();
						}
					}
				}
				else if(dir == Direction.Back)
				{
					frontBackColParticle.transform.localPosition = -frontBackCollisionEffectPos;
					if(!frontBackColParticle.isPlaying)
					{
						frontBackColParticle.Play();
						PlayVehicleSound(VehicleSoundType.skidSound, false, 1f);
						PlayVehicleSound(VehicleSoundType.frontCollision, false, 1f, true);
					}
				}
			}
		}
		else if(mBeStartSideCollisionEffect)
		{
			StopSideCollisionEffect(false);
		}
	}

	void ActiveSideCollisionEffect(GameObject socket)
	{
		if(mBeStartSideCollisionEffect)
			return;

		SideCollisionEffect.transform.parent = socket.transform;
		SideCollisionEffect.transform.localPosition = ssUtil.ZeroVect;
		SideCollisionEffect.transform.localRotation = ssUtil.IdentityQuat;
		SideCollisionEffect.SetActiveRecursively(true);
		mBeStartSideCollisionEffect = true;
		bInDelayStopSideEffectState = false;
		PlayVehicleSound(VehicleSoundType.sidecollision, false, 1f);
		PlayAnimation("PlayerCar_ScratchShake", 1f, 1f);
	}

	void StopSideCollisionEffect(bool ForceStop = false)
	{
		if(!ForceStop && !mBeStartSideCollisionEffect)
			return;

		mBeStartSideCollisionEffect = false;
		if(ForceStop)
		{
			SideCollisionEffect.transform.parent = null;
			SideCollisionEffect.SetActiveRecursively(false);
			StopVehicleSound(VehicleSoundType.sidecollision);
		}
		else
		{
			bInDelayStopSideEffectState = true;
			SideCollisionEffect.transform.parent = null;
			StopSideEffectTime = Time.realtimeSinceStartup;
		}

		StopAnimation("PlayerCar_ScratchShake");
		Transform meshTrans = MeshWithAnimObject.transform;
		meshTrans.localPosition = ssUtil.ZeroVect;
		meshTrans.localEulerAngles = ssUtil.ZeroVect;
	}

	void CheckRealStopSideCollisionEffect()
	{
		if(!bInDelayStopSideEffectState || Time.realtimeSinceStartup - StopSideEffectTime < maxSideEffectDelayTime)
			return;

		bInDelayStopSideEffectState = false;
		SideCollisionEffect.transform.parent = null;
		SideCollisionEffect.SetActiveRecursively(false);
		StopVehicleSound(VehicleSoundType.sidecollision);
	}

	protected override bool ProcessFrontCollision(ssVehicle OtherVehicle, Vector3 hitNormal, bool bothNPC, ref bool bDestroyNPCVehicle, ref bool canBreakCombo)
	{
		bool bBounced = false;
		if(!OtherVehicle.DriftStatus)
		{
			PresentNPC presentNPC = OtherVehicle as PresentNPC;
			if(presentNPC != null)
			{
				bDestroyNPCVehicle = true;
				canBreakCombo = false;
			}
			else if(CanUseEnergyProtected())
			{
				UseEnergyEnergyProtected();
				bDestroyNPCVehicle = true;
				canBreakCombo = false;
			}
			else
			{
				bBounced = true;
				bDestroyNPCVehicle = false;
				canBreakCombo = true;

				Vector3 bounceVelocity = hitNormal * Velocity.magnitude * Bounciness;
				float otherMass = OtherVehicle.Mass * Bounciness;
				float oldSpeed = Velocity.z;
				float newSpeed = CaculateVelocity(Velocity.z, Mass, OtherVehicle.Velocity.z, otherMass);
				Velocity.z = Mathf.Clamp(newSpeed, CollisionSpeed, MaxSpeed * 1.1f);
				Velocity.x += bounceVelocity.x;

				int speedDebuff = (int)(oldSpeed / Velocity.z * 1000);
				if(GameDataStaticMgr.iSpeedDebuffMax < speedDebuff)
				{
					GameDataStaticMgr.iSpeedDebuffMax = speedDebuff;
				}
				if(GameDataStaticMgr.iSpeedDebuffMin > speedDebuff)
				{
					GameDataStaticMgr.iSpeedDebuffMin = speedDebuff;
				}

				if(!_InInclineState)
				{
					Velocity.y += bounceVelocity.y;
				}

				RestCollisionStayTime = MaxCollisionStayTime * Mathf.Clamp01(OtherVehicle.Mass / Mass * Bounciness);
				CollisionStayStartTime = Time.time;
				OtherVehicle.SetVelocity(OtherVehicle.GetVelocity() - bounceVelocity);
				BufferMgr.DeActiveBuffer(EBufferType.EBT_WINDACCEL);
			}
		}

		if(canBreakCombo)
		{
			if(Mathf.Abs(meshWithAnimTrans.eulerAngles.x) < 0.001f)
			{
				float ratio = Mathf.Min(1f, Mathf.Abs(Velocity.z / 350f));
				ratio = Mathf.Pow(ratio, 0.3f);
				PlayAnimation("PlayerCar_CollsionShake", ratio, 1f);
				OtherVehicle.PlayAnimation("PlayerCar_CollsionShake", ratio, 1f);
			}
		}
		return bBounced;
	}

	protected override bool ProcessCollision(RaycastHit HitInfo)
	{
		bool bCollided = false;
		BeforeCollisionSpeed = Velocity.z;
		bCollided |= base.ProcessCollision(HitInfo);
		if(!bCollided)
			return false;

		Transform hitTrans = HitInfo.transform;
		if(!bHasShield && !BeProtectedState && !No2Mode)
		{
			CutTester cutTester = hitTrans.GetComponent<CutTester>();
			if(cutTester == null)
				return bCollided;

			Direction dir = GetCollisionDir(HitInfo);
			float side = 0f;
			if(dir != Direction.Bottom)
			{
				if(dir == Direction.Left)
				{
					side = -1f;
				}
				else if(dir == Direction.Right)
				{
					side = 1f;
				}

				if(cutTester)
				{
					if(ssGameWorld.IsInSideTrack(cutTester.Position.x) * side <= 0f)
					{
						cutTester.StopTestCutIn();
						mComboPassCount = 0;
						GameDataStaticMgr.CollisionCount++;
					}
				}
			}
		}

		CheckSideCollisionEffect(HitInfo);
		return bCollided;
	}

	public override bool CollidedBy(ssVehicle Vehicle, RaycastHit HitInfo)
	{
		bool bHandled = false;
		Direction dir = GetCollisionDir(HitInfo);
		if(dir == Direction.Front && Velocity.z < 20f)
		{
			Velocity.z = 20f;
			Vehicle.Velocity.z = 10f;
			if(Mathf.Abs(meshWithAnimTrans.eulerAngles.x) < 0.01f)
			{
				float ratio = Mathf.Min(1f, Mathf.Abs(Velocity.z / 350f));
				ratio = Mathf.Pow(ratio, 0.3f);
				PlayAnimation("PlayerCar_CollsionShake", ratio, 1f);
			}
			PlayVehicleSound(VehicleSoundType.frontCollision, false, 1f, true);
			bHandled = true;
		}
		return bHandled;
	}

	protected override void ProcessControlImpl()
	{
		base.ProcessControlImpl();

		if(realStartGame)
		{
			float maxSoundSpeed = 150f;
			float soundSpeed = Mathf.Clamp(Velocity.z, 0f, maxSoundSpeed);
			float speedKmh = soundSpeed * 3.6f;
			if(speedKmh < EngineSoundSwitchCoef * InitialSpeed)
			{
				StopVehicleSound(VehicleSoundType.engineSound2);
				PlayVehicleSound(VehicleSoundType.engineSound1, true, EngineSoundVolume);
				SetVehicleSoundPitch(VehicleSoundType.engineSound1, 1f + soundSpeed * EngineVelocityPichCoef1);
				highSpeedLastTime = 0f;
			}
			else
			{
				highSpeedLastTime += Time.deltaTime;
				float volume = EngineSoundVolume;
				if(highSpeedLastTime > 0.5f)
				{
					volume *= Mathf.Clamp(EngineSoundVolume + 0.5f - highSpeedLastTime, 0.5f, EngineSoundVolume);
				}
				StopVehicleSound(VehicleSoundType.engineSound1);
				PlayVehicleSound(VehicleSoundType.engineSound2, true, volume);
				SetVehicleSoundPitch(VehicleSoundType.engineSound2, 1f + soundSpeed * EngineVelocityPichCoef1);
			}

			if(speedKmh > EngineSound3SwitchSpeed && PreVelocity.z * 3.6f < EngineSound3SwitchSpeed)
			{
				PlayVehicleSound(VehicleSoundType.engineSound3, false, EngineSoundVolume);
			}
		}

		Vector3 inputAccel = Input.acceleration;
		switch(ControlMode)
		{
		case EPlayerVehicleControlMode.PVCM_FLY:
		case EPlayerVehicleControlMode.PVCM_ConcentrateFire:
			if(mEnableInput)
			{
				if(LeftBtnPressed || dragDirection == DragDirection.E_Left)
				{
					bWant2TurnLeft = true;
					if(LastTurnDir != 1)
					{
						GameDataStaticMgr.iRaceLeftCount++;
						LastTurnDir = 1;
					}
				}
				else if(RightBtnPressed || dragDirection == DragDirection.E_Right)
				{
					bWant2TurnRight = true;
					if(LastTurnDir != 2)
					{
						GameDataStaticMgr.iRaceRightCount++;
						LastTurnDir = 2;
					}
				}
				else
				{
					LastTurnDir = 0;
				}
			}
			break;
		case EPlayerVehicleControlMode.PVCM_Normal:
			if(mEnableInput)
			{
				if(LeftBtnPressed)
				{
					bWant2TurnLeft = true;
					if(LastTurnDir != 1)
					{
						GameDataStaticMgr.iRaceLeftCount++;
						LastTurnDir = 1;
					}
				}
				else if(RightBtnPressed)
				{
					bWant2TurnRight = true;
					if(LastTurnDir != 2)
					{
						GameDataStaticMgr.iRaceRightCount++;
						LastTurnDir = 2;
					}
				}
				else
				{
					LastTurnDir = 0;
				}

				if(bJumpBtnDown)
				{
					bJumpBtnDown = false;
					bWant2Jump = true;
				}
			}
			break;
		case EPlayerVehicleControlMode.PVCM_Drift:
			bool bTurning = DriftCfg.bLeftCorner
				? (Input.GetKey(KeyCode.LeftArrow) || LeftBtnPressed)
				: (Input.GetKey(KeyCode.RightArrow) || RightBtnPressed);
			if(bTurning)
			{
				Driftratio += Time.deltaTime * DriftCfg.TurnVel;
			}
			Driftratio = Mathf.Clamp(Driftratio, 0f, 1f);
			rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2], Driftratio, true);
			rootMotion.EnableAnim(DriftCfg.PlayerVehicleDriftAnimName[DriftTrack * 2 + 1], 1f - Driftratio, true);
			SetVehicleSoundPitch(VehicleSoundType.driftSound, 1f + Velocity.z * DriftVelocityPitchCoef);
			break;
		}

		PreVelocity = GetVelocity();
		LastInputAccel = inputAccel;
	}

	protected override bool ProcessSpecialTrigger(Transform Trigger, ref float MoveDelta)
	{
		if(Trigger.name.Contains("SpeedUpOutTrigger"))
		{
			return true;
		}

		if(Trigger.name == AwardTrigger && InAwardLevelStatus)
		{
			LeaveAwardLevel();
			return true;
		}

		EnvCfg envCfg = Trigger.GetComponent<EnvCfg>();
		if(envCfg)
		{
			Trigger.collider.enabled = false;
			gameWorld.FadeInSpeed = envCfg.FadeInSpeed;
			gameWorld.FogColor = envCfg.FogColor;
			gameWorld.FogDensity = envCfg.FogDensity;
			gameWorld.FogStartDistance = envCfg.FogStartDistance;
			gameWorld.FogEndDistance = envCfg.FogEndDistance;
			gameWorld.StartCoroutine("UpdateFog");
			if(envCfg.skyTex)
			{
				Texture skyTex = envCfg.skyTex;
				skyMat.SetTexture("_MainTex", skyTex);
			}
			return true;
		}

		return base.ProcessSpecialTrigger(Trigger, ref MoveDelta);
	}

	public virtual void EnterFlyMode(float bufferlife, float flySpeed, bool generateCoin)
	{
		ControlMode = EPlayerVehicleControlMode.PVCM_FLY;
		IsJumping = false;
		bInitiativeJumping = false;
		Velocity.y = 0f;
		m_FlyDestHeight = ssPickupItemManager.Instance.FlyItemCfg.m_PlayerFlyHeight;
		fakeShadow.IsJumping = true;
		bHasShield = true;

		Vector3 center = PickupTesterCollider.center;
		center.y = 1f;
		PickupTesterCollider.size = ssPickupItemManager.Instance.FlyItemCfg.m_PlayerColliderSize;
		PickupTesterCollider.center = center;

		if(m_LeftWind == null)
		{
			m_LeftWind = UnityEngine.Object.Instantiate(ssPickupItemManager.Instance.FlyItemCfg.m_WindTemplate) as GameObject;
			m_LeftWind.transform.parent = m_LeftWindSocket.transform;
			m_LeftWind.transform.localScale = Vector3.one;
		}
		m_LeftWind.animation.Play("WingStart01");

		if(m_RightWind == null)
		{
			m_RightWind = UnityEngine.Object.Instantiate(ssPickupItemManager.Instance.FlyItemCfg.m_WindTemplate) as GameObject;
			m_RightWind.transform.parent = m_RightWindSocket.transform;
			m_RightWind.transform.localScale = Vector3.one;
		}
		m_RightWind.animation.Play("WingStart01");

		if(generateCoin)
		{
			ssPickupItemManager.Instance.FlyItemCfg.EnableGenerateCoin(bufferlife, flySpeed);
		}

		enterFlyModeChangeCamera.Value = false;
		if(ssBossManager.Instance == null || ssBossManager.Instance.CurrentBoss == null)
		{
			ssGameWorld.Instance.SmoothToCameraA();
			enterFlyModeChangeCamera.Value = true;
		}
	}

	public virtual void LeaveFlyMode()
	{
		ControlMode = EPlayerVehicleControlMode.PVCM_Normal;
		ResetSubTrack();
		IsJumping = true;
		bInitiativeJumping = true;
		InitiativeJumpStartTime = Time.time;
		JumpCDTimer = JumpCD;
		bHasShield = false;

		Vector3 center = PickupTesterCollider.center;
		center.y = -8f;
		PickupTesterCollider.size = m_OrigPlayerColliderSize;
		PickupTesterCollider.center = center;

		if(m_LeftWind)
		{
			if(UnityEngine.Random.value > 0.5f)
			{
				m_LeftWind.animation.Play("WingEnd01");
			}
			else
			{
				m_LeftWind.animation.Play("WingEnd02");
			}
		}

		if(m_RightWind)
		{
			if(UnityEngine.Random.value > 0.5f)
			{
				m_RightWind.animation.Play("WingEnd01");
			}
			else
			{
				m_RightWind.animation.Play("WingEnd02");
			}
		}

		UnityEngine.Object.Destroy(m_LeftWind, 1f);
		UnityEngine.Object.Destroy(m_RightWind, 1f);

		if(enterFlyModeChangeCamera.Value)
		{
			ssGameWorld.Instance.SmoothBackToPreviouCamera(0f, 2f);
			enterFlyModeChangeCamera.Value = false;
		}

		ssPickupItemManager.Instance.FlyItemCfg.DisableGenerateCoin();
	}

	void InitTrafficCollisionEffect()
	{
		if(IsSelfVehicle
			&& ssGameWorld.Instance
			&& ssGameWorld.Instance.IsInStationMode
			&& !ssGameWorld.Instance.IsInStationShootingMode
			&& playerBaseCfg.trafficCollisionEffect != null)
		{
			int len = playerBaseCfg.trafficCollisionEffect.Length;
			if(len > 0)
			{
				trafficCollisionEffect = new GameObject[len];
				for(int i = 0; i < len; ++i)
				{
					trafficCollisionEffect[i] = ssGameWorld.Clone(playerBaseCfg.trafficCollisionEffect[i], meshObjTransform);
					trafficCollisionEffect[i].SetActiveRecursively(false);
				}
			}
		}
	}

	public void PlayTrafficCollisionEffct(TrafficCollisionEffectType _type, int _dropNum)
	{
		if(trafficCollisionEffect != null)
		{
			int index = (int)_type;
			if(index >= 0 && index < trafficCollisionEffect.Length)
			{
				GameObject effect = trafficCollisionEffect[index];
				if(effect)
				{
					effect.SetActiveRecursively(true);
					Transform particleTrans = effect.transform.FindChild("Particle System");
					if(particleTrans)
					{
						ParticleSystem particle = particleTrans.GetComponent<ParticleSystem>();
						if(particle)
						{
							particle.Emit(_dropNum);
						}
					}
					ssGameWorld.Instance.StartCoroutine(HideTrafficCollisionEffct(effect));
				}
			}
		}
	}

	IEnumerator HideTrafficCollisionEffct(GameObject _eff)
	{
		if(_eff)
		{
			yield return new WaitForSeconds(3f);
			_eff.SetActiveRecursively(false);
		}
	}

	public void PlayerVehicleFrontHit()
	{
		frontBackColParticle.Play();
		float ratio = Mathf.Min(1f, Mathf.Abs(Velocity.z / 350f));
		ratio = Mathf.Pow(ratio, 0.3f);
		PlayAnimation("PlayerCar_CollsionShake", ratio, 1f);
		Velocity.z *= 0.5f;
	}

	static FloatCrypto noGasWarningRatio = new FloatCrypto(0f);
	static FloatCrypto noGasWarningValue = new FloatCrypto(0f);
	static FloatCrypto noGasWarningTimer = new FloatCrypto(0f);

	public static void SetNoGasWarningRatio(float _warningRatio)
	{
		noGasWarningRatio.Value = _warningRatio;
		noGasWarningValue.Value = 0f;
		noGasWarningTimer.Value = 0f;
	}

	void UpdateNoOilWarning()
	{
		if(ssGameWorld.Instance
			&& ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY
			&& noGasWarningRatio.Value > 0f)
		{
			if(noGasWarningValue.Value > 0f)
			{
				if(Gas <= noGasWarningValue.Value)
				{
					if(noGasWarningTimer.Value > 0f)
					{
						noGasWarningTimer.Value -= Time.deltaTime;
					}
					if(noGasWarningTimer.Value <= 0f)
					{
						noGasWarningTimer.Value = noOilWarningFrequency;
						if(MenuComponent<MenuInGame>.HasInstance)
						{
							MenuComponent<MenuInGame>.Instance.ShowPlayerHitedEffect(true);
						}
					}
				}
				else
				{
					noGasWarningTimer.Value = 0f;
				}
			}
			else
			{
				noGasWarningValue.Value = MaxFuelTankCapacity * noGasWarningRatio.Value;
			}
		}
	}

	public enum TrafficCollisionEffectType
	{
		ETCET_DropRuby = 0,
		ETCET_DropNo2 = 1,
		ETCET_Count = 2,
	}
	#endregion
}
