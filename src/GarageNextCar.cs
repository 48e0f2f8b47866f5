using UnityEngine;

/// <summary>
/// Garage button that steps forward one car.
/// </summary>
public class GarageNextCar : MonoBehaviour
{
	public ssShowRoomCamera mainCamera = null;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnClick()
	{
		mainCamera.GetNextCar(1);
	}	
}
