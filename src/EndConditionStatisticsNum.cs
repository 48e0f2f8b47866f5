using UnityEngine;

/// <summary>
/// A count of the race (combos, gems, hits ...) against a threshold. With "less or equal" the race
/// ends once the count goes above it; with "greater or equal", once the count reaches it.
/// </summary>
public class EndConditionStatisticsNum : EndConditionBase
{
    private Protocol.ENMCONDPARAMTYPE mParamType = Protocol.ENMCONDPARAMTYPE.ECPT_MILAGE;
    private int mParamOp = Protocol.ProtocolMacros.EPRT_LESS_EQUAL;

    public void Initialize(Protocol.JudgeCond cond)
    {
        base.Initialize(cond.dwParamValue);
        mParamType = (Protocol.ENMCONDPARAMTYPE)cond.bParamType;
        mParamOp = cond.bParamOp;
    }

    protected override bool IsMet()
    {
        float value = GetStationData(mParamType);
        if (mParamOp == Protocol.ProtocolMacros.EPRT_LESS_EQUAL)
        {
            return value > mParamValue;
        }
        return value >= mParamValue;
    }
}
