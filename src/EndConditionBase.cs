using UnityEngine;

/// <summary>
/// One way a station race ends (the end conditions of the stage's rate config). StationModeManager
/// updates each condition every frame until the race has ended; a condition that is met sets
/// ssGameWorld.EndByStationCondition, and the world then plays the game over. Whether the race is
/// won is judged from the win conditions, not here.
/// </summary>
public class EndConditionBase
{
    /// <summary>
    /// The threshold of the condition, in the units of StationModeManager.GetStationData.
    /// </summary>
    protected uint mParamValue = 0;

    public virtual void Initialize(uint paramValue)
    {
        mParamValue = paramValue;
    }

    public virtual void Update(float deltaTime)
    {
        if (ssGameWorld.Instance != null && !ssGameWorld.Instance.EndByStationCondition && IsMet())
        {
            ssGameWorld.Instance.EndByStationCondition = true;
        }
    }

    /// <summary>
    /// Whether the race state meets the condition now.
    /// </summary>
    protected virtual bool IsMet()
    {
        return false;
    }

    protected static float GetStationData(Protocol.ENMCONDPARAMTYPE type)
    {
        return ssGameWorld.Instance.StationModeMgr.GetStationData(type);
    }
}
