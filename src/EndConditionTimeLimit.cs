using UnityEngine;

/// <summary>
/// Ends the race when the time limit (seconds) since the count-down is up.
/// </summary>
public class EndConditionTimeLimit : EndConditionBase
{
    protected override bool IsMet()
    {
        // The station time is kept in milliseconds.
        return GetStationData(Protocol.ENMCONDPARAMTYPE.ECPT_RUNTIME) >= mParamValue * 1000f;
    }
}
