// Stand-in for NGUI's UICamera: delivers a tap (OnPress true; a frame later OnPress false, OnClick) to an object as NGUI does, with no screen or raycast.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>When set, also receives a copy of every event.</summary>
	public static GameObject genericEventHandler;

	/// <summary>
	/// The first half of a tap on go, as the host's "click PATH" command sends it: a finger on the
	/// screen (Input) and OnPress(true) to go by SendMessage (so its UIButtonMessage, UICheckbox, ...
	/// components act on it) and to genericEventHandler. An object that is inactive, whose collider
	/// is disabled or whose UIButton is disabled gets nothing: then false.
	/// </summary>
	public static bool Press(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		Collider c = go.collider;
		if (c != null && !c.enabled)
		{
			return false;
		}
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
		{
			return false;
		}
		Input.HoldTouch(true);
		Notify(go, "OnPress", true);
		return true;
	}

	/// <summary>The second half of the tap, a frame after Press: the finger lifted, OnPress(false) and OnClick.</summary>
	public static void Release(GameObject go)
	{
		Input.HoldTouch(false);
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
