using UnityEngine;

/// <summary>
/// Feedback page opened from the settings: the player types a text and sends it to the online
/// customer service, or mails it. Closing returns to the page that opened it (MenuGo_SetFrom).
/// </summary>
public class MenuFeedBack : MenuComponent<MenuFeedBack>
{
	public UIInput m_Input;

	/// <summary>
	/// The text width of a label in half-em cells times its font size (a label's scale is its font
	/// size): a full-width character such as a Chinese one takes two cells, any other one.
	/// </summary>
	public static float CalcVCFontWidth(UILabel uiLabel)
	{
		int cells = 0;
		foreach (char c in uiLabel.text)
		{
			cells += c > 0x7F ? 2 : 1;
		}
		return cells * uiLabel.cachedTransform.localScale.x;
	}

	/// <summary>
	/// Local units of one cell of CalcVCFontWidth per unit of font size: half an em.
	/// </summary>
	public static float FontWidthToUnityWidth()
	{
		return 0.5f;
	}

	public override void RebuildWidget()
	{
	}

	/// <summary>
	/// An empty text is not sent. A sent text is cleared and the page closes.
	/// </summary>
	void OnSend()
	{
		string text = m_Input.text.Trim();
		if (text.Length == 0)
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("FeedBack_Empty"));
			return;
		}
		WGPlatform.Instance.WGFeedback(text);
		m_Input.text = string.Empty;
		MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("FeedBack_Sent"));
		MenuGo_OnBack();
	}

	/// <summary>
	/// Hands the typed text to the phone's mail app.
	/// </summary>
	void OnMail()
	{
		SystemUtil.SendFeedback(m_Input.text);
	}

	void OnClose()
	{
		MenuGo_OnBack();
	}
}
