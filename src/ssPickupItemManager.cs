using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

/// <summary>
/// Puts the pick-ups on the track tiles as ssTrackManager lays them: random items by level, the
/// fly buffer rows of the reward config, and a gas station every few tiles. Passing a gas station
/// refuels the player and starts the next level. While the player flies it lays coin rows in the
/// air ahead of the car.
/// </summary>
public class ssPickupItemManager : MonoBehaviour
{
    [Serializable]
    public class GasStationCfg : PrefabCfg
    {
        /// <summary>
        /// Tiles from the start to the first station; each later stage is one tile longer.
        /// </summary>
        public int FirstStationBlocks = 7;
        public float GasRate = 0.4f;

        /// <summary>
        /// Stations laid so far (skipped ones included).
        /// </summary>
        [NonSerialized]
        public int mGasStageIndex = 0;
    }

    [Serializable]
    public class FlyItemConfig
    {
        public float m_PlayerFlyHeight = 8.0f;
        public Vector3 m_PlayerColliderSize = new Vector3(12.0f, 6.0f, 4.0f);
        public GameObject m_WindTemplate;

        public PrefabCfg m_CoinCfg = new PrefabCfg();
        public float m_StartDistance = 60.0f;
        public float m_RowGap = 10.0f;
        public float m_AheadDistance = 200.0f;

        [NonSerialized]
        private bool mGenerating = false;
        [NonSerialized]
        private float mNextZ = 0.0f;
        [NonSerialized]
        private float mEndZ = 0.0f;
        [NonSerialized]
        private int mPatternRow = 0;

        /// <summary>
        /// Lays coin rows over the distance the player flies in bufferLife seconds.
        /// </summary>
        public void EnableGenerateCoin(float bufferLife, float flySpeed)
        {
            float z = ssPlayerVehicle.Instance.Position.z;
            mNextZ = z + m_StartDistance;
            mEndZ = z + bufferLife * flySpeed;
            mPatternRow = 0;
            mGenerating = true;
        }

        public void DisableGenerateCoin()
        {
            mGenerating = false;
        }

        /// <summary>
        /// The rows come from LocalConfig/FlyModeCoin, FlyCoinLanes cells a row, '1' a coin; they
        /// are laid as the player gets within m_AheadDistance of them.
        /// </summary>
        public void Update(ssPickupItemManager mgr)
        {
            if (!mGenerating || m_CoinCfg.pool == null)
            {
                return;
            }

            List<char> pattern = ssPlayerProfile.Instance.m_FlyModeCoinData;
            int rows = pattern.Count / FlyCoinLanes;
            float limit = Mathf.Min(mEndZ, ssPlayerVehicle.Instance.Position.z + m_AheadDistance);
            while (mNextZ < limit && rows > 0)
            {
                int row = mPatternRow % rows;
                for (int lane = 0; lane < FlyCoinLanes; lane++)
                {
                    if (pattern[row * FlyCoinLanes + lane] == '1')
                    {
                        mgr.PutItem(m_CoinCfg.pool, new Vector3((lane - 2) * 5.0f, m_PlayerFlyHeight, mNextZ));
                    }
                }
                mPatternRow++;
                mNextZ += m_RowGap;
            }
            if (mNextZ >= mEndZ)
            {
                mGenerating = false;
            }
        }
    }

    const int FlyCoinLanes = 5;

    public static ssPickupItemManager Instance
    {
        get
        {
            return ssGameWorld.Instance ? ssGameWorld.Instance.PickupItemMgr : null;
        }
    }

    public ProbalityItemsCfg[] ItemCfgs = new ProbalityItemsCfg[0];
    public RewardLevelConfig FlyBufferCfg = new RewardLevelConfig();
    public GasStationCfg gasStationCfg = new GasStationCfg();
    public FlyItemConfig FlyItemCfg = new FlyItemConfig();

    /// <summary>
    /// Tile index of the next gas station.
    /// </summary>
    [NonSerialized]
    public int gasStationBlockCount = 0;

    private int mLevel = 0;
    public int Level
    {
        get { return mLevel; }
        set { mLevel = value; }
    }

    private List<ssPickupItem> mLiveItems = new List<ssPickupItem>();
    private List<GameObject> mGasStations = new List<GameObject>();

    void Awake()
    {
        foreach (ProbalityItemsCfg cfg in ItemCfgs)
        {
            cfg.Init();
        }
        FlyBufferCfg.Init();
        gasStationCfg.Init();
        FlyItemCfg.m_CoinCfg.Init();
        gasStationBlockCount = GetStationBlocks(1);
    }

    /// <summary>
    /// Length of the stage that ends at the index-th gas station (1 the first).
    /// </summary>
    public float GetStationDistance(int index)
    {
        return GetStationBlocks(index) * ssTrackManager.TileLength;
    }

