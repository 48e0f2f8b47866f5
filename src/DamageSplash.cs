/*
 * Applies splash damage, for laser bullets only. When the laser hits, RefreshSplashTarget collects
 * up to MAX_SPLASH_NUM active colliders around the hit target, at most once per SplashPeriod.
 * Every hit then applies per-second damage and hit effects to that cached set. Each frame,
 * UpdateTargetPoses passes the positions of the still-active targets to BulletLaser.SetTarget, so
 * the beam bends through them.
 */
using UnityEngine;
using System;

public class DamageSplash : MonoBehaviour
{
    private float NextSplashTime = 0;

    public float SplashRadius = 100.0f;         // 溅射半径。       
    public float SplashPeriod = 0.3f;           // 溅射伤害施加时间间隔。
    

    [HideInInspector]
    public static int MAX_SPLASH_NUM = 10;    // 最大溅射对象数量。
    private GameObject[] targets = null;
    private Vector3[] targetPoses = null;
    private BulletBase bulletBase = null;
    /// <summary>
    /// Number of live entries in targets. It holds from one refresh until the next.
    /// </summary>
    private int TargetCount = 0;

    void Awake()
    {
        targets = new GameObject[MAX_SPLASH_NUM];
        targetPoses = new Vector3[MAX_SPLASH_NUM];
        bulletBase = GetComponent<BulletBase>();
    }

    void Update()
    {
        if (bulletBase.bulletLaser)
        {
            UpdateTargetPoses();
        }
    }

    /// <summary>
    /// The refresh runs before damage so that damage uses the newest list. The directly hit target
    /// is damaged here only if it is in that list.
    /// </summary>
    public void Active(GameObject target, GameObject owner)
    {
        if (bulletBase.bulletLaser)
        {
            RefreshSplashTarget(target, owner);
            ApplyDamageToTarget(target, bulletBase.damageBase.CachedGO);
        }
    }

    /// <summary>
    /// Packs the positions of active targets into targetPoses. Inactive targets are skipped but
    /// stay in targets.
    /// </summary>
    void UpdateTargetPoses()
    {
        // update bullet look at direction
        int nCurTargetCount = 0;
        for (int i = 0; i < TargetCount; i++)
        {
            if (targets[i].active)
            {
                targetPoses[nCurTargetCount++] = targets[i].transform.position;
            }
        }

        bulletBase.bulletLaser.SetTarget(targetPoses, nCurTargetCount);
    }

    void ApplyDamageToTarget(GameObject target, GameObject owner)
    {
        if (targets != null)
        {
            for (int i = 0; i < TargetCount; i++)
            {
                if (bulletBase.damageBase != null)
                {
                    DamageableBehavior db = targets[i].GetComponent<DamageableBehavior>();
                    if (db)
                    {
                        // Per-second damage. For example, Damage 10 over a 0.02 s frame deals 0.2
                        // to each listed target, and each one also gets the hit effect.
                        db.ApplyDamage(bulletBase.damageBase.GetDamage() * Time.deltaTime, owner, bulletBase.damageType);
                        bulletBase.damageBase.TriggerHitEffect(targets[i], targets[i].transform.position, targets[i].transform.rotation);
                    }
                }
            }
        }
    }

    void RefreshSplashTarget(GameObject target, GameObject owner)
    {
        if (Time.time > NextSplashTime)
        {
            Vector3 pos = target.transform.position;
            int nResultNum = CollisionEngine.OverlapTestSphere(ref pos, SplashRadius, bulletBase.damageBase.MoveSweepGroupMask);
            // targets is resized to the raw query count. The loop fills at most the smaller of
            // that count and MAX_SPLASH_NUM.
            Array.Resize(ref targets, nResultNum);
            
            int nSplashIndex = 0;

            CollisionEngine.FHitObject[] HitResults = CollisionEngine.QueryResult;
            for (int i = 0; i < nResultNum && nSplashIndex< MAX_SPLASH_NUM; i++)
            {

                CollisionEngine.FHitObject hitobj = HitResults[i];
                CollisionBehaviour checktarget = CollisionEngine.GetColliderOwner<CollisionBehaviour>(hitobj.Index);

                if (checktarget == null || !checktarget.CachedGO.active)
                {
                    continue;
                }

                // Colliders belonging to owner are never added to the list.
                if (checktarget.CachedGO == owner)
                {
                    continue;
                }

                targets[nSplashIndex] = checktarget.gameObject;
                nSplashIndex++;
            }

            TargetCount = nSplashIndex;

            NextSplashTime = Time.time + SplashPeriod;
        }
    }
}
