/*
 * Provides an NPC car that carries a golden coin. On its first Update while alive after spawning
 * or Reset, it clones a coin from the GoldenCoin pool and places it relative to its mesh. It then
 * parents the coin to the track tile under it and makes it follow the car. The coin is recycled
 * with the car's destroy delay and re-parented when OnUpdateCompass moves the car.
 */
using UnityEngine;

public class ssGoldNPCVehicle : ssNPCVehicle
{
    UnityEngine.GameObject coin = null;
    public PrefabCfg GoldenCoin;
    private bool hasGenerateCoin = false;

    protected override void OnDestroy()
    {
        GoldenCoin.Clear();
        base.OnDestroy();
    }
    protected override void Awake()
    {
        base.Awake();
        GoldenCoin.Init();
    }

    public override void Reset(GameObject Prefab)
    {
        base.Reset(Prefab);
        hasGenerateCoin = false;
    }

    public void ResetCoin()
    {
        coin = null;
    }

    public bool IsAlive()
    {
        // Uses the same test as the early return in DestroyNPCCar: either destroy flag or an
        // inactive object counts as dead.
        return !(bNormalDestroied || bPrepareDestroied || !gameObject.active);
    }

    public override void DestroyNPCCar(float delay = 2f, bool NeedFire = false, bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect = false)
    {
        // Cars that are already destroyed or inactive are skipped, so the coin recycle and the
        // base destroy run only once.
        if (bNormalDestroied || bPrepareDestroied || !gameObject.active)
        {
            return;
        }
        if (coin)
        {
            coin.GetComponent<ssObjectPool>().Recycle(delay);
            coin = null;
        }

        base.DestroyNPCCar(delay, NeedFire, NeedOther, type, bForceEffect);
    }

    protected override void OnUpdateCompass(Transform newParent)
    {
        if (coin)
        {
            coin.GetComponent<ssFollowCoin>().transform.parent = newParent;
        }
    }


    protected override void Update()
    {
        base.Update();
        if (!IsAlive())
        {
            return;
        }
        if (!hasGenerateCoin)
        {
            // The flag is set before the tile lookup, so a car with no tile at its z gets no coin
            // for this life.
            hasGenerateCoin = true;
            GameObject tile = ssTrackManager.Instance.GetTileByZ(Position.z);
            if (tile)
            {
                coin = ssGameWorld.Clone(GoldenCoin.pool, meshObjTransform);
                if (coin)
                {
                    // The offset is placed under the mesh transform; reparenting to the tile
                    // through Transform.parent keeps that world position.
                    coin.transform.localPosition = new Vector3(0, 0.5f, -10);
                    coin.transform.parent = tile.transform;
                    coin.GetComponent<ssFollowCoin>().SetFollowTarget(this);
                }
            }
        }
    }
}
