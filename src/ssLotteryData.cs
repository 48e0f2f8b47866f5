/*
 * Holds lottery state received from the server and sends lottery info and draw requests.
 * RequestGetLotteryInfo sends the client's version. ResponseGetLotteryInfo stores the server's
 * current version in MenuLottery.ms_iLotteryVer and, when the reply says an update is needed,
 * copies the reply field by field into the long-lived m_ValidLotteryInfoPara. RequestDrawLottery
 * uses that version and the VIP discount flag from the info reply. ResponseDrawLottery then
 * applies the awards and currency totals to the player. A static gate lets only one draw request
 * be outstanding at a time.
 */
using System;
using Protocol;

public class ssLotteryData
{
    /// <summary>
    /// Created on the first reply that needs an update and reused afterwards; later updates
    /// overwrite it in place through the copy helpers.
    /// </summary>
    public static CSResGetLotteryInfoPara m_ValidLotteryInfoPara = null;
    /// <summary>
    /// Set from each successful info reply; RequestDrawLottery applies the VIP discount only when
    /// it is true.
    /// </summary>
    public static bool m_IsVipDisCount = false;
    
    /// <summary>
    /// Starts true, is cleared when a draw is sent, and is set again on every path of
    /// ResponseDrawLottery, so draw calls made while a request is pending are ignored.
    /// </summary>
    private static BoolCrypto CanDrawLottery = new BoolCrypto(true);

    public static void RequestGetLotteryInfo(uint iLotteryVer)
    {
        CSMsg pkg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_GET_LOTTERY_INFO);

        CSReqGetLotteryInfoPara msgPara = pkg.stMsgPara.stReqGetLotteryInfoPara;

        msgPara.dwVersion = iLotteryVer;

        Network.Instance.SendCSMsg<CSMsg>(ref pkg, ResponseGetLotteryInfo);

