// Stand-in for NGUI's UILabel: the text and its colours as plain state, plus the game's counting-number effect.
using System.Globalization;
using UnityEngine;

public class UILabel : UIWidget
{
	public int lineWidth;
	public E_Check BeGradient = E_Check.No;
	public Color color01 = new Color(1f, 1f, 1f, 1f);

	[SerializeField] string mText = "";

	bool mSmoothing;
	float mSmoothFrom;
	float mSmoothTo;
	float mSmoothTime;
	float mSmoothElapsed;
	bool mSmoothSeparator;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; mSmoothing = false; }
	}

	/// <summary>
	/// Counts the text from one number to another over duration * timeScale seconds, with thousands
	/// separators when separator is set. A time of zero or less shows the end value at once; a text set later ends the count.
	/// </summary>
	public void BeginSmoothNumber(int from, int to, bool separator, float duration, float timeScale)
	{
		mSmoothFrom = from;
		mSmoothTo = to;
		mSmoothSeparator = separator;
		mSmoothTime = duration * timeScale;
		mSmoothElapsed = 0f;
		mSmoothing = true;
		ShowNumber(mSmoothTime > 0f ? from : to);
		if (mSmoothTime <= 0f)
		{
			mSmoothing = false;
		}
	}

	protected void Update()
	{
		if (!mSmoothing)
		{
			return;
		}
		mSmoothElapsed += Time.deltaTime;
		float f = Mathf.Clamp01(mSmoothElapsed / mSmoothTime);
		ShowNumber(Mathf.RoundToInt(Mathf.Lerp(mSmoothFrom, mSmoothTo, f)));
		if (f >= 1f)
		{
			mSmoothing = false;
		}
	}

	void ShowNumber(int value)
	{
		mText = mSmoothSeparator ? value.ToString("#,0", CultureInfo.InvariantCulture) : value.ToString(CultureInfo.InvariantCulture);
	}
}
