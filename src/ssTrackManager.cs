using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the endless track: tiles of TileLength, one after the other from the compass origin,
/// always TilesAhead of the player, and takes back the tiles the player has left. The elements
/// come in their order, each one laid or passed over by its level range and probality. A corner
/// tile (ssTrackTilePool.bCorner) ends the straight the compass runs along: its child "CornerRoot"
/// is where the next straight starts, and the player moves the compass there once through the
/// corner. After the listed gas stations an award stage tile comes; the player enters it at its
/// start and leaves it at its end ("AwardTrigger").
/// </summary>
public class ssTrackManager : MonoBehaviour
{
    [Serializable]
    public class TrackElement : ProbalityPrefabCfg
    {
        public ssBossManager.BossType generateBossType = ssBossManager.BossType.None;

        [NonSerialized]
        public bool hasGeneratedBoss = false;
    }

    [Serializable]
    public class AwardLevelSetting
    {
        public TrackElement awardElement = new TrackElement();

        /// <summary>
        /// An award stage follows once the player has passed each of these many gas stations.
        /// </summary>
        public List<int> appearGasStationIndex = new List<int>();

        // effect templates; the manager makes the instances the player shows
        public GameObject enterEffect;
        public float enterTime = 2.0f;
        public Vector3 enteEffectPos = Vector3.zero;
        public GameObject leaveEffect;
        public float leaveTime = 3.0f;
        public Vector3 leaveEffectPos = Vector3.zero;

        [NonSerialized]
        public bool BInAwardLevelStatus = false;
    }

    class Tile
    {
        public GameObject go;
        public bool corner;
    }

    public const float TileLength = 300.0f;

    /// <summary>
    /// Lanes on each side of the centre lane; lanes are 5 apart.
    /// </summary>
    public const float TrackWidth = 2.0f;

    public static ssTrackManager Instance
    {
        get
        {
            return ssGameWorld.Instance ? ssGameWorld.Instance.TrackMgr : null;
        }
    }

    public TrackElement[] TrackElements = new TrackElement[0];
    public int TilesAhead = 4;
    public float NPCSpawnHeight = 0.0f;
    public AwardLevelSetting awardLevelSetting = new AwardLevelSetting();

    private List<Tile> mTiles = new List<Tile>();
    private Tile mSegmentFirst = null;     // first tile of the straight the compass runs along
    private Tile mCornerTile = null;       // the corner that ends it, once laid
    private Tile mLastCornerTile = null;   // the corner driven through last
    private Tile mPlayerTile = null;
    private Tile mAwardTile = null;
    private int mNextElement = 0;
    private int mTileCount = 0;
    private bool mSkipping = false;

    public static float GetTrackCenterX(float track)
    {
        return track * 5.0f;
    }

    /// <summary>
    /// Drift set-up of the corner ahead on this straight; null while none is laid.
    /// </summary>
    public CornerCfg CornerConfig
    {
        get { return mCornerTile != null ? mCornerTile.go.GetComponentInChildren<CornerCfg>() : null; }
    }

    public GameObject CornerTileGo
    {
        get { return mCornerTile != null ? mCornerTile.go : null; }
    }

    /// <summary>
    /// Where the straight after the corner starts: of the corner ahead, or of the last one
    /// while cars still drift through it.
    /// </summary>
    public GameObject CornerRoot
    {
        get
        {
            Tile corner = mCornerTile != null ? mCornerTile : mLastCornerTile;
            if (corner == null)
            {
                return null;
            }
            Transform root = corner.go.transform.Find("CornerRoot");
            return root != null ? root.gameObject : null;
        }
    }

    void Awake()
    {
        foreach (TrackElement element in TrackElements)
        {
            element.Init();
        }
        awardLevelSetting.awardElement.Init();
        awardLevelSetting.BInAwardLevelStatus = false;
        awardLevelSetting.enterEffect = MakeEffect(awardLevelSetting.enterEffect);
        awardLevelSetting.leaveEffect = MakeEffect(awardLevelSetting.leaveEffect);
    }

    static GameObject MakeEffect(GameObject template)
    {
        if (template == null)
        {
            return null;
        }
        GameObject effect = Instantiate(template) as GameObject;
        effect.SetActiveRecursively(false);
        return effect;
    }

    void Start()
    {
        LayTiles();
    }

    /// <summary>
    /// The tile under track position z of the present straight, or null.
    /// </summary>
    public GameObject GetTileByZ(float z)
    {
        Tile tile = FindTile(z);
        return tile != null ? tile.go : null;
    }

