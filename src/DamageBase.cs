/*
 * Handles what a bullet does when it hits. Each Update it sweeps collider 0 along this frame's
 * movement, or along the whole beam for a laser. Hits arrive through ProcessHit or CheckBlockHit,
 * and both end in Active. Active plays effects via TriggerHitEffect, applies damage, calls the
 * bullet's explosive, sick and splash components, and then recycles one-shot bullets. Damage,
 * Continuous and the first-hit flag are copied into BoolCrypto and FloatCrypto wrappers in Awake,
 * and the code reads only the wrappers after that.
 */
using UnityEngine;

public class DamageBase : CollisionBehaviour
{
    [HideInInspector]
    public GameObject Owner;
    public SoundEffectType HitSound = SoundEffectType.NONE;
    public ssObjectPool HitEffect;
    public ssObjectPool MissHitEffect;
    public bool HitEffectDirectAttach = false;
    public float EffectLifeTime = 3;
    public float Damage = 1;
    public bool Continuous = false;
    [HideInInspector]
    public CollisionBehaviour.EColliderGroup MoveSweepGroupMask;

    /// <summary>
    /// One-element buffer that lets CheckBlockHit pass the block point to BulletLaser.SetTarget.
    /// </summary>
    private Vector3[] BlockPos = new Vector3[1];
    private bool FirstActive = true;

    private BoolCrypto _cryptoContinuous;
    /// <summary>
    /// Continuous is read only once, in Awake, so later changes to the plain field do not affect
    /// behavior. The same holds for Damage below.
    /// </summary>
    [HideInInspector]
    public bool _Continuous
    {
        get { return _cryptoContinuous.Value; }
        set { _cryptoContinuous.Value = value; }
    }

    private FloatCrypto _cryptoDamage;
    [HideInInspector]
    public float _Damage
    {
        get { return _cryptoDamage.Value; }
        set { _cryptoDamage.Value = value; }
    }

    bool MultiParts = false;
    Transform[] Childs = null;
    BoolCrypto _cryptoFirstActive;
    [HideInInspector]
    private bool _FirstActive
    {
        get { return _cryptoFirstActive.Value; }
        set { _cryptoFirstActive.Value = value; }
    }

    private BulletBase bulletBase = null;
    public BulletBase GetBulletBase
    {
        get { return bulletBase; }
    }

    void InitMultiParts()
    {
        if (MultiParts)
        {
            Childs = new Transform[ColliderArray.Length];
            for (int i = 0; i < Childs.Length; i++)
            {
                string childname = "ChildPart_"+ i;
                for (int childindex = 0;childindex < transform.GetChildCount(); childindex++)
                {
                    Transform child = transform.GetChild(childindex);
                    if (child && child.name == childname)
                    {
                        Childs[i] = child;
                        break;
                    }
                }

                if (Childs[i] == null)
                {
                    Debug.LogError("MulitPart config error, ChildPart_" + i + " of BulletShow not found");
                }
            }
        }
    }

    /// <summary>
    /// The two CheckAutoRecycle calls run before the fallback. After the fallback, a miss uses the
    /// hit effect when no miss effect is set.
    /// </summary>
    protected override void Start()
    {
        ssUtil.CheckAutoRecycle(HitEffect);
        ssUtil.CheckAutoRecycle(MissHitEffect);

        base.Start();

        InitMultiParts();

        if (MissHitEffect == null)
        {
            MissHitEffect = HitEffect;
        }
    }

