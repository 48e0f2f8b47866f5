using UnityEngine;

/// <summary>
/// The message box: a text with one button (Done, Continue) or two (yes and no), made from the
/// prefab UI/Normal/MenuPopUp under the UI camera. The answer closes the box, then goes to the
/// caller as a delegate or as a message by function name to a target object. Several boxes can be
/// open at once; IsShow tells whether any is.
/// </summary>
public class MenuPopUp : MenuComponentBase
{
	public enum eStyle
	{
		Done,
		OkCancel,
		YesNo,
		RetryCancel,
		ConfirmCancel,
		Continue,
		Upgrade,
	}

	public delegate void DelegateOKCancelCallBack();

	public UILabel Message;
	public GameObject ButtonYes;
	public GameObject ButtonNo;

	private static int m_OpenCount;
	private static string m_OverrideYesKey;
	private static string m_OverrideNoKey;

	private eStyle m_Style;
	private string m_Text;
	private string m_YesKey;
	private string m_NoKey;
	private GameObject m_Target;
	private string m_YesFunction;
	private string m_NoFunction;
	private DelegateOKCancelCallBack m_Yes;
	private DelegateOKCancelCallBack m_No;

	public static bool IsShow
	{
		get { return m_OpenCount > 0; }
	}

	/// <summary>
	/// The localization keys of the two buttons' captions for the boxes made next, instead of the
	/// style's; null keeps the style's key.
	/// </summary>
	public static void OverrideBtnKey(string yesKey, string noKey)
	{
		m_OverrideYesKey = yesKey;
		m_OverrideNoKey = noKey;
	}

	public static MenuPopUp Create(eStyle style, string text, params object[] args)
	{
		return Open(style, null, null, null, null, null, text, args);
	}

	public static MenuPopUp Create(eStyle style, GameObject target, string yesFunction, string noFunction, string text, params object[] args)
	{
		return Open(style, target, yesFunction, noFunction, null, null, text, args);
	}

	public static MenuPopUp Create(eStyle style, DelegateOKCancelCallBack yes, DelegateOKCancelCallBack no, string text, params object[] args)
	{
		return Open(style, null, null, null, yes, no, text, args);
	}

	private static MenuPopUp Open(eStyle style, GameObject target, string yesFunction, string noFunction,
		DelegateOKCancelCallBack yes, DelegateOKCancelCallBack no, string text, object[] args)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("UI/Normal/MenuPopUp"));
		Camera uiCamera = ssGame.UICamera;
		if (uiCamera != null)
		{
			obj.transform.parent = uiCamera.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
		}
		MenuPopUp popup = obj.GetComponent<MenuPopUp>();
		popup.m_Style = style;
		popup.m_Text = (args != null && args.Length > 0) ? string.Format(text, args) : text;
		popup.m_Target = target;
		popup.m_YesFunction = yesFunction;
		popup.m_NoFunction = noFunction;
		popup.m_Yes = yes;
		popup.m_No = no;
		popup.SetButtonKeys();
		popup.ButtonYes.GetComponent<UIButtonMessage>().target = obj;
		popup.ButtonNo.GetComponent<UIButtonMessage>().target = obj;
		++m_OpenCount;
		popup.RebuildWidget();
		return popup;
	}

	private void SetButtonKeys()
	{
		switch (m_Style)
		{
			case eStyle.OkCancel: m_YesKey = "OK"; m_NoKey = "Cancel"; break;
			case eStyle.YesNo: m_YesKey = "Yes"; m_NoKey = "No"; break;
			case eStyle.RetryCancel: m_YesKey = "Retry"; m_NoKey = "Cancel"; break;
			case eStyle.ConfirmCancel: m_YesKey = "Confirm"; m_NoKey = "Cancel"; break;
			case eStyle.Continue: m_YesKey = "Continue"; m_NoKey = null; break;
			case eStyle.Upgrade: m_YesKey = "Upgrade"; m_NoKey = "Cancel"; break;
			default: m_YesKey = "OK"; m_NoKey = null; break;
		}
		if (m_OverrideYesKey != null)
		{
			m_YesKey = m_OverrideYesKey;
		}
		if (m_OverrideNoKey != null && m_NoKey != null)
		{
			m_NoKey = m_OverrideNoKey;
		}
	}

	public override void RebuildWidget()
	{
		Localization loc = Localization.instance;
		Message.text = m_Text != null ? m_Text : string.Empty;
		ButtonYes.GetComponentInChildren<UILabel>().text = loc.Get(m_YesKey);
		if (m_NoKey == null)
		{
			ButtonNo.SetActiveRecursively(false);
		}
		else
		{
			ButtonNo.GetComponentInChildren<UILabel>().text = loc.Get(m_NoKey);
		}
	}

	void OnYes()
	{
		Answer(m_Yes, m_YesFunction);
	}

	void OnNo()
	{
		Answer(m_No, m_NoFunction);
	}

	private void Answer(DelegateOKCancelCallBack callback, string function)
	{
		// Closed first, so the answer already sees no box open and may open a new one.
		Close();
		if (callback != null)
		{
			callback();
		}
		else if (m_Target != null && !string.IsNullOrEmpty(function))
		{
			m_Target.SendMessage(function, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void Close()
	{
		if (enabled)
		{
			enabled = false;
			--m_OpenCount;
			gameObject.SetActiveRecursively(false);
			Destroy(gameObject);
		}
	}

	void OnDestroy()
	{
		if (enabled)
		{
			enabled = false;
			--m_OpenCount;
		}
	}
}
