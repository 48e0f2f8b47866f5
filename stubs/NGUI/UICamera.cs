// Stand-in for NGUI's UICamera: delivers a tap (OnPress true, OnPress false, OnClick) to an object as NGUI does, with no screen or raycast.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>When set, also receives a copy of every event.</summary>
	public static GameObject genericEventHandler;

	/// <summary>
	/// A tap on go, as the host's "click PATH" command sends it: OnPress(true), OnPress(false) and
	/// OnClick go to go by SendMessage (so its UIButtonMessage, UICheckbox, ... components act on
	/// them) and to genericEventHandler. An object that is inactive, whose collider is disabled or
	/// whose UIButton is disabled gets nothing.
	/// </summary>
	public static void Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return;
		}
		Collider c = go.collider;
		if (c != null && !c.enabled)
		{
			return;
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
		{
			return;
		}
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		Notify(go, "OnClick", null);
	}

	static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
		if (genericEventHandler != null && genericEventHandler != go)
		{
			genericEventHandler.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
