// Stand-in for NGUI's UICheckbox: a click flips isChecked; a change sends functionName(bool) to eventReceiver, or to its own object when none is set.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField] bool mChecked;

	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value)
			{
				return;
			}
			mChecked = value;
			if (!string.IsNullOrEmpty(functionName))
			{
				GameObject go = eventReceiver != null ? eventReceiver : gameObject;
				go.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	protected void OnClick()
	{
		if (enabled)
		{
			isChecked = !isChecked;
		}
	}
}
