using UnityEngine;

/// <summary>
/// Marks where a rocket of the boss's fire lands; BoomRound is the round of fire it belongs to, so
/// a hit can be told to the player's PerfectDodgeChecker.
/// </summary>
public class BoomTarget : MonoBehaviour
{
    public int BoomRound = 0;
}
