/*
 * Gives the vehicle a shield while this buff is active. StopEffects does not call the base stop.
 * It repeats the base deactivation steps but skips resetting VehicleSkillActive and calling
 * ResetParam, and it runs them even when the buff is already inactive.
 */
using UnityEngine;

//应急加油状态
public class GasStationBoost : BufferItem 
{
	public override EBufferType	Type 
	{
		get { return EBufferType.EBT_GASSTATION_BOOST; }
	}
			
	public override void	PlayEffects(ssVehicle TheVehicle,Vector3 eventPos,FloatCrypto bufferLife = null,bool byVehicleSkill = false)
	{
		if(mEnableEffect.Value == true && Active == false)
		{
			(TheVehicle as ssPlayerVehicle).bHasShield = true;
		}
		
		base.PlayEffects(TheVehicle,eventPos,bufferLife, byVehicleSkill);
	}
	
	public override void	StopEffects()
	{
		// The shield is removed only if effects are enabled and the buff is active, matching how
		// it was granted.
		if(mEnableEffect.Value == true && Active == true)
		{
			(Target as ssPlayerVehicle).bHasShield = false;
		}
		
		StopOnlyEffect();
		
		BufferLife = 0.0f;
		BActive = false;
		AccumTime = 0;
		gameObject.SetActiveRecursively(false);
	}

}
