/*
 * Runs the game's social sharing to QQ, WeChat and Facebook through WGPlatform, and reports
 * completed shares to the game server. ShareToTimeline, ShareToFriend and SNSShareInfo first pass
 * CheckShare. They then store the share type and broadcast flag (and, in SNSShareInfo, the item
 * id) in static fields and call the platform SDK with OnShareNotify as the callback.
 * FBSendItemToFriend skips CheckShare and stores only the type. OnShareNotify reads those fields
 * to log analytics, show Facebook tips, tell the open menu, and send the matching server request:
 * car and weapon shares use their own request/response pairs with a loading overlay, star-race
 * shares go through ssStarRaceData, and the rest use RequestSendOpenPlatformTips. The state holds
 * only one share, so a share started before the previous callback arrives overwrites what that
 * callback will read.
 */
using UnityEngine;
using System;

public class Share
{
	//已经打开过 平台的提示方法，再次发出平台提示 需要保存上次的方法
	private static Protocol.ENMOPENPLATTIPSTYPE mLastOpenPlatTipsType;
	
	/// <summary>
	/// True for a timeline share and false for a friend session; SNSShareInfo sets it to
	/// !toSession. FBSendItemToFriend leaves it as the previous share set it.
	/// </summary>
	private static bool mIsBoradCast;
	/// <summary>
	/// Set only by SNSShareInfo and used by OnShareNotify as the id for both the car and the weapon
	/// server request, so ShareToTimeline and ShareToFriend reuse whatever value is left here.
	/// </summary>
	private static uint mShareID;
	/// <summary>
	/// Set to true on any successful platform callback; nothing in this class sets it back to
	/// false.
	/// </summary>
	public static bool bShareSuccess;

