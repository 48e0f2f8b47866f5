/*
 * Fits this object's camera viewport to the screen area between the arsenal menu's max-level
 * anchor points, 0.1 s after PrepareAdjustViewPortRect is called.
 */
using UnityEngine;

public class ArsenalBulletCameraAdapter : MonoBehaviour
{
    static ArsenalBulletCameraAdapter m_Instance = null;
    public static ArsenalBulletCameraAdapter Instance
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
        Vector3 pointLeftDown = ssGame.UICamera.WorldToScreenPoint(MenuComponent<MenuArsenal>.Instance.m_MaxLevelAnchorPointLB.transform.position);
        Vector3 pointRightTop = ssGame.UICamera.WorldToScreenPoint(MenuComponent<MenuArsenal>.Instance.m_MaxLevelAnchorPointRT.transform.position);

        // Pixels become viewport fractions: on 1280x720 with corners (320,180) and (960,540) the
        // rect is (0.25, 0.25, 0.5, 0.5).
        float rate_X = pointLeftDown.x / Screen.width;
        float rate_Y = pointLeftDown.y / Screen.height;

        float rate_W = (pointRightTop.x - pointLeftDown.x) / Screen.width;
        float rate_H = (pointRightTop.y - pointLeftDown.y) / Screen.height;

        Camera cameraBullet = transform.GetComponent<Camera>();
        cameraBullet.rect = new Rect(rate_X, rate_Y, rate_W, rate_H);
    }
}
