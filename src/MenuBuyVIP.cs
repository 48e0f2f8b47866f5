/*
 * Shows VIP offers from the player's commodity data, whose keys 30 to 33 fill the four name and
 * cost labels, plus the remaining VIP time when the VIP level is above zero. A clicked offer's
 * object name is parsed as its commodity id and stored in the static VipType. After a confirmation
 * popup and an affordability check, it is bought with trophies. The static response handler
 * reports the result, updates the trophy count and resets VipType to 0.
 */
using Protocol;
using UnityEngine;

public class MenuBuyVIP : MenuComponent<MenuBuyVIP>
{
	public static ViewGarage.UIState m_From = ViewGarage.UIState.HOME;
	public GameObject m_VIP;
	public UILabel m_VipContent;
	public UILabel m_Day;
	public UILabel[] m_VipLabel;
	public UILabel[] m_VipCostLabel;
	/// <summary>
	/// Commodity id of the pending purchase, carried from OnBuyVIP through the popup to BuyVip.
	/// </summary>
	private static uint VipType;

	public override void RebuildWidget()
	{
		m_VipContent.text = Localization.instance.Get("VIPContent");
		for (uint num = 0; num < 4; num++)
		{
			uint key = num + 30;
			// A missing commodity clears only the cost label; its name label keeps whatever text
			// it had.
			if (ssPlayerProfile.Instance.m_CommodityData.ContainsKey(key))
			{
				m_VipLabel[num].text = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.m_CommodityData[key].szName);
				m_VipCostLabel[num].text = ssPlayerProfile.Instance.m_CommodityData[key].iTrophyPrice.ToString();
			}
			else
			{
				m_VipCostLabel[num].text = string.Empty;
			}
		}
		string timeDesc = ssUtil.GetTimeDesc(ssVipData.m_VipEndTime);
		if (ssVipData.m_VipLevel > 0)
		{
			m_VIP.SetActiveRecursively(true);
			m_Day.text = timeDesc;
		}
		else
		{
			m_VIP.SetActiveRecursively(false);
		}
	}

	private void OnBack()
	{
		ViewGarage.Instance.SetUIState(m_From);
	}

	private void OnBuyVIP(GameObject sender)
	{
		// The button's name must be a commodity id such as "30"; an id missing from the commodity
		// data opens no popup.
		VipType = uint.Parse(sender.name);
		ssPlayerProfile instance = ssPlayerProfile.Instance;
		if (instance.m_CommodityData.ContainsKey(VipType))
		{
			int iTrophyPrice = instance.m_CommodityData[VipType].iTrophyPrice;
			MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, BuyVip, null, string.Format(Localization.instance.Get("ConfirmCostGoldBuyVip"), iTrophyPrice, Localization.instance.Get("Trophy"), StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.m_CommodityData[VipType].szName)));
		}
	}

	private void BuyVip()
	{
		// If the player cannot afford it, no request is sent and nothing is shown.
		if (ssItemData.CanAffordCommodity(VipType, ENMPAYTYPE.EPT_PAY_TROPHY, 1))
		{
			ssItemData.RequestBuyCommodity(VipType, ENMPAYTYPE.EPT_PAY_TROPHY, ResponseBuyVIP);
		}
	}

	private static void ResponseBuyVIP(CSMsgResult result, CSMsg msg)
	{
		MenuLoading.ReleaseObject();
		if (result == CSMsgResult.NoError)
		{
			CSResBuyCommodityPara stResBuyCommodityPara = msg.stMsgPara.stResBuyCommodityPara;
			if (ssUtil.IsSuccessfulResponse(stResBuyCommodityPara.stResultInfo))
			{
				string formatStrng = Localization.instance.Get("BuyVipDone") + StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.m_CommodityData[stResBuyCommodityPara.dwCommodityID].szDesc);
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, formatStrng);
				// The stored trophy count is replaced only when trophies were actually spent, and
				// a full player-info refresh follows either way.
				if (stResBuyCommodityPara.dwConsumedTrophy > 0)
				{
					ssPlayerInfo.Trophy = (int)stResBuyCommodityPara.dwRemainTrophy;
				}
				ssPlayerInfo.Instance.RequestGetPlayerInfo();
			}
			else
			{
				ssVehicleData.CheckVehicleParamFileUpdate(stResBuyCommodityPara.stResultInfo, ssPlayerProfile.NetTaskType.commodity, ENMCLIENTERRORCODE.ERR_CLIENT_COMMODITY_LIST_UPDATED);
			}
		}
		else
		{
			string text = string.Empty;
			// Any failure result other than these three shows a popup with empty text.
			switch (result)
			{
			case CSMsgResult.MsgTimeOut:
				text = Localization.instance.Get("MsgTimeOut");
				break;
			case CSMsgResult.NetworkError:
				text = Localization.instance.Get("NetworkError");
				break;
			case CSMsgResult.InternalError:
				text = Localization.instance.Get("InternalError");
				break;
			}
			MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, text);
		}
		// Runs after every response, successful or not, so no purchase id stays pending.
		VipType = 0u;
	}
}
