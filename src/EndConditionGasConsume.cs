using UnityEngine;

/// <summary>
/// Ends the race when the fuel (in thousandths, as GetStationData gives it) has been burnt down
/// to the given amount; a stage with this condition consumes fuel as it runs.
/// </summary>
public class EndConditionGasConsume : EndConditionBase
{
    protected override bool IsMet()
    {
        return GetStationData(Protocol.ENMCONDPARAMTYPE.ECPT_FUEL) <= mParamValue;
    }
}
