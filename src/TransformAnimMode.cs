/*
 * Plays clips on one Animation component for a form of a transforming vehicle. Clip names and
 * blend times are looked up with TransformAnimType cast to int, so both arrays need an entry for
 * every value used. SetModeState forwards the mode to whichever owner is assigned.
 */
using UnityEngine;

public class TransformAnimMode : MonoBehaviour
{
	public ssTransformVehicle transformVehicle;
	public	Transform_Garage		transGarage;
	public bool		isRobot = true;
	AnimationState	robotRun;
	public string[]	animName;
	public float[]	blendTime;
	Animation thisAnim;
	
	void Awake()
	{
		thisAnim =	animation;
		
		if(isRobot)
		{
			// The run clip is only cached for the robot form; Update scales its speed.
			robotRun	= thisAnim[animName[(int)TransformAnimType.TR_RUN]];
		}
	}
	
	void Update()
	{
		if(isRobot && robotRun !=null)
		{
			float velFactor = 0.015f * ssPlayerVehicle.Instance.Velocity.z;
			// Playback speed follows player speed. At 60 it is 0.9, and at 100 it is 1.5, which is
			// clamped to 1.15.
			float speed		= Mathf.Clamp(velFactor,0.65f,1.15f);
			robotRun.speed	= speed;
		}
	}
	
	public void PlayAnim(TransformAnimType animType = default(TransformAnimType))
	{
		if(thisAnim)
			thisAnim.Play(animName[(int)animType], PlayMode.StopAll);
	}
	
	public void CrossfadeAnim(TransformAnimType animType = default(TransformAnimType))
	{
		int index		=	(int)animType;
		if(thisAnim)
			thisAnim.CrossFade(animName[index],blendTime[index]);
		
	}

	public void SetModeState(TransformModeState modeState)
	{
		if(transformVehicle)
			transformVehicle.ActiveTransformMode(modeState);
		
		if(transGarage)
			transGarage.ActiveTransformMode(modeState);
	}
}
