using System.Collections.Generic;
using UnityEngine;
using Protocol;

/// <summary>
/// Static client cache of the star race, a team event: the race's texts and times, the teams in
/// rank order, the player's team and the race's tasks. A race is in progress from its begin time to
/// its end time, then shows its end page until it closes.
/// </summary>
public class ssStarRaceData
{
    /// <summary>
    /// The picture kinds of a team's star, each with its own url.
    /// </summary>
    public enum PicType
    {
        CircleLarge
    }

    static public bool hasBaseInfo
    {
        get { return m_hasBaseInfo; }
        // Setting this to false wipes the cache, as after a logout.
        set
        {
            m_hasBaseInfo = value;
            if (!m_hasBaseInfo)
            {
                Reset();
            }
        }
    }

    static public bool hasStarRace
    {
        get { return m_hasStarRace; }
    }

    static public bool IsStarRaceInProgress
    {
        get
        {
            long now = ssUtil.GetCurrentServerTime();
            return m_hasStarRace && now >= m_BeginTime && now < m_EndTime;
        }
    }

    static public bool IsStarRaceClosed
    {
        get { return m_hasStarRace && ssUtil.GetCurrentServerTime() >= m_CloseTime; }
    }

    static public bool hasJoinedTeam
    {
        get { return m_MyTeamID != 0; }
    }

    static public bool hasSkippedJoin
    {
        get { return m_hasSkippedJoin; }
    }

    static public bool hasSharedToday
    {
        get { return m_hasSharedToday; }
    }

    static public ushort MyTeamID
    {
        get { return m_MyTeamID; }
    }

    /// <summary>
    /// The last match-info reply, read for the race's texts for the select, end and note pages and
    /// the event's web page.
    /// </summary>
    static public CSResGetMatchBaseInfoPara MatchInfo
    {
        get { return m_MatchInfo; }
    }

    /// <summary>
    /// The teams in rank order, first place first.
    /// </summary>
    static public List<STMatchClientTeamRankItem> TeamList
    {
        get { return m_TeamList; }
    }

    static public List<MatchTaskInfoForClient> TaskList
    {
        get { return m_TaskList; }
    }

    /// <summary>
    /// Star picture urls by GetURLKey(team id, picture kind).
    /// </summary>
    public static Dictionary<uint, string> m_StarPortraitURL = new Dictionary<uint, string>();

    static public uint GetURLKey(ushort teamID, PicType type)
    {
        return ((uint)teamID << 8) | (uint)type;
    }

