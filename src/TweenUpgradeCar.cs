using UnityEngine;

/// <summary>
/// Drives the upgrade effect of a car mesh: tweens the "_Progress" value of the materials of the
/// renderer on its object. 0 to 0.5 fades the old car out, 0.5 to 1 fades the new car in.
/// </summary>
public class TweenUpgradeCar : UITweener
{
	public float from;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Renderer r = renderer;
		if (r == null)
		{
			return;
		}
		float value = Mathf.Lerp(from, to, factor);
		foreach (Material mat in r.materials)
		{
			if (mat != null)
			{
				mat.SetFloat("_Progress", value);
			}
		}
	}

	public static TweenUpgradeCar Begin(GameObject go, float duration, float from, float to)
	{
		TweenUpgradeCar comp = UITweener.Begin<TweenUpgradeCar>(go, duration);
		comp.from = from;
		comp.to = to;
		return comp;
	}
}
