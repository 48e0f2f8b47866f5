/*
 * Builds a shop menu for the commodities whose first item is a TT_TRICAR thing, shown in two
 * slots. Awake collects these commodities once and sorts them by the first item's value, which the
 * labels show as a lifespan in days. RebuildWidget fills the labels and VIP badges by slot index
 * through TryGetBgCommodity. A buy button picks a pay type and checks that the player can afford
 * it. It then stores the commodity id and pay type in fields and opens a confirmation popup, whose
 * OK callback sends the request and resets those fields. OnBuySuccess shows a result popup for
 * listed commodities and refreshes the point label.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuGetPoint : MenuComponent<MenuGetPoint>
{
	public UILabel labelTitle;
	public UILabel labelGivePointSLS;
	public UILabel labelGivePointLLS;
	public UILabel labelBuySLS;
	public UILabel labelBuyLLS;
	
	public UILabel labelCurrentPoint;
	
	public UILabel labelBgNameSLS;
	public UILabel labelBgNameLLS;
	
	public UILabel labelLifeSpinSLS;
	public UILabel labelLifeSpinLLS;
	
	public UILabel labelGivePointNumSLS;
	public UILabel labelGivePointNumLLS;
	
	public UILabel labelConsumNumSLS;
	public UILabel labelConsumNumLLS;
    
    /// <summary>
    /// One badge object per slot, indexed by BgType values 0 and 1; null entries are skipped by
    /// FillVipDiscountInfo.
    /// </summary>
    public GameObject[] goVip = new GameObject[(int)BgType.EBT_Count];
	
	/// <summary>
	/// Built once in Awake and sorted ascending, so index 0 is the short-lifespan slot and index 1
	/// the long one.
	/// </summary>
	private List<SSRes.Commodity> commodityList;
	/// <summary>
	/// Set together with curPayType by OnClickBuyBtn just before the popup, then read and reset by
	/// OnBuyComfire.
	/// </summary>
	private uint curComId;
	private Protocol.ENMPAYTYPE curPayType;

	/// <summary>
	/// Gives localization keys such as "MenuGetPoint_Title" and "MenuGetPoint_Buy".
	/// </summary>
	private string locIdPrefix = typeof(MenuGetPoint).ToString() + '_';

	protected void Awake()
	{
		// The null check keeps the list from being rebuilt if Awake runs again.
		if(null == commodityList)
        {
			commodityList = new List<SSRes.Commodity>();
			List<int> items = new List<int>();
			SSRes.Thing thing;
			SSRes.Commodity commodity;
			
			// First pass gathers the distinct ids of TT_TRICAR things.
			foreach(KeyValuePair<uint, SSRes.Thing> item in ssPlayerProfile.Instance.m_ThingData)
			{
				thing = item.Value;
				if(null != thing)
				{
					if(thing.chType == (int)SSRes.ThingType.TT_TRICAR)
					{
						if(false == items.Contains(thing.iID))
							items.Add(thing.iID);
					}
				}
			}
			// Second pass keeps a commodity only when its first item is one of those ids; later
			// items are not checked, and an empty item array excludes it.
			foreach(KeyValuePair<uint, SSRes.Commodity> item in ssPlayerProfile.Instance.m_CommodityData)
			{
				commodity = item.Value;
				if(null != commodity)
				{
					if(0 < commodity.astItems.Length)
					{
						if(items.Contains(commodity.astItems[0].iItemID))
						{
							if(null != commodity)
							{
								if(!commodityList.Contains(commodity))
                            		commodityList.Add(commodity);
							}
						}
					}
				}
			}
			
			// Sorting by the first item's value puts the shorter lifespan first: with 604800 and
			// 2592000 seconds, slot 0 gets the 7-day commodity and slot 1 the 30-day one.
			commodityList.Sort(new BgCommodityComparer());
		}
        FillStaticText();
	}

    public override void RebuildWidget()
    {
        FillDynamicText();
        FillVipDiscountInfo();
    }

    private void FillStaticText()
    {
        if (labelTitle)
        {
            labelTitle.text = Localization.instance.Get(locIdPrefix + "Title");
        }

        if (labelGivePointSLS)
        {
            labelGivePointSLS.text = Localization.instance.Get(locIdPrefix + "GivePoint");
        }

        if (labelGivePointLLS)
        {
            labelGivePointLLS.text = Localization.instance.Get(locIdPrefix + "GivePoint");
        }

        if (labelBuySLS)
        {
            labelBuySLS.text = Localization.instance.Get(locIdPrefix + "Buy");
        }

        if (labelBuyLLS)
        {
            labelBuyLLS.text = Localization.instance.Get(locIdPrefix + "Buy");
        }
    }

    private void FillDynamicText()
    {
        if (labelCurrentPoint)
            labelCurrentPoint.text = ssUtil.FmtNum(ssPlayerInfo.Point);

        // If the list has no entry at index 0, commodity is null and the slot shows empty and zero
        // values.
        SSRes.Commodity commodity = TryGetBgCommodity(BgType.EBT_Start);

        if (labelBgNameSLS)
            labelBgNameSLS.text = (null != commodity ? StringUtility.UTF8BytesToString(ref commodity.szName) : string.Empty);

        if (labelLifeSpinSLS)
        {
            // Integer division drops partial days, so 129600 seconds shows as 1.
            int days = (null != commodity && commodity.astItems.Length > 0 ? commodity.astItems[0].iItemValue / 86400 : 0);//86400秒为1天
            labelLifeSpinSLS.text = string.Format(Localization.instance.Get("MenuGetPoint_LifeSpin"), days);
        }

        if (labelGivePointNumSLS)
            labelGivePointNumSLS.text = ssUtil.FmtNum(null != commodity ? commodity.iRetBackLuckPoint : 0);

        if (labelConsumNumSLS)
        {
			// Shows the larger of the two prices, so a commodity with only a trophy price of 50
			// and a gold price of 0 shows 50.
			int price = null != commodity ? Mathf.Max(commodity.iGoldPrice, commodity.iTrophyPrice) : 0;
            labelConsumNumSLS.text = ssUtil.FmtNum(price);
        }

        commodity = TryGetBgCommodity(BgType.EBT_LongLifeSpin);

        if (labelBgNameLLS)
            labelBgNameLLS.text = (null != commodity ? StringUtility.UTF8BytesToString(ref commodity.szName) : string.Empty);

        if (labelLifeSpinLLS)
        {
            int days = (null != commodity && commodity.astItems.Length > 0 ? commodity.astItems[0].iItemValue / 86400 : 0);//86400秒为1天
            labelLifeSpinLLS.text = string.Format(Localization.instance.Get("MenuGetPoint_LifeSpin"), days);
        }

        if (labelGivePointNumLLS)
            labelGivePointNumLLS.text = ssUtil.FmtNum(null != commodity ? commodity.iRetBackLuckPoint : 0);

        if (labelConsumNumLLS)
        {
            int price = null != commodity ? Mathf.Max(commodity.iGoldPrice, commodity.iTrophyPrice) : 0;
            labelConsumNumLLS.text = ssUtil.FmtNum(price);
        }
    }

    /// <summary>
    /// For each slot, the badge is shown only when the discount lies strictly between 0 and 1, so 0
    /// or 1 hides it.
    /// </summary>
    private void FillVipDiscountInfo()
    {
		GameObject go;
        int i = 0;
        int imax = (int)BgType.EBT_Count;
        for (; i < imax; i++)
        {
			go = goVip[i];
			if(go)
            {
				SSRes.Commodity commodity = TryGetBgCommodity((BgType)i);
				float discount = ssUtil.GetCommodityDiscount(commodity);
				bool isVIPDiscount = discount > 0 && discount < 1;
				go.SetActiveRecursively(isVIPDiscount);
				if(isVIPDiscount)
                {
					Transform label = go.transform.FindChild("Label");
			    	if(label)
                    {
				    	UILabel lb = label.GetComponent<UILabel>();
					    // The cast truncates the discounted price: a price of 999 at 0.8 gives
					    // 799.
					    if(lb)
				    		lb.text = ssUtil.FmtNum((int)(Mathf.Max(commodity.iGoldPrice, commodity.iTrophyPrice) * discount));
                    }

					label = go.transform.FindChild("Sprite (VIP_L)");
					if(label)
                    {
						// The VIP sprite also needs the VIP-discount sale tag and a nonzero VIP
						// level.
						bool enableVIPDiscount = ssUtil.CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_VIP_DISCOUNT) && ssVipData.m_VipLevel != 0;
						label.gameObject.SetActiveRecursively(enableVIPDiscount);
                    }
                }
            }
        }
    }

	private void OnClickBuyBtnShort()
	{
		OnClickBuyBtn(BgType.EBT_Start);
	}

	private void OnClickBuyBtnLong()
	{
		OnClickBuyBtn(BgType.EBT_LongLifeSpin);
	}

	/// <summary>
	/// A trophy price wins over a gold price when both are positive.
	/// </summary>
	private void OnClickBuyBtn(BgType _bgType)
	{
		SSRes.Commodity commodity = TryGetBgCommodity(_bgType);
		float discount = ssUtil.GetCommodityDiscount(commodity);
		bool isVIPDiscount = discount > 0 && discount < 1;
		
		if(null != commodity)
		{
			//本地先预判一次，如果金币、点券都不够，那么无需向服务器发包
			int price = 0;
			Protocol.ENMPAYTYPE payType = Protocol.ENMPAYTYPE.EPT_PAY_MIN;
			if(commodity.iTrophyPrice > 0)
			{
				payType = Protocol.ENMPAYTYPE.EPT_PAY_TROPHY;
				price = commodity.iTrophyPrice;
			}
			else if(commodity.iGoldPrice > 0)
			{
				payType = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
				price = commodity.iGoldPrice;
			}
            
			// The discounted price only feeds the popup text; the request itself carries just the
			// id and pay type.
			if(isVIPDiscount)
				price = (int)(price * discount);
			
			// Affordability is checked for a quantity of 1 before the selection is stored.
			if((int)payType > 0 && ssItemData.CanAffordCommodity((uint)commodity.iID, payType, 1))
			{
				curComId = (uint)commodity.iID;
				curPayType = payType;
				
				//购买前提示玩家购买的信息
				object[] args = new object[] { price, StringUtility.UTF8BytesToString(ref commodity.szName), commodity.iRetBackLuckPoint };
				// OnBuyComfire runs only on OK; price, name and returned points fill the localized
				// format in that order.
				MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, OnBuyComfire, null, Localization.instance.Get(locIdPrefix + "PopUpComfireText"), args);
			}
		}
	}

	private void OnBuyComfire()
	{
		// Sends the stored selection, then puts both fields back to their defaults.
		ssItemData.RequestBuyCommodity(curComId, curPayType, null);
		curComId = 0;
		curPayType = Protocol.ENMPAYTYPE.EPT_PAY_MIN;
	}

	/// <summary>
	/// ShortLifeSpin aliases Start at 0, LongLifeSpin is 1 and Count is 2; these values index
	/// commodityList and goVip.
	/// </summary>
	private enum BgType
	{
		EBT_Start = 0,
		EBT_ShortLifeSpin = EBT_Start,
		EBT_LongLifeSpin,
		EBT_Count,
	}

	/// <summary>
	/// Returns null when the list is missing or the slot index is past its end.
	/// </summary>
	private SSRes.Commodity TryGetBgCommodity(BgType _bgType)
	{
		SSRes.Commodity ret = null;
		
		if(null != commodityList && (int)_bgType < commodityList.Count)
			ret = commodityList[(int)_bgType];
		
		return ret;
	}

	/// <summary>
	/// Records the current garage state as the menu's origin before switching to GET_POINT; without
	/// a garage instance it only logs an error.
	/// </summary>
	public static void GotoGetPointMenu()
	{
		if(null != ViewGarage.Instance)
		{
			MenuComponentBase.MenuGo_SetFrom(ViewGarage.m_CurrentUIState);
			ViewGarage.Instance.SetUIState(ViewGarage.UIState.GET_POINT);
		}
		else
		{
			ssLogger.LogError("ViewGarage.Instance is null!!!");
		}
	}

    public void OnBuySuccess(uint _commodityId)
    {
        // An inactive menu ignores the purchase entirely, including the point refresh.
        if (this.gameObject.active)
        {
            if (ssPlayerProfile.Instance.m_CommodityData.ContainsKey(_commodityId))
            {
                SSRes.Commodity comuodity = ssPlayerProfile.Instance.m_CommodityData[_commodityId];
                if (null != comuodity)
                {
                    bool isListCommodityByPoint = false;
                    // Matches by iID, so only purchases of the listed commodities get the popup.
                    for (int i = 0; i < commodityList.Count; i++)
                    {
                        if (null != commodityList[i] && commodityList[i].iID == comuodity.iID)
                        {
                            isListCommodityByPoint = true;
                            break;
                        }
                    }
                    if(isListCommodityByPoint)
                    {
                        //显示一个购买（获得车辆的）提示
                        object[] args = new object[] { StringUtility.UTF8BytesToString(ref comuodity.szName), ssUtil.FmtNum(comuodity.iRetBackLuckPoint) };
                        MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get(locIdPrefix + "PopUpText"), args);
                    }
                }
            }
            // Points are refreshed after any purchase, listed or not.
            if(labelCurrentPoint)
				labelCurrentPoint.text = ssUtil.FmtNum(ssPlayerInfo.Point);
        }
    }
	
	/// <summary>
	/// Null sorts first, two commodities where either lacks items compare equal, otherwise the
	/// order follows the difference of their first item values.
	/// </summary>
	private class BgCommodityComparer : IComparer<SSRes.Commodity>
	{
		public int Compare(SSRes.Commodity _left, SSRes.Commodity _right)
		{
			if(null == _left && null == _right)
				return 0;
			
			if(null == _left && null != _right)
				return -1;
			
			if(null != _left && null == _right)
				return 1;
			
			if(_left.astItems.Length <= 0 || _right.astItems.Length <= 0)
				return 0;
			
			return _left.astItems[0].iItemValue - _right.astItems[0].iItemValue;
		}
	}
}