    /// <summary>
    /// 1-based place of the team in TeamList, or 0 for a team not listed.
    /// </summary>
    static public int GetStarTeamRank(ushort teamID)
    {
        for (int i = 0; i < m_TeamList.Count; i++)
        {
            if (m_TeamList[i].wTeamID == teamID)
            {
                return i + 1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Null for a team the base info did not name.
    /// </summary>
    static public STClientTeamInfo GetTeamInfoByTeamID(ushort teamID)
    {
        STClientTeamInfo info;
        m_TeamInfoDict.TryGetValue(teamID, out info);
        return info;
    }

    /// <summary>
    /// The player chose to race without a team; the offer to join is not forced on them again this
    /// login.
    /// </summary>
    static public void SkippedJoin()
    {
        m_hasSkippedJoin = true;
    }

    #region requests

    /// <summary>
    /// Asked once a login: a refused reply names no race, and the info is not asked for again until
    /// the cache is wiped.
    /// </summary>
    static public void RequestGetBaseInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_MATCH_INFO);
        Network.Instance.SendCSMsg(ref msg, ResponseGetBaseInfo);
    }

    static void ResponseGetBaseInfo(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResGetMatchBaseInfoPara para = msg.stMsgPara.stResGetMatchBaseInfoPara;
            hasBaseInfo = true;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                SetBaseInfo(para);
            }
            if (IsStarRaceInProgress)
            {
                RequestGetTeamRank();
            }
            MenuComponent<MenuFriend>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    static void SetBaseInfo(CSResGetMatchBaseInfoPara para)
    {
        m_MatchInfo = para;
        m_hasStarRace = true;
        m_BeginTime = para.dwBeginTime;
        m_EndTime = para.dwEndTime;
        m_CloseTime = para.dwCloseTime;
        m_MyTeamID = para.wMyTeamID;
        m_hasSharedToday = para.bHasSharedToday != 0;
        m_TeamInfoDict.Clear();
        m_StarPortraitURL.Clear();
        for (int i = 0; i < para.bTeamNum; i++)
        {
            STClientTeamInfo team = para.astTeamInfo[i];
            m_TeamInfoDict[team.wTeamID] = team;
            m_StarPortraitURL[GetURLKey(team.wTeamID, PicType.CircleLarge)] = StringUtility.UTF8BytesToString(ref team.szPotraitURL);
        }
    }

    /// <summary>
    /// A refused reply keeps the last list.
    /// </summary>
    static public void RequestGetTeamRank()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_TEAM_RANK_LIST);
        Network.Instance.SendCSMsg(ref msg, ResponseGetTeamRank);
    }

    static void ResponseGetTeamRank(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResGetMatchTeamListPara para = msg.stMsgPara.stResGetMatchTeamListPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                m_TeamList.Clear();
                for (int i = 0; i < para.bTeamNum; i++)
                {
                    m_TeamList.Add(para.astTeamList[i]);
                }
            }
            if (SimpMonoSingleton<StarRaceProc>.Instance != null)
            {
                SimpMonoSingleton<StarRaceProc>.Instance.OnGetTeamRank();
            }
            MenuComponent<MenuFriend>.Refresh();
            MenuComponent<MenuStarInfo>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// Joins or changes to a team. The server's yes makes it the player's team.
    /// </summary>
    static public void RequestChangeTeam(ushort teamID)
    {
        m_RequestedTeamID = teamID;
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_CHANGE_TEAM);
        msg.stMsgPara.stReqChangeMatchTeamPara.wTeamID = teamID;
        Network.Instance.SendCSMsg(ref msg, ResponseChangeTeam);
        MenuLoading.Create(string.Empty);
    }

    static void ResponseChangeTeam(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResChangeMatchTeamPara para = msg.stMsgPara.stResChangeMatchTeamPara;
            if (!ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                ShowRefusal(para.stResultInfo);
                return;
            }
            m_MyTeamID = m_RequestedTeamID;
            if (MenuStarSelect.HasInstance)
            {
                MenuStarSelect.Instance.onChangeTeamSuccess();
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// Adds a race's score to the player's team.
    /// </summary>
    static public void RequestSubmitScore(uint score)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_SUBMIT);
        msg.stMsgPara.stReqMatchSubmitPara.dwScore = score;
        Network.Instance.SendCSMsg(ref msg, ResponseSubmitScore);
    }

    static void ResponseSubmitScore(CSMsgResult result, CSMsg msg)
    {
        if (result != CSMsgResult.NoError)
        {
            Network.Instance.DefaultErrorHandler();
        }
        else if (!ssUtil.IsSuccessfulResponse(msg.stMsgPara.stResMatchSubmitPara.stResultInfo))
        {
            ShowRefusal(msg.stMsgPara.stResMatchSubmitPara.stResultInfo);
        }
    }

    /// <summary>
    /// A refused reply keeps the last tasks. Every answer, failed or not, closes the star-task slot
    /// of the player's pop-up queue.
    /// </summary>
    static public void RequestGetTaskInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_TASK_PACKAGES);
        Network.Instance.SendCSMsg(ref msg, ResponseGetTaskInfo);
    }

    static void ResponseGetTaskInfo(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResGetMatchTaskPackagesPara para = msg.stMsgPara.stResGetMatchTaskPackagesPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                m_TaskList.Clear();
                for (int i = 0; i < para.bTaskNum; i++)
                {
                    m_TaskList.Add(para.astTaskList[i]);
                }
            }
            MenuComponent<MenuStarQuest>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
        ssPlayerInfo.Instance.ActionAfterGetStarTaskList();
    }

    /// <summary>
    /// Tells the server of a finished share; the first share of a day earns its reward.
    /// </summary>
    static public void RequestShare(ENMOPENPLATTIPSTYPE type)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_MATCH_REQ_SHARE);
        msg.stMsgPara.stReqMatchSharePara.bShareType = (byte)type;
        Network.Instance.SendCSMsg(ref msg, ResponseShare);
    }

    static void ResponseShare(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResMatchSharePara para = msg.stMsgPara.stResMatchSharePara;
            if (!ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                ShowRefusal(para.stResultInfo);
                return;
            }
            m_hasSharedToday = true;
            MenuComponent<MenuTopNav>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// The server's own tip for a refused action of the player's.
    /// </summary>
    static void ShowRefusal(PromptInfo info)
    {
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(info));
    }

    #endregion

    static void Reset()
    {
        m_hasStarRace = false;
        m_BeginTime = 0;
        m_EndTime = 0;
        m_CloseTime = 0;
        m_MyTeamID = 0;
        m_RequestedTeamID = 0;
        m_hasSkippedJoin = false;
        m_hasSharedToday = false;
        m_MatchInfo = new CSResGetMatchBaseInfoPara();
        m_TeamList.Clear();
        m_TeamInfoDict.Clear();
        m_TaskList.Clear();
        m_StarPortraitURL.Clear();
    }

    static private bool m_hasBaseInfo = false;
    static private bool m_hasStarRace = false;
    // Server times in seconds.
    static private long m_BeginTime = 0;
    static private long m_EndTime = 0;
    static private long m_CloseTime = 0;
    static private ushort m_MyTeamID = 0;
    static private ushort m_RequestedTeamID = 0;
    static private bool m_hasSkippedJoin = false;
    static private bool m_hasSharedToday = false;
    static private CSResGetMatchBaseInfoPara m_MatchInfo = new CSResGetMatchBaseInfoPara();
    static private List<STMatchClientTeamRankItem> m_TeamList = new List<STMatchClientTeamRankItem>();
    static private Dictionary<ushort, STClientTeamInfo> m_TeamInfoDict = new Dictionary<ushort, STClientTeamInfo>();
    static private List<MatchTaskInfoForClient> m_TaskList = new List<MatchTaskInfoForClient>();
}
