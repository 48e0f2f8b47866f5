/*
 * Runs the base effect for its own BufferDuration. When effects are enabled, it also adds one dose
 * of gas at the station rate and starts the acceleration-banding buff with acceleration 3.
 */
using UnityEngine;

public class EmergentGasBuffer : BufferItem 
{
	public override EBufferType Type 
	{
		get { return EBufferType.EBT_EMERGENT_GAS; }
	}
	
	public override void PlayEffects (ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		//1、基本特效显示
		base.PlayEffects (TheVehicle, eventPos, null);
		if(mEnableEffect.Value)
		{
			//2、一次性的油桶增加
			(TheVehicle as ssPlayerVehicle).AddGas(player.GasStationAddGasRate);
			
			//3、buffer增加
			AccelBandingBuffer atmp = (ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_ACCEL_BANDING) as AccelBandingBuffer);
			atmp.Acceleration = 3;
			atmp.PlayEffects(TheVehicle,eventPos,bufferLife,byVehicleSkill);
		}
	}

}
