/*
 * Same share-button logic as the car view, but the item is the arsenal's selected weapon, checked
 * against the owned weapon list and the weapon share rules. The description and logo come from the
 * profile entry for ssPlayerInfo.CurVehicleID, not from the weapon. OnShareWeapon opens the weapon
 * share view for owned, shareable weapons and otherwise shows one of two popups. Back always
 * returns to the arsenal.
 */
using UnityEngine;

public class MenuViewWeapon : MenuComponent<MenuViewWeapon>
{

	public UnityEngine.GameObject m_CarDesc;
	public UILabel m_labDesc;
	public UISprite m_Logo;
	
	public UnityEngine.GameObject m_objShareStr;
	public UnityEngine.GameObject m_objSharedStr;
	public UnityEngine.GameObject m_objShareBtn;
	
	public UISprite m_PlatIcon;
	
	private ViewGarage.UIState backUIState = ViewGarage.UIState.STATE_NULL;

	/// <summary>
	/// 1 shows the share text and 2 shows the already-shared text.
	/// </summary>
	private int m_iShowBtnState = 1;

	public bool HasThisWeapon(uint thisWeaponID)
	{
		if ( false == ssWeaponInfo.m_WeaponList.ContainsKey(thisWeaponID) )
		{
			return false;
		}
		return true;
	}

	uint GetCurWeaponID()
	{		
		return Arsenal.Instance.m_SelectedWeaponID;
	}


	public override void RebuildWidget()
	{
		uint iCurCarID = GetCurWeaponID();
		
		m_objShareBtn.SetActiveRecursively(true);
		
		if( ssPlayerInfo.Instance.CanOpenShareLogic() )
		{
			// A weapon that is not owned still shows the share text; OnShareWeapon reports the
			// ownership problem later.
			if( !HasThisWeapon( iCurCarID ) || Share.IsWeaponCanShare(iCurCarID) )
			{
				m_iShowBtnState = 1;
				_SetShowBtnState();
			}
			else
			{
				m_iShowBtnState = 2;
				_SetShowBtnState();
			}	
		}
		else 
		{
			m_objShareBtn.SetActiveRecursively(false);
		}
		
		SSRes.VehicleParam CurVehicleParam =  ssPlayerProfile.Instance.m_VehicleData[ssPlayerInfo.CurVehicleID];
		string strDesc = StringUtility.UTF8BytesToString(ref CurVehicleParam.szDesc);
		if( string.IsNullOrEmpty(strDesc) )
		{
			m_CarDesc.SetActiveRecursively(false);
		}
		else
		{
			m_CarDesc.SetActiveRecursively(true);
			m_labDesc.text = strDesc;
		}
		// A zero first byte means no logo, and the sprite is disabled.
		if(  CurVehicleParam.szLogo[0] != 0 )
		{
			m_Logo.enabled = true;
			m_Logo.spriteName = StringUtility.UTF8BytesToString(ref CurVehicleParam.szLogo);
			m_Logo.MakeSizePerfect();
		}
		else
		{
			m_Logo.enabled = false;
		}
	}
	
	void _SetShowBtnState()
	{
		if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
		{
			m_PlatIcon.spriteName = "ShareCarIcon_WeChat";
		}
		else if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
		{
			m_PlatIcon.spriteName = "ShareCarIcon_QQ";
		}
		else if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
		{
			m_PlatIcon.spriteName = "ShareCarIcon_Facebook";
		}

		m_PlatIcon.MakeSizePerfect();
		
		m_PlatIcon.gameObject.SetActiveRecursively( !ssGame.IsQuickLogin );
		
		// Shifts the share text to x = 2 when the platform icon is hidden for quick login;
		// otherwise it sits at x = 31.
		m_objShareStr.transform.localPosition = new Vector3( ssGame.IsQuickLogin ? 2 : 31, m_objShareStr.transform.localPosition.y, m_objShareStr.transform.localPosition.z );
		
		if( 1 == m_iShowBtnState )
		{
			m_objShareStr.SetActiveRecursively(true);
			m_objSharedStr.SetActiveRecursively(false);
		}
		else
		{
			m_objShareStr.SetActiveRecursively(false);
			m_objSharedStr.SetActiveRecursively(true);
		}
	}
	
	protected void OnBackHome()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
	}

	public void OnShareWeapon()
	{
		uint iCurCarID = GetCurWeaponID();
		
		if( Share.IsWeaponCanShare(iCurCarID) )
		{
			if( HasThisWeapon( iCurCarID ) )
			{
				ViewGarage.Instance.SetUIState( ViewGarage.UIState.SHARE_WEAPON );
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("ShareWeapon_NoCarTip"), new object[0]);
			}
		}
		else
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("ShareWeapon_Shared"), new object[0]);
		}
	}
}
