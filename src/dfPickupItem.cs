/*
 * Base class for items on the track. Each frame it sweeps a move delta supplied by a subclass
 * (none in this base) against a collider group, applies it, and recycles the item once it is more
 * than 50 units behind the player on z. When the player vehicle hits it, PickedupByPlayer applies
 * the item's data through PickedUpDataDeal, plays the sound, the effect and a random pick-up
 * animation, and passes the animation length to Recycle. PoolReset undoes the animation and
 * collider changes and removes the item from the event manager's award list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class dfPickupItem : CollisionBehaviour
{
    public ssObjectPool PickUpEffect = null;
    public float fPickUpEffectTime;  //道具的特效存在时间
    public bool PickUpEffOnPlayerVehicle = false;
    public SoundEffectType DropSound = SoundEffectType.NONE;
    public SoundEffectType PickedSound = SoundEffectType.NONE;       //拾取所有对象的音效
	
	/// <summary>
	/// Holds last frame's z; a change in z marks the item as moving even when CalcMoveDelta returns
	/// false.
	/// </summary>
	FloatCrypto lastFrameZ = new FloatCrypto(0.0f);

    /// <summary>
    /// Static, so all pickup items share it: at most one pick-up effect starts per 0.1 s of real
    /// time.
    /// </summary>
    static float lastEffectPlayTime = 0;

    public Animation Animator;
    public AnimationClip[] PickedUpAnim;
    public GameObject shadow;

    protected virtual EColliderGroup MoveSweepGroupMask
    {
        get
        {
            return EColliderGroup.Mecha;
        }
    }

    public override void Init()
    {
        if (DropSound != SoundEffectType.NONE && ssAudioManager.Instance != null)
        {
            ssAudioManager.Instance.playEffect(DropSound, CachedTM.position);
        }

        lastFrameZ.Value = CachedTM.position.z;

        base.Init();
    }
    protected override void Awake()
    {
        base.Awake();
    }


    protected override void Update()
    {
        base.Update();
        Vector3 deltaMove = Vector3.zero;
        bool moveState = CalcMoveDelta(ref deltaMove);
		
		{
			// A z change made by other code also counts as movement, so the colliders get synced.
			moveState |= ((CachedTM.position.z - lastFrameZ.Value) != 0);
			lastFrameZ.Value = CachedTM.position.z;
		}

        if (moveState)
        {
            // deltaMove goes by ref to SweepCollider before the translate, so what SweepCollider
            // leaves in it is what gets applied.
            SweepCollider(0, ref deltaMove, MoveSweepGroupMask);
            CachedTM.transform.Translate(deltaMove, Space.World);
        }

        // Items more than 50 units behind the player on z are recycled.
        if (CachedTM.position.z < ssPlayerVehicle.Instance.Position.z - 50)
        {
            Recycle();
            return;
        }
        else
        {
            if (moveState)
            {
                SyncAllColliders();
            }
        }
    }
    public override void PoolReset()
    {
        // Reverses what a pick-up changed: award list entry, animation pose, disabled colliders
        // and hidden shadow.
        ssGameWorld.Instance.EventManager.AwardItemList.Remove(this);
        ResetPickedUpAnimation();
        SetAllColliderEnableState(true);
        if (shadow)
        {
            shadow.SetActiveRecursively(true);
        }
        base.PoolReset();
    }
    protected override bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
    {
        ssPlayerVehicle player = hitTarget as ssPlayerVehicle;
        if (player != null)
        {
            PickedupByPlayer();
        }
        return true;
    }
    public virtual void PickedupByPlayer()
    {
        PickedUpDataDeal();
        //拾取道具的音效
        if (PickedSound != SoundEffectType.NONE && ssAudioManager.Instance != null)
        {
            ssAudioManager.Instance.playEffect(PickedSound, CachedTM.position);
        }
        PlayEffects();
        // The colliders are turned off only while an animation plays, so the item cannot be picked
        // up twice. With no animation, stayTime is 0 (no clips) or -1 (no Animator or clip).
        float stayTime = PlayPickedUpAnimation();
        if (stayTime > 0)
        {
            SetAllColliderEnableState(false);
        }
        Recycle(stayTime);
    }
    public virtual void PickedUpDataDeal()
    {
    }
    protected virtual float PlayPickedUpAnimation()
    {
        if (PickedUpAnim != null && PickedUpAnim.Length > 0)
        {
            int index = UnityEngine.Random.Range(0, PickedUpAnim.Length);
            if (shadow)
            {
                shadow.SetActiveRecursively(false);
            }
            // Clips play at half speed; the returned stay time is the clip's stored length.
            return PlayAnimation(PickedUpAnim[index], 0.5f);
        }
        return 0;
    }
    protected void ResetPickedUpAnimation()
    {
        if (PickedUpAnim != null && PickedUpAnim.Length > 0)
        {
            for (int i = 0; i < PickedUpAnim.Length; i++)
            {
                ResetAnimation(PickedUpAnim[i]);
            }
        }
    }
    /// <summary>
    /// Adds the clip to the Animator under its own name on first use, starts it at its beginning,
    /// or at its end with negative speed for inverse play, and stops all other clips.
    /// </summary>
    protected float PlayAnimation(AnimationClip _clip, float _speed = 1, bool _inverse = false)
    {
        if (Animator != null && _clip != null)
        {
            if (Animator.GetClip(_clip.name) == null)
            {
                Animator.AddClip(_clip, _clip.name);
            }
            float len = Animator[_clip.name].length;
            Animator[_clip.name].time = _inverse ? len : 0;
            Animator[_clip.name].weight = 1;
            Animator[_clip.name].speed = _inverse ? -_speed : _speed;
            Animator.Play(_clip.name, PlayMode.StopAll);
            return len;
        }
        return -1;
    }
    /// <summary>
    /// Samples frame 0 with the state briefly enabled, so the pose goes back to the start without
    /// playing. Clips never added to the Animator are skipped.
    /// </summary>
    protected void ResetAnimation(AnimationClip _clip)
    {
        if (Animator != null && _clip != null && (Animator.GetClip(_clip.name) != null))
        {
            Animator[_clip.name].time = 0;
            Animator[_clip.name].enabled = true;
            Animator.Sample();
            Animator[_clip.name].enabled = false;
        }
    }
    public void OnOwnerDestroy()
    {
        CachedGO.SetActiveRecursively(false);
    }
    void PlayEffects()
    {
        if (Time.realtimeSinceStartup - lastEffectPlayTime > 0.1f && PickUpEffect != null)
        {
            lastEffectPlayTime = Time.realtimeSinceStartup;
            GameObject newObj = PickUpEffect.Alloc();
            if (newObj != null)
            {
                // The effect is placed at the player's pose and parented to either the vehicle
                // mesh or the camera. It is recycled after fPickUpEffectTime, or after 1 s when
                // that value is not positive.
                newObj.transform.position = ssPlayerVehicle.Instance.Position;
                newObj.transform.rotation = ssPlayerVehicle.Instance.transform.rotation;
                if (PickUpEffOnPlayerVehicle)
                {
                    newObj.transform.parent = ssPlayerVehicle.Instance.meshObjTransform;
                }
                else
                {
                    newObj.transform.parent = ssMainCamera.Instance.transform;
                }

                
                if (fPickUpEffectTime > 0.0f)
                {
                    newObj.GetComponent<ssObjectPool>().Recycle(fPickUpEffectTime);
                }
                else
                {
                    newObj.GetComponent<ssObjectPool>().Recycle(1.0f);
                }
            }
        }
    }
    //计算移动量
    virtual protected bool CalcMoveDelta(ref Vector3 deltaMove)
    {
        return false;
    }
}
