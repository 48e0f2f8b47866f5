using UnityEngine;

/// <summary>
/// Flies its object in a straight line from StartPos to EndPos (world positions) over FlyTime
/// seconds, counted from LastTime (a Time.time value). Clearing IsFinished starts a flight.
/// </summary>
public class UIItemFly : MonoBehaviour
{
	public Vector3 StartPos;
	public Vector3 EndPos;
	public float LastTime;
	public bool IsFinished = true;
	public float FlyTime = 1f;

	void Update()
	{
		if (IsFinished)
		{
			return;
		}
		float t = FlyTime > 0f ? (Time.time - LastTime) / FlyTime : 1f;
		transform.position = Vector3.Lerp(StartPos, EndPos, Mathf.Clamp01(t));
		if (t >= 1f)
		{
			IsFinished = true;
		}
	}
}