    Tile FindTile(float z)
    {
        int first = mSegmentFirst != null ? mTiles.IndexOf(mSegmentFirst) : 0;
        for (int i = Mathf.Max(first, 0); i < mTiles.Count; i++)
        {
            Tile tile = mTiles[i];
            float start = Mathf.RoundToInt(tile.go.transform.localPosition.z);
            if (z >= start && z < start + TileLength)
            {
                return tile;
            }
            if (tile.corner)
            {
                break;
            }
        }
        return null;
    }

    /// <summary>
    /// True where jumping is not allowed (in a tunnel).
    /// </summary>
    public bool CanJump(float z)
    {
        GameObject tile = GetTileByZ(z);
        return tile != null && tile.name.Contains("Tunnel");
    }

    /// <summary>
    /// The gas station skip: the track goes on from element trackIndex, straight only, until
    /// EndSkipTrackIndex.
    /// </summary>
    public void StartSkipTrackIndex(int trackIndex)
    {
        mSkipping = true;
        if (TrackElements.Length > 0)
        {
            mNextElement = Mathf.Abs(trackIndex) % TrackElements.Length;
        }
    }

    public void EndSkipTrackIndex()
    {
        mSkipping = false;
    }

    public void RealLeaveAwardStatus()
    {
        mAwardTile = null;
    }

    /// <summary>
    /// The compass moved (ahead, or to the exit of the corner): the tiles go with the new one.
    /// </summary>
    public void OnUpdateCompass(bool bForCorner)
    {
        Transform compass = ssGameWorld.Instance.Compass;
        foreach (Tile tile in mTiles)
        {
            tile.go.transform.parent = compass;
        }

        if (bForCorner && mCornerTile != null)
        {
            int next = mTiles.IndexOf(mCornerTile) + 1;
            mLastCornerTile = mCornerTile;
            mSegmentFirst = next < mTiles.Count ? mTiles[next] : null;
            mCornerTile = null;
            for (int i = next; i < mTiles.Count; i++)
            {
                if (mTiles[i].corner)
                {
                    mCornerTile = mTiles[i];
                    break;
                }
            }
        }
    }

    void Update()
    {
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (player == null)
        {
            return;
        }

        float z = player.Position.z;
        Tile tile = FindTile(z);
        if (tile != null)
        {
            mPlayerTile = tile;
        }

        UpdateAwardLevel(player, z);
        LayTiles();

        // keeps one tile behind the player
        int playerIndex = mTiles.IndexOf(mPlayerTile);
        while (playerIndex > 1)
        {
            RecycleTile(mTiles[0]);
            playerIndex--;
        }
    }

    void UpdateAwardLevel(ssPlayerVehicle player, float z)
    {
        if (mAwardTile == null || FindTile(z) != mAwardTile && !awardLevelSetting.BInAwardLevelStatus)
        {
            return;
        }

        float start = Mathf.RoundToInt(mAwardTile.go.transform.localPosition.z);
        if (!awardLevelSetting.BInAwardLevelStatus && !ssPlayerVehicle.InAwardLevelStatus)
        {
            awardLevelSetting.BInAwardLevelStatus = true;
            player.SetEnterAwardMask(awardLevelSetting.enterEffect, awardLevelSetting.enterTime, awardLevelSetting.enteEffectPos,
                awardLevelSetting.leaveEffect, awardLevelSetting.leaveTime, awardLevelSetting.leaveEffectPos);
            player.EnterAwardLevel(player.Position);
        }
        else if (ssPlayerVehicle.InAwardLevelStatus && z >= start + TileLength)
        {
            // the end of the stage, in case its AwardTrigger was not hit
            player.LeaveAwardLevel();
        }
    }

    void LayTiles()
    {
        if (TrackElements.Length == 0)
        {
            return;
        }

        int playerIndex = Mathf.Max(0, mTiles.IndexOf(mPlayerTile));
        while (mTiles.Count - playerIndex <= TilesAhead)
        {
            if (!LayTile())
            {
                break;
            }
        }
    }

