/*
 * Top bar for the level screens. It shows trophy, gold, the key count and an energy bar out of 100
 * with a refill countdown, and offers buttons to buy gold, diamonds or energy and to go back. The
 * back button uses m_StateFrom as a one-time return target. Without one, it steps from level info
 * to level select to home.
 */
using UnityEngine;
public class MenuLevelTopNav : MenuComponent<MenuLevelTopNav>
{
	#region properties
	public UILabel m_LabelTrophy;
	public UILabel m_LabelGold;
	public UILabel m_CurrentEnergy;
	public UILabel m_MaxEnergy;
	public UILabel m_LableTime;
	public UILabel m_LabelKey;
	public UIFilledSprite m_FilledSpriteCurrentEnergy;
	public GameObject m_Key;
	
	#endregion
	
	#region static methods
	/// <summary>
	/// Return state set outside this class; OnBackHome uses it once and resets it to STATE_NULL.
	/// </summary>
	public static ViewGarage.UIState m_StateFrom = ViewGarage.UIState.STATE_NULL;
	#endregion
	
	#region button handler
		
	protected void OnBackHome()
	{
		// With no return state set, back does nothing from any state other than LEVEL_INFO or
		// SELECT_LEVEL.
		if (m_StateFrom != ViewGarage.UIState.STATE_NULL)
		{
			ViewGarage.Instance.SetUIState(m_StateFrom);
			m_StateFrom = ViewGarage.UIState.STATE_NULL;
		}
		else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.LEVEL_INFO)
		{
			ViewGarage.Instance.SetUIState(ViewGarage.UIState.SELECT_LEVEL);
		}
		else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SELECT_LEVEL)
		{
			ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
		}
	}
	
	public void OnAddGold ()
	{
		MenuShopGold shopGold = MenuShopGold.Create();
		shopGold.SendMessage("Select2");	
	}
	
	public void OnAddTrophy()
	{
		SystemUtil.MTAButtonReport("add_diamond_click");
		MenuShopDiamond.Create();
	}
	
	#endregion
	// refresh ui
	public override void RebuildWidget ()
	{
		if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.LEVEL_INFO)
		{
			// The key counter is hidden on the level info screen and shown everywhere else.
			m_Key.SetActiveRecursively(false);
		}
		else
		{
			m_Key.SetActiveRecursively(true);
		}
		
		m_LabelTrophy.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
		m_LabelGold.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
		
		// 关卡信息相关
		int totalEnergy = 100;
		m_MaxEnergy.text = totalEnergy.ToString();
		m_CurrentEnergy.text = ssUtil.FmtNum(ssPlayerInfo.Energy);
		
		m_LabelKey.text = string.Format("x{0}", ssPlayerInfo.KeyNum);

		// Hidden on each rebuild; Update shows it again while energy is refilling.
		m_LableTime.gameObject.SetActiveRecursively(false);
		// Example: 45 energy fills 0.45 of the bar.
		m_FilledSpriteCurrentEnergy.fillAmount = (float)ssPlayerInfo.Energy / totalEnergy;
	}
	
	void OnAddEnergy()
	{	
		ssItemData.BuyEnergy();
	}
	#region  update & udpate handler

	float mLastRefillTimeUpdateTime;
	
	void Update()
	{
		// Redraws the countdown at most once per second, and only while energy is below 100 and a
		// charge time is pending. Once either stops holding, the last text stays as it is.
		if (ssPlayerInfo.Energy < 100 && ssEnergyData.fNextChargeTime > 0f && Time.time - mLastRefillTimeUpdateTime > 1.0f)
		{
			m_LableTime.text = GetTimeString(ssEnergyData.fNextChargeTime);
			m_LableTime.color = Color.white;
			mLastRefillTimeUpdateTime = Time.time;
			m_LableTime.gameObject.SetActiveRecursively(true);
		}
	}
	
	string GetTimeString(float time)
	{
		// Example: 125.7 seconds gives 2 minutes and 5 seconds, "2:05". 3700 seconds gives 61
		// minutes, capped to 59, with 40 seconds, "59:40".
		uint minutes = (uint)(time / 60.0f);
		minutes = (uint)(minutes > 59 ? 59 : minutes);
		uint seconds = ((uint)time) % 60;
		return minutes.ToString() + ":" + seconds.ToString("d2");
	}
	
	#endregion

}
