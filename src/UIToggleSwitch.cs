using UnityEngine;

/// <summary>
/// An on/off switch. A click flips it and sends functionName(bool) to target, or to its own object
/// when no target is set. Setting SwitchOn from code only shows the state and sends nothing.
/// </summary>
public class UIToggleSwitch : MonoBehaviour
{
	public GameObject target;
	public string functionName;
	/// <summary>Shown while on / while off, when set.</summary>
	public GameObject m_On;
	public GameObject m_Off;

	private bool mOn;

	public bool SwitchOn
	{
		get { return mOn; }
		set
		{
			mOn = value;
			if (m_On != null)
			{
				m_On.SetActiveRecursively(mOn);
			}
			if (m_Off != null)
			{
				m_Off.SetActiveRecursively(!mOn);
			}
		}
	}

	/// <summary>Showing the switch again (its menu re-shown) shows its state again.</summary>
	void OnEnable()
	{
		SwitchOn = mOn;
	}

	void OnClick()
	{
		SwitchOn = !mOn;
		if (!string.IsNullOrEmpty(functionName))
		{
			GameObject go = target != null ? target : gameObject;
			go.SendMessage(functionName, mOn, SendMessageOptions.DontRequireReceiver);
		}
	}
}
