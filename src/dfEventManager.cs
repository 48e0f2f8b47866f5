using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the flight-mode map. The events come from FlightModeEvent in the order the start data's map
/// gives them (ssPlayerProfile.GetNextFlightLevelEvent); each starts when the run's distance
/// reaches it. A mecha or award event spawns its MechaID row (one FlightModeMecha id per lane, 0
/// for none) ahead of the player and ends when all its mechas are gone; a boss event (MechaID[0]
/// the FlightModeBoss id) runs as a dfBossEvent, and no other event starts until it ends. On a
/// station the station's boss event is the only one. In DF mode the player is in shooting mode
/// for the whole run.
/// </summary>
[Serializable]
public class dfEventManager
{
    public enum DF_EVENT_TYPE
    {
        DF_EVENT_NULL = 0,
        DF_EVENT_MECHA = 1,
        DF_EVENT_AWARD = 2,
        DF_EVENT_BOSS = 3,
    }

    private const float MechaSpawnDistance = 100.0f;

    [NonSerialized]
    public List<dfPickupItem> AwardItemList = new List<dfPickupItem>();
    [NonSerialized]
    public uint uPreBossEventDis = 0;
    [NonSerialized]
    public uint uNextBossEventDis = 0;

    [NonSerialized]
    private List<dfBaseEvent> mEvents = new List<dfBaseEvent>();
    [NonSerialized]
    private dfBossEvent mBossEvent = null;
    [NonSerialized]
    private SSRes.FlightModeEvent mNextEvent = null;
    [NonSerialized]
    private uint mNextEventDis = 0;

    /// <summary>
    /// The boss of the current (or last) boss event while it is out; null otherwise.
    /// </summary>
    public dfEnemyBoss BossMecha
    {
        get { return (mBossEvent != null) ? mBossEvent.Boss : null; }
    }

    /// <summary>
    /// The boss row of the current (or last) boss event.
    /// </summary>
    public SSRes.FlightModeBoss CurBossEventInfo
    {
        get { return (mBossEvent != null) ? mBossEvent.BossCfg : null; }
    }

    public void Initialize()
    {
        mEvents.Clear();
        AwardItemList.Clear();
        mBossEvent = null;
        mNextEvent = null;
        mNextEventDis = 0;
        uPreBossEventDis = 0;
        uNextBossEventDis = 0;

        ssGameWorld world = ssGameWorld.Instance;
        Protocol.StartGameData startData = ssPlayerInfo.Instance.StartGameDataParam;
        if (world == null || !world.IsInDFBossMode || startData == null || startData.bHasDFModeInfo == 0)
        {
            return;
        }
        mNextEvent = ssPlayerProfile.Instance.GetNextFlightLevelEvent(ref mNextEventDis);
        uNextBossEventDis = ssPlayerProfile.Instance.GetNextBossEventDistance(0);
        if (ssPlayerVehicle.Instance != null)
        {
            // Shooting starts with the run, once the boss of the start animation is gone.
            world.StartCoroutine(ssPlayerVehicle.Instance.TryEnterBossBattle(true, ssGameWorld.BOSS_START_REALSTART_TIME));
        }
    }

    public void Update(float deltaTime, float fCurDistance)
    {
        while (mNextEvent != null && fCurDistance >= mNextEventDis && !IsInBossEvent())
        {
            SSRes.FlightModeEvent eventCfg = mNextEvent;
            uint eventDis = mNextEventDis;
            mNextEvent = ssPlayerProfile.Instance.GetNextFlightLevelEvent(ref mNextEventDis);
            StartMapEvent(eventCfg, eventDis);
        }

        for (int i = mEvents.Count - 1; i >= 0; --i)
        {
            dfBaseEvent curEvent = mEvents[i];
            curEvent.Update(deltaTime);
            if (!curEvent.bEventEnd && curEvent != mBossEvent && curEvent.ListGenMecha.Count == 0)
            {
                curEvent.EndEvent();
            }
            if (curEvent.bEventEnd)
            {
                mEvents.RemoveAt(i);
            }
        }
    }

