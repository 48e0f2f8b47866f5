using UnityEngine;

/// <summary>
/// Ends the race when the player has run the given mileage.
/// </summary>
public class EndConditionMileageLimit : EndConditionBase
{
    protected override bool IsMet()
    {
        return GetStationData(Protocol.ENMCONDPARAMTYPE.ECPT_MILAGE) >= mParamValue;
    }
}
