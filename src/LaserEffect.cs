using UnityEngine;

/// <summary>
/// The beam of a laser bullet's show object. BulletLaser draws the line renderers and reports the
/// beam length, which puts the end piece (the glow where the beam stops) at the beam's end.
/// </summary>
public class LaserEffect : MonoBehaviour
{
    public LineRenderer[] laserRender = new LineRenderer[0];
    public Transform laserEnd = null;

    void Awake()
    {
        // Without a list, every line renderer below this object draws the beam.
        if (laserRender == null || laserRender.Length == 0)
        {
            laserRender = GetComponentsInChildren<LineRenderer>();
        }
    }

    public void SetLength(float length)
    {
        if (laserEnd != null)
        {
            laserEnd.localPosition = new Vector3(0.0f, 0.0f, length);
        }
    }
}
