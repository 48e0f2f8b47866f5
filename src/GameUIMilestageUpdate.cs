/*
 * Fills a slider with progress toward the next gas station: mileage since the last station divided
 * by the distance to the next one. The distance is looked up again only when the passed-station
 * count changes.
 */
using UnityEngine;

public class GameUIMilestageUpdate : MonoBehaviour
{
    private float NextGasStationLength = 0;
    /// <summary>
    /// Starts at -1 so the first Update fetches a distance for any count of zero or more.
    /// </summary>
    private int currentGaStationIndex = -1;

    private UISlider slider;

	void Start () 
    {
        slider = GetComponent<UISlider>();
	}
	
	void Update () 
    {
        ssPlayerVehicle v = ssPlayerVehicle.Instance;
        if (currentGaStationIndex != v.PassedGasStationCount)
        {
            currentGaStationIndex = ssPlayerVehicle.Instance.PassedGasStationCount;
            
            NextGasStationLength = ssPickupItemManager.Instance.GetStationDistance(currentGaStationIndex + 1);
        }
        
        // 300 units travelled of a 1200-unit gap gives 0.25.
        slider.sliderValue = v.CurGasStationMileage / NextGasStationLength;
	}
}
