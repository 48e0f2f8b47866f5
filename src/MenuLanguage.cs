/*
 * Shows one language-picker window under the UI camera and lets the player choose English or
 * Chinese before applying it. Create replaces any open window. It records the game's current
 * language as the pending choice and syncs the two selection markers. The select handlers change
 * only the pending choice. OnConfirm writes that choice to Localization and triggers a relogin
 * when it differs; otherwise it just closes the window.
 */
using UnityEngine;

public class MenuLanguage : MenuComponent<MenuLanguage>
{
	public GameObject m_EnglishSelected;
	public GameObject m_ChineseSelected;
	/// <summary>
	/// Pending choice. It reaches Localization only in OnConfirm; the select buttons and
	/// RebuildWidget just set it.
	/// </summary>
	public string language = string.Empty;
	
	#region 

	/// <summary>
	/// The one open window, set by Create and cleared by ReleaseObject.
	/// </summary>
	static MenuLanguage m_Current = null;
	
	// 弹窗
	public static MenuLanguage Create()
	{
		ReleaseObject();	// 先释放上次的窗口
		GameObject res = Instantiate(Resources.Load("UI/Normal/MenuLanguage")) as GameObject;
		GameObject UIRoot = ssGame.UICamera.gameObject;
		if (UIRoot != null)
		{
			res.transform.parent = UIRoot.transform;
			res.transform.localRotation = Quaternion.identity;
			res.transform.localScale = Vector3.one;
		}
		MenuLanguage cs = res.GetComponent<MenuLanguage>();
		m_Current = cs;
		// 记录当前语言
		m_Current.language = Localization.instance.currentLanguage;
		// 更新语言按钮显示
		m_Current.UpdateLanguageSelect();
		return cs;
	}
	
	// ui刷新
	public override void RebuildWidget () 
	{
		// 记录当前语言
		language = Localization.instance.currentLanguage;
		// 更新语言按钮显示
		UpdateLanguageSelect();
	}
	
	#endregion
	
	#region  注册按钮响应函数
	
	void OnSelectEnglish()
	{
		language = "English";
		UpdateLanguageSelect();
	}
	
	void OnSelectChinese()
	{
		language = "Chinese";
		UpdateLanguageSelect();
	}
	
	void OnCancel()
	{
		ReleaseObject();
	}
	
	void OnConfirm()
	{
		if (Localization.instance.currentLanguage != language)
		{
			Localization.instance.currentLanguage = language;
			// 重新登陆
			ssPlayerInfo.AutoRelogin();
		}
		else
			ReleaseObject();
	}
	
	#endregion
	
	#region internal used functions
	
	/// <summary>
	/// Destroy runs after delay seconds, but m_Current is cleared at once, so a new Create right
	/// away does not touch the dying window.
	/// </summary>
	public static void ReleaseObject(float delay = 0f)
	{
		if (m_Current != null)
		{
			GameObject.Destroy(m_Current.gameObject, delay);
			m_Current = null;
		}
	}
	
	void UpdateLanguageSelect()
	{
		// Any value other than "Chinese", including the empty default, marks English.
		if (language == "Chinese")
		{
			m_EnglishSelected.SetActiveRecursively(false);
			m_ChineseSelected.SetActiveRecursively(true);
		}
		else
		{
			m_EnglishSelected.SetActiveRecursively(true);
			m_ChineseSelected.SetActiveRecursively(false);
		}
	}
	#endregion
}
