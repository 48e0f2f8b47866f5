/*
 * Abstract base for every mecha: hit points, defense, score and collision damage, plus a set of
 * weapons driven through a WeaponController. Awake creates the controller and fills HP.
 * InitByWeaponList or InitWeapon then registers each Weapons entry and turns shooting on. Every
 * frame, Update fires the enabled weapons, asks the subclass for a move, sweeps that move against
 * colliders, and applies it. UpdateHP subtracts damage after defense and calls PostDestory once HP
 * reaches zero. PoolReset restores the stats when the object is reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class dfMecha : DamageableBehavior
{
    public float MaxHP = 100.0f;

    [NonSerialized]
    public float SpeedCoef = 1.0f;

    /// <summary>
    /// Stats are held in crypto wrappers and read only through the HP, DEFEND, SCORE and
    /// COLLISIONDAMAGE properties.
    /// </summary>
    private FloatCrypto _HP = new FloatCrypto(100.0f);
    private FloatCrypto _Defend = new FloatCrypto(0.0f);
    private IntCrypto _Score = new IntCrypto(0);
    private IntCrypto _CollisionDamage = new IntCrypto(0);

    protected WeaponController weaponController;
    /// <summary>
    /// This frame's world-space step: set by CalcMoveDelta, passed by ref to the sweep, then
    /// applied.
    /// </summary>
    protected Vector3 MoveDelta;
    /// <summary>
    /// Set by PostDestory and cleared by InitByCfg, not by PoolReset.
    /// </summary>
    public bool bPendingKill = false;
    
    public SoundEffectType spawnSound = SoundEffectType.NONE;
    public SoundEffectType deadSound = SoundEffectType.NONE;

    [System.Serializable]
    public class WeaponInfo
    {
        public Transform weaponSocket = null;
        public Transform weaponShowSocket = null;
        public Transform[] weaponExtraParts = null;
        public Transform[] weaponExtraBulletOuter = null;
        [NonSerialized]
        public uint     weaponID = 0;
        public bool      fixedShoot = false;
        public float    fixedTime = 0.0f;
        [NonSerialized]
        public bool      bEnable = false;
        public dfWarningAnimation   warningAnm = null;
        [NonSerialized]
        public uint level = 1;

		public dfAttackAnim			weaponAnm = null;
    };
    public WeaponInfo[] Weapons;

    //fixed time point shoot
    protected class FixedShootAnim
    {
        public enum shootType
        {
            SHOOT_IDLE = 0,
            SHOOT_SHOOTING,
            SHOOT_OVER,
        };
        public bool         bEnable = false;
        public float        animTime = 0.0f;
        public shootType    curShootType = shootType.SHOOT_IDLE;
    };
    protected class UnFixedShoot
    {
        public bool         bEnable = false;
    };

    protected bool          bShoot = false;

    /// <summary>
    /// Keyed by weapon index; InitWeapon puts each index in one of these two maps according to
    /// fixedShoot, and replaces existing entries.
    /// </summary>
    protected Dictionary<int, FixedShootAnim> mFixedShootAnm = new Dictionary<int,FixedShootAnim>();
    protected Dictionary<int, UnFixedShoot> mUnFixedShootAnm = new Dictionary<int,UnFixedShoot>();

    protected enum EWeaponType
    {
        WEAPON_MAIN = 0,
        WEAPON_SECOND0,
        WEAPON_SECOND1,
        WEAPON_SECOND2,
        WEAPON_SECOND3,
        WEAPON_SECOND4,
        WEAPON_SECOND5,
        WEAPON_COUNT,
    }

    

    public void 	SetPosition(Vector3 pos)
    {
        CachedTM.position = pos;

    }

    public virtual void InitByCfg(SSRes.FlightModeMecha mechaCfg)
    {
        bPendingKill = false;
    }

    public virtual void InitByWeaponList(FMWeaponInfo[] weaponList)
    {
        // Copies ids and levels for the first weaponList.Length entries, so Weapons must be at
        // least that long.
        for (int i = 0; i < weaponList.Length; ++i)
        {
            Weapons[i].weaponID = weaponList[i].dwWeaponID;
            Weapons[i].level = weaponList[i].dwLevel;
        }
        InitWeapon(true);
    }
    public virtual void InitWeapon(bool addWeapon = true)
    {
        for (int i = 0; i < Weapons.Length; ++i)
        {
            WeaponInfo weaponInfo = Weapons[i];
            if (weaponInfo.fixedShoot)
            {
                mFixedShootAnm[i] = new FixedShootAnim();
            }
            else
            {
                mUnFixedShootAnm[i] = new UnFixedShoot();
            }

			if (weaponInfo.weaponAnm != null)
			{
				weaponInfo.weaponAnm.Init(this);
			}

            // With addWeapon false, the controller's existing weapon at this index is kept, but
            // extra parts are still applied.
            if (addWeapon)
            {
                weaponController.AddWeapon(i,
                                            weaponInfo.weaponID,
                                            weaponInfo.level, 
                                            weaponInfo.weaponSocket,
                                            weaponInfo.weaponShowSocket
                                            );
            }
            OverRideWeapon(i, weaponInfo.weaponExtraParts, weaponInfo.weaponExtraBulletOuter);
        }
        bShoot = true;
    }

    protected void OverRideWeapon(int index, Transform[] ExtraParts, Transform[] ExtraBulletOuter)
    {
        LauncherBase launchBase = weaponController.GetWeapon(index);
        // Indices without a weapon in the controller are skipped.
        if (launchBase)
        {
            launchBase.AddExtraParts(ExtraParts);
            launchBase.AddExtraBulletOuter(ExtraBulletOuter);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // The controller exists only from Awake on, so weapon setup must come after it.
        weaponController = new WeaponController(gameObject);
        HP = MaxHP;
    }

    protected virtual void CeaseFireWeapon()
    {
        if (weaponController == null)
        {
            return;
        }

        if (!IsActivated())
        {
            return;
        }

        if (bShoot)
		{
			for (int i = 0; i < Weapons.Length; ++i)
			{
				if (Weapons[i].bEnable == true)
				{
					OnCeaseFireWeapon(i);
				}
			}
		}
    }

    protected virtual void OnCeaseFireWeapon(int idx)
    {
        if (bShoot)
        {
            weaponController.CeaseFireWeapon(idx);
        }
    }

    protected virtual void LaunchWeapon()
    {
        if (weaponController == null)
        {
            return;
        }

        if (!IsActivated())
        {
            return;
        }

        if (bShoot)
		{
			for (int i = 0; i < Weapons.Length; ++i)
			{
				if (Weapons[i].bEnable == true)
				{
					OnWeaponLaunch(i);
				}
			}
		}
    }

    protected virtual void OnWeaponLaunch(int idx)
    {
        if (bShoot)
        {
            weaponController.LaunchWeapon(idx);
        }
    }

    protected override void Update()
    {
        base.Update();
        // Weapons fire before movement on every frame, even a frame with no move.
        LaunchWeapon();

        // The base version returns false, so a mecha without an override never moves.
        bool bNeedMove = CalcMoveDelta();
        if (bNeedMove)
        {
            ProcessMove();
            CachedTM.Translate(MoveDelta, Space.World);
            // Colliders are resynced after the translate so the next sweep starts from the new
            // position.
            SyncAllColliders();
        }
    }

    protected virtual bool CalcMoveDelta()
    { 
        MoveDelta = Vector3.zero;
        return false;
    }

    protected virtual void OnDestory()
    {

    }
	
    protected override void PostDestory()
    {
        base.PostDestory();
        bPendingKill = true;

        if (deadSound != SoundEffectType.NONE)
        {
            ssAudioManager.Instance.playEffect(deadSound, CachedTM.position, false);
        }
    }

    protected virtual CollisionBehaviour.EColliderGroup MoveSweepGroupMask
    {
        get { return CollisionBehaviour.EColliderGroup.Bullet; }
    }

    protected virtual void ProcessMove()
    {
        // sweep check for obstacles
        
        SweepCollider(0, ref MoveDelta, MoveSweepGroupMask);
    }

    public virtual float UpdateHP(float damage)
    {
		float	applyDamage = 0.0f;

        // A mecha already at zero takes no damage, so PostDestory runs only once until HP is
        // restored.
        if (HP <= 0.0f)
        {
            return applyDamage;
        }
        // Damage 30 with DEFEND 10 gives 20. At HP 15, the return value is 15, HP drops to -5, is
        // clamped to 0, and PostDestory fires. OnHpChanged runs even when defense absorbs
        // everything.
        float DelPer = Mathf.Max(0.0f, damage - DEFEND);
        applyDamage = (HP < DelPer) ? HP : DelPer;

        HP -= DelPer;

        OnHpChanged();

        if (HP <= 0.0f)
        {
            HP = 0.0f;
            PostDestory();
        }

		return applyDamage;
    }

    public virtual void OnHpChanged()
    {
    }

    // called after instantiate
    public override void PoolReset()
    {
        // Leaves COLLISIONDAMAGE and bPendingKill as they were.
        HP = MaxHP;
        DEFEND = 0.0f;
        SpeedCoef = 1.0f;
        SCORE = 0;
    }

    public Vector3 GetWeaponWarningPos(int idx)
    {
        return weaponController.GetWarningPos(idx);
    }

    public float HP
    {
        get { return _HP.Value; }
        set { _HP.Value = value; }
    }

    public float DEFEND
    {
        get { return _Defend.Value; }
        set { _Defend.Value = value; }
    }

    public int SCORE
    {
        get { return _Score.Value; }
        set { _Score.Value = value; }
    }

	public int COLLISIONDAMAGE
    {
        get { return _CollisionDamage.Value; }
        set { _CollisionDamage.Value = value; }
    }

    /// <summary>
    /// Write-only; false stops both LaunchWeapon and CeaseFireWeapon, as well as the per-index
    /// launch and cease.
    /// </summary>
    public bool SHOOTENABLE
    {
        set { bShoot = value; }
    }

	public Animation mDeathAnm = null;
};
