/*
 * Applies a timed speed change to a vehicle, with matching visuals and sound. A positive
 * Acceleration is pushed into the vehicle's AdditionAccel when effects start, while a negative one
 * is returned from GetAcceleration as drag. PlayEffects sets up the effect instances, the speed
 * coefficient, optional nitro mode and the buffer life. StopEffects undoes those vehicle settings
 * and reports the speed gained. The sign of Acceleration picks both the visual effect and the
 * sound and voice variants.
 */
using UnityEngine;

public class AccelBandingBuffer : BufferItem
{
	public float Acceleration;		// m/s^2

	public override	float GetAcceleration(float fCurrentSpeed)
	{
		// Drag only applies above 10 speed units and is scaled by 1000 over mass. Acceleration -20
		// returns -20 on a Mass 1000 vehicle and about -13.3 on Mass 1500.
		if (Acceleration < 0 && fCurrentSpeed > 10.0f)
		{
			return Acceleration / Target.Mass * 1000f;
		}
		else
		{
			return 0.0f;
		}
	}

	public override EBufferType Type { get { return EBufferType.EBT_ACCEL_BANDING; } }
    float VehicleBeforeBoostSpeed = 0;
	float _MaxSpeedCoef = 1.0f;
	public float MaxSpeedCoef
	{
		set
		{
			_MaxSpeedCoef = value;
		}
	}

	BoolCrypto _needNitroEffect = new BoolCrypto(false);
	bool bNitroEffect = false;
	public bool NitroEffect
	{
		get { return _needNitroEffect.Value; }
		set { _needNitroEffect.Value = value; }
	}
	
	protected override void PlaySound(Vector3 eventPos)
	{
		if (soundEffect != SoundEffectType.NONE)
		{
			SoundEffectType eff = soundEffect;

			if (Acceleration < 0.0f)
			{
				// draging sound effect
				eff = (SoundEffectType)((int)eff + 1);			// NOTE!!!
			}
			ssAudioManager.Instance.playEffect(eff, eventPos, false);
		}

		if (voice != VoiceType.NONE)
		{
			if (Acceleration > 0.0f)
			{
				ssAudioManager.Instance.playVoice(voice, eventPos);
			}
			else
			{
				// '电击啦！'
				ssAudioManager.Instance.playVoice((VoiceType)((int)voice + 1), eventPos);
			}
		}
	}

	public override void PlayEffects(ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		if (ssPlayerVehicle.Instance.FlyStatus)
			return;
		
        // 飞跃状态下
        if (TheVehicle.IsJumping)
            return;
		
        gameObject.SetActiveRecursively(true);
		// visual effects
		if (!BActive)
		{
			if (EffectInsts == null)
			{
				EffectInsts = new GameObject[EffectTemplates.Length];
			}

			Target = TheVehicle;

			Transform sockTransform = null;
			for(int i=0; i<EffectTemplates.Length; i++)
			{
				if (EffectInsts[i] == null)
				{
					sockTransform = null;
					if ( i < EffectSocketNames.Length)
					{
						sockTransform = TheVehicle.selfTransform.Find(EffectSocketNames[i]);
					}
				
					if (sockTransform != null)
					{
						EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i], sockTransform);
					}
					else
					{
						EffectInsts[i] = ssGameWorld.Clone(EffectTemplates[i], TheVehicle.selfTransform);
					}
				}

				// Only index 0 shows for positive Acceleration and only index 1 for negative. Any
				// further templates are created but kept inactive, and zero Acceleration shows
				// none.
				if ((Acceleration > 0.0f  && i == 0) ||
				    (Acceleration < 0.0f && i == 1))
				{
					EffectInsts[i].SetActiveRecursively(true);
				}
				else
				{
					EffectInsts[i].SetActiveRecursively(false);
				}
			}
        }

        PlaySound(eventPos);

        BActive = true;
        if (EnableEffect)
		{
			Target.CustomSpeedCoef = _MaxSpeedCoef;
			if (NitroEffect)
			{
				Target.No2Mode = true;
				bNitroEffect = true;
			}
			AccumTime = 0;
            if (TheVehicle != null) {
                // Forward speed is saved here so StopEffects can report the gain.
                VehicleBeforeBoostSpeed = TheVehicle.Velocity.z;
            }

			if ( Acceleration > 0.0f)
			{
				Target.AdditionAccel = Acceleration / Target.Mass  * 1000;
			}

            if (Acceleration > 12f)
			{
				Target.AdditionCameraDistance = false;
			}
			else
			{
				Target.AdditionCameraDistance = true;
			}
			
        }
		
		// A missing or negative bufferLife falls back to BufferDuration. Nitro then adds half a
		// second, so a duration of 3 becomes 3.5.
		if (bufferLife == null || bufferLife.Value < 0f)
		{
			BufferLife = BufferDuration;
		}
		else
		{
			BufferLife = bufferLife.Value;
		}
		if (NitroEffect)
		{
			BufferLife += 0.5f;
		}
    }

    public override void StopEffects()
    {
		if (ssPlayerVehicle.Instance.FlyStatus)
			return;
		
        if (BActive && EnableEffect)
        {
			Target.AdditionAccel = 0f;
			Target.AdditionCameraDistance = true;
			_MaxSpeedCoef = 1.0f;
			Target.CustomSpeedCoef = _MaxSpeedCoef;
			if (bNitroEffect)
			{
				Target.No2Mode = false;
				bNitroEffect = false;
			}
            // Speed gained since activation, in thousandths and truncated: going from 30 to 42.5
            // gives 12500.
            int speedAdd = (int)(((Target.Velocity.z - VehicleBeforeBoostSpeed) * 1000.0f));
            if (Acceleration > 0)
			{
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, speedAdd, 0);
			}
        }
        base.StopEffects();
    }
}
