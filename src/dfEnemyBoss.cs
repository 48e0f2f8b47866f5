using System;
using UnityEngine;

/// <summary>
/// A boss, set up from its FlightModeBoss row. In battle it keeps HoldDistance ahead of the player
/// and attacks with one weapon after the other: the weapon's warning first, then AttackTime seconds
/// of fire (or its attack animation, which decides when it may fire), then AttackInterval seconds
/// of rest. StartRunAway sends it off ahead; once that time is up it leaves. The boss of the start
/// animation (EBT_StartGame) only shows itself and cannot be hit.
/// </summary>
public class dfEnemyBoss : dfEnemyMecha
{
    public enum BossType
    {
        EBT_StartGame = 0,
        EBT_Battle,
    }

    /// <summary>
    /// Level time in milliseconds of the last boss attack, for the attack interval statistics.
    /// </summary>
    public static int bossAttackLastTime = 0;

    public Camera SpawnSpeCamera = null;
    public Transform targetSpot = null;
    public GameObject HitEffect = null;
    public float HoldDistance = 40.0f;
    public float FollowFactor = 2.0f;
    public float RunAwaySpeed = 60.0f;
    public float AttackTime = 3.0f;
    public float AttackInterval = 2.0f;

    [NonSerialized]
    public bool BePlayAttackAnm = false;

    private BossType mBossType = BossType.EBT_Battle;
    private float mRunAwayTime = -1.0f;
    private int mAttackWeapon = -1;
    private int mLastWeapon = -1;
    private float mAttackTimer = 0.0f;

    public override EnemyMechaType eMechaType
    {
        get { return EnemyMechaType.Boss; }
    }

    public override DamageType damageType
    {
        get { return DamageType.MECHA_BOSS; }
    }

    public bool IsRunningAway
    {
        get { return mRunAwayTime >= 0.0f; }
    }

    /// <summary>
    /// Without a weapon list the boss takes the weapons of its row at level 1.
    /// </summary>
    public void InitByCfg(SSRes.FlightModeBoss bossCfg, FMWeaponInfo[] weaponList)
    {
        bPendingKill = false;
        ResetEnemyState();
        if (bossCfg == null)
        {
            return;
        }

        MaxHP = bossCfg.dwHP;
        HP = MaxHP;
        // The boss's score depends on how fast it is beaten; its boss event gives it.
        SCORE = 0;

        if (weaponList == null && bossCfg.Weapon != null)
        {
            weaponList = new FMWeaponInfo[bossCfg.Weapon.Length];
            for (int i = 0; i < weaponList.Length; ++i)
            {
                weaponList[i] = new FMWeaponInfo((uint)bossCfg.Weapon[i], 1);
            }
        }
        if (weaponList != null && weaponList.Length > 0)
        {
            EnsureWeaponSlots(weaponList.Length);
            InitByWeaponList(weaponList);
            for (int i = 0; i < Weapons.Length; ++i)
            {
                weaponController.ShowWeapon(i);
            }
        }
        InitBossState(BossType.EBT_Battle);
    }

    public void InitBossState(BossType type)
    {
        mBossType = type;
        mRunAwayTime = -1.0f;
        mAttackWeapon = -1;
        mLastWeapon = -1;
        mAttackTimer = AttackInterval;
        BePlayAttackAnm = false;
        bool bBattle = (type != BossType.EBT_StartGame);
        SetAllColliderEnableState(bBattle, true);
        for (int i = 0; i < Weapons.Length; ++i)
        {
            SetWeaponEnable(i, false);
        }
    }

    /// <summary>
    /// The boss stops fighting and flies off ahead; after runTime seconds it is gone.
    /// </summary>
    public void StartRunAway(float runTime)
    {
        mRunAwayTime = Mathf.Max(runTime, 0.0f);
        StopAttack();
        SetAllColliderEnableState(false, true);
    }

    public void InvokeAllHitEffect(float time)
    {
        if (HitEffect != null)
        {
            HitEffect.SetActiveRecursively(true);
            CancelInvoke("HideAllHitEffect");
            Invoke("HideAllHitEffect", time);
        }
    }

    void HideAllHitEffect()
    {
        if (HitEffect != null)
        {
            HitEffect.SetActiveRecursively(false);
        }
    }

