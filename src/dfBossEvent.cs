/*
 * Each boss event moves through its states from Update, and every state is timed by mStateTime,
 * which SetState sets back to zero. The NpcBattle state waits for the base event's ListGenMecha to
 * empty. The boss joins that list too, and its recycling through MechaRecycle decides between
 * defeat and leaving. LeaveBattle restarts the run's distance and leaves shooting mode only where
 * this event itself changed them. RecordMeetBoss adds at most one MeetBossList entry per
 * Initialize, and EndEvent does its work only once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A boss event of the flight-mode map (or a station's boss). Warning: the boss warning shows for
/// WarningTime seconds. NpcBattle: rows of minions from a random mob formation come at the player
/// (wMinionRowNum rows, wStationMinionRowNum on a station). BossBattle: the boss appears ahead and
/// the run's distance stands still; attack items fall now and then; after dwBossRunAwayTime seconds
/// the boss runs away. AwardBattle: a beaten boss is rated by its AssessTime (3 stars within the
/// first time, 2 within the second, else 1), gives the Score of its rating and drops its award,
/// which the player has AwardTime seconds to pick up.
/// </summary>
public class dfBossEvent : dfBaseEvent
{
    /// <summary>
    /// The states follow one another in the order they are declared; None holds from Initialize
    /// until StartEvent.
    /// </summary>
    public enum BossBattleState
    {
        None = 0,
        Warning,
        NpcBattle,
        BossBattle,
        AwardBattle,
    }

    /// <summary>
    /// StartEvent passes this same value to the warning UI, so the shown warning and the Warning
    /// state end together.
    /// </summary>
    private const float WarningTime = 3.0f;
    private const float AwardTime = 5.0f;
    private const float RunAwayTime = 2.5f;
    /// <summary>
    /// The spawn distances are measured ahead of the player's z position.
    /// </summary>
    private const float BossSpawnDistance = 80.0f;
    private const float MinionSpawnDistance = 100.0f;
    /// <summary>
    /// Minion row i spawns at MinionSpawnDistance + i * MinionRowSpace; for example, row 2 spawns
    /// 180 ahead.
    /// </summary>
    private const float MinionRowSpace = 40.0f;
    private const uint MinionFormationGroup = 1;
    private const uint StationMinionFormationGroup = 2;

    private BossBattleState mState = BossBattleState.None;
    private SSRes.FlightModeBoss mBossCfg = null;
    private dfEnemyBoss mBoss = null;
    private bool bStationBoss = false;
    private float mStateTime = 0.0f;
    /// <summary>
    /// Holds the seconds gathered toward each BossBattleItem's next drop. StartBossBattle sizes it
    /// with one entry per item.
    /// </summary>
    private float[] mItemFlushTime = null;
    /// <summary>
    /// These two flags record which changes this event made, so that LeaveBattle undoes only those.
    /// </summary>
    private bool bStopDistance = false;
    private bool bEnterBattle = false;
    private bool bMeetRecorded = false;

    public dfBossEvent()
    {
        eEventType = dfEventManager.DF_EVENT_TYPE.DF_EVENT_BOSS;
    }

    public BossBattleState State
    {
        get { return mState; }
    }

    public SSRes.FlightModeBoss BossCfg
    {
        get { return mBossCfg; }
    }

    public dfEnemyBoss Boss
    {
        get { return mBoss; }
    }

    public void Initialize(SSRes.FlightModeBoss bossCfg, uint dwEventDistance, bool stationBoss)
    {
        base.Initialize(dwEventDistance);
        mBossCfg = bossCfg;
        bStationBoss = stationBoss;
        mBoss = null;
        bEventEnd = false;
        bMeetRecorded = false;
        SetState(BossBattleState.None);
    }

    public override void StartEvent()
    {
        base.StartEvent();
        SetState(BossBattleState.Warning);
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            // The count of bosses already met in the run plus one, so the first boss of a run gets
            // 1.
            MenuComponent<MenuInGame>.Instance.StartBossWarning(WarningTime, "", GameDataStaticMgr.MeetBossList.Count + 1, mBossCfg.dwBossID);
        }
    }

    public override void Update(float deltaTime)
    {
        if (bEventEnd)
        {
            return;
        }
        // In BossBattle this counts the fight's length, which the run-away check and the star
        // rating both read.
        mStateTime += deltaTime;
        switch (mState)
        {
            case BossBattleState.Warning:
                if (mStateTime >= WarningTime)
                {
                    StartNpcBattle();
                }
                break;
            case BossBattleState.NpcBattle:
                if (ListGenMecha.Count == 0)
                {
                    StartBossBattle();
                }
                break;
            case BossBattleState.BossBattle:
                UpdateBossBattle(deltaTime);
                break;
            case BossBattleState.AwardBattle:
                // Awards that are null or no longer active are pruned. The loop walks backward so
                // that RemoveAt does not skip the entry after a removed one.
                List<dfPickupItem> awards = ssGameWorld.Instance.EventManager.AwardItemList;
                for (int i = awards.Count - 1; i >= 0; --i)
                {
                    if (awards[i] == null || !awards[i].CachedGO.active)
                    {
                        awards.RemoveAt(i);
                    }
                }
                // The state ends once AwardTime has passed, or as soon as every award is gone.
                if (mStateTime >= AwardTime || awards.Count == 0)
                {
                    EndEvent();
                }
                break;
        }
    }

    /// <summary>
    /// The warning is up: the battle is about to begin.
    /// </summary>
    public bool IsNearBossBattle
    {
        get { return !bEventEnd && mState == BossBattleState.Warning; }
    }

    void SetState(BossBattleState state)
    {
        mState = state;
        mStateTime = 0.0f;
    }

    void StartNpcBattle()
    {
        SetState(BossBattleState.NpcBattle);
        if (GameDataStaticMgr.Instance != null)
        {
            GameDataStaticMgr.Instance.iBossMinionBeginTime = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds;
        }

        int rows = bStationBoss ? mBossCfg.wStationMinionRowNum : mBossCfg.wMinionRowNum;
        dfEnemyMobFormation formation = dfEnemyMobFormation.RandomFormation(bStationBoss ? StationMinionFormationGroup : MinionFormationGroup);
        // With no formation or no rows nothing spawns, and the state then waits only on whatever
        // ListGenMecha already holds.
        if (formation == null || rows <= 0)
        {
            return;
        }
        // The formation's rows come one behind the other; a short formation starts over.
        formation.Reset();
        // The buffer has one entry per track lane and is refilled for each row.
        int[] row = new int[(int)e_Track.Count];
        for (int i = 0; i < rows; ++i)
        {
            if (!formation.GetCurFormationInfo(ref row))
            {
                break;
            }
            ssGameWorld.Instance.EventManager.SpawnMechaRow(this, row, MinionSpawnDistance + i * MinionRowSpace);
            // A formation shorter than rows repeats; for example, a 2-row formation asked for 5
            // rows gives formation rows 0, 1, 0, 1, 0.
            if (!formation.MoveToNext())
            {
                formation.Reset();
            }
        }
    }

    void StartBossBattle()
    {
        SetState(BossBattleState.BossBattle);
        ssGameWorld world = ssGameWorld.Instance;
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        ssObjectPool pool = (world.EnemyMechaBossRes != null) ? world.EnemyMechaBossRes.GenerateGameObjPool((int)mBossCfg.dwResID) : null;
        if (pool == null || player == null)
        {
            // The distance and shooting-mode flags are still false at this point, so EndEvent's
            // LeaveBattle changes nothing.
            EndEvent();
            return;
        }
        // The boss appears at x 0, at the track's NPC height, BossSpawnDistance ahead of the
        // player.
        Vector3 spawnPos = new Vector3(0.0f, ssTrackManager.Instance.NPCSpawnHeight, player.Position.z + BossSpawnDistance);
        mBoss = pool.AllocEx<dfEnemyBoss>(spawnPos, Quaternion.identity, Vector3.one, world.CompassBossMode);
        if (mBoss == null)
        {
            EndEvent();
            return;
        }
        mBoss.InitByCfg(mBossCfg, null);
        // OwnerEvent is set before Init runs, and the boss is added to ListGenMecha.
        mBoss.OwnerEvent = this;
        mBoss.Init();
        ListGenMecha.Add(mBoss);

        // The array is empty when the config lists no attack items, and UpdateBattleItems then
        // does nothing.
        mItemFlushTime = new float[(mBossCfg.BossBattleItem != null) ? mBossCfg.BossBattleItem.Length : 0];
        GameDataStaticMgr.BossGenerateInfo();
        world.StopIncreaseDistance();
        bStopDistance = true;
        // Shooting mode may already be on for the whole run; otherwise the battle turns it on.
        if (!player.InBossBattle)
        {
            player.EnterBossBattle(true);
            bEnterBattle = true;
        }
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            MenuComponent<MenuInGame>.Instance.ShowBossBlood();
        }
    }

    void UpdateBossBattle(float deltaTime)
    {
        if (mBoss == null)
        {
            return;
        }
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (player != null && player.HasDieInBossBattle)
        {
            // A player death is recorded at once with 0 stars; a later defeat of the same boss
            // adds no second entry.
            RecordMeetBoss(0, true);
        }
        // A dwBossRunAwayTime of 0 turns running away off. For example, with 60 a living boss
        // starts running away 60 seconds into the fight. The IsRunningAway check keeps
        // StartRunAway from being called again every frame.
        if (mBossCfg.dwBossRunAwayTime > 0 && mStateTime >= mBossCfg.dwBossRunAwayTime && !mBoss.IsRunningAway && mBoss.HP > 0.0f)
        {
            mBoss.StartRunAway(RunAwayTime);
        }
        UpdateBattleItems(deltaTime);
    }

    /// <summary>
    /// Every BossBattleItemFlushTime seconds each attack item falls with its probability, while
    /// fewer than its BossBattleItemMaxCount are out.
    /// </summary>
    void UpdateBattleItems(float deltaTime)
    {
        dfItemManager itemManager = ssGameWorld.Instance.dfItemManager;
        // No items drop once the boss is running away.
        if (itemManager == null || mBoss.IsRunningAway)
        {
            return;
        }
        for (int i = 0; i < mItemFlushTime.Length; ++i)
        {
            // An item with no flush time, or a flush time of 0, never drops.
            uint flushTime = (i < mBossCfg.BossBattleItemFlushTime.Length) ? mBossCfg.BossBattleItemFlushTime[i] : 0;
            if (flushTime == 0)
            {
                continue;
            }
            mItemFlushTime[i] += deltaTime;
            if (mItemFlushTime[i] < flushTime)
            {
                continue;
            }
            // The timer restarts whether or not the roll succeeds. For example, with a flush time
            // of 10 and a probability of 30, a drop is tried every 10 seconds and succeeds 30% of
            // the time. Random.Range(0, 100) yields 0 to 99, so a probability of 100 always
            // succeeds and a maxCount of 0 never lets one drop.
            mItemFlushTime[i] = 0.0f;
            uint itemID = mBossCfg.BossBattleItem[i];
            uint maxCount = (i < mBossCfg.BossBattleItemMaxCount.Length) ? mBossCfg.BossBattleItemMaxCount[i] : 0;
            uint probability = (i < mBossCfg.BossBattleItemProbability.Length) ? mBossCfg.BossBattleItemProbability[i] : 0;
            if (itemManager.GetAttackBossItemCount(itemID) < maxCount && Random.Range(0, 100) < probability)
            {
                itemManager.SpawnAttackBossItem(itemID, mBoss);
            }
        }
    }

    public override void MechaRecycle(dfMecha Mecha)
    {
        base.MechaRecycle(Mecha);
        // The base class handles the minions; only the boss's own recycling ends the battle.
        if (Mecha == null || Mecha != mBoss)
        {
            return;
        }
        // A boss recycled with HP left counts as having left, for example after running away.
        if (mBoss.HP <= 0.0f)
        {
            OnBossDefeated();
        }
        else
        {
            OnBossLeft();
        }
    }

    void OnBossDefeated()
    {
        Vector3 pos = mBoss.CachedTM.position;
        // For example, with AssessTime {30, 60}, a fight of 25 seconds gives 3 stars, 45 seconds
        // gives 2 and 90 seconds gives 1.
        int star = GetAssessStar(mStateTime);
        // Star is always 1 to 3, so the index is star - 1. If Score has fewer entries than the
        // star, for example 2 entries and 3 stars, the score is 0.
        int score = (mBossCfg.Score != null && star <= mBossCfg.Score.Length) ? mBossCfg.Score[star - 1] : 0;
        RecordMeetBoss(star, false);
        if (score > 0 && ssScoreMgr.Instance != null)
        {
            ssScoreMgr.Instance.AddScore(score, Protocol.ScoreType.EST_BOSSBONUS, pos);
        }

        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (GameDataStaticMgr.Instance != null)
        {
            GameDataStaticMgr.Instance.iDefeatBossTime = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds;
            if (player != null)
            {
                // Gas is stored as an integer of thousandths.
                GameDataStaticMgr.Instance.iWonBossGas = (int)(player.Gas * 1000.0f);
            }
        }
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            MenuInGame menu = MenuComponent<MenuInGame>.Instance;
            menu.HideBossBlood();
            menu.ShowDefeatBoss();
            menu.ShowBossBattleRank(star, score, mBossCfg.dwBossID);
            menu.UpdateBossLevel();
        }
        if (player != null)
        {
            player.AddGasAfterDefeatBoss();
        }
        if (ssGameWorld.Instance.dfItemManager != null)
        {
            ssGameWorld.Instance.dfItemManager.SpawnDropItems(mBossCfg.dwDropItemID, mBossCfg.dwDropItemNumber, mBossCfg.dwDropItemProbability, pos, true);
        }

        // Clearing mBoss before the state change stops UpdateBossBattle from acting on the
        // recycled boss.
        mBoss = null;
        LeaveBattle();
        // AwardBattle starts its AwardTime count from zero here.
        SetState(BossBattleState.AwardBattle);
    }

    void OnBossLeft()
    {
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        // A boss that leaves is recorded with 0 stars.
        RecordMeetBoss(0, player != null && player.HasDieInBossBattle);
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            MenuComponent<MenuInGame>.Instance.HideBossBlood();
        }
        mBoss = null;
        EndEvent();
    }

    int GetAssessStar(float battleTime)
    {
        uint[] assessTime = mBossCfg.AssessTime;
        if (assessTime != null && assessTime.Length > 0 && battleTime <= assessTime[0])
        {
            return 3;
        }
        if (assessTime != null && assessTime.Length > 1 && battleTime <= assessTime[1])
        {
            return 2;
        }
        return 1;
    }

    void RecordMeetBoss(int star, bool bDie)
    {
        // The first call after Initialize wins, and all later calls are ignored.
        if (bMeetRecorded)
        {
            return;
        }
        bMeetRecorded = true;
        DefeatBossInfo info = new DefeatBossInfo();
        info.BossID = mBossCfg.dwBossID;
        info.AssessStar = star;
        info.DieInBoss = bDie;
        GameDataStaticMgr.MeetBossList.Add(info);
    }

    void LeaveBattle()
    {
        if (bStopDistance)
        {
            bStopDistance = false;
            ssGameWorld.Instance.ContinueIncreaseDistance();
        }
        if (bEnterBattle)
        {
            bEnterBattle = false;
            if (ssPlayerVehicle.Instance != null)
            {
                ssPlayerVehicle.Instance.ExitBossBattle();
            }
        }
    }

    /// <summary>
    /// A map boss event closes the run's current stage for the statistics.
    /// </summary>
    public override void EndEvent()
    {
        // EndEvent can be reached from several paths: the award timeout, the boss leaving, or a
        // failed spawn. This guard keeps the cleanup and OnLevelUp from running twice.
        if (bEventEnd)
        {
            return;
        }
        LeaveBattle();
        base.EndEvent();
        if (!bStationBoss)
        {
            GameDataStaticMgr.OnLevelUp();
        }
    }
}
