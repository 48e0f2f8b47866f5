/*
 * Top bar of the arsenal screen. RebuildWidget shows trophy and gold totals plus the selected
 * weapon's name and its level as current/max. The buttons open the gold or diamond shop or leave
 * the arsenal.
 */
using UnityEngine;
using Protocol;

public class MenuArsenalTopNav : MenuComponent<MenuArsenalTopNav>
{
    public UILabel m_LabelTrophy;
    public UILabel m_LabelGold;
    public UILabel m_LabelWeaponName;
    /// <summary>
    /// Screen to return to on back. It is static so other screens can set it, and OnBackHome clears
    /// it after one use.
    /// </summary>
    public static ViewGarage.UIState m_StateFrom = ViewGarage.UIState.STATE_NULL;
    public UILabel m_LabelWeaponLevel;

    /// <summary>
    /// With no stored state, back acts only while in the ARSENAL state, returning to GARAGE.
    /// </summary>
    protected void OnBackHome()
    {

        if (m_StateFrom != ViewGarage.UIState.STATE_NULL)
        {
            ViewGarage.Instance.SetUIState(m_StateFrom);
            m_StateFrom = ViewGarage.UIState.STATE_NULL;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.ARSENAL)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }

    }

    public void OnAddGold()
    {
        MenuShopGold dialog = MenuShopGold.Create();
        dialog.SendMessage("Select2");
    }
    public void OnAddTrophy()
    {
        SystemUtil.MTAButtonReport("add_diamond_click");
        MenuShopDiamond.Create();
    }

    public override void RebuildWidget()
    {
        m_LabelTrophy.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
        m_LabelGold.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
        if (Arsenal.Instance.m_SelectedWeaponID > 0)
        {
            m_LabelWeaponName.text = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetCommodity(Arsenal.Instance.m_SelectedWeaponID).szName);

            WeaponInfo weaponInfo = ssWeaponInfo.QueryWeaponInfo(Arsenal.Instance.m_SelectedWeaponID);


            uint maxlevel = ssPlayerProfile.Instance.GetFlightModeWeaponMaxLevel(Arsenal.Instance.m_SelectedWeaponID);
            if (weaponInfo != null)
            {
                m_LabelWeaponLevel.text = string.Format("{0}/{1}", weaponInfo.bLevel, maxlevel);
            }
            else
            {
                // An unowned weapon is shown as level 1, for example "1/10" when its max level is
                // 10.
                m_LabelWeaponLevel.text = string.Format("{0}/{1}", 1, maxlevel);
            }
        }
    }

}
