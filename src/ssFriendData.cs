//----------------------------------------------------------------------
// 业务逻辑的好友数据
//
//----------------------------------------------------------------------

using System.Collections.Generic;
using UnityEngine;

//////////////////////////////////////
// 好友数据
//////////////////////////////////////
public class ssFriendData
{
    /// <summary>
    /// Friend-list data version held on the client. It is sent with every friend-list request and
    /// replaced by the version in each successful response, so the server can answer with only the
    /// changes since that version.
    /// </summary>
    public static Protocol.DataVersion m_LocalFriendListVer = new Protocol.DataVersion();

    /// <summary>
    /// Copied from the response's dwTimeToClear on each successful friend-list response.
    /// </summary>
    public static uint m_TimeToReflashFriendList = 0; // 好友数据失效时间
    /// <summary>
    /// Set only at the end of a successful friend-list response. When a network failure happens and
    /// this is still false, the user gets a retry-or-logout popup instead of a plain notice.
    /// </summary>
    public static bool m_HasGotFriendList = false; // 好友列表是否已经下载

    /// <summary>
    /// Written only when a friend-list response asks for a weekly summary, together with
    /// m_SelfLastWeekRankDF below.
    /// </summary>
    public static int m_SelfLastWeekRank = 0; // 上一周排名, 等玩家主数据 等着好友列表也加载过来，才显示
    public static int m_SelfLastWeekRankDF = 0;

    /// <summary>
    /// Holds friends only, keyed by each entry's own dwUID, so every key matches its value's dwUID.
    /// The player is added to the sorted lists below, never to this dictionary.
    /// </summary>
    public static Dictionary<uint, Protocol.PlayerVisibleBaseInfoForFriendList> m_FriendList = new Dictionary<uint, Protocol.PlayerVisibleBaseInfoForFriendList>(); // uid, 好友信息
    /// <summary>
    /// Built by RebuildSortedFriendList from m_FriendList plus the player's own entry, then ordered
    /// by FriendComparer from best to worst. The rank lookups below depend on that order.
    /// </summary>
    public static List<Protocol.PlayerVisibleBaseInfoForFriendList> m_SortedFriendList = new List<Protocol.PlayerVisibleBaseInfoForFriendList>();
    /// <summary>
    /// Holds the same entries as m_SortedFriendList but ordered by FighterFriendComparer.
    /// </summary>
    public static List<Protocol.PlayerVisibleBaseInfoForFriendList> m_SortedFighterFriendList = new List<Protocol.PlayerVisibleBaseInfoForFriendList>();
    /// <summary>
    /// Portrait URL strings decoded from each friend's UTF-8 byte field. Filled on add and on
    /// update.
    /// </summary>
    public static Dictionary<uint, string> m_PotraitURL = new Dictionary<uint, string>();

    // 用于更新进度条
    public static Dictionary<uint, float> m_TimeToNextGift = new Dictionary<uint, float>(); // uid, 剩余的时间, e.x.s当前时间2000秒，剩余100秒表明UI要显示1900秒

    /// <summary>
    /// Orders entries from highest to lowest this-week main-weapon high score. Each score is scaled
    /// by 10 so that adding 1 to the player's own nonzero score wins a tie without passing anyone
    /// who is really higher. Example: the player has 500 and a friend has 500, giving 5001 against
    /// 5000, so the player sorts first.
    /// </summary>
    public static int FighterFriendComparer(Protocol.PlayerVisibleBaseInfoForFriendList A, Protocol.PlayerVisibleBaseInfoForFriendList B)
    {
        long a_ThisWeekScore = A.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore * 10;
        long b_ThisWeekScore = B.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore * 10;
        uint selfUID = ssPlayerInfo.ID;

        // The same uid compares equal before any self bonus is added, so an entry never beats
        // itself.
        if (A.dwUID == B.dwUID) return 0;

        if (A.dwUID == selfUID && a_ThisWeekScore != 0) ++a_ThisWeekScore;
        else if (B.dwUID == selfUID && b_ThisWeekScore != 0) ++b_ThisWeekScore;

        if (a_ThisWeekScore > b_ThisWeekScore) return -1;
        else if (a_ThisWeekScore < b_ThisWeekScore) return 1;
        else
        {
            // If either entry has no last-week record, the pair counts as tied. List.Sort is not
            // stable, so the order of such tied pairs is not fixed.
            if (A.bHasLastWeekDFModeVisibleInfo == 0 || B.bHasLastWeekDFModeVisibleInfo == 0) return 0;

            long a_LastWeekScore = (int)(A.stLastWeekDFModeVisibleInfo.dwMainWeaponHighScore * 10);
            long b_LastWeekScore = (int)(B.stLastWeekDFModeVisibleInfo.dwMainWeaponHighScore * 10);

            // Unlike the this-week step, the bonus here applies even when the last-week score is
            // 0. A full tie on both weeks therefore still puts the player ahead: 0 and 0 become 1
            // and 0.
            if (A.dwUID == selfUID) ++a_LastWeekScore;
            else if (B.dwUID == selfUID) ++b_LastWeekScore;

            if (a_LastWeekScore > b_LastWeekScore) return -1;
            else if (a_LastWeekScore < b_LastWeekScore) return 1;
        }

        return 0;
    }

