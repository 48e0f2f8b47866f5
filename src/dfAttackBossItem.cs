/*
 * Collecting this item while a target boss is active launches a random number of attack objects at
 * it. Init must run first to load the item's config by ItemID, and SetTargetBoss must supply the
 * boss. On pickup, pooled objects are spawned at the player with staggered start delays and the
 * total damage is recorded. If the boss is missing or inactive while the item moves, the item
 * recycles itself instead of moving.
 */
using System;
using UnityEngine;

public class dfAttackBossItem : dfRanMovePickItem
{
    protected SSRes.FlightModeAttackItem    mAttackItemCfg = null;    
    protected dfEnemyBoss   mTargetBoss = null;
    
	public ssObjectPool		mAttackBossObjPool = null;
    public float        mDeltaAttackTime = 0.0f;

    public override void Init()
    {
        base.Init();

        mAttackItemCfg = ssPlayerProfile.Instance.GetFlightModeAttackItemCfg((uint)ItemID);
    }

    public override void PickedupByPlayer()
    {
        if (!ssPlayerVehicle.Instance.HasDieInBossBattle && mAttackItemCfg != null)
        {
            // get randomly attack number.
            int attackNum = UnityEngine.Random.Range((int)mAttackItemCfg.dwMinNumber, (int)mAttackItemCfg.dwMaxNumber + 1);
            float attackStartDelta = mDeltaAttackTime;
            for (int i = 0; i < attackNum; ++i)
            {
                dfAttackBossObj attackObj = mAttackBossObjPool.AllocEx<dfAttackBossObj>(ssPlayerVehicle.Instance.Position, Quaternion.identity, Vector3.one, ssGameWorld.Instance.CompassBossMode);
                if (attackObj != null)
                {
                    // With mDeltaAttackTime 0.5, objects start after 0, 0.5, 1.0 seconds and so
                    // on.
                    attackObj.SetAttackInfo(mTargetBoss, mAttackItemCfg, i * attackStartDelta);
                }
            }
            GameDataStaticMgr.AddItemEffectInfo(EBufferType.EBT_MISSILE_ATTACK, 0, attackNum * (int)mAttackItemCfg.dwDamage, 0);
            GameDataStaticMgr.AddPickRandomBox(EBufferType.EBT_MISSILE_ATTACK);

            // Assigns this pickup's damage, replacing any earlier value.
            GameDataStaticMgr.Instance.stBossBaseStatistics.dwBattleMissileItemDamage = ((uint)attackNum) * mAttackItemCfg.dwDamage;
        }

        ssGameWorld.Instance.dfItemManager.RecyleAttackBossItem(this);

        return;
    }

    public void SetTargetBoss(dfEnemyBoss boss)
    {
        mTargetBoss = boss;
    }

    protected override bool CalcMoveDelta(ref Vector3 deltaMove)
    {
        if (mTargetBoss == null || !mTargetBoss.IsActivated())
        {
            this.Recycle();
            return false;
        }
        return base.CalcMoveDelta(ref deltaMove);
    }
}
