using System.Collections.Generic;

/// <summary>
/// The upgrade hints of the race result, from the current language's texts: UpgradeGuide_0,
/// UpgradeGuide_1, ... each "score|tip", where the tip is for a race scoring below score. The
/// texts are read on first use and again after Reset (a new language file).
/// </summary>
public class UpgradeGuideConfig
{
	const string KEYPREFIX = "UpgradeGuide_";

	static UpgradeGuideConfig sInstance = null;

	static public UpgradeGuideConfig Instance
	{
		get
		{
			if (null == sInstance)
				sInstance = new UpgradeGuideConfig();
			return sInstance;
		}
	}

	/// <summary>
	/// Score limits in rising order, with their tips.
	/// </summary>
	List<KeyValuePair<int, string>> m_Tips = null;

	public void Reset()
	{
		m_Tips = null;
	}

	/// <summary>
	/// The tip of the lowest limit above score, or string.Empty when score reaches every limit.
	/// </summary>
	public string GetTip(int score)
	{
		if (m_Tips == null)
		{
			Load();
		}
		foreach (KeyValuePair<int, string> tip in m_Tips)
		{
			if (score < tip.Key)
			{
				return tip.Value;
			}
		}
		return string.Empty;
	}

	void Load()
	{
		m_Tips = new List<KeyValuePair<int, string>>();
		Localization localization = Localization.instance;
		for (int i = 0; localization.IsKeyValid(KEYPREFIX + i); ++i)
		{
			string text = localization.Get(KEYPREFIX + i);
			int bar = text.IndexOf('|');
			int limit;
			if (bar > 0 && int.TryParse(text.Substring(0, bar), out limit))
			{
				m_Tips.Add(new KeyValuePair<int, string>(limit, text.Substring(bar + 1)));
			}
		}
		m_Tips.Sort(delegate(KeyValuePair<int, string> a, KeyValuePair<int, string> b) { return a.Key.CompareTo(b.Key); });
	}
}
