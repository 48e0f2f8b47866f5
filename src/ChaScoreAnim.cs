/*
 * Colours a combo label from ChaColorCfg by the current combo, then runs the base label animation.
 * Awake derives playerChaMax from the vehicle ID, and Update picks entry Combo-1, capped at
 * playerChaMax-1.
 */
using UnityEngine;

public class ChaScoreAnim : LabelScoreAnim
{
    public ChaColorCfg chaColorCfg;

    /// <summary>
    /// Replaced in Awake by the value derived from the vehicle ID.
    /// </summary>
    private int playerChaMax = 3;

    ssScoreMgr _scoreMgr;
    ssScoreMgr scoreMgr
    {
        get
        {
            if (_scoreMgr == null)
            {
                _scoreMgr = ssScoreMgr.Instance;
            }
            return _scoreMgr;
        }
    }

	protected override void Update()
    {
	    // index is held at 0 when Combo is 0, so a zero combo shows the first colour.
	    int index = Mathf.Max(scoreMgr.Combo - 1, 0);
        if (chaColorCfg != null)
        {
            // With playerChaMax 5, combo 7 gives index 6, which caps to entry 4, while combo 2
            // uses entry 1; chaColors needs at least playerChaMax entries.
            if (index + 1 >= playerChaMax)
            {
                label.color01 = chaColorCfg.chaColors[playerChaMax - 1].upColor;
                label.color = chaColorCfg.chaColors[playerChaMax - 1].downColor;
            }
            else
            {
                label.color01 = chaColorCfg.chaColors[index].upColor;
                label.color = chaColorCfg.chaColors[index].downColor;
            }
        }
        base.Update();
	}

    protected override void Awake()
    {
        playerChaMax = getChaMax();
        base.Awake();
    }

    /// <summary>
    /// Maps the last decimal digit of VehicleID: 0 gives 3, 1 gives 5, 2 gives 7, any other digit
    /// gives 10.
    /// </summary>
    int getChaMax()
    {
        ssPlayerVehicle vehicle = ssPlayerVehicle.Instance;
        uint vehicleLevel = vehicle.VehicleID % 10;
        int tempChaMax = 3;
        if (vehicleLevel != (uint)0)
        {
            if (vehicleLevel == 1)
            {
                tempChaMax = 5;
            }
            else if (vehicleLevel == 2)
            {
                tempChaMax = 7;
            }
            else
            {
                tempChaMax = 10;
            }
        }
        return tempChaMax;
    }
}
