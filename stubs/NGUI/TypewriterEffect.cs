// Stand-in for NGUI's TypewriterEffect: types its label's text a few characters at a time, then removes itself.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	/// <summary>The whole text being typed.</summary>
	public string mText;

	UILabel mLabel;
	int mOffset;
	float mLastTime = -1f;
	float mChars;

	protected void Awake()
	{
		mLabel = GetComponent<UILabel>();
		if (mLabel != null)
		{
			mText = mLabel.text;
			mLabel.text = "";
		}
	}

	protected void Update()
	{
		if (mLabel == null || mText == null)
		{
			Destroy(this);
			return;
		}
		// Real time, so the text keeps typing while the game is paused.
		float now = Time.realtimeSinceStartup;
		if (mLastTime >= 0f)
		{
			mChars += (now - mLastTime) * charsPerSecond;
		}
		mLastTime = now;
		int n = (int)mChars;
		if (n > mOffset)
		{
			mOffset = Mathf.Min(n, mText.Length);
			mLabel.text = mText.Substring(0, mOffset);
		}
		if (mOffset >= mText.Length)
		{
			mLabel.text = mText;
			Destroy(this);
		}
	}
}
