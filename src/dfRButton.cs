/*
 * Copies OnPress events into a static Pressed flag shared by all instances, kept apart from
 * dfLButton's flag.
 */
using UnityEngine;

public class dfRButton : MonoBehaviour 
{
	public static bool	Pressed;
	
	void OnPress( bool isPressed )
	{
		Pressed = isPressed;
	}
}
