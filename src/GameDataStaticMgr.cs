/*
 * Collects gameplay statistics for one race session and packs them into Protocol records, one
 * CheckPointStatData per stage. One component instance is stored in the static `instance` field in
 * Awake, and it owns the per-stage records and some per-run collections. Many other counters are
 * static properties backed by IntCrypto or FloatCrypto wrappers, so they stay alive between
 * instances. During play, gameplay code calls the static Add, Inc and Fill methods. OnLevelUp
 * closes the current stage through UpdateGameData and opens a new record, and OnGameFinish closes
 * the last one. ClearData resets the static counters, and Clear also drops the instance and its
 * stage list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Protocol;

/// <summary>
/// Component holding the per-run statistics. Most entry points are static and reach this object
/// through `instance`, so calls made before Awake or after Clear/Destroy skip the instance-owned
/// parts.
/// </summary>
public class GameDataStaticMgr : CommonMethodInterface
{
    /// <summary>
    /// Starting value for running minimums. A fresh minimum of 10000000 is larger than any real
    /// sample, so the first sample replaces it, and ClearData puts minimum trackers back to this
    /// value.
    /// </summary>
    public const int MinValue = 10000000;

    /// <summary>
    /// Pickup record for one item id, kept in ItemPickUpInfoTable.
    /// </summary>
    public class ItemPickUpInfo
    {
        /// <summary>
        /// Resets every field for reuse. SpawnTime is stamped with the milliseconds since level
        /// start, which is 0 when no manager instance exists.
        /// </summary>
        public void Init(int _id)
        {
            Num = 0;
            ItemId = _id;
            Pos = Vector3.zero;
            SpawnTime = GameDataStaticMgr.SinceLevelStartMilliSeconds;
            RaceProgress = 0;
            BossStage = 0;
            PickUpTime = 0u;
            LuckyValue = 0u;
        }
        /// <summary>
        /// Sets only the id and the count. The other fields keep their language defaults: a zero
        /// vector and zeros.
        /// </summary>
        public ItemPickUpInfo(int id, int iNum)
        {
            Num = iNum;
            ItemId = id;
        }
        public int ItemId;
        public int Num;
        // LogItemPick Use
        public Vector3 Pos;
        /// <summary>
        /// Milliseconds since level start, as set by Init.
        /// </summary>
        public uint SpawnTime;
        public int RaceProgress;
        public uint BossStage;
        public uint PickUpTime;
        public uint LuckyValue;
    };

    /// <summary>
    /// Static pickup counts keyed by item id. AddPickUpItem creates an entry on the first pickup
    /// and increments it after that, and ClearData empties the table even when no instance exists.
    /// </summary>
    public static Dictionary<int, ItemPickUpInfo> ItemPickUpInfoTable = new Dictionary<int, ItemPickUpInfo>();

    /// <summary>
    /// The stage record that receives the per-stage increments. OnLevelUp creates it and Clear
    /// nulls it. Many Inc and Add methods dereference it without a null check, so OnLevelUp must
    /// have run after Awake before they are called.
    /// </summary>
    private Protocol.CheckPointStatData CurCheckPointData = null;
    /// <summary>
    /// Stage records in play order. Awake may put empty placeholder records for skipped stages in
    /// front, and OnLevelUp appends each live stage record when it opens.
    /// </summary>
    public List<Protocol.CheckPointStatData> m_CheckPointStatData = new List<Protocol.CheckPointStatData>();
    /// <summary>
    /// Speed samples taken by Update, at most 20, one each time the run mileage passes a further
    /// multiple of 2000.
    /// </summary>
    public List<byte> astSpeedSamples = new List<byte>();
    /// <summary>
    /// Effect statistics per buffer type, created lazily by AddItemEffectInfo and emptied by
    /// ClearData.
    /// </summary>
    public Dictionary<EBufferType, Protocol.ItemEffectInfo> astItemEffectInfo = new Dictionary<EBufferType, Protocol.ItemEffectInfo>();
    private FloatCrypto _wAccHijackTruckTime = new FloatCrypto(0.0f);
    private IntCrypto _wMaxHijackTruckTime = new IntCrypto(0);
    private IntCrypto _wDefeatFriendNum = new IntCrypto(0);
    /// <summary>
    /// Gas events appended in call order by AddGasEvent, each stamped with the game time in
    /// milliseconds.
    /// </summary>
    public List<Protocol.GameAddGasEvent> astGameAddGasEvent = new List<Protocol.GameAddGasEvent>();
    /// <summary>
    /// Per-game gain counters that AddGain adds to.
    /// </summary>
    public BufferGain mGainThisGame = new BufferGain();
    /// <summary>
    /// Drift counter held on the instance rather than on the stage record. As a byte, it wraps
    /// after 255.
    /// </summary>
    public byte bDriftCount;
    public uint TotalCollisionCarDamage;
    /// <summary>
    /// Index of the next speed sample slot. Update stops sampling once it passes 19.
    /// </summary>
    private int speedSampleIndex;
    /// <summary>
    /// Value of GenerateTowTruckNum at the end of the previous UpdateGameData call, used to derive
    /// the truck count for each stage.
    /// </summary>
    private IntCrypto _GenerateTruckCountThisLevel = new IntCrypto(0);
    /// <summary>
    /// Holds Time.time in seconds at Awake. SinceLevelStartMilliSeconds multiplies the difference
    /// by 1000 when read.
    /// </summary>
    private FloatCrypto _LevelStartMilliseconds = new FloatCrypto(0f);
    /// <summary>
    /// Holds Time.realtimeSinceStartup at Awake, the base for SinceLevelStartRealMilliSeconds.
    /// </summary>
    private FloatCrypto _realLevelStartMiliseconds = new FloatCrypto(0f);
    /// <summary>
    /// Backing fields for the two countdown properties. They live on the instance, so the static
    /// properties read 0 and ignore writes while no instance exists.
    /// </summary>
    private uint _RealCoundDownEndTime;
    private uint _CoundDownEndTime;
    /// <summary>
    /// 记录这一关卡捡到的随机物品
    /// </summary>
    public Dictionary<EBufferType, Protocol.ItemPickInfo> levelPickRandomBox = new Dictionary<EBufferType, Protocol.ItemPickInfo>();
    /// <summary>
    /// Pause state used by Pause to measure real paused time. LastPauseTime is in real seconds.
    /// </summary>
    private BoolCrypto _Paused = new BoolCrypto(false);
    private FloatCrypto _LastPauseTime = new FloatCrypto(0f);

    /// <summary>
    /// Static vehicle id, reset to 0 by Clear.
    /// </summary>
    public static uint VehicleID = 0;



    /// <summary>
    /// Instance counters stored through crypto wrappers. The getters for the two ushort properties
    /// cast the stored int, so values above 65535 come back truncated to 16 bits.
    /// </summary>
    public float wAccHijackTruckTime { get { return _wAccHijackTruckTime.Value; } set { _wAccHijackTruckTime.Value = value; } }
    public ushort wMaxHijackTruckTime { get { return (ushort)_wMaxHijackTruckTime.Value; } set { _wMaxHijackTruckTime.Value = value; } }
    public ushort wDefeatFriendNum { get { return (ushort)_wDefeatFriendNum.Value; } set { _wDefeatFriendNum.Value = value; } }

    /// <summary>
    /// Static race counters. The Min fields start at MinValue so that later samples can only lower
    /// them, and the Max fields start at 0.
    /// </summary>
    private static IntCrypto _iRaceLeftCount = new IntCrypto(0);
    private static IntCrypto _iRaceRightCount = new IntCrypto(0);
    private static FloatCrypto _fJumpUpTotalTime = new FloatCrypto(0);
    private static IntCrypto _iSpeedDebuffMax = new IntCrypto(0);
    private static IntCrypto _iSpeedDebuffMin = new IntCrypto(MinValue);
    private static IntCrypto _iRaceSpeedUpMax = new IntCrypto(0);
    private static IntCrypto _iRaceSpeedUpTime = new IntCrypto(0);
    /// <summary>
    /// Lowest fuel-consumption sample (GasConsumeSpeed × 1000) that Update sees while racing
    /// normally.
    /// </summary>
    private static IntCrypto _iRaceFCMin = new IntCrypto(MinValue);
    public static int iRaceLeftCount    { get { return _iRaceLeftCount.Value; }   set { _iRaceLeftCount.Value = value; } }
    public static int iRaceRightCount    { get { return _iRaceRightCount.Value; }   set { _iRaceRightCount.Value = value; } }
    public static float fJumpUpTotalTime    { get { return _fJumpUpTotalTime.Value; }   set { _fJumpUpTotalTime.Value = value; } }
    public static int iSpeedDebuffMax    { get { return _iSpeedDebuffMax.Value; }   set { _iSpeedDebuffMax.Value = value; } }
    public static int iSpeedDebuffMin    { get { return _iSpeedDebuffMin.Value; }   set { _iSpeedDebuffMin.Value = value; } }
    public static int iRaceSpeedUpMax    { get { return _iRaceSpeedUpMax.Value; }   set { _iRaceSpeedUpMax.Value = value; } }
    public static int iRaceSpeedUpTime    { get { return _iRaceSpeedUpTime.Value; }   set { _iRaceSpeedUpTime.Value = value; } }
    public static int iRaceFCMin    { get { return _iRaceFCMin.Value; }   set { _iRaceFCMin.Value = value; } }

    /// <summary>
    /// Range statistics named iSecSR. MinRange starts at MinValue and MaxRange at 0, so the first
    /// recorded value sets both.
    /// </summary>
    private static IntCrypto _iSecSR_MinRange = new IntCrypto(MinValue);
    private static IntCrypto _iSecSR_MaxRange = new IntCrypto(0);
    private static IntCrypto _iSecSR_Score = new IntCrypto(0);
    private static IntCrypto _iSecSR_Count1 = new IntCrypto(0);
    private static IntCrypto _iSecSR_Count2 = new IntCrypto(0);
    public static int iSecSR_MinRange   { get { return _iSecSR_MinRange.Value; }   set { _iSecSR_MinRange.Value = value; } }
    /// <summary>
    /// Plain int, not wrapped, unlike its neighbours. ClearData resets it to MinValue.
    /// </summary>
    public static int iSecSR_MinTime = MinValue;
    public static int iSecSR_MaxRange   { get { return _iSecSR_MaxRange.Value; }   set { _iSecSR_MaxRange.Value = value; } }
    public static int iSecSR_Score   { get { return _iSecSR_Score.Value; }   set { _iSecSR_Score.Value = value; } }
    public static int iSecSR_Count1   { get { return _iSecSR_Count1.Value; }   set { _iSecSR_Count1.Value = value; } }
    public static int iSecSR_Count2    { get { return _iSecSR_Count2.Value; }   set { _iSecSR_Count2.Value = value; } }

    // Second Boss
    public static int iSecBOSS_MinRange = MinValue;
    /// <summary>
    /// iSecBOSS counters. Their minimum counterpart is a plain static int starting at MinValue.
    /// </summary>
    private static IntCrypto _iSecBOSS_MaxRange = new IntCrypto(0);
    private static IntCrypto _iSecBOSS_Count1 = new IntCrypto(0);
    private static IntCrypto _iSecBOSS_Count2 = new IntCrypto(0);
    public static int iSecBOSS_MaxRange   { get { return _iSecBOSS_MaxRange.Value; }   set { _iSecBOSS_MaxRange.Value = value; } }
    public static int iSecBOSS_Count1   { get { return _iSecBOSS_Count1.Value; }   set { _iSecBOSS_Count1.Value = value; } }
    public static int iSecBOSS_Count2    { get { return _iSecBOSS_Count2.Value; }   set { _iSecBOSS_Count2.Value = value; } }

    /// <summary>
    /// Accumulated times. UpdateGameData takes stage deltas of the award-stage and helicopter
    /// totals.
    /// </summary>
    private static FloatCrypto _fTotalAwardStageTime = new FloatCrypto(0); 
    private static FloatCrypto _fTotalHelicopterTime = new FloatCrypto(0);
    private static FloatCrypto _fTotalNormalZeroGasConsumeTime = new FloatCrypto(0);
    private static FloatCrypto _fTotalSpecialZeroGasConsumeTime = new FloatCrypto(0);
    public static float fTotalAwardStageTime    { get { return _fTotalAwardStageTime.Value; }   set { _fTotalAwardStageTime.Value = value; } }
    public static float fTotalHelicopterTime    { get { return _fTotalHelicopterTime.Value; }   set { _fTotalHelicopterTime.Value = value; } }
    public static float fTotalNormalZeroGasConsumeTime    { get { return _fTotalNormalZeroGasConsumeTime.Value; }   set { _fTotalNormalZeroGasConsumeTime.Value = value; } }
    public static float fTotalSpecialZeroGasConsumeTime    { get { return _fTotalSpecialZeroGasConsumeTime.Value; }   set { _fTotalSpecialZeroGasConsumeTime.Value = value; } }

    /// <summary>
    /// Static scene id, reset to 0 by Clear.
    /// </summary>
    public static byte bSceneID = 0;
    /// <summary>
    /// Snapshots of the running totals at the previous stage close. UpdateGameData subtracts them
    /// from the current totals to get per-stage values, then overwrites them. For example,
    /// TotalMileage 5300 against lastStageMileage 3000 gives a stage mileage of 2300, and the
    /// snapshot then becomes 5300.
    /// </summary>
    private static FloatCrypto _lastStageMileage = new FloatCrypto(0);
    private static FloatCrypto _lastBossDistance = new FloatCrypto(0);
    private static FloatCrypto _lastStageAwardMileage = new FloatCrypto(0);
    private static IntCrypto _lastStageGenerateItemNum = new IntCrypto(0);
    private static IntCrypto _lastStageTowTruckNum = new IntCrypto(0);
    private static IntCrypto _lastStagePastRealTime = new IntCrypto(0);
    private static IntCrypto _lastStageDriftLength = new IntCrypto(0);
    private static IntCrypto _lastStageCollisionCount = new IntCrypto(0);
    private static FloatCrypto _lastStageHelicopterTime = new FloatCrypto(0);
    private static FloatCrypto _lastStageAwardTime = new FloatCrypto(0);
    private static IntCrypto _totalJumpCount = new IntCrypto(0);
    private static IntCrypto _lastDefeatedFriendNum = new IntCrypto(0);
    private static FloatCrypto _lastDriftTime = new FloatCrypto(0);

    public static float lastStageMileage { get { return _lastStageMileage.Value; } set { _lastStageMileage.Value = value; } }
    public static float lastBossDistance { get { return _lastBossDistance.Value; } set { _lastBossDistance.Value = value; } }
    public static float lastStageAwardMileage    { get { return _lastStageAwardMileage.Value; }   set { _lastStageAwardMileage.Value = value; } }
    public static int lastStageGenerateItemNum    { get { return _lastStageGenerateItemNum.Value; }   set { _lastStageGenerateItemNum.Value = value; } }
    /// <summary>
    /// These uint properties are stored as int and cast both ways, so the bit pattern survives a
    /// round trip.
    /// </summary>
    public static uint lastStageTowTruckNum    { get { return (uint)_lastStageTowTruckNum.Value; }   set { _lastStageTowTruckNum.Value = (int)value; } }
    public static uint lastStagePastRealTime    { get { return (uint)_lastStagePastRealTime.Value; }   set { _lastStagePastRealTime.Value = (int)value; } }
    public static uint lastStageDriftLength    { get { return (uint)_lastStageDriftLength.Value; }   set { _lastStageDriftLength.Value = (int)value; } }
    public static int lastStageCollisionCount    { get { return _lastStageCollisionCount.Value; }   set { _lastStageCollisionCount.Value = value; } }
    public static float lastStageHelicopterTime    { get { return _lastStageHelicopterTime.Value; }   set { _lastStageHelicopterTime.Value = value; } }
    public static float lastStageAwardTime    { get { return _lastStageAwardTime.Value; }   set { _lastStageAwardTime.Value = value; } }
    public static int totalJumpCount    { get { return _totalJumpCount.Value; }   set { _totalJumpCount.Value = value; } }
    public static int lastDefeatedFriendNum    { get { return _lastDefeatedFriendNum.Value; }   set { _lastDefeatedFriendNum.Value = value; } }
    public static float lastDriftTime    { get { return _lastDriftTime.Value; }   set { _lastDriftTime.Value = value; } }

    /// <summary>
    /// Protected wrapper over the truck-count snapshot that UpdateGameData reads and updates.
    /// </summary>
    protected int GenerateTruckCountThisLevel    { get { return _GenerateTruckCountThisLevel.Value; }   set { _GenerateTruckCountThisLevel.Value = value; } }
    //游戏开始的时间
    private float LevelStartMilliseconds    { get { return _LevelStartMilliseconds.Value; }   set { _LevelStartMilliseconds.Value = value; } }
    //游戏开始的时间
    private float realLevelStartMiliseconds    { get { return _realLevelStartMiliseconds.Value; }   set { _realLevelStartMiliseconds.Value = value; } }
    /// <summary>
    /// Private wrappers used only by Pause.
    /// </summary>
    private bool Paused    { get { return _Paused.Value; }   set { _Paused.Value = value; } }
    private float LastPauseTime    { get { return _LastPauseTime.Value; }   set { _LastPauseTime.Value = value; } }

    ///严格来说，该倒计时结束位置还不是关卡真正流程开始的位置，因为还有警察要追，不过总体是接近的
    public static uint RealCountDownEndTime
    {
        // Reads the instance field, and 0 when no instance exists.
        get
        {
            if (instance != null)
                return instance._RealCoundDownEndTime;
            return 0;
        }
        // Writes are dropped while no instance exists.
        set
        {
            if (instance != null)
            {
                instance._RealCoundDownEndTime = value;
            }
        }
    }
    /// <summary>
    /// 从倒计时开始，到给特效消息时停止计时。==该倒计时加入到对局时间内，对于增加下油场景，跳过倒计时
    /// </summary>
    public static uint CountDownEndTime
    {
        get
        {
            // Returns 0 without an instance. In that case TotalGameTime subtracts nothing.
            if (instance != null)
                return instance._CoundDownEndTime;
            return 0;
        }
        set
        {
            // Dropped when no instance exists, like the other countdown setter.
            if (instance != null)
            {
                instance._CoundDownEndTime = value;
            }
        }
    }


    //飞行模式中
    private static IntCrypto m_FlyModePickGoldNum = new IntCrypto(0);
    /// <summary>
    /// Fly-mode pickup totals, counted by AddRuby and PickGold only while the player's FlyStatus is
    /// set. SetFlyInformation copies them into the stage record.
    /// </summary>
    private static IntCrypto m_FlyModePickRubyNum = new IntCrypto(0);
    public static int FlyModePickGoldNum { get { return m_FlyModePickGoldNum.Value; } set { m_FlyModePickGoldNum.Value = value; } }
    public static int FlyModePickRubyNum { get { return m_FlyModePickRubyNum.Value; } set { m_FlyModePickRubyNum.Value = value; } }

    /// <summary>
    /// Largest single rock-mode time, reset to 0 by ClearData.
    /// </summary>
    private static FloatCrypto _MaxSingleRockTime = new FloatCrypto(0);
    public static float MaxSingleRockTime { get { return _MaxSingleRockTime.Value; } set { _MaxSingleRockTime.Value = value; } }

    /// <summary>
    /// Rock-mode minimum distance starts at MinValue, and the per-run maximums start at 0.
    /// </summary>
    private static IntCrypto _RockModeMinDistance = new IntCrypto(MinValue);
    private static IntCrypto _RockModeMaxDodgeCountOnce = new IntCrypto(0);
    private static IntCrypto _RockModeMaxHitCountOnce = new IntCrypto(0);
    public static int RockModeMinDistance { get { return _RockModeMinDistance.Value; } set { _RockModeMinDistance.Value = value; } }
    public static int RockModeMaxDodgeCountOnce { get { return _RockModeMaxDodgeCountOnce.Value; } set { _RockModeMaxDodgeCountOnce.Value = value; } }
    public static int RockModeMaxHitCountOnce { get { return _RockModeMaxHitCountOnce.Value; } set { _RockModeMaxHitCountOnce.Value = value; } }

    /// <summary>
    /// Default-constructed wrapper. ClearData sets it to 0 explicitly.
    /// </summary>
    private static IntCrypto _CollectedDiamondNum = new IntCrypto();
    public static int CollectedDiamondNum { get { return _CollectedDiamondNum.Value; } set { _CollectedDiamondNum.Value = value; } }
    private static IntCrypto _No2DestroyRecord = new IntCrypto(0);
    private static IntCrypto _DestroyedCarNum = new IntCrypto(0);
    public static int No2DestroyRecord { get { return _No2DestroyRecord.Value; } set { _No2DestroyRecord.Value = value; } }

    /// <summary>
    /// Tow-truck destroy counters: the run total, the best single cycle, and the cycle in progress.
    /// </summary>
    private static IntCrypto _DestroyedCarNumInTruck = new IntCrypto(0);
    private static IntCrypto _DestroyedCarNumInTruckMaxOnce = new IntCrypto(0);
    private static IntCrypto _DestroyedCarNumInCurTruck = new IntCrypto(0);
    //单次拖车周期最大成功拦截次数，多个拖车成功拦截计一次
    public static int DestroyedCarNum { get { return _DestroyedCarNum.Value; } set { _DestroyedCarNum.Value = value; } }
    public static int DestroyedCarNumInTruck { get { return _DestroyedCarNumInTruck.Value; } set { _DestroyedCarNumInTruck.Value = value; } }
    public static int DestroyedCarNumInTruckMaxOnce { get { return _DestroyedCarNumInTruckMaxOnce.Value; } set { _DestroyedCarNumInTruckMaxOnce.Value = value; } }
    public static int DestroyedCarNumInCurTruck { get { return _DestroyedCarNumInCurTruck.Value; } set { _DestroyedCarNumInCurTruck.Value = value; } }
    /// <summary>
    /// Adds one to the run total and one to the current cycle, then raises the best-cycle value
    /// when the current cycle beats it. For example, with the best at 3 and the current cycle going
    /// from 3 to 4, the best becomes 4. In this class only ClearData resets the current cycle.
    /// </summary>
    public static void AddDestroyedCarNumInTruck()
    {
        DestroyedCarNumInTruck++;
        DestroyedCarNumInCurTruck++;

        if (DestroyedCarNumInCurTruck > DestroyedCarNumInTruckMaxOnce)
            DestroyedCarNumInTruckMaxOnce = DestroyedCarNumInCurTruck;
    }
    /// <summary>
    /// Static gameplay totals. UpdateGameData takes per-stage deltas of CollisionCount,
    /// GenerateItemNum, GenerateTowTruckNum, AwardMileage, TotalMileage and TotalDriftLength
    /// against the last-stage snapshots.
    /// </summary>
    private static IntCrypto _CollisionCount = new IntCrypto(0); 
    public static int CollisionCount { get { return _CollisionCount.Value; } set { _CollisionCount.Value = value; } }

    private static IntCrypto _JumpCount = new IntCrypto(0);  
    public static int JumpCount { get { return _JumpCount.Value; } set { _JumpCount.Value = value; } }

    private static IntCrypto _TotalChaCount = new IntCrypto(0); 
    public static int TotalChaCount { get { return _TotalChaCount.Value; } set { _TotalChaCount.Value = value; } }

    private static IntCrypto _PassedCheckPointNum = new IntCrypto();
    public static int PassedCheckPointNum { get { return _PassedCheckPointNum.Value; } set { _PassedCheckPointNum.Value = value; } }
    private static IntCrypto _Score = new IntCrypto(0);
    public static int Score { get { return _Score.Value; } set { _Score.Value = value; } }

    private static IntCrypto _TotalCoinCount = new IntCrypto(0); 
    public static int TotalCoinCount { get { return _TotalCoinCount.Value; } set { _TotalCoinCount.Value = value; } }

    private static IntCrypto _GenerateBigGoldTimes = new IntCrypto(0);
    public static int GenerateBigGoldTimes { get { return _GenerateBigGoldTimes.Value; } set { _GenerateBigGoldTimes.Value = value; } }

    private static FloatCrypto _TotalDriftLenth = new FloatCrypto(0); 
    public static float TotalDriftLength { get { return _TotalDriftLenth.Value; } set { _TotalDriftLenth.Value = value; } }
    private static IntCrypto _ShootCarNum = new IntCrypto();
    public static int ShootCarNum { get { return _ShootCarNum.Value; } set { _ShootCarNum.Value = value; } }

    private static IntCrypto _DestroyedHelicopterNum = new IntCrypto();
    public static int DestroyedHelicopterNum { get { return _DestroyedHelicopterNum.Value; } set { _DestroyedHelicopterNum.Value = value; } } 

    private static IntCrypto _MaxComboChaCount = new IntCrypto(0);
    /// <summary>
    /// Only this class and subclasses can set it. AddCha raises it to the highest combo seen before
    /// clamping.
    /// </summary>
    public static int MaxComboChaCount { get { return _MaxComboChaCount.Value; } protected set { _MaxComboChaCount.Value = value; } }

    private static IntCrypto _PassedCheckPointScore = new IntCrypto();
    public static int PassedCheckPointScore { get { return _PassedCheckPointScore.Value; } set { _PassedCheckPointScore.Value = value; } }

    private static IntCrypto _TotalChaScore = new IntCrypto(0); 
    public static int TotalChaScore { get { return _TotalChaScore.Value; } set { _TotalChaScore.Value = value; } }
    private static IntCrypto _MaxComboPassCount = new IntCrypto(0);
    public static int MaxComboPassCount { get { return _MaxComboPassCount.Value; } set { _MaxComboPassCount.Value = value; } }

    private static IntCrypto _GenerateTowTruckNum = new IntCrypto(0);
    public static int GenerateTowTruckNum { get { return _GenerateTowTruckNum.Value; } set { _GenerateTowTruckNum.Value = value; } }

    private static IntCrypto _GenerateItemNum = new IntCrypto(0);
    public static int GenerateItemNum { get { return _GenerateItemNum.Value; } set { _GenerateItemNum.Value = value; } }

    private static IntCrypto _DestroyedHelicopterScore = new IntCrypto();
    public static int DestroyedHelicopterScore { get { return _DestroyedHelicopterScore.Value; } set { _DestroyedHelicopterScore.Value = value; } }

    private static FloatCrypto _awardMileage = new FloatCrypto(0);
    public static float AwardMileage { get { return _awardMileage.Value; } set { _awardMileage.Value = value; } } 
        

    private static FloatCrypto _TotalMileage = new FloatCrypto(0); 
    public static float TotalMileage { get { return _TotalMileage.Value; } set { _TotalMileage.Value = value; } }

    private static FloatCrypto _MaxComboDistance = new FloatCrypto(0);
    public static float MaxComboDistance { get { return _MaxComboDistance.Value; } set { _MaxComboDistance.Value = value; } }

          
    /// <summary>
    /// Backing field for RealComboCount, reset by ClearData.
    /// </summary>
    private static IntCrypto _RealComboCountt = new IntCrypto(0); 
    public static int RealComboCount { get { return _RealComboCountt.Value; } set { _RealComboCountt.Value = value; } }

    private static IntCrypto _npcBattleDestroyCarNum = new IntCrypto(0); 
    public static int NpcBattleDestroyCarNum { get { return _npcBattleDestroyCarNum.Value; } set { _npcBattleDestroyCarNum.Value = value; } } 

    private static IntCrypto _npcBattleHitedByCarNum = new IntCrypto(0);
    public static int NpcBattleHitedByCarNum { get { return _npcBattleHitedByCarNum.Value; } set { _npcBattleHitedByCarNum.Value = value; } }

    private static IntCrypto _playerHitedNum = new IntCrypto(0);
    public static int PlayerHitedNum { get { return _playerHitedNum.Value; } set { _playerHitedNum.Value = value; } }
     
    private static IntCrypto _hitedByMissileNum = new IntCrypto(0);
    public static int HitedByMissileNum { get { return _hitedByMissileNum.Value; } set { _hitedByMissileNum.Value = value; } }

    /// <summary>
    /// A float wrapper exposed as HitedByLaserTime, so it accumulates a duration, not a count.
    /// </summary>
    private static FloatCrypto _hitedByLaserNum = new FloatCrypto(0); 
    public static float HitedByLaserTime { get { return _hitedByLaserNum.Value; } set { _hitedByLaserNum.Value = value; } }

    private static IntCrypto _hitedByBossBulletNum = new IntCrypto(0);
    public static int HitedByBossBullet { get { return _hitedByBossBulletNum.Value; } set { _hitedByBossBulletNum.Value = value; } }
    
    private static IntCrypto _hitedByMobBulletNum = new IntCrypto(0);
    public static int HitedByMobBullet { get { return _hitedByMobBulletNum.Value; } set { _hitedByMobBulletNum.Value = value; } }
    
    // 总体保持善良无辜的时间吧   
    private static FloatCrypto _intactTime = new FloatCrypto(0);
    /// <summary>
    /// Float accumulator reset to 0 by ClearData.
    /// </summary>
    public static float IntactTime { get { return _intactTime.Value; } set { _intactTime.Value = value; } } 
    
    private static IntCrypto _killOilCanNum = new IntCrypto(0); 
    public static int KillOilCanNum { get { return _killOilCanNum.Value; } set { _killOilCanNum.Value = value; } }  
    
    private static IntCrypto _killArmedLocomotiveNum = new IntCrypto(0); 
    public static int KillArmedLocomotiveNum { get { return _killArmedLocomotiveNum.Value; } set { _killArmedLocomotiveNum.Value = value; } }
     
    private static IntCrypto _hitedByOilCanNum = new IntCrypto(0); 
    public static int HitedByOilCanNum { get { return _hitedByOilCanNum.Value; } set { _hitedByOilCanNum.Value = value; } }
    
    private static IntCrypto _hitedByArmedLocomotiveNum = new IntCrypto(0); 
    public static int HitedByArmedLocomotiveNum { get { return _hitedByArmedLocomotiveNum.Value; } set { _hitedByArmedLocomotiveNum.Value = value; } }

    /// <summary>
    /// Dead-boost statistics fed by AddDeadBoostInfo.
    /// </summary>
    private static IntCrypto _RCarDeadBoostNum = new IntCrypto(0);
    private static IntCrypto _RCarTrigerStation = new IntCrypto(0);
    private static IntCrypto _RCarDeadBoostTime = new IntCrypto(0);

    /// <summary>
    /// Counts one boost, keeps only the latest station value, and adds the time truncated to
    /// milliseconds. For example, accumTime 1.2506 adds 1250.
    /// </summary>
    public static void AddDeadBoostInfo(float accumTime, int iRCarTrigerStation)
    {
        RCarDeadBoostNum++;
        RCarTrigerStation = iRCarTrigerStation;
        RCarDeadBoostTime += (int)(accumTime * 1000.0f);
    }

    public static int RCarDeadBoostNum
    {
        get { return _RCarDeadBoostNum.Value; }
        set { _RCarDeadBoostNum.Value = value; }
    }

    public static int RCarTrigerStation
    {
        get { return _RCarTrigerStation.Value; }
        set { _RCarTrigerStation.Value = value; }
    }

    public static int RCarDeadBoostTime
    {
        get { return _RCarDeadBoostTime.Value; }
        set { _RCarDeadBoostTime.Value = value; }
    }

	/// <summary>
	/// Run totals in milliseconds or thousandths. Only this class and subclasses can set them, and
	/// AddItemEffectInfo, AddEnergy and TriggerEnergyBuffer add to them.
	/// </summary>
	static FloatCrypto totalLargeTransBufferTime = new FloatCrypto(0);
	public static float TotalLargerTransBufferTime
	{
		get { return totalLargeTransBufferTime.Value; }
		protected set { totalLargeTransBufferTime.Value = value; }
	}

	static FloatCrypto totalFreeOilBufferTime = new FloatCrypto(0);
	public static float TotalFreeOilBufferTime
	{
		get { return totalFreeOilBufferTime.Value; }
		protected set { totalFreeOilBufferTime.Value = value; }
	}

	static FloatCrypto totalAddPower = new FloatCrypto(0);
	public static float TotalAddPower
	{
		get { return totalAddPower.Value; }
		protected set { totalAddPower.Value = value; }
	}

	/// <summary>
	/// Adds gained energy in thousandths to TotalAddPower and, when dataCollect is set and the type
	/// index is 0 to 2, to the current stage's per-type count, sum, minimum and maximum. The
	/// per-type array is filled by OnLevelUp only in combo-energy mode. Example: energy 0.5 becomes
	/// 500, and a first sample of 500 replaces the MinValue minimum.
	/// </summary>
	public static void AddEnergy(Protocol.AddPowerEventID energyType, float energy, bool dataCollect = true)
	{
		if (instance != null)
        {
            // Scaled before both the total and the per-stage values, so every stored figure is in
            // thousandths.
            energy *= 1000;
            TotalAddPower += energy;
		    // A false dataCollect still counts toward TotalAddPower and only skips the per-stage
		    // entry.
		    if(dataCollect)
                if (energyType >= 0 && (int)energyType < 3)
                {
                    instance.CurCheckPointData.astAddPowerEventCount[(int)energyType].dwAddPowerEventNum++;
                    instance.CurCheckPointData.astAddPowerEventCount[(int)energyType].dwAddPowerValue += (uint)(energy);

                    // The minimum starts at MinValue from OnLevelUp, so the first event always
                    // lowers it. The maximum starts at 0.
                    if (energy < instance.CurCheckPointData.astAddPowerEventCount[(int)energyType].dwAddPowerMinValue)
                        instance.CurCheckPointData.astAddPowerEventCount[(int)energyType].dwAddPowerMinValue = (uint)(energy);

                    if (energy > instance.CurCheckPointData.astAddPowerEventCount[(int)energyType].dwAddPowerMaxValue)
                        instance.CurCheckPointData.astAddPowerEventCount[(int)energyType].dwAddPowerMaxValue = (uint)(energy);
                }
		}
	}

	static FloatCrypto totalConsumeEnergy = new FloatCrypto(0);
	public static float TotalConsumeEnergy
	{
		get { return totalConsumeEnergy.Value; }
		protected set { totalConsumeEnergy.Value = value; }
	}

    /// <summary>
    /// Mirror of AddEnergy for consumed energy, without the dataCollect switch. Values are scaled
    /// by 1000, added to TotalConsumeEnergy, and logged per type for indices 0 to 2 in the current
    /// stage record.
    /// </summary>
    public static void TriggerEnergyBuffer(Protocol.ConsumePowerEventID bufferType, float consumeEnergyCount)
    {
        if( instance != null)
        {
            consumeEnergyCount *= 1000;
            TotalConsumeEnergy += consumeEnergyCount;
            if (bufferType >= 0 && (int)bufferType < 3)
            {
                instance.CurCheckPointData.astConsumePowerEventCount[(int)bufferType].dwConsumePowerEventNum++;
                instance.CurCheckPointData.astConsumePowerEventCount[(int)bufferType].dwConsumePowerValue += (uint)(consumeEnergyCount);
                // Running minimum against the MinValue start set in OnLevelUp.
                if (instance.CurCheckPointData.astConsumePowerEventCount[(int)bufferType].dwConsumePowerMinValue > consumeEnergyCount)
                    instance.CurCheckPointData.astConsumePowerEventCount[(int)bufferType].dwConsumePowerMinValue = (uint)(consumeEnergyCount);

                if (instance.CurCheckPointData.astConsumePowerEventCount[(int)bufferType].dwConsumePowerMaxValue < consumeEnergyCount)
                    instance.CurCheckPointData.astConsumePowerEventCount[(int)bufferType].dwConsumePowerMaxValue = (uint)(consumeEnergyCount);
            }
        }        
    }

    /// <summary>
    /// Increments the count for an existing id, or stores a new record with count 1. Works without
    /// a manager instance because the table is static.
    /// </summary>
    public static void AddPickUpItem(int id)
    {
        if (ItemPickUpInfoTable.ContainsKey(id))
        {
            ItemPickUpInfoTable[id].Num++;
        }
        else
        {
            ItemPickUpInfoTable[id] = new GameDataStaticMgr.ItemPickUpInfo(id, 1);
        }
    }

    /// <summary>
    /// Adds value to the mGainThisGame field matching the gain type. Types not listed fall to
    /// default and change nothing. Nothing is recorded without an instance.
    /// </summary>
    public static void AddGain(BufferGainType type, int value = 1)
    {
        if (instance == null)
            return;
        switch (type)
        {
            case BufferGainType.BGT_ENERGYBOMB_DESTROY_CAR:
                {
                    instance.mGainThisGame.EnergyBombDestroyCarNum+=value;
                    break;
                }
            case BufferGainType.BGT_GHOST_PASS:
                {
                    instance.mGainThisGame.GhostPassCarNum+=value;
                    break;
                }          
            case BufferGainType.BGT_MACHINEGUN_DESTROY_CAR:
                {
                    instance.mGainThisGame.MachineGunDestroyCarNum+=value;
                    break;
                }        
            case BufferGainType.BGT_MAGNETIC_GOLD:
                {
                    instance.mGainThisGame.MagneticGoldNum += value;
                    break;
                }
            case BufferGainType.BGT_NO2_DESTROY_CAR:
                {
                    instance.mGainThisGame.No2DestroyCarNum += value;
                    break;
                }
            case BufferGainType.BGT_LARGER_TRANS_DESTROY_CAR:
                {
                    instance.mGainThisGame.LargerTransDestroyCarNum += value;
                    break;
                }
            case BufferGainType.BGT_CRAZYRUSH_DESTROY_CAR:
                {
                    instance.mGainThisGame.CrazyRushDestroyCarNum += value;
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

	/// <summary>
	/// Records one buffer effect. A negative time, or the skip-gas-station animation, drops the
	/// call entirely. Large-transport and oil-free times go into their static totals in
	/// milliseconds. The per-type effect entry is updated only with an instance and a non-negative
	/// reward.
	/// </summary>
	public static void AddItemEffectInfo(EBufferType type, float accumTime, int reward, int param2 = 0)
	{
		if (accumTime < 0)
			return;
        if (ssGameWorld.Instance.bIsInSkipGasStationAnim)
            return;
        // These totals are updated before the instance check, so they still grow when no instance
        // exists.
        if (type == EBufferType.EBT_LARGER_TRANS)
            TotalLargerTransBufferTime += accumTime * 1000.0f;
        else if (type == EBufferType.EBT_OILFREE)
            TotalFreeOilBufferTime += accumTime * 1000.0f;

        if (instance != null && reward >= 0)
        {
            // Created on first use, with the item id set to the buffer enum's value.
            if (!instance.astItemEffectInfo.ContainsKey(type) )
            {
                instance.astItemEffectInfo[type] = new Protocol.ItemEffectInfo();
                instance.astItemEffectInfo[type].dwItemID = (uint)type;
            }
            instance.astItemEffectInfo[type].wTriggerCount++;
            // Maximum and total time in milliseconds. For example, accumTime 2.5 gives 2500.
            if(instance.astItemEffectInfo[type].dwMaxTime < accumTime * 1000.0f)
	            instance.astItemEffectInfo[type].dwMaxTime = (uint)(accumTime * 1000.0f);
	        instance.astItemEffectInfo[type].dwTotalTime += (uint)(accumTime * 1000.0f);
	        instance.astItemEffectInfo[type].dwAccStatValue += (uint)reward;
            // Reward feeds both a running sum and a single-event maximum.
            if (instance.astItemEffectInfo[type].dwMaxStatValueOneTime < reward)
                instance.astItemEffectInfo[type].dwMaxStatValueOneTime = (uint)reward;
            if (instance.astItemEffectInfo[type].dwMaxStatValueOneTime2 < param2)
                instance.astItemEffectInfo[type].dwMaxStatValueOneTime2 = (uint)param2;
            // A stored 0 counts as unset, so any param2 replaces it. For example, first 7 then 3
            // leaves 3, while a later 0 is stored as 0 and the next call replaces it.
            if (instance.astItemEffectInfo[type].dwMinStatValueOneTime2 == 0 || instance.astItemEffectInfo[type].dwMinStatValueOneTime2 > param2)
                instance.astItemEffectInfo[type].dwMinStatValueOneTime2 = (uint)param2;
        }
	}

	/// <summary>
	/// Appends a gas event with its type, the game time in milliseconds and the added value in
	/// thousandths. In DF boss mode during a boss event, it also adds to the boss statistics and
	/// logs the new total. Nothing happens without an instance.
	/// </summary>
	public static void AddGasEvent(Protocol.ENMGAMEADDGASEVENTTYPE type, float addValue)
	{
		if (instance != null)
		{
		    Protocol.GameAddGasEvent gasEvent = new Protocol.GameAddGasEvent();
			gasEvent.dwEventID = (uint)type;
			gasEvent.dwGameTime = GameDataStaticMgr.SinceLevelStartMilliSeconds;
			// The ushort cast keeps the low 16 bits, so the stored value is exact only for
			// addValue up to 65.535.
			gasEvent.wAddOilValue = (ushort)(addValue * 1000);
			instance.astGameAddGasEvent.Add(gasEvent);

            if (ssGameWorld.Instance.IsInDFBossMode && ssGameWorld.Instance.EventManager.IsInBossEvent())
            {
                Instance.stBossBaseStatistics.dwBossEventTotalAddGasValue += (uint)(addValue * 1000);
                ssLogger.Log("BossEventAddGasValue = " + Instance.stBossBaseStatistics.dwBossEventTotalAddGasValue);
            }
		}
	}

    /// <summary>
    /// Static reference set by Awake and cleared by Destroy and Clear. Every static entry point
    /// checks it before touching instance state.
    /// </summary>
    private static GameDataStaticMgr instance;
    public static GameDataStaticMgr Instance
    {
        get
        {
            return instance;
        }
    }


    /// <summary>
    /// Drops only the static reference. Static counters and the table keep their values until
    /// ClearData.
    /// </summary>
    public static void Destroy()
    {
        if (instance != null)
            instance = null;
    }


	/// <summary>
	/// Registers this instance and records the game-time and real-time start points. It seeds all
	/// 48 trigger-count keys so that AddPickRandomBox can increment them. Outside DF mode it adds
	/// one empty record per skipped stage and counts each as passed. Finally it opens the first
	/// live stage.
	/// </summary>
	void Awake()
	{
		instance = this;
		LevelStartMilliseconds = UnityEngine.Time.time;
        realLevelStartMiliseconds = UnityEngine.Time.realtimeSinceStartup;
		// Seeds keys for buffer enum values 0 to 47 with zero.
		for (int index = 0; index < 48; index++)
		{
			totalTriggerCounts[(EBufferType)index] = 0;
		}
        Protocol.StartGameData stStartData = ssPlayerInfo.Instance.StartGameDataParam;
        if (stStartData != null)
        {
            // Placeholders are added only outside DF mode and only when start data exists.
            if (ssPlayerInfo.m_RaceMode != GameMode.GM_DF)
            {
                // Skip Stage Statistics
                for (int i = 0; i < stStartData.stSkipStageInfo.dwSkipStageNum; ++i)
                {
                    CurCheckPointData = new CheckPointStatData();
                    // Each placeholder is built with construct() and gets no other data, so it
                    // reports an empty stage.
                    CurCheckPointData.construct();
                    m_CheckPointStatData.Add(CurCheckPointData);
                    PassedCheckPointNum++;
                }
                // Keeps the last placeholder from acting as the current record. OnLevelUp sets a
                // new one right after.
                CurCheckPointData = null;
            }
        }
        // False skips UpdateGameData, since no earlier stage needs closing.
        OnLevelUp(false);
	}

    /// <summary>
    /// Resets per-run statistics. If an instance exists, its effect, gas-event and speed-sample
    /// collections are emptied. Every static counter goes back to its starting value: MinValue for
    /// minimum trackers, 0 for the rest. It then clears the boss data and MeetBossList. It does not
    /// touch the stage list or the current stage record.
    /// </summary>
    public static void ClearData()
    {
        if (instance != null)
        {
            instance.astItemEffectInfo.Clear();
            instance.astGameAddGasEvent.Clear();
            instance.astSpeedSamples.Clear();
        }
        // Static, so it is emptied even when no instance exists.
        ItemPickUpInfoTable.Clear();

        iRaceLeftCount = 0;
        iRaceRightCount = 0;
        fJumpUpTotalTime = 0;
        iSpeedDebuffMax = 0;
        iSpeedDebuffMin = MinValue;
        iRaceSpeedUpMax = 0;
        iRaceSpeedUpTime = 0;
        iRaceFCMin = MinValue;

        iSecSR_MinRange = MinValue;
        iSecSR_MinTime = MinValue;
        iSecSR_MaxRange = 0;
        iSecSR_Score = 0;
        iSecSR_Count1 = 0;
        iSecSR_Count2 = 0;

        iSecBOSS_MinRange = MinValue;
        iSecBOSS_MaxRange = 0;
        iSecBOSS_Count1 = 0;
        iSecBOSS_Count2 = 0;

        fTotalAwardStageTime = 0;
        fTotalHelicopterTime = 0;
        fTotalNormalZeroGasConsumeTime = 0;
        fTotalSpecialZeroGasConsumeTime = 0;

        lastStageMileage = 0;
        lastBossDistance = 0;
        lastStageAwardMileage = 0;
        lastStageGenerateItemNum = 0;
        lastStageTowTruckNum = 0;
        lastStagePastRealTime = 0;
        lastStageDriftLength = 0;
        lastStageCollisionCount = 0;
        lastStageHelicopterTime = 0;
        lastStageAwardTime = 0;
        totalJumpCount = 0;
        lastDefeatedFriendNum = 0;
        lastDriftTime = 0;
        
		MaxSingleRockTime = 0;
		RockModeMinDistance = MinValue;
        FlyModePickGoldNum = 0;
		FlyModePickRubyNum = 0;
        m_FlyModePickGoldOnce = 0;
		RockModeMaxDodgeCountOnce = 0;
		RockModeMaxHitCountOnce = 0;
        DestroyedCarNum = 0;
        DestroyedCarNumInTruck = 0;
        DestroyedCarNumInTruckMaxOnce = 0;
        DestroyedCarNumInCurTruck = 0;
        CollectedDiamondNum = 0;
        CollisionCount = 0;
        JumpCount = 0;
        No2DestroyRecord = 0;
        TotalChaCount = 0;

        PassedCheckPointNum = 0;
        Score = 0;
        TotalCoinCount = 0;
        GenerateBigGoldTimes = 0;
        TotalDriftLength = 0;
        MaxComboChaCount = 0;
        ShootCarNum = 0;

        DestroyedHelicopterNum = 0;
        PassedCheckPointScore = 0;
        TotalChaScore = 0;
        MaxComboPassCount = 0;
        GenerateTowTruckNum = 0;
        GenerateItemNum = 0;
        DestroyedHelicopterScore = 0;
        AwardMileage = 0;
        TotalMileage = 0;

        RealComboCount = 0;
        MaxComboDistance = 0;

		TotalAddPower = 0;
		TotalConsumeEnergy = 0;
		TotalLargerTransBufferTime = 0;
		TotalFreeOilBufferTime = 0;
	    RCarDeadBoostNum = 0;
	    RCarDeadBoostTime = 0;

        //对泡点执行清空数据
        ClearCurBossData();

        //boss战相关信息
        //List存储每次遇到Boss的基本信息
        MeetBossList.Clear();
        // Boss totals kept as statics across stages until this reset.
        iBossChestNum = 0;
        iLastUseNuclearTime = 0;

        iBossAttackCount = 0;
        iBossAttackValueMin = MinValue;
        iBossAttackValueMax = 0;
        iPlayerAttackCount = 0;
        iPlayerAttackValueMin = MinValue;
        iPlayerAttackValueMax = 0;
        fPlayerHpLossMin = 0.0f;
        fPlayerHpLossMax = 0.0f;
        iPlayerAttackDeltaMin = MinValue;
        iPlayerAttackDeltaMax = 0;

        // Write only when the value is nonzero.
        if (dfEnemyBoss.bossAttackLastTime != 0) {
            dfEnemyBoss.bossAttackLastTime = 0;
        }

        NpcBattleDestroyCarNum = 0;
        NpcBattleHitedByCarNum = 0;
        PlayerHitedNum = 0;
        HitedByMissileNum = 0;
        HitedByLaserTime = 0;
        HitedByMobBullet = 0;
        HitedByBossBullet = 0;
        IntactTime = 0;
        KillOilCanNum = 0;
        KillArmedLocomotiveNum = 0;
        HitedByOilCanNum = 0;
        HitedByArmedLocomotiveNum = 0;
        // Public wrapper fields are reset through their Value.
        ghostRiderTime.Value = 0;
        RedRubyNum.Value = 0;
        TotalRedRubyNum.Value = 0;
        RoadBlockNum.Value = 0;
        LoseNo2NumInStation.Value = 0;
        LoseRedRubyNumInStation.Value = 0;
    }

    /// <summary>
    /// Full teardown. It empties the stage list and current record, resets the vehicle and scene
    /// ids, and drops the instance before calling ClearData. Because `instance` is already null at
    /// that point, the instance-owned steps in ClearData are skipped, and only static state is
    /// reset.
    /// </summary>
    public static void Clear()
    {
        if (instance != null)
        {
            instance.m_CheckPointStatData.Clear();
            instance.CurCheckPointData = null;
        }

        VehicleID = 0;
        bSceneID = 0;
        instance = null;

        ClearData();
    }

    /// <summary>
    /// Game-time milliseconds since Awake: (Time.time − start) × 1000. For example, a start of 12.0
    /// and a current time of 15.5 give 3500. Unity's Time.time follows timeScale. Returns 0 without
    /// an instance.
    /// </summary>
    public static uint SinceLevelStartMilliSeconds
    {
        get
        {
            if (instance != null)
                return (uint)((UnityEngine.Time.time - instance.LevelStartMilliseconds) * 1000.0f);
            return 0;
        }
    }

    /// <summary>
    /// Level time minus the countdown end time, both in milliseconds. For example, 90000 − 3000
    /// gives 87000.
    /// </summary>
    public static uint TotalGameTime
    {
        get
        {
            uint totalTime = SinceLevelStartMilliSeconds - CountDownEndTime;
            totalTime = totalTime >= 0 ? totalTime : 0;
            return totalTime;
        }
    }

    /// <summary>
    /// Real-time milliseconds since Awake, from realtimeSinceStartup, which does not follow
    /// timeScale. UpdateGameData uses it for per-stage real time.
    /// </summary>
    public static uint SinceLevelStartRealMilliSeconds
    {
        get
        {
            if (instance != null)
                return (uint)((UnityEngine.Time.realtimeSinceStartup - instance.realLevelStartMiliseconds) * 1000.0f);
            return 0;
        }
    }

    
    /// <summary>
    /// 统计信息分化点
    /// </summary>
    public static void OnLevelUp(bool bNeedUpdateGameData = true)
    {
        // Closes the current stage through UpdateGameData when asked, then starts a fresh record.
        // It fills three add-power and three consume-power entries only in combo-energy mode,
        // stores the starting gas in thousandths, clears the boss data and appends the record to
        // the stage list.
        if (instance != null)
        {
            if (bNeedUpdateGameData)
                UpdateGameData();

            // stageData and CurCheckPointData refer to the same new object, so the setup below
            // fills the current record.
            Protocol.CheckPointStatData stageData = instance.CurCheckPointData = new Protocol.CheckPointStatData();
            instance.CurCheckPointData.construct();

            if (ssGameWorld.EnableComboEnergyMode)
            {
                stageData.dwAddPowerNum = 3;
                stageData.astAddPowerEventCount = new Protocol.AddPowerEventCount[stageData.dwAddPowerNum];
                for (int i = 0; i < stageData.dwAddPowerNum; ++i)
                {
                    // A new array holds only nulls, so each slot gets a fresh entry here.
                    if (stageData.astAddPowerEventCount[i] == null)
                        stageData.astAddPowerEventCount[i] = new Protocol.AddPowerEventCount();

                    stageData.astAddPowerEventCount[i].dwAddPowerEventNum = 0;
                    stageData.astAddPowerEventCount[i].dwAddPowerValue = 0;
                    // Minimums start at MinValue so that AddEnergy and TriggerEnergyBuffer can
                    // lower them on the first event.
                    stageData.astAddPowerEventCount[i].dwAddPowerMinValue = MinValue;
                    stageData.astAddPowerEventCount[i].dwAddPowerMaxValue = 0;
                }

                stageData.dwConsumePowerNum = 3;
                stageData.astConsumePowerEventCount = new Protocol.ConsumePowerEventCount[stageData.dwConsumePowerNum];
                for (int i = 0; i < stageData.dwConsumePowerNum; ++i)
                {
                    if (stageData.astConsumePowerEventCount[i] == null)
                        stageData.astConsumePowerEventCount[i] = new ConsumePowerEventCount();

                    stageData.astConsumePowerEventCount[i].dwConsumePowerEventNum = 0;
                    stageData.astConsumePowerEventCount[i].dwConsumePowerValue = 0;
                    stageData.astConsumePowerEventCount[i].dwConsumePowerMinValue = MinValue;
                    stageData.astConsumePowerEventCount[i].dwConsumePowerMaxValue = 0;
                }
            }
            else
            {
                // Without combo-energy mode, both per-type counts are zero, and the arrays keep
                // whatever construct() gave them.
                stageData.dwAddPowerNum = 0;
                stageData.dwConsumePowerNum = 0;
            }
          

            // Gas × 1000 cast to ushort. For example, 37.5 becomes 37500.
            stageData.wStageBeginGas = (ushort)(ssPlayerVehicle.Instance.Gas * 1000);
            //对泡点执行清空数据
            ClearCurBossData();
            // The list holds a reference, so later increments to CurCheckPointData show up in this
            // entry.
            instance.m_CheckPointStatData.Add(instance.CurCheckPointData);
        }
    }
    /// <summary>
    /// BossBattle
    /// </summary>
    private IntCrypto _iBeginBossGas = new IntCrypto(0);
    /// <summary>
    /// Boss values for the current stage. ClearCurBossData resets them and UpdateGameData copies
    /// them out.
    /// </summary>
    private IntCrypto _iWonBossGas = new IntCrypto(0);
    private IntCrypto _iUseNuclearBoomNum = new IntCrypto(0);
    /// <summary>
    /// Replaced, not cleared, by ClearCurBossData. A closed stage record keeps the object it was
    /// given while the new stage gets a fresh one.
    /// </summary>
    public Protocol.BossBaseStatistics stBossBaseStatistics = new Protocol.BossBaseStatistics();
    /// <summary>
    /// Per-weapon damage maps keyed by the truncated weapon id. Their values are copied by
    /// reference into the stage record.
    /// </summary>
    public Dictionary<ushort, Protocol.BossDamageStatistics> BossDamageList = new Dictionary<ushort, Protocol.BossDamageStatistics>();
    public Dictionary<ushort, Protocol.PlayerDamageStatistics> PlayerDamageList = new Dictionary<ushort, Protocol.PlayerDamageStatistics>();
    /// <summary>
    /// Special collision cars keyed by car id. An entry must exist through
    /// AddCollisionCarGenerateNum before FillCollisionCarDamage counts hits for that car.
    /// </summary>
    public Dictionary<uint, Protocol.SpecialCollisionCarInfo> CollisionCarInfoList = new Dictionary<uint, Protocol.SpecialCollisionCarInfo>();
    private IntCrypto _iBossMinionBeginTime = new IntCrypto(0);
    private IntCrypto _iBossStageBeginTime = new IntCrypto(0);
    private IntCrypto _iDefeatBossTime = new IntCrypto(0);

    /// <summary>
    /// Static list cleared by ClearData.
    /// </summary>
    public static List<DefeatBossInfo> MeetBossList = new List<DefeatBossInfo>();
    private static IntCrypto _iBossChestNum = new IntCrypto(0);
    private static IntCrypto _iLastUseNuclearTime = new IntCrypto(0);
    /// <summary>
    /// Static attack minimums and maximums, seeded like the other trackers: MinValue for minimums,
    /// 0 for maximums.
    /// </summary>
    private static IntCrypto _iBossAttackValueMax = new IntCrypto(0);
    private static IntCrypto _iBossAttackValueMin = new IntCrypto(MinValue);
    private static IntCrypto _iBossAttackCount = new IntCrypto(0);
    private static IntCrypto _iBossAttackDeltaMax = new IntCrypto(0);
    private static IntCrypto _iPlayerAttackValueMin = new IntCrypto(MinValue);
    private static IntCrypto _iPlayerAttackValueMax = new IntCrypto(0);
    private static IntCrypto _iPlayerAttackCount = new IntCrypto(0);
    private static IntCrypto _iPlayerAttackDeltaMin = new IntCrypto(MinValue);
    private static IntCrypto _iPlayerAttackDeltaMax = new IntCrypto(0);
    private static FloatCrypto _fPlayerHpLossMin = new FloatCrypto(0f);
    private static FloatCrypto _fPlayerHpLossMax = new FloatCrypto(0f);

    public int iBeginBossGas { get { return _iBeginBossGas.Value; } set { _iBeginBossGas.Value = value; } }
    public int iWonBossGas { get { return _iWonBossGas.Value; } set { _iWonBossGas.Value = value; } }

    public int iUseNuclearBoomNum { get { return _iUseNuclearBoomNum.Value; } set { _iUseNuclearBoomNum.Value = value; } }

	public static int iBossChestNum	{ get { return _iBossChestNum.Value; } set { _iBossChestNum.Value = value; } }
    public int iBossMinionBeginTime { get { return _iBossMinionBeginTime.Value; } set { _iBossMinionBeginTime.Value = value; } }
    public int iBossStageBeginTime { get { return _iBossStageBeginTime.Value; } set { _iBossStageBeginTime.Value = value; } }
    public int iDefeatBossTime { get { return _iDefeatBossTime.Value; } set { _iDefeatBossTime.Value = value; } }
    public static int iLastUseNuclearTime { get { return _iLastUseNuclearTime.Value; } set { _iLastUseNuclearTime.Value = value; } }
    public static int iBossAttackValueMax { get { return _iBossAttackValueMax.Value; } set { _iBossAttackValueMax.Value = value; } }
    public static int iBossAttackValueMin { get { return _iBossAttackValueMin.Value; } set { _iBossAttackValueMin.Value = value; } }
    public static int iBossAttackCount { get { return _iBossAttackCount.Value; } set { _iBossAttackCount.Value = value; } }
    public static int iBossAttackDeltaMax { get { return _iBossAttackDeltaMax.Value; } set { _iBossAttackDeltaMax.Value = value; } }

    public static int iPlayerAttackValueMin { get { return _iPlayerAttackValueMin.Value; } set { _iPlayerAttackValueMin.Value = value; } }
    public static int iPlayerAttackValueMax { get { return _iPlayerAttackValueMax.Value; } set { _iPlayerAttackValueMax.Value = value; } }
    public static int iPlayerAttackCount { get { return _iPlayerAttackCount.Value; } set { _iPlayerAttackCount.Value = value; } }
    public static int iPlayerAttackDeltaMin { get { return _iPlayerAttackDeltaMin.Value; } set { _iPlayerAttackDeltaMin.Value = value; } }
    public static int iPlayerAttackDeltaMax { get { return _iPlayerAttackDeltaMax.Value; } set { _iPlayerAttackDeltaMax.Value = value; } }
    public static float fPlayerHpLossMin { get { return _fPlayerHpLossMin.Value; } set { _fPlayerHpLossMin.Value = value; } }
    public static float fPlayerHpLossMax { get { return _fPlayerHpLossMax.Value; } set { _fPlayerHpLossMax.Value = value; } }
    /// <summary>
    /// Adds a boss hit to the per-weapon entry, created on first use, and adds the damage to the
    /// boss statistics' player-injury total. It also updates the minimum and maximum boss attack
    /// values. For example, hits of 40 then 25 leave a minimum of 25 and a maximum of 40.
    /// </summary>
    public static void FillBossDamageData(uint _weaponId, uint _staticValue, uint _damageValue)
    {
        if (null != instance)
        {
            // Ids that differ only above 16 bits fall into the same entry.
            ushort _tWeaponID = (ushort)_weaponId;
            if (!instance.BossDamageList.ContainsKey(_tWeaponID))
            {
                instance.BossDamageList.Add(_tWeaponID, new BossDamageStatistics());
            }
            BossDamageStatistics DamageData = instance.BossDamageList[_tWeaponID];
            DamageData.wWeaponID = _tWeaponID;
            DamageData.dwStaticValue += _staticValue;
            DamageData.dwDamageValue += _damageValue;

            instance.stBossBaseStatistics.dwTotalPlayerInjury += _damageValue;
            iBossAttackValueMin = Mathf.Min(iBossAttackValueMin, (int)_damageValue);
            iBossAttackValueMax = Mathf.Max(iBossAttackValueMax, (int)_damageValue);
        }
    }

    /// <summary>
    /// Same per-weapon accumulation for the player's attacks. It also counts each call in
    /// iPlayerAttackCount but adds nothing to the injury total.
    /// </summary>
    public static void FillPlayerDamageData(uint _weaponId, uint _staticValue, uint _damageValue)
    {
        if (null != instance)
        {
            ushort _tWeaponID = (ushort)_weaponId;
            if (!instance.PlayerDamageList.ContainsKey(_tWeaponID))
            {
                instance.PlayerDamageList.Add(_tWeaponID, new PlayerDamageStatistics());
            }
            PlayerDamageStatistics DamageData = instance.PlayerDamageList[_tWeaponID];
            DamageData.wWeaponID = _tWeaponID;
            DamageData.dwStaticValue += _staticValue;
            DamageData.dwDamageValue += _damageValue;

            iPlayerAttackValueMin = Mathf.Min(iPlayerAttackValueMin, (int)_damageValue);
            iPlayerAttackValueMax = Mathf.Max(iPlayerAttackValueMax, (int)_damageValue);
            iPlayerAttackCount++;
        }
    }
    /// <summary>
    /// Keeps the smallest and largest attack interval seen. The minimum starts at MinValue.
    /// </summary>
    public static void FillPlayerAttackCDTimeData(int CDTime)
    {
        if (null != instance)
        {
            iPlayerAttackDeltaMin = Mathf.Min(iPlayerAttackDeltaMin, CDTime);
            iPlayerAttackDeltaMax = Mathf.Max(iPlayerAttackDeltaMax, CDTime);
        }
    }
    /// <summary>
    /// Registers a car id on first sight and counts how many times it was generated.
    /// </summary>
    public static void AddCollisionCarGenerateNum(uint CarID)
    {
        if (null != instance)
        {
            if (!instance.CollisionCarInfoList.ContainsKey(CarID))
            {
                instance.CollisionCarInfoList.Add(CarID, new SpecialCollisionCarInfo());
            }
            instance.CollisionCarInfoList[CarID].dwTotalGenNum++;
        }
    }
    /// <summary>
    /// Ignores cars that are not registered. A positive damage counts as a valid hit, is added to
    /// the car's and the run's totals and may lower the car's per-hit minimum. Zero damage counts
    /// as an invalid hit. Both cases increase the car's total hit count.
    /// </summary>
    public static void FillCollisionCarDamage(uint CarID, uint Damage)
    {
        //Boss战，专属车辆黑尾箱特殊逻辑，计算伤害
        if (null != instance && instance.CollisionCarInfoList.ContainsKey(CarID))
        {
            if (Damage > 0)
            {
                instance.TotalCollisionCarDamage += Damage;
                instance.CollisionCarInfoList[CarID].dwValidHitNum++;
                instance.CollisionCarInfoList[CarID].dwTotalHitDamange += Damage;
                if (Damage < instance.CollisionCarInfoList[CarID].dwEachHitMinDamange)
                {
                    instance.CollisionCarInfoList[CarID].dwEachHitMinDamange = Damage;
                }
            }
            else
            {
                instance.CollisionCarInfoList[CarID].dwInvalidHitNum++;
            }
            instance.CollisionCarInfoList[CarID].dwTotalHitNum++;
        }
    }
	//清除数据，处理每次BOSS战的时间乱的毛病！
    public static void ClearCurBossData()
    {
        // Resets the boss fields for a new stage and rebuilds stBossBaseStatistics with fresh
        // sub-objects. It also ends any jump being measured. OnLevelUp calls it after closing a
        // stage, and ClearData calls it as well.
        if (instance != null)
        {
            instance.iBeginBossGas = 0;
            instance.iWonBossGas = 0;
            instance.iUseNuclearBoomNum = 0;

            // Resets the jump tracking so that a jump in progress is not carried into the next
            // stage's maximum.
            instance.isPlayerJumping.Reset();
            instance.curJumpOverTime.Value = 0.0f;

            instance.stBossBaseStatistics = new Protocol.BossBaseStatistics();
            instance.stBossBaseStatistics.stBossMinionInfo = new BossMinionInfo();
            instance.stBossBaseStatistics.stBonusAcc = new BonusAccInfo();
            // The dictionaries are cleared, but the statistic objects a closed stage already
            // copied stay intact in that stage record.
            instance.BossDamageList.Clear();
            instance.PlayerDamageList.Clear();
            instance.CollisionCarInfoList.Clear();
            instance.TotalCollisionCarDamage = 0;
            instance.iBossMinionBeginTime = 0;
            instance.iBossStageBeginTime = 0;
            instance.iDefeatBossTime = 0;

        }
    }



    /// <summary>
    /// 添加宝箱统计信息
    /// </summary>
    /// <param name="Score"></param>
    public void AddBossBonusItem(uint Score)
    {
        // Counts a picked bonus item and tracks its highest and total score, only while a boss
        // event is in its AwardBattle state.
        if (instance != null && ssGameWorld.Instance.EventManager.IsInBossEvent() && ssGameWorld.Instance.EventManager.GetCurBossEventState() == dfBossEvent.BossBattleState.AwardBattle)
        {
            instance.stBossBaseStatistics.stBonusAcc.dwDropItemPickNum++;
            if (Score > instance.stBossBaseStatistics.stBonusAcc.dwEachDropItemMaxScore)
            {
                instance.stBossBaseStatistics.stBonusAcc.dwEachDropItemMaxScore = Score;
            }
            instance.stBossBaseStatistics.stBonusAcc.dwDropItemTotalScore += Score;
        }
    }
    public static void BossGenerateInfo()
    {
        // Snapshot of the gas in thousandths and of the game time when the boss appears.
        // UpdateGameData stores both in the stage record.
        if (instance != null)
        {
            // Boss出现时刻的剩余氧气
            instance.iBeginBossGas = (int)(ssPlayerVehicle.Instance.Gas * 1000.0f);
            // Boss出现的时间
            instance.iBossStageBeginTime = (int)SinceLevelStartMilliSeconds;
        }
    }

    //更新自上次关底以后所有的数据
    private static void UpdateGameData(bool bGameOver = false)
    {
        // Without an instance, nothing is written, including the truck snapshot at the end.
        if (instance == null)
            return;

        // Works on the open record. When it is null, only the truck-count snapshot below is
        // updated.
        Protocol.CheckPointStatData stageData = instance.CurCheckPointData;

        if (stageData != null)
        {

            // Stage end time in game milliseconds since Awake.
            stageData.dwEndTime = GameDataStaticMgr.SinceLevelStartMilliSeconds;
            // The warning is logged above 6 kinds, but every entry is still copied below.
            stageData.bItemPickInfoNum = (byte)instance.levelPickRandomBox.Count;
            if (stageData.bItemPickInfoNum > 6)
            {
                ssLogger.LogWarning("Can't Pick More Than 6 kinds RandomItem!!");
            }
            int pickStructIndex = 0;
            foreach (KeyValuePair<EBufferType, Protocol.ItemPickInfo> iter in instance.levelPickRandomBox)
            {
                Protocol.ItemPickInfo dst = stageData.astItemPickInfo[pickStructIndex++];
                dst.dwItemID = iter.Value.dwItemID;
                dst.wPickNum = iter.Value.wPickNum;
            }
            // Emptied so that the next stage counts its own picks.
            instance.levelPickRandomBox.Clear();

            // Real time spent in this stage, the current real milliseconds minus the snapshot from
            // the last close.
            stageData.dwPastRealTime = (GameDataStaticMgr.SinceLevelStartRealMilliSeconds - GameDataStaticMgr.lastStagePastRealTime);
            stageData.wDriftMilage = (ushort)(TotalDriftLength - lastStageDriftLength);
            // In DF boss mode, mileage comes from the world distance and its own snapshot, which
            // is advanced here. Otherwise TotalMileage is compared with lastStageMileage. For
            // example, a distance of 8200 against a snapshot of 6000 gives 2200.
            if (ssGameWorld.Instance.IsInDFBossMode)
            {
                stageData.dwMileage = (uint)(ssGameWorld.Instance.fCurDistance - lastBossDistance);
                lastBossDistance = (uint)ssGameWorld.Instance.fCurDistance;
            }
            else
            {
                stageData.dwMileage = (uint)(TotalMileage - lastStageMileage);
            }
            stageData.wAwardStageMilage = (ushort)(AwardMileage - lastStageAwardMileage);
            stageData.wGenerateItemNum = (ushort)(GenerateItemNum - lastStageGenerateItemNum);
            stageData.wCollisionCount = (ushort)(CollisionCount - lastStageCollisionCount);
            stageData.bGenerateTruckNum = (byte)(GenerateTowTruckNum - lastStageTowTruckNum);
            stageData.dwHelicopterTime = (uint)(fTotalHelicopterTime - lastStageHelicopterTime);
            stageData.dwAwardStageTime = (uint)(fTotalAwardStageTime - lastStageAwardTime);
			// Fixed lengths. 15 matches the combo clamp in AddCha, and 4 matches the four gold
			// types PickGold counts.
			stageData.bChaCountsLen = 15;
			stageData.bPickGoldNumLen = 4;
			stageData.bScoreTypeLen = 28;
			stageData.wPassedFriendNum = (byte)(instance.wDefeatFriendNum - lastDefeatedFriendNum);

            // Snapshots are advanced after every delta is computed, so the next stage measures
            // from this point.
            lastStageDriftLength = (uint)TotalDriftLength;
            lastStagePastRealTime = GameDataStaticMgr.SinceLevelStartRealMilliSeconds;
            lastStageMileage = TotalMileage;
            lastStageAwardMileage = (ushort)AwardMileage;
            lastStageGenerateItemNum = GenerateItemNum;
            lastStageCollisionCount = CollisionCount;            
            lastStageHelicopterTime = fTotalHelicopterTime;
            lastStageAwardTime = fTotalAwardStageTime;
            lastStageTowTruckNum = (uint)GenerateTowTruckNum;
            lastDefeatedFriendNum = instance.wDefeatFriendNum;
            // Truck count for the stage from the per-instance snapshot. This is the value left in
            // the record.
            stageData.bGenerateTruckNum = (byte)(GenerateTowTruckNum - instance.GenerateTruckCountThisLevel);

            stageData.wBeginBossGas = (ushort)instance.iBeginBossGas;
            stageData.wWonBossGas = (ushort)instance.iWonBossGas;
            stageData.bBossWeaponNum = (byte)instance.BossDamageList.Count;
            // Dictionary values are copied into a temporary array, then element by element into
            // the stage arrays. They are shared references, not copies.
            Protocol.BossDamageStatistics[] tempBossDamages = new Protocol.BossDamageStatistics[instance.BossDamageList.Values.Count];
            instance.BossDamageList.Values.CopyTo(tempBossDamages, 0);
            for (int i = 0; i < tempBossDamages.Length; ++i)
            {
                stageData.astBossDamageStatistics[i] = tempBossDamages[i];
            }
            stageData.stBossBaseStatistics = instance.stBossBaseStatistics;
            stageData.bPlayerWeaponNum = (byte)instance.PlayerDamageList.Count;
            Protocol.PlayerDamageStatistics[] tempPlayerDamages = new Protocol.PlayerDamageStatistics[instance.PlayerDamageList.Values.Count];
            instance.PlayerDamageList.Values.CopyTo(tempPlayerDamages, 0);
            for (int i = 0; i < tempPlayerDamages.Length; ++i)
            {
                stageData.astPlayerDamageStatistics[i] = tempPlayerDamages[i];
            }

            stageData.wUseNuclearBoomNum = (ushort)instance.iUseNuclearBoomNum;
            // Gas when the stage closes, in thousandths.
            stageData.wBossRefuelGas = (ushort)(ssPlayerVehicle.Instance.Gas * 1000);
            stageData.dwBossMinionBeginTime = (uint)instance.iBossMinionBeginTime;
            stageData.dwBossStageBeginTime = (uint)instance.iBossStageBeginTime;
            stageData.dwDefeatBossTime = (uint)instance.iDefeatBossTime;
            stageData.stCollisionCarStatistics.dwCollisionCarNum = (uint)instance.CollisionCarInfoList.Values.Count;
            Protocol.SpecialCollisionCarInfo[] tempColliCaS = new Protocol.SpecialCollisionCarInfo[instance.CollisionCarInfoList.Values.Count];
            instance.CollisionCarInfoList.Values.CopyTo(tempColliCaS, 0);
            for (int i = 0; i < tempColliCaS.Length; ++i)
            {
                stageData.stCollisionCarStatistics.astSpecialCollisionCarInfo[i] = tempColliCaS[i];
            }
            stageData.stCollisionCarStatistics.dwTotalDamange = instance.TotalCollisionCarDamage;
            // Unity's object truth test covers a missing or destroyed vehicle. In that case the
            // flag is 0.
            if (ssPlayerVehicle.Instance)
            {
                stageData.bHasMotorRleayState = (byte)(ssPlayerVehicle.Instance.IsGhostRider ? 1 : 0);
            }
            else
            {
                stageData.bHasMotorRleayState = 0;
            }
        }
        // Updated even when no stage record is open.
        instance.GenerateTruckCountThisLevel = GenerateTowTruckNum;
    }

    /// <summary>
    /// Closes the last stage without opening a new one.
    /// </summary>
    public static void OnGameFinish()
    {
        UpdateGameData(true);
    }

    /// <summary>
    /// Per-stage car count. This method and the other Inc and Add methods below it need an open
    /// stage record, because they dereference CurCheckPointData without a null check.
    /// </summary>
    public static void IncStageCarCount()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.wTotalCarCount++;
        }
    }

    /// <summary>
    /// Raises the run's maximum combo with the raw value, then counts the combo in a bucket clamped
    /// to 15. Bucket index is combo − 1, so combo 1 goes to slot 0 and combo 20 to slot 14. Combo
    /// must be at least 1.
    /// </summary>
    public static void AddCha(int combo)
    {
        if (instance != null)
        {
            if (combo > MaxComboChaCount)
                MaxComboChaCount = combo;

            if (combo > 15)
                combo = 15;

            instance.CurCheckPointData.ChaCounts[combo - 1]++;
        }
    }

    /// <summary>
    /// Near and far passes are counted separately per stage.
    /// </summary>
    public static void IncPassedCarNumNear()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.wPassedCarNumNear++;
        }
    }

    public static void IncPassedCarNumFar()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.wPassedCarNumFar++;
        }
    }

    /// <summary>
    /// Counts a ruby for the stage, and also for fly mode while the player is flying.
    /// </summary>
    public static void AddRuby()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.wCollectRubyNum++;
            if (instance.player.FlyStatus)
            {
                FlyModePickRubyNum++;
            }
        }
    }

    /// <summary>
    /// An interval of 5 seconds or more counts as large. The largest interval is kept in
    /// milliseconds. For example, 6.2 seconds adds one large interval and stores 6200 if it is the
    /// largest so far.
    /// </summary>
    public static void AddComboInterval(float deltaTime)
    {
        if (instance != null)
        {
            if (deltaTime >= 5.0f) instance.CurCheckPointData.wLargeComboIntervalCount++;

            if (instance.CurCheckPointData.dwMaxComboInterval < deltaTime * 1000.0f)
                instance.CurCheckPointData.dwMaxComboInterval = (uint)(deltaTime * 1000.0f);
        }
    }

    /// <summary>
    /// Gold picked during fly mode, added to by PickGold and reset to 0 by ClearData.
    /// </summary>
    private static IntCrypto flyPickGoldOnce = new IntCrypto(0);
    public static int m_FlyModePickGoldOnce { get { return flyPickGoldOnce.Value; } set { flyPickGoldOnce.Value = value; } }
    /// <summary>
    /// Public wrapper fields that callers outside this class read and write directly through Value.
    /// </summary>
    public static LongCrypto friendRelayMilage = new LongCrypto(0);
    public static LongCrypto friendRelayBeginTime = new LongCrypto(0);
    public static LongCrypto friendRelayEndTime = new LongCrypto(0);
    public static IntCrypto friendRelayMaxSpeed = new IntCrypto(0);
    public static IntCrypto ghostRiderTime = new IntCrypto(0);

    public static IntCrypto RedRubyNum = new IntCrypto(0);           //连续收集颗数
    public static IntCrypto TotalRedRubyNum = new IntCrypto(0);      //本局总共收集到的红钻
    public static IntCrypto RoadBlockNum = new IntCrypto(0);
    public static IntCrypto LoseNo2NumInStation = new IntCrypto(0);
    public static IntCrypto LoseRedRubyNumInStation = new IntCrypto(0);

    /// <summary>
    /// Adds the gold to the run total, passes it to the in-game menu when present and triggers the
    /// eat-gold buffer skill; none of this needs an instance. With an instance, it also counts
    /// magnetic and fly-mode gold and the per-stage gold type.
    /// </summary>
    public static void PickGold(int GoldValue)
    {
        TotalCoinCount += GoldValue;
        if( MenuComponent<MenuInGame>.HasInstance )
        {
            MenuComponent<MenuInGame>.Instance.goldAddOil.AddGold(GoldValue);
        }
        // Runs whether or not a manager instance exists.
        VehicleSkillBuffer.PerformSkill(EBufferType.EBT_EATGOLDADDOIL);

        if (instance != null)
        {
            if (instance.player.MagneticMode)
            {
                AddGain(BufferGainType.BGT_MAGNETIC_GOLD, GoldValue);
            }

            if (instance.player.FlyStatus)
            {
                FlyModePickGoldNum +=  GoldValue;
                m_FlyModePickGoldOnce +=GoldValue;
            }

            Protocol.ENM_GAME_GOLD_TYPE type;
            // Values 1, 10 and 20 map to their own types, and any other value is counted as the 30
            // type. For example, 5 lands in the 30 bucket.
            if (GoldValue == 1)
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_COIN;
            else if (GoldValue == 10)
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_BRICK_10;
            else if (GoldValue == 20)
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_BRICK_20;
            else
                type = Protocol.ENM_GAME_GOLD_TYPE.EGGT_BRICK_30;

            instance.CurCheckPointData.PickGoldNum[(int)type]++;
        }
    }

    /// <summary>
    /// Byte-sized per-stage counters that wrap after 255.
    /// </summary>
    public static void IncAwardLevelTimes()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bAwardStageCount++;
        }
    }

    public static void IncDriftTimes()
    {
        if (instance != null)
        {
            // Counts drifts on the instance field, not on the stage record.
            instance.bDriftCount++;
        }
    }

    public static void IncHelicopterTimes()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bHelicopterNum++;
        }
    }

    public static void IncDestroyHelicopterTimes()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bDestroyedHelicopterNum++;
        }
    }

    public static void IncPerfectDogeNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bPerfectDodgeNum++;
        }
    }

    public static void IncProvCarNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bNPCCarNum++;
        }
    }
    public static void IncDefeatProvCarNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bDefeatNPCCarNum++;
        }
    }

    public static void IncHijackTruckNum()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bHijackTruckNum++;
        }
    }
    public static void IncRockModeCount()
    {
        if (instance != null)
        {
            instance.CurCheckPointData.bRockModeCount++;
        }
    }

    /// <summary>
    /// 落石模式中存储数据的函数
    /// </summary>
    /// <param name="deltaRockModeTime"></param>
    /// <param name="deltaRockModeMileage"></param>
    /// <param name="deltaTotalRockNum"></param>
    /// <param name="deltaHitRockNum"></param>
    /// <param name="deltaDodgeRockNum"></param>
    public static void AddRockInformation(float deltaRockModeTime, float deltaRockModeMileage, int deltaTotalRockNum, int deltaHitRockNum, int deltaDodgeRockNum)
    {
        // Adds rock-mode deltas to the current stage. Time and mileage are stored × 1000, and the
        // rock counts are cast to ushort.
        if (instance != null)
        {
            instance.CurCheckPointData.dwRockModeTime += (uint)(deltaRockModeTime* 1000.0f);
            instance.CurCheckPointData.dwRockModeMilage += (uint)(deltaRockModeMileage * 1000.0f);
            instance.CurCheckPointData.wTotalRockNum += (ushort)deltaTotalRockNum;
            instance.CurCheckPointData.wHitRockNum += (ushort)deltaHitRockNum;
            instance.CurCheckPointData.wDodgeRockNum += (ushort)deltaDodgeRockNum;
        }
    }

    /// <summary>
    /// 飞行模式中存储数据的函数
    /// </summary>
    public static void IncFlyModeCount()
    {
        // Counts one fly-mode entry in the current stage.
        if (instance != null)
        {
            instance.CurCheckPointData.bFlyModeCount++;
        }
    }

    /// <summary>
    /// Fly-mode per-run extremes. SetFlyInformation overwrites them rather than comparing against
    /// them.
    /// </summary>
    public IntCrypto m_FlyModeMaxTimeOnce = new IntCrypto();
    public IntCrypto m_FlyModeMaxMilageOnce = new IntCrypto();
    public IntCrypto m_FlyModeMinMilageOnce = new IntCrypto();
    public IntCrypto m_FlyModeMaxGoldOnce = new IntCrypto();
    public IntCrypto m_FlyModeMaxScoreOnce = new IntCrypto();

    /// <summary>
    /// Assigns rather than adds, so the stage record and the extremes hold whatever the last call
    /// passed. Times and mileage go into the stage record × 1000, and the fly-mode gold and ruby
    /// totals are copied from the static counters.
    /// </summary>
    public static void SetFlyInformation(float flyModeTime, float flyModeMileage, float flyMaxTime, float flyMaxMilage, float flyMinMilage, int flyPickGoldOnce, int flyScoreOnce)
    {
        if (instance != null)
        {
            instance.m_FlyModeMaxTimeOnce.Value = (int)(flyMaxTime * 1000.0f);
            instance.m_FlyModeMaxMilageOnce.Value = (int)flyMaxMilage;
            instance.m_FlyModeMinMilageOnce.Value = (int)flyMinMilage;
            instance.m_FlyModeMaxGoldOnce.Value = flyPickGoldOnce;
            instance.m_FlyModeMaxScoreOnce.Value = flyScoreOnce;
            instance.CurCheckPointData.dwFlyModeTime = (uint)(flyModeTime * 1000.0f);
            instance.CurCheckPointData.dwFlyModeMilage = (uint)(flyModeMileage * 1000.0f);
            instance.CurCheckPointData.wFlyModePickGoldNum = (ushort)(FlyModePickGoldNum);
            instance.CurCheckPointData.wFlyModePickRubyNum = (ushort)(FlyModePickRubyNum);
        }
    }

    /// <summary>
    /// On the first pause, stores the real time. On resume, adds the paused span in milliseconds to
    /// the current stage. For example, pausing at 100.0 and resuming at 103.25 adds 3250. Repeated
    /// pause calls keep the first start time.
    /// </summary>
    public static void Pause(bool bPause)
    {
        if (instance != null)
        {
            if (bPause && !instance.Paused)
            {
                instance.LastPauseTime = UnityEngine.Time.realtimeSinceStartup;
            }
            else if (!bPause && instance.Paused)
            {
                instance.CurCheckPointData.dwPauseRealTime += (uint)((UnityEngine.Time.realtimeSinceStartup - instance.LastPauseTime) * 1000.0f);
            }
            instance.Paused = bPause;
        }
    }


    /// <summary>
    /// Adds the score to the stage's per-type slot when an instance exists, and always to the run
    /// Score unless the skip-gas-station animation is playing. It then updates the counters tied to
    /// that score type.
    /// </summary>
    public static void AddScore(Protocol.ScoreType type, int subScore)
    {
        if (ssGameWorld.Instance.bIsInSkipGasStationAnim)
            return;
        if (instance != null)
        {
            instance.CurCheckPointData.ScoreType[(int)type] += (uint)subScore;
        }

        // The run total is updated even without an instance.
        Score += subScore;
        switch(type)
        {
            case ScoreType.EST_BULLETSHOOT:
                DestroyedCarNum++;
                ShootCarNum++;
                break;
            case ScoreType.EST_NO2DESTROY:
                DestroyedCarNum++;
                No2DestroyRecord++;
                break;
	        case ScoreType.EST_HARDDESTROY:
            case ScoreType.EST_SIDEDESTROY:
            case ScoreType.EST_TOPDESTROY:
            case ScoreType.EST_ENERGYBOMB:
            case Protocol.ScoreType.EST_DESTROY_ITEMTIMEREACHED:
            case Protocol.ScoreType.EST_DESTROY_LARGER:
                DestroyedCarNum++;
                break;
            case ScoreType.EST_RUBY:
                CollectedDiamondNum++;
                break;
            case ScoreType.EST_CHA:
                TotalChaCount++;
                TotalChaScore += subScore;
                break;
            // Perfect dodges and boss bonuses both add to DestroyedHelicopterScore, and only boss
            // bonuses add to DestroyedHelicopterNum.
            case ScoreType.EST_PERFECTDODGE:
                DestroyedHelicopterScore += subScore;
                break;
	        case Protocol.ScoreType.EST_BOSSBONUS:
                DestroyedHelicopterScore += subScore;
                DestroyedHelicopterNum++;
		        break;
            case ScoreType.EST_GASSTATION:
                PassedCheckPointScore += subScore;
                break;
        }
    }

	/// <summary>
	/// Trigger counts per buffer type, with keys seeded by Awake.
	/// </summary>
	Dictionary<EBufferType, int> totalTriggerCounts = new Dictionary<EBufferType, int>();

	/// <summary>
	/// Counts a random-box pick for the stage's pick map and for the run's trigger count.
	/// </summary>
	public static void AddPickRandomBox(EBufferType type)
	{
        if (instance != null)
        {
            if (!instance.levelPickRandomBox.ContainsKey(type))
            {
                instance.levelPickRandomBox[type] = new Protocol.ItemPickInfo();
                instance.levelPickRandomBox[type].dwItemID = (uint)type;
            }
            instance.levelPickRandomBox[type].wPickNum += 1;

            // Increments an existing key, which relies on Awake having seeded this type's entry.
            instance.totalTriggerCounts[type]++;
        }
    }



    /// <summary>
    /// Starts at −1 so that the first sample condition, lastMileage / 2000 &lt;= 0, holds on the
    /// first frame.
    /// </summary>
    private float lastMileage = -1.0f;
    /// <summary>
    /// Airborne state during boss battles. IsCurFrameStart and IsCurFrameStop mark the frames where
    /// it changes.
    /// </summary>
    private ContinuousBool isPlayerJumping = new ContinuousBool();
    FloatCrypto curJumpOverTime = new FloatCrypto(0.0f);
    /// <summary>
    /// Runs each frame, except during the skip-gas-station animation. It tracks the stage top
    /// speed, jump time, minimum fuel use and mileage-based speed samples, and in boss mode the
    /// longest jump.
    /// </summary>
    void Update()
    {
        if (ssGameWorld.Instance.bIsInSkipGasStationAnim)
            return;
        float speed = player.Velocity.z;
        // Converts the forward speed to km/h, treating the velocity as metres per second: 10 gives
        // 36.
        float speed_kph = speed * 3.6f;
        if (CurCheckPointData != null && CurCheckPointData.wMaxSpeedRecord < speed_kph)
        {
            // Top speed counts only when not drifting, not in an award level and more than 2
            // seconds after lastDriftTime.
            if (!player.DriftStatus && !ssPlayerVehicle.InAwardLevelStatus && (Time.time - lastDriftTime > 2.0f))
                CurCheckPointData.wMaxSpeedRecord = (ushort)speed_kph;
        }

        if (player.IsJumping && !ssPlayerVehicle.InAwardLevelStatus)
        {
            // Jump time in milliseconds, excluding award levels.
            fJumpUpTotalTime += Time.deltaTime * 1000;
        }
        // Fuel samples are taken only once the timeline has left INIT, while the player is not
        // possessing an NPC, not in an award level and not in a boss phase that excludes mileage.
        if ((GameWorld.m_GameTimeLineState != ssGameWorld.GameTimelineState.INIT) &&
            (player.PossessData.bPossessNPC == false) &&
            (ssPlayerVehicle.InAwardLevelStatus == false) &&
            (BossMgr.ExcludeMileage() == false)
            )
        {
            int curFCsample = (int)(player.GasConsumeSpeed * 1000);
            if (iRaceFCMin > curFCsample)
            {
                iRaceFCMin = curFCsample;
            }
        }
        
        float mileage = player.GetRunMileage();
        // Samples the raw speed as a byte when the mileage moves past index × 2000. For example,
        // index 1 is sampled on the frame where the mileage goes from 1990 to 2010. Index 0 is
        // sampled on the first frame with positive mileage.
        if ((speedSampleIndex <= 19) && ((mileage / 2000.0f) > speedSampleIndex) && (lastMileage / 2000.0f) <= speedSampleIndex)
        {
            astSpeedSamples.Add((byte)speed);
            speedSampleIndex++;
        }
        lastMileage = mileage;

        
        if (ssGameWorld.Instance.IsInBossMode)
        {
            if (ssGameWorld.Instance.EventManager.IsInBossBattle())
            {
                // Counted as airborne whenever the height differs from the track height.
                isPlayerJumping.Value = (player.CachedTM.position.y != ssGameWorld.Instance.TrackHeight);
                if (isPlayerJumping.Value)
                {
                    stBossBaseStatistics.dwAccJumpOverTime += (uint)(Time.deltaTime * 1000);
                    curJumpOverTime.Value += Time.deltaTime;
                }
                // A flush at the start of a streak stores and zeroes any leftover time, so each
                // streak is measured on its own.
                if (isPlayerJumping.IsCurFrameStart)
                {
                    StorePlayerMaxJumpOverTime();
                }
                // A flush at the end of a streak stores that streak's length if it is the longest.
                if (isPlayerJumping.IsCurFrameStop)
                {
                    StorePlayerMaxJumpOverTime();
                }
            }
            else if (curJumpOverTime.Value > 0.0f)
            {
                // Leaving the battle flushes a streak still in progress.
                StorePlayerMaxJumpOverTime();
            }
        }
    }
    /// <summary>
    /// Keeps the longest single jump in milliseconds, then zeroes the running time. For example,
    /// 1.4 seconds stores 1400 if no longer jump was stored.
    /// </summary>
    private void StorePlayerMaxJumpOverTime()
    {
        if (curJumpOverTime.Value > 0.0f)
        {
            stBossBaseStatistics.dwMaxOneJumpOverTime = (uint)Mathf.Max((int)stBossBaseStatistics.dwMaxOneJumpOverTime, (int)(curJumpOverTime.Value * 1000));
        }
        curJumpOverTime.Value = 0.0f;
    }
};
