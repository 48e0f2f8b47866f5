// Stand-in for the game's customised NGUI Localization: "key = value" texts per language; a missing key shows the key itself.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The texts of a language come from the file saved by SaveAndLoadLanguage (a download), else from
/// the text asset Resources "Localization/&lt;language&gt;". One "key = value" a line; "//" starts a
/// comment line; "\n" in a value is a line break. The language is kept in PlayerPrefs "Language".
/// </summary>
public class Localization : MonoBehaviour
{
	static Localization mInstance;

	Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	string mLanguage;

	public static Localization instance
	{
		get
		{
			if (mInstance == null)
			{
				GameObject go = new GameObject("Localization");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<Localization>();
			}
			return mInstance;
		}
	}

	/// <summary>"English" or "Chinese"; setting it loads that language and relabels the UILocalize labels.</summary>
	public string currentLanguage
	{
		get
		{
			if (mLanguage == null)
			{
				Load(StoredLanguage());
			}
			return mLanguage;
		}
		set
		{
			if (value == mLanguage)
			{
				return;
			}
			Load(value);
			PlayerPrefs.SetString("Language", value);
			UILocalize.LocalizeAll();
		}
	}

	public string Get(string key)
	{
		string val;
		if (key != null && Texts.TryGetValue(key, out val))
		{
			return val;
		}
		return key;
	}

	public bool IsKeyValid(string key)
	{
		return key != null && Texts.ContainsKey(key);
	}

	/// <summary>How many keys start with prefix ("Tip_" gives the number of Tip_n texts).</summary>
	public int GetPrefixCount(string prefix)
	{
		int n = 0;
		foreach (string key in Texts.Keys)
		{
			if (key.StartsWith(prefix))
			{
				++n;
			}
		}
		return n;
	}

	/// <summary>Keeps a downloaded language text and its version; reloads it when it is the current language.</summary>
	public static void SaveAndLoadLanguage(byte[] data, string language, int version)
	{
		string path = SavedPath(language);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllBytes(path, data);
		PlayerPrefs.SetInt("LanguageVersion_" + language, version);
		if (mInstance != null && mInstance.mLanguage == language)
		{
			mInstance.Load(language);
			UILocalize.LocalizeAll();
		}
	}

	/// <summary>Version of the downloaded text of language; 0 when none was downloaded.</summary>
	public static int GetLanguageVersion(string language)
	{
		return PlayerPrefs.GetInt("LanguageVersion_" + language, 0);
	}

	Dictionary<string, string> Texts
	{
		get
		{
			if (mLanguage == null)
			{
				Load(StoredLanguage());
			}
			return mDictionary;
		}
	}

	static string StoredLanguage()
	{
		string lang = PlayerPrefs.GetString("Language");
		return string.IsNullOrEmpty(lang) ? "English" : lang;
	}

	static string SavedPath(string language)
	{
		return Path.Combine(Path.Combine(Application.persistentDataPath, "Localization"), language + ".txt");
	}

	void Load(string language)
	{
		mLanguage = language;
		mDictionary = new Dictionary<string, string>();
		string text = null;
		string path = SavedPath(language);
		if (File.Exists(path))
		{
			text = Encoding.UTF8.GetString(File.ReadAllBytes(path));
		}
		else
		{
			TextAsset asset = Resources.Load("Localization/" + language) as TextAsset;
			if (asset != null)
			{
				text = asset.text;
			}
		}
		if (text == null)
		{
			return;
		}
		foreach (string raw in text.Split('\n'))
		{
			string line = raw.TrimEnd('\r');
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("//"))
			{
				continue;
			}
			string key = line.Substring(0, eq).Trim();
			string val = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			mDictionary[key] = val;
		}
	}
}