    bool LayTile()
    {
        bool award = false;
        TrackElement element = null;
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        List<int> appear = awardLevelSetting.appearGasStationIndex;
        if (!mSkipping && mAwardTile == null && awardLevelSetting.awardElement.pool != null
            && appear.Count > 0 && player != null && player.PassedGasStationCount >= appear[0])
        {
            appear.RemoveAt(0);
            element = awardLevelSetting.awardElement;
            award = true;
        }
        else
        {
            element = NextElement();
        }
        if (element == null)
        {
            return false;
        }

        // the chain goes on from the end of the last tile, or from the compass
        Vector3 pos;
        Quaternion rot;
        if (mTiles.Count == 0)
        {
            pos = ssGameWorld.Instance.Compass.position;
            rot = ssGameWorld.Instance.Compass.rotation;
        }
        else
        {
            Tile last = mTiles[mTiles.Count - 1];
            Transform exit = last.corner ? last.go.transform.Find("CornerRoot") : null;
            if (exit != null)
            {
                pos = exit.position;
                rot = exit.rotation;
            }
            else
            {
                pos = last.go.transform.position + last.go.transform.rotation * new Vector3(0.0f, 0.0f, TileLength);
                rot = last.go.transform.rotation;
            }
        }

        GameObject go = element.pool.Alloc();
        go.transform.parent = ssGameWorld.Instance.Compass;
        go.transform.position = pos;
        go.transform.rotation = rot;

        Tile tile = new Tile();
        tile.go = go;
        ssTrackTilePool tilePool = go.GetComponent<ssTrackTilePool>();
        if (tilePool != null)
        {
            tilePool.Index = mTileCount;
            tile.corner = tilePool.bCorner;
        }
        mTiles.Add(tile);
        if (mSegmentFirst == null)
        {
            mSegmentFirst = tile;
        }
        if (tile.corner && mCornerTile == null && !HasCornerBefore(tile))
        {
            mCornerTile = tile;
        }
        if (award)
        {
            mAwardTile = tile;
        }

        if (ssPickupItemManager.Instance != null)
        {
            ssPickupItemManager.Instance.PostInitTile(go, mTileCount, !tile.corner && !award);
        }
        if (ssBossManager.Instance != null && !award)
        {
            ssBossManager.Instance.PostInitTile(go, element);
        }
        mTileCount++;
        return true;
    }

    bool HasCornerBefore(Tile tile)
    {
        int first = mSegmentFirst != null ? Mathf.Max(0, mTiles.IndexOf(mSegmentFirst)) : 0;
        for (int i = first; i < mTiles.Count && mTiles[i] != tile; i++)
        {
            if (mTiles[i].corner)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The next element in order that may be laid now: corners only on tracks with corners and
    /// not while skipping; the level range and probality decide the rest. Falls back to the
    /// first plain element.
    /// </summary>
    TrackElement NextElement()
    {
        int level = ssScoreMgr.Instance != null ? ssScoreMgr.Instance.Level : 0;
        bool allowCorner = ssGameWorld.Instance.HasCorner && !mSkipping;
        TrackElement plain = null;
        for (int tries = 0; tries < TrackElements.Length; tries++)
        {
            TrackElement element = TrackElements[mNextElement];
            mNextElement = (mNextElement + 1) % TrackElements.Length;
            if (element.pool == null)
            {
                continue;
            }
            bool corner = IsCorner(element);
            if (!corner && plain == null)
            {
                plain = element;
            }
            if (corner && !allowCorner)
            {
                continue;
            }
            if (mSkipping && element.generateBossType != ssBossManager.BossType.None)
            {
                continue;
            }
            if (UnityEngine.Random.Range(0, 100) < element.GetProbality(level))
            {
                return element;
            }
        }
        return plain;
    }

    static bool IsCorner(TrackElement element)
    {
        ssTrackTilePool tilePool = element.template.GetComponent<ssTrackTilePool>();
        return tilePool != null && tilePool.bCorner;
    }

    /// <summary>
    /// Gives the tile back with what lies on it: cars and items to their pools.
    /// </summary>
    void RecycleTile(Tile tile)
    {
        mTiles.Remove(tile);
        if (mSegmentFirst == tile)
        {
            mSegmentFirst = mTiles.Count > 0 ? mTiles[0] : null;
        }
        if (mCornerTile == tile)
        {
            mCornerTile = null;
        }
        if (mLastCornerTile == tile)
        {
            mLastCornerTile = null;
        }
        if (mAwardTile == tile)
        {
            mAwardTile = null;
        }

        foreach (Transform child in tile.go.transform)
        {
            if (!child.gameObject.active)
            {
                continue;
            }
            ssNPCVehicle npc = child.GetComponent<ssNPCVehicle>();
            ssPickupItem item = child.GetComponent<ssPickupItem>();
            ssObjectPool pool = child.GetComponent<ssObjectPool>();
            if (npc != null)
            {
                npc.Recycle();
            }
            else if (item != null)
            {
                item.Recycle();
            }
            else if (pool != null)
            {
                pool.Recycle(-1.0f, true);
            }
        }

        ssObjectPool tilePool = tile.go.GetComponent<ssObjectPool>();
        if (tilePool != null)
        {
            tilePool.Recycle(-1.0f, true);
        }
        else
        {
            Destroy(tile.go);
        }
    }
}
