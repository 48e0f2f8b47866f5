/*
 * Exposes camera animation, camera shake, time scale and start-effect calls as public methods that
 * forward to the ssGameWorld, Time and ssPlayerVehicle singletons.
 */
using UnityEngine;public class FlyCamShake : MonoBehaviour {
	
	public void PlayStartShake(string animName = "Explosion_Shake")
	{
		ssGameWorld.Instance.PlayCameraAnim(animName, 1.0f);
	}
	
	public void PlayFlyShake()
	{
		ssGameWorld.Instance.PlayCamShake(true, "Fly_Shake01", 1.0f);
	}
	
	public void StopFlyShake()
	{
		ssGameWorld.Instance.PlayCamShake(false, "Fly_Shake01", 0.4f);
	}

    public void SetFlyTimeScale(float Scale)
    {
		// Time.timeScale is global, so the new scale slows or speeds all scaled time until it is
		// set again; 0 pauses it.
		Time.timeScale=Scale;
    }
	
	public void StartEffect()
	{
		ssPlayerVehicle.Instance.PlayStartEffect();
	}
}
