using UnityEngine;

/// <summary>
/// The quick-login boxes, made from the prefab UI/Normal/MenuPopUpQK under the UI camera.
/// CreateLogin lets the player pick Facebook, WeChat or the quick login, each answered with its
/// function name on the target. CreateConnect and CreateShare tell a quick-login player that the
/// page needs a platform account: Connect sends the exit function to the target (the callers then
/// log out so the player can sign in), Close only closes. The text key is "PopUpQK_" + the page.
/// </summary>
public class MenuPopUpQK : MenuComponentBase
{
	public enum ePage
	{
		FriendInvite,
		FriendPVP,
		FriendRank,
		FriendBonus,
		ShareGame,
		ShareCar,
		ShareStar,
		ShareWorld,
	}

	public UILabel Message;
	public GameObject ButtonFB;
	public GameObject ButtonWX;
	public GameObject ButtonQuick;
	public GameObject ButtonConnect;
	public GameObject ButtonClose;

	private GameObject m_Target;
	private string m_TextKey;
	private string m_FBFunction;
	private string m_WXFunction;
	private string m_QuickFunction;
	private string m_ExitFunction;

	public static MenuPopUpQK CreateLogin(GameObject target, string fbFunction, string wxFunction, string quickFunction)
	{
		MenuPopUpQK popup = Open(target, "PopUpQK_Login");
		popup.m_FBFunction = fbFunction;
		popup.m_WXFunction = wxFunction;
		popup.m_QuickFunction = quickFunction;
		popup.ButtonConnect.SetActiveRecursively(false);
		popup.RebuildWidget();
		return popup;
	}

	public static MenuPopUpQK CreateConnect(GameObject target, string exitFunction, ePage page)
	{
		return OpenConnect(target, exitFunction, page);
	}

	public static MenuPopUpQK CreateShare(GameObject target, string exitFunction, ePage page)
	{
		return OpenConnect(target, exitFunction, page);
	}

	private static MenuPopUpQK OpenConnect(GameObject target, string exitFunction, ePage page)
	{
		MenuPopUpQK popup = Open(target, "PopUpQK_" + page.ToString());
		popup.m_ExitFunction = exitFunction;
		popup.ButtonFB.SetActiveRecursively(false);
		popup.ButtonWX.SetActiveRecursively(false);
		popup.ButtonQuick.SetActiveRecursively(false);
		popup.RebuildWidget();
		return popup;
	}

	private static MenuPopUpQK Open(GameObject target, string textKey)
	{
		GameObject obj = (GameObject)Instantiate(Resources.Load("UI/Normal/MenuPopUpQK"));
		Camera uiCamera = ssGame.UICamera;
		if (uiCamera != null)
		{
			obj.transform.parent = uiCamera.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one;
		}
		MenuPopUpQK popup = obj.GetComponent<MenuPopUpQK>();
		popup.m_Target = target;
		popup.m_TextKey = textKey;
		foreach (UIButtonMessage button in obj.GetComponentsInChildren<UIButtonMessage>(true))
		{
			button.target = obj;
		}
		return popup;
	}

	public override void RebuildWidget()
	{
		Message.text = Localization.instance.Get(m_TextKey);
	}

	void OnFB()
	{
		Answer(m_FBFunction);
	}

	void OnWX()
	{
		Answer(m_WXFunction);
	}

	void OnQuick()
	{
		Answer(m_QuickFunction);
	}

	void OnConnect()
	{
		Answer(m_ExitFunction);
	}

	void OnClose()
	{
		Answer(null);
	}

	private void Answer(string function)
	{
		Destroy(gameObject);
		gameObject.SetActiveRecursively(false);
		if (m_Target != null && !string.IsNullOrEmpty(function))
		{
			m_Target.SendMessage(function, SendMessageOptions.DontRequireReceiver);
		}
	}
}