    // 0 equal, -1 a>b 1 a<b
    public static int FriendComparer(Protocol.PlayerVisibleBaseInfoForFriendList A, Protocol.PlayerVisibleBaseInfoForFriendList B)
    {
        // Same scheme as FighterFriendComparer but on the best single-game score. A negative
        // result means A sorts first. There is no last-week presence check, so the last-week
        // tie-break always runs.
        long a_ThisWeekScore = A.dwMaxSingleGameScoreThisWeek * 10;
        long b_ThisWeekScore = B.dwMaxSingleGameScoreThisWeek * 10;
        uint selfUID = ssPlayerInfo.ID;

        if (A.dwUID == B.dwUID) return 0;

        if (A.dwUID == selfUID && a_ThisWeekScore != 0) ++a_ThisWeekScore;
        else if (B.dwUID == selfUID && b_ThisWeekScore != 0) ++b_ThisWeekScore;

        if (a_ThisWeekScore > b_ThisWeekScore) return -1;
        else if (a_ThisWeekScore < b_ThisWeekScore) return 1;
        else
        {
            long a_LastWeekScore = (int)(A.dwMaxSingleGameScoreLastWeek * 10);
            long b_LastWeekScore = (int)(B.dwMaxSingleGameScoreLastWeek * 10);

            if (A.dwUID == selfUID) ++a_LastWeekScore;
            else if (B.dwUID == selfUID) ++b_LastWeekScore;

            if (a_LastWeekScore > b_LastWeekScore) return -1;
            else if (a_LastWeekScore < b_LastWeekScore) return 1;
        }

        return 0;
    }

    public static void RebuildSortedFriendList()
    {
        // Both lists are rebuilt from scratch on every call. Call it after any change to
        // m_FriendList or to the player's own info, otherwise ranks go stale.
        m_SortedFriendList.Clear();
        m_SortedFighterFriendList.Clear();
        foreach (KeyValuePair<uint, Protocol.PlayerVisibleBaseInfoForFriendList> kvp in m_FriendList)
        {
            m_SortedFriendList.Add(kvp.Value);
            m_SortedFighterFriendList.Add(kvp.Value);
        }

        // 加入自己
        Protocol.PlayerVisibleBaseInfoForFriendList selfInfo = ssUtil.ConvertVisibleInfoToFriendInfo(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo);
        // The same self object goes into both lists. GetSelfRank, GetScoreRank and GetSurpassList
        // all look for the player's uid in these lists.
        m_SortedFriendList.Add(selfInfo);
        m_SortedFighterFriendList.Add(selfInfo);

        // Sorting must come after self is added, because the comparers give self its tie-break
        // bonus.
        m_SortedFriendList.Sort(FriendComparer);
        m_SortedFighterFriendList.Sort(FighterFriendComparer);
    }

    public static void RequestGetFriendList()
    {
        // Starts the refresh-ranklist timing. It is closed in ResponseGetFriendList, with -1 on
        // failure.
        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST);