    void StartMapEvent(SSRes.FlightModeEvent eventCfg, uint eventDis)
    {
        DF_EVENT_TYPE type = (DF_EVENT_TYPE)eventCfg.bEvenType;
        if (type == DF_EVENT_TYPE.DF_EVENT_BOSS)
        {
            SSRes.FlightModeBoss bossCfg = ssPlayerProfile.Instance.GetBossConfig(eventCfg.MechaID[0]);
            uPreBossEventDis = eventDis;
            uNextBossEventDis = ssPlayerProfile.Instance.GetNextBossEventDistance(eventDis);
            if (bossCfg != null)
            {
                StartBossEvent(bossCfg, eventDis, false);
            }
            return;
        }
        if (type != DF_EVENT_TYPE.DF_EVENT_MECHA && type != DF_EVENT_TYPE.DF_EVENT_AWARD)
        {
            return;
        }

        dfBaseEvent mapEvent;
        if (type == DF_EVENT_TYPE.DF_EVENT_AWARD)
        {
            dfAwardMechaEvent awardEvent = new dfAwardMechaEvent();
            awardEvent.Initialize(eventCfg, eventDis);
            mapEvent = awardEvent;
        }
        else
        {
            mapEvent = new dfBaseEvent();
        }
        mapEvent.eEventType = type;
        mapEvent.Initialize(eventDis);
        mapEvent.StartEvent();

        int[] row = new int[(int)e_Track.Count];
        for (int i = 0; i < row.Length && eventCfg.MechaID != null && i < eventCfg.MechaID.Length; ++i)
        {
            row[i] = (int)eventCfg.MechaID[i];
        }
        SpawnMechaRow(mapEvent, row, MechaSpawnDistance);
        mEvents.Add(mapEvent);
    }

    void StartBossEvent(SSRes.FlightModeBoss bossCfg, uint eventDis, bool stationBoss)
    {
        mBossEvent = new dfBossEvent();
        mBossEvent.Initialize(bossCfg, eventDis, stationBoss);
        mEvents.Add(mBossEvent);
        mBossEvent.StartEvent();
    }

    /// <summary>
    /// The station's boss event, starting now; the station's boss-end handlers run when it ends.
    /// </summary>
    public void AddStationBossEvent()
    {
        ssGameWorld world = ssGameWorld.Instance;
        if (world == null || world.StationModeMgr == null || IsInBossEvent())
        {
            return;
        }
        SSRes.FlightModeBoss bossCfg = ssPlayerProfile.Instance.GetBossConfig(world.StationModeMgr.CurStationBossId);
        if (bossCfg == null)
        {
            return;
        }
        StartBossEvent(bossCfg, (uint)world.fCurDistance, true);
        List<dfBaseEvent.dfEventDelegate> endDelegates = world.StationModeMgr.bossEventEndDelegateList;
        if (endDelegates != null)
        {
            for (int i = 0; i < endDelegates.Count; ++i)
            {
                mBossEvent.onEndEvent += endDelegates[i];
            }
        }
    }

    /// <summary>
    /// Spawns one formation row distance ahead of the player, each mecha in its lane, as mechas of
    /// mapEvent. Ids without a FlightModeMecha row or a prefab are left out. Returns the count.
    /// </summary>
    public int SpawnMechaRow(dfBaseEvent mapEvent, int[] row, float distance)
    {
        ssGameWorld world = ssGameWorld.Instance;
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (world == null || player == null || world.EnemyMechaRes == null)
        {
            return 0;
        }
        List<SSRes.FlightModeMecha> mechaCfgs = ssPlayerProfile.Instance.m_FlightModeMechaCfg;
        int spawned = 0;
        int mobNum = dfEnemyMobFormation.GetMobNum(row);
        for (int i = 1; i <= mobNum; ++i)
        {
            int mechaID = dfEnemyMobFormation.GetMobId(i, row);
            int lane = dfEnemyMobFormation.GetTrack(i, row);
            // Mecha ids are 1-based rows of FlightModeMecha.
            if (mechaID <= 0 || mechaID > mechaCfgs.Count)
            {
                continue;
            }
            ssObjectPool pool = world.EnemyMechaRes.GenerateGameObjPool(mechaID);
            if (pool == null)
            {
                continue;
            }
            Vector3 spawnPos = new Vector3(ssTrackManager.GetTrackCenterX(lane - (int)ssTrackManager.TrackWidth),
                                           ssTrackManager.Instance.NPCSpawnHeight,
                                           player.Position.z + distance);
            dfEnemyMecha mecha = pool.AllocEx<dfEnemyMecha>(spawnPos, Quaternion.identity, Vector3.one, world.CompassBossMode);
            if (mecha == null)
            {
                continue;
            }
            mecha.InitByCfg(mechaCfgs[mechaID - 1]);
            mecha.OwnerEvent = mapEvent;
            mecha.Init();
            mapEvent.ListGenMecha.Add(mecha);
            ++spawned;
        }
        return spawned;
    }

    public bool IsInBossEvent()
    {
        return mBossEvent != null && !mBossEvent.bEventEnd;
    }

    public bool IsInBossBattle()
    {
        return IsInBossEvent() && mBossEvent.State == dfBossEvent.BossBattleState.BossBattle;
    }

    public dfBossEvent.BossBattleState GetCurBossEventState()
    {
        return IsInBossEvent() ? mBossEvent.State : dfBossEvent.BossBattleState.None;
    }

    /// <summary>
    /// A boss event is about to turn into a battle (its warning is up).
    /// </summary>
    public bool IsInBossEventBoundaryCondition()
    {
        return IsInBossEvent() && mBossEvent.IsNearBossBattle;
    }
}
