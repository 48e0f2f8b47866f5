/*
 * Runs the vehicle's timed buffers, which come in two kinds. The first kind are BufferItem clones
 * of prefabs, kept in a 48-slot array indexed by EBufferType. The second kind are special types
 * run by handler delegates, each with an on/off flag in a dictionary. Init clones the prefabs and,
 * after 0.1 s, plays and stops every effect once with effects and sound disabled, then may clear
 * cooldowns. ActiveBuffer sends special types to their handler and stores the returned flag; for
 * item types it checks the cooldown and plays the item with a life taken from CustomLife, the
 * shared static life table, or none. The static life and cooldown tables are shared by all
 * instances: SeverUpdateBufferLife fills them from server data and SaveUpdateBufferLife writes
 * lives back in milliseconds, while Update counts cooldowns down each frame.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ssBufferMgr : CommonMethodInterface
{
	public GameObject[] BufferItems;
	/// <summary>
	/// One slot per (int)EBufferType; a slot stays null when no prefab of that type is listed in
	/// BufferItems.
	/// </summary>
	private BufferItem[] realBufferItems = new BufferItem[48];
	public const float SCORE_EHANCER_FACTOR = 1.1f;//radar分数加成系数
	public const float EFFICIENT_GAS_FACTOR = 0.9f;//省钱罐头消耗系数
	public const float MASS_BUFFER_FACTOR = 0.9f;  //伸缩垃圾桶质量系数
	
	/// <summary>
	/// Per-type life in seconds, -1 for types the server data does not set; null until
	/// SeverUpdateBufferLife fills it, and ClearBufferLife sets it back to null.
	/// </summary>
	private static FloatCrypto[] bufferLife;
	/// <summary>
	/// Per-type cooldown length in seconds; it is the upper bound when Update clamps
	/// BufferCurCoolTime.
	/// </summary>
	public static  FloatCrypto[] BufferTotalCoolTime;
	/// <summary>
	/// Remaining cooldown in seconds per type; ActiveBuffer refuses an item type while this is
	/// above 0.
	/// </summary>
	public static  FloatCrypto[] BufferCurCoolTime;

	/// <summary>
	/// Guards Init, which Awake, Start, ActiveBuffer and SetBufferParam all call, so the prefabs
	/// are cloned only once.
	/// </summary>
	private bool bInit = false;
	
	public bool FinishPrePlayAllBuffers = false;
	
	/// <summary>
	/// While false, each item activation goes through BufferToHelp so the matching help screen can
	/// pause the game.
	/// </summary>
	private bool helpFinished = true;
	/// <summary>
	/// Handlers receive (activate flag, extra parameter) and return the new active state, which
	/// ActiveBuffer and DeActiveBuffer store in SpecialBufferState.
	/// </summary>
	private Dictionary<EBufferType, SpecialBufferHandler> SpecialBufferList = new Dictionary<EBufferType, SpecialBufferHandler>();
	private Dictionary<EBufferType, bool> SpecialBufferState = new Dictionary<EBufferType, bool>();
	
	/// <summary>
	/// Original item durations, -1 until a random-item handler first runs; deactivation restores
	/// the duration from these.
	/// </summary>
	float m_fInit_BigBoostDur = -1;
	float m_fInit_MagnitudeDur = -1;
	
	/// <summary>
	/// Because SeverUpdateBufferLife fills lives only when the table is null, clearing it lets the
	/// next server update load fresh values.
	/// </summary>
	public static void ClearBufferLife()
	{
		bufferLife = null;
	}
	
	public bool HelpFinished
	{
		set
		{
			helpFinished = value;
		}
	}
	
	BufferAdded uiBufferAdded
	{
		get
		{
			return ssGameWorld.Instance.uiBufferAdded;
		}
	}
	
	/// <summary>
	/// Returns null when there is no game world, so callers must check before use.
	/// </summary>
	public static ssBufferMgr Instance
	{
		get
		{
			if (ssGameWorld.Instance == null)
			{
				return null;
			}
			return ssGameWorld.Instance.BufferMgr;
		}		
	}
	/// <summary>
	/// An existing item slot decides first, then a registered special flag; unknown types and
	/// out-of-range values report false.
	/// </summary>
	public bool IsBufferActive(EBufferType type)
	{
		if ((int)type < realBufferItems.Length && realBufferItems[(int)type] != null)
		{
			return realBufferItems[(int)type].Active;
		}
		else if(SpecialBufferState.ContainsKey(type))
		{
			return SpecialBufferState[type];
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// The cooldown tables are created here after Init. That is early enough, because the pre-play
	/// coroutine waits 0.1 s before ClearAllBufferCoolDownTime touches them, and Update reads them
	/// every frame. Every special type starts inactive.
	/// </summary>
	void Awake()
	{
		Init();
		
		InitAllBufferCoolDownTime();

		SpecialBufferList[EBufferType.EBT_EMERGENT_GAS] = BufferHandler_EmergentGas;
		SpecialBufferState[EBufferType.EBT_EMERGENT_GAS] = false;
		
		SpecialBufferList[EBufferType.EBT_MAGNITUDE_GIFT] = BufferHandler_Magnitude_Gift;
		SpecialBufferState[EBufferType.EBT_MAGNITUDE_GIFT] = false;
	
		SpecialBufferList[EBufferType.EBT_SCORE_ENHANCER] = BufferHandler_Score_Enhancer;
		SpecialBufferState[EBufferType.EBT_SCORE_ENHANCER] = false;
		
		SpecialBufferList[EBufferType.EBT_EFFICIENT_GAS] = BufferHandler_Efficient_Gas;
		SpecialBufferState[EBufferType.EBT_EFFICIENT_GAS] = false;
		
		SpecialBufferList[EBufferType.EBT_EMERGENT_GAS_GIFT] = BufferHandler_EmergentGas_Gift;
		SpecialBufferState[EBufferType.EBT_EMERGENT_GAS_GIFT] = false;

		SpecialBufferList[EBufferType.EBT_SHIELD] = BufferHandler_Shield;
		SpecialBufferState[EBufferType.EBT_SHIELD] = false;
		
		SpecialBufferList[EBufferType.EBT_MASS_ENLARGER] = BufferHandler_MassEnlarger;
		SpecialBufferState[EBufferType.EBT_MASS_ENLARGER] = false;
		
		SpecialBufferList[EBufferType.EBT_RADAR] = BufferHandler_Radar;
		SpecialBufferState[EBufferType.EBT_RADAR] = false;
		
		//Rand Item
		SpecialBufferList[EBufferType.EBT_RAND_ITEM_SUPER_NITRO] = BufferHandler_Rand_SuperNitro;
		SpecialBufferState[EBufferType.EBT_RAND_ITEM_SUPER_NITRO] = false;
		
		SpecialBufferList[EBufferType.EBT_RAND_ITEM_MAGNITUDE] = BufferHandler_Rand_Magnitude;
		SpecialBufferState[EBufferType.EBT_RAND_ITEM_MAGNITUDE] = false;

		SpecialBufferList[EBufferType.EBT_RAND_ITEM_EMERGENT_GAS] = BufferHandler_Rand_EmergentGas;
		SpecialBufferState[EBufferType.EBT_RAND_ITEM_EMERGENT_GAS] = false;
		
		SpecialBufferList[EBufferType.EBT_EATGOLDADDOIL] = BufferHandler_EatGold_AddGas;
		SpecialBufferState[EBufferType.EBT_EATGOLDADDOIL] = false;

		SpecialBufferList[EBufferType.EBT_GAS_BUCKET_ITEM] = BufferHandler_Eat_GasBucket_Item;
		SpecialBufferState[EBufferType.EBT_GAS_BUCKET_ITEM] = false;

		SpecialBufferList[EBufferType.EBT_NITROGEN_ITEM] = BufferHandler_Nitrogen_Item;
		SpecialBufferState[EBufferType.EBT_NITROGEN_ITEM] = false;
	}

	void Init()
	{
		if (bInit)
		{
			return ;
		}
		bInit = true;
		
		BufferItem buffItem = null;
		GameObject go = null;
		
		foreach (GameObject item in BufferItems)
		{
            if(item != null)
            {
                go = GameObject.Instantiate(item) as GameObject;
                buffItem = go.GetComponent<BufferItem>();
                go.transform.parent = transform;
                // The slot comes from the clone's own Type, so if two prefabs share a type, the
                // later clone overwrites the earlier one.
                realBufferItems[(int)buffItem.Type] = buffItem;
            }
            else
            {
                // Null prefab entries are logged and skipped rather than stopping the loop.
                ssLogger.LogError(item);
            }
		}
        
		FinishPrePlayAllBuffers = false;
		// The pre-play waits 0.1 s instead of running now, so the other objects can finish
		// starting first.
		StartCoroutine(PrePlayCoroutine(0.1f));
	}
	
	/// <summary>
	/// Turns seconds into whole milliseconds, e.g. 2.5 s becomes 2500. Only these ten types are
	/// written, and nothing is written while the table is null.
	/// </summary>
	public void SaveUpdateBufferLife(ref Protocol.VehiclePhyParam param)
	{
		if(bufferLife == null)
		{
			return;
		}
		
		param.dwBigBoostTime          = (uint)(bufferLife[(int)EBufferType.EBT_BIGBOOST].Value               * 1000);
		param.dwMagnetTime            = (uint)(bufferLife[(int)EBufferType.EBT_MAGNITUDE].Value              * 1000);
		param.dwGhostTime             = (uint)(bufferLife[(int)EBufferType.EBT_GHOST].Value                  * 1000);
		param.dwSuperNitroTime        = (uint)(bufferLife[(int)EBufferType.EBT_SUPER_NITRO].Value            * 1000);
		param.dwMiniJetTime           = (uint)(bufferLife[(int)EBufferType.EBT_MINIBOOST].Value              * 1000);
		param.dwSpecialMiniBoostTime  = (uint)(bufferLife[(int)EBufferType.EBT_SPECIAL_MINIBOOST].Value      * 1000);
		param.dwLandMiniBoostTime     = (uint)(bufferLife[(int)EBufferType.EBT_LAND_MINIBOOST].Value         * 1000);
		param.dwCheckBoostTime        = (uint)(bufferLife[(int)EBufferType.EBT_CHECK_BOOST].Value            * 1000);
		param.dwShootTime             = (uint)(bufferLife[(int)EBufferType.EBT_CONCENTRATE_FIRE].Value       * 1000);
		param.dwFlyTime				  = (uint)(bufferLife[(int)EBufferType.EBT_FLY].Value                   * 1000);
	}
	
	/// <summary>
	/// The cooldown tables are made first, so the nuclear boom total below has somewhere to go.
	/// Lives are filled only when the table is null, so later calls leave existing values
	/// unchanged. Milliseconds become seconds, e.g. 3000 becomes 3.0.
	/// </summary>
	public void SeverUpdateBufferLife(Protocol.VehiclePhyParam param)
	{
		InitAllBufferCoolDownTime();
		
		if(bufferLife == null)
		{
			bufferLife = new FloatCrypto[48];
			for(int i = 0; i < 48; i ++)
			{
				bufferLife[i] = new FloatCrypto(-1);
			}
			bufferLife[(int)EBufferType.EBT_BIGBOOST].Value         = (float)param.dwBigBoostTime / 1000;
			bufferLife[(int)EBufferType.EBT_MAGNITUDE].Value        = (float)param.dwMagnetTime / 1000;
			bufferLife[(int)EBufferType.EBT_GHOST].Value            = (float)param.dwGhostTime / 1000;
			bufferLife[(int)EBufferType.EBT_SUPER_NITRO].Value      = (float)param.dwSuperNitroTime / 1000;
			bufferLife[(int)EBufferType.EBT_MINIBOOST].Value        = (float)param.dwMiniJetTime / 1000;
			bufferLife[(int)EBufferType.EBT_SPECIAL_MINIBOOST].Value= (float)param.dwSpecialMiniBoostTime / 1000;
			bufferLife[(int)EBufferType.EBT_LAND_MINIBOOST].Value   = (float)param.dwLandMiniBoostTime / 1000;
			bufferLife[(int)EBufferType.EBT_CHECK_BOOST].Value      = (float)param.dwCheckBoostTime / 1000;
			bufferLife[(int)EBufferType.EBT_CONCENTRATE_FIRE].Value = (float)param.dwShootTime / 1000;
			bufferLife[(int)EBufferType.EBT_FLY].Value              = (float)param.dwFlyTime / 1000;

			//漂移加速时间（106配置）
			Protocol.StartGameData startData = ssPlayerInfo.Instance.StartGameDataParam;
			if(startData != null)
			{
				if(startData.bHasComboModeCfg == 1)
				{
					Protocol.ComboModeCfg stComboModeCfg = startData.stComboModeCfg;
					// Drift and larger-transform buffers share the combo mode's dwLargerTime.
					bufferLife[(int)EBufferType.EBT_DRIFT].Value = (float)stComboModeCfg.dwLargerTime / 1000;
					bufferLife[(int)EBufferType.EBT_LARGER_TRANS].Value = (float)stComboModeCfg.dwLargerTime / 1000;
				}
				if(startData.bHasDFModeInfo == 1)
				{
					// The nuclear boom cooldown length comes from the DF mode data in
					// milliseconds, e.g. 45000 gives 45 s.
					BufferTotalCoolTime[(int)EBufferType.EBT_NUCLEAR_BOOM].Value = (float)startData.stDFModeInfo.dwNuclearBoomCDFlushTime / 1000;
				}
			}
		}
	}
	
	protected IEnumerator PrePlayCoroutine(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		PrePlayAllBuffers();
	}
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		
		// Each positive cooldown drops by the frame time and is clamped to [0, total]. For
		// example, 0.01 s left with deltaTime 0.016 clamps to 0 and logs completion once. A type
		// whose total is 0 also drops straight to 0.
		for(int i = 0; i < 48; i ++)
		{

			if(BufferCurCoolTime[i].Value > 0)
			{
				BufferCurCoolTime[i].Value -= Time.deltaTime;
				BufferCurCoolTime[i].Value = Mathf.Clamp(BufferCurCoolTime[i].Value,0, BufferTotalCoolTime[i].Value);
				if(BufferCurCoolTime[i].Value == 0)
				{
					ssLogger.Log(((EBufferType)i).ToString()+ " Cool Down Complete!");
				}
			}
		}
	}
	
	void InitAllBufferCoolDownTime()
	{
		if(BufferTotalCoolTime == null || BufferCurCoolTime == null)
		{
			BufferTotalCoolTime = new FloatCrypto[48];
			BufferCurCoolTime = new FloatCrypto[48];
			for(int i = 0; i < 48; i ++)
			{
				BufferCurCoolTime[i] = new FloatCrypto(0);
				BufferTotalCoolTime[i] = new FloatCrypto(0);
			}
		}
	}
	
	/// <summary>
	/// Only the remaining times are zeroed; the cooldown lengths stay in place.
	/// </summary>
	void ClearAllBufferCoolDownTime()
	{
		for(int i =0; i < 48; i ++)
		{
			BufferCurCoolTime[i].Value = 0;
		}
		
		ssLogger.Log("ClearAllBufferCoolDownTime");
	}
	
	/// <summary>
	/// The vehicle is taken from this object, or else from the player singleton. Inactive items,
	/// except emergent gas, are played and stopped at once with effects and sound switched off,
	/// then switched back on. Score and coins are enabled, cooldowns are cleared only in the INIT
	/// or ASK_NO2 timeline states, and the finished flag is set last.
	/// </summary>
	public void PrePlayAllBuffers()
	{
		ssPlayerVehicle veh = gameObject.GetComponent<ssPlayerVehicle>();
		if(!veh)
		{
			veh = ssPlayerVehicle.Instance;
		}
		
		foreach(BufferItem buf in realBufferItems)
		{
			if(buf && buf.Type != EBufferType.EBT_EMERGENT_GAS && !buf.Active)
			{
				buf.EnableEffect = false;
				buf.EnableSound = false;
				
				buf.PlayEffects(veh, ssUtil.ZeroVect, null, false);
				buf.StopEffects();
				
				buf.EnableEffect = true;
				buf.EnableSound = true;
			}
		}
		
		ssScoreMgr.Instance.EnableScoreAndCoin = true;
		if(ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.INIT || ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_NO2)
		{
			ClearAllBufferCoolDownTime();
		}
		FinishPrePlayAllBuffers = true;
	}

	/// <summary>
	/// Returns null for any type that has a special handler, even if an item slot exists for it.
	/// </summary>
	public BufferItem GetBufferItem(EBufferType type)
	{
		if (SpecialBufferList.ContainsKey(type))
		{
			return null;
		}
		
		return realBufferItems[(int)type];
	}
	
	/// <summary>
	/// Items are stopped repeatedly until they report inactive. The mass enlarger handler removes
	/// one stack per call, so it is deactivated until its flag turns false; other special types
	/// need one call.
	/// </summary>
	public void StopAll()
	{
		foreach(BufferItem buf in realBufferItems)
		{
			if(buf)
			{
				if(buf.Active  || buf.gameObject.active)
				{
					while(buf.Active)
					{
						buf.StopEffects();
					}
				}
			}
		}

		foreach(EBufferType key in SpecialBufferList.Keys)
		{
			//因为Mass会产生堆栈行为，所以需要一直停止到失效。
			if(key == EBufferType.EBT_MASS_ENLARGER)
			{
				while(SpecialBufferState[key])
				{
					DeActiveBuffer(key);
				}
			}
			else
			{
				if(SpecialBufferState[key])
				{
					DeActiveBuffer(key);
				}
			}
		}
	}
	
	/// <summary>
	/// A special type calls its handler only while its flag is false, so further activations are
	/// ignored while it is active. For a racer-skill mass enlarger, the handler's result is not
	/// stored: the stack count rises but the flag keeps its old value. Item types return the item,
	/// or null when the item is cooling down or has no slot.
	/// </summary>
	public BufferItem ActiveBuffer(EBufferType type, ssVehicle vehicle, Vector3 eventPos, bool bShowUI = true, bool bRacerSkill = false, float CustomLife = -1, bool byVehicleSkill = false, float Param2 = 0f)
	{
		Init();
		
		BufferItem buf = realBufferItems[(int)type];
		if (SpecialBufferList.ContainsKey(type))
		{
			if(!SpecialBufferState[type])
			{
				SpecialBufferHandler handler = SpecialBufferList[type];
				
				//处理碰撞职业技
				if(bRacerSkill && type == EBufferType.EBT_MASS_ENLARGER)
				{
					handler(true, 0f);
				}
				else
				{
					SpecialBufferState[type] = handler(true, Param2);
				}
			}
			
			return null;
		}
		else if(buf != null)
		{
			// A cooldown still running, e.g. 1.2 s left, makes the activation fail with null, and
			// no UI or effect is shown.
			if(BufferCurCoolTime[(int)type].Value > 0)
			{
				ssLogger.Log(buf.Type.ToString()+ " Do Dot Cool Down Complete!");
				return null;
			}
			
			if(bShowUI && uiBufferAdded != null)
			{
				uiBufferAdded.OnAddBuffer(type, null, 0, 0);
			}

			if(byVehicleSkill)
			{
				buf.VehicleSkillActive = true;
			}

			// The life passed on is CustomLife when positive, else the shared server life for this
			// type, else null.
			if(CustomLife > 0)
			{
				buf.PlayEffects(vehicle, eventPos, new FloatCrypto(CustomLife), byVehicleSkill);
			}
			else if(bufferLife != null)
			{
				buf.PlayEffects(vehicle, eventPos, bufferLife[(int)type], byVehicleSkill);
			}
			else
			{
				buf.PlayEffects(vehicle, eventPos, null, byVehicleSkill);
			}
			
			if(!helpFinished)
			{
				this.BufferToHelp(type);
			}
			
			return buf;
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Uses the player vehicle and its current position as the event position.
	/// </summary>
	public BufferItem ActiveBuffer(EBufferType type, bool bShowUI = true, bool bRacerSkill = false, float CustomLife = -1, bool byVehicleSkill = false, float param2 = 0f)
	{
		return ActiveBuffer(type, ssPlayerVehicle.Instance, ssPlayerVehicle.Instance.selfTransform.position, bShowUI, bRacerSkill, CustomLife, byVehicleSkill, param2);
	}
	
	/// <summary>
	/// The mass enlarger handler runs even when its flag is false, and its count never drops below
	/// zero. Its stored result stays true while stacks remain, which is why StopAll loops on it.
	/// </summary>
	public void DeActiveBuffer(EBufferType type)
	{
		if (SpecialBufferList.ContainsKey(type))
		{
			if(SpecialBufferState[type] || type == EBufferType.EBT_MASS_ENLARGER)
			{
				SpecialBufferHandler handler = SpecialBufferList[type];
				SpecialBufferState[type] = handler(false, 0f);
			}
			
			return ;
		}
		
		if (realBufferItems[(int)type] != null)
		{
			realBufferItems[(int)type].StopEffects();
		}
	}
	
	/// <summary>
	/// Passes the parameters to the item; types without a slot are ignored.
	/// </summary>
	public void SetBufferParam(EBufferType type, params object[] param)
	{
		Init();
		
		BufferItem buf = realBufferItems[(int)type];
		if( null != buf)
		{
			buf.SetParam(param);
		}
	}
	
	/// <summary>
	/// Only active items add to the sum; special types give no acceleration.
	/// </summary>
	public float GetTotalAcceleration(float fCurrentSpeed)
	{
		float fAcceleration = 0;
		foreach (BufferItem item in realBufferItems)
		{
			if (item != null && item.Active)
			{
				fAcceleration += item.GetAcceleration(fCurrentSpeed);
			}
		}
		
		return fAcceleration;
	}
	
	
	//emergent_gas
	bool BufferHandler_EmergentGas(bool bActive, float Param2 = 0)
	{
		// The handler returns false, so this type never stays active and every activation adds gas
		// again.
		if (bActive)
		{
            ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssPlayerVehicle.Instance.selfTransform.position);
            ssPlayerVehicle.Instance.AddGas(0.4f, false);
		}
		return false;
	}
	
	bool BufferHandler_Magnitude_Gift(bool bActive, float Param2 = 0)
	{
		BufferItem buf = GetBufferItem(EBufferType.EBT_MAGNITUDE);
		
		if (bActive)
		{
			// Multiplying by 1,000,000 makes the magnet last until deactivation divides it back,
			// e.g. 10 s becomes 10,000,000 s.
			buf.BufferDuration *= 1000000;
			realBufferItems[(int)EBufferType.EBT_MAGNITUDE].PlayEffects(ssPlayerVehicle.Instance, ssUtil.ZeroVect,null, false);
		}
		else
		{
			buf.BufferDuration /= 1000000;
			DeActiveBuffer(EBufferType.EBT_MAGNITUDE);
		}
		
		return bActive;
	}
	
	bool BufferHandler_Score_Enhancer(bool bActive, float Param2 = 0)	
	{
		return bActive;
	}
	
	bool BufferHandler_Efficient_Gas(bool bActive, float Param2 = 0)		
	{
		return bActive;
	}       

	bool BufferHandler_EmergentGas_Gift(bool bActive, float Param2 = 0)
	{
		if (bActive)
		{
			ssPlayerVehicle ppv = ssPlayerVehicle.Instance;
			// Gift gas is counted only when the possession data is not marked Self.
			if (!ppv.PossessData.Self)
			{
				ssPlayerVehicle.Instance.GiftGas++;
			}
		}
		return true;
	}

	bool BufferHandler_Shield(bool bActive, float Param2 = 0)
	{
		// The shield flag on the player vehicle follows the activation state directly.
		ssPlayerVehicle.Instance.bHasShield = bActive;
        return bActive;
	}
	
	//垃圾桶道具
	bool BufferHandler_MassEnlarger(bool bActive, float Param2 = 0)
	{
		ssPlayerVehicle ppv = ssPlayerVehicle.Instance;
		if (bActive)
		{
			// Each activation adds one stack; the type counts as active while any stack remains.
			ppv.MassBufferCount++;
		}
		else
		{
			if(ppv.MassBufferCount > 0)
			{
				ppv.MassBufferCount--;
			}
		}
		
		//如果质量系统没有效果则失效
		return (ppv.MassBufferCount > 0);
	}
	
	bool BufferHandler_Radar(bool bActive, float Param2 = 0f)
	{
		return bActive;
	}

	bool BufferHandler_Rand_SuperNitro(bool bActive, float Param2 = 0)
	{
		BufferItem buf = GetBufferItem(EBufferType.EBT_BIGBOOST);
		
		// The prefab's own duration is saved on first use, so it can be restored after the
		// random-item duration below.
		if(m_fInit_BigBoostDur < 0)
		{
			m_fInit_BigBoostDur = buf.BufferDuration;
		}
		
		if (bActive)
		{
			int iBigBoostDur = PlayerInfo.StartGameDataParam.iRandItemPara1;
			// The duration is given in milliseconds, e.g. 5000 becomes 5.0 s for this boost.
			buf.BufferDuration = iBigBoostDur / 1000.0f;
			buf.PlayEffects(ssPlayerVehicle.Instance, ssUtil.ZeroVect,  null, false);
		}
		else
		{
			buf.BufferDuration = m_fInit_BigBoostDur;
			DeActiveBuffer(EBufferType.EBT_BIGBOOST);
		}
		return bActive;
	}

	bool BufferHandler_Rand_Magnitude(bool bActive, float Param2 = 0)
	{
		// Works like the super nitro handler, but for the magnet item: it saves the original
		// duration, sets the duration from milliseconds, and restores it on deactivation.
		BufferItem buf = GetBufferItem(EBufferType.EBT_MAGNITUDE);
		
		if(m_fInit_MagnitudeDur < 0)
		{
			m_fInit_MagnitudeDur = buf.BufferDuration;
		}
		
		if (bActive)
		{
			int iMagnitudeDur = PlayerInfo.StartGameDataParam.iRandItemPara1;
			buf.BufferDuration = iMagnitudeDur / 1000.0f;
			buf.PlayEffects(ssPlayerVehicle.Instance, ssUtil.ZeroVect,  null, false);
		}
		else
		{
			buf.BufferDuration = m_fInit_MagnitudeDur;
			DeActiveBuffer(EBufferType.EBT_MAGNITUDE);
		}
		return bActive;
	}
	
	bool BufferHandler_Rand_EmergentGas(bool bActive, float Param2 = 0)
	{
		if (bActive)
		{
			int percent= PlayerInfo.StartGameDataParam.iRandItemPara1;
            ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssPlayerVehicle.Instance.selfTransform.position);
            // A percentage becomes a fraction, e.g. 30 becomes 0.3. The logged event amount is
            // that fraction of the maximum fuel capacity.
            float fPara = percent /100.0f;
			ssPlayerVehicle.Instance.AddGas(fPara, false);
			
			GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_RAND_ITEM, fPara * player.MaxFuelTankCapacity);
		}
		return false;
	}
	bool BufferHandler_EatGold_AddGas(bool bActive, float Param2 = 0)
	{
		if (bActive)
		{
			// Param2 is forwarded from ActiveBuffer and used as the gas fraction itself.
			ssPlayerVehicle.Instance.AddGas(Param2, false);
			GameDataStaticMgr.AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE.EGAGET_RCAR_SKILL, Param2 * player.MaxFuelTankCapacity);
		}
		return false;
	}

	bool BufferHandler_Eat_GasBucket_Item(bool bActive, float Param2 = 0)
	{
		// The handler does nothing when the world is missing or has ended by the station
		// condition. The refuel fraction stays 0 unless station mode uses the fast-burn rate
		// config.
		if(bActive && ssGameWorld.Instance && !ssGameWorld.Instance.EndByStationCondition)
		{
			float fProPoint = 0f;
			if(ssGameWorld.Instance.IsInStationMode && ssGameWorld.Instance.StationModeMgr != null)
			{
				Protocol.SingleRateCfg singleRateCfg = StationModeManager.GetCurSingleRateCfg();
				if(singleRateCfg.bLogicType == (int)Protocol.ENMFreeCSSingleRateType.ENMFCSSET_FASTBURN
					&& singleRateCfg.stLogicDetail != null && singleRateCfg.stLogicDetail.stLogicFastBurn != null)
				{
					Protocol.LogicFastBurn rSingleRateCfg = singleRateCfg.stLogicDetail.stLogicFastBurn;
					// The ratio is in thousandths, e.g. 250 gives 0.25.
					fProPoint = (int)rSingleRateCfg.dwRefuelRatio / 1000.0f;
				}
			}
			ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssPlayerVehicle.Instance.CachedTM.position);
			if (null != ssGameWorld.Instance && null != ssGameWorld.Instance.uiBufferAdded)
			{
				ssGameWorld.Instance.uiBufferAdded.OnAddBuffer(EBufferType.EBT_EMERGENT_GAS, null, 0, 0);				
			}
			ssPlayerVehicle.Instance.AddGas(fProPoint, true);
			// The recorded amount is fraction × capacity × 1000, e.g. 0.25 × 100 × 1000 = 25000.
			GameDataStaticMgr.AddItemEffectInfo(EBufferType.EBT_GAS_BUCKET_ITEM, 0, (int)(fProPoint * ssPlayerVehicle.Instance.MaxFuelTankCapacity * 1000), 0);
		}
		
		return false;
	}

	bool BufferHandler_Nitrogen_Item(bool bActive, float Param2 = 0)
	{
		if(bActive)
		{
			// NO2 pickup and the turbo buffer happen only in station mode, but the item effect is
			// recorded in every mode.
			if(ssGameWorld.Instance.IsInStationMode)
			{
				ssPlayerVehicle.Instance.PickUpNo2InStationMode();
				ssGameWorld.Instance.BufferMgr.ActiveBuffer(EBufferType.EBT_TURBO);
			}
			GameDataStaticMgr.AddItemEffectInfo(EBufferType.EBT_NITROGEN_ITEM, 0f, 0, 0);
		}

		return false;
	}

	void BufferToHelp(EBufferType type)
	{
		// Help shows only when a PlayerPrefs key named after the buffer type exists with value 0
		// and a help root is present.
		string helpItemType = type.ToString();
		if(PlayerPrefs.HasKey(helpItemType) && PlayerPrefs.GetInt(type.ToString()) == 0 && ssHelpManager.HelpRootCom != null)
		{
			ssHelpManager.HelpRootCom.HelpPause(helpItemType, null);
		}
	}
	
	/// <summary>
	/// Sets DisableCoolDown on the miniboost item, cast to MiniBoostBuffer.
	/// </summary>
	public void StopComboCoolDown()
	{
		(GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer).DisableCoolDown = true;
	}
}
