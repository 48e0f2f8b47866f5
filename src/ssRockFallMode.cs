using UnityEngine;

/// <summary>
/// Counts of the falling-rock section of a race: rocks dodged, rocks hit by the player and rocks
/// hit by NPC cars. Made on first use; Destroy drops it when the race is left.
/// </summary>
public class ssRockFallMode
{
    private static ssRockFallMode mInstance = null;
    public static ssRockFallMode Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new ssRockFallMode();
            }
            return mInstance;
        }
    }

    public int DodgeRockCount = 0;
    public int ColliderRockCount = 0;
    public int npcColliderRockCount = 0;

    public static void Destroy()
    {
        mInstance = null;
    }
}
