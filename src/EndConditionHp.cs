using UnityEngine;

/// <summary>
/// Ends the race when the player's HP, as a per-mille share of the full tank, falls to the given
/// value.
/// </summary>
public class EndConditionHp : EndConditionBase
{
    protected override bool IsMet()
    {
        return GetStationData(Protocol.ENMCONDPARAMTYPE.ECPT_HP) <= mParamValue;
    }
}
