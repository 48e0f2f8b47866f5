using UnityEngine;

/// <summary>
/// On the arsenal show room root: the room may be turned by touch while the arsenal is in view,
/// and it faces its first angle again when the arsenal leaves the view.
/// </summary>
public class WeaponCarAngle : MonoBehaviour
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
}
