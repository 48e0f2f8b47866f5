/*
 * Shield buffer that can be held by two sources at once, a normal item and a vehicle skill, each
 * with its own flag and shield visual. The vehicle stays protected while either flag is set. Each
 * StopEffects call clears one source, the normal one first. The buffer is deactivated and hidden
 * only once both flags are false.
 */
using System;
using UnityEngine;
using Protocol;

public class ProtectedItemBuffer : BufferItem 
{
    protected BoolCrypto _NormalBufferActive = new BoolCrypto();
    public bool NormalBufferActive { get { return _NormalBufferActive.Value; } set { _NormalBufferActive.Value = value; } }
	
	public override EBufferType Type
	{
		get
		{
			return EBufferType.EBT_ANTICOLLISION;
		}
	}

    public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
    {
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
		if (EnableEffect)
        {
			if (!byVehicleSkill) //普通组件
				NormalBufferActive = true;

            // Recomputed from both flags rather than set to true, so protection reflects whichever
            // sources are still active.
            Target.BeProtectedState = NormalBufferActive || VehicleSkillActive;
            
			{
				if (byVehicleSkill)
					Target.ShowShieldVehicleSkill(true);
				else
					Target.ShowShieldNormal(true);
			}
		}
    }

    public override void StopEffects()
    {
		if (BActive && Target != null && EnableEffect)
        {
			if (NormalBufferActive)
            {
				NormalBufferActive = false;
				Target.ShowShieldNormal(false);
			}
			else 
			{
				VehicleSkillActive = false;				
				Target.ShowShieldVehicleSkill(false);
			}
			
            Target.BeProtectedState = NormalBufferActive || VehicleSkillActive;
            
            GameDataStaticMgr.AddItemEffectInfo(Type, 0, 0, 0);
        }
		
		//在多种护盾效果同时存在时， 需要等两种护盾效果完全消失， 缓冲时间结束了以后， 才能销毁护盾缓冲组件。
		if (!NormalBufferActive && !VehicleSkillActive)
		{
			// If the buffer is already inactive, only StopOnlyEffect runs and the fields below are
			// left untouched.
			StopOnlyEffect();
			if (!BActive) 
				return;
			
			BufferLife = 0;
	        BActive = false;
			
			AccumTime = 0;
			
			gameObject.SetActiveRecursively(false);
		}
    }
}
