using UnityEngine;

/// <summary>
/// Drift set-up of a corner tile, on the object that also carries the RootMotion. Each car that
/// drifts through the corner gets its own copy of this object (AllocCornerRoot) and gives it back
/// at the exit (Recycle). Lane starts are indexed 0 for lane 2 up to 4 for lane -2; the
/// NPC clip names have one entry per lane start, the player ones two (the wide line, then the
/// tight line).
/// </summary>
public class CornerCfg : MonoBehaviour
{
    public GameObject[] animStarters = new GameObject[0];
    public bool bLeftCorner = false;

    /// <summary>
    /// Speeds the drift clips are made for; a car drifting faster plays them faster.
    /// </summary>
    public float DriftSpeed = 40.0f;
    public float NPCDriftSpeed = 40.0f;

    /// <summary>
    /// How fast holding the turn moves the player from the wide line to the tight one.
    /// </summary>
    public float TurnVel = 1.0f;

    public string[] NPCVehicleDriftAnimName = new string[0];
    public string[] PlayerVehicleDriftAnimName = new string[0];

    public GameObject AllocCornerRoot()
    {
        GameObject root = Instantiate(gameObject) as GameObject;
        root.name = gameObject.name;
        return root;
    }

    public void Recycle()
    {
        transform.parent = null;
        Destroy(gameObject);
    }
}
