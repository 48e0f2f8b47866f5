/*
 * At start, sets the sibling UIInput's maxChars from a table keyed by the current localization
 * language, falling back to defaultMaxChars when no name matches.
 */
using UnityEngine;
public class InputCharacterLimit : MonoBehaviour
{
	public int defaultMaxChars;
	public string[] languageNames;
	public int[] chars;
	
	// Use this for initialization
	void Start ()
	{
		Localization local = Localization.instance;
		
		UIInput input = GetComponent<UIInput> ();
		input.maxChars = defaultMaxChars;
		for (int i = 0; i < languageNames.Length; ++i)
		{
			// chars is read at the same index, so it needs one entry per language name.
			if (languageNames [i].Equals (local.currentLanguage))
			{
				input.maxChars = chars  [i];
				break;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
