/*
 * Shows the selected garage car's description, logo and share button. RebuildWidget picks the
 * share-button text from whether sharing is open, whether the car is owned and whether it can
 * still be shared. It shows the description only when it is non-empty and the logo only when one
 * is set. OnShareCar opens the share view for owned, shareable cars, and otherwise shows one of
 * two popups. SetBackTarget stores a screen that OnBackHome returns to once before falling back to
 * the garage.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuViewCar : MenuComponent<MenuViewCar>
{
	public UnityEngine.GameObject m_CarDesc;
	public UILabel m_labDesc;
	public UISprite m_Logo;
	
	public UnityEngine.GameObject m_objShareStr;
	public UnityEngine.GameObject m_objSharedStr;
	public UnityEngine.GameObject m_objShareBtn;
	
	public UISprite m_PlatIcon;
	
	/// <summary>
	/// A one-shot return target: it is cleared after use, so later backs go to the garage.
	/// </summary>
	private ViewGarage.UIState backUIState = ViewGarage.UIState.STATE_NULL;

	/// <summary>
	/// 1 shows the share text and 2 shows the already-shared text.
	/// </summary>
	private int m_iShowBtnState = 1;
	
	public bool HasThisCar(uint thisCarID)
	{
		if ( false == ssVehicleData.m_VehicleList.ContainsKey(thisCarID) )
		{
			return false;
		}
		return true;
	}

	uint GetCurCarID()
	{
		List<uint> curCarList = Garage.Instance.m_CurCarsTypeList;
		uint iCurCarID = curCarList[Garage.Instance.m_CurrentIndex];
		return iCurCarID;
	}


	public override void RebuildWidget()
	{
		uint iCurCarID = GetCurCarID();

		m_objShareBtn.SetActiveRecursively(true);
		
		if( ssPlayerInfo.Instance.CanOpenShareLogic() )
		{
			// A car that is not owned still shows the share text; the ownership popup comes only
			// when the player taps it.
			if( !HasThisCar( iCurCarID ) || Share.IsCarCanShare(iCurCarID) )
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
		
		List<uint> curCarList = Garage.Instance.m_CurCarsTypeList;
		uint iCurCarID_ = curCarList[Garage.Instance.m_CurrentIndex];
		SSRes.VehicleParam CurVehicleParam =  ssPlayerProfile.Instance.m_VehicleData[iCurCarID_];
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
		// An empty logo field is detected by its first byte being zero, which disables the logo
		// sprite.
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
		// Picks the share icon from the last selected platform; any other platform keeps the
		// previous sprite name.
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
		
		// Quick login hides the platform icon and moves the text to x = 2 so it does not leave a
		// gap; otherwise the text sits at x = 31.
		m_objShareStr.transform.localPosition = new UnityEngine.Vector3( ssGame.IsQuickLogin ? 2 : 31, m_objShareStr.transform.localPosition.y, m_objShareStr.transform.localPosition.z );
		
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
		if (backUIState != ViewGarage.UIState.STATE_NULL)
		{
			ViewGarage.Instance.SetUIState(backUIState);
			backUIState = ViewGarage.UIState.STATE_NULL;
		}
		else
		{
			ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
		}
	}
	
	public void OnShareCar()
	{
		uint iCurCarID = GetCurCarID();

		if( Share.IsCarCanShare(iCurCarID) )
		{
			if( HasThisCar( iCurCarID ) )
			{
				ViewGarage.Instance.SetUIState( ViewGarage.UIState.SHARE_CAR );
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("ShareCar_NoCarTip"), new object[0]);
			}
		}
		else
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("ShareCar_Shared"), new object[0]);
		}
	}
	
	public void SetBackTarget( ViewGarage.UIState state  )
	{
		backUIState = state;
	}
}
