/// <summary>
/// Giant transformation buff. The first activation fills energy to 1000, grants a shield and extra
/// acceleration, and stops normal gas use and energy gain. It also starts the giant animation and
/// camera boom. While active, Update drains energy over the buff's life and plays the end animation
/// near the end; StopEffects undoes each change and reports destroyed cars. SetParam can override
/// acceleration and energy drain before activation, and ResetParam restores the defaults.
/// </summary>
public class LargerTransBuffer : BufferItem
{
	public const float DefaultAdditionAccel = 3.0f;

	/// <summary>
	/// Energy drained per second; the default 166.67 empties 1000 in about 6 units of life, and
	/// PlayEffects sets it to 1000 divided by the given life, so life 8 gives 125.
	/// </summary>
	private FloatCrypto gasConsumeSpeed = new FloatCrypto(166.67f);

	private float Acceleration = 50f;

	private FloatCrypto additionAccel = new FloatCrypto(3.0f);

	private BoolCrypto consumeEnergy = new BoolCrypto(true);

	private bool tweenFinish = true;


	public override EBufferType Type { get { return EBufferType.EBT_LARGER_TRANS; } }

	public override void PlayEffects(ssVehicle TheVehicle, UnityEngine.Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		// Setup runs only when not already active; a repeat trigger while active goes only to the
		// base class.
		if (!BActive && EnableEffect)
		{
			if (consumeEnergy.Value)
			{
				GameDataStaticMgr.TriggerEnergyBuffer (Protocol.ConsumePowerEventID.ECPEID_FULLUSED, 1000.0f);
			}

			if (bufferLife != null)
			{
				gasConsumeSpeed.Value = 1000.0f / bufferLife.Value;
			}

			player.AccumulateEnergy = 1000.0f;
			TheVehicle.bHasShield = true;
			TheVehicle.AdditionAccel = additionAccel.Value;
			AccumTime = 0f;
			tweenFinish = true;

			(ssBufferMgr.Instance.GetBufferItem(EBufferType.EBT_MINIBOOST) as MiniBoostBuffer).DisableCoolDown = true;
			ssPlayerVehicle.ForbidEnergyAdd = true;
			(TheVehicle as ssPlayerVehicle).StopGasConsume();
			(TheVehicle as ssPlayerVehicle).EnableCha = false;
			if ((TheVehicle as ssPlayerVehicle).energyBar)
			{
				(TheVehicle as ssPlayerVehicle).energyBar.EnergyFull = false;
			}
			(TheVehicle as ssPlayerVehicle).StartGiant();
			TheVehicle.selfTransform.animation.Play("Giant_Start_01");

			ssMainCamera.Instance.Boom(3.0f, true);

			if (ssGameWorld.Instance != null && ssGameWorld.Instance.IsInDFBossMode)
			{
				ssAudioManager.Instance.playEffect(SoundEffectType.Rush_miniboost, UnityEngine.Vector3.zero, false);
			}

			if (GameDataStaticMgr.Instance != null)
			{
				// Baseline for the destroyed-car count that StopEffects subtracts.
				bufferGain.LargerTransDestroyCarNum = GameDataStaticMgr.Instance.mGainThisGame.LargerTransDestroyCarNum;
			}
		}
		base.PlayEffects(TheVehicle, eventPos, bufferLife, byVehicleSkill);
	}

	protected override void Update ()
	{
		if (BActive)
		{
			// Re-applied every frame so the boost holds even if other code changes AdditionAccel,
			// such as MiniBoostBuffer easing it toward zero.
			Target.AdditionAccel = additionAccel.Value;
			// tweenFinish makes the end animation play once, when life first drops below
			// BufferEffectPreEndTime.
			if (tweenFinish && BufferLife < BufferEffectPreEndTime)
			{
				tweenFinish = false;
				Target.selfTransform.animation.Play("Giant_End_01");
			}

			if (consumeEnergy.Value)
			{
				(Target as ssPlayerVehicle).AccumulateEnergy -= gasConsumeSpeed.Value * UnityEngine.Time.deltaTime;
				(Target as ssPlayerVehicle).UpdateEnergyBar(false);
			}
			else
			{
				(Target as ssPlayerVehicle).AccumulateEnergy = 0.0f;
			}
		}
		
		base.Update ();
	}

	public override void StopEffects()
	{
		if (EnableEffect)
		{
			ssPlayerVehicle.Instance.ClearNearNpcCar(1.0f);
			Target.selfTransform.animation.Stop("Giant_Start_01");
			Target.selfTransform.animation.Stop("Giant_End_01");
			Target.bHasShield = false;
			// Resetting scale to one undoes the giant size.
			Target.selfTransform.localScale = ssUtil.OneVect;
			ssPlayerVehicle.ForbidEnergyAdd = false;
			(Target as ssPlayerVehicle).ResumeGasConsume();
			if (BActive)
			{
				(Target as ssPlayerVehicle).EnableCha = true;
			}
			(Target as ssPlayerVehicle).AccumulateEnergy = 0.0f;
			Target.AdditionAccel = 0.0f;
			(Target as ssPlayerVehicle).UpdateEnergyBar(true);
			ssMainCamera.Instance.Boom(0, false);

			if (GameDataStaticMgr.Instance != null)
			{
				GameDataStaticMgr.AddItemEffectInfo(Type, AccumTime, GameDataStaticMgr.Instance.mGainThisGame.LargerTransDestroyCarNum - bufferGain.LargerTransDestroyCarNum,0);
			}
		}
		
		base.StopEffects();
	}

	public override float GetAcceleration(float fCurrentSpeed)
	{
		if (PlayerInfo.StartGameDataParam != null)
		{
			// The force is stored in thousandths, so 50000 gives 50; without start data the field
			// default of 50 is used.
			return (float)PlayerInfo.StartGameDataParam.stVehicleParam.dwBigBoostForce / 1000.0f;
		}
		else
		{
			return Acceleration;
		}
	}

	public override void SetParam(params object[] param)
	{
		// Expects exactly two entries, a float acceleration and a bool for energy drain; a null
		// entry keeps the current value and any other length is ignored.
		if (param != null && param.Length == 2)
		{
			if (param[0] != null)
			{
				additionAccel.Value = (float)param[0];
			}
			if (param[1] != null)
			{
				consumeEnergy.Value = (bool)param[1];
			}
		}
	}

	protected override void ResetParam()
	{
		// Restores the same defaults as the field initialisers.
		additionAccel.Value = 3f;
		consumeEnergy.Value = true;
	}
}