        Protocol.CSMsg request = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FRIEND_LIST);

        Protocol.CSReqGetFriendListPara requestPara = request.stMsgPara.stReqGetFriendListPara;
        // Sending the stored version lets the server reply with increments. After a full reply the
        // version is replaced as well.
        requestPara.stCurVersion = m_LocalFriendListVer;

        Network.Instance.SendCSMsg(ref request, ResponseGetFriendList);

        // Shows a loading overlay. ResponseGetFriendList releases it first thing, whatever the
        // result.
        MenuLoading.Create(string.Empty);
    }
    static void ResponseGetFriendList(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetFriendListPara responsePara = msg.stMsgPara.stResGetFriendListPara;

            if (ssUtil.IsSuccessfulResponse(responsePara.stResultInfo))
            {
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST);

                m_LocalFriendListVer = responsePara.stNewVersion;

                if (MenuFriend.HasInstance)
                    MenuFriend.Instance.Reset();

                // bByIncrement equal to 0 marks a full list. The friend, fund and relay-binding
                // maps are emptied so that only the entries added below remain.
                if ( responsePara.bByIncrement == 0 )
                {
                    m_FriendList.Clear();
                    ssFriendFundData.m_FriendFundStatueList.Clear();
                    ssFriendFundData.m_FriendFundGoldNumList.Clear();
                    ssFriendRelayInfo.m_BindedFriendList.Clear();
                }

                {
                    uint uid;
                    // Adds use the indexer, so a uid that is already present is overwritten
                    // instead of throwing on a duplicate.
                    for (int i = 0; i < responsePara.wAddNum; ++i)
                    {
                        uid = responsePara.astAddInfo[i].stVisibleInfo.dwUID;
                        m_FriendList[uid] = responsePara.astAddInfo[i].stVisibleInfo;
                        
                        ssFriendFundData.m_FriendFundStatueList[uid] = responsePara.astAddInfo[i].bFriendFundStatus;
                        ssFriendFundData.m_FriendFundGoldNumList[uid] = responsePara.astAddInfo[i].dwFriendFundGoldNum;

                        // Stores an absolute deadline on the realtime clock. Example: 100 seconds
                        // left, received at realtime 2000, is stored as 2100, so at realtime 2050
                        // the time left is 2100 − 2050 = 50.
                        m_TimeToNextGift[uid] = responsePara.astAddInfo[i].wTimeToNextGift + Time.realtimeSinceStartup; // 把减法转成加法，之后便于算剩余时间

                        m_PotraitURL[uid] = StringUtility.UTF8BytesToString(ref responsePara.astAddInfo[i].stVisibleInfo.szPlayerPotraitURL);

                        // A relay binding is recorded only if its time is nonzero and still later
                        // than the current server time. Bindings that have already expired are not
                        // added.
                        if (responsePara.astAddInfo[i].dwTimeToNextFriendRelay > 0 &&
                            ssUtil.GetCurrentServerTime() < (long)responsePara.astAddInfo[i].dwTimeToNextFriendRelay)
                        {
                            ssFriendRelayInfo.m_BindedFriendList[uid] = responsePara.astAddInfo[i].dwTimeToNextFriendRelay;
                        }
                    }
                }

                {
                    uint uid;
                    for (int i = 0; i < responsePara.wUpdateNum; ++i)
                    {
                        uid = responsePara.astUpdateInfo[i].stVisibleInfo.dwUID;

                        // Updates for uids not already in the list are dropped, so an update
                        // cannot create a friend.
                        if (m_FriendList.ContainsKey(uid))
                        {
                            // 名字,头像和性别目前不支持修改，所以忽略之。以免频繁刷UI
                            responsePara.astUpdateInfo[i].stVisibleInfo.szName = m_FriendList[uid].szName;
                            responsePara.astUpdateInfo[i].stVisibleInfo.szPlayerPotraitURL = m_FriendList[uid].szPlayerPotraitURL;
                            responsePara.astUpdateInfo[i].stVisibleInfo.bGender = m_FriendList[uid].bGender;

                            m_FriendList[uid] = responsePara.astUpdateInfo[i].stVisibleInfo;
                            // The portrait bytes were just copied back from the stored entry, so
                            // this string is decoded from the unchanged URL.
                            m_PotraitURL[uid] = StringUtility.UTF8BytesToString(ref responsePara.astUpdateInfo[i].stVisibleInfo.szPlayerPotraitURL);

                            ssFriendFundData.m_FriendFundStatueList[uid] = responsePara.astUpdateInfo[i].bFriendFundStatus;
                            ssFriendFundData.m_FriendFundGoldNumList[uid] = responsePara.astUpdateInfo[i].dwFriendFundGoldNum;

                            // In contrast to the add path, updates record any nonzero relay time
                            // without comparing it to server time.
                            if (responsePara.astUpdateInfo[i].dwTimeToNextFriendRelay > 0)
                            {
                                ssFriendRelayInfo.m_BindedFriendList[uid] = responsePara.astUpdateInfo[i].dwTimeToNextFriendRelay;
                            }
                        }
                    }
                }

                // Deletions run after adds and updates, so a uid that appears in both an add and a
                // delete ends up removed.
                for (int i = 0; i < responsePara.wDelNum; ++i)
                {
                    m_FriendList.Remove(responsePara.DelUID[i]);

                    ssFriendFundData.m_FriendFundStatueList.Remove(responsePara.DelUID[i]);
                    ssFriendFundData.m_FriendFundGoldNumList.Remove(responsePara.DelUID[i]);
                }

                // Rebuilt only after all adds, updates and deletes. The UI refresh and the
                // world-rank request below read the sorted list.
                RebuildSortedFriendList();

                m_TimeToReflashFriendList = responsePara.dwTimeToClear;

                // The weekly summary is taken only when the flag is exactly 1. Its ranks are
                // stored first, and then the week-rank task is queued.
                if (responsePara.bNeedWeekSummary == 1) // 生成上周数据
                {
                    m_SelfLastWeekRank = responsePara.wLastWeekRank;
                    m_SelfLastWeekRankDF = responsePara.wDFLastWeekRank;
                    
                    ssPlayerInfo.Instance.AddSingleTask(ssPlayerInfo.SingleTask.WeekRank);
                }

                // Called on both success and server-side failure, but not when the network fails.
                ssPlayerInfo.Instance.ActionAfterGetFriendList();

                // These fund limits are overwritten from every successful friend-list response.
                ssFriendFundData.m_wRemainFriendFundNum = responsePara.wRemainFriendFundNum; // 下载好友列表之后，Server需要更新该数据
                ssFriendFundData.m_wMaxFriendFundNum = responsePara.wMaxFriendFundNum; // 下载好友列表之后，Server需要更新该数据
                ssFriendFundData.m_dwMinFriendFundScore = responsePara.dwMinFriendFundScore;

                // Resets the fund page to the first one, since the number of friends may have
                // changed.
                if ( SimpMonoSingleton<FriendFundProc>.Instance )
                {
                    SimpMonoSingleton<FriendFundProc>.Instance.m_iCurFundPageIndex = 0;
                }

                if (MenuFriend.HasInstance)
                {
                    MenuFriend.Instance.SetSelfPage();
                    MenuFriend.Refresh();
                    ssPlayerProfile.Instance.RefreshMoreButtonRedPoint(); //数量变化了, 更新"More"按钮红点
                    // Visable(true) runs only when the menu's object is already active.
                    // ScrollFriend2SelfPos runs either way.
                    if (MenuFriend.Instance.gameObject.active)
                    {
                        MenuFriend.Instance.Visable(true);
                    }
                    MenuFriend.Instance.ScrollFriend2SelfPos();
                }

                if (MenuRelay.HasInstance)
                    MenuRelay.Refresh();

                // The uid list comes from the sorted list, so it includes the player's own uid as
                // well as every friend's.
                List<uint> uidlist = new List<uint>();
                foreach(var friend in m_SortedFriendList)
                {
                    uidlist.Add(friend.dwUID);
                }
                ssWorldRankData.RequestGetPlayerLastWorldRankInfo(uidlist);

                // Set last, so it stays false if anything earlier in the success path throws.
                m_HasGotFriendList = true;
            }
            else
            {
                // Server rejected the request. Timing is closed with -1, and the server's tip text
                // is shown in a Done popup.
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST, -1);

                ssPlayerInfo.Instance.ActionAfterGetFriendList();

                string tips = ssUtil.GetTipsString(responsePara.stResultInfo);

                MenuPopUp.Create(MenuPopUp.eStyle.Done, tips);
            }
        }
        else
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_REFRESH_RANKLIST, -1);

            // After a first successful load, a failure only shows a notice. Before one, the user
            // must choose between retrying through DoRetryRetryGetFriendList and logging out
            // through DoLogout.
            if (m_HasGotFriendList)
                MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get(result.ToString()));
            else
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, DoRetryRetryGetFriendList, DoLogout, Localization.instance.Get(result.ToString()));
        }

        // These main-page reports run after every outcome. The "Once" variants are separate calls
        // from the repeated ones.
        SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_ENTER_MAIN);
        SystemUtil.MTAButtonReport("app_main_page");
        SystemUtil.MTAButtonReportOnce("app_main_page_1");

        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
        {
            SystemUtil.MTAButtonReport("app_wx_main_page");
            SystemUtil.MTAButtonReportOnce("app_wx_main_page_1");
        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
        {
            SystemUtil.MTAButtonReport("app_fb_main_page");
            SystemUtil.MTAButtonReportOnce("app_fb_main_page_1");
        }
        else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QKPLATID)
        {
            SystemUtil.MTAButtonReport("app_qk_main_page");
            SystemUtil.MTAButtonReportOnce("app_qk_main_page_1");
        }
    }
    /// <summary>
    /// Clears the game's pause state before logging out.
    /// </summary>
    static void DoLogout()
    {
        ssGame.Instance.SetPause(false);
        ssPlayerInfo.Instance.Logout();
    }
    /// <summary>
    /// Retry entry for the popup. It starts a whole new request, with a new loading overlay and new
    /// timing.
    /// </summary>
    static void DoRetryRetryGetFriendList()
    {
        RequestGetFriendList();
    }

    // 自己也参与排名
    public static int GetScoreRank(uint score, out Protocol.PlayerVisibleBaseInfoForFriendList info)
    {
        // Walks the list from best to worst, skipping the player. It counts friends whose score is
        // above the given score and stops at the first friend whose score is equal or lower. That
        // friend is returned in info, and the rank is the count plus 1.
        int overPlayerNum = 0;
        int gap = 0;

        info = null;
        for (int i = 0, count = m_SortedFriendList.Count; i < count; ++i)
        {
            // Example: friends at 900, 700 and 500 and a score of 600 give gaps of 300 and 100,
            // counted as 2. The gap at 500 is −100, so info is that friend and the method returns
            // rank 3.
            gap = (int)(m_SortedFriendList[i].dwMaxSingleGameScoreThisWeek - score);
            if (m_SortedFriendList[i].dwUID != ssPlayerInfo.ID)
            {
                if (gap > 0) ++overPlayerNum;
                else if (gap <= 0)
                {
                    info = m_SortedFriendList[i];
                    break;
                }
            }
        }

        // If no friend is at or below the score, info stays null and the result is the number of
        // other entries plus 1.
        return overPlayerNum + 1;
    }

    // Fighter
    public static int GetScoreRankDF(uint score, out Protocol.PlayerVisibleBaseInfoForFriendList info)
    {
        // Same walk as GetScoreRank, but on the fighter-sorted list and the this-week main-weapon
        // high score. It works because that list is sorted on the same score.
        int overPlayerNum = 0;
        int gap = 0;

        info = null;
        for (int i = 0, count = m_SortedFighterFriendList.Count; i < count; ++i)
        {
            gap = (int)(m_SortedFighterFriendList[i].stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore - score);
            if (m_SortedFighterFriendList[i].dwUID != ssPlayerInfo.ID)
            {
                if (gap > 0) ++overPlayerNum;
                else if (gap <= 0)
                {
                    info = m_SortedFighterFriendList[i];
                    break;
                }
            }
        }

        return overPlayerNum + 1;
    }

    /// <summary>
    /// Returns the player's 1-based position in m_SortedFriendList. It returns -1, with a warning,
    /// if RebuildSortedFriendList has not yet put the player there.
    /// </summary>
    public static int GetSelfRank()
    {
        for (int i = 0, count = m_SortedFriendList.Count; i < count; ++i)
        {
            if (m_SortedFriendList[i].dwUID == ssPlayerInfo.ID)
            {
                return i + 1;
            }
        }

        ssLogger.LogWarning("It's impossible, can't find self!!!!");
        return -1;
    }

    /// <summary>
    /// Counts friends above the score as GetScoreRank does, but stops at the player's own entry. It
    /// collects at most 3 friends that have a nonzero score at or below the given score, that is,
    /// friends this score passes.
    /// </summary>
    public static int GetSurpassList(uint score, out List<Protocol.PlayerVisibleBaseInfoForFriendList> friendList)
    {
        int overPlayerNum = 0;
        int gap = 0;

        friendList = new List<Protocol.PlayerVisibleBaseInfoForFriendList>();
        for (int i = 0, count = m_SortedFriendList.Count; i < count; ++i)
        {
            gap = (int)(m_SortedFriendList[i].dwMaxSingleGameScoreThisWeek - score);
            if (m_SortedFriendList[i].dwUID != ssPlayerInfo.ID)
            {
                // Example: sorted 900, 700, 650, self, 400 with a score of 800. 900 is counted,
                // 700 and 650 are collected, and then self ends the walk, so the result is rank 2
                // with [700, 650].
                if (gap > 0) ++overPlayerNum;
                else if (gap <= 0 && m_SortedFriendList[i].dwMaxSingleGameScoreThisWeek != 0)
                {
                    friendList.Add(m_SortedFriendList[i]);
                    // The cap of 3 stops the walk early, so any friends further down are neither
                    // collected nor counted.
                    if (friendList.Count >= 3) break;
                }
            }
            else break;
        }

        return overPlayerNum + 1;
    }

    /// <summary>
    /// Counts only friends in m_FriendList, never the player, whose latest unlocked station equals
    /// levelID.
    /// </summary>
    public static int GetFriendsPlayedLevel(uint levelID)
    {
        int num = 0;

        foreach(Protocol.PlayerVisibleBaseInfoForFriendList info in m_FriendList.Values)
        {
            if (info.dwLatestUnlockedStationID == levelID)
                ++num;
        }

        return num;
    }

    /// <summary>
    /// Returns the first match found in dictionary order, or 0 when no friend matches.
    /// </summary>
    public static uint GetFriendUidPlayedLevel(uint levelID)
    {
        foreach (Protocol.PlayerVisibleBaseInfoForFriendList info in m_FriendList.Values)
        {
            if (info.dwLatestUnlockedStationID == levelID)
                return info.dwUID;
        }
        return 0;
    }

    /// <summary>
    /// Linear scan over all friends. Since keys equal dwUID, at most one entry can match uid.
    /// </summary>
    public static bool IsFriendPlayingLevel(uint uid, uint levelID)
    {
        foreach (Protocol.PlayerVisibleBaseInfoForFriendList info in m_FriendList.Values)
        {
            if (uid == info.dwUID && info.dwLatestUnlockedStationID == levelID)
                return true;
        }

        return false;
    }

	/// <summary>
	/// Calls IsFriendPlayingLevel once per friend, so the cost grows with the square of the friend
	/// count. The count equals GetFriendsPlayedLevel for the same levelID.
	/// </summary>
	public static int GetFriendNumPlayingLevel(uint levelID)
	{
		int num = 0;
		foreach(Protocol.PlayerVisibleBaseInfoForFriendList info in m_FriendList.Values)
		{
			// Each friend's own uid is passed, so this test reduces to that friend's station
			// check.
			if(IsFriendPlayingLevel(info.dwUID, levelID))
			{
				++num;
			}
		}
		return num;
	}
}

