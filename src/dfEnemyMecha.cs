using System;
using UnityEngine;

/// <summary>
/// An enemy craft of the flight mode, set up from its FlightModeMecha row (HP, collision damage,
/// score, speed, acceleration, weapon, shooting rhythm and drop). It drives ahead at its own speed,
/// so the faster player runs up to it, fires in bursts while it is ahead of the player, and leaves
/// without score once it falls RecycleDistance behind. Shot down it scores and drops its items;
/// crashing into a vehicle damages the vehicle and wrecks the mecha.
/// </summary>
public class dfEnemyMecha : dfMecha
{
    public enum EnemyMechaType
    {
        NORMAL = 0,
        STAR,
        Boss,
    }

    public float FarAwayDistance = 300.0f;
    public float RecycleDistance = 30.0f;
    public float DeadRecycleTime = 1.0f;

    protected Vector3 Velocity = Vector3.zero;
    protected float Acceleration = 0.0f;

    /// <summary>
    /// The map event that spawned this mecha; it is told once when the mecha dies or leaves.
    /// </summary>
    [NonSerialized]
    public dfBaseEvent OwnerEvent = null;

    protected SSRes.FlightModeMecha mMechaCfg = null;
    private int mFarAwayState = -1;
    private bool bDestroyByOther = false;
    private float mShootTimer = 0.0f;

    public virtual EnemyMechaType eMechaType
    {
        get { return EnemyMechaType.NORMAL; }
    }

    public virtual DamageType damageType
    {
        get { return DamageType.MECHA_ENEMY; }
    }

    public uint MechaID
    {
        get { return (mMechaCfg != null) ? mMechaCfg.dwMechaID : 0; }
    }

    public override void InitByCfg(SSRes.FlightModeMecha mechaCfg)
    {
        base.InitByCfg(mechaCfg);
        ResetEnemyState();
        mMechaCfg = mechaCfg;
        if (mechaCfg == null)
        {
            return;
        }

        MaxHP = mechaCfg.dwHP;
        HP = MaxHP;
        COLLISIONDAMAGE = (int)mechaCfg.dwHitDamage;
        SCORE = GetMechaScore(mechaCfg);
        Velocity = new Vector3(0.0f, 0.0f, mechaCfg.iSpeed);
        Acceleration = mechaCfg.iAcceleration;
        // The first burst comes after a random delay of up to iMaxDelayTime seconds.
        mShootTimer = -UnityEngine.Random.Range(0.0f, (float)Mathf.Max(0, mechaCfg.iMaxDelayTime));

        if (mechaCfg.iWeapon > 0)
        {
            EnsureWeaponSlots(1);
            Weapons[0].weaponID = (uint)mechaCfg.iWeapon;
            Weapons[0].level = 1;
            InitWeapon(true);
            for (int i = 0; i < Weapons.Length; ++i)
            {
                weaponController.ShowWeapon(i);
            }
        }
    }

    /// <summary>
    /// Back to a live, silent, collidable mecha, as every spawn starts.
    /// </summary>
    protected void ResetEnemyState()
    {
        mMechaCfg = null;
        OwnerEvent = null;
        bDestroyByOther = false;
        mFarAwayState = -1;
        Velocity = Vector3.zero;
        Acceleration = 0.0f;
        SHOOTENABLE = false;
        if (Weapons == null)
        {
            Weapons = new WeaponInfo[0];
        }
        for (int i = 0; i < Weapons.Length; ++i)
        {
            SetWeaponEnable(i, false);
        }
        SetAllColliderEnableState(true, true);
    }

    /// <summary>
    /// A mecha with fewer weapon sockets than its weapons fires the others from its own position.
    /// </summary>
    protected void EnsureWeaponSlots(int count)
    {
        if (Weapons.Length >= count)
        {
            return;
        }
        WeaponInfo[] weapons = new WeaponInfo[count];
        for (int i = 0; i < count; ++i)
        {
            if (i < Weapons.Length)
            {
                weapons[i] = Weapons[i];
            }
            else
            {
                weapons[i] = new WeaponInfo();
                weapons[i].weaponSocket = CachedTM;
            }
        }
        Weapons = weapons;
    }

    static int GetMechaScore(SSRes.FlightModeMecha mechaCfg)
    {
        // The per-mecha score may have been replaced by the server's; mecha ids are 1-based rows.
        IntCrypto[] scores = ssPlayerProfile.Instance.m_FlightModeMechaScoreCfg;
        int index = (int)mechaCfg.dwMechaID - 1;
        if (scores != null && index >= 0 && index < scores.Length && scores[index] != null)
        {
            return scores[index].Value;
        }
        return mechaCfg.iScore;
    }

    protected override void Update()
    {
        if (!bPendingKill)
        {
            UpdateShootState();
        }

        base.Update();

        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (!bPendingKill && player != null && CachedTM.position.z < player.CachedTM.position.z - RecycleDistance)
        {
            // Passed by the player: it leaves without score or drop.
            bPendingKill = true;
            LeaveEvent();
            Recycle();
        }
    }