    int GetStationBlocks(int index)
    {
        return gasStationCfg.FirstStationBlocks + Mathf.Max(0, index - 1);
    }

    /// <summary>
    /// Called by ssTrackManager for each tile it lays; tileIndex counts the tiles from the start.
    /// </summary>
    public void PostInitTile(GameObject tile, int tileIndex, bool bPlainTile)
    {
        if (tileIndex >= gasStationBlockCount)
        {
            // a station is laid only on a plain tile; otherwise it waits for the next one
            if (!bPlainTile)
            {
                return;
            }
            // without a station model an empty marker keeps the place
            GameObject station = ssGameWorld.Clone(gasStationCfg.pool, tile.transform);
            if (station == null)
            {
                station = new GameObject("GasStation");
                station.transform.parent = tile.transform;
            }
            station.transform.localPosition = Vector3.zero;
            station.transform.localRotation = Quaternion.identity;
            mGasStations.Add(station);
            gasStationCfg.mGasStageIndex++;
            gasStationBlockCount = tileIndex + GetStationBlocks(gasStationCfg.mGasStageIndex + 1);
        }

        if (!bPlainTile)
        {
            return;
        }

        FlyBufferCfg.PutFlyBufferItem(tile, gasStationCfg.mGasStageIndex);

        foreach (ProbalityItemsCfg cfg in ItemCfgs)
        {
            cfg.GetTotalLevel(mLevel);
            GameObject item = cfg.GetRandomItem(mLevel, tile.transform);
            if (item)
            {
                item.transform.localPosition = new Vector3(UnityEngine.Random.Range(-2, 3) * 5.0f, 0.0f, UnityEngine.Random.Range(0.0f, ssTrackManager.TileLength));
                item.transform.localRotation = Quaternion.identity;
                AddItem(item);
            }
        }
    }

    /// <summary>
    /// Puts one item from the pool at a track position, on the tile that holds it.
    /// </summary>
    void PutItem(ssObjectPool pool, Vector3 compassPos)
    {
        GameObject tile = ssTrackManager.Instance.GetTileByZ(compassPos.z);
        GameObject item = ssGameWorld.Clone(pool, tile ? tile.transform : ssGameWorld.Instance.Compass);
        if (item)
        {
            item.transform.position = ssGameWorld.Compass2World(compassPos);
            item.transform.rotation = ssGameWorld.Instance.Compass.rotation;
            AddItem(item);
        }
    }

    void AddItem(GameObject go)
    {
        ssPickupItem item = go.GetComponent<ssPickupItem>();
        if (item != null && !mLiveItems.Contains(item))
        {
            mLiveItems.Add(item);
        }
    }

    public void RemoveItem(ssPickupItem item)
    {
        mLiveItems.Remove(item);
    }

    /// <summary>
    /// Clears the items that cannot be picked during a friend relay or ghost rider.
    /// </summary>
    public void RecycleForbiddenItems()
    {
        foreach (ssPickupItem item in mLiveItems.ToArray())
        {
            if (item == null)
            {
                mLiveItems.Remove(item);
            }
            else if (!item.CanPickdeUpInFriendRelay)
            {
                item.Recycle();
            }
        }
    }

    void Update()
    {
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        // once the race is over no station is passed (its gas would start the race again)
        if (player == null || ssGameWorld.IsGameOver)
        {
            return;
        }

        FlyItemCfg.Update(this);

        // the station spans the road, so it is passed once the car is beyond it (a station
        // beyond a corner is off to the side of the present straight and waits)
        for (int i = mGasStations.Count - 1; i >= 0; i--)
        {
            GameObject station = mGasStations[i];
            if (station == null || !station.active)
            {
                mGasStations.RemoveAt(i);
                continue;
            }
            Vector3 pos = ssGameWorld.World2Compass(station.transform.position);
            if (Mathf.Abs(pos.x) < ssTrackManager.TrackWidth * 10.0f && pos.z <= player.Position.z)
            {
                mGasStations.RemoveAt(i);
                if (station.GetComponent<ssObjectPool>() == null)
                {
                    Destroy(station);
                }
                // a car that has died passes it by: its gas would bring it back before its race ends
                if (!player.HasDieInBossBattle)
                {
                    PassGasStation(player);
                }
            }
        }
    }

    void PassGasStation(ssPlayerVehicle player)
    {
        player.GasStationUP();
        player.AddGas(gasStationCfg.GasRate);
        ssScoreMgr scoreMgr = ssScoreMgr.Instance;
        scoreMgr.AddScore(ScoreType.EST_GASSTATION, player.Velocity.z, player.selfTransform.position);
        GameDataStaticMgr.PassedCheckPointNum++;
        GameDataStaticMgr.OnLevelUp();
        scoreMgr.Level += 1;
    }
}
