using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Possession data of a traffic car (the object "PossessData" of the car prefab). A car that can
/// be possessed (a truck) is driven by the player through its own player vehicle, made once per
/// race from PlayerVehicleTemplate and shared by every car of that template.
/// </summary>
public class NPCPossess : MonoBehaviour
{
    public bool CanBePossessed = false;

    /// <summary>
    /// How fast the possession runs out: the player's possess time is scaled by it and the power
    /// drains by it each second.
    /// </summary>
    public float AntiPossess = 1.0f;

    /// <summary>
    /// Speed kept when the player switches into this car.
    /// </summary>
    public float SpeedFactor = 1.0f;

    /// <summary>
    /// Buffers the player gets while driving this car.
    /// </summary>
    public EBufferType[] Buffers = new EBufferType[0];

    public GameObject PlayerVehicleTemplate;

    private static Dictionary<GameObject, ssPlayerVehicle> mPlayerVehicles = new Dictionary<GameObject, ssPlayerVehicle>();

    public ssPlayerVehicle PlayerVehicle
    {
        get
        {
            if (PlayerVehicleTemplate == null)
            {
                return null;
            }

            ssPlayerVehicle vehicle = null;
            if (!mPlayerVehicles.TryGetValue(PlayerVehicleTemplate, out vehicle) || vehicle == null)
            {
                GameObject go = ssGameWorld.Instance.Duplicate(PlayerVehicleTemplate, null);
                vehicle = go.GetComponent<ssPlayerVehicle>();
                mPlayerVehicles[PlayerVehicleTemplate] = vehicle;
            }
            return vehicle;
        }
    }

    /// <summary>
    /// Forgets the player vehicles made for possessed cars; they go with the race scene.
    /// </summary>
    public static void Reset()
    {
        mPlayerVehicles.Clear();
    }
}
