using UnityEngine;

/// <summary>
/// The coin a gold NPC car carries: it keeps its place relative to the car while the car is alive
/// and stays where it is once the car is gone.
/// </summary>
public class ssFollowCoin : MonoBehaviour
{
    private ssGoldNPCVehicle mTarget = null;
    private Vector3 mOffset = Vector3.zero;

    public void SetFollowTarget(ssGoldNPCVehicle target)
    {
        mTarget = target;
        if (target != null)
        {
            mOffset = transform.position - target.selfTransform.position;
        }
    }

    void LateUpdate()
    {
        if (mTarget == null)
        {
            return;
        }
        if (!mTarget.IsAlive())
        {
            mTarget = null;
            return;
        }
        transform.position = mTarget.selfTransform.position + mOffset;
    }

    void OnDisable()
    {
        mTarget = null;
    }
}
