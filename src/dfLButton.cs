/*
 * Copies OnPress events into one static Pressed flag shared by every instance.
 */
using UnityEngine;

public class dfLButton : MonoBehaviour 
{
	public static bool  Pressed;
	
	void OnPress( bool isPressed )
	{
		Pressed = isPressed;
	}
}
