/*
 * Deals area damage around a hit target. It runs a sphere query of ExplosionRadius at the target's
 * position over the bullet's collision mask. Every other active object found with a
 * DamageableBehavior takes ExplosionDamageRatio of the bullet's damage. For example, damage 10
 * with ratio 0.8 gives 8 to each neighbor.
 */
using UnityEngine;


public class DamageExplosive : MonoBehaviour
{
    private BulletBase bulletBase;
    public float ExplosionDamageRatio = 0.8f;
    public float ExplosionRadius = 8.0f;

    void Awake()
    {
        bulletBase = GetComponent<BulletBase>();
    }
    public void Active(GameObject target, GameObject owner)
    {
        // Does nothing if there is no target or the bullet has no DamageBase.
        if (target != null && bulletBase.damageBase != null)
        {
            Vector3 pos = target.transform.position;

            int nResultNum = CollisionEngine.OverlapTestSphere(ref pos, ExplosionRadius, bulletBase.damageBase.MoveSweepGroupMask);

            CollisionEngine.FHitObject[] HitResults = CollisionEngine.QueryResult;
            for (int i = 0; i < nResultNum; i++)
            {
                CollisionEngine.FHitObject hitobj = HitResults[i];
                CollisionBehaviour checktarget = CollisionEngine.GetColliderOwner<CollisionBehaviour>(hitobj.Index);

                if (checktarget == null || !checktarget.CachedGO.active)
                {
                    continue;
                }

                // The directly hit target is skipped, since DamageBase.Active already damaged it.
                if (target.gameObject == checktarget.gameObject)
                {
                    continue;
                }

                DamageableBehavior db = checktarget.CachedGO.GetComponent<DamageableBehavior>();
                if (db)
                {
                    db.ApplyDamage(ExplosionDamageRatio * bulletBase.damageBase._Damage, bulletBase.damageBase.CachedGO, bulletBase.damageType);
                }
            }
        }
    }
}
