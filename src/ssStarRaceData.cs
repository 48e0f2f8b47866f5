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

    /// <summary>
    /// The star race's texts for the select, end and note pages and the event's web page.
    /// </summary>
    public class StarRaceTexts
    {
        public byte[] szMenuStarSelectDesc;
        public byte[] szMenuStarSelectTime;
        public byte[] szStarNoteContent;
        public byte[] szMenuStarEndDesc;
        public byte[] szMenuStarHttpDesc;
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

    static public StarRaceTexts MatchInfo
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
    /// The match-info reply carries no fields yet (CSResGetMatchBaseInfoPara), so after it no star
    /// race is known to run.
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
            hasBaseInfo = true;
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

    /// <summary>
    /// The team-list reply carries no teams yet (CSResGetMatchTeamListPara), so the list is empty
    /// after it.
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
            m_TeamList.Clear();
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
        Network.Instance.SendCSMsg(ref msg, ResponseChangeTeam);
        MenuLoading.Create(string.Empty);
    }

    static void ResponseChangeTeam(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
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
        Network.Instance.SendCSMsg(ref msg, ResponseSubmitScore);
    }

    static void ResponseSubmitScore(CSMsgResult result, CSMsg msg)
    {
        if (result != CSMsgResult.NoError)
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// The task-packages reply carries no tasks yet (CSResGetMatchTaskPackagesPara). Every answer,
    /// failed or not, closes the star-task slot of the player's pop-up queue.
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
            m_TaskList.Clear();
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
        Network.Instance.SendCSMsg(ref msg, ResponseShare);
    }

    static void ResponseShare(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            m_hasSharedToday = true;
            MenuComponent<MenuTopNav>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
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
        m_MatchInfo = new StarRaceTexts();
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
    static private StarRaceTexts m_MatchInfo = new StarRaceTexts();
    static private List<STMatchClientTeamRankItem> m_TeamList = new List<STMatchClientTeamRankItem>();
    static private Dictionary<ushort, STClientTeamInfo> m_TeamInfoDict = new Dictionary<ushort, STClientTeamInfo>();
    static private List<MatchTaskInfoForClient> m_TaskList = new List<MatchTaskInfoForClient>();
}
