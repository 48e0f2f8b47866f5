/*
 * An NPC that drops a present when it is destroyed. When the game world is skipping the
 * gas-station animation or is in DF boss mode, it is recycled as soon as it is placed. When
 * destroyed, it clones the configured present from a pool, parents it to the current track tile
 * and launches it forward along a ballistic curve. It then hides an optional effect object before
 * the base destruction runs.
 */
using UnityEngine;

public class PresentNPC : ssNPCVehicle
{
	public PrefabCfg present;
	public GameObject effectDeactiveAfterDestroy = null;	

	protected override void Start()
	{
		// The present config is initialised before base.Start so its pool can be used once the
		// vehicle starts running.
		present.Init();
		base.Start();
	}
	
	public override void InitBeforeStart(GameObject Tile, bool HasRoot, Vector3 pos, int channel)
	{
		// In these modes the vehicle recycles itself and returns without calling the base
		// initialisation.
		if(ssGameWorld.Instance.bIsInSkipGasStationAnim || ssGameWorld.Instance.IsInDFBossMode)
		{
			Recycle();
			return;
		}
		
		base.InitBeforeStart(Tile,HasRoot,pos,channel);
	}
	
	private void ThrowGoldenBrick()
	{
		Vector3 targetPos;
			
        //Check if tile is created
        GameObject tile = ssTrackManager.Instance.GetTileByZ(Position.z);
        // Without a tile there is nothing to parent the present to, so no present is thrown.
        if(tile == null)
            return;
		
		Vector3 offset;
		// The landing point is pushed further ahead at higher speed; at Velocity.z 20, moveZ is 40
		// and the straight-ahead target lands 100 units forward in local space.
		float moveZ = Velocity.z * 2;
		int start = -1;
		int end = 1;
		// Random.Range with ints excludes the upper bound, so the lateral offset is -5, 0 or 5. On
		// sub-track -2 it is only 0 or 5, and on sub-track 2 only -5 or 0, so the landing point
		// stays on the road.
		if(CurrentSubTrack == -2)
			start = 0;
		else if(CurrentSubTrack == 2)
			end = 0;
		float deltaX = Mathf.Clamp(Random.Range(start,end+1) * 5f, -5f, 10f);
		if(DriftStatus)
		{
			// While drifting, the target swings diagonally toward the side named by the tile, so
			// it follows the bend.
			if(tile.name.Contains("Left"))
            {
				targetPos = selfTransform.TransformPoint(new Vector3(-30f + moveZ, 0, 30f + moveZ));
				offset = selfTransform.TransformPoint(new Vector3(-4, 0, 4));
			}
			else
			{
				targetPos = selfTransform.TransformPoint(new Vector3(30f + moveZ, 0, 30f + moveZ));
				offset = selfTransform.TransformPoint(new Vector3(4, 0, 4));
			}
		}
		else
		{		
			targetPos = selfTransform.TransformPoint(new Vector3(deltaX, 0, 60f + moveZ));	
			offset = selfTransform.TransformPoint(new Vector3(0, 0, 5));
		}
		
		GameObject p = ssGameWorld.Clone(present.pool, null);
        if(p)
        {
            p.transform.position = offset;
            // Parenting to the tile makes the present move with the track rather than staying at a
            // world position.
            p.transform.parent = tile.transform;
			BallisticCurve bc = p.GetComponent<BallisticCurve>();
			if(bc == null)
				bc = p.AddComponent<BallisticCurve>();

			bc.Launch(targetPos, 0.6f, 180f, true);
        }
	}
	
	public override void DestroyNPCCar(float delay = 2.0f, bool NeedFire = false, bool NeedOther = false, DestroyType type = DestroyType.EDT_NORMAL, bool bForceEffect=false)
	{
   		// The present is thrown before the base destroy, while the transform and velocity still
   		// hold their current values.
   		ThrowGoldenBrick();
		if(effectDeactiveAfterDestroy)
			effectDeactiveAfterDestroy.SetActiveRecursively(false);
		
		base.DestroyNPCCar(delay,NeedFire,NeedOther,type,bForceEffect);
	}
}
