/*
 * Runs the station game mode from the start parameters held by ssPlayerInfo. Static helpers fetch
 * the current station, rate and local level configs. Initialize turns the rate config into a
 * shooting flag, boss id, item generator, score type and list of end conditions. Each frame,
 * Update advances the item generator and, until the world reports an end by station condition,
 * stores the elapsed time and updates every end condition. GetStationData gives the live value for
 * each condition type. Initialize must precede Update, and OnEndGame removes the UI hooks and
 * low-gas warning ratio set up for the round.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StationModeManager
{
    public enum StationSocreType
    {
        NoScore = 0,
        NormalModeScore = 1,
        BossModeScore = 2,
    }

    public StationItemGenerateMgr ItemGereateMgr;

    public List<EndConditionBase> listEndCondition = new List<EndConditionBase>();

    /// <summary>
    /// Holds one OnBossEventEnd delegate per boss-HP end condition built in InitializeEndCondition;
    /// it is created on first need and cleared on each Initialize.
    /// </summary>
    public List<dfBaseEvent.dfEventDelegate> bossEventEndDelegateList;

    /// <summary>
    /// True when the rate config turns on the DF mode flag or names a boss; it gates StartShooting,
    /// EndShooting and the boss-mode score type.
    /// </summary>
    public bool IsCurStationShooting;
    public StationSocreType ScoreType;

    private BoolCrypto _HasGasConsumeEndCondition = new BoolCrypto(false);

    private IntCrypto curStationBossId = new IntCrypto(0);//Protocol.SingleStationGameCfg->dwBossID
    private IntCrypto stationTimeSinceCountDown = new IntCrypto(0);// the game CurTime

    public bool HasGasConsumeEndCondition()
    {
        return _HasGasConsumeEndCondition.Value;
    }

    public bool IsCurStationBoss
    {
        get
        {
            // A boss id of 0 means the station has no boss.
            return curStationBossId.Value != (int)0;
        }
    }

    public uint CurStationBossId
    {
        get
        {
            return (uint)curStationBossId.Value;
        }
    }

    public uint StationTimeSinceCountDown
    {
        get
        {
            return (uint)stationTimeSinceCountDown.Value;
        }
    }

    /// <summary>
    /// Returns 0 when there is no start parameter or it carries no station data.
    /// </summary>
    public static int GetStarLevel()
    {
        int bStartRateID = 0;
        if (ssPlayerInfo.Instance.StartGameDataParam != null && ssPlayerInfo.Instance.StartGameDataParam.bHasStationStartParam > 0)
        {
            bStartRateID = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.bStartRateID;
        }
        return bStartRateID;
    }

    /// <summary>
    /// Returns the rate config stored inside the current station game config, or null when that
    /// config is missing.
    /// </summary>
    public static Protocol.SingleRateCfg GetCurSingleRateCfg()
    {
        int starRate = StationModeManager.GetStarLevel();
        Protocol.SingleStationGameCfg singleStationCfg = GetCurSingleStationGameCfg();
        if (singleStationCfg != null)
        {
            return singleStationCfg.stRateCfg;
        }
        return null;
    }

    /// <summary>
    /// Missing station data is logged but not thrown, so callers get null and must handle it
    /// themselves.
    /// </summary>
    public static Protocol.SingleStationGameCfg GetCurSingleStationGameCfg()
    {
        Protocol.SingleStationGameCfg singleStationCfg = null;
        if (ssPlayerInfo.Instance.StartGameDataParam != null && ssPlayerInfo.Instance.StartGameDataParam.bHasStationStartParam > 0)
        {
            singleStationCfg = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
        }

        if (singleStationCfg == null || singleStationCfg.stRateCfg == null)
        {
            ssLogger.LogError("StartGameDataParam has no Station Info. Cur RaceMode = " + ssPlayerInfo.m_RaceMode.ToString());
        }
        return singleStationCfg;
    }

    /// <summary>
    /// Looks up the local level config by start station id. An unknown id or a star id at or beyond
    /// bRateNum is only logged, and the config, possibly null, is still returned.
    /// </summary>
    public static Protocol.SingleStationCfg GetCurSingleStationLocalCfg()
    {
        int bStartRateID = 0;
        uint wStartStationID = 0;
        if (ssPlayerInfo.Instance.StartGameDataParam != null && ssPlayerInfo.Instance.StartGameDataParam.bHasStationStartParam > 0)
        {
            wStartStationID = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.wStartStationID;
            bStartRateID = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.bStartRateID;
        }

        Protocol.SingleStationCfg cfg = ssLevelData.GetLevelCfg(wStartStationID);
        if (cfg == null)
        {
            ssLogger.LogError("There are no StationID " + wStartStationID);
        }
        else if (bStartRateID >= cfg.bRateNum)
        {
            ssLogger.LogError("There are no Star Level(" + bStartRateID + ") in StationID " + wStartStationID);
        }
        return cfg;
    }

    /// <summary>
    /// Order matters: the shooting flag and boss id are set before CalaScoreType and StartShooting,
    /// which read them. The boss delegate list is cleared before InitializeEndCondition refills it,
    /// so a repeated Initialize does not keep the previous round's delegates.
    /// </summary>
    public void Initialize()
    {
        stationTimeSinceCountDown.Value = (int)0;

        int starRate = StationModeManager.GetStarLevel();
        Protocol.SingleStationGameCfg singleStationCfg = GetCurSingleStationGameCfg();
        Protocol.SingleRateCfg rateCfg = GetCurSingleRateCfg();

        // For example, bIsDFMode 0 with dwBossID 7 still gives a shooting station with boss id 7.
        IsCurStationShooting = (singleStationCfg.bIsDFMode != 0) || (singleStationCfg.dwBossID != 0);
        curStationBossId.Value = (int)singleStationCfg.dwBossID;

        ItemGereateMgr = new StationItemGenerateMgr();
        ItemGereateMgr.Initialize(rateCfg.dwFormationID);

        if (bossEventEndDelegateList != null)
        {
            bossEventEndDelegateList.Clear();
        }
        InitializeEndCondition(rateCfg.stEndConds, rateCfg.stLogicDetail);
        if (ssNPCVehicleManager.Instance != null)
        {
            // Level is assigned 0, 1, … up to bNPCCarLevel in turn, so it ends at bNPCCarLevel;
            // with bNPCCarLevel 2 it is set three times.
            for (int i = 0; i <= rateCfg.bNPCCarLevel; ++i)
            {
                ssNPCVehicleManager.Instance.Level = i;
            }
        }

        CalaScoreType(rateCfg);

        StartShooting();
    }

    public Protocol.LogicNitro GetLogicNitroCfg()
    {
        Protocol.SingleRateCfg rateCfg = GetCurSingleRateCfg();

        // The nitro logic block is returned only when the logic type is 8 and both nested objects
        // exist.
        if (rateCfg.bLogicType == 8 && rateCfg.stLogicDetail != null && rateCfg.stLogicDetail.stLogicNitro != null)
        {
            return rateCfg.stLogicDetail.stLogicNitro;
        }

        return null;
    }

    public Protocol.LogicGetGem GetLogicGemCfg()
    {
        Protocol.SingleRateCfg rateCfg = GetCurSingleRateCfg();

        // As with nitro, the gem logic block is returned only for logic type 3.
        if (rateCfg.bLogicType == 3 && rateCfg.stLogicDetail != null && rateCfg.stLogicDetail.stLogicGetGem != null)
        {
            return rateCfg.stLogicDetail.stLogicGetGem;
        }

        return null;
    }

    /// <summary>
    /// Any win condition whose parameter type is 2 turns scoring on; which kind depends only on
    /// IsCurStationShooting, so further matching conditions write the same value again. With no
    /// such condition, or a null config, the type stays NoScore.
    /// </summary>
    private void CalaScoreType(Protocol.SingleRateCfg LevelCfg)
    {
        ScoreType = StationSocreType.NoScore;
        if (LevelCfg != null)
        {
            for (int i = 0; i < LevelCfg.stWinConds.bCondNum; ++i)
            {
                if (LevelCfg.stWinConds.astConds[i].bParamType == 2)
                {
                    if (IsCurStationShooting)
                    {
                        ScoreType = StationSocreType.BossModeScore;
                    }
                    else
                    {
                        ScoreType = StationSocreType.NormalModeScore;
                    }
                }
            }
        }
    }

    private void StartShooting()
    {
        // Starts the boss-battle entry as a coroutine with a 3-second argument and hooks the HP
        // display to the gas-consumption notifications.
        if (IsCurStationShooting && ssGameWorld.Instance)
        {
            if (ssPlayerVehicle.Instance)
            {
                ssGameWorld.Instance.StartCoroutine(ssPlayerVehicle.Instance.TryEnterBossBattle(true, 3f));
            }

            ssGameWorld.Instance.StartCoroutine(RegisterUIFunctionInShootingMode(true));
        }
    }

    private void EndShooting()
    {
        if (IsCurStationShooting && ssGameWorld.Instance)
        {
            // On boss stations the player vehicle is not told to exit the boss battle here; only
            // the UI hooks are removed.
            if (!IsCurStationBoss && ssPlayerVehicle.Instance)
            {
                ssPlayerVehicle.Instance.ExitBossBattle();
            }
            ssGameWorld.Instance.StartCoroutine(RegisterUIFunctionInShootingMode(false));
        }
    }

    private IEnumerator RegisterUIFunctionInShootingMode(bool _add)
    {
        // If the in-game menu does not exist yet, the coroutine waits a single 0.033-second step
        // once before using its instance.
        if (!MenuComponent<MenuInGame>.HasInstance)
        {
            yield return new WaitForSeconds(0.033f);
        }
        if (_add)
        {
            ssGameWorld.NotifyStartConsumeGas += MenuComponent<MenuInGame>.Instance.ShowHP;
            ssGameWorld.NotifyStopConsumeGas += MenuComponent<MenuInGame>.Instance.HideHP;
        }
        else
        {
            // Removal mirrors the additions above, so Start and End must pair up for each round to
            // leave the notifications as they were.
            ssGameWorld.NotifyStartConsumeGas -= MenuComponent<MenuInGame>.Instance.ShowHP;
            ssGameWorld.NotifyStopConsumeGas -= MenuComponent<MenuInGame>.Instance.HideHP;
        }
    }

    private void InitializeEndCondition(Protocol.JudgeConds stEndConds, Protocol.LogicCfgUnion stLogicDetail)
    {
        // Clearing the list and the gas flag first means reinitialising rebuilds the conditions
        // rather than adding to the old ones.
        listEndCondition.Clear();
        _HasGasConsumeEndCondition.Value = false;
        // Each of the first bCondNum entries becomes one end-condition object, chosen by its
        // parameter type.
        for (int i = 0; i < stEndConds.bCondNum; i++)
        {
            Protocol.JudgeCond cond = stEndConds.astConds[i];
            switch ((Protocol.ENMCONDPARAMTYPE)(cond.bParamType))
            {
                case Protocol.ENMCONDPARAMTYPE.ECPT_RUNTIME:
                    EndConditionTimeLimit timeLimit = new EndConditionTimeLimit();
                    timeLimit.Initialize(cond.dwParamValue);
                    listEndCondition.Add(timeLimit);
                    break;
                case Protocol.ENMCONDPARAMTYPE.ECPT_MILAGE:
                    EndConditionMileageLimit mileageLimit = new EndConditionMileageLimit();
                    mileageLimit.Initialize(cond.dwParamValue);
                    listEndCondition.Add(mileageLimit);
                    break;
                case Protocol.ENMCONDPARAMTYPE.ECPT_FUEL:
                    EndConditionGasConsume gasLimit = new EndConditionGasConsume();
                    gasLimit.Initialize(cond.dwParamValue);
                    _HasGasConsumeEndCondition.Value = true;
                    listEndCondition.Add(gasLimit);
                    // Enables the low-gas warning at a 0.2 ratio; OnEndGame sets it back to 0.
                    ssPlayerVehicle.SetNoGasWarningRatio(0.2f);
                    break;
                case Protocol.ENMCONDPARAMTYPE.ECPT_CPSPEED:
                    EndConditionCheckPointSpeed CPSpeed = new EndConditionCheckPointSpeed();
                    // The checkpoint-speed condition is initialised only when logic details exist,
                    // but it is added to the list either way.
                    if (stLogicDetail != null)
                    {
                        CPSpeed.Initialize(cond.dwParamValue, stLogicDetail.stLogicCPSpeed);
                    }
                    listEndCondition.Add(CPSpeed);
                    break;
                case Protocol.ENMCONDPARAMTYPE.ECPT_HP:
                    EndConditionHp endHp = new EndConditionHp();
                    endHp.Initialize(cond.dwParamValue);
                    listEndCondition.Add(endHp);
                    break;
                case Protocol.ENMCONDPARAMTYPE.ECPT_BOSSHP:
                    EndConditionBossHp endBossHp = new EndConditionBossHp();
                    if (bossEventEndDelegateList == null)
                    {
                        bossEventEndDelegateList = new List<dfBaseEvent.dfEventDelegate>();
                    }
                    // The boss condition's OnBossEventEnd is kept in bossEventEndDelegateList so
                    // that boss-event end notifications can reach it.
                    bossEventEndDelegateList.Add(new dfBaseEvent.dfEventDelegate(endBossHp.OnBossEventEnd));
                    endBossHp.Initialize(cond.dwParamValue);
                    listEndCondition.Add(endBossHp);

                    break;
                // Every other parameter type becomes a statistics-count condition that receives
                // the whole condition record.
                default:
                    EndConditionStatisticsNum stNum = new EndConditionStatisticsNum();
                    stNum.Initialize(cond);
                    listEndCondition.Add(stNum);
                    break;
            }
        }
    }

    public void Update(float deltaTime)
    {
        // The item generator keeps updating after the station has ended; only the time and end
        // conditions stop.
        ItemGereateMgr.Update();

        if (ssGameWorld.Instance.EndByStationCondition)
        {
            return;
        }

        // The float total game time is truncated to whole units, e.g. 12.7 is stored as 12.
        stationTimeSinceCountDown.Value = (int)GameDataStaticMgr.TotalGameTime;

        for (int i = 0; i < listEndCondition.Count; i++)
        {
            listEndCondition[i].Update(deltaTime);
        }
    }

    /// <summary>
    /// Returns the current value that end and win conditions compare against their parameter
    /// values; unknown types give 0.
    /// </summary>
    public float GetStationData(Protocol.ENMCONDPARAMTYPE ConditionType)
    {
        float _State = 0f;
        switch (ConditionType)
        {
            case Protocol.ENMCONDPARAMTYPE.ECPT_MILAGE:
                _State = ssPlayerVehicle.Instance.GetRunMileage();
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_ACCUCOMBO:
                _State = GameDataStaticMgr.RealComboCount;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_SCORE:
                _State = GameDataStaticMgr.Score;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_GEMNUM:
                _State = GameDataStaticMgr.RedRubyNum.Value;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DESTROYNUM:
                _State = GameDataStaticMgr.DestroyedCarNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_CONTCOMBO:
                _State = GameDataStaticMgr.MaxComboChaCount;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_NITRONUM:
                _State = ssPlayerVehicle.Instance.CarryNo2Num.Value;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_BARRIERNUM:
                _State = GameDataStaticMgr.RoadBlockNum.Value;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_GOLDNUM:
                _State = GameDataStaticMgr.TotalCoinCount;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_RUNTIME:
                _State = StationTimeSinceCountDown;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_FUEL:
                // Fuel is per-mille of the tank: 30 gas in a 60 tank gives 500; a capacity of 0 or
                // less gives 0.
                _State = ssPlayerVehicle.Instance.MaxFuelTankCapacity > 0 ? ssPlayerVehicle.Instance.Gas / ssPlayerVehicle.Instance.MaxFuelTankCapacity * 1000f : 0f;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_HP:
                {
                    // HP conditions read the same gas-to-capacity per-mille as fuel.
                    float maxGas = ssPlayerVehicle.Instance.MaxFuelTankCapacity;
                    if (maxGas > 0)
                    {
                        _State = ssPlayerVehicle.Instance.Gas / maxGas * 1000f;
                    }
                    else
                    {
                        _State = 0f;
                    }
                }
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_USENUCLEAR:
                _State = GameDataStaticMgr.Instance != null ? GameDataStaticMgr.Instance.iUseNuclearBoomNum : 0;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_DESTROYBCAR:
                _State = GameDataStaticMgr.NpcBattleDestroyCarNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_HITNUM:
                _State = GameDataStaticMgr.PlayerHitedNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_AVOIDMISSILE:
                _State = GameDataStaticMgr.HitedByMissileNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_FULLHPTIME:
                // If the player has taken damage, the intact time is used; otherwise the whole
                // station time counts as full-HP time.
                _State = ssPlayerVehicle.Instance.HasTakeDamage ? GameDataStaticMgr.IntactTime : StationTimeSinceCountDown;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_AVOIDCANNON:
                _State = GameDataStaticMgr.HitedByBossBullet;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_DESTROYOIL:
                _State = GameDataStaticMgr.KillOilCanNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_DESTROYARMY:
                _State = GameDataStaticMgr.KillArmedLocomotiveNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_AVOIDOIL:
                _State = GameDataStaticMgr.HitedByOilCanNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_AVOIDARMY:
                _State = GameDataStaticMgr.HitedByArmedLocomotiveNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_AVOIDLASER:
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_AVOIDFIRE:
                // Laser and fire conditions share one value, the laser hit time scaled by 1000.
                _State = GameDataStaticMgr.HitedByLaserTime * 1000f;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_AVOIDFIST:
                _State = GameDataStaticMgr.HitedByMissileNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_DF_HITBYCAR:
                _State = GameDataStaticMgr.NpcBattleHitedByCarNum;
                break;
            case Protocol.ENMCONDPARAMTYPE.ECPT_BOSSHP:
                // Boss HP is per-mille of max HP, e.g. 250 of 1000 gives 250. A non-positive max
                // HP gives 1, and with no boss the value stays 0.
                if (ssGameWorld.Instance && ssGameWorld.Instance.EventManager.BossMecha != null)
                {
                    float bossMaxHp = ssGameWorld.Instance.EventManager.BossMecha.MaxHP;
                    if (bossMaxHp > 0)
                    {
                        _State = ssGameWorld.Instance.EventManager.BossMecha.HP / bossMaxHp * 1000f;
                    }
                    else
                    {
                        _State = 1f;
                    }
                }
                break;
            default:
                _State = 0f;
                break;
        }

        return _State;
    }

    public void OnEndGame()
    {
        // Removes the shooting-mode UI hooks and turns off the low-gas warning that a fuel end
        // condition may have enabled.
        EndShooting();
        ssPlayerVehicle.SetNoGasWarningRatio(0);
    }

    public void StartBossEvent()
    {
        // Adds the station boss event only when a game world exists and the station has a nonzero
        // boss id.
        if (ssGameWorld.Instance && IsCurStationBoss)
        {
            ssGameWorld.Instance.EventManager.AddStationBossEvent();
        }
    }
}
