/*
 * Each frame scales the player vehicle's forward velocity by 3.6, rounds it, and rewrites the
 * label only when the rounded value changes.
 */
using UnityEngine;

/// <summary>
/// Displays the speed of the vehicle.
/// </summary>
public class GameUIUpdateSpeed : MonoBehaviour
{
	protected int				lastSpeed;
	UILabel						label;
	
	public GameUIUpdateSpeed()
	{
	}
	
	void Start()
	{
		label = GetComponent<UILabel>();
	}
	
	void Update()
	{
		int speed		= Mathf.RoundToInt(ssPlayerVehicle.Instance.Velocity.z * (3600.0f / 1000.0f));
		
		if(speed < -1000)
			return;
		if (speed != lastSpeed) {
			lastSpeed		= speed;
			// Shows the magnitude, so -20 displays as 20.
			label.text = Mathf.Abs(lastSpeed).ToString();
		}
	}

}
