/*
 * Fits this object's camera viewport to the screen rectangle spanned by the arsenal menu's
 * main-weapon anchor points, after a 0.1 s Invoke delay.
 */
using UnityEngine;

public class ArsenalWeaponCameraAdapter : MonoBehaviour
{
    static ArsenalWeaponCameraAdapter m_Instance = null;
    public static ArsenalWeaponCameraAdapter Instance
    {
        get { return m_Instance; }
    }
	void Awake () {
        m_Instance = this;
	}

    public void PrepareAdjustViewPortRect()
    {
        Invoke("AdjustViewPortRect", 0.1f);
    }

    void AdjustViewPortRect()
    {
        Vector3 pointLeftDown = ssGame.UICamera.WorldToScreenPoint(MenuComponent<MenuArsenal>.Instance.m_MainWeaponAnchorPointLB.transform.position);
        Vector3 pointRightTop = ssGame.UICamera.WorldToScreenPoint(MenuComponent<MenuArsenal>.Instance.m_MainWeaponAnchorPointRT.transform.position);

        // Width and height come from the corner difference: corners at x 100 and 740 on a
        // 1280-wide screen give x 0.078 and width 0.5.
        float rate_X = pointLeftDown.x / Screen.width;
        float rate_Y = pointLeftDown.y / Screen.height;

        float rate_W = (pointRightTop.x - pointLeftDown.x) / Screen.width;
        float rate_H = (pointRightTop.y - pointLeftDown.y) / Screen.height;

        Camera cameraWeapon = transform.GetComponent<Camera>();
        cameraWeapon.rect = new Rect(rate_X, rate_Y, rate_W, rate_H);
    }
}
