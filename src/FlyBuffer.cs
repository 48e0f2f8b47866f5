/*
 * Turns the player into a flying vehicle. On the first enabled activation it sets the speed
 * coefficient so that the top speed becomes m_MaxSpeed, turns collision off, adds acceleration,
 * zooms and shakes the camera, enters fly mode and pauses gas use. StopEffects reverses these
 * steps only while enabled and active, before the base stop clears BActive. SetParam can turn off
 * coin generation for one run, and ResetParam restores it after stop.
 */
using UnityEngine;

public class FlyBuffer : BufferItem 
{
	public float	m_MaxSpeed = 140.0f;
	public float	Acceleration = 50.0f;
	
	private BoolCrypto	generateCoin = new BoolCrypto(true);
	
	public override EBufferType Type 
	{
		get { return EBufferType.EBT_FLY; }
	}
	
	public override void PlayEffects (ssVehicle TheVehicle, Vector3 eventPos, FloatCrypto bufferLife = null, bool byVehicleSkill = false)
	{
		ssPlayerVehicle	player = (ssPlayerVehicle)TheVehicle;
		
		if(mEnableEffect.Value == true && BActive == false)
		{
			// Example: m_MaxSpeed 140 on a vehicle whose MaxSpeed is 200 gives a coefficient of
			// 0.7.
			TheVehicle.CustomSpeedCoef	= m_MaxSpeed / TheVehicle.MaxSpeed;
			TheVehicle.EnableCollision = false;
			TheVehicle.RestCollisionStayTime = -1.0f;
			TheVehicle.AdditionAccel = Acceleration;
			
			ssMainCamera.Instance.Boom(0.0f, true);

			GameWorld.PlayCamShake(true,"Boost_Shake",0.4f);
			
			if(bufferLife != null)
			{
				// Fly mode uses the caller's life when one is given, and BufferDuration otherwise.
				player.EnterFlyMode(bufferLife.Value, m_MaxSpeed, generateCoin.Value);
			}
			else
			{
				player.EnterFlyMode(BufferDuration, m_MaxSpeed, generateCoin.Value);
			}
			
			player.StopGasConsume();
			
			if(ssRacer.Instance != null)
			{
				// Haste fly is disabled during the flight unless one is already in progress.
				// StopEffects ends it or enables it again.
				if(!ssRacer.Instance.IsInHasteFly)
				{
					ssRacer.Instance.SetHasteFlyEnableState(false);
				}
			}
		}
		
		base.PlayEffects (TheVehicle, eventPos, bufferLife, byVehicleSkill);
	}
	
	public override void StopEffects ()
	{
		if(mEnableEffect.Value == true && BActive == true)
		{
			ssPlayerVehicle	player = (ssPlayerVehicle)Target;
			Target.CustomSpeedCoef	= 1.0f;
			Target.EnableCollision = true;
			Target.AdditionAccel = 0.0f;
			
			ssMainCamera.Instance.Boom(0.0f, false);
			
			GameWorld.PlayCamShake(false,"Boost_Shake",0.4f);
			
			player.LeaveFlyMode();
			
			player.ResumeGasConsume();

			// While paused, the time scale is left alone.
			if(!ssGame.Paused)
				Time.timeScale = 1.0f;
			
			if(ssRacer.Instance != null)
			{
				if(ssRacer.Instance.IsInHasteFly)
				{
					ssRacer.Instance.StopHasteFly();
				}
				else
				{
					ssRacer.Instance.SetHasteFlyEnableState(true);
				}
			}
			
		}
		
		base.StopEffects();
	}
	
	public override void SetParam (params object[] param)
	{
		// Only a call with exactly one bool argument changes coin generation. Anything else is
		// ignored.
		if(param != null && param.Length == 1)
		{
			//只用了第1个参数
			if(param[0] is bool)
			{
				generateCoin.Value = (bool)param[0];
			}
			
		}
	}
	
	protected override void ResetParam ()
	{
		generateCoin.Value = true;
	}
}
