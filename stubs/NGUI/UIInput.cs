// Stand-in for NGUI's UIInput: typed text goes into its label, cut to maxChars (0 = no limit).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int maxChars;

	/// <summary>The label's text; the host's "type" command writes here.</summary>
	public string text
	{
		get { return Label != null ? Label.text : ""; }
		set
		{
			string s = value ?? "";
			if (maxChars > 0 && s.Length > maxChars)
			{
				s = s.Substring(0, maxChars);
			}
			if (Label != null)
			{
				Label.text = s;
			}
		}
	}

	UILabel Label
	{
		get
		{
			if (label == null)
			{
				label = GetComponentInChildren<UILabel>();
			}
			return label;
		}
	}
}
