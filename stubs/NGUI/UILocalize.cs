// Stand-in for NGUI's UILocalize: shows Localization's text for key on the label (or sprite name) of its object when enabled and when the language changes.
using System.Collections.Generic;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	/// <summary>Empty: the label's own text is the key.</summary>
	public string key;

	static List<UILocalize> mActive = new List<UILocalize>();
	bool mStarted;

	protected void OnEnable()
	{
		if (!mActive.Contains(this))
		{
			mActive.Add(this);
		}
		if (mStarted)
		{
			Localize();
		}
	}

	protected void OnDisable()
	{
		mActive.Remove(this);
	}

	protected void Start()
	{
		mStarted = true;
		Localize();
	}

	void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null)
		{
			if (string.IsNullOrEmpty(key))
			{
				key = label.text;
			}
			label.text = Localization.instance.Get(key);
			return;
		}
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && !string.IsNullOrEmpty(key))
		{
			sprite.spriteName = Localization.instance.Get(key);
		}
	}

	/// <summary>Relabels every enabled UILocalize that has started (called on a language change).</summary>
	public static void LocalizeAll()
	{
		foreach (UILocalize loc in mActive.ToArray())
		{
			if (loc != null && loc.mStarted)
			{
				loc.Localize();
			}
		}
	}
}