    /// <summary>
    /// Bursts of iShootTime seconds every iShootStateTime seconds, only while ahead of the player.
    /// </summary>
    protected virtual void UpdateShootState()
    {
        if (mMechaCfg == null)
        {
            return;
        }
        mShootTimer += Time.deltaTime;
        float shootTime = mMechaCfg.iShootTime;
        float cycle = Mathf.Max((float)mMechaCfg.iShootStateTime, shootTime);
        bool bAhead = ssPlayerVehicle.Instance != null && CachedTM.position.z > ssPlayerVehicle.Instance.CachedTM.position.z;
        bool bShootNow = bAhead && mFarAwayState != 1 && shootTime > 0.0f && mShootTimer >= 0.0f && (mShootTimer % cycle) < shootTime;
        for (int i = 0; i < Weapons.Length; ++i)
        {
            SetWeaponEnable(i, bShootNow);
        }
    }

    protected void SetWeaponEnable(int idx, bool enable)
    {
        if (Weapons == null || idx < 0 || idx >= Weapons.Length || Weapons[idx].bEnable == enable)
        {
            return;
        }
        Weapons[idx].bEnable = enable;
        if (!enable && weaponController != null)
        {
            weaponController.CeaseFireWeapon(idx);
        }
    }

    protected override bool CalcMoveDelta()
    {
        Velocity.z += Acceleration * Time.deltaTime;
        MoveDelta = Velocity * Time.deltaTime;
        if (weaponController != null)
        {
            weaponController.SetOwnerSpeed(Velocity);
        }
        return true;
    }

    /// <summary>
    /// Returns true while the mecha is more than FarAwayDistance ahead of the player; on each change
    /// it switches itself off or on through SetFarAwayEnableState.
    /// </summary>
    protected bool FarAwayUpdate()
    {
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        bool bFar = player != null && CachedTM.position.z - player.CachedTM.position.z > FarAwayDistance;
        int state = bFar ? 1 : 0;
        if (state != mFarAwayState)
        {
            mFarAwayState = state;
            SetFarAwayEnableState(!bFar);
        }
        return bFar;
    }

    protected virtual void SetFarAwayEnableState(bool _enable)
    {
        SetAllColliderEnableState(_enable, true);
        if (!_enable)
        {
            for (int i = 0; i < Weapons.Length; ++i)
            {
                SetWeaponEnable(i, false);
            }
        }
    }

    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        // Moving into a bullet sets it off on this mecha.
        DamageBase bullet = hitTarget as DamageBase;
        if (bullet != null)
        {
            bullet.Active(CachedGO, bullet.CachedTM.position, bullet.CachedTM.rotation);
            return true;
        }

        ssVehicle vehicle = hitTarget as ssVehicle;
        if (vehicle != null)
        {
            ProcessHitImpl(vehicle, ref distance, (EFace)(-(int)face));
            return true;
        }

        // Anything else blocks: the move stops where it was hit.
        MoveDelta = distance;
        return false;
    }

    /// <summary>
    /// A crash with a vehicle: the vehicle takes COLLISIONDAMAGE from this mecha, and the mecha is
    /// wrecked without score (a boss stands it).
    /// </summary>
    public void ProcessHitImpl(CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        if (bPendingKill)
        {
            return;
        }
        DamageableBehavior target = hitTarget as DamageableBehavior;
        if (target != null && COLLISIONDAMAGE > 0)
        {
            target.ApplyDamage(COLLISIONDAMAGE, CachedGO, damageType);
        }
        GameDataStaticMgr.FillCollisionCarDamage(MechaID, (uint)Mathf.Max(0, COLLISIONDAMAGE));
        if (eMechaType != EnemyMechaType.Boss)
        {
            DestroyByOther();
        }
    }

    public override float ApplyDamage(float damage, GameObject killer, DamageType bType)
    {
        if (bPendingKill || !IsActivated())
        {
            return 0.0f;
        }
        // The base plays the hit sound; the damage goes to HP.
        base.ApplyDamage(damage, killer, bType);
        return UpdateHP(damage);
    }

    /// <summary>
    /// Destroyed by something other than a kill (a crash, a bomb): no score and no drop.
    /// </summary>
    public void DestroyByOther()
    {
        if (bPendingKill || HP <= 0.0f)
        {
            return;
        }
        bDestroyByOther = true;
        HP = 0.0f;
        PostDestory();
    }

    protected override void PostDestory()
    {
        base.PostDestory();

        for (int i = 0; i < Weapons.Length; ++i)
        {
            SetWeaponEnable(i, false);
        }
        SetAllColliderEnableState(false, true);
        if (!bDestroyByOther)
        {
            OnKilled();
        }
        LeaveEvent();

        if (mDeathAnm != null)
        {
            mDeathAnm.Play();
        }
        Recycle(DeadRecycleTime);
    }

    /// <summary>
    /// Shot down: the mecha's score, and its drop at its place.
    /// </summary>
    protected virtual void OnKilled()
    {
        if (SCORE > 0 && ssScoreMgr.Instance != null)
        {
            ssScoreMgr.Instance.AddScore(SCORE, Protocol.ScoreType.EST_DESTROY_BOSS_MINION, CachedTM.position);
        }
        if (mMechaCfg != null && ssGameWorld.Instance != null && ssGameWorld.Instance.dfItemManager != null)
        {
            ssGameWorld.Instance.dfItemManager.SpawnDropItems(mMechaCfg.dwDropItemID, mMechaCfg.dwDropItemNumber, mMechaCfg.dwDropItemProbability, CachedTM.position, false);
        }
    }

    protected void LeaveEvent()
    {
        if (OwnerEvent != null)
        {
            dfBaseEvent ownerEvent = OwnerEvent;
            OwnerEvent = null;
            ownerEvent.MechaRecycle(this);
        }
    }
}
