using UnityEngine;

/// <summary>
/// Garage button that steps back one car.
/// </summary>
public class GarageForwardCar : MonoBehaviour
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
		mainCamera.GetNextCar(-1);
	}
}
