/// <summary>
/// Oil slick: pushes the car into another channel at crazyCrossSpeed with input disabled. The buff
/// ends once that channel is reached or the car collides, and input and turning are then restored.
/// </summary>
public class OilBuffer : BufferItem
{
	public float crazyCrossSpeed = 40f;

	protected int targetChannel;

	public override EBufferType Type { get { return EBufferType.EBT_OIL; } }

	/// <summary>
	/// From channel 0 it picks plus or minus TrackWidth at random. From a positive channel it
	/// subtracts a random int in [W, max(W+1, W+Cur)); the upper bound is exclusive. With W 3 and
	/// Cur 3 that is 3 to 5, giving 0, -1 or -2. Negative channels mirror this.
	/// </summary>
	private int GetProperChannel(int CurChannel)
	{
		if (CurChannel == 0)
		{
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				return -(int)ssTrackManager.TrackWidth;
			}
			else
			{
				return (int)ssTrackManager.TrackWidth;
			}
		}
		else if (CurChannel > 0)
		{
			return CurChannel - UnityEngine.Random.Range((int)ssTrackManager.TrackWidth,
			                                      UnityEngine.Mathf.Max((int)ssTrackManager.TrackWidth + 1,
			                                      (int)ssTrackManager.TrackWidth + CurChannel));
		}
		else
		{
			return CurChannel + UnityEngine.Random.Range((int)ssTrackManager.TrackWidth,
				UnityEngine.Mathf.Max((int)ssTrackManager.TrackWidth + 1,
				                      (int)ssTrackManager.TrackWidth - CurChannel));
		}
	}

	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null,bool byVehicleSkill = false)
	{
		// Ignored while jumping or while already active.
		if (TheVehicle.IsJumping || BActive)
		{
			return;
		}

		if (mEnableEffect.Value)
		{
			targetChannel = GetProperChannel(TheVehicle.Channel);
			TheVehicle.Turn2Channel(targetChannel, crazyCrossSpeed);
			TheVehicle.EnableInput = false;
		}

		if (EnableEffect)
		{
			TheVehicle.PlayAnimation("PlayerCar_CollsionShake", 1.0f, 1.0f);
		}

		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
	}

	protected override void Update()
	{
		if (BActive)
		{
			// Ends on reaching the target channel or on any collision; the collision flag is
			// passed on to StopTurnChannel.
			if (targetChannel == Target.Channel || Target.HasCollision)
			{
				Target.EnableInput = true;
				Target.StopTurnChannel(Target.HasCollision);
				StopEffects();
			}
		}
		
		base.Update();
	}

	public override void StopEffects()
	{
		if (Target != null)
		{
			if (mEnableEffect.Value)
			{
				Target.EnableInput = true;
			}
			Target.StopTurnChannel(false);
		}
		
		base.StopEffects();
	}
}
