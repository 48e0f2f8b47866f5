/*
 * Enemy whose speed is shaped by its distance ahead of the player. While its start animation runs,
 * it moves with the player's velocity. Afterwards, forward speed is MaxSpeed scaled by animSpeed,
 * evaluated from that distance, and the velocity is handed to its weapons. It plays a pass sound
 * the first time it falls behind the player, plays an explosion sound on death, and re-inits the
 * start animation whenever far-away handling re-enables it.
 */
using UnityEngine;

public class dfStarEnemyMecha : dfEnemyMecha
{
    public override DamageType damageType
    {
        get
        {
            return DamageType.MECHA_MISSLE_TRUCK;
        }
    }

    public override EnemyMechaType eMechaType 
    {
        get
        {
            return EnemyMechaType.STAR;
        }
    }

    public AnimationCurve animSpeed = null;
    private float MaxSpeed = 0.0f;
	private bool bPlayedPassSound = false;

	public dfStarAnimation	mStartAnm = new dfStarAnimation();
    public SoundEffectType PassSound = SoundEffectType.NONE;

    public override void InitByCfg(SSRes.FlightModeMecha mechaCfg)
    {
        base.InitByCfg(mechaCfg);

        // Must be read before CalcMoveDelta starts overwriting Velocity.z each frame.
        MaxSpeed = Velocity.z;

		bPlayedPassSound = false;

        GameDataStaticMgr.AddCollisionCarGenerateNum(mechaCfg.dwMechaID);
    }

    protected void InitAnimation()
    {
		mStartAnm.Init(this, CachedTM.localPosition);
    }

    protected override void Update()
    {
        if (FarAwayUpdate())
        {
            return;
        }

        base.Update();

        mStartAnm.Update();

        // Plays at most once per InitByCfg, and not while the mecha is pending kill.
        if (!bPlayedPassSound)
        {
            if (CachedTM.position.z < ssPlayerVehicle.Instance.Position.z)
            {
                bPlayedPassSound = true;

                if (!bPendingKill && PassSound != SoundEffectType.NONE && ssAudioManager.Instance != null)
                {
                    ssAudioManager.Instance.playEffect(PassSound, CachedTM.position, false);
                }
            }
        }
        
    }

    protected override CollisionBehaviour.EColliderGroup MoveSweepGroupMask
    {
        get { return (CollisionBehaviour.EColliderGroup.NormalObstacle | CollisionBehaviour.EColliderGroup.EnemyMecha); }
    }

    protected override bool CalcMoveDelta()
    {
        if (mStartAnm.ENABLE)
        {
            MoveDelta = ssPlayerVehicle.Instance.GetVelocity() * Time.deltaTime;
            return true;
        }
        
        float travelDistance = CachedTM.localPosition.z - ssPlayerVehicle.Instance.Position.z;
		// The curve input is 0 at 300 units ahead, 0.5 at 150, 1 when level with the player, and
		// above 1 once the mecha is behind.
		Velocity.z = MaxSpeed * animSpeed.Evaluate(1.0f - travelDistance / 300.0f);
        MoveDelta = Velocity * Time.deltaTime;
        if (weaponController != null)
        {
            // Weapons receive the same velocity, so shots match the mecha's current speed.
            weaponController.SetOwnerSpeed(Velocity);
        }
        return true;
    }
    protected override void PostDestory()
    {
        base.PostDestory();

        if (ssAudioManager.Instance != null)
        {
            ssAudioManager.Instance.playEffect(SoundEffectType.NPC_explosion, CachedTM.position, false);
        }
    }

    protected override void SetFarAwayEnableState(bool _enable)
    {
        base.SetFarAwayEnableState(_enable);
        if (_enable)
        {
            InitAnimation();
        }
    }
}
