using UnityEngine;

/// <summary>
/// The garage show-room camera; its arrow buttons step through the cars of the garage.
/// </summary>
public class ssShowRoomCamera : MonoBehaviour
{
    /// <summary>
    /// Shows the next car (1) or the one before (-1).
    /// </summary>
    public void GetNextCar(int dir)
    {
        if (Garage.Instance != null)
        {
            Garage.Instance.NextCar(dir);
        }
    }
}
