using UnityEngine;

/// <summary>
/// Possession state of a player vehicle (the object "PossessData" of the car prefab). The
/// player's own car is Native; a possessed truck's player vehicle drives with bPossessNPC set
/// until PossessPower runs out, then hands back to Self.
/// </summary>
public class PlayerPossess : MonoBehaviour
{
    public bool Native = true;

    /// <summary>
    /// Seconds a possession lasts at an AntiPossess of 1.
    /// </summary>
    public float MaxPossessTime = 10.0f;

    [System.NonSerialized]
    public bool bPossessNPC = false;
    [System.NonSerialized]
    public float MaxPossessPower = 0.0f;
    [System.NonSerialized]
    public float PossessPower = 0.0f;
    [System.NonSerialized]
    public float AntiPossess = 1.0f;

    /// <summary>
    /// The car the player came from and goes back to.
    /// </summary>
    [System.NonSerialized]
    public ssPlayerVehicle Self = null;

    /// <summary>
    /// Shown while the player possesses this vehicle.
    /// </summary>
    public GameObject Effect;
    public float EffectRecycleDelay = 1.0f;

    public void PlayEffect()
    {
        CancelInvoke("RecycleEffect");
        if (Effect != null)
        {
            Effect.SetActiveRecursively(true);
        }
    }

    public void DelayRecycleEffect()
    {
        Invoke("RecycleEffect", EffectRecycleDelay);
    }

    void RecycleEffect()
    {
        if (Effect != null)
        {
            Effect.SetActiveRecursively(false);
        }
    }
}
