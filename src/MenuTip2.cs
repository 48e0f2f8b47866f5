using UnityEngine;

/// <summary>
/// A short tip over the current screen that goes away by itself. One tip at a time: a new one
/// replaces the one shown.
/// </summary>
public class MenuTip2 : MonoBehaviour
{
	public UILabel m_Label;
	public GameObject m_Mask;				//Full-screen cover that keeps taps off the screen below

	static MenuTip2 m_Current;

	/// <summary>
	/// Shows text for time seconds; with mask the screen below takes no taps meanwhile.
	/// </summary>
	public static void ShowTip(string text, float time, bool mask)
	{
		if (m_Current != null)
		{
			Destroy(m_Current.gameObject);
			m_Current = null;
		}

		GameObject go = Instantiate(Resources.Load("UI/Normal/MenuTip2")) as GameObject;
		if (ssGame.UICamera != null)
		{
			go.transform.parent = ssGame.UICamera.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
		}

		m_Current = go.GetComponent<MenuTip2>();
		m_Current.m_Label.text = text;
		m_Current.m_Mask.SetActiveRecursively(mask);
		Destroy(go, time);
	}
}
