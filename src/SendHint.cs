/*
 * Drives a BusHint arrow for an object approaching the camera, using the object's depth from
 * CameraA each frame. It registers one hint when the depth enters 110–300 and withdraws it below
 * 110. switchOn and destroyOn pair each AddHint with a single SubHint, and OnDisable withdraws a
 * hint that is still registered. The lane comes from local x. The child named Capture is hidden
 * when the player cannot jump or when BeDestroy is set.
 */
using UnityEngine;
using Protocol;

public class SendHint : MonoBehaviour
{
    private BusHint busHins;
    private Transform CachedTM;
    private ssPlayerVehicle playerVehicle;

    private bool switchOn = false;
    private bool destroyOn = false;

    private bool activeHint = true;
    public bool ActiveHint { get { return activeHint; } set { activeHint = value; } }

    private bool beDestroy = false;
    public bool BeDestroy { get { return beDestroy; } set { beDestroy = value; } }

    private ChannelIndex wayIndex;

    private GameObject capture;

    void Awake()
    {
        CachedTM = transform;
        busHins = ssGameWorld.Instance.CameraA.transform.GetComponentInChildren<BusHint>();
        capture = GetCapture();
        playerVehicle = ssGameWorld.Instance.PlayerVehicle;
    }

    // 检测何时更换箭头和箭头消失
    void LateUpdate()
    {
        // The z of WorldToScreenPoint is the distance in front of the camera in world units.
        float pointz =  ssGameWorld.Instance.CameraA.WorldToScreenPoint(CachedTM.position).z;

        if (pointz < 300 && pointz >= 110 && !switchOn)
        {
            SetWayIndex();
            busHins.AddHint(wayIndex);
            switchOn = true;
            destroyOn = false;
        }

        if (destroyOn == false && pointz < 110)
        {
            busHins.SubHint(wayIndex);
            destroyOn = true;
            switchOn = false;
        }

        if ( (playerVehicle.EnableJump == false && activeHint) || beDestroy)
        {
            if (capture)
                capture.SetActiveRecursively(false);
            activeHint = false;
            beDestroy = false;
        }
    }

    void OnDisable()
    {
        if (switchOn && destroyOn == false )
        {
            busHins.SubHint(wayIndex);
            destroyOn = true;
            switchOn = false;
        }
    }
    public void SetWayIndex()
    {
        // Each lane accepts a narrow band around its centre: x = 4.5 gives WAY3 and x = 10 gives
        // WAY4. An x outside every band leaves wayIndex as it was.
        float xpos = CachedTM.localPosition.x;
        if (xpos < 10.1f && xpos > 9f)
            wayIndex = ChannelIndex.WAY4;
        else if (xpos < 5.1f && xpos > 4f)
            wayIndex = ChannelIndex.WAY3;
        else if (xpos < 0.1f && xpos > -1f)
            wayIndex = ChannelIndex.WAY2;
        else if (xpos < -4.99f && xpos > -6f)
            wayIndex = ChannelIndex.WAY1;
        else if (xpos < -9.99f && xpos > -11f)
            wayIndex = ChannelIndex.WAY0;
        else
        {
        }
    }

    private GameObject GetCapture()
    {
        foreach (Transform child in transform)
        {
            if (child.name == "Capture")
                return child.gameObject;
        }

        return null;
    }
}