/// <summary>
/// Per-friend fund status and gold amounts, filled from the friend-list response, together with the
/// fund limits from that response. It also holds the requests that invite a friend to the fund and
/// that take a friend's fund.
/// </summary>
public class ssFriendFundData {

    /// <summary>
    /// Status byte per uid. The fund responses below set fixed values after success.
    /// </summary>
    public static Dictionary< uint, byte > m_FriendFundStatueList = new Dictionary<uint, byte>();
    public static Dictionary<uint, uint> m_FriendFundGoldNumList = new Dictionary<uint, uint>();

    public static uint m_wMaxFriendFundNum = 0;
    public static uint m_dwMinFriendFundScore = 0;
    public static ushort m_wRemainFriendFundNum = 0;

    // 打包发送 OpenPlatformTips
    public static Protocol.CSMsg _BuildOpenPlatTips( Protocol.ENMOPENPLATTIPSTYPE type, uint friendId, byte [] friendName, byte friendLanguange, bool broadCast, uint shareCarID )
    {
        // Only builds the message and returns it to the caller. The car ID field is set here and
        // the weapon ID field is not.
        Protocol.CSMsg request = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS);

        Protocol.CSReqSendOpenPlatTipsPara requestPara = request.stMsgPara.stReqSendOpenPlatTipsPara;

