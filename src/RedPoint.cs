/*
 * Shows or hides its own GameObject as a notification marker, depending on whether the player
 * profile has the red point for this object's name enabled. In vehicle mode the name is parsed as
 * a vehicle id, and the marker shows if any of the five part ids mapped from it is enabled. Touch
 * clears the same keys.
 */
using UnityEngine;

public class RedPoint : MonoBehaviour
{
    GameObject CachedGO = null;
    bool bVehicle = false;

    void Awake()
    {
        CachedGO = gameObject;
    }

    void OnEnable()
    {
        // Refreshes at once on enable rather than waiting for the next frame.
        Update();
    }

    public void Update()
    {
        // With no profile, the marker keeps whatever active state it had.
        if (ssPlayerProfile.Instance != null)
        {
            bool bFlag = false;

            if (IsVehicle)
            {
                uint vehicleId = 0;
                // A name that is not an unsigned number leaves bFlag false, which hides the
                // marker.
                if (uint.TryParse(name, out vehicleId))
                {
                    for (byte PartType = 0; PartType < 5; PartType++)
                    {
                        uint VehiclePart = ssVehicleInfo.MappingID(vehicleId, PartType);
                        if (ssPlayerProfile.Instance.IsRedPointEnable(VehiclePart.ToString()))
                        {
                            bFlag = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                bFlag = ssPlayerProfile.Instance.IsRedPointEnable(name);
            }

            CachedGO.SetActiveRecursively(bFlag);
        }
    }

    // Make red point sign invisible
    public static void Touch(string Name, bool Vehicle = false)
    {
        // Touch only clears profile state; each marker picks up the change on its next Update.
        if (Vehicle)
        {
            uint vehicleId = 0;
            if (uint.TryParse(Name, out vehicleId))
            {
                for (byte PartType = 0; PartType < 5; PartType++)
                {
                    uint VehiclePart = ssVehicleInfo.MappingID(vehicleId, PartType);
                    ssPlayerProfile.Instance.TouchRedPoint(VehiclePart.ToString());
                }
            }
        }
        else
        {
            ssPlayerProfile.Instance.TouchRedPoint(Name);
        }
    }

    public bool IsVehicle
    {
        get { return bVehicle; }
        set { bVehicle = value; }
    }
}
