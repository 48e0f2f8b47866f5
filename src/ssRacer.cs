/*
 * Tracks the current racer's haste-fly skill and its boss-mode gas skills through the single
 * ssRacer instance, and records each skill use for the end-of-game report. CreateRacer builds the
 * instance and loads the skill's duration, cooldown and use count from the racer tables.
 * TriggerHasteFly starts a flight, and Update, which must be called from outside once a frame,
 * counts the flight and cooldown timers down and ends the flight. Each trigger appends a record to
 * useSkillInfo, which StopHasteFly completes and FillAntiAddonData copies into EndGameData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;

public class ssRacer
{
    // 玩家技能
    public class CryptoRacerSkillStatInfo
	{
		IntCrypto _dwSkillID = new IntCrypto(0);
		public int dwSkillID { get{ return _dwSkillID.Value; } set{ _dwSkillID.Value = value; } }
		
		IntCrypto _dwSkillBeginTime = new IntCrypto(0);
		
		public int dwSkillBeginTime { get{ return _dwSkillBeginTime.Value; } set{ _dwSkillBeginTime.Value = value; } }
		
		IntCrypto _dwSkillEndTime = new IntCrypto(0);
		public int dwSkillEndTime { get{ return _dwSkillEndTime.Value; } set{ _dwSkillEndTime.Value = value; } }
		
		IntCrypto _dwStatPara1 = new IntCrypto(0);
		public int dwStatPara1 { get{ return _dwStatPara1.Value; } set{ _dwStatPara1.Value = value; } }
		
		IntCrypto _dwStatPara2 = new IntCrypto(0);
		public int dwStatPara2 { get{ return _dwStatPara2.Value; } set{ _dwStatPara2.Value = value; } }
		
		IntCrypto _dwStatPara3 = new IntCrypto(0);
		public int dwStatPara3 { get{ return _dwStatPara3.Value; } set{ _dwStatPara3.Value = value; } }
	}
	
    // 加速飞行
    CryptoRacerSkillStatInfo hasteFlyAntiAddOnData = null;
    /// <summary>
    /// Uses left for this racer instance; decremented on each trigger and never raised again in
    /// this class.
    /// </summary>
    IntCrypto hasteFlyTimes = new IntCrypto(0); // 次数限制
    /// <summary>
    /// Remaining seconds of the current flight; a value above zero means a flight is running, as
    /// IsInHasteFly reports.
    /// </summary>
    FloatCrypto hasteFlyTimer = new FloatCrypto(0);
    /// <summary>
    /// Flight duration and cooldown in seconds, converted from the table's millisecond values by
    /// InitHasteFlyData.
    /// </summary>
    FloatCrypto hasteFlyTime = new FloatCrypto(0);
    /// <summary>
    /// Counts down from cooldown plus duration at trigger time, so the cooldown runs alongside the
    /// flight and ends cooldown seconds after a full flight.
    /// </summary>
    FloatCrypto hasteFlyCdTimer = new FloatCrypto(0);
    FloatCrypto hasteFlyCdTime = new FloatCrypto(0);
    FloatCrypto totalHasteFlyTime = new FloatCrypto(0);

    /// <summary>
    /// Set by RefillGas after its first success, which limits that skill to one refill per ssRacer
    /// instance.
    /// </summary>
    BoolCrypto hasRefillGas = new BoolCrypto(false); // 是否补充体力
    
    // 记录用过的技能
    List<CryptoRacerSkillStatInfo> useSkillInfo = new List<CryptoRacerSkillStatInfo>();

    #region Singleton
    
    static ssRacer instance = null;
    public static void CreateRacer()
    {
        // Each call replaces any previous instance, discarding its timers and recorded skill uses.
        instance = new ssRacer();
        
        // Skill data is read only here, so the racer info and the game world must be ready before
        // CreateRacer is called.
        instance.InitHasteFly();
    }

    public static void DestroyRacer()
    {
        // Instance returns null from here until the next CreateRacer.
        instance = null;
    }

    public static ssRacer Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    #region Public

    // 加速飞行
    public int HasteFlyTimes
    {
        get
        {
            return hasteFlyTimes.Value;
        }
    }
    public float HasteFlyCdTime
    {
        get
        {
            // Reports the full span counted by hasteFlyCdTimer: a 3 s flight with a 5 s cooldown
            // gives 8.
            return hasteFlyCdTime.Value + hasteFlyTime.Value;
        }
    }
    public float HasteFlyCurCdTime
    {
        get
        {
            return hasteFlyCdTimer.Value;
        }
    }
    public float TotalHasteFlyTime
    {
        get
        {
            return totalHasteFlyTime.Value;
        }
    }
    public bool IsInHasteFly
    {
        get
        {
            return hasteFlyTimer.Value > 0;
        }
    }

    void InitHasteFly()
    {
        // Data loads only when a game world exists and the current racer info belongs to the
        // player's selected racer; otherwise every value stays 0 and TriggerHasteFly's duration
        // check keeps the skill unusable.
        if (ssGameWorld.Instance &&
            ssRacerInfo.CurRacerInfo != null && ssRacerInfo.CurRacerInfo.dwID == ssPlayerInfo.CurRacerID)
        {
            // Boss mode reads the DF skill table, where haste fly has ID 5; other modes read the
            // normal table with ID 12. Only the first matching entry is used.
            if (ssGameWorld.Instance.IsInDFBossMode)
            {
                for (int i = 0; i < ssRacerInfo.CurRacerInfo.bDFSkillInfoNum; ++i)
                {
                    RacerDFSkillInfo info = ssRacerInfo.CurRacerInfo.astRacerDFSkillInfo[i];
                    if (info.bID == 5 /* EMRSI_DF_HASTE_FLY */)
                    {
                        InitHasteFlyData((int)info.dwPara1, (int)info.dwPara2, (int)info.dwPara3);
                        
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < ssRacerInfo.CurRacerInfo.bSkillInfoNum; ++i)
                {
                    RacerSkillInfo info = ssRacerInfo.CurRacerInfo.astRacerSkillInfo[i];
                    if (info.bID == 12 /* EMRSP_HASTE_FLY */)
                    {
                        InitHasteFlyData(info.iPara1, info.iPara2, info.iPara3);
                        
                        break;
                    }
                }
            }
        }
    }

    void InitHasteFlyData(int _hasteFlyTime, int _hasteFlyCdTime, int _hasteFlyTimes)
    {
        // Table values are milliseconds: 3000 becomes 3.0 seconds.
        hasteFlyTime.Value = _hasteFlyTime * 0.001f;
        hasteFlyCdTime.Value = _hasteFlyCdTime * 0.001f;
        hasteFlyTimes.Value = _hasteFlyTimes;
    }

    public void TriggerHasteFly()
    {
        bool bInBossBattle = ssPlayerVehicle.Instance.InBossBattle;
        // A missing game world counts as no-gas mode, which blocks triggering, so the
        // ssGameWorld.Instance access inside the branch below never sees null.
        bool bIsNoGasMode = !ssGameWorld.Instance || ssGameWorld.Instance.bIsInSkipGasStationAnim;
        
        // A flight starts only when uses remain, neither flight nor cooldown is running, and a
        // positive duration was loaded.
        if (!bInBossBattle && 
            !bIsNoGasMode &&
            hasteFlyTimes.Value > 0 && hasteFlyCdTimer.Value <= 0 && hasteFlyTimer.Value <= 0 && hasteFlyTime.Value > 0)
        {
            --hasteFlyTimes.Value;
            
            hasteFlyTimer.Value = hasteFlyTime.Value;
            // With a 3 s flight and a 5 s cooldown, hasteFlyTimer becomes 3 and hasteFlyCdTimer 8.
            hasteFlyCdTimer.Value = hasteFlyCdTime.Value + hasteFlyTime.Value;
             
            // The fly buffer's parameters are reset before it is activated for the flight's
            // duration.
            ssBufferMgr.Instance.SetBufferParam(EBufferType.EBT_FLY, false);
            ssBufferMgr.Instance.ActiveBuffer(EBufferType.EBT_FLY, true, true, hasteFlyTime.Value);
            
            if (MenuComponent<MenuInGame>.HasInstance)
            {
                MenuComponent<MenuInGame>.Instance.ShowFriendRelayProgress();
            }
            
            if (MenuComponent<MenuInGame>.HasInstance)
            {
                MenuComponent<MenuInGame>.Instance.StartBigBoost(false, false, EBufferType.EBT_RacerHasteFly);
            }

            // Opens a new record for this use; hasteFlyAntiAddOnData keeps pointing at it so
            // UpdateHasteFly and StopHasteFly can finish it.
            hasteFlyAntiAddOnData = new CryptoRacerSkillStatInfo();
            useSkillInfo.Add(hasteFlyAntiAddOnData);
            
            hasteFlyAntiAddOnData.dwSkillID = ssGameWorld.Instance.IsInDFBossMode ? 5 /* EMRSI_DF_HASTE_FLY */ : 12 /* EMRSP_HASTE_FLY */;
            hasteFlyAntiAddOnData.dwSkillBeginTime = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds;
            // Para1 and Para2 start at the current forward speed truncated to int; Para3 holds the
            // starting mileage until StopHasteFly turns it into distance covered.
            hasteFlyAntiAddOnData.dwStatPara1 = (int)ssPlayerVehicle.Instance.Velocity.z;
            hasteFlyAntiAddOnData.dwStatPara2 = (int)ssPlayerVehicle.Instance.Velocity.z;
            hasteFlyAntiAddOnData.dwStatPara3 = (int)ssPlayerVehicle.Instance.GetRunMileage();
        }
    }

    /// <summary>
    /// Waits the cooldown length in seconds, then sets the cooldown duration itself to 0, after
    /// which HasteFlyCdTime and later triggers count only the flight time.
    /// </summary>
    IEnumerator ResetHasteFlyCd()
    {
        yield return new WaitForSeconds(hasteFlyCdTime.Value);
        
        hasteFlyCdTime.Value = 0;
    }

    void UpdateHasteFly()
    {
        // While the game is paused neither timer advances.
        if (! ssGame.Paused)
        {
            if (hasteFlyTimer.Value > 0f)
            {
                hasteFlyTimer.Value -= Time.deltaTime;
                if (hasteFlyTimer.Value <= 0f)
                {
                    // 技能赛停止
                    StopHasteFly();
                }
                else
                {
                    if (hasteFlyAntiAddOnData != null)
                    {
                        // Keeps the highest forward speed seen during the flight in Para1.
                        hasteFlyAntiAddOnData.dwStatPara1 = Mathf.Max(hasteFlyAntiAddOnData.dwStatPara1, (int)ssPlayerVehicle.Instance.Velocity.z);
                        
                        hasteFlyAntiAddOnData.dwStatPara1 = Mathf.Max(hasteFlyAntiAddOnData.dwStatPara1, (int)ssPlayerVehicle.Instance.Velocity.z);
                    }
                    
                    if (MenuComponent<MenuInGame>.HasInstance)
                    {
                        // Shows the remaining fraction: 1.5 s left of 3 s gives 0.5; a zero
                        // duration shows 1 instead of dividing by zero.
                        MenuComponent<MenuInGame>.Instance.UpdateFriendRelayProgress(hasteFlyTime.Value > 0f ? hasteFlyTimer.Value / hasteFlyTime.Value : 1f);
                    }
                }
            }
            
            // The cooldown keeps counting after the flight has stopped and is clamped to 0 when it
            // runs out, so HasteFlyCurCdTime never reports a negative value.
            if (hasteFlyCdTimer.Value > 0f)
            {
                hasteFlyCdTimer.Value -= Time.deltaTime;
                if (hasteFlyCdTimer.Value <= 0f)
                {
                    // 技能赛CD结束
                    hasteFlyCdTimer.Value = 0f;
                    hasteFlyTimer.Value = 0;
                }
            }
        }
    }

    public void StopHasteFly()
    {
        // 技能赛停止
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            MenuComponent<MenuInGame>.Instance.HideFriendRelayProgress();
        }
        
        // Only the flight timer is cleared; the cooldown keeps running, so an early stop does not
        // allow an immediate retrigger.
        hasteFlyTimer.Value = 0;
        
        if (hasteFlyAntiAddOnData != null)
        {
            hasteFlyAntiAddOnData.dwSkillEndTime = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds;
            
            // Para3 becomes the distance covered: a start mileage of 1200 and an end mileage of
            // 1500 give 300.
            hasteFlyAntiAddOnData.dwStatPara3 = (int)ssPlayerVehicle.Instance.GetRunMileage() - hasteFlyAntiAddOnData.dwStatPara3;
            
            // Adds the flight's length in milliseconds.
            GameDataStaticMgr.fTotalNormalZeroGasConsumeTime += hasteFlyAntiAddOnData.dwSkillEndTime - hasteFlyAntiAddOnData.dwSkillBeginTime;
            
            // Clearing the reference means a second stop call leaves the finished record
            // unchanged.
            hasteFlyAntiAddOnData = null;
        }
    }

    public void SetHasteFlyEnableState(bool _enalbe)
    {
        // The state is forwarded to the menu only while uses remain.
        if (hasteFlyTimes.Value > 0 && MenuComponent<MenuInGame>.HasInstance)
        {
            MenuComponent<MenuInGame>.Instance.SetRacerSKillEnableState_HasteFly(_enalbe);
        }
    }
	
	// BOSS模式的补充体力
	public bool RefillGas()
	{
        // Applies only to the player's own vehicle in DF boss mode, and at most once per ssRacer
        // instance.
        if (ssPlayerVehicle.Instance && ssPlayerVehicle.Instance.IsSelfVehicle && ssGameWorld.Instance.IsInDFBossMode &&
			!hasRefillGas.Value && ssRacerInfo.CurRacerInfo != null)
		{
			for (int i = 0; i < ssRacerInfo.CurRacerInfo.bDFSkillInfoNum; ++i)
			{
				RacerDFSkillInfo info = ssRacerInfo.CurRacerInfo.astRacerDFSkillInfo[i];
				
				if (info.bID == 2 /* EMRSI_DF_REFILL_GAS */)
				{
					// dwPara1 is in thousandths of the tank: 250 gives 0.25, a quarter of
					// MaxFuelTankCapacity.
					float fPer = info.dwPara1 * 0.001f;
					
					GameDataStaticMgr.AddGasEvent(ENMGAMEADDGASEVENTTYPE.EGAGET_RACER_SKILL, fPer * ssPlayerVehicle.Instance.MaxFuelTankCapacity);
					
					ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssPlayerVehicle.Instance.CachedTM.position);
					
					if (MenuComponent<MenuInGame>.HasInstance)
						MenuComponent<MenuInGame>.Instance.StartBigBoost(true);
					ssPlayerVehicle.Instance.AddGas(fPer, true);
					
					hasRefillGas.Value = true;
					
					// Returns true only when the refill was applied; no matching skill, an earlier
					// refill or another mode all return false.
					return true;
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Unlike RefillGas, this method keeps no once-only flag and does not stop at the first match,
	/// so each DF entry with ID 3 adds its share of gas on every call, as long as the vehicle has
	/// not died in the boss battle.
	/// </summary>
	public void BossIncreaseHp()
	{
		if (ssPlayerVehicle.Instance && ssPlayerVehicle.Instance.IsSelfVehicle && ssGameWorld.Instance.IsInDFBossMode &&
			 ssRacerInfo.CurRacerInfo != null && ! ssPlayerVehicle.Instance.HasDieInBossBattle)
		{
			for (int i = 0; i < ssRacerInfo.CurRacerInfo.bDFSkillInfoNum; ++i)
			{
				RacerDFSkillInfo info = ssRacerInfo.CurRacerInfo.astRacerDFSkillInfo[i];
				
				if (info.bID == 3 /* EMRSI_DF_INC_HP */)
				{
					float fPer = info.dwPara1 * 0.001f;
					
					GameDataStaticMgr.AddGasEvent(ENMGAMEADDGASEVENTTYPE.EGAGET_RACER_SKILL, fPer * ssPlayerVehicle.Instance.MaxFuelTankCapacity);
					
					ssAudioManager.Instance.playVoice(VoiceType.EVT_ADDOIL, ssPlayerVehicle.Instance.CachedTM.position);
		
					if (MenuComponent<MenuInGame>.HasInstance)
						MenuComponent<MenuInGame>.Instance.StartBigBoost(false, false, EBufferType.EBT_RacerAddBossBattleHp);
					ssPlayerVehicle.Instance.AddGas(fPer, true);
				}
			}
		}
	}

    public void Update()
    {
        UpdateHasteFly();
    }

    #endregion

    #region ssFlightMission
    public void FillAntiAddonData(ref EndGameData _endGameData)
    {
        if (_endGameData != null)
        {
            // Copies at most as many records as the report array holds; any extra uses are logged
            // and dropped.
            var min = Mathf.Min(_endGameData.astRacerSkillStatInfo.Length, useSkillInfo.Count);
            if (min < useSkillInfo.Count)
            {
                ssLogger.LogError("use too many racer skill!!!");
            }

            for (int i = 0; i < min; i++)
            {
                CryptoRacerSkillStatInfo _RacerSkillStatInfo = useSkillInfo[i];
                if (_RacerSkillStatInfo != null)
                {
                    // Records are written from the report's current count onward, and that count
                    // advances once per copied record; null entries are skipped.
                    RacerSkillStatInfo RacerSkillStatInfo = _endGameData.astRacerSkillStatInfo[_endGameData.bRacerSkillStatNum];
                    _endGameData.bRacerSkillStatNum += 1;
                    // The int values are cast to uint, so a negative value such as a backward
                    // speed wraps to a large number.
                    RacerSkillStatInfo.dwSkillID = (uint)_RacerSkillStatInfo.dwSkillID;
                    RacerSkillStatInfo.dwSkillBeginTime = (uint)_RacerSkillStatInfo.dwSkillBeginTime;
                    RacerSkillStatInfo.dwSkillEndTime = (uint)_RacerSkillStatInfo.dwSkillEndTime;
                    RacerSkillStatInfo.dwStatPara1 = (uint)_RacerSkillStatInfo.dwStatPara1;
                    RacerSkillStatInfo.dwStatPara2 = (uint)_RacerSkillStatInfo.dwStatPara2;
                    RacerSkillStatInfo.dwStatPara3 = (uint)_RacerSkillStatInfo.dwStatPara3;
                }
            }
        }
    }
    #endregion
}
