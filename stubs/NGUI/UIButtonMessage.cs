// Stand-in for NGUI's UIButtonMessage: on its trigger, sends functionName (with the button as argument) to target, or to its own object when target is null.
using AnimationOrTween;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	protected virtual void OnPress(bool isPressed)
	{
		if (trigger == Trigger.OnPress || (isPressed ? trigger == Trigger.OnPressTrue : trigger == Trigger.OnPressFalse))
		{
			Send();
		}
	}

	protected void OnClick()
	{
		if (trigger == Trigger.OnClick)
		{
			Send();
		}
	}

	protected void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName))
		{
			return;
		}
		GameObject go = target != null ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
