using System;
using UnityEngine;

/// <summary>
/// Holds the pending help hints of a race as hidden children named after their keys (see
/// ssHelpManager). A hint is shown once: closing it sets its PlayerPrefs key to 1, and when no hint
/// is left, HelpFinished is set so later races build no help.
/// </summary>
public class HelpRoot : MonoBehaviour
{
	int m_HelpCount;

	/// <summary>
	/// How many hints are still pending.
	/// </summary>
	public int HelpCount
	{
		set { m_HelpCount = value; }
	}

	/// <summary>
	/// Shows the hint and pauses the race. Returns false when the hint is not pending.
	/// </summary>
	public bool HelpPause(string name, Action onClose)
	{
		Transform item = transform.Find(name);
		if (item == null)
		{
			return false;
		}
		item.gameObject.SetActiveRecursively(true);
		ssGame.Instance.PauseImmediatelly(true);
		return true;
	}

	/// <summary>
	/// Closes the hint without touching the pause, for a hint that pauses and resumes the race
	/// itself (ChangeViewButton).
	/// </summary>
	public void HelpNoPause(string name)
	{
		Transform item = transform.Find(name);
		if (item == null)
		{
			return;
		}
		PlayerPrefs.SetInt(name, 1);
		item.parent = null;
		Destroy(item.gameObject);

		--m_HelpCount;
		if (m_HelpCount <= 0)
		{
			PlayerPrefs.SetInt("HelpFinished", 1);
		}
	}
}
