using UnityEngine;

/// <summary>
/// A collision behaviour that can be hit and damaged: vehicles and mechas. Continuous weapons
/// (lasers, flames) keep one hit effect and one looping hit sound on the target; they stay alive
/// while the weapon keeps refreshing HitEffectLifeTime and are cleared once it runs out.
/// </summary>
public abstract class DamageableBehavior : CollisionBehaviour
{
    [System.NonSerialized]
    public GameObject ContinuousHitEffect = null;
    [System.NonSerialized]
    public AudioSource ContinuousHitSound = null;
    [System.NonSerialized]
    public float HitEffectLifeTime = 0.0f;

    // false once PostDestory ran; a pooled object is alive again when it is enabled
    private bool mActivated = true;

    /// <summary>
    /// Sound played when a single hit lands; NONE plays nothing.
    /// </summary>
    protected virtual SoundEffectType hitSound
    {
        get { return SoundEffectType.NONE; }
    }

    /// <summary>
    /// Active and not destroyed.
    /// </summary>
    public bool IsActivated()
    {
        return mActivated && CachedGO.active;
    }

    /// <summary>
    /// Takes a hit and returns the damage it caused. The base plays the hit sound (not for a
    /// continuous hit, which has its own looping sound) and takes the whole damage; a destroyed
    /// target takes nothing.
    /// </summary>
    public virtual float ApplyDamage(float _damage, GameObject _killer, DamageType _bType)
    {
        if (!IsActivated())
        {
            return 0.0f;
        }

        if (hitSound != SoundEffectType.NONE && ContinuousHitSound == null && ssAudioManager.Instance != null)
        {
            ssAudioManager.Instance.playEffect(hitSound, CachedTM.position);
        }
        return _damage;
    }

    /// <summary>
    /// Called once when the target is destroyed.
    /// </summary>
    protected virtual void PostDestory()
    {
        mActivated = false;
        ClearContinuousHit();
    }

    protected override void OnEnable()
    {
        mActivated = true;
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        ClearContinuousHit();
        base.OnDisable();
    }

    protected override void Update()
    {
        base.Update();

        if (ContinuousHitEffect != null || ContinuousHitSound != null)
        {
            HitEffectLifeTime -= Time.deltaTime;
            if (HitEffectLifeTime <= 0.0f)
            {
                ClearContinuousHit();
            }
        }
    }

    void ClearContinuousHit()
    {
        if (ContinuousHitEffect != null)
        {
            ssObjectPool pool = ContinuousHitEffect.GetComponent<ssObjectPool>();
            if (pool != null)
            {
                pool.Recycle(-1.0f, true);
            }
            else
            {
                Destroy(ContinuousHitEffect);
            }
        }
        if (ContinuousHitSound != null)
        {
            ContinuousHitSound.Stop();
        }
        ContinuousHitEffect = null;
        ContinuousHitSound = null;
        HitEffectLifeTime = 0.0f;
    }
}
