/*
 * Switches a transforming vehicle between robot and car forms. During a transform both forms are
 * shown: going to car crossfades the robot and plays the car, and going to robot crossfades the
 * car instead. The shadow always plays the same clip. Any other animation type goes only to the
 * robot, and only while the robot form is active. Start and OnEnable both reset to robot form.
 */
using UnityEngine;

public class Transform_Garage : MonoBehaviour
{
	public TransformAnimMode	robotMode;
	public TransformAnimMode	carMode;
	public TransformAnimMode	shadowMode;
	/// <summary>
	/// Which form receives the animation types handled by the default case; set by the two
	/// transform cases.
	/// </summary>
	bool	robotActive		=	true;
	public float lastTime;
	
	void Update()
	{
		
	}
	
	void Start()
	{
		SetTransformState(TransformAnimType.TR_CTR,true);
		// Shows both forms for the car-to-robot clip, then hides the car immediately.
		ActiveTransformMode(TransformModeState.TRS_ROBOT);
	}
	
	void OnEnable()
	{
		SetTransformState(TransformAnimType.TR_CTR,true);
		ActiveTransformMode(TransformModeState.TRS_ROBOT);
	}
	
	public void ActiveTransformMode(TransformModeState modeState)
	{
		
		// Any state not listed here leaves both forms as they are.
		switch(modeState)
		{
			case TransformModeState.TRS_BOTH:
				carMode.gameObject.SetActiveRecursively(true);
				robotMode.gameObject.SetActiveRecursively(true);
				break;
			
			case TransformModeState.TRS_CAR:
			
				carMode.gameObject.SetActiveRecursively(true);
				robotMode.gameObject.SetActiveRecursively(false);
				break;
			
			
			case TransformModeState.TRS_ROBOT:
				carMode.gameObject.SetActiveRecursively(false);
				robotMode.gameObject.SetActiveRecursively(true);
				break;
		
		
		}
	}
	
	public void SetTransformState(TransformAnimType animType,bool isCrossfade = true)
	{
		
		switch(animType)
		{
			case TransformAnimType.TR_RTC:
						ActiveTransformMode(TransformModeState.TRS_BOTH);
				

						if(isCrossfade)
						{	

							robotMode.CrossfadeAnim(animType);
							carMode.PlayAnim(animType);
						}

						else	
						{
							robotMode.PlayAnim(animType);
							carMode.PlayAnim(animType);
						}
						shadowMode.PlayAnim(animType);
						robotActive	=	false;
						
						break;	
						
			case TransformAnimType.TR_CTR:
						ActiveTransformMode(TransformModeState.TRS_BOTH);

						if(isCrossfade)
						{	
							robotMode.PlayAnim(animType);
							carMode.CrossfadeAnim(animType);
						}
						else	
						{
							robotMode.PlayAnim(animType);
							carMode.PlayAnim(animType);
						}

						shadowMode.PlayAnim(animType);

						robotActive	=	true;
						
						// Calls DelayDeactiveCarMode by name after 0.8 seconds, giving the car
						// form time to play its clip.
						Invoke("DelayDeactiveCarMode",0.8f);
						
						break;
			default:
						if(robotActive)
						{
							if(isCrossfade)
							{
								robotMode.CrossfadeAnim(animType);
							}
							else	
							{
								robotMode.PlayAnim(animType);
							
							}
						}
						
						break;	
			
		}
	
	}
}
