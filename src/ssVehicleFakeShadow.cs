using UnityEngine;

/// <summary>
/// The flat shadow under a car. It rides with the car, and while the car is in the air it stays
/// down at the ground height the car last found (Ground).
/// </summary>
public class ssVehicleFakeShadow : MonoBehaviour
{
    public float Ground = 0f;
    public bool IsJumping = false;

    private Vector3 mRestLocalPosition = Vector3.zero;

    void Awake()
    {
        mRestLocalPosition = transform.localPosition;
    }

    void LateUpdate()
    {
        if (IsJumping)
        {
            Vector3 pos = transform.position;
            pos.y = Ground;
            transform.position = pos;
        }
        else
        {
            transform.localPosition = mRestLocalPosition;
        }
    }
}
