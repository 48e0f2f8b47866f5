using System.Collections.Generic;

/// <summary>
/// A round of rocket fire at the player is dodged perfectly when none of its rockets
/// hits. The player reports every round in which it was hit.
/// </summary>
public class PerfectDodgeChecker
{
    private List<int> mFailedRounds = new List<int>();

    public void SetPerfectDodgeFailed(int round)
    {
        if (!mFailedRounds.Contains(round))
        {
            mFailedRounds.Add(round);
        }
    }
}
