// Stand-in for NGUI's UITweener: the base of the tweens, advanced by the engine's Update each frame; Once, Loop or PingPong, with easing and a finished callback.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		BounceIn,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float duration = 1f;
	/// <summary>When set, the tween runs on real time, so it also runs while the game is paused.</summary>
	public bool ignoreTimeScale = true;
	/// <summary>Called once when a Once tween reaches its end (the tween is already disabled then).</summary>
	public OnFinished onFinished;

	float mFactor;
	float mDirection = 1f;
	float mLastRealTime = -1f;

	protected void OnEnable()
	{
		mLastRealTime = -1f;
	}

	protected void Update()
	{
		float delta;
		if (ignoreTimeScale)
		{
			float now = Time.realtimeSinceStartup;
			delta = mLastRealTime < 0f ? 0f : now - mLastRealTime;
			mLastRealTime = now;
		}
		else
		{
			delta = Time.deltaTime;
		}

		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mDirection = -1f;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mDirection = 1f;
			}
		}

		if (style == Style.Once && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			// Disabled before the callback, so a callback that begins this tween again keeps it running.
			enabled = false;
			OnFinished callback = onFinished;
			if (callback != null)
			{
				callback(this);
			}
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	/// <summary>Applies the tween at position factor (0 = from, 1 = to) through the easing method.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float f = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				f = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
				break;
			case Method.EaseOut:
				f = Mathf.Sin(0.5f * Mathf.PI * f);
				break;
			case Method.EaseInOut:
				f = f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
				break;
			case Method.BounceIn:
				f = 1f - BounceOut(1f - f);
				break;
		}
		OnUpdate(f, isFinished);
	}

	static float BounceOut(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Gets or adds the tween T on go and starts it from the beginning: Once, Linear, no callback.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.duration = duration;
		comp.style = Style.Once;
		comp.method = Method.Linear;
		comp.onFinished = null;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mLastRealTime = -1f;
		comp.enabled = true;
		return comp;
	}
}
