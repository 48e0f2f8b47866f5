/*
 * Buffer that spends the player's stored energy on a timed giant mode. On activation it blocks
 * further energy gain and stops gas consumption. It also sets the buffer's life so the stored
 * energy drains to zero at a constant rate. Update drains energy each frame and ends the effect
 * early on a collision. StopEffects zeroes the energy, restores gas consumption and records the
 * elapsed time.
 */
using System;
using UnityEngine;
using Protocol;

public class OilFreeBuffer : BufferItem 
{
    public float energyConsumeSpeed = 166.667f;
	
    public override EBufferType Type
	{
		get
		{
			return EBufferType.EBT_OILFREE;
		}
	}

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
    {
		if (EnableEffect && !BActive)
        {
			ssPlayerVehicle vehicle = TheVehicle as ssPlayerVehicle;
            ssPlayerVehicle.ForbidEnergyAdd = true;
            if (bufferLife != null && bufferLife.Value > 0f)
            {
                // A positive bufferLife sets the rate so that 1000 units of energy drain in that
                // many seconds: 5 s gives 200 per second, and 600 stored energy then lasts 3 s.
                // Otherwise the inspector rate applies.
                energyConsumeSpeed = 1000.0f / bufferLife.Value;
                BufferLife = vehicle.AccumulateEnergy / energyConsumeSpeed;
            }
            else
            {
                BufferLife = vehicle.AccumulateEnergy / energyConsumeSpeed;
            }

            GameDataStaticMgr.TriggerEnergyBuffer(ConsumePowerEventID.ECPEID_NOTFULLUSED, vehicle.AccumulateEnergy);
            vehicle.UpdateEnergyBar(false);
			vehicle.StopGasConsume();
            vehicle.HideEnergyDestroyEffect();
			vehicle.StartGiant();
			
			AccumTime = 0;
		}
		
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
    }

    public override void StopEffects()
    {
		if (EnableEffect && BActive)
        {
            ssPlayerVehicle.ForbidEnergyAdd = false;
            (Target as ssPlayerVehicle).AccumulateEnergy = 0;
			(Target as ssPlayerVehicle).ResumeGasConsume();
            (Target as ssPlayerVehicle).UpdateEnergyBar(true);
            GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, 0, 0);
		}
		
		base.StopEffects();
    }
	
	protected override void Update()
    {
		if (BActive)
        {
			ssPlayerVehicle vehicle = Target as ssPlayerVehicle;
			vehicle.AccumulateEnergy -= energyConsumeSpeed * Time.deltaTime;
            vehicle.UpdateEnergyBar(false);
			if (vehicle.HasCollision)
				StopEffects();
		}
		
		base.Update();
	}

}
