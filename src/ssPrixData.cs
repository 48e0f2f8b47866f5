/*
 * Keeps a static client-side cache of matches, match-result mails and cheat reports, and runs the
 * request/response exchanges that fill it. Each Request method builds a CSMsg, sends it through
 * Network.Instance.SendCSMsg with its matching Response method as the callback, and then shows a
 * loading overlay. Each Response method first releases that overlay, whatever the outcome. On
 * success it rewrites the static collections and refreshes the menus. Taking an award looks
 * entries up in m_MatchHistoryList, so RequestGetMatchHistory has to have filled that dictionary
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class ssPrixData
{
	public static uint m_CurrentSelectedMatchID = 0;
	public static System.Collections.Generic.List<PlayerVisibleBaseInfoForFriendList> m_FriendRankList = new System.Collections.Generic.List<PlayerVisibleBaseInfoForFriendList>();
	/// <summary>
	/// Keyed by each match's stMatchInfo.dwID. A dictionary has no order, so the server's order is
	/// kept separately in m_MatchSortList.
	/// </summary>
	public static Dictionary<uint, MatchDetailInfo> m_MatchList = new Dictionary<uint, MatchDetailInfo>();
    public static List<uint> m_MatchSortList = new List<uint>();
    /// <summary>
    /// Keyed by the mail version packed into one ulong, with dwMajor in the high 32 bits and
    /// dwMinor in the low 32 bits.
    /// </summary>
    public static Dictionary<ulong, MailInfo> m_MatchHistoryList = new Dictionary<ulong, MailInfo>();
    /// <summary>
    /// Maps a match ID to the user IDs already reported for it, so the same user is not reported
    /// twice in one match.
    /// </summary>
    public static Dictionary<uint, List<uint>> m_MatchCheatList = new Dictionary<uint, List<uint>>();

	public static void RequestGetMatchInfo()
	{
		CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_GET_MATCH_INFO);
		CSReqGetMatchInfoPara para = msg.stMsgPara.stReqGetMatchInfoPara;

		Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetMatchInfo));
        MenuLoading.Create(string.Empty);
	}

	public static void ResponseGetMatchInfo(CSMsgResult result, CSMsg msg)
	{
        MenuLoading.ReleaseObject();
		if(result == CSMsgResult.NoError){
            CSResGetMatchInfoPara para = msg.stMsgPara.stResGetMatchInfoPara;

            if(ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Both collections are cleared together so the sort list only holds IDs present in
                // the dictionary. On a failed response neither is touched and no menu refresh
                // happens.
                m_MatchSortList.Clear();
                m_MatchList.Clear();
                for (int i = 0; i < para.bMatchNum; i++)
                {
                    // If the server sends a duplicate ID, the dictionary entry is overwritten but
                    // the sort list gets the ID a second time.
                    m_MatchList[para.astMatchDetailInfo[i].stMatchInfo.dwID] = para.astMatchDetailInfo[i];
                    m_MatchSortList.Add(para.astMatchDetailInfo[i].stMatchInfo.dwID);
                }

                MenuComponent<MenuPrix>.Refresh();
            }
		}
        else {
            Network.Instance.DefaultErrorHandler(true);
        }
	}

    public static void RequestReqJoinMatch(uint id)
	{
		CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_JOIN_MATCH);
		CSReqJoinMatchPara para = msg.stMsgPara.stReqJoinMatchPara;
		para.dwMatchID = id;

		Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseJoinMatch));
        MenuLoading.Create(string.Empty);
	}

	public static void ResponseJoinMatch(CSMsgResult result, CSMsg msg)
	{
        MenuLoading.ReleaseObject();
		if(result == CSMsgResult.NoError){
            CSResJoinMatchPara para = msg.stMsgPara.stResJoinMatchPara;

            if(ssUtil.IsSuccessfulResponse(para.stResultInfo)){
                // Local state changes only when the response carries match details. A success
                // without them changes nothing on screen.
                if (para.bHasMatchInfo > 0) {
                    m_MatchList[para.stMatchDetailInfo.stMatchInfo.dwID] = para.stMatchDetailInfo;
                    // Slot 0 of the money array updates Gold and slot 1 updates Trophy. A
                    // remaining balance is copied only when that currency was actually spent, and
                    // it is cast from uint to int.
                    if (para.stMoneyUseInfoArray.astMoneyUseInfo[0].dwUseValue > 0) {
                        ssPlayerInfo.Gold = (int)para.stMoneyUseInfoArray.astMoneyUseInfo[0].dwRemainValue;
                    }
                    if (para.stMoneyUseInfoArray.astMoneyUseInfo[1].dwUseValue > 0) {
                        ssPlayerInfo.Trophy = (int)para.stMoneyUseInfoArray.astMoneyUseInfo[1].dwRemainValue;
                    }
					MenuComponent<MenuTopNav>.Refresh();
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_RANK);
				}
            }
            else{
                MenuPopUp.Create(MenuPopUp.eStyle.Done,ssUtil.GetTipsString(para.stResultInfo));
            }
		}
        else {
            Network.Instance.DefaultErrorHandler(true);
        }
	}

    public static void RequestGetMatchHistory()
	{
		CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_GET_MAIL);
		CSReqGetMailPara para = msg.stMsgPara.stReqGetMailPara;
        // Asks for mails of type 4. The response is filtered again on the same value, so other
        // mail types are never cached.
        para.bType = 4;

		Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetMatchHistory));
        MenuLoading.Create(string.Empty);
	}

	public static void ResponseGetMatchHistory(CSMsgResult result, CSMsg msg)
	{
        MenuLoading.ReleaseObject();
		if(result == CSMsgResult.NoError){
            CSResGetMailPara para = msg.stMsgPara.stResGetMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo)) {
                m_MatchHistoryList.Clear();
                for (int i = 0; i < para.wNum; ++i) {
                    if (para.astMailInfo[i].stContent.bType == 4) {
                        // Example: dwMajor 1 and dwMinor 5 give (1 << 32) | 5 = 4294967301. The
                        // same packing is used in ResponseTakeMatchAward and is expected by
                        // RequestTakeMatchAward.
                        ulong ver = ((ulong)para.astMailInfo[i].stHead.stVersion.dwMajor << 32) | para.astMailInfo[i].stHead.stVersion.dwMinor;
                        m_MatchHistoryList[ver] = para.astMailInfo[i];
                    }
                }
                MenuComponent<MenuPrix>.Refresh();
			}else{
                MenuPopUp.Create(MenuPopUp.eStyle.Done, (GameObject)null, string.Empty, string.Empty,ssUtil.GetTipsString(para.stResultInfo));
			}
		}
        else {
            Network.Instance.DefaultErrorHandler(true);
        }
	}

    public static void RequestTakeMatchAward(string ver)
	{
		CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_GET_MATCH_AWARD);
		CSReqTakeMatchAwardPara para = msg.stMsgPara.stReqTakeMatchAwardPara;
        // ver must be the decimal form of a packed history key. ulong.Parse throws on non-numeric
        // text, and the dictionary indexer throws KeyNotFoundException if that mail was not
        // loaded.
        para.stMailVersion = m_MatchHistoryList[ulong.Parse(ver)].stHead.stVersion;

		Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseTakeMatchAward));
        MenuLoading.Create(string.Empty);
	}

	public static void ResponseTakeMatchAward(CSMsgResult result, CSMsg msg)
	{
        MenuLoading.ReleaseObject();
		if(result == CSMsgResult.NoError){
            CSResTakeMatchAwardPara para = msg.stMsgPara.stResTakeMatchAwardPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // The key is rebuilt from the version the server echoes back. It must match a
                // cached history entry, or the indexer on the next line throws.
                ulong ver = ((ulong)para.stMailVersion.dwMajor << 32) | para.stMailVersion.dwMinor;
                // Sets the cached entry's award status to 2 in place, so the refreshed menu shows
                // it without fetching the history again.
                m_MatchHistoryList[ver].stContent.stData.stMatchResultInfo.bAwardStatus = 2;
                for (int i = 0; i < para.bAttachAwardNum; i++)
                {
                    AwardInfo award = para.astAttachAward[i];
                    // Every attached award, up to bAttachAwardNum, is passed to
                    // ssMailData.AddAwardToMe.
                    ssMailData.AddAwardToMe(award);
                }
                MenuComponent<MenuPrix>.Refresh();
            }
		}
        else {
            Network.Instance.DefaultErrorHandler(true);
        }
	}

    public static void RequestReportMatchCheat(uint matchID, uint userID, uint pvpMatchID = 0, uint pvpCarID = 0, uint pvpRacerID = 0, uint pvpScore = 0, DataVersion pvpMatchVer = null)
    {
        // The per-match list is created on the first report for that match.
        if (!m_MatchCheatList.ContainsKey(matchID))
            m_MatchCheatList[matchID] = new List<uint>();
        // A repeat report only shows a popup and returns without contacting the server.
        if (m_MatchCheatList[matchID].Contains(userID)) {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PrixCheatReportRepeat"));
            return;
        }
        // The user is recorded before sending. A report whose request fails therefore still blocks
        // another report of the same user.
        m_MatchCheatList[matchID].Add(userID);
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_REPORT_MATCH_CHEAT);
        CSReqReportMatchCheatPara para = msg.stMsgPara.stReqReportMatchCheatPara;
        para.dwMatchID = matchID;
        para.dwDstUID = userID;
        para.dwPVPMatchID = pvpMatchID;
        para.dwPVPCarID = pvpCarID;
        para.dwPVPRacerID = pvpRacerID;
        para.dwPVPScore = pvpScore;
        // When no version is passed, the version fields stay as BuildCSMsg left them.
        if (pvpMatchVer != null) {
            para.stPVPMatchVersion.dwMajor = pvpMatchVer.dwMajor;
            para.stPVPMatchVersion.dwMinor = pvpMatchVer.dwMinor;
        }

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseReportMatchCheat));
        MenuLoading.Create(string.Empty);
    }

    public static void ResponseReportMatchCheat(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResReportMatchCheatPara para = msg.stMsgPara.stResReportMatchCheatPara;
            // A failed result shows nothing here. Only a transport error reaches the default
            // handler.
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PrixCheatReport"));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
}
