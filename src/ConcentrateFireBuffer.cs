/*
 * Adds NPC spawning and a concentrate-fire flag on top of AccumBoostBuffer. After the base update,
 * while the buff is active, it measures the gap to the last spawned NPC and asks npcMgr to spawn
 * more while that gap is shorter than the distance the target can still cover. PlayEffects sets
 * the player mode flag after base activation, and StopEffects clears it.
 */
using UnityEngine;

public class ConcentrateFireBuffer : AccumBoostBuffer 
{
	private float	lastTileZ;
	private Vector3	lastNPCWorldPos;
	
	public override EBufferType	Type 
	{
		get { return EBufferType.EBT_CONCENTRATE_FIRE; }
	}
	
	protected override void Update ()
	{
			// npc生成
			base.Update();
			if(BActive && Target != null)
			{
				float distance;
				// Once a tile position is recorded, the gap is the straight-line world distance
				// scaled by 1.3. Before that, it is the z difference from lastNPCPos.
				if (lastTileZ > 0)
				{
					distance = Vector3.Magnitude(lastNPCWorldPos - Target.selfTransform.position)*1.3f;
				}
				else
					distance = lastNPCPos - Target.Position.z;
				// Example: 3.2 s left at a speed of 40 gives 120. A world gap of 80 × 1.3 = 104
				// spawns an NPC, unless rock-fall mode is on.
				if(distance < (BufferLife - 0.2f) * Target.Velocity.z && !ssPlayerVehicle.InRockFallMode)		// 生成npc判定：剩余生成时间大于生成npc距离->更新npc
				{
					npcMgr.UpdateBoostNPC(ref lastNPCPos,ref lastTileZ, Target, ref lastNPCWorldPos); //生成npc，并更新生成位置
				}
			}
		
	}
	
	//要播放排场效果
	public override void PlayEffects(ssVehicle TheVehicle,Vector3 eventPos,FloatCrypto bufferLife = null,bool byVehicleSkill = false)
	{
		base.PlayEffects(TheVehicle, eventPos, bufferLife,byVehicleSkill);
		
		player.InConcentrateFireMode = true;
	}
	
	public override void StopEffects()
	{
		base.StopEffects();
		
		player.InConcentrateFireMode = false;
		
		if(BActive)
		{
			player.ClearNearNpcCar(1f);
		}
	}
}
