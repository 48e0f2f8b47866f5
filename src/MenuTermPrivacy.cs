/*
 * Popup that asks the player to accept the terms of service and privacy policy and offers links
 * that open localized URLs. Create keeps a single instance and stores the OK callback. Agreeing
 * records the profile's Ver in PlayerPrefs, runs OK and closes the popup, while cancelling only
 * closes it. HasNewToSVersion reports whether the stored acceptance differs from the current Ver.
 */
using UnityEngine;

public class MenuTermPrivacy : MonoBehaviour {

	public GameObject TermServiceUrl;
	public GameObject PrivacyUrl;
	
	public delegate void DelegateOKCancelCallBack();
	public DelegateOKCancelCallBack OK;
	
	static MenuTermPrivacy currentMenuTermPrivacy;
	
	public static GameObject CreateUIObj(string strPath)
	{
		GameObject obj = (GameObject)Instantiate( Resources.Load(strPath) );
		GameObject parent = ssGame.UICamera.gameObject;
		if(parent != null)
		{
			obj.transform.parent = parent.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale =  Vector3.one;
			UIAnchor anchor = obj.GetComponent<UIAnchor>();
			// Points the anchor at the UI camera so the popup is laid out against that camera.
			if(anchor != null) { anchor.uiCamera = parent.camera; }
		}
		
		return obj;
	}
	
	public static MenuTermPrivacy Create(DelegateOKCancelCallBack ok)
	{
		ReleaseObject();
		GameObject obj = CreateUIObj("UI/Normal/MenuTermPrivacy");
		MenuTermPrivacy result = obj.GetComponent<MenuTermPrivacy>();
		result.OK = ok;
		currentMenuTermPrivacy = result;
		
		return result;
	}
	
	public static void ReleaseObject()
	{
		if(currentMenuTermPrivacy != null) 
		{
			GameObject.Destroy(currentMenuTermPrivacy.gameObject);
			currentMenuTermPrivacy = null;
		}
	}
	
	void OnClickTermServiceUrl()
	{
		string url = Localization.instance.Get("TermServiceUrl");
		Application.OpenURL (url);
	}
	
	void OnClickPrivacyUrl()
	{
		string url = Localization.instance.Get("PrivacyPolicyUrl");
		Application.OpenURL (url);
	}
	
	void OnClickAgree()
	{
		SystemUtil.MTAButtonReport("btn_terms_agree");
		
		UpdateToSVersion();
		if(OK != null) { OK(); }
		ReleaseObject();
	}
	
	/// <summary>
	/// Cancelling leaves the stored version untouched and OK uncalled, so HasNewToSVersion keeps
	/// returning true.
	/// </summary>
	void OnClickCancel()
	{
		SystemUtil.MTAButtonReport("btn_terms_cancel");
		ReleaseObject();
	}


#region Play Prefs的读/写  (TermsOfService)
	
 	/// <summary>
 	/// Any difference counts, not only a higher value: a stored "3" with Ver 2 still returns true,
 	/// and so does a missing stored value.
 	/// </summary>
 	public static bool HasNewToSVersion()
	{
		string version = ssPlayerProfile.Instance.Ver.ToString();
		string myVersion = PlayerPrefs.GetString("AcceptPolicy");
		if(string.IsNullOrEmpty(myVersion) || version.CompareTo(myVersion) != 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public static void UpdateToSVersion()
	{
		string version = ssPlayerProfile.Instance.Ver.ToString();
		PlayerPrefs.SetString("AcceptPolicy", version);
	}
#endregion
}
