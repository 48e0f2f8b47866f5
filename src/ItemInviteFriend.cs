/*
 * Shows only the invite button for the last selected platform, WeChat or Facebook. Both are hidden
 * first, so any other platform shows neither.
 */
using UnityEngine;

public class ItemInviteFriend : MonoBehaviour {
	public GameObject		m_WXInviteButton;				//微信按钮
	public GameObject		m_FBInviteButton;				//FB按钮
	
	public void RebuildItem()
	{
		m_WXInviteButton.SetActiveRecursively(false);
		m_FBInviteButton.SetActiveRecursively(false);
		
		switch (WGPlatform.LastSelectedPlat)
		{
		case WGPlatform.ePlat.WXPLATID:
			m_WXInviteButton.SetActiveRecursively(true);
			break;
		case WGPlatform.ePlat.FBPLATID:
			m_FBInviteButton.SetActiveRecursively(true);
			break;
		default:
			break;
		}
	}
}