        requestPara.wID = (ushort)type;
        requestPara.dwFriendUID = friendId;
        requestPara.bIsBroadcast = (byte)( broadCast ? 1 : 0 );
        // The name is copied up to the length of the fixed buffer, so longer names are cut. A null
        // name leaves the buffer as BuildCSMsg made it.
        if (friendName != null)
            System.Buffer.BlockCopy(friendName, 0, requestPara.szFriendName, 0, Mathf.Min(friendName.Length, requestPara.szFriendName.Length));
        requestPara.bFriendLanguage = friendLanguange;
        requestPara.dwCarID = shareCarID;

        return request;
    }

    /// <summary>
    /// Same as _BuildOpenPlatTips, except that it sets dwWeaponID and leaves the car ID alone.
    /// </summary>
    public static Protocol.CSMsg _BuildOpenPlatTips_ShareWeapon(Protocol.ENMOPENPLATTIPSTYPE type, uint friendId, byte[] friendName, byte friendLanguange, bool broadCast, uint shareWeaponID)
    {
        Protocol.CSMsg request = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_SEND_OPEN_PLAT_TIPS);

        Protocol.CSReqSendOpenPlatTipsPara requestPara = request.stMsgPara.stReqSendOpenPlatTipsPara;

        requestPara.wID = (ushort)type;
        requestPara.dwFriendUID = friendId;
        requestPara.bIsBroadcast = (byte)(broadCast ? 1 : 0);
        if (friendName != null)
            System.Buffer.BlockCopy(friendName, 0, requestPara.szFriendName, 0, Mathf.Min(friendName.Length, requestPara.szFriendName.Length));
        requestPara.bFriendLanguage = friendLanguange;
        requestPara.dwWeaponID = shareWeaponID; 

        return request;
    }

    // 对好友发邀请
    public static bool RequestInviteFriend(uint uid) {

        // uid must be a key of m_FriendList, or the indexer throws KeyNotFoundException before
        // anything is sent. The method always returns true once the request is sent.
        RequestSendOpenPlatformTips_Fund(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_FRIEND_FUND_INVITE, uid, ssFriendData.m_FriendList[uid].szName, ssFriendData.m_FriendList[uid].bLanguage, false);

        return true;
    }

    // fund 让打包接口再被打包一层是为了以后方便加自动重发功能。
    // 微信平台对每种类型的分布发送数量有限制，所以后期很可能需要自动重发
    // 在这层包裹里就提供了重发所必须的变量了
    public static void RequestSendOpenPlatformTips_Fund(  Protocol.ENMOPENPLATTIPSTYPE type, 
                                                        uint friendId, 
                                                        byte[] friendName, 
                                                        byte friendLanguange, 
                                                        bool broadCast ) {

        // Passes 0 as the car ID, since fund tips share no car.
        Protocol.CSMsg request = _BuildOpenPlatTips( type, friendId, friendName, friendLanguange, broadCast,0 );

        // The loading overlay shown after this send is released at the top of
        // ResponseSendOpenPlatformTips_Fund.
        Network.Instance.SendCSMsg(ref request, ResponseSendOpenPlatformTips_Fund);

        MenuLoading.Create(string.Empty);
    }
    static void ResponseSendOpenPlatformTips_Fund(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResSendOpenPlatTipsPara responsePara = msg.stMsgPara.stResSendOpenPlatTipsPara;

            // On success, the status of the uid echoed back by the server is set to 4, the fund
            // page index is reset and the friend menu is refreshed.
            if (ssUtil.IsSuccessfulResponse(responsePara.stResultInfo))
            {
                // success
                m_FriendFundStatueList[responsePara.dwFriendUID] = 4;

                if (MenuFriend.HasInstance)
                    MenuFriend.Instance.ResetFundPageIndex();
                MenuFriend.Refresh();

                ssLogger.Log("Share Info Success");
            }
            else
            {
                string tips = ssUtil.GetTipsString(responsePara.stResultInfo);

                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, tips);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    // 领取好友基金
    public static bool RequestTakeFund(uint uid) {
        // Sends the friend's uid and shows a loading overlay. The method always returns true,
        // because the outcome arrives later in ResponseTakeFund.
        Protocol.CSMsg request = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_GET_FUND);
        
        Protocol.CSReqFriendGetFundPara requestPara = request.stMsgPara.stReqFriendGetFundPara;

        requestPara.dwFriendUID = uid;

        Network.Instance.SendCSMsg(ref request, ResponseTakeFund);

        MenuLoading.Create(string.Empty);

        return true;
    }

    public static void ResponseTakeFund(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResFriendGetFundPara responsePara = msg.stMsgPara.stResFriendGetFundPara;

            // On success the status is set to 3 and the player's gold is replaced with the
            // server's total, not increased by a delta.
            if (ssUtil.IsSuccessfulResponse(responsePara.stResultInfo))
            {
                //  success
                m_FriendFundStatueList[responsePara.dwFriendUID] = 3;

                ssPlayerInfo.Gold = (int)responsePara.dwCurGold;
                // The remaining count is reduced only while above zero, so it cannot wrap below 0.
                if ( m_wRemainFriendFundNum > 0 )
                    --m_wRemainFriendFundNum;
                
                // 提示 1st 好友基金
                MenuFriend.Instance.CheckAndProc1stTakeFund();

                if (MenuFriend.HasInstance)
                    MenuFriend.Instance.ResetFundPageIndex();
                MenuFriend.Refresh();

                MenuTopNav.Refresh();
            }
            else if ( responsePara.stResultInfo.wID == 5094 )
            {
                // This result ID is not shown as a popup. Instead the whole friend list is
                // requested again, which also refreshes the fund statuses and limits.
                ssFriendData.RequestGetFriendList();
            }
            else
            {
                string tips = ssUtil.GetTipsString(responsePara.stResultInfo);

                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, tips);
            }
        }
        else
        {
            // Transport failures go to the shared network error handler.
            Network.Instance.DefaultErrorHandler(true);
        }
    }
}