    protected override void UpdateShootState()
    {
        if (mBossType == BossType.EBT_StartGame || IsRunningAway || Weapons.Length == 0)
        {
            return;
        }

        if (mAttackWeapon < 0)
        {
            mAttackTimer -= Time.deltaTime;
            if (mAttackTimer > 0.0f)
            {
                return;
            }
            // The weapons take turns; empty slots are passed over.
            mLastWeapon = (mLastWeapon + 1) % Weapons.Length;
            if (Weapons[mLastWeapon].weaponID == 0)
            {
                return;
            }
            StartAttack(mLastWeapon);
            return;
        }

        WeaponInfo info = Weapons[mAttackWeapon];
        if (info.warningAnm != null && info.warningAnm.Update())
        {
            return;
        }

        bool bLaunch;
        bool bDone;
        if (HasAttackAnim(info))
        {
            info.weaponAnm.Update();
            bLaunch = info.weaponAnm.CanWeaponLaunch();
            bDone = !BePlayAttackAnm;
        }
        else
        {
            mAttackTimer -= Time.deltaTime;
            bLaunch = true;
            bDone = mAttackTimer <= 0.0f;
        }
        SetWeaponEnable(mAttackWeapon, bLaunch && !bDone);
        if (bDone)
        {
            StopAttack();
        }
    }

    void StartAttack(int idx)
    {
        mAttackWeapon = idx;
        mAttackTimer = AttackTime;
        WeaponInfo info = Weapons[idx];
        if (info.warningAnm != null)
        {
            info.warningAnm.Play(GetWeaponWarningPos(idx));
        }
        if (HasAttackAnim(info))
        {
            info.weaponAnm.Prepare(false);
            BePlayAttackAnm = true;
        }

        int now = (int)GameDataStaticMgr.SinceLevelStartMilliSeconds;
        if (bossAttackLastTime != 0)
        {
            GameDataStaticMgr.iBossAttackDeltaMax = Mathf.Max(GameDataStaticMgr.iBossAttackDeltaMax, now - bossAttackLastTime);
        }
        bossAttackLastTime = now;
        GameDataStaticMgr.iBossAttackCount++;
    }

    void StopAttack()
    {
        if (mAttackWeapon >= 0)
        {
            SetWeaponEnable(mAttackWeapon, false);
            if (Weapons[mAttackWeapon].warningAnm != null)
            {
                Weapons[mAttackWeapon].warningAnm.Stop();
            }
        }
        mAttackWeapon = -1;
        mAttackTimer = AttackInterval;
        BePlayAttackAnm = false;
    }

    static bool HasAttackAnim(WeaponInfo info)
    {
        return info.weaponAnm != null && info.weaponAnm.mAnmNode != null && info.weaponAnm.anmInfos != null && info.weaponAnm.anmInfos.Length > 0;
    }

    protected override bool CalcMoveDelta()
    {
        float dt = Time.deltaTime;
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        Vector3 playerVelocity = (player != null) ? player.GetVelocity() : Vector3.zero;
        if (IsRunningAway)
        {
            Velocity.z = Mathf.Max(playerVelocity.z, 0.0f) + RunAwaySpeed;
            mRunAwayTime -= dt;
            if (mRunAwayTime < 0.0f)
            {
                mRunAwayTime = 0.0f;
                if (!bPendingKill)
                {
                    // Gone: the event sees the boss leave alive.
                    bPendingKill = true;
                    LeaveEvent();
                    Recycle();
                }
            }
        }
        else if (player != null)
        {
            // Closes the gap to HoldDistance ahead of the player, matching the player's speed.
            float targetZ = player.CachedTM.position.z + HoldDistance;
            Velocity.z = playerVelocity.z + (targetZ - CachedTM.position.z) * FollowFactor;
        }
        MoveDelta = Velocity * dt;
        if (weaponController != null)
        {
            weaponController.SetOwnerSpeed(Velocity);
        }
        return true;
    }

    public override float ApplyDamage(float damage, GameObject killer, DamageType bType)
    {
        float applied = base.ApplyDamage(damage, killer, bType);
        if (applied > 0.0f && GameDataStaticMgr.Instance != null)
        {
            GameDataStaticMgr.Instance.stBossBaseStatistics.dwTotalBossInjury += (uint)applied;
            BulletBase bullet = (killer != null) ? killer.GetComponent<BulletBase>() : null;
            if (bullet != null && bullet.launcher != null)
            {
                GameDataStaticMgr.FillPlayerDamageData(bullet.launcher.dwWeaponID, 1, (uint)applied);
            }
        }
        return applied;
    }

    /// <summary>
    /// No score or drop here: the boss event rates the battle and drops the award.
    /// </summary>
    protected override void OnKilled()
    {
        StopAttack();
    }
}
