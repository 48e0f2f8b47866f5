using UnityEngine;

/// <summary>
/// Fades every widget under an object, its own included, to one alpha. A negative from starts each
/// widget at the alpha it has when the fade begins.
/// </summary>
public class MultiTweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIWidget[] mWidgets = new UIWidget[0];
	private float[] mStart = new float[0];

	protected override void OnUpdate(float factor, bool isFinished)
	{
		for (int i = 0; i < mWidgets.Length; i++)
		{
			if (mWidgets[i] != null)
			{
				mWidgets[i].alpha = Mathf.Lerp(mStart[i], to, factor);
			}
		}
	}

	public static MultiTweenAlpha Begin(GameObject go, float duration, float alpha, float from)
	{
		MultiTweenAlpha comp = UITweener.Begin<MultiTweenAlpha>(go, duration);
		comp.from = from;
		comp.to = alpha;
		comp.mWidgets = go.GetComponentsInChildren<UIWidget>();
		comp.mStart = new float[comp.mWidgets.Length];
		for (int i = 0; i < comp.mWidgets.Length; i++)
		{
			comp.mStart[i] = from < 0f ? comp.mWidgets[i].alpha : from;
		}
		return comp;
	}
}
