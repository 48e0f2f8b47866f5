// Stand-in for NGUI's TweenFOV: tweens the field of view of the camera on its object.
using UnityEngine;

public class TweenFOV : UITweener
{
	public float from = 45f;
	public float to = 45f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null)
		{
			cam.fieldOfView = from + (to - from) * factor;
		}
	}

	public static TweenFOV Begin(GameObject go, float duration, float fov)
	{
		TweenFOV comp = UITweener.Begin<TweenFOV>(go, duration);
		Camera cam = go.GetComponent<Camera>();
		comp.from = cam != null ? cam.fieldOfView : fov;
		comp.to = fov;
		return comp;
	}
}
