using UnityEngine;

/// <summary>
/// Ends the race when the player passes a check point (a new stage of the run) slower than the
/// given speed in km/h. The rule's own settings (LogicCPSpeed) hold nothing this check needs.
/// </summary>
public class EndConditionCheckPointSpeed : EndConditionBase
{
    private int mPassedCheckPoints = -1;

    public void Initialize(uint paramValue, Protocol.LogicCPSpeed logicCfg)
    {
        base.Initialize(paramValue);
        mPassedCheckPoints = -1;
    }

    protected override bool IsMet()
    {
        ssPlayerVehicle player = ssPlayerVehicle.Instance;
        if (player == null)
        {
            return false;
        }
        int passed = GameDataStaticMgr.PassedCheckPointNum;
        if (mPassedCheckPoints < 0)
        {
            // The check points passed before the first update (skipped stages) are not judged.
            mPassedCheckPoints = passed;
            return false;
        }
        if (passed <= mPassedCheckPoints)
        {
            return false;
        }
        mPassedCheckPoints = passed;
        // Velocity is in metres per second.
        return player.Velocity.z * 3.6f < mParamValue;
    }
}
