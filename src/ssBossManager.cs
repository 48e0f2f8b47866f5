/*
 * Decides when a boss appears on the track and tracks the one live boss. PostInitTile is called
 * for each new tile and remembers a pending boss template from the track element. It spawns that
 * boss once neither the tile nor the player's current tile is a tunnel, then forwards every new
 * tile to the live boss. Deleting or destroying the boss updates range and missile-item statistics
 * in GameDataStaticMgr, and the static per-turn counters are zeroed at each spawn.
 */
using UnityEngine;

public class ssBossManager : MonoBehaviour
{
    public enum BossType
    {
        None = 0,
        Helicopter,
        Count,
    }
    public enum BossBonusType
    {
        Ruby = 0,
        Gold,
    }
    public GameObject BossHelicopterTemplate;
    float lastBossAppearMileage = -1.0f;
    float lastBossAppearDistance = -1.0f;
    GameObject mBossTemplate;
    IBossBehivour mCurrentBoss = null;
    ssTrackManager.TrackElement mTrackElement;

    public static ssBossManager Instance
    {
        get
        {
            return ssGameWorld.Instance ? ssGameWorld.Instance.BossMgr : null;
        }
    }
    /// <summary>
    /// Holds the spawn count per boss type and is sized by Count, so only None and Helicopter are
    /// valid indexes.
    /// </summary>
    int[] mBossGeneratedCountArray = new int[(int)BossType.Count];

    public void Reset()
    {
        System.Array.Clear(mBossGeneratedCountArray, 0, mBossGeneratedCountArray.Length);
    }

    public bool PostInitTile(GameObject Tile, ssTrackManager.TrackElement element)
    {

        // A template is only picked while nothing is pending or alive and the element has not
        // spawned yet. Only the Helicopter type selects one.
        if (mBossTemplate == null && mCurrentBoss == null && element.hasGeneratedBoss == false)
        {
            switch (element.generateBossType)
            {
                case BossType.Helicopter: mTrackElement = element; mBossTemplate = BossHelicopterTemplate; break;
            }
        }

        // Reaching a tile without a boss type re-arms the remembered element for a later spawn.
        if (mTrackElement != null && mTrackElement.hasGeneratedBoss == true && element.generateBossType == BossType.None)
        {
            mTrackElement.hasGeneratedBoss = false;
        }

        bool bret = false;
        if (mBossTemplate != null && mCurrentBoss == null && CurrentTileCanGenerateBoss(Tile))
        {
            GameObject newBoss = ssGameWorld.Instance.Duplicate(mBossTemplate, Tile.transform.position, Quaternion.identity);
            mBossGeneratedCountArray[(int)mTrackElement.generateBossType]++;
            mTrackElement.hasGeneratedBoss = true;
            // The boss behaviour is looked up as a component named like the template, so that
            // component must implement IBossBehivour.
            mCurrentBoss = newBoss.GetComponent(mBossTemplate.name) as IBossBehivour;
            mBossTemplate = null;

            bret = true;
            GameDataStaticMgr.IncHelicopterTimes();
            // Keeps the smallest gap between spawns: a last spawn at 1200 and now 1650 gives 450,
            // stored if below the current minimum. The first spawn only sets the mileage.
            if (lastBossAppearMileage > 0)
            {
                int distance = (int)(ssPlayerVehicle.Instance.GetRunMileage() - lastBossAppearMileage);
                if (GameDataStaticMgr.iSecBOSS_MinRange > distance)
                {
                    GameDataStaticMgr.iSecBOSS_MinRange = distance;
                }
            }
            lastBossAppearMileage = ssPlayerVehicle.Instance.GetRunMileage();
            GenerateMissileItemCountThisTurn = 0;
            PickMissileItemCountThisTurn = 0;
            ssPlayerVehicle.InNormalBossMode = true;
        }

        if (mCurrentBoss != null)
        {
            mCurrentBoss.PrepareNewTile(Tile);
        }

        return bret;
    }

    bool CurrentTileCanGenerateBoss(GameObject Tile)
    {
        
        if (mBossTemplate == null || Tile.name.Contains("Tunnel") == true)
        {
            return false;
        }
        GameObject myTile = ssTrackManager.Instance.GetTileByZ(ssPlayerVehicle.Instance.Position.z);
        if (myTile == null || myTile.name.Contains("Tunnel") == true)
        {
            return false;
        }
        return true;
    }
    public IBossBehivour CurrentBoss
    {
        get { return mCurrentBoss; }
    }

    /// <summary>
    /// Destroying the manager also destroys a live boss and records its statistics.
    /// </summary>
    void OnDestroy()
    {
        if (mCurrentBoss != null)
        {
            Destroy(mCurrentBoss.GetGameObject());
            StaticSomeNumber();
        }
    }
    /// <summary>
    /// Keeps the largest gap and the largest per-turn missile counts as maxima.
    /// </summary>
    void StaticSomeNumber()
    {
        if (ssPlayerVehicle.Instance != null)
        {
            lastBossAppearDistance = ssPlayerVehicle.Instance.GetRunMileage() - lastBossAppearMileage;
            if (GameDataStaticMgr.iSecBOSS_MaxRange < lastBossAppearDistance)
            {
                GameDataStaticMgr.iSecBOSS_MaxRange = (int)lastBossAppearDistance;
            }
        }
        if (GameDataStaticMgr.iSecBOSS_Count1 < GenerateMissileItemCountThisTurn)
        {
            GameDataStaticMgr.iSecBOSS_Count1 = GenerateMissileItemCountThisTurn;
        }
        if (GameDataStaticMgr.iSecBOSS_Count2 < PickMissileItemCountThisTurn)
        {
            GameDataStaticMgr.iSecBOSS_Count2 = PickMissileItemCountThisTurn;
        }
    }


    public void ResetCurrentBoss()
    {
        mCurrentBoss = null;
    }
    /// <summary>
    /// Statistics are taken at once, while the boss object is destroyed after time seconds through
    /// the InternalDeleteBoss name given to Invoke.
    /// </summary>
    public void DelCurrentBoss(float time = 0)
    {
        Invoke("InternalDeleteBoss", time);
        StaticSomeNumber();
    }
    public void InternalDeleteBoss()
    {
        if (mCurrentBoss != null)
        {
            Destroy(mCurrentBoss.GetGameObject());
        }
        mCurrentBoss = null;
        ssPlayerVehicle.InNormalBossMode = false;
        if (MenuComponent<MenuInGame>.HasInstance)
        {
            MenuComponent<MenuInGame>.Instance.EventHideBossHP();
        }
    }

    public int GetCurrentBossScore()
    {
        if (mCurrentBoss != null)
        {
            return mCurrentBoss.GetBossScore();
        }
        return 0;
    }
    public bool ExcludeMileage()
    {
        if (mCurrentBoss != null)
        {
            return mCurrentBoss.ExcludeBossMileage();
        }
        return false;
    }

    public int GetBossGeneratedCount(BossType type)
    {
        return mBossGeneratedCountArray[(int)type];
    }
    public static int GenerateMissileItemCountThisTurn = 0;
    public static int PickMissileItemCountThisTurn = 0;
}