    void RestoreMultiChild()
    {
        if (MultiParts)
        {
            for (int i = 0; i < ColliderArray.Length; i++)
            {
                ColliderDesc desc = ColliderArray[i];
                desc.Enable = true;
            }
            for (int i = 0; i < Childs.Length; i++)
            {
                if(Childs[i])
                {
                    ssUtil.SetVisible(Childs[i].gameObject, true);
                }
            }
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        RestoreMultiChild();
    }

    bool IsAnyColliderActive()
    {
        for (int i = 0; i < ColliderArray.Length; i++)
        {
            ColliderDesc collider = ColliderArray[i];
            if (collider.Enable && Childs[i] != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The wrappers are built here, before any Update or Active reads them.
    /// </summary>
    protected override void Awake()
    {
        _cryptoContinuous = new BoolCrypto(Continuous);
        _cryptoDamage = new FloatCrypto(Damage);
        _cryptoFirstActive = new BoolCrypto(FirstActive);

        bulletBase = GetComponent<BulletBase>();
        if (HitEffect && !HitEffect.AutoRecycle)
        {
            Debug.LogError("ssObjectPool of  " + HitEffect.name + " need to be autoRecycle");
        }
    }

    /// <summary>
    /// A laser tests its whole length every frame. A moving bullet tests only the distance covered
    /// this frame; for example, speed 40 over 0.02 s gives 0.8 units.
    /// </summary>
    protected override void Update()
    {

        Vector3 deltaMove = new Vector3(0, 0, 0);
        if (bulletBase.bulletLaser)
        {
            deltaMove = transform.forward * bulletBase.bulletLaser.LaserLength;
        }
        else
        {
            deltaMove = bulletBase.GetSpeed() * Time.deltaTime;
        }
        

        // A laser blocked by enemies stops at its first hit. Every other bullet goes through the
        // base sweep, which reports its hits through ProcessHit.
        if (bulletBase.bulletLaser && bulletBase.bulletLaser.BlockByEnermy)
        {
            CheckBlockHit(ref deltaMove);
        }
        else
        {
            SweepCollider(0, ref deltaMove, MoveSweepGroupMask);
        }
    }

    /// <summary>
    /// Sweeps collider 0's box from its offset along deltaMove and takes the first active entry in
    /// QueryResult. That point becomes the laser's single target, so the beam ends there. If there
    /// is no live hit, the laser's targets are cleared; if there are no colliders, nothing happens.
    /// </summary>
    void CheckBlockHit(ref Vector3 deltaMove)
    {
        //check block hit 
        if (0 < ColliderArray.Length)
        {
            ColliderDesc collider = ColliderArray[0];
            Vector3 src = transform.position + collider.Offset;
            Vector3 dest = src + deltaMove;
            Vector3 direction = deltaMove.normalized;

            int nResultNum = CollisionEngine.SweepTest(
                    ref src,
                    ref dest,
                    ref collider.Extent,
                    MoveSweepGroupMask);

            CollisionEngine.FHitObject[] HitResults = CollisionEngine.QueryResult;
            for (int i = 0; i < nResultNum; i++)
            {
                CollisionEngine.FHitObject hitobj = HitResults[i];
                CollisionBehaviour target = CollisionEngine.GetColliderOwner<CollisionBehaviour>(hitobj.Index);

                if (target == null || !target.CachedGO.active)
                {
                    continue;
                }

                // The hit point lies hitobj.Distance along the sweep direction, measured from the
                // bullet's position.
                BlockPos[0] = transform.position + direction * hitobj.Distance;

                if (bulletBase.bulletLaser)
                {
                    bulletBase.bulletLaser.SetTarget(BlockPos, 1);
                }

                Active(target.CachedGO, BlockPos[0], target.transform.rotation);
  
                // Only one hit is handled per frame.
                return;
            }

            if (bulletBase.bulletLaser)
            {
                bulletBase.bulletLaser.SetTarget(null, 0);
            }
        }
    }

    protected override bool ProcessHit(int index, CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        GameObject target = hitTarget.gameObject;
        ColliderDesc collider = ColliderArray[index];

        // The hit point is the bullet position plus the collider offset rotated by the bullet,
        // plus the sweep distance.
        Vector3 pos = base.transform.position + (base.transform.rotation * collider.Offset) + distance;

        DisableChild(index);
        Active(target, pos, base.transform.rotation);  

        return true;
    }

    void DisableChild(int index)
    {
        if (MultiParts)
        {
            // 碰撞到当前对象的，设置为不可碰撞          
            ColliderDesc collider = ColliderArray[index];
            collider.Enable = false;
            if (index < Childs.Length && Childs[index] != null && Childs[index] )
            {
                ssUtil.SetVisible(Childs[index].gameObject, false);
            }
        }
    }
    

    /// <summary>
    /// With a target, effects play only if the target has a DamageableBehavior and HitEffect is
    /// set. A continuous hit keeps one effect per target in db.ContinuousHitEffect, moving it and
    /// refreshing HitEffectLifeTime rather than allocating again. It also starts at most one
    /// looping sound per target. A one-shot hit allocates a timed effect. With no target, the miss
    /// effect is parented to FollowPlayerNode.
    /// </summary>
    public void TriggerHitEffect(GameObject other, Vector3 pos, Quaternion rotate)
    {
        if (HitEffectDirectAttach && other)
        {
            pos = other.transform.position;
            rotate = other.transform.rotation;
        }

        if (other)        
        {
            if (HitEffect)
            {
                DamageableBehavior db = other.GetComponent<DamageableBehavior>();
                if (db)
                {
                    // The hit sound is skipped for a target whose IsActivated is false, but the
                    // effect still plays.
                    bool bTargetIsDead = false;
                    if (!db.IsActivated())
                    {
                        bTargetIsDead = true;
                    }


                    if (_Continuous)
                    {
                        if (db.ContinuousHitEffect)
                        {
                            db.ContinuousHitEffect.transform.position = pos;
                            db.ContinuousHitEffect.transform.rotation = rotate;
                            db.HitEffectLifeTime = EffectLifeTime;
                        }
                        else
                        {
                            GameObject hiteffect = HitEffect.Alloc(pos, rotate);
                            ssUtil.SetVisible(hiteffect, true);
                            hiteffect.transform.parent = other.transform;
                            db.ContinuousHitEffect = hiteffect;
                            db.HitEffectLifeTime = EffectLifeTime;

                            if (HitSound != SoundEffectType.NONE && !bTargetIsDead)
                            {
                                if (db.ContinuousHitSound == null)
                                {
                                    db.ContinuousHitSound = ssAudioManager.Instance.playEffect(HitSound, pos, true);
                                }
                            }
                        }
                    }
                    else
                    {
                        GameObject hiteffect = HitEffect.Alloc(pos, rotate, EffectLifeTime);
                        hiteffect.transform.parent = other.transform;  // 被攻击对象销毁时，效果游戏对象也销毁。
                        ssUtil.SetVisible(hiteffect, true);

                        if (HitSound != SoundEffectType.NONE && !bTargetIsDead)
                        {
                            ssAudioManager.Instance.playEffect(HitSound, pos);
                        }
                    }
                }
            }
        }
        else if (MissHitEffect)
        {
            GameObject eff = MissHitEffect.Alloc(pos, rotate, EffectLifeTime);
            eff.transform.parent = ssGameWorld.Instance.FollowPlayerNode;     
            if (HitSound != SoundEffectType.NONE)
            {
                ssAudioManager.Instance.playEffect(HitSound, pos);
            }
        }
    }

    public float GetDamage()
    {
        return _Damage;
    }

    /// <summary>
    /// In UIMode nothing is damaged: a one-shot bullet just recycles, and a continuous one is left
    /// alone. Otherwise the steps run in order: effects, damage, explosive and sick, splash, then
    /// recycle.
    /// </summary>
    public void Active(GameObject other, Vector3 pos, Quaternion rotate)
    {
        if (bulletBase.launcher.UIMode)
        {
            if (!_Continuous)
            {
                bulletBase.DoRecycle();
            }
            return;
        }

        TriggerHitEffect(other, pos, rotate);

        if (other)
        {
            DamageableBehavior target = other.GetComponent<DamageableBehavior>();
            if (target)
            {
                // Continuous damage is per second. For example, Damage 10 over a 0.02 s frame
                // deals 0.2.
                if (_Continuous)
                {
                    target.ApplyDamage(GetDamage() * Time.deltaTime, CachedGO, bulletBase.damageType);
                }
                else
                {
                    target.ApplyDamage(GetDamage(), CachedGO, bulletBase.damageType);
                }
            }

            // Explosive and sick run only while _FirstActive holds. Splash runs on every hit.
            if (_FirstActive)
            {
                if (bulletBase.damageExplosive)
                {
                    bulletBase.damageExplosive.Active(other.gameObject, Owner);
                }

                if (bulletBase.damageSick)
                {
                    bulletBase.damageSick.Active(other.gameObject, Owner);
                }
            }

            if (bulletBase.damageSplash)
            {
                bulletBase.damageSplash.Active(other.gameObject, Owner);
            }
        }

        // A one-shot bullet is recycled after its hit. A continuous one, such as a laser, keeps
        // running.
        if (!_Continuous)
        {
            if (!MultiParts || (MultiParts && !IsAnyColliderActive()))
            {
                bulletBase.DoRecycle();
            }         
        }
   }
}
