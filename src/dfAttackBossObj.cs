using UnityEngine;

/// <summary>
/// A missile of a picked-up attack item. It rides with the player for its start delay, then flies
/// at the boss's target spot and deals the item's damage (dwDamage) when it gets there. It goes
/// back to its pool on the hit, or at once if the boss is gone.
/// </summary>
public class dfAttackBossObj : BaseBehaviour
{
    public float Speed = 80.0f;
    public float HitDistance = 2.0f;

    private dfEnemyBoss mTargetBoss = null;
    private SSRes.FlightModeAttackItem mAttackItemCfg = null;
    private float mDelayTime = 0.0f;

    public void SetAttackInfo(dfEnemyBoss boss, SSRes.FlightModeAttackItem attackItemCfg, float delayTime)
    {
        mTargetBoss = boss;
        mAttackItemCfg = attackItemCfg;
        mDelayTime = delayTime;
    }

    protected override void Update()
    {
        base.Update();

        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (mTargetBoss == null || !mTargetBoss.IsActivated() || mAttackItemCfg == null || player == null)
        {
            Recycle();
            return;
        }

        if (mDelayTime > 0.0f)
        {
            mDelayTime -= Time.deltaTime;
            CachedTM.position = player.CachedTM.position;
            return;
        }

        Vector3 target = (mTargetBoss.targetSpot != null) ? mTargetBoss.targetSpot.position : mTargetBoss.CachedTM.position;
        Vector3 toTarget = target - CachedTM.position;
        // Flies on top of the player's speed, so it catches up with a boss that keeps pace.
        float step = (Speed + Mathf.Max(player.GetVelocity().z, 0.0f)) * Time.deltaTime;
        if (toTarget.magnitude <= Mathf.Max(step, HitDistance))
        {
            float damage = mTargetBoss.UpdateHP(mAttackItemCfg.dwDamage);
            if (GameDataStaticMgr.Instance != null)
            {
                GameDataStaticMgr.Instance.stBossBaseStatistics.dwTotalBossInjury += (uint)damage;
            }
            mTargetBoss.InvokeAllHitEffect(0.5f);
            mTargetBoss = null;
            Recycle();
            return;
        }
        CachedTM.rotation = Quaternion.LookRotation(toTarget);
        CachedTM.position += toTarget.normalized * step;
    }
}
