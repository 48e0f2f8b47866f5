/*
 * A pickup that drifts with a random starting velocity, spin and peak height. Once it is within
 * StartSuckToPlayerDis of a point 2 units ahead of the player, it flies straight at that point.
 * Picking it up reports ItemID to the item manager.
 */
using System;
using UnityEngine;


//内圈飞的时候乱飞的道具基类
public class dfRanMovePickItem : dfPickupItem
{
    public int ItemID = 0;

    private Vector3 Velocity;
    public Vector2 Velocity_X;
    public Vector2 Velocity_Z;
    public float Damping;
    public float Acceleration;
    float rotSpeed;
    public Vector2 rotSpeedRange;

    public AnimationCurve HeightCurve;
    float TotalDeltaTime = 0;
    float randomHeight;

    public Vector2 HeightRange;

    /// <summary>
    /// Set to three times its original value on each Init while the boss super jet is on.
    /// </summary>
    public float StartSuckToPlayerDis;     //离玩家多远开始被吸过去
    /// <summary>
    /// Keeps the inspector value from the first Init, so the tripling does not build up across pool
    /// reuses. For example, 10 becomes 30 during the jet and goes back to 10 on the next Init.
    /// </summary>
    float baseSuckToPlayerDis;
    bool baseSuckToPlayerDisSet = false;
    public Vector2 SuckSpeedRange;

    public override void Init()
    {
        base.Init();
        TotalDeltaTime = 0;
        Velocity.y = 0;
        Velocity.x = UnityEngine.Random.Range(Velocity_X.x, Velocity_X.y);
        Velocity.z = UnityEngine.Random.Range(Velocity_Z.x, Velocity_Z.y);
        rotSpeed = UnityEngine.Random.Range(rotSpeedRange.x, rotSpeedRange.y);
        randomHeight = UnityEngine.Random.Range(HeightRange.x, HeightRange.y);

        if (!baseSuckToPlayerDisSet)
        {
            baseSuckToPlayerDis = StartSuckToPlayerDis;
            baseSuckToPlayerDisSet = true;
        }
        StartSuckToPlayerDis = baseSuckToPlayerDis;
        if (ssPlayerVehicle.Instance.bInBossModeSuperStartJet)
        {
            StartSuckToPlayerDis *= 3;
        }
    }

    //计算移动量
    override protected bool CalcMoveDelta(ref Vector3 deltaMove)
    {
        float dt = Time.deltaTime;
        TotalDeltaTime += dt;
        Vector3 playerPos = ssPlayerVehicle.Instance.Position;
        playerPos.z += 2;
        Vector3 curPos = CachedTM.position;
        float d = (playerPos - curPos).magnitude;
        if (d < StartSuckToPlayerDis)
        {
            float minSpeed = SuckSpeedRange.x;
            float maxSpeed = SuckSpeedRange.y;
            // Speed grows as the item gets closer. With SuckSpeedRange (5, 20), a distance of 10
            // and d = 4, t = 0.6 gives 12. At d = 9.5 the result of 1 is clamped up to 5. The
            // tripling comes after the clamp.
            float t = (1.0f - d / StartSuckToPlayerDis);
            float hspeed = maxSpeed * t;
            hspeed = Mathf.Clamp(hspeed, minSpeed, maxSpeed);


            if (ssPlayerVehicle.Instance.bInBossModeSuperStartJet)
            {
                hspeed *= 3;
            }
           

            Vector3 dir = (playerPos - curPos).normalized;
            Vector3 suckSpeed = dir * hspeed;
            deltaMove = suckSpeed * dt;
        }
        else
        {
            // Acceleration is added along z, then damping takes away a share of the velocity each
            // frame; y is not used here because the curve sets height.
            Velocity.z += (Acceleration * dt);
            Velocity -= (Velocity * Damping * dt);
            deltaMove = Velocity * dt;
            CachedTM.Rotate(0, rotSpeed * dt, 0);
            float nPosX = CachedTM.position.x + deltaMove.x;

            // Keeps x within ±12: the step that would cross the limit is dropped, and the x
            // velocity reverses at half its size.
            if (Mathf.Abs(nPosX) > 12.0f)
            {
                deltaMove.x = 0;
                Velocity.x = -0.5f * Velocity.x;
            }


            float curY = CachedTM.position.y;
            // Height is set from HeightCurve at the time since Init, times randomHeight, and the
            // delta is the difference from the current y.
            float nextY = HeightCurve.Evaluate(TotalDeltaTime) * randomHeight;
            deltaMove.y = (nextY - curY);
            
        }

        // Always true, so the base sweeps and syncs the colliders every frame.
        return true;
    }
    public override void PickedUpDataDeal()
    {
        ssGameWorld.Instance.dfItemManager.PickedupByPlayer(ItemID);
    }
}
