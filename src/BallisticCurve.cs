using UnityEngine;

/// <summary>
/// Throws its object along a parabola so that it lands on a world position after the given time,
/// optionally spinning it about its up axis on the way.
/// </summary>
public class BallisticCurve : MonoBehaviour
{
    public float Gravity = 30.0f;

    private Vector3 velocity = Vector3.zero;
    private Vector3 targetPos = Vector3.zero;
    private float leftTime = 0.0f;
    private float spinSpeed = 0.0f;
    private bool bFlying = false;

    /// <summary>
    /// The start velocity is the one that reaches targetPos after flyTime seconds under Gravity.
    /// spinSpeed is in degrees per second and is used only when bSpin is set.
    /// </summary>
    public void Launch(Vector3 _targetPos, float flyTime, float _spinSpeed, bool bSpin)
    {
        targetPos = _targetPos;
        leftTime = Mathf.Max(flyTime, 0.01f);
        spinSpeed = bSpin ? _spinSpeed : 0.0f;

        Vector3 delta = targetPos - transform.position;
        velocity = delta / leftTime;
        velocity.y += 0.5f * Gravity * leftTime;
        bFlying = true;
    }

    void Update()
    {
        if (!bFlying)
        {
            return;
        }

        float dt = Mathf.Min(Time.deltaTime, leftTime);
        leftTime -= dt;
        Vector3 step = velocity * dt;
        step.y -= 0.5f * Gravity * dt * dt;
        velocity.y -= Gravity * dt;
        transform.position += step;
        if (spinSpeed != 0.0f)
        {
            transform.Rotate(0.0f, spinSpeed * dt, 0.0f);
        }

        // The last step lands it exactly on the target.
        if (leftTime <= 0.0f)
        {
            transform.position = targetPos;
            bFlying = false;
        }
    }
}
