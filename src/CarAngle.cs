using UnityEngine;

/// <summary>
/// On the garage show room root: the room may be turned by touch while the garage is in view,
/// and it faces its first angle again when the garage leaves the view.
/// </summary>
public class CarAngle : MonoBehaviour
{
    public CarRot m_CarRot;

    private Quaternion mOrigRotation = Quaternion.identity;
    private bool mHasOrig = false;

    void InView()
    {
        if (m_CarRot != null)
        {
            if (!mHasOrig)
            {
                mOrigRotation = m_CarRot.transform.localRotation;
                mHasOrig = true;
            }
            m_CarRot.enabled = true;
        }
    }

    void OutView()
    {
        if (m_CarRot != null)
        {
            m_CarRot.enabled = false;
            if (mHasOrig)
            {
                m_CarRot.transform.localRotation = mOrigRotation;
            }
        }
    }

    void EnableCarRot()
    {
        if (m_CarRot != null)
        {
            m_CarRot.enabled = true;
        }
    }

    void DisableCarRot()
    {
        if (m_CarRot != null)
        {
            m_CarRot.enabled = false;
        }
    }
}
