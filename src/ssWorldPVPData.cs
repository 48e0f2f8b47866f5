/*
 * Runs the world PVP match flow against the server through static state: match list, join, ready
 * or timeout notification, rival fetch, cancel, result mail and player counts. Joining stores a
 * request version from the server. The notification handlers, rival request and cancel all carry
 * or compare that version, so replies for an earlier join are ignored. A successful rival reply
 * updates balances, shows the rival and starts the game two seconds later. Each request shows a
 * loading indicator that its response closes first.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class ssWorldPVPData
{
    public static uint m_CurrentWorldPVPMatchID = 0;
    public static DataVersion m_RequestVersion = new DataVersion();
    public static DataVersion m_CurrentMatchVersion = new DataVersion();
    public static PVPMatchInfo m_CurrentWorldPVPMatch = null;
    public static int m_CurrentWorldPVPIndex = -1;
    public static List<PVPMatchInfo> m_WorldPVPList = new List<PVPMatchInfo>();

    public static bool m_NeedReloadPVPResult = false;

    public static Dictionary<ulong, MailInfo> m_WorldPVPResultCache = new Dictionary<ulong, MailInfo>();

    public static List<MailInfo> m_MatchResultInGarage = new List<MailInfo>();

    public static void RequestGetPVPMatchInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_GET_PVP_MATCH_INFO);
        CSReqGetPVPMatchInfoPara param = msg.stMsgPara.stReqGetPVPMatchInfoPara;

        Network.Instance.SendCSMsg(ref msg, ResponseGetPVPMatchInfo);
        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// On a transport error the popup's OK resends the request, where most other responses here use
    /// the default error handler. On success the list is replaced by the first bMatchNum entries,
    /// and the room's update time is set from the reply.
    /// </summary>
    public static void ResponseGetPVPMatchInfo(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetPVPMatchInfoPara param = msg.stMsgPara.stResGetPVPMatchInfoPara;

            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                m_WorldPVPList.Clear();
                for (int i = 0; i < param.bMatchNum; ++i)
                {
                    m_WorldPVPList.Add(param.astPVPMatchInfo[i]);
                }

                WorldPVPRoom.m_lastUpdateTime = param.dwTimeStamp;
                MenuComponent<WorldPVPRoom>.Refresh();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssUtil.GetTipsString(param.stResultInfo));
            }
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestGetPVPMatchInfo, null, Localization.instance.Get(result.ToString()));
        }
    }

    /// <summary>
    /// Enters the current vehicle and racer. A successful reply only records the request version;
    /// the next step comes through HandleNtyPVPMatchReady.
    /// </summary>
    public static void RequestReqJoinMatch(uint matchID)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_JOIN_PVP_MATCH);
        CSReqJoinPVPMatchPara param = msg.stMsgPara.stReqJoinPVPMatchPara;

        param.dwMatchID = matchID;
        param.dwCarID = ssPlayerInfo.CurVehicleID;
        param.dwRacerID = ssPlayerInfo.CurRacerID;

        Network.Instance.SendCSMsg(ref msg, ResponseJoinPVPMatch);
        MenuLoading.Create(string.Empty);
    }

    public static void ResponseJoinPVPMatch(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResJoinPVPMatchPara param = msg.stMsgPara.stResJoinPVPMatchPara;

            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                
                m_RequestVersion = param.stReqVersion;
            }
            else
            {
                // A refusal sends the view back to the match room.
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssUtil.GetTipsString(param.stResultInfo));
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_ROOM);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// The rival is requested only when the notification's major and minor version equal the stored
    /// ones and the garage view is on the match screen. A notification for an older join, or one
    /// arriving after leaving that screen, does nothing.
    /// </summary>
    public static void HandleNtyPVPMatchReady(CSMsgResult result, CSMsg msg)
    {
        CSNtyPVPMatchReadyPara param = msg.stMsgPara.stNtyPVPMatchReadyPara;

        if (result == CSMsgResult.NoError &&
            (m_RequestVersion.dwMajor == param.stReqVersion.dwMajor &&
            m_RequestVersion.dwMinor == param.stReqVersion.dwMinor) &&
            (ViewGarage.m_CurrentUIState == (ViewGarage.UIState.WORLD_PVP_MATCH)))
        {
            RequestGetPVPMatchRivalInfo();

        }
    }

    /// <summary>
    /// Sends whatever m_CurrentWorldPVPMatchID holds, together with the stored request version.
    /// </summary>
    public static void RequestGetPVPMatchRivalInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_GET_PVP_MATCH_RIVAL_INFO);
        CSReqGetPVPMatchRivalInfoPara param = msg.stMsgPara.stReqGetPVPMatchRivalInfoPara;

        param.dwMatchID = m_CurrentWorldPVPMatchID;
        param.stReqVersion.dwMajor = m_RequestVersion.dwMajor;
        param.stReqVersion.dwMinor = m_RequestVersion.dwMinor;
        Network.Instance.SendCSMsg(ref msg, ResponseGetPVPMatchRivalInfo);
        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// Each balance is overwritten with its remaining value only when the reply shows some of it
    /// used; the money array is indexed by the ENMMONEYTYPE value.
    /// </summary>
    public static void ResponseGetPVPMatchRivalInfo(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetPVPMatchRivalInfoPara param = msg.stMsgPara.stResGetPVPMatchRivalInfoPara;

            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {

                //refresh gold value
                if (param.stMoneyUseInfoArray.astMoneyUseInfo[(int)(ENMMONEYTYPE.EMT_GOLD)].dwUseValue > 0)
                {
                    ssPlayerInfo.Gold = (int)param.stMoneyUseInfoArray.astMoneyUseInfo[(int)(ENMMONEYTYPE.EMT_GOLD)].dwRemainValue;
                }

                //refresh trophy value
                if (param.stMoneyUseInfoArray.astMoneyUseInfo[(int)(ENMMONEYTYPE.EMT_TROPHY)].dwUseValue > 0)
                {
                    ssPlayerInfo.Trophy = (int)param.stMoneyUseInfoArray.astMoneyUseInfo[(int)(ENMMONEYTYPE.EMT_TROPHY)].dwRemainValue;
                }


                PlayerVisibleBaseInfoForPVPMatch rivalInfo = param.stRivalInfo;
                MenuComponent<WorldPVPMatch>.Instance.RefreshRivalInfo(rivalInfo);

                // The start is scheduled by method name after 2 seconds, so renaming
                // InvokeStartGame breaks it.
                CoroutineManager.Invoke(typeof(ssWorldPVPData), "InvokeStartGame", 2.0f);
            }
            else if (param.stResultInfo.wID == 5135)// "满足搜索范围的玩家，判定已加入该对战"
            {
                m_RequestVersion = param.stReqVersion;
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    ssUtil.GetTipsString(param.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// Offers a retry only under the same version and screen checks as the ready notification, and
    /// only if the match menu exists.
    /// </summary>
    public static void HandleNtyPVPMatchingTimeout(CSMsgResult result, CSMsg msg)
    {
        CSNtyPVPMatchingTimeoutPara param = msg.stMsgPara.stNtyPVPMatchingTimeoutPara;

        if (result == CSMsgResult.NoError &&
            (m_RequestVersion.dwMajor == param.stReqVersion.dwMajor &&
            m_RequestVersion.dwMinor == param.stReqVersion.dwMinor) &&
            (ViewGarage.m_CurrentUIState == (ViewGarage.UIState.WORLD_PVP_MATCH)) && MenuComponent<WorldPVPMatch>.HasInstance)
        {
            MenuComponent<WorldPVPMatch>.Instance.EnableRetry();
        }
    }

    /// <summary>
    /// The stored request version sent here is compared again when the reply arrives.
    /// </summary>
    public static void RequestReqCancelJoinMatch()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_CANCEL_JOIN_PVP_MATCH);
        CSReqCancelJoinPVPMatchPara param = msg.stMsgPara.stReqCancelJoinPVPMatchPara;

        param.stReqVersion.dwMajor = m_RequestVersion.dwMajor;
        param.stReqVersion.dwMinor = m_RequestVersion.dwMinor;
        param.dwMatchID = m_CurrentWorldPVPMatchID;
        Network.Instance.SendCSMsg(ref msg, ResponseCancelJoinPVPMatch);
      
        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// The view returns to the room only when the reply's version matches the stored one, so a late
    /// reply for an older join leaves the screen alone.
    /// </summary>
    public static void ResponseCancelJoinPVPMatch(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResCancelJoinPVPMatchPara param = msg.stMsgPara.stResCancelJoinPVPMatchPara;
            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                if (m_RequestVersion.dwMajor == param.stReqVersion.dwMajor &&
                    m_RequestVersion.dwMinor == param.stReqVersion.dwMinor)
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_ROOM);
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssUtil.GetTipsString(param.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    public static void InvokeStartGame()
    {
        ssGameData.RequestStartGame();
    }

    /// <summary>
    /// Requests only mails of the PVP match result type.
    /// </summary>
    public static void RequestPVPResultMail()
    {
        MenuLoading.Create(string.Empty);

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_GET_MAIL);
        CSReqGetMailPara param = msg.stMsgPara.stReqGetMailPara;

        param.bType = (byte)ENMMAILTYPE.EMT_PVPMATCH_RESULT;

        Network.Instance.SendCSMsg(ref msg, ResponsePVPResultMail);
    }

    /// <summary>
    /// Success rebuilds the cache from scratch, keyed by each mail's head version turned into a
    /// long, so mails sharing a version keep only the later one. Any failure, transport or server,
    /// only closes the loading indicator.
    /// </summary>
    public static void ResponsePVPResultMail(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetMailPara param = msg.stMsgPara.stResGetMailPara;

            // 回应结果无异常
            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                // 清除更新提示
                m_NeedReloadPVPResult = false;

                // 放到缓存中
                m_WorldPVPResultCache.Clear();

                for (int i = 0; i < param.wNum; ++i)
                {
                    PVPMatchMailInfo pvpMatchMailInfo = param.astMailInfo[i].stContent.stData.stPVPMatchMailInfo;

                    m_WorldPVPResultCache[ssUtil.MailVersionToLong(param.astMailInfo[i].stHead.stVersion)] = param.astMailInfo[i];
                }

                MenuComponent<WorldPVPRoom>.Instance.ToWorldPVPList();
            }
        }
    }

    public static void RequestGetMatchPlayerNumInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_GET_MATCH_PLAYER_NUM_INFO);
        Network.Instance.SendCSMsg(ref msg, ResponseGetMatchPlayerNumInfo);

        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// Counts reach the world PVP menu only if it exists; otherwise a successful reply is dropped.
    /// </summary>
    public static void ResponseGetMatchPlayerNumInfo(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetMatchPlayerNumInfoPara param = msg.stMsgPara.stResGetMatchPlayerNumInfoPara;

            if (ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                if (MenuComponent<WorldPVP>.HasInstance)
                {
                    MenuComponent<WorldPVP>.Instance.RefreshPlayerNum(
                        param.dwPVPMatchPlayerNum, param.dwMatchPlayerNum
                        );
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssUtil.GetTipsString(param.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
}
