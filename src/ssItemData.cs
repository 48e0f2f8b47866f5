/*
 * Shop-side helpers for looking up owned items, checking whether the player can pay, and sending
 * buy requests for keys, energy and general commodities. Affordability checks read prices from the
 * player profile's commodity data, apply the cut-off rates in m_DiscountItemList and the VIP rate,
 * and compare the result with ssPlayerInfo balances, showing a charge popup when the player is
 * short. Buy requests go through Network.Instance, with ResponseBuyCommodity as the default
 * handler, which copies balances from the reply and refreshes open menus. CanAffordKeyCost sets
 * KeyNeed, and the BuyKey popup callback and RequestBuyKey read it later.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
using SSRes;

public class ssItemData
{
    public static uint RANDOM_ITEM_ID = 9999;

    /// <summary>
    /// Items the player holds, keyed by item ID; HasThisItem resolves IDs against this table.
    /// </summary>
    public static Dictionary<uint, ssItemInfo> m_ItemList = new Dictionary<uint, ssItemInfo>();
    /// <summary>
    /// Rebuilt by each successful ResponseGetDiscountInfo. bCutoffRate is the percent of the price
    /// still paid.
    /// </summary>
    public static Dictionary<uint, ItemCutoffInfo> m_DiscountItemList = new Dictionary<uint, ItemCutoffInfo>(); // 折扣道具
    /// <summary>
    /// Keys still missing. It is shared state between showing the key popup and its BuyKey
    /// callback, so it must be set before that popup is shown.
    /// </summary>
    private static int KeyNeed;

    /// <summary>
    /// Sets itemName from the commodity table whenever a commodity is found, whatever the result.
    /// Sets realItemID only when it returns true.
    /// </summary>
    public static bool HasThisItem(uint itemID, ref string itemName, ref uint realItemID)
    {
        ssPlayerProfile profile = ssPlayerProfile.Instance;
        Commodity commodity = profile.GetCommodity(itemID);
        if (commodity != null)
        {
            itemName = StringUtility.UTF8BytesToString(ref commodity.szName);
        }

        if (!m_ItemList.ContainsKey(itemID))
        {
            Thing thing = ssPlayerProfile.Instance.GetThing(itemID);
            if (thing != null && thing.chType == 1)
            {
                // 道具有随机的
                uint fixThingID = itemID - itemID % 10; // 去掉末尾的0和随机数
                // Only the last decimal digit differs between variants. For example, ID 1237
                // becomes 1230, then IDs 1230 to 1233 are tried in order and the first one held
                // wins.
                for (uint index = 0; index < 4; index++)
                {
                    if (m_ItemList.ContainsKey(fixThingID + index))
                    {
                        realItemID = fixThingID + index;
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return false;
            }
        }
        realItemID = itemID;
        return true;
    }

    // Account对应的货币类型 id 对应的唯一ID
    // 如果id所对应的金额，用Account对应的货币类型无法支付，返回的false
    // 如果id所对应的金额，用Account对应的货币类型可以支付，返回的true
    public static bool CanAffordCommodity(uint id, ENMPAYTYPE type, int num = 1)
    {
        // Worked example: a gold price of 200 with num 2 gives 400; a cut-off rate of 80 gives
        // 320; a VIP discount of 900 per mille gives 288. Each step truncates to int. Pay types
        // other than gold and trophy cost 0.
        int iCostVal = 0;
        if (type == ENMPAYTYPE.EPT_PAY_GOLD)
        {
            iCostVal = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iGoldPrice;
        }
        else if (type == ENMPAYTYPE.EPT_PAY_TROPHY)
        {
            iCostVal = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iTrophyPrice;
        }
        iCostVal *= num;
        if (m_DiscountItemList.ContainsKey(id))
        {
            iCostVal = (int)((float)iCostVal * (float)m_DiscountItemList[id].bCutoffRate / 100.0f);
        }
        if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_VIP_DISCOUNT))
        {
            // The VIP rate applies only when the VIP level is above zero, and only after the
            // cut-off discount.
            if (ssVipData.m_VipLevel > 0)
            {
                iCostVal = (int)(iCostVal * ssVipData.m_VipDiscount / 1000.0f);
            }
        }
        return CanAffordCost(type, iCostVal);
    }

    // 货币类型 货币数量
    public static bool CanAffordCost(ENMPAYTYPE type, int iCostVal)
    {
        // 如果Account对应的货币类型类型不足，返回false
        if (type == ENMPAYTYPE.EPT_PAY_GOLD && iCostVal > ssPlayerInfo.Gold)
        {
            // Pressing OK on the popup runs ssPlayerInfo.ChargeGold. Pay types other than gold and
            // trophy always pass.
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null, Localization.instance.Get("NotEnoughGold"));
            return false;
        }
        if (type == ENMPAYTYPE.EPT_PAY_TROPHY && iCostVal > ssPlayerInfo.Trophy)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeTrophy, null, Localization.instance.Get("NotEnoughTrophy"));
            return false;
        }

        return true;
    }

    public static bool CanAffordPointCost(int _iCostVal)
    {
        // This popup uses the Done style but still passes ChargePoint as its callback.
        if (_iCostVal > ssPlayerInfo.Point)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, ssPlayerInfo.ChargePoint, null, Localization.instance.Get("NotEnoughPoint"));
            return false;
        }

        return true;
    }

    public static bool CanAffordKeyCost(int iCostVal)
    {
        if (iCostVal > ssPlayerInfo.KeyNum)
        {
            // For example, a cost of 5 with 2 keys held gives KeyNeed 3, and the popup quotes the
            // price of commodity 10000009 multiplied by 3.
            KeyNeed = iCostVal - ssPlayerInfo.KeyNum;
            if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iTrophyPrice > 0)
            {
                string Strings = string.Format(Localization.instance.Get("PayTrophy_NotEnoughKey"), new object[] { iCostVal, ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iTrophyPrice * KeyNeed, KeyNeed });
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, BuyKey, null, Strings);
            }
            else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iGoldPrice > 0)
            {
                string Strings = string.Format(Localization.instance.Get("PayGold_NotEnoughKey"), new object[] { iCostVal, ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iGoldPrice * KeyNeed, KeyNeed });
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, BuyKey, null, Strings);
            }

            // Returns false whether or not a buy popup was offered. If neither price is positive,
            // no popup appears.
            return false;
        }

        return true;
    }

    /// <summary>
    /// Popup callback. It prefers the gold price and checks affordability for KeyNeed units, which
    /// may show its own charge popup, before sending the purchase.
    /// </summary>
    private static void BuyKey()
    {
        if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iGoldPrice > 0)
        {
            if (CanAffordCommodity(10000009, ENMPAYTYPE.EPT_PAY_GOLD, KeyNeed))
            {
                RequestBuyKey();
            }
        }
        else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iTrophyPrice > 0)
        {
            if (CanAffordCommodity(10000009, ENMPAYTYPE.EPT_PAY_TROPHY, KeyNeed))
            {
                RequestBuyKey();
            }
        }
    }

    /// <summary>
    /// Same request as RequestBuyCommodity, except it buys KeyNeed units instead of one and picks
    /// the pay type from whichever price is positive.
    /// </summary>
    private static void RequestBuyKey()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY);
        CSReqBuyCommodityPara para = msg.stMsgPara.stReqBuyCommodityPara;
        para.dwCommodityID = 10000009;
        para.dwCommodityListVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.commodity);
        if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iGoldPrice > 0)
        {
            para.bPayType = (byte)ENMPAYTYPE.EPT_PAY_GOLD;
        }
        else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000009].iTrophyPrice > 0)
        {
            para.bPayType = (byte)ENMPAYTYPE.EPT_PAY_TROPHY;
        }
        para.bVipLevel = (byte)ssVipData.m_VipLevel;
        para.wBuyNum = (ushort)KeyNeed;

        Network.Instance.SendCSMsg(ref msg, ResponseBuyCommodity);
        string strInfo = Localization.instance.Get("Buying");

        // ResponseBuyCommodity closes this loading screen when the reply arrives.
        MenuLoading.Create(strInfo);
    }

    /// <summary>
    /// Checks run in order: no purchases left, energy at 100 or more, a gold price, then a trophy
    /// price. If neither price is positive, nothing is shown.
    /// </summary>
    public static void BuyEnergy()
    {
        if (ssPlayerInfo.BuyEnergyRemainNum <= 0)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, Localization.instance.Get("BuyEnergyRemainNumZero"));
        }
        else if (ssPlayerInfo.Energy >= 100)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, Localization.instance.Get("BuyEnergy_EnergyFull"));
        }
        else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000010].iGoldPrice > 0)
        {
            string str = string.Format(Localization.instance.Get("BuyEnergyConfirm_PayGold"), GetCommodityCost(10000010, ENMPAYTYPE.EPT_PAY_GOLD));
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestBuyEnergy, null, str);
        }
        else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000010].iTrophyPrice > 0)
        {
            string str = string.Format(Localization.instance.Get("BuyEnergyConfirm_PayTrophy"), GetCommodityCost(10000010, ENMPAYTYPE.EPT_PAY_TROPHY));
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestBuyEnergy, null, str);
        }
    }

    /// <summary>
    /// Single-unit price for confirmation text, with only the VIP rate applied; the cut-off list is
    /// not read here.
    /// </summary>
    private static int GetCommodityCost(uint id, ENMPAYTYPE type)
    {
        int iCostVal = 0;
        if (type == ENMPAYTYPE.EPT_PAY_GOLD)
        {
            iCostVal = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iGoldPrice;
        }
        else if (type == ENMPAYTYPE.EPT_PAY_TROPHY)
        {
            iCostVal = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iTrophyPrice;
        }
        // 判断是否是VIP折扣道具，是的话需要考虑VIP折扣
        if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_VIP_DISCOUNT))
        {
            iCostVal = (int)(iCostVal * ssVipData.m_VipDiscount / 1000.0f);
        }
        return iCostVal;
    }

    /// <summary>
    /// Like BuyEnergy, but without the full-energy check and with texts for starting a game short
    /// of energy.
    /// </summary>
    public static void BuyEnergyBeforeStartGame()
    {
        if (ssPlayerInfo.BuyEnergyRemainNum <= 0)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, null, Localization.instance.Get("EnergyNotEnoughNumZero"));
        }
        else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000010].iGoldPrice > 0)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestBuyEnergy, null, string.Format(Localization.instance.Get("NotEnoughEnergy_Gold"), GetCommodityCost(10000010, ENMPAYTYPE.EPT_PAY_GOLD)));
        }
        else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000010].iTrophyPrice > 0)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestBuyEnergy, null, string.Format(Localization.instance.Get("NotEnoughEnergy_Trophy"), GetCommodityCost(10000010, ENMPAYTYPE.EPT_PAY_TROPHY)));
        }
    }

    /// <summary>
    /// Confirmation callback. It re-checks affordability at purchase time, so a balance change
    /// since the popup opened is caught before sending.
    /// </summary>
    private static void RequestBuyEnergy()
    {
        if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000010].iGoldPrice > 0)
        {
            if (CanAffordCommodity(10000010, ENMPAYTYPE.EPT_PAY_GOLD, 1))
            {
                RequestBuyCommodity(10000010, ENMPAYTYPE.EPT_PAY_GOLD);
            }
        }
        else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[10000010].iTrophyPrice > 0)
        {
            if (CanAffordCommodity(10000010, ENMPAYTYPE.EPT_PAY_TROPHY, 1))
            {
                RequestBuyCommodity(10000010, ENMPAYTYPE.EPT_PAY_TROPHY);
            }
        }
    }

    /// <summary>
    /// IDs 1 to 6 and 20 to 25 start perf reports that ResponseBuyCommodity ends by way of
    /// getCommodityType, so both sets of ranges must stay the same. Always buys a single unit.
    /// </summary>
    public static void RequestBuyCommodity(uint id, ENMPAYTYPE type, CSMsgDelegate callBack = null)
    {
        if (id >= 1 && id <= 6)
        {
            SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_BUY_GOLDS);
        }
        else if (id >= 20 && id <= 25)
        {
            SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_BUY_HEARTS);
        }
        ssLogger.Log("BuyCommodity " + id);
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_SHOP_REQ_BUY_COMMODITY);
        CSReqBuyCommodityPara para = msg.stMsgPara.stReqBuyCommodityPara;
        para.dwCommodityID = id;
        para.dwCommodityListVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.commodity);
        para.bPayType = (byte)type;
        para.bVipLevel = (byte)ssVipData.m_VipLevel;
        para.wBuyNum = 1;

        // A callback passed in replaces ResponseBuyCommodity entirely, so its loading-screen close
        // and balance updates are skipped unless that callback does them.
        if (callBack == null)
        {
            Network.Instance.SendCSMsg(ref msg, ResponseBuyCommodity);
        }
        else
        {
            Network.Instance.SendCSMsg(ref msg, callBack);
        }
        string strInfo = Localization.instance.Get("Buying");

        // 开启loading界面
        MenuLoading.Create(strInfo);
    }


    private static void ResponseBuyCommodity(CSMsgResult result, CSMsg msg)
    {
        // Runs first, so the loading screen closes on every outcome.
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResBuyCommodityPara para = msg.stMsgPara.stResBuyCommodityPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                uint id = para.dwCommodityID;
                if (getCommodityType(id) == CommodityType.Gold)
                {
                    // 上报打点
                    SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_GOLDS, 0);
                }
                else if (getCommodityType(id) == CommodityType.Heart)
                {
                    SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_HEARTS, 0);
                }
                RedPoint.Touch(para.dwCommodityID.ToString(), false);

                for (int i = 0; i < para.bUpdateItemNum; ++i)
                {
                    ssMailData.AddThing(para.astItemDBInfo[i], false);
                }

                ssPlayerInfo.Gold = (int)para.dwRemainGold;
                ssPlayerInfo.Tire = (int)para.dwCurTire;
                // Compared before Point is overwritten. For example, old 10 and new 15 make
                // bAddPoint true, which gates MenuGetPoint.OnBuySuccess below.
                bool bAddPoint = ((int)para.dwRemainLuckPoint - ssPlayerInfo.Point) > 0;
                ssPlayerInfo.Point = (int)para.dwRemainLuckPoint;

                // Trophy is taken from the reply only when some were spent; gold, tire and points
                // are always overwritten.
                if (para.dwConsumedTrophy > 0)
                {
                    ssPlayerInfo.Trophy = (int)para.dwRemainTrophy;
                }

                // The shop is notified only when it exists and is active. The menus in the next
                // block are refreshed unconditionally.
                if (MenuComponent<MenuShop>.HasInstance && MenuComponent<MenuShop>.Instance.gameObject.active)
                {
                    MenuComponent<MenuShop>.Instance.NotifyBuyItem(para.dwCommodityID);
                }
                {
                    MenuComponent<MenuGarage>.Refresh();
                    MenuComponent<MenuRacer>.Refresh();
                    MenuComponent<MenuTopNav>.Refresh();
                    MenuComponent<MenuQuickStart>.Refresh();
                    MenuComponent<MenuLottery>.Refresh();
                    if (MenuShopGold.Instance != null)
                    {
                        MenuShopGold.Instance.Refresh();
                    }
                }
                {
                    if (null != MenuComponent<MenuGetPoint>.Instance && bAddPoint)
                    {
                        MenuComponent<MenuGetPoint>.Instance.OnBuySuccess(para.dwCommodityID);
                    }
                }

                // Energy, keys and remaining energy purchases are set after the menu refreshes
                // above have run.
                ssPlayerInfo.Energy = (int)para.dwCurEnergy;
                ssPlayerInfo.KeyNum = (int)para.dwCurStationKey;
                ssPlayerInfo.BuyEnergyRemainNum = para.bRemainBuyEnergyNum;

                if (MenuComponent<MenuLevelTopNav>.HasInstance)
                {
                    MenuComponent<MenuLevelTopNav>.Refresh();
                }
            }
            else
            {
                // A failed reply ends both perf events with -1, whichever one was started.
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_GOLDS, -1);
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_HEARTS, -1);
                // The 5091 branch clears the VIP level and end time locally before showing the
                // server tip, so later price checks skip the VIP rate.
                if (para.stResultInfo.wID == 5091)
                {
                    // VIP过期了
                    ssVipData.m_VipLevel = 0;
                    ssVipData.m_VipEndTime = 0;
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
                }
                else if (para.stResultInfo.wID == 5057)
                {
                    // 道具信息变化
                    ssVehicleData.CheckVehicleParamFileUpdate(para.stResultInfo, ssPlayerProfile.NetTaskType.commodity, ENMCLIENTERRORCODE.ERR_CLIENT_COMMODITY_LIST_UPDATED);
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
                }
            }
        }
        else
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_GOLDS, -1);
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_BUY_HEARTS, -1);
            string tipsText = string.Empty;

            // Any result not listed leaves tipsText empty, so the popup shows no text.
            switch (result)
            {
                case CSMsgResult.MsgTimeOut:
                    tipsText = Localization.instance.Get("MsgTimeOut");
                    break;

                case CSMsgResult.NetworkError:
                    tipsText = Localization.instance.Get("NetworkError");
                    break;

                case CSMsgResult.InternalError:
                    tipsText = Localization.instance.Get("InternalError");
                    break;
            }
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, tipsText);
        }
    }

    public static void RequestGetDiscountInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_SHOP_REQ_ITEM_CUTOFF_INFO);
        CSReqGetCutoffInfoPara para = msg.stMsgPara.stReqGetCutoffInfoPara;

        Network.Instance.SendCSMsg(ref msg, ResponseGetDiscountInfo);
    }

    /// <summary>
    /// On duplicate item IDs in the reply, the last one is kept. The list is cleared only on
    /// success, so a failure keeps the old discounts.
    /// </summary>
    public static void ResponseGetDiscountInfo(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResGetCutoffInfoPara para = msg.stMsgPara.stResGetCutoffInfoPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                m_DiscountItemList.Clear();
                for (uint index = 0, size = para.bNum; index < size; ++index)
                {
                    m_DiscountItemList[para.astItemCutoffInfo[index].dwItemID] = para.astItemCutoffInfo[index];
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// Returns empty when the item has no discount. In Chinese it shows the paid share in tenths
    /// when that is a whole number (rate 80 gives "8", rate 85 gives "85"); other languages show
    /// the percent off (rate 80 gives "20").
    /// </summary>
    public static string GetDiscountString(uint id)
    {
        string str = string.Empty;
        if (m_DiscountItemList.ContainsKey(id))
        {
            uint rate = m_DiscountItemList[id].bCutoffRate;
            if (Localization.instance.currentLanguage == "Chinese")
            {
                if (rate % 10 != 0)
                {
                    str = rate.ToString();
                }
                else
                {
                    str = (rate / 10).ToString();
                }
            }
            else
            {
                str = (100 - rate).ToString();
            }
        }

        return str;
    }

    enum CommodityType
    {
        None = 0,
        Gold = 1,
        Heart = 2,
        Item = 3,
        Vehicle = 4,
        Racer = 5,
    }

    /// <summary>
    /// These ranges must match the perf-report ranges in RequestBuyCommodity. IDs outside every
    /// range are None.
    /// </summary>
    static CommodityType getCommodityType(uint id)
    {
        CommodityType type = CommodityType.None;
        // 金币道具
        if (id >= 1 && id <= 6)
        {
            type = CommodityType.Gold;
        }
        // 游戏道具
        else if (id >= 10 && id <= 19)
        {
            type = CommodityType.Item;
        }
        // 体力道具
        else if (id >= 20 && id <= 25)
        {
            type = CommodityType.Heart;
        }
        // 车辆道具 10000-19999
        else if (id >= 10000 && id <= 19999)
        {
            type = CommodityType.Vehicle;
        }
        // 角色道具 20000-29999
        else if (id >= 20000 && id <= 29999)
        {
            type = CommodityType.Racer;
        }

        return type;
    }
}
