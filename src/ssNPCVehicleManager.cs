using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Keeps the traffic going: spawns NPC cars (of every kind, from their prefabs' pools) on the
/// track tiles ahead of the player, as many as the level allows, and takes back the cars the
/// player has left behind. Boost buffers ask for extra rows of cars to smash, the tutorial for
/// single cars, and the game record for a car carrying a rival's name.
/// </summary>
public class ssNPCVehicleManager : MonoBehaviour
{
    /// <summary>
    /// A car kind whose share of the spawned cars follows its probality exactly, in turn,
    /// rather than by a random roll.
    /// </summary>
    [Serializable]
    public class StrictProbalityPrefabCfg : ProbalityPrefabCfg
    {
        [NonSerialized]
        public int generatedCount = 0;
        [NonSerialized]
        public bool bProvocative = false;

        public override void Init()
        {
            base.Init();
            generatedCount = 0;
            bProvocative = template != null && template.GetComponent<ProvocativeVehicle>() != null;
        }
    }

    [Serializable]
    public class NPCBoostCfg
    {
        public float MaxBoostDistance = 170.0f;
        public float MaxCameraADistance = 120.0f;
        public float BoostStartRange = 60.0f;
        public float BoostRowGap = 25.0f;
        public int MaxBoostNPCCount = 40;
    }

    public static int totalNPCCount = 0;
    public static int CurRiderCarCount = 0;

    public static ssNPCVehicleManager Instance
    {
        get
        {
            return ssGameWorld.Instance ? ssGameWorld.Instance.NPCVehicleMgr : null;
        }
    }

    public StrictProbalityPrefabCfg[] NPCPrefabs = new StrictProbalityPrefabCfg[0];

    /// <summary>
    /// Per level (the entry with the highest Level not above the current one): the chance in
    /// percent that a spawn row gets a car, and the most cars alive at once.
    /// </summary>
    public LevelProbality[] LevelCfgs = new LevelProbality[0];

    public NPCBoostCfg boostCfg = new NPCBoostCfg();

    public float SpawnDistance = 250.0f;
    public float SpawnGap = 30.0f;
    public float RecycleDistance = 40.0f;
    public float ProvocativeInterval = 60.0f;

    private int mLevel = 0;
    public int Level
    {
        get { return mLevel; }
        set { mLevel = value; }
    }

    private List<SortNPC> mLiveNPCs = new List<SortNPC>();
    private SortNPCCompare mCompare = new SortNPCCompare();
    private List<ssNPCVehicle> mOpponentNPCs = new List<ssNPCVehicle>();
    private bool mHasOpponent = false;
    private MenuGameRecord.OpponentInfo mOpponent;
    private ssNPCVehicle mProvocative = null;
    private float mLastProvocativeTime = 0.0f;
    private float mNextSpawnZ = 0.0f;

    void Awake()
    {
        totalNPCCount = 0;
        CurRiderCarCount = 0;
        foreach (StrictProbalityPrefabCfg cfg in NPCPrefabs)
        {
            cfg.Init();
        }
    }

    public void AddLiveNPCList(SortNPC npc)
    {
        if (!mLiveNPCs.Contains(npc))
        {
            mLiveNPCs.Add(npc);
        }
    }

    public void RemoveLiveNPCList(SortNPC npc)
    {
        mLiveNPCs.Remove(npc);
    }

    public void RemoveOpponentPlayerNPC(ssNPCVehicle npc)
    {
        mOpponentNPCs.Remove(npc);
    }

    /// <summary>
    /// The next car spawned carries this rival's name.
    /// </summary>
    public void SetPlayerOpponentInfo(MenuGameRecord.OpponentInfo info)
    {
        mOpponent = info;
        mHasOpponent = true;
    }

    public void SetLastProvocativeVehicleDissapearTime(float time)
    {
        mLastProvocativeTime = time;
    }

    /// <summary>
    /// Blows up every car on the road (a friend relay starts on a clear road).
    /// </summary>
    public void DestroyAllLiveNpc()
    {
        foreach (SortNPC sortNPC in mLiveNPCs.ToArray())
        {
            if (sortNPC.npc != null)
            {
                sortNPC.npc.DestroyNPCCar(2.0f, false, true, DestroyType.EDT_CLEARNPC);
            }
        }
    }

    /// <summary>
    /// One car fDistToMe ahead of the player in lane iChannel, of the given pool or a kind
    /// picked as usual; tile is used when no tile lies under that spot.
    /// </summary>
    public GameObject GenerateSpecNpc(GameObject tile, float fDistToMe, int iChannel, ssObjectPool pool = null)
    {
        float z = ssPlayerVehicle.Instance.Position.z + fDistToMe;
        ssNPCVehicle npc = SpawnNPC(z, iChannel, pool, tile);
        return npc != null ? npc.gameObject : null;
    }

    /// <summary>
    /// A row of cars at lastNPCPos for a boosting car to smash; moves lastNPCPos on to the next
    /// row and reports where this one went.
    /// </summary>
    public void UpdateBoostNPC(ref float lastNPCPos, ref float lastTileZ, ssVehicle Target, ref Vector3 lastNPCWorldPos)
    {
        float targetZ = Target.Position.z;
        if (lastNPCPos < targetZ)
        {
            lastNPCPos = targetZ + boostCfg.BoostStartRange;
        }
        if (LiveCount() >= boostCfg.MaxBoostNPCCount || ssTrackManager.Instance.GetTileByZ(lastNPCPos) == null)
        {
            return;
        }

        int count = Random.Range(1, 3);
        for (int i = 0; i < count; i++)
        {
            ssNPCVehicle npc = SpawnNPC(lastNPCPos, Random.Range(-2, 3), null, null);
            if (npc != null)
            {
                lastNPCWorldPos = npc.selfTransform.position;
                lastTileZ = Mathf.Max(lastNPCPos, 1.0f);
            }
        }
        lastNPCPos += boostCfg.BoostRowGap;
    }

    /// <summary>
    /// One more car at lastNPCPos, at least minDistance ahead of the player.
    /// </summary>
    public void AddMoreNPCInfrontOfPlayer(ref float lastNPCPos, float minDistance)
    {
        float z = Mathf.Max(lastNPCPos, ssPlayerVehicle.Instance.Position.z + minDistance);
        if (LiveCount() < boostCfg.MaxBoostNPCCount && SpawnNPC(z, Random.Range(-2, 3), null, null) != null)
        {
            lastNPCPos = z + boostCfg.BoostRowGap;
        }
    }

    void Update()
    {
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        ssGameWorld world = ssGameWorld.Instance;
        if (player == null || world == null || ssGameWorld.IsGameOver)
        {
            return;
        }

        float playerZ = player.Position.z;
        RecycleLeftBehind(world, playerZ);

        if (ssGame.bTutorial || world.IsInDFBossMode || ssPlayerVehicle.InRockFallMode
            || ssTrackManager.Instance.awardLevelSetting.BInAwardLevelStatus)
        {
            return;
        }

        LevelProbality levelCfg = GetLevelCfg();
        if (levelCfg == null)
        {
            return;
        }

        // start over after the compass moved the track back, or when the player got ahead
        float spawnEnd = playerZ + SpawnDistance;
        if (mNextSpawnZ > spawnEnd + SpawnGap * 2.0f || mNextSpawnZ < playerZ + SpawnDistance * 0.5f)
        {
            mNextSpawnZ = spawnEnd;
        }
        while (mNextSpawnZ <= spawnEnd && LiveCount() < levelCfg.MaxCount)
        {
            if (Random.Range(0, 100) < levelCfg.Probality)
            {
                SpawnNPC(mNextSpawnZ, Random.Range(-2, 3), null, null);
            }
            mNextSpawnZ += SpawnGap;
        }
    }

    /// <summary>
    /// Takes back the cars on the present straight that the player left RecycleDistance behind.
    /// </summary>
    void RecycleLeftBehind(ssGameWorld world, float playerZ)
    {
        for (int i = mLiveNPCs.Count - 1; i >= 0; --i)
        {
            if (mLiveNPCs[i].npc == null)
            {
                mLiveNPCs.RemoveAt(i);
            }
        }
        mLiveNPCs.Sort(mCompare);
        foreach (SortNPC sortNPC in mLiveNPCs.ToArray())
        {
            ssNPCVehicle npc = sortNPC.npc;
            if (npc.selfTransform.root != world.Compass || !npc.gameObject.active)
            {
                continue;
            }
            if (npc.Position.z < playerZ - RecycleDistance)
            {
                npc.Recycle();
            }
        }
    }

    /// <summary>
    /// Cars on the road; a pooled car stays listed until it is spawned again.
    /// </summary>
    int LiveCount()
    {
        int count = 0;
        foreach (SortNPC sortNPC in mLiveNPCs)
        {
            if (sortNPC.npc != null && sortNPC.npc.gameObject.active)
            {
                count++;
            }
        }
        return count;
    }

    LevelProbality GetLevelCfg()
    {
        LevelProbality best = null;
        foreach (LevelProbality cfg in LevelCfgs)
        {
            if (cfg != null && cfg.Level <= mLevel && (best == null || cfg.Level > best.Level))
            {
                best = cfg;
            }
        }
        return best;
    }

    /// <summary>
    /// The kind whose count lags its share the most; a provocative car only when none is out
    /// and the last one left long enough ago.
    /// </summary>
    StrictProbalityPrefabCfg PickPrefab()
    {
        bool provocativeAllowed = (mProvocative == null || !mProvocative.gameObject.active)
            && Time.time - mLastProvocativeTime >= ProvocativeInterval;

        StrictProbalityPrefabCfg best = null;
        float bestScore = float.MaxValue;
        foreach (StrictProbalityPrefabCfg cfg in NPCPrefabs)
        {
            int probality = cfg.GetProbality(mLevel);
            if (probality <= 0 || cfg.pool == null || (cfg.bProvocative && !provocativeAllowed))
            {
                continue;
            }
            float score = (cfg.generatedCount + 1) / (float)probality;
            if (score < bestScore)
            {
                bestScore = score;
                best = cfg;
            }
        }
        if (best != null)
        {
            best.generatedCount++;
        }
        return best;
    }

    ssNPCVehicle SpawnNPC(float z, int channel, ssObjectPool pool, GameObject fallbackTile)
    {
        GameObject tile = ssTrackManager.Instance.GetTileByZ(z);
        if (tile == null)
        {
            tile = fallbackTile;
        }
        if (tile == null)
        {
            return null;
        }
        ssTrackTilePool tilePool = tile.GetComponent<ssTrackTilePool>();
        if (tilePool == null || tilePool.bCorner)
        {
            return null;
        }

        StrictProbalityPrefabCfg cfg = null;
        if (pool == null)
        {
            cfg = PickPrefab();
            if (cfg == null)
            {
                return null;
            }
            pool = cfg.pool;
        }

        GameObject go = pool.Alloc();
        ssNPCVehicle npc = go.GetComponent<ssNPCVehicle>();
        if (npc == null)
        {
            go.GetComponent<ssObjectPool>().Recycle();
            return null;
        }

        npc.selfTransform.parent = tile.transform;
        npc.Reset(pool.gameObject);
        npc.BPlayerNPC = false;
        npc.InitBeforeStart(tile, false, new Vector3(channel * 5.0f, ssTrackManager.Instance.NPCSpawnHeight, z), channel);
        if (!go.active)
        {
            return null;
        }

        if (cfg != null && cfg.bProvocative)
        {
            mProvocative = npc;
        }
        if (mHasOpponent)
        {
            mHasOpponent = false;
            npc.BPlayerNPC = true;
            npc.SetNameLabel(mOpponent.id, mOpponent.name);
            mOpponentNPCs.Add(npc);
        }
        return npc;
    }
}
