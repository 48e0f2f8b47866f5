using UnityEngine;

/// <summary>
/// Tweens the fill amount of the UIFilledSprite on its object from the current fill to a target,
/// reporting each new fill to an optional callback (the result screens move a cursor with it).
/// </summary>
public class TweenFillAmount : UITweener
{
	public delegate void OnFillChanged(float fill);

	public float from = 1f;
	public float to = 1f;
	public OnFillChanged onFillChanged;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float fill = Mathf.Lerp(from, to, factor);
		UIFilledSprite sprite = GetComponent<UIFilledSprite>();
		if (sprite != null)
		{
			sprite.fillAmount = fill;
		}
		if (onFillChanged != null)
		{
			onFillChanged(fill);
		}
	}

	public static TweenFillAmount Begin(GameObject go, float duration, float fill)
	{
		return Begin(go, duration, fill, null);
	}

	public static TweenFillAmount Begin(GameObject go, float duration, float fill, OnFillChanged onChanged)
	{
		TweenFillAmount comp = UITweener.Begin<TweenFillAmount>(go, duration);
		UIFilledSprite sprite = go.GetComponent<UIFilledSprite>();
		comp.from = sprite != null ? sprite.fillAmount : fill;
		comp.to = fill;
		comp.onFillChanged = onChanged;
		return comp;
	}
}
