/*
 * Holds the friend-challenge list and the current opponent's details for PvP races.
 * RequestGetFriendChallengeInfo limits server refreshes to one per 30 seconds of Time.time. Both
 * the skipped path and the response call ssPlayerInfo.Instance.FinishCurrentTask, so the caller's
 * task completes either way. SetPvpInfo copies opponent data from a friend entry; for a taken
 * challenge it also reads the cached challenge list through GetChallengeInfo, so that list must
 * already be loaded. Deleting a challenge removes it locally before the server answers.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class ssPvpData
{
    /// <summary>
    /// Holds fields for both racers, but the methods shown here write only the opponent ("Othor")
    /// fields.
    /// </summary>
    public class PvpInfo
    {
        public bool m_Win;
        public uint m_SelfID;
        public string m_SelfName;
        public string m_SelfURL;
        public uint m_SelfScore;
        public uint m_SelfAwardGold;
        public uint m_SelfCarID;
        public uint m_SelfRacerID;
        public uint m_OthorID;
        public string m_OthorName;
        public string m_OthorURL;
        public uint m_OthorScore;
        public uint m_OthorAwardGold;
        public uint m_OthorCarID;
        public uint m_OthorRacerID;
    }

    public static List<STFriendChallengeInfo> m_FriendChallengeList = new List<STFriendChallengeInfo>();
    public static PvpInfo m_PvpInfo = new PvpInfo();
    /// <summary>
    /// Minimum number of seconds between two challenge-list requests.
    /// </summary>
    const float MinRefreshChallengeListInterval = 30;
    /// <summary>
    /// -1 means the list has never been requested. The "&gt; 0" check lets the first call through.
    /// </summary>
    public static float lastRefreshChallengeListTime = -1;

    //追踪好友，将pvp对象信息保存下来
    public static void SetPvpInfo(GameMode mode, PlayerVisibleBaseInfoForFriendList info)
    {
        // The mode is stored for every mode. Modes other than the two handled below leave
        // m_PvpInfo holding the previous opponent.
        ssPlayerInfo.m_RaceMode = mode;
        if (mode == GameMode.GM_FRIEND_CHALLENGE)
        {
            m_PvpInfo.m_OthorID = info.dwUID;
            m_PvpInfo.m_OthorURL = StringUtility.UTF8BytesToString(ref info.szPlayerPotraitURL);
            m_PvpInfo.m_OthorName = StringUtility.UTF8BytesToString(ref info.szName);
            // For a direct challenge, the opponent's car is taken from the friend's vehicle field
            // dwMaxSingleGameScoreVehicleThisWeek.
            m_PvpInfo.m_OthorCarID = info.dwMaxSingleGameScoreVehicleThisWeek;
            m_PvpInfo.m_OthorRacerID = info.dwCurRacerID;
        }
        else if (mode == GameMode.GM_TAKEN_FRIEND_CHALLENGE)
        {
            // The friend must have an FCIT_CHALLENGED entry in m_FriendChallengeList. If not, ci
            // is null and reading its fields below throws.
            STFriendChallengeInfo ci = GetChallengeInfo(info.dwUID, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED);
            m_PvpInfo.m_OthorID = info.dwUID;
            m_PvpInfo.m_OthorURL = StringUtility.UTF8BytesToString(ref info.szPlayerPotraitURL);
            m_PvpInfo.m_OthorName = StringUtility.UTF8BytesToString(ref info.szName);
            m_PvpInfo.m_OthorCarID = ci.stData.stFriendData.dwVehicleID;
            m_PvpInfo.m_OthorRacerID = ci.stData.stFriendData.dwRacerID;
            m_PvpInfo.m_OthorScore = ci.stData.stFriendData.dwScore;
        }
    }

    public static void RequestGetFriendChallengeInfo()
    {
        // 防止频繁刷新Pvp列表
        if (lastRefreshChallengeListTime > 0 && (Time.time - lastRefreshChallengeListTime) < MinRefreshChallengeListInterval)
        {
            ssPlayerInfo.Instance.FinishCurrentTask();
            return;
        }

        MenuLoading.Create(Localization.instance.Get("GetChallengeInfo"));

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_GET_CHALLENGE_INFO);
        CSReqGetFriendChallengeInfoPara para = msg.stMsgPara.stReqGetFriendChallengeInfoPara;
        para.dwUID = ssPlayerInfo.ID;

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetFriendChallengeInfo));

        // The timestamp is set when the request is sent, not when the answer arrives, so a failed
        // request also starts the 30-second wait.
        lastRefreshChallengeListTime = Time.time;
    }

    public static STFriendChallengeInfo GetChallengeInfo(uint uid, FRIEND_CHALLENGE_INFO_TYPE type)
    {
        // Linear scan that returns the first entry matching both the friend UID and the info type,
        // or null if none match.
        for (int i = 0; i < m_FriendChallengeList.Count; i++)
        {
            STFriendChallengeInfo info = m_FriendChallengeList[i];
            if (info.dwFriendUID == uid && info.bInfoType == (byte)type)
                return info;
        }
        return null;
    }

    public static void ResponseGetFriendChallengeInfo(CSMsgResult result, CSMsg msg)
    {
        // Completes the caller's task before the result is checked, so the task ends on errors
        // too.
        ssPlayerInfo.Instance.FinishCurrentTask();

        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetFriendChallengeInfoPara para = msg.stMsgPara.stResGetFriendChallengeInfoPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // The list is replaced only on success. On failure the old entries stay and a
                // popup shows the error.
                m_FriendChallengeList.Clear();
                for (int i = 0; i < para.wNum; i++)
                {
                    m_FriendChallengeList.Add(para.astChallengeInfo[i]);
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, (GameObject)null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    public static void RequestDeleteChallengeInfo(int index)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_DELETE_MAIL);
        CSReqDeleteMailPara para = msg.stMsgPara.stReqDeleteMailPara;
        // Uses mail type 1. The version is read from the entry before RemoveAt, and index must be
        // within the list's range.
        para.bType = 1;
        para.stMailVersion = m_FriendChallengeList[index].stData.stResult.stMailVersion;

        // The entry is removed and the menu refreshed before the server replies. A failed deletion
        // only shows a popup and does not restore the entry.
        m_FriendChallengeList.RemoveAt(index);
        MenuComponent<MenuPVP>.Refresh();

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseDeleteChallengeInfo));
        MenuLoading.Create(string.Empty);
    }

    public static void ResponseDeleteChallengeInfo(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResDeleteMailPara para = msg.stMsgPara.stResDeleteMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, (GameObject)null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
}
