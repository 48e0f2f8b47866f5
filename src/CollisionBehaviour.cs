/*
 * Keeps an object's box colliders in step with the native collision engine and runs sweep and
 * overlap queries for them. Each ColliderDesc maps to one engine slot through ColliderIndex, with
 * -1 meaning none. Init and OnEnable create or move those slots from the transform, and OnDisable
 * frees enabled ones and removes the behaviour from the shared CollisionBehaviourList. Queries
 * read hits from CollisionEngine.QueryResult and pass each active owner to ProcessHit, which
 * subclasses override.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
///  For All Game specify Collision MonoBehaviour
/// </summary>
public abstract class CollisionBehaviour : BaseBehaviour
{
	// Collide Group Info
	public enum EColliderGroup
	{
		/// <summary>
		/// Each group is one bit so masks can combine groups, e.g. Mecha | EnemyMecha = 4 + 8 = 12;
		/// the engine receives them as Int16, so values must stay below 1 &lt;&lt; 15.
		/// </summary>
		None			= 0,
		Bullet			= 1 << 0,
		EnemyBullet		= 1 << 1,

		Mecha			= 1 << 2,
		EnemyMecha		= 1 << 3,
		PickupItem		= 1 << 4,
		EnemyStar		= 1 << 5,
		NpcVehicle		= 1 << 6, 
		NormalObstacle		= 1 << 7,
		DestroyableObstacle	= 1 << 8,
		Stone			= 1 << 9,
		Obj			= 1 << 10,
		DFTrigger		= 1 << 11,
	}

	private class ColliderHandle
	{
		public int Value;
		public ColliderHandle(int value)
		{
			Value = value;
		}
	}

	// run-time collider info struct
	[Serializable]
	public class ColliderDesc
	{
		// editor properties
		public bool				Enable;
		public Vector3			Offset;
		public Vector3			Extent;
		public EColliderGroup	Group;

		// Wired debug color
		public Color			WireColor;
		public Color			RTWireColor;

		// runtime temp variable, update when Sync Collider
		[NonSerialized]
		public Vector3			cdPosition;
		[NonSerialized]
		public Vector3			cdExtent;

		// run-time variable
		private ColliderHandle  Handle = new ColliderHandle(-1);
		/// <summary>
		/// Reads and writes through the private handle; -1 means no engine object, and SyncCollider
		/// creates one only while it is -1.
		/// </summary>
		public	int				ColliderIndex
		{
			get
			{
				return Handle.Value;
			}
			set
			{
				Handle.Value = value;
			}
		}
	}

	// sweep hit face
	public enum EFace
	{
		/// <summary>
		/// The magnitude picks the axis (1 X, 2 Y, 3 Z) and the sign picks the side; the engine's
		/// sbyte Face is cast straight to this.
		/// </summary>
		None		,

		POS_X	= 1		,
		NEG_X	= -1	,

		POS_Y	= 2		,
		NEG_Y	= -2	,

		POS_Z	= 3		,
		NEG_Z	= -3	,
	}

	public int					Priority = 0;
	public ColliderDesc[]		ColliderArray;

	/// <summary>
	/// Holds every enabled behaviour; each is added in OnEnable and removed in OnDisable.
	/// </summary>
	public static List<CollisionBehaviour> CollisionBehaviourList = new List<CollisionBehaviour>( );

	public override void Init()
	{
		base.Init();
		SyncAllColliders();
	}

	public void SyncCollider(int Index)
	{
		//fix instance stop bug
		if(CachedGO.active == false)
			return;
        if (ColliderArray.Length > Index)
        {
            ColliderDesc cd = ColliderArray[Index];
            if (cd.Enable)
            {
                // The world centre is the transform position plus the offset rotated by the
                // transform, e.g. position (1,0,0), rotation 90 degrees about Y and offset (0,0,2)
                // give (3,0,0).
                cd.cdPosition = CachedTM.position + CachedTM.rotation * cd.Offset;
                cd.cdExtent = cd.Extent;

                if (cd.ColliderIndex == -1)
                {
                    cd.ColliderIndex = CollisionEngine.CreateObject(this, ref cd.cdPosition, ref cd.cdExtent, cd.Group);
                    if (cd.ColliderIndex < 0)
						ssLogger.LogError("Create collider failed: " + name);
                }
                else
                {
                    CollisionEngine.SyncCollisionObject(cd.ColliderIndex, ref cd.cdPosition, ref cd.cdExtent);
                }
            }
            else
            {
                // DestroyObject ignores -1, so a disabled collider that never got a slot simply
                // stays at -1.
                CollisionEngine.DestroyObject(cd.ColliderIndex);
                cd.ColliderIndex = -1;
            }
        }
	}

	public void SyncAllColliders()
	{
		int count = ColliderArray.Length;
		for(int i=0; i<count; i++)
		{
			SyncCollider(i);
		}
	}

	public void SetColliderEnableState(int index, bool enable, bool sync)
	{
		//fix instance stop bug
		if(CachedGO.active == false)
			return;

		if(index >= 0 && index < ColliderArray.Length)
		{
			var colDesc = ColliderArray[index];
			if(colDesc != null)
				colDesc.Enable = enable;
			if(sync)
				SyncCollider(index);
		}
	}

	public void SetAllColliderEnableState(bool enable, bool sync = true)
	{
		int count = ColliderArray.Length;
		for(int i=0; i<count; i++)
		{
			SetColliderEnableState(i, enable, sync);
		}
	}

	public void SweepCollider(int Index, ref Vector3 deltaMove, EColliderGroup groupMask)
	{
		if (Index < ColliderArray.Length)
		{
			ColliderDesc cd = ColliderArray[Index];
			if (cd.ColliderIndex < 0)
				return;

			// The box is swept from its last synced centre, so SyncCollider must run first for the
			// start to match the transform.
			Vector3 to = cd.cdPosition + deltaMove;
			Vector3 direction = deltaMove.normalized;
			Vector3 effectDeltaMove = Vector3.zero;

			int count = CollisionEngine.SweepTest(ref cd.cdPosition, ref to, ref cd.cdExtent, groupMask);
			CollisionEngine.FHitObject[] hitObjects = CollisionEngine.QueryResult;
			for (int i = 0; i < count; i++)
			{
				CollisionEngine.FHitObject ho = hitObjects[i];
				// Each hit's move is the travel along the sweep up to that hit, clamped at zero,
				// e.g. deltaMove (0,0,10) and Distance 4 give (0,0,4).
				effectDeltaMove = direction * Mathf.Max(ho.Distance, 0f);
				CollisionBehaviour hitTarget = CollisionEngine.GetColliderOwner<CollisionBehaviour>(ho.Index);

				if (hitTarget == null || false == hitTarget.CachedGO.active)
					continue;

				// ProcessHit returning false stops handling of the remaining hits.
				if (false == ProcessHit(Index, hitTarget, ref effectDeltaMove, (EFace)ho.Face))
					break;
			}
		}
	}

	public void OverlapTest(int Index, EColliderGroup groupMask)
	{
		if(Index < ColliderArray.Length)
		{
			ColliderDesc cd = ColliderArray[Index];
			if(cd.ColliderIndex < 0)
				return;

			int count = CollisionEngine.OverlapTest(ref cd.cdPosition, ref cd.cdExtent, groupMask);
			CollisionEngine.FHitObject[] hitObjects = CollisionEngine.QueryResult;
			Vector3 dm = new Vector3(0f, 0f, 0f);
			for(int i=0; i<count; i++)
			{
				CollisionEngine.FHitObject ho = hitObjects[i];
				CollisionBehaviour hitTarget = CollisionEngine.GetColliderOwner<CollisionBehaviour>(ho.Index);

				if (hitTarget == null || false == hitTarget.CachedGO.active)
					continue;

				// Overlaps carry no travel or face, so a zero vector and EFace.None are passed.
				if (false == ProcessHit(Index, hitTarget, ref dm, EFace.None))
					break;
			}
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		SyncAllColliders();
		CollisionBehaviourList.Add(this);
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		if (ColliderArray != null)
		{
			int count = ColliderArray.Length;
			for(int i=0; i<count; i++)
			{
				ColliderDesc cd = ColliderArray[i];
				if(cd.Enable)
				{
					CollisionEngine.DestroyObject(cd.ColliderIndex);
					cd.ColliderIndex = -1;
				}
			}
		}

		CollisionBehaviourList.Remove(this);
	}

	/// <summary>
	/// The default keeps processing every hit.
	/// </summary>
	protected virtual bool ProcessHit(int Index, CollisionBehaviour hitTarget, ref Vector3 distance, EFace face)
	{
		return true;
	}

}
