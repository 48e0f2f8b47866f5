using UnityEngine;

/// <summary>
/// A screen that fades its widgets in when it starts or is shown again, and out before
/// Visable(false) hides it. OnFadeInEndState runs when a fade-in ends.
/// </summary>
public class FadeInOutComponent : MenuComponentBase
{
	public float m_FadeTime = 0.3f;

	protected override void Start()
	{
		FadeIn();
	}

	public new void Visable(bool enable)
	{
		if (enable)
		{
			base.Visable(true);
			FadeIn();
		}
		else if (enabled)
		{
			MultiTweenAlpha.Begin(gameObject, m_FadeTime, 0f, -1f).onFinished = OnFadeOutEndState;
		}
	}

	public override void RebuildWidget()
	{
	}

	protected virtual void OnFadeInEndState(UITweener tween)
	{
	}

	private void FadeIn()
	{
		MultiTweenAlpha.Begin(gameObject, m_FadeTime, 1f, 0f).onFinished = OnFadeInEndState;
	}

	private void OnFadeOutEndState(UITweener tween)
	{
		base.Visable(false);
	}
}