/// <summary>
/// Relay settings from the server, the player's current relay binding, and the per-friend relay
/// times filled by the friend-list response. The methods request the settings, which then open
/// MenuRelay, and bind a friend for relay.
/// </summary>
public class ssFriendRelayInfo
{
    /// <summary>
    /// These settings are overwritten by each successful ResponseGetFriendRelayInfo.
    /// </summary>
    public static uint dwRelayBaseTime = 0;
    public static ushort wRelayGoldConsume = 0;
    public static byte bRelayVipTimeBuff = 0;
    public static byte bRelaySpecialCarTimeBuff = 0;
    public static ushort wRelayInterval;

    /// <summary>
    /// Set by ResponseBindFriend from the server's reply.
    /// </summary>
    public static uint dwCurrentBindFriendUID = 0;
    public static uint wTimeToNextBind = 0;
    /// <summary>
    /// uid → dwTimeToNextFriendRelay, written while a friend-list response is applied.
    /// </summary>
    public static Dictionary<uint, uint> m_BindedFriendList = new Dictionary<uint, uint>();

    /// <summary>
    /// Returns dwRelayBaseTime unchanged. RequestBindFriend sends it as the relay time.
    /// </summary>
    public static uint RelayTime
    {
        get { return dwRelayBaseTime; }
    }

