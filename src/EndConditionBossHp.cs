using UnityEngine;

/// <summary>
/// Ends the race when the boss's HP, as a per-mille share of its full HP, falls to the given
/// value, or when the boss event is over (OnBossEventEnd is one of the boss event's end
/// callbacks). Before the boss is there, the condition waits.
/// </summary>
public class EndConditionBossHp : EndConditionBase
{
    private bool mBossEventEnded = false;

    public override void Initialize(uint paramValue)
    {
        base.Initialize(paramValue);
        mBossEventEnded = false;
    }

    public void OnBossEventEnd()
    {
        mBossEventEnded = true;
    }

    protected override bool IsMet()
    {
        if (mBossEventEnded)
        {
            return true;
        }
        ssGameWorld world = ssGameWorld.Instance;
        if (world.EventManager == null || world.EventManager.BossMecha == null)
        {
            return false;
        }
        return GetStationData(Protocol.ENMCONDPARAMTYPE.ECPT_BOSSHP) <= mParamValue;
    }
}
