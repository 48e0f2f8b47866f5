/*
 * Drives one falling-rock obstacle. Each frame until the rock is marked crashed, Update checks
 * whether the inherited player transform is within range of the rock collider and calls
 * EnableSplitRock. That method either penalises the vehicle or, if it can defend, awards dodge
 * score. For a non-NPC with collision enabled and not in ghost mode, it swaps the intact rock for
 * the split one and disables the collider. OnEnable restores effects, flag and collider so the
 * rock can be reused.
 */
using UnityEngine;

public class RockFallingEffect : CommonMethodInterface
{
    public GameObject[] collideEffects;
    public GameObject triggerEffect;
    public GameObject splitRock;
    public GameObject originalRock;
    public BoxCollider rockCollider;
    public Animation fallingAnimation;
    /// <summary>
    /// Compared against sqrMagnitude, so the default of 36 means a radius of 6 units.
    /// </summary>
    public float sqareDistance = 36.0f;
    public float decCoef = 0.2f;
    int colEffectIndex = 0;
    /// <summary>
    /// The crash flag is kept in a BoolCrypto and read and written only through BCrashed.
    /// </summary>
    private  BoolCrypto bCrashed = new BoolCrypto(false);
    public bool BCrashed
    {
        get { return bCrashed.Value; }
        set { bCrashed.Value = value; }

    }

    void Start()
    {
        DisableEffects();
    }

    void OnEnable()
    {
        DisableEffects();
        BCrashed = false;
        rockCollider.enabled = true;
    }

    public void PlayNextEffect()
    {
        // Cycles through the collide effects in order, wrapping back to the first one.
        if (colEffectIndex >= collideEffects.Length)
            colEffectIndex = 0;

        collideEffects[colEffectIndex].SetActiveRecursively(true);
        ++colEffectIndex;
        PlayCamAnim();
    }

    void Update()
    {
        // Proximity checks stop once BCrashed is set, either by scoring or by splitting the rock.
        if (!BCrashed)
        {
            //check player is near the rock
            if ((rockCollider.transform.position - playerTrans.position).sqrMagnitude < sqareDistance)
            {
                EnableSplitRock(player);
            }
        }
    }

    public void PlayTriggerEffect()
    {
        if (triggerEffect != null)
        {
            triggerEffect.SetActiveRecursively(true);
        }

    }

    void DisableEffects()
    {
        if (collideEffects.Length > 0)
        {
            for (int i = 0; i < collideEffects.Length; ++i)
                collideEffects[i].SetActiveRecursively(false);
        }

        if (triggerEffect != null)
            triggerEffect.SetActiveRecursively(false);

        if (splitRock != null)
            splitRock.SetActiveRecursively(false);
    }

    public void AddRockScore()
    {
        // Marking the rock crashed first stops Update from triggering it again. The score is based
        // on the vehicle's forward velocity.
        BCrashed = true;
        GameDataStaticMgr.AddRockInformation(0, 0, 0, 0, 1);
        ssRockFallMode.Instance.DodgeRockCount++;
        ssScoreMgr.Instance.AddScore(Protocol.ScoreType.EST_ROCK_DODGE, ssPlayerVehicle.Instance.Velocity.z, playerTrans.position, 0, 1, false, true);
        ssAudioManager.Instance.playEffect(SoundEffectType.ESET_MINIBOOST, ssUtil.ZeroVect, false);
    }

    public void EnableSplitRock(ssVehicle _player)
    {
        // Returns early if the rock has already been crashed.
        if (BCrashed)
            return;
        if (!_player.CanDefendNegativeAttack())
        {
            if (!_player.IsNPC())
            {
                GameDataStaticMgr.AddRockInformation(0, 0, 0, 1, 0);
                ssRockFallMode.Instance.ColliderRockCount++;                
                _player.PlayAnimation("PlayerCar_CollsionShake",1.0f, 1.0f);
                // Forward speed is multiplied by decCoef plus Mass / 10000, capped at 0.9, so a
                // hit always removes at least 10 percent of the speed.
                _player.Velocity.z *= Mathf.Min(decCoef + _player.Mass / 10000, 0.9f);
            }
			else
			{
				ssRockFallMode.Instance.npcColliderRockCount++;
				(_player as ssNPCVehicle).DestroyNPCCar(2,false,false, DestroyType.EDT_MISSILE, false);
			}
        }
        else
        {
            AddRockScore();
        }

        // Rock splitting and camera shakes only happen for a non-NPC vehicle.
        if (!_player.IsNPC())
        {
            if (_player.EnableCollision && !_player.GhostMode)
            {
                // An active anti-collision buffer is consumed by the hit, while the turbo buffer's
                // effects stop only when no protection applies.
                if (_player.BeProtectedState && !_player.GhostMode)
                {
                    ssBufferMgr.Instance.DeActiveBuffer(EBufferType.EBT_ANTICOLLISION);
                }

                if (!_player.No2Mode && !_player.BeProtectedState && !_player.bHasShield)
                {
                    BufferItem item = BufferMgr.GetBufferItem(EBufferType.EBT_TURBO);
                    if (item != null && item.Active)
                    {
                        item.StopEffects();
                    }
                }

                ssAudioManager.PlayRockFallEffect(RockModeSoundEffect.RockBreak);
                rockCollider.enabled = false;
                BCrashed = true;

                if (originalRock != null)
                    originalRock.SetActiveRecursively(false);

                if (fallingAnimation != null)
                    fallingAnimation.Stop();

                if (splitRock != null)
                    splitRock.SetActiveRecursively(true);
            }

            GameWorld.PlayCameraAnim("HeliCrash_Shake", 1.0f);
            PlayCamAnim();
        }
    }

    void PlayCamAnim()
    {
        GameWorld.PlayCameraAnim("RockShake_01", 1f);
    }
}
