/*
 * Static wrapper over the native CollisionPlugin library that manages a fixed pool of 200 collider
 * slots. Initialize, called lazily by CreateObject, allocates the slot, hit and owner arrays and
 * queues every slot index as free. CreateObject takes a free index, registers the box natively and
 * records its owner, and DestroyObject returns the index to the queue. Sweep and overlap queries
 * write hits into one shared array, exposed as QueryResult, and return how many entries are valid,
 * so results must be read before the next query overwrites them. Free drops everything so that
 * Initialize can start over.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;

/// <summary>
/// CollisionEngine for query physics
/// </summary>
public static class CollisionEngine
{
	// FCollisionObject
	[StructLayout(LayoutKind.Sequential)]
	public struct FCollisionObject
	{
		/// <summary>
		/// Sequential layout keeps the field order the native side reads; only Index, the slot
		/// number, is set on this side.
		/// </summary>
		public int Index;
		public int Proxy;
	}

	// FHitObject
	[StructLayout(LayoutKind.Sequential)]
	public struct FHitObject
	{
		/// <summary>
		/// Index is the engine slot used with GetColliderOwner, Distance is treated by
		/// CollisionBehaviour as travel along the sweep, and Face is read as
		/// CollisionBehaviour.EFace.
		/// </summary>
		public int	Index;
		public float Distance;
		public sbyte Face;
	}

	/// <summary>
	/// Caps both the live colliders and the hits one query can return, since HitObjectArray has
	/// this many entries.
	/// </summary>
	private const int MAX_OBJ_COUNT = 200;

	const string mDllname = "CollisionPlugin";
	[DllImport(mDllname, EntryPoint = "InitCollisionEngine")]
	private static extern void InitCollisionEngine();

	[DllImport(mDllname, EntryPoint = "FreeCollisionEngine")]
	private static extern void FreeCollisionEngine();

	[DllImport(mDllname, EntryPoint = "CreateCollisionObject")]
	private unsafe static extern void CreateCollisionObject(FCollisionObject* collisionObject, 
															Vector3* position, Vector3* extent, Int16 group);
	[DllImport(mDllname, EntryPoint = "DestroyCollisionObject")]
	private unsafe static extern void DestroyCollisionObject(FCollisionObject* collisionObject);

	[DllImport(mDllname, EntryPoint = "SyncCollisionObject")]
	private unsafe static extern void SyncCollisionObject(FCollisionObject* collisionObject,
														  Vector3* position, Vector3* extent);

	[DllImport(mDllname, EntryPoint = "SweepTest")]
	private unsafe static extern int SweepTest(Vector3* from, Vector3* to, Vector3* extent, Int16 groupMask,
											   FHitObject* outHits);

	[DllImport(mDllname, EntryPoint = "OverlapTest")]
	private unsafe static extern int OverlapTest(Vector3* position, Vector3* extent, Int16 groupMask,
												 FHitObject* outHits);
	
	[DllImport(mDllname, EntryPoint = "OverlapTestSphere")]
	private unsafe static extern int OverlapTestSphere(Vector3* position, float radius, Int16 groupMask,
												 FHitObject* outHits);



	// Initialized variable
	private static FCollisionObject[] CollisionObjectArray;
	private static FHitObject[] HitObjectArray;
	private static MonoBehaviour[] ColliderOwnerArray;
	/// <summary>
	/// Indices of unused slots; a slot leaves on CreateObject and comes back on DestroyObject.
	/// </summary>
	private static Queue<int> FreedIndexQueue = new Queue<int>();
	private static bool bInitialized = false;

	public static void Initialize()
	{
		if(bInitialized == false)
		{
			//Call external initializing
			InitCollisionEngine();

			CollisionObjectArray = new FCollisionObject[MAX_OBJ_COUNT];
			HitObjectArray = new FHitObject[MAX_OBJ_COUNT];
			ColliderOwnerArray = new MonoBehaviour[MAX_OBJ_COUNT];
			for (int i=0; i<MAX_OBJ_COUNT; i++)
			{
				CollisionObjectArray[i].Index = i;
				FreedIndexQueue.Enqueue(i);
			}

			bInitialized = true;
		}
	}

	public static void Free()
	{
		if (bInitialized)
		{
			FreedIndexQueue.Clear();
			CollisionObjectArray = null;
			HitObjectArray = null;
			ColliderOwnerArray = null;
			FreeCollisionEngine();

			bInitialized = false;
		}
	}

	public static unsafe int CreateObject(MonoBehaviour owner, ref Vector3 position, ref Vector3 extent, CollisionBehaviour.EColliderGroup group)
	{
		ssUtil.BeginSample("CollisionEngine.CreateObject()");
		
		Initialize();

		int index = -1;
		// A slot is handed out only while more than one index is free, so at most 199 objects
		// exist; otherwise -1 is returned and no owner is stored.
		if (bInitialized && FreedIndexQueue.Count > 1)
		{
			index = FreedIndexQueue.Dequeue();
			// fixed pins the array element and the ref vectors so the native call gets stable
			// addresses.
			fixed (FCollisionObject* collisionObjPtr = &CollisionObjectArray[index])
			fixed (Vector3* position_ptr = &position, extent_ptr = &extent)
			{
				CreateCollisionObject(collisionObjPtr, position_ptr, extent_ptr, (Int16)group);
			}

			ColliderOwnerArray[index] = owner;
		}
		ssUtil.EndSample();
		return index;
	}

	public static unsafe void DestroyObject(int index)
	{
		// Negative indices, such as -1 for a collider never created, are ignored, as is any call
		// after Free.
		if (bInitialized && index >= 0)
		{
			fixed (FCollisionObject* collisionObjPtr = &CollisionObjectArray[index])
			{
				DestroyCollisionObject(collisionObjPtr);
			}
			// Clearing the owner makes GetColliderOwner return null for this slot until it is
			// reused.
			ColliderOwnerArray[index] = null;
			FreedIndexQueue.Enqueue(index);
		}
	}

	public static unsafe void SyncCollisionObject(int index, ref Vector3 position, ref Vector3 extent)
	{
		if (bInitialized && index >= 0)
		{
			fixed (FCollisionObject* collisionObjPtr = &CollisionObjectArray[index])
			fixed (Vector3* position_ptr = &position, extent_ptr = &extent)
			{
				SyncCollisionObject(collisionObjPtr, position_ptr, extent_ptr);
			}
		}
	}

	public static unsafe int SweepTest(ref Vector3 from, ref Vector3 to, ref Vector3 extent, CollisionBehaviour.EColliderGroup groupMask)
	{
		ssUtil.BeginSample("CollisionEngine.SweepTest()");
		
		int count = 0;
		if (bInitialized)
		{
			fixed (Vector3* from_ptr = &from, to_ptr = &to, extent_ptr = &extent)
			fixed (FHitObject* hitArrayPtr = HitObjectArray)
			{
				// The native side fills the hit array from its start, and the returned count says
				// how many entries are valid; it stays 0 when not initialized.
				count = SweepTest(from_ptr, to_ptr, extent_ptr, (Int16)(groupMask), hitArrayPtr);
			}
		}

		ssUtil.EndSample();
		return count;
	}

	public static unsafe int OverlapTest(ref Vector3 position, ref Vector3 extent, CollisionBehaviour.EColliderGroup groupMask)
	{
		ssUtil.BeginSample("CollisionEngine.OverlapTest()");

		int count = 0;
		if (bInitialized)
		{
			fixed (Vector3* position_ptr = &position, extent_ptr = &extent)
			fixed (FHitObject* hitArrayPtr = HitObjectArray)
			{
				count = OverlapTest(position_ptr, extent_ptr, (Int16)groupMask, hitArrayPtr);
			}
		}

		ssUtil.EndSample();
		return count;
	}

	public static unsafe int OverlapTestSphere(ref Vector3 position, float radius, CollisionBehaviour.EColliderGroup groupMask)
	{
		ssUtil.BeginSample("CollisionEngine.OverlapTestSphere()");
		
		int count = 0;
		if (bInitialized)
		{
			fixed (Vector3* position_ptr = &position)
			fixed (FHitObject* hitArrayPtr = HitObjectArray)
			{
				count = OverlapTestSphere(position_ptr, radius, (Int16)groupMask, hitArrayPtr);
			}
		}
		
		ssUtil.EndSample();
		return count;
	}

	public static T GetColliderOwner<T>(int Index) where T : MonoBehaviour
	{
		T owner = null;
		if (bInitialized)
		{
			// The as cast yields null when the slot is empty or its owner is not a T.
			owner = ColliderOwnerArray[Index] as T;
		}
		return owner;
	}

	// Internal variable accessor
	public static FHitObject[] QueryResult
	{
		get
		{
			return HitObjectArray;
		}
	}

}