    public static bool IsCarCanShare(uint thisCarID)
    {
        // Returns true only when the car is not yet in the player's show-off list. Only the first
        // wCarNum entries are scanned, so a count of 0 allows every car. Example: list {5, 9} with
        // count 2 gives false for 9 and true for 7.
        bool bFind = false;
        Protocol.ShowOffCarIDArray stArr = ssPlayerInfo.m_SelfPlayerBaseInfo.stShowOffCarIDArray;
        for (int i = 0; i < stArr.wCarNum; ++i)
        {
            if (thisCarID == stArr.CarID[i])
            {
                bFind = true;
                break;
            }
        }
        return !bFind;
    }
    public static void RequestSeverShare(uint shareCarID, bool bSendToGoup)
    {
        // Called from OnShareNotify after the platform reports success, with the id and broadcast
        // flag saved when the share began.
        Share.RequestSendOpenPlatformTips_ShareCar(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF, bSendToGoup, shareCarID);
    }
    public static void RequestSendOpenPlatformTips_ShareCar(Protocol.ENMOPENPLATTIPSTYPE type, bool broadCast, uint shareCarID)
    {
        // The friend id, name and language are passed as 0, null and 0 because a show-off share
        // has no target friend.
        Protocol.CSMsg msg = ssFriendFundData._BuildOpenPlatTips(type, 0, null, 0, broadCast, shareCarID);
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseSendOpenPlatformTips_ShareCar));
        // The overlay is opened after the send and stays up until
        // ResponseSendOpenPlatformTips_ShareCar releases it.
        MenuLoading.Create(string.Empty);
    }
    private static void ResponseSendOpenPlatformTips_ShareCar(CSMsgResult result, Protocol.CSMsg msg)
    {
        // The overlay is released first, so it closes whether the reply is a success, a server
        // error or a transport error.
        MenuLoading.ReleaseObject();
        bool bSuccess = false;
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResSendOpenPlatTipsPara para = msg.stMsgPara.stResSendOpenPlatTipsPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                bSuccess = true;
            }
            else
            {
                // A server-side failure shows the server's tip text in a popup. A transport
                // failure goes to the network's default handler instead.
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
            Network.Instance.DefaultErrorHandler(true);
    }


    //*************************weapon*************************
    public static bool IsWeaponCanShare(uint thisWeaponID)
    {
        // Same scan as IsCarCanShare, over the weapon show-off list and its wWeaponNum count.
        bool bFind = false;
        Protocol.ShowOffWeaponIDArray stArr = ssPlayerInfo.m_SelfPlayerBaseInfo.stShowOffWeaponIDArray;
        for (int i = 0; i < stArr.wWeaponNum; ++i)
        {
            if (thisWeaponID == stArr.WeaponID[i])
            {
                bFind = true;
                break;
            }
        }

        return !bFind;
    }

    public static void RequestServerWeaponShare(uint shareWeaponID, bool bSendToGroup)
    {
        // Weapon counterpart of RequestSeverShare, reached from OnShareNotify with the saved
        // mShareID.
        RequestSendOpenPlatformTips_ShareWeapon(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_DF_WEAPON_SHOW_OFF, bSendToGroup, shareWeaponID);
    }

    public static void RequestSendOpenPlatformTips_ShareWeapon(Protocol.ENMOPENPLATTIPSTYPE type, bool broadCast, uint shareWeaponID)
    {
        // Uses the weapon-specific builder; otherwise follows the car request: send, then open an
        // overlay that the response handler closes.
        Protocol.CSMsg msg = ssFriendFundData._BuildOpenPlatTips_ShareWeapon(type, 0, null, 0, broadCast, shareWeaponID);
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseSendOpenPlatformTips_ShareWeapon));
        MenuLoading.Create(string.Empty);
    }
    private static void ResponseSendOpenPlatformTips_ShareWeapon(CSMsgResult result, Protocol.CSMsg msg)
    {
        // Mirrors the car response handler: close the overlay, then show a popup on a server
        // failure or call the default handler on a transport failure.
        MenuLoading.ReleaseObject();
        bool bSuccess = false;
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResSendOpenPlatTipsPara para = msg.stMsgPara.stResSendOpenPlatTipsPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                bSuccess = true;
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
            Network.Instance.DefaultErrorHandler(true);
    }
	
	/// <summary>
	/// Callback for every platform share started here. The order matters: analytics, closing the
	/// overlay opened before Facebook photo shares, Facebook tips, then dispatch on the saved share
	/// type.
	/// </summary>
	public static void OnShareNotify(WGPlatform.ShareRet ret)
	{
        WGPlatform.eFlag eFlag = (WGPlatform.eFlag)ret.flag;
        WGPlatform.eShareType eShareType = (WGPlatform.eShareType)ret.type;
		
		ssLogger.Log("OnShareNotify, eFlag = " + eFlag + ", eShareType = " + eShareType + ", mLastOpenPlatTipsType = " + mLastOpenPlatTipsType);

        MTAReport(eFlag, eShareType);
		
		// Called for every result, because the Facebook paths open an overlay before calling the
		// SDK and nothing else closes it.
		MenuLoading.ReleaseObject();
		
		// The Facebook tips depend on the platform the player last selected, not on the share
		// type.
		if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
		{
			FBShareHandler(eFlag, eShareType);
		}
		
		//处理结果回调
		if(eFlag == WGPlatform.eFlag.eFlag_Succ)
		{
			Share.bShareSuccess = true;
			switch (mLastOpenPlatTipsType)
			{
				case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD:
				case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD:
					if (MenuComponent<MenuEndNormal>.HasInstance)
						MenuComponent<MenuEndNormal>.Instance.OnShareSuccess(eFlag, mIsBoradCast);
					break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF:
                    if (MenuComponent<MenuShareCar>.HasInstance)
                        MenuComponent<MenuShareCar>.Instance.OnShareSuccess(eFlag, mIsBoradCast);
                    // Sends the server report, which opens a new loading overlay until the server
                    // replies.
                    RequestSeverShare(mShareID, mIsBoradCast);
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_DF_WEAPON_SHOW_OFF:
                    if (MenuComponent<MenuShareWeapon>.HasInstance)
                        MenuComponent<MenuShareWeapon>.Instance.OnShareSuccess(eFlag, mIsBoradCast);
                    RequestServerWeaponShare(mShareID, mIsBoradCast);
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE:
                    if (MenuStarShare.getInstance() != null)
                    {
                        MenuStarShare.getInstance().ShowShareButton();
                    }

                    // Star-race shares report through ssStarRaceData rather than the generic
                    // request below.
                    ssStarRaceData.RequestShare(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE);
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE:
                    MenuComponent<MenuEndNormal>.Instance.ShowShareButton(true);
                    ssStarRaceData.RequestShare(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE);
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_WORLD_RANK_SHARE:
                    if (MenuWorldRankShare.getInstance() != null)
                        MenuWorldRankShare.getInstance().OnShareSuccess(eFlag, mIsBoradCast);
                    break;
				default:
					break;
			}
            // These four types already sent their own server request in the switch above, so they
            // are left out here to avoid a second report. Every other type, including world rank
            // and any unlisted type, gets the generic request.
            if (mLastOpenPlatTipsType != Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE
                && mLastOpenPlatTipsType != Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE
                && mLastOpenPlatTipsType != Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF
                && mLastOpenPlatTipsType != Protocol.ENMOPENPLATTIPSTYPE.EOPTT_DF_WEAPON_SHOW_OFF
                )
            {
                RequestSendOpenPlatformTips(mLastOpenPlatTipsType, 0, null, 0, mIsBoradCast);
            }
		}
		else
		{
			// Any flag other than success, cancellation included, reaches this branch. Only the
			// car and weapon menus are told, and no server request is sent.
			switch (mLastOpenPlatTipsType)
			{
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF:
                    if (MenuComponent<MenuShareCar>.HasInstance)
                        MenuComponent<MenuShareCar>.Instance.OnShareFailure();
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_DF_WEAPON_SHOW_OFF:
                    if (MenuComponent<MenuShareWeapon>.HasInstance)
                        MenuComponent<MenuShareWeapon>.Instance.OnShareFailure();
                    break;
				default:
					break;
			}
		}
	}

    /// <summary>
    /// Logs analytics only for successful shares. Record, car and weapon shares log a moment or
    /// friend event depending on mIsBoradCast. Star-race shares always log the moment event plus
    /// their own event. World rank logs a moment or friend event and also a world-share event.
    /// </summary>
    private static void MTAReport(WGPlatform.eFlag eFlag, WGPlatform.eShareType eShareType)
    {
        if (eFlag == WGPlatform.eFlag.eFlag_Succ)
        {
            switch (mLastOpenPlatTipsType)
            {
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND:
                    SystemUtil.MTAButtonReport("invite_friend_success");
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD:
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD:
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF:
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_DF_WEAPON_SHOW_OFF:
                    if (mIsBoradCast)
                    {
                        SystemUtil.MTAButtonReport("share_moment_success");
                    }
                    else
                    {
                        SystemUtil.MTAButtonReport("share_friend_success");
                    }
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE:
                    SystemUtil.MTAButtonReport("share_moment_success");
                    SystemUtil.MTAButtonReport("join_share_success");
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE:
                    SystemUtil.MTAButtonReport("share_moment_success");
                    SystemUtil.MTAButtonReport("star_share_success");
                    break;
                case Protocol.ENMOPENPLATTIPSTYPE.EOPTT_WORLD_RANK_SHARE:
                    if (mIsBoradCast)
                    {
                        SystemUtil.MTAButtonReport("share_moment_success");
                    }
                    else
                    {
                        SystemUtil.MTAButtonReport("share_friend_success");
                    }
                    SystemUtil.MTAButtonReport("world_share_success");
                    break;
                default:
                    break;
            }
        }
    }

	private static void FBShareHandler(WGPlatform.eFlag eFlag, WGPlatform.eShareType eShareType)
	{
		// Each tip lasts 2 seconds. Success shows a tip only for send-item and photo shares;
		// cancellation only for invites; the not-invite flag shows its tip whatever the share
		// type.
		switch(eFlag)
		{
			case WGPlatform.eFlag.eFlag_Succ:
				if (eShareType == WGPlatform.eShareType.eShareType_FB_SendItemToFriend)
				{
					MenuTip2.ShowTip(Localization.instance.Get("FB_RequestSent"),2.0f,false);
				}
				else if (eShareType == WGPlatform.eShareType.eShareType_FB_SharePhoto)
				{
					MenuTip2.ShowTip(Localization.instance.Get("FB_ShareSuccess"),2.0f,false);
				}
				break;
			case WGPlatform.eFlag.eFlag_FB_UserCancelled:
				if (eShareType == WGPlatform.eShareType.eShareType_FB_InviteFriend)
				{
					MenuTip2.ShowTip(Localization.instance.Get("FB_RequestCancelled"),2.0f,false);	
				}
				break;
			case WGPlatform.eFlag.eFlag_FB_NotInviteFriend:
				MenuTip2.ShowTip(Localization.instance.Get("eFlag_FB_NotInviteFriend"),2.0f,false);	
				break;
			default:
				break;
		}
	}
	
	/*****************************************************************
	 * 发送服务器共享MSG
	 *****************************************************************/
	public static void RequestSendOpenPlatformTips(Protocol.ENMOPENPLATTIPSTYPE type, uint friendId, byte[] friendName, byte friendLanguange, bool broadCast = false,uint iShareCarID = 0)
	{
		// Builds the generic server report. The share type travels as the ushort wID, and the
		// broadcast flag as byte 1 or 0. Unlike the car and weapon requests, no loading overlay is
		// shown.
		Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS);
		Protocol.CSReqSendOpenPlatTipsPara reqPara = msg.stMsgPara.stReqSendOpenPlatTipsPara;
		reqPara.wID = (ushort)type;
		reqPara.dwFriendUID = friendId;
        reqPara.bIsBroadcast = (byte)(broadCast ? 1 : 0);
				
		if (null != friendName) 
		{
			// A name longer than szFriendName is cut to the buffer length. A shorter name fills
			// only its own length and leaves the rest of the buffer as built. A null name copies
			// nothing.
			System.Buffer.BlockCopy(friendName, 0, reqPara.szFriendName, 0,
			                        Mathf.Min(friendName.Length, reqPara.szFriendName.Length));
		}
		
		reqPara.bFriendLanguage = friendLanguange;
        reqPara.dwCarID = iShareCarID;
		
		Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseSendOpenPlatformTips));
	}
	
	private static void ResponseSendOpenPlatformTips(CSMsgResult result, Protocol.CSMsg msg)
	{
		// A successful reply is only logged, and a server-side failure is ignored. Only a
		// transport error reaches the default handler.
		if (result == CSMsgResult.NoError)
		{
			Protocol.CSResSendOpenPlatTipsPara para = msg.stMsgPara.stResSendOpenPlatTipsPara;
			if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
				ssLogger.Log("Share Info Success");
			}
		}
		else
			Network.Instance.DefaultErrorHandler(true);
	}
	
	/// <summary>
	/// Three checks run in order and stop at the first failure: the global SNS switch, whether the
	/// selected platform app is installed, and whether a share config exists for this type.
	/// </summary>
	private static bool CheckShare(Protocol.ENMOPENPLATTIPSTYPE type)
	{
		if(!ssGame.bCanShareSNS)
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done,null, null, null, Localization.instance.Get("CanNotShareSNS"));
			return false;
		}
		
		//判断本地是否有该平台
		if(!WGPlatform.Instance.WGIsPlatformInstalled(WGPlatform.LastSelectedPlat))
		{
			// Only QQ and WeChat get a not-installed popup; any other platform fails this check
			// with no message.
			switch (WGPlatform.LastSelectedPlat)
			{
				case WGPlatform.ePlat.QQPLATID:
					MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("eFlag_QQ_NotInstall"));
					break;
				case WGPlatform.ePlat.WXPLATID:
					MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("eFlag_WX_NotInstall"));
					break;
			}
			return false;
		}

		uint id = (uint)type;
		SSRes.ShareDataConfig stSNSMsg = ssPlayerProfile.Instance.GetShareDataConfig(id);
		if(stSNSMsg == null)
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, "Get share config error! Type " + type);
			return false;
		}
		return true;
	}

    //朋友圈分享（服务器认为所有分享都属于系统消息）
    public static void ShareToTimeline(Protocol.ENMOPENPLATTIPSTYPE type, string title, string content, string thumbFile = null)
    {
        // The state is stored only after the check passes, so a rejected share does not overwrite
        // the pending type and flag.
        if (!CheckShare(type))
            return;

        uint id = (uint)type;
        mLastOpenPlatTipsType = type;
        mIsBoradCast = true;

        // CheckShare has just confirmed this config exists, so its URL and flag fields can be read
        // without a null check.
        SSRes.ShareDataConfig stSNSMsg = ssPlayerProfile.Instance.GetShareDataConfig(id);
        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
        {
            if(thumbFile != null)
            {
                WGPlatform.QQScene scene = WGPlatform.QQScene.QQSceneTimeline;//1 好友 2 朋友圈
                WGPlatform.Instance.WGSendToQQWithPhoto(scene, thumbFile, OnShareNotify);
            }
            else
            {
                WGPlatform.QQScene scene = WGPlatform.QQScene.QQSceneTimeline;//1 好友 2 朋友圈
                WGPlatform.Instance.WGSendToQQ(scene, title, content,
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szQQURL),
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szPictureURL), OnShareNotify);
                // This is the only path that shows a done popup right away instead of waiting for
                // OnShareNotify.
                MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("ShareToTimelineDone"));
            }
        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
        {
            string weixinTypeFlag = StringUtility.UTF8BytesToString(ref stSNSMsg.szZoneTypeFlag);
            WGPlatform.WXScene scene = WGPlatform.WXScene.WXSceneTimeline;
            if (thumbFile != null)
            {
                WGPlatform.Instance.WGSendToWeixinWithPhoto(scene, weixinTypeFlag, thumbFile, OnShareNotify);
            }
            else
            {
                WGPlatform.Instance.WGSendToWeixin(scene, title, content,
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szWXURL), weixinTypeFlag,
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szPictureName), OnShareNotify);
            }
        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)//FB没有朋友圈分享 改为本地截图
        {
            // Facebook has no timeline, so only a photo share is made, and only when thumbFile is
            // given. Without it nothing is sent and no callback follows.
            if (thumbFile != null)
            {
                MenuLoading.Create(string.Empty);
                WGPlatform.Instance.WGFBSharePhoto(thumbFile,OnShareNotify);
            }
        }
    }
	
	/*****************************************************************
	 * 直接给好友分享消息
	 *****************************************************************/
	public static void ShareToFriend(Protocol.ENMOPENPLATTIPSTYPE type, string title, string content, string thumbFile = null)
	{
		// The friend counterpart of ShareToTimeline: it uses session scenes and the WeChat friend
		// type flag, and it sets mIsBoradCast to false.
		if (!CheckShare(type))
			return;
		
		uint id = (uint)type;
		
		mLastOpenPlatTipsType = type;
		mIsBoradCast = false;

        SSRes.ShareDataConfig stSNSMsg = ssPlayerProfile.Instance.GetShareDataConfig(id);
			
		if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
		{
            WGPlatform.QQScene scene = WGPlatform.QQScene.QQSceneSession;

            if (thumbFile != null)
            {
                WGPlatform.Instance.WGSendToQQWithPhoto(scene, thumbFile, OnShareNotify);
            }
            else
            {
                WGPlatform.Instance.WGSendToQQ(scene, title, content,
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szQQURL),
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szPictureURL), OnShareNotify);
            }
		}
		else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
		{
			string weixinTypeFlag = StringUtility.UTF8BytesToString(ref stSNSMsg.szFriendTypeFlag);
			
            //0 好友 1 朋友圈
            WGPlatform.WXScene scene = WGPlatform.WXScene.WXSceneSession;

            if (thumbFile != null)
            {
                WGPlatform.Instance.WGSendToWeixinWithPhoto(scene, weixinTypeFlag, thumbFile, OnShareNotify);
            }
            else
            {
                WGPlatform.Instance.WGSendToWeixin(scene, title, content,
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szWXURL), weixinTypeFlag,
                    StringUtility.UTF8BytesToString(ref stSNSMsg.szPictureName), OnShareNotify);
            }
		}
		else if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID) 
		{
		}
	}
	
	/*****************************************************************
	 * 发送SNS分享
	 *****************************************************************/
	public static void SNSShareInfo(Protocol.ENMOPENPLATTIPSTYPE type,bool toSession, bool screenShot, string thumbFile = null ,uint iShareCarID = 0)
	{
		// Unlike the other share entry points, the title and content come from the share config
		// for this type rather than from the caller.
		if (!CheckShare(type))
			return;
		
		uint id = (uint)type;
		
		SSRes.ShareDataConfig stSNSMsg = ssPlayerProfile.Instance.GetShareDataConfig(id);
		
		// mShareID is always overwritten, and defaults to 0 when no car id is passed.
		mIsBoradCast = !toSession;
        mLastOpenPlatTipsType = type;
        mShareID = iShareCarID;
				
		if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
		{
			// The scene is cast from a number: toSession true gives QQ value 2 and false gives 1.
			WGPlatform.QQScene scene = (WGPlatform.QQScene)(toSession ? 2 : 1);//1 好友 2 朋友圈
			
			// With screenShot set, thumbFile is sent as a photo; otherwise thumbFile is ignored
			// and the config's links are shared.
			if (screenShot)
			{
				WGPlatform.Instance.WGSendToQQWithPhoto(scene,thumbFile,OnShareNotify);
			}
			else
			{
				WGPlatform.Instance.WGSendToQQ(scene, ssPlayerProfile.Instance.GetShareDataTitle(id), ssPlayerProfile.Instance.GetShareDataContent(id),
					StringUtility.UTF8BytesToString(ref stSNSMsg.szQQURL), StringUtility.UTF8BytesToString(ref stSNSMsg.szPictureURL), OnShareNotify);
			}
		}
		else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
		{
			// The WeChat type flag comes from the friend field for a session share and from the
			// zone field for a timeline share.
			string weixinTypeFlag = toSession ? StringUtility.UTF8BytesToString(ref stSNSMsg.szFriendTypeFlag) :
				StringUtility.UTF8BytesToString(ref stSNSMsg.szZoneTypeFlag);
			
			// toSession true gives WeChat scene value 0 and false gives 1.
			WGPlatform.WXScene scene = (WGPlatform.WXScene)(toSession ? 0 : 1);//0 好友 1 朋友圈
			
			if (screenShot)
			{
				WGPlatform.Instance.WGSendToWeixinWithPhoto(scene, weixinTypeFlag, thumbFile, OnShareNotify);
			}
			else
			{
				WGPlatform.Instance.WGSendToWeixin(scene, ssPlayerProfile.Instance.GetShareDataTitle(id), ssPlayerProfile.Instance.GetShareDataContent(id),
						StringUtility.UTF8BytesToString(ref stSNSMsg.szWXURL), weixinTypeFlag, 
						StringUtility.UTF8BytesToString(ref stSNSMsg.szPictureName), OnShareNotify);
			}
		}
		else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
		{
			// An app-recommend share always becomes a Facebook friend invite, whatever screenShot
			// says. Other types send a photo only when screenShot is set, and otherwise send
			// nothing.
			if (type == Protocol.ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND)
			{
				WGPlatform.Instance.WGFBInviteFriends(ssPlayerProfile.Instance.GetShareDataTitle(id), ssPlayerProfile.Instance.GetShareDataContent(id), OnShareNotify);
			}
			else if (screenShot)
			{
				MenuLoading.Create(string.Empty);
				WGPlatform.Instance.WGFBSharePhoto(thumbFile, OnShareNotify);
			}
		}
	}

    /// <summary>
    /// The item id that FBSendItemToFriend sends on every call.
    /// </summary>
    private static string  HEART_ITEM_ID = "YOUR_FB_ITEM_ID";
	
	/// <summary>
	/// Skips CheckShare and sets only the share type, so mIsBoradCast and mShareID keep their
	/// earlier values for OnShareNotify. On success the callback shows the Facebook request-sent
	/// tip.
	/// </summary>
	public static void FBSendItemToFriend(Protocol.ENMOPENPLATTIPSTYPE type, string friendID)
	{
		mLastOpenPlatTipsType = type;
		
		string itemID = HEART_ITEM_ID;
		
        WGPlatform.Instance.WGFBSendItemToFriend(itemID, friendID, ssPlayerProfile.Instance.GetShareDataTitle((uint)type)
            ,ssPlayerProfile.Instance.GetShareDataContent((uint)type), OnShareNotify);
	}
}