    public static void RequestGetFriendRelayInfo()
    { 
        Protocol.CSMsg request = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_GET_RELAYINFO);

        Protocol.CSReqGetFriendRelayInfoPara requestPara = request.stMsgPara.stReqGetFriendRelayInfoPara;

        // No fields are set on the request, and no loading overlay is shown, so the response
        // releases none.
        Network.Instance.SendCSMsg(ref request, ResponseGetFriendRelayInfo);
    }
    public static void ResponseGetFriendRelayInfo(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetFriendRelayInfoPara responsePara = msg.stMsgPara.stResGetFriendRelayInfoPara;

            if (ssUtil.IsSuccessfulResponse(responsePara.stResultInfo))
            {
                dwRelayBaseTime = responsePara.dwRelayBaseTime;
                wRelayGoldConsume = responsePara.wRelayGoldConsume;
                bRelayVipTimeBuff = responsePara.bRelayVipTimeBuff;
                bRelaySpecialCarTimeBuff = responsePara.bRelaySpecialCarTimeBuff;
                wRelayInterval = responsePara.wRelayInterval;

                // Refresh is enabled before the relay menu is shown.
                MenuRelay.Instance.m_EnableRefresh = true;

                MenuRelay.Instance.Visable(true);
            }
            else
            {
                string tips = ssUtil.GetTipsString(responsePara.stResultInfo);

                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, tips);
            }
        }
        else
        {
            // Only timeout, network error and internal error have localized text. Any other result
            // shows the popup with an empty string.
            string strInfo = string.Empty;
            switch (result)
            {
                case CSMsgResult.MsgTimeOut: strInfo = Localization.instance.Get("MsgTimeOut"); break;
                case CSMsgResult.NetworkError: strInfo = Localization.instance.Get("NetworkError"); break;
                case CSMsgResult.InternalError: strInfo = Localization.instance.Get("InternalError"); break;
            }

            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, strInfo);
        }
    }

    public static void RequestBindFriend(uint UID)
    {
        // The request is sent only if the player can pay wRelayGoldConsume in gold. Otherwise
        // nothing happens and no overlay appears.
        if (ssItemData.CanAffordCost(Protocol.ENMPAYTYPE.EPT_PAY_GOLD, wRelayGoldConsume))
        {
            Protocol.CSMsg request = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_RELAY_BIND);

            Protocol.CSReqFriendRelayBindPara requestPara = request.stMsgPara.stReqFriendRelayBindPara;
            requestPara.dwFriendUID = UID;
            requestPara.wMode = (ushort)ssPlayerInfo.m_RaceMode;
            // Sends the race mode and relay time currently stored on the client.
            requestPara.wRelayTime = (ushort)RelayTime;

            Network.Instance.SendCSMsg(ref request, ResponseBindFriend);

            MenuLoading.Create(string.Empty);
        }
    }
    public static void ResponseBindFriend(CSMsgResult result, Protocol.CSMsg msg)
    {
		MenuLoading.ReleaseObject ();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResFriendRelayBindPara responsePara = msg.stMsgPara.stResFriendRelayBindPara;

            if (ssUtil.IsSuccessfulResponse(responsePara.stResultInfo))
            {
                // The bound friend and the next-bind time come from the server's reply, not from
                // the uid that was sent.
                dwCurrentBindFriendUID = responsePara.dwFriendUID;
                wTimeToNextBind = responsePara.dwTimeToNextBind;

                // The fighter-mode data is set only when bHasDFCar is exactly 1. Otherwise it is
                // cleared to null, so an earlier binding's data is not kept.
                if (ssPlayerInfo.Instance != null)
                {
                    if (responsePara.bHasDFCar == 1)
                        ssPlayerInfo.Instance.FriendRelayDFModePara = responsePara.stDFModeVisibleInfo;
                    else
                        ssPlayerInfo.Instance.FriendRelayDFModePara = null;
                }
            }
            else
            {
                string tips = ssUtil.GetTipsString(responsePara.stResultInfo);

                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, tips);
            }
        }
        else
        {
            // Same error mapping as ResponseGetFriendRelayInfo, so other results show an empty
            // message.
            string strInfo = string.Empty;
            switch (result)
            {
                case CSMsgResult.MsgTimeOut: strInfo = Localization.instance.Get("MsgTimeOut"); break;
                case CSMsgResult.NetworkError: strInfo = Localization.instance.Get("NetworkError"); break;
                case CSMsgResult.InternalError: strInfo = Localization.instance.Get("InternalError"); break;
            }

            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, strInfo);
        }
    }
}