        MenuLoading.Create("");
    }

    /// <summary>
    /// FinishCurrentTask and the overlay release run first, whatever the result. The version and
    /// discount flag are refreshed on every successful reply, but the stored info only when
    /// bNeedUpdate is nonzero.
    /// </summary>
    public static void ResponseGetLotteryInfo(CSMsgResult result, CSMsg msg)
    {
        ssPlayerInfo.Instance.FinishCurrentTask();

        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetLotteryInfoPara resMsg = msg.stMsgPara.stResGetLotteryInfoPara;

            
            if (ssUtil.IsSuccessfulResponse(resMsg.stResultInfo) == true)
            {
                MenuLottery.ms_iLotteryVer = resMsg.dwCurVersion;

                m_IsVipDisCount = resMsg.bIsVipDisCount > 0 ? true:false;

                if (resMsg.bNeedUpdate > 0 )
                {
                    if (m_ValidLotteryInfoPara == null)
                    {
                        m_ValidLotteryInfoPara = new CSResGetLotteryInfoPara();
                    }
                    
                    _CopyLotteryInfoPara(ref m_ValidLotteryInfoPara, ref resMsg);
                }

                MenuComponent<MenuLottery>.Refresh();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resMsg.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// Writes into dest's existing content object. The item value gets a fresh object only when the
    /// source has one; when the source item is null, dest keeps whatever item it held before.
    /// </summary>
    private static void _CopyAwardInfo(ref AwardInfo dest, ref AwardInfo src)
    { 
        dest.bContentType = src.bContentType;

        AwardContent destAwardContent = dest.stContent;
        AwardContent srcAwardContent = src.stContent;
        destAwardContent.dwTireNum = srcAwardContent.dwTireNum;
        destAwardContent.dwGoldNum = srcAwardContent.dwGoldNum;
        destAwardContent.dwExpNum = srcAwardContent.dwExpNum;
        destAwardContent.dwTrophyNum = srcAwardContent.dwTrophyNum;
        ItemValueInfo srcItem = srcAwardContent.stItemValue;
        if (srcItem != null)
        {
            destAwardContent.stItemValue = new ItemValueInfo();
            ItemValueInfo destItem = destAwardContent.stItemValue;
            destItem.dwItemID = srcItem.dwItemID;
            destItem.bItemType = srcItem.bItemType;
            destItem.iItemValue = srcItem.iItemValue;
        }
    }

    /// <summary>
    /// Copies only the first bDisplayAwardNum and bDrawInfoNum entries into dest's existing array
    /// elements, so dest arrays need at least that many slots, and elements beyond the counts keep
    /// earlier data. The title is copied over its whole source length.
    /// </summary>
    private static void _CopyLotteryInfo(ref LotteryInfo dest, ref LotteryInfo src)
    {
        dest.bType = src.bType;
        dest.bIsOpen = src.bIsOpen;

        dest.bDisplayAwardNum = src.bDisplayAwardNum;
        for (int i = 0; i < src.bDisplayAwardNum; ++i)
        {
            _CopyAwardInfo(ref dest.astDisplayAwardInfo[i], ref src.astDisplayAwardInfo[i]);
        }

        dest.bDrawInfoNum = src.bDrawInfoNum;
        for (int j = 0; j < src.bDrawInfoNum; ++j)
        {
            LotteryDrawInfo destDrawInfo = dest.astDrawInfo[j];
            LotteryDrawInfo srcDrawInfo = src.astDrawInfo[j];
            destDrawInfo.bDrawNum = srcDrawInfo.bDrawNum;
            destDrawInfo.dwConsumeTrophy = srcDrawInfo.dwConsumeTrophy;
            destDrawInfo.dwConsumeGold = srcDrawInfo.dwConsumeGold;
            destDrawInfo.dwConsumeLuckPoint = srcDrawInfo.dwConsumeLuckPoint;
        }

        Buffer.BlockCopy(src.szTitle, 0, dest.szTitle, 0, src.szTitle.Length);
    }

    /// <summary>
    /// Fills the existing dest in place rather than replacing it; lottery entries past
    /// bLotteryInfoNum are left as they were.
    /// </summary>
    private static void _CopyLotteryInfoPara(ref CSResGetLotteryInfoPara dest, ref CSResGetLotteryInfoPara src)
    {
        dest.dwCurVersion = src.dwCurVersion;
        dest.bIsOpen = src.bIsOpen;
        dest.bNeedUpdate = src.bNeedUpdate;
        dest.bLotteryInfoNum = src.bLotteryInfoNum;
        for (int i = 0; i < src.bLotteryInfoNum; ++i)
        {
            _CopyLotteryInfo(ref dest.astLotteryInfo[i], ref src.astLotteryInfo[i]);
        }
    }

    /// <summary>
    /// Costs are sent already discounted when the player has a VIP level and the info reply enabled
    /// the discount. For example, a gold cost of 200 with m_VipDiscount 800 goes out as 160, and
    /// the cast truncates any fraction. The luck point cost is never discounted.
    /// </summary>
    public static void RequestDrawLottery(byte bDrawType, LotteryDrawInfo drawInfo)
    {
        if (CanDrawLottery.Value)
        {
            CanDrawLottery.Value = false;
            CSMsg pkg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_DRAW_LOTTERY);

            CSReqDrawLotteryPara msgPara = pkg.stMsgPara.stReqDrawLotteryPara;

            msgPara.dwVersion = MenuLottery.ms_iLotteryVer;
            msgPara.bType = bDrawType;
            msgPara.stDrawInfo.bDrawNum = drawInfo.bDrawNum; 
            msgPara.bVipLevel = (byte)ssVipData.m_VipLevel;
            if (ssVipData.m_VipLevel > 0 && m_IsVipDisCount)
            {
                msgPara.stDrawInfo.dwConsumeTrophy = (uint)(drawInfo.dwConsumeTrophy * ssVipData.m_VipDiscount / 1000.0f);
                msgPara.stDrawInfo.dwConsumeGold = (uint)(drawInfo.dwConsumeGold * ssVipData.m_VipDiscount / 1000.0f);
            }
            else
            {
                msgPara.stDrawInfo.dwConsumeTrophy = drawInfo.dwConsumeTrophy;
                msgPara.stDrawInfo.dwConsumeGold = drawInfo.dwConsumeGold;
            }
            msgPara.stDrawInfo.dwConsumeLuckPoint = drawInfo.dwConsumeLuckPoint;

            Network.Instance.SendCSMsg<CSMsg>(ref pkg, ResponseDrawLottery);

            MenuLoading.Create("");
        }
    }

    /// <summary>
    /// Gold and luck points are always overwritten with the server's totals, and trophies only when
    /// the draw consumed some. Each returned award goes through ssMailData.AddAwardToMe after the
    /// menu shows the results.
    /// </summary>
    public static void ResponseDrawLottery(CSMsgResult result, CSMsg msg)
    {
        CanDrawLottery.Value = true;
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResDrawLotteryPara resMsg = msg.stMsgPara.stResDrawLotteryPara;

           
            if (ssUtil.IsSuccessfulResponse(resMsg.stResultInfo) == true)
            {
                if (MenuComponent<MenuLottery>.HasInstance == true)
                {
                    MenuComponent<MenuLottery>.Instance.ShowResAwardItems(resMsg);
                }

                for (int i = 0; i < resMsg.bAwardNum; ++i)
                {
                    AwardInfo m_awardInfo = resMsg.astAwardInfo[i];
               
                    ssMailData.AddAwardToMe(m_awardInfo);
                }

                ssPlayerInfo.Gold = (int)resMsg.dwCurGold;
                if (resMsg.dwConsumeTrophy > 0)
                {
                    ssPlayerInfo.Trophy = (int)resMsg.dwCurTrophy;
                }

                ssPlayerInfo.Point = (int)resMsg.dwCurLuckPoint;


                MenuComponent<MenuTopNav>.Refresh();
            }
            else if (resMsg.stResultInfo.wID == 5091) //vip已经过期
            {
                // Clearing the local VIP level means later draws are priced without the discount.
                ssVipData.m_VipLevel = 0;
                ssVipData.m_VipEndTime = 0;
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resMsg.stResultInfo));
            }
            else if (resMsg.stResultInfo.wID == 5059)
            {
                // Shows the yes/no popup, wired to the lottery menu's OkUpdate, only while that
                // menu exists; otherwise nothing is shown.
                if (MenuComponent<MenuLottery>.HasInstance == true)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.YesNo, MenuComponent<MenuLottery>.Instance.gameObject, "OkUpdate", string.Empty, Localization.instance.Get("Lottery_Update"));
                }
            }
            else if (resMsg.stResultInfo.wID == 5030)
            {
                // Routes the popup's button to RefreshToken on the game object.
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.gameObject, "RefreshToken", null, Localization.instance.Get("WGPayLoginExpiry"));
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resMsg.stResultInfo));
            }


            
        }
        else
        {
            // Transport failures go to the shared network handler; the draw gate was already
            // reopened at the top of this method.
            Network.Instance.DefaultErrorHandler(true);
        }
    }
}
