/*
 * When the mine reaches the ground, OnHitGround hides every child renderer if HideBase is set and
 * spawns a pooled Stick effect parented to the bullet. OnRecycle undoes both, so the bullet comes
 * back visible and without a stick when it is reused.
 */
using UnityEngine;

public class BulletMine : MonoBehaviour
{
    public ssObjectPool Stick;
    public bool HideBase = true;

    BulletBase bulletBase = null;
    GameObject StickInst = null;

    void Start()
    {
        bulletBase = GetComponent<BulletBase>();
    }

    void SetVisible(bool bVisible)
    {
        Renderer[] rends = GetComponentsInChildren<Renderer>();
        foreach (Renderer rend in rends)
        {
            if (rend)
            {
                rend.enabled = bVisible;
            }            
        }
    }

    public void OnHitGround()
    {
        if (HideBase)
        {
            SetVisible(false);
        }

        if (Stick)
        {
            StickInst = Stick.Alloc(transform.position, Quaternion.identity);
            StickInst.transform.parent = bulletBase.transform;
        }
    }

    public void OnRecycle()
    {
        if (StickInst)
        {
            // Detached first so that it stops following the bullet once it is back in its pool.
            StickInst.transform.parent = null;
            StickInst.GetComponent<ssObjectPool>().Recycle();
            StickInst = null;
        }

        if (HideBase)
        {
            SetVisible(true);
        }
    }
}
