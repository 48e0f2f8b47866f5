/// <summary>
/// Magnet buff: turns on the player's MagneticMode while active and reports the gold collected,
/// measured against a MagneticGoldNum baseline taken at activation.
/// </summary>
public class MagneticBuffer : BufferItem
{
	protected override void Start()
	{
		base.Start ();
	}

	protected override void Update()
	{
		base.Update ();
	}

	public override EBufferType Type { get { return EBufferType.EBT_MAGNITUDE; } }

	protected override void PrepareAndPlayRealEffect()
	{
		// Durations of 99 or more skip the base class's real-effect preparation.
		if (BufferDuration < 99)
		{
			base.PrepareAndPlayRealEffect();
		}
	}


	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
		if (EnableEffect)
		{
			(Target as ssPlayerVehicle).MagneticMode = true;
			if (GameDataStaticMgr.Instance != null)
			{
				bufferGain.MagneticGoldNum = GameDataStaticMgr.Instance.mGainThisGame.MagneticGoldNum;
			}
		}
	}

	public override void StopEffects()
	{
		if (Target != null && EnableEffect)
		{
			(Target as ssPlayerVehicle).MagneticMode = false;
			if (GameDataStaticMgr.Instance != null && BActive)
			{
				// Gold collected during this buff is the current count minus the baseline, and it
				// is reported only while still active.
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.MagneticGoldNum - bufferGain.MagneticGoldNum, 0);
			}
		}
		
		base.StopEffects();
	}
}
