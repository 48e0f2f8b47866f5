using UnityEngine;

/// <summary>
/// Turns the show room (and the car in it) about its vertical axis while a finger drags across
/// the screen; the turn eases out after the finger is lifted. Garage and Arsenal switch it on and
/// off with the EnableCarRot / DisableCarRot messages.
/// </summary>
public class CarRot : MonoBehaviour
{
    public float DegreesPerPixel = 0.3f;
    public float Damping = 5.0f;

    private bool mEnable = true;
    private float mSpeed = 0.0f;

    void EnableCarRot()
    {
        mEnable = true;
    }

    void DisableCarRot()
    {
        mEnable = false;
        mSpeed = 0.0f;
    }

    void Update()
    {
        if (!mEnable)
        {
            return;
        }

        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved && Time.deltaTime > 0.0f)
        {
            mSpeed = -Input.GetTouch(0).deltaPosition.x * DegreesPerPixel / Time.deltaTime;
        }
        else
        {
            mSpeed = Mathf.Lerp(mSpeed, 0.0f, Damping * Time.deltaTime);
        }

        if (mSpeed != 0.0f)
        {
            transform.Rotate(0.0f, mSpeed * Time.deltaTime, 0.0f);
        }
    }
}
