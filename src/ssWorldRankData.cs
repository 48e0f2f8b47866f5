/*
 * Keeps a static client-side cache of world ranking data: base info with phase lengths, board
 * entries keyed by rank index, the player's own entry, and last-week ranks of other players keyed
 * by UID. Request methods build ranking or friend-rank messages, and the response handlers fill
 * the cache and refresh WorldRankProc and the friend or player-info menus. Server time is derived
 * as client time minus deltaTime, which ProcessBaseInfo sets. The phase properties split the
 * ranking period into update, freeze and reset phases chained from beginTime. Setting hasBaseInfo
 * to false clears the cache through Reset.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class ssWorldRankData
{
    /// <summary>
    /// PAGE_SIZE is the number of board entries the first request asks for, TIME_OFFSET shifts
    /// begin and update times by 6 s, and friend UID requests are split into batches of
    /// COST_PARA_MAX_FRIEND_LEN.
    /// </summary>
    const uint PAGE_SIZE = 30;
    const uint TIME_OFFSET = 6;
    const string PLAYERPREFS_WORLDRANK_PRIORITIZED_KEY = "WorldRankPrioritized";
    const int COST_PARA_MAX_FRIEND_LEN = 1000;

    public ssWorldRankData()
    {
    }

    static public bool hasBaseInfo
    {
        get { return m_hasBaseInfo; }
        // Reset clears the board, own entry and last-week ranks, but leaves deltaTime and
        // m_MaxLength as they were.
        set
        {
            m_hasBaseInfo = value;
            if (!m_hasBaseInfo)
            {
                Reset();
            }
        }
    }

    static public bool IsWorldRankPrioritized
    {
        get
        {
            // Reads the bPrioritized value last stored by ProcessBaseInfo; only the value 1
            // counts, and it persists across sessions through PlayerPrefs.
            return PlayerPrefs.GetInt(PLAYERPREFS_WORLDRANK_PRIORITIZED_KEY, 0) == 1;
        }
    }

    static public uint MaxLength
    {
        get { return m_MaxLength; }
    }

    static public STClientWRBaseInfo BaseInfo
    {
        get { return m_BaseInfo; }
    }

    static public WRankItem MyInfo
    {
        get { return m_MyInfo; }
    }

    /// <summary>
    /// Board keys are 1-based ranks, so a page starting at offset covers keys offset+1 to
    /// offset+length, both clamped to m_MaxLength, and only the two end keys are checked. Example:
    /// m_MaxLength 25, offset 20, length 30 checks keys 21 and 25. Before any board has set
    /// m_MaxLength, only base info is required.
    /// </summary>
    static public bool hasWorldRankList(uint offset, uint length)
    {
        bool hasWorldRankList = false;
        if (m_MaxLength == 0)
        {
            hasWorldRankList = true;
        }
        else
        {
            uint beginIndex = (uint)Mathf.Min(offset + 1, m_MaxLength);
            uint endIndex = (uint)Mathf.Min(offset + length, m_MaxLength);
            hasWorldRankList = m_WorldRankDict.ContainsKey(beginIndex) && m_WorldRankDict.ContainsKey(endIndex);
        }

        return hasBaseInfo && hasWorldRankList;
    }

    static public bool needResetWorldRank
    {
        get
        {
            // True when base info is missing or server time has passed endTime, the end of the
            // reset phase.
            return !hasBaseInfo || GetCurrentServerTime() > (long)endTime;
        }
    }

    // 是否需要向server请求排行榜信息，
    // 1、时间超过更新周期
    // 2、excpetion 摧毁冻结期间
    static public bool needUpdateWorldRank
    {
        get
        {
            // With base info, an update is wanted only while the cached board's timestamp is
            // before the freeze phase and more than one update cycle of server time has passed
            // since m_lastUpdateTime.
            return !hasBaseInfo || (localTimestamp < freezeBeginTime && timeElapsed > m_BaseInfo.dwUpdateCycle);
        }
    }

    // 返回当前已经获得的排行榜数据
    static public Dictionary<uint, WRankItem> WorldRankDict
    {
        get { return m_WorldRankDict; }
    }

    /// <summary>
    /// Ranks missing from the cache are skipped, so the list can be shorter than length.
    /// </summary>
    static public List<WRankItem> GetWorldRankList(uint offset, uint length)
    {
        List<WRankItem> result = new List<WRankItem>();
        uint beginIndex = offset + 1;
        for (uint i = 0; i < length; ++i)
        {
            if (m_WorldRankDict.ContainsKey(beginIndex))
            {
                result.Add(m_WorldRankDict[beginIndex]);
            }
            ++beginIndex;
        }
        return result;
    }

    static public long GetPlayerWorldRankLastWeek(uint UID)
    {
        // -1 marks a UID with no last-week entry.
        long lastWeekRank = -1;
        if (m_PlayerWRDict.ContainsKey(UID))
        {
            lastWeekRank = m_PlayerWRDict[UID].dwPlace;
        }
        return lastWeekRank;
    }

    static public uint localTimestamp
    {
        get { return m_localTimestamp; }
    }

    // 距离上次更新经过的服务器时间
    static public uint timeElapsed
    {
        get
        {
            uint currentServerTime = (uint)GetCurrentServerTime();
            // Returns 0 before any board has arrived or when server time is not past
            // m_lastUpdateTime, which also keeps the unsigned subtraction from wrapping.
            return (localTimestamp != 0 && currentServerTime > m_lastUpdateTime) ? currentServerTime - m_lastUpdateTime : 0;
        }
    }

    /// <summary>
    /// Phase boundaries chain from here: with dwBeginTime 1000 and phase lengths 600, 300 and 100,
    /// beginTime is 1006, freezeBeginTime 1606, resetBeginTime 1906 and endTime 2006.
    /// </summary>
    static public uint beginTime
    {
        get { return m_BaseInfo.dwBeginTime + TIME_OFFSET; }
    }

    static public uint freezeBeginTime
    {
        get { return beginTime + m_BaseInfo.dwPhase1Len; }
    }

    static public uint resetBeginTime
    {
        get { return freezeBeginTime + m_BaseInfo.dwPhase2Len; }
    }

    static public uint endTime
    {
        get { return resetBeginTime + m_BaseInfo.dwPhase3Len; }
    }

    static public bool IsInUpdateCycle
    {
        get
        {
            uint currentTime = (uint)GetCurrentServerTime();
            // All three phase checks use half-open ranges, so a time exactly on a boundary belongs
            // to the later phase.
            return hasBaseInfo && currentTime >= beginTime && currentTime < freezeBeginTime;
        }
    }

    static public bool IsInFreezeCycle
    {
        get
        {
            uint currentTime = (uint)GetCurrentServerTime();
            return hasBaseInfo && currentTime >= freezeBeginTime && currentTime < resetBeginTime;
        }
    }

    static public bool IsInResetCycle
    {
        get
        {
            uint currentTime = (uint)GetCurrentServerTime();
            return hasBaseInfo && currentTime >= resetBeginTime && currentTime < endTime;
        }
    }
    // 距离下一次更新的时间，单位秒
    static public uint nextUpdateTime
    {
        get
        {
            uint time = 0;
            if (hasBaseInfo && IsInUpdateCycle)
            {
                // Seconds from now to freeze, reduced modulo the update cycle: freeze 1606, now
                // 1100 and cycle 200 give 506 % 200 = 106. dwUpdateCycle must be nonzero, since
                // unsigned modulo by zero throws.
                time = ((uint)(freezeBeginTime - GetCurrentServerTime())) % m_BaseInfo.dwUpdateCycle;
            }

            return time;
        }
    }

    // 距离冻结结束的时间，单位秒
    static public uint restFreezeTime
    {
        get
        {
            uint time = 0;
            if (hasBaseInfo && IsInFreezeCycle)
            {
                time = resetBeginTime - (uint)GetCurrentServerTime();
            }
            return time;
        }
    }

    static public uint restResetTime
    {
        get
        {
            uint time = 0;
            if (hasBaseInfo && IsInResetCycle)
            {
                time = endTime - (uint)GetCurrentServerTime();
            }
            return time;
        }
    }

    /// <summary>
    /// Counts down to endTime across both the freeze and reset phases, and is 0 in the update phase
    /// or outside the period.
    /// </summary>
    static public uint restFreezeResetTime
    {
        get
        {
            uint time = 0;
            if (hasBaseInfo)
            {
                if (IsInFreezeCycle || IsInResetCycle)
                {
                    time = endTime - (uint)GetCurrentServerTime();
                }
            }

            return time;
        }
    }
    // 请求基础信息、最新排名、“我的”信息，其中最新排名只返回30项即可
    static public void FirstRequestWorldRankInfo()
    {
        // Flags combine bitwise: 0x01 for base info, 0x02 for a board page and 0x04 for the
        // player's own entry, as the single-flag request methods below use them.
        byte reqFlag = 0x01 | 0x02 | 0x04;
        RequestGetWorldRankInfo(reqFlag, localTimestamp, 0, PAGE_SIZE);
    }

    static public void RequestWorldRankBaseInfo()
    {
        byte reqFlag = 0x01;
        RequestGetWorldRankInfo(reqFlag, localTimestamp, 0, 0);
    }

    static public void RequestWorldRankMyInfo()
    {
        byte reqFlag = 0x04;
        RequestGetWorldRankInfo(reqFlag, localTimestamp, 0, 0);
    }

    static public void RequestWorldRankList(uint offset, uint length, bool needMyInfo = false)
    {
        byte reqFlag = 0x02;
        if (needMyInfo)
        {
            reqFlag |= 0x04;
        }
        // The cached board timestamp is sent unless the requested range is not fully cached.
        uint timestamp = localTimestamp;
        if (!hasWorldRankList(offset, length))
        {
            timestamp = 0; // 排名数据不完整需要重新下发
        }

        RequestGetWorldRankInfo(reqFlag, timestamp, offset, length);
    }
    /// <summary>
    /// Requests the get world rank info.
    /// </summary>
    /// <param name="reqFlag">Req flag.</param>
    /// <param name="timestamp">local timestamp</param>
    /// <param name="offset">Offset.</param>
    /// <param name="length">Length.</param>
    static public void RequestGetWorldRankInfo(byte reqFlag, 
                                               uint timestamp, 
                                               uint offset, 
                                               uint length)
    {
        ssLogger.Log("RequestGetWorldRankInfo");
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_WORLD_RANKING);
        CSReqMatchWorldRankingPara para = msg.stMsgPara.stReqMatchWorldRankingPara;
        para.bReqFlag = reqFlag;
        para.dwTimestamp = timestamp;
        para.dwOffset = offset;
        para.dwLength = length;

        // A loading indicator is shown after sending, and ResponeGetWorldRankInfo releases it on
        // every outcome.
        Network.Instance.SendCSMsg(ref msg, ResponeGetWorldRankInfo);
        MenuLoading.Create();
    }

    static public void ResponeGetWorldRankInfo(CSMsgResult result, CSMsg msg)
    {
        ssLogger.Log("ResponeGetWorldRankInfo");
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResMatchWorldRankingPara resPara = msg.stMsgPara.stResMatchWorldRankingPara;
            if (ssUtil.IsSuccessfulResponse(resPara.stResultInfo))
            {
                // A closed ranking returns without notifying WorldRankProc or refreshing any menu.
                if (resPara.bIsOpen == 0x00)
                {
                    return;
                }
                // Base info is processed before the board because ProcessRankInfo reads
                // dwBeginTime and dwUpdateCycle from m_BaseInfo.
                if (resPara.stWRData.bFlag0 != 0)
                {
                    ProcessBaseInfo(resPara.stWRData.stBaseInfo);
                }

                if (resPara.stWRData.bFlag1 != 0)
                {
                    ProcessRankInfo(resPara.stWRData.stBoard);
                }

                if (resPara.stWRData.bFlag2 != 0)
                {
                    ProcessMyInfo(resPara.stWRData.stMe);
                }

                SimpMonoSingleton<WorldRankProc>.Instance.OnGetWorldRankData(true);

                if (MenuComponent<MenuFriend>.HasInstance)
                {
                    MenuComponent<MenuFriend>.Refresh();
                }
            }
            else
            {
                SimpMonoSingleton<WorldRankProc>.Instance.OnGetWorldRankData(false);
                ErrorHandler(resPara.stResultInfo);
            }
        }
        else
        {
            SimpMonoSingleton<WorldRankProc>.Instance.OnGetWorldRankData(false);
            Network.Instance.DefaultErrorHandler();
        }
    }

    // cache data
    static private void ProcessBaseInfo(STClientWRBaseInfo baseInfo)
    {
        hasBaseInfo = true;

        m_BaseInfo = baseInfo;
        // deltaTime is client time minus server time at receipt: client 5000 and server 4990 give
        // 10, and GetCurrentServerTime subtracts it from later client times.
        deltaTime = ssUtil.GetCurrentClientTime() - (int)m_BaseInfo.dwSvrTime;
        PlayerPrefs.SetInt(PLAYERPREFS_WORLDRANK_PRIORITIZED_KEY, m_BaseInfo.bPrioritized);
    }

    static private void ProcessRankInfo(STClientWRBoard rankInfo)
    {
        // A new board timestamp drops all cached entries so pages from different snapshots are not
        // mixed; the same timestamp merges new entries into the existing ones.
        if (localTimestamp != rankInfo.dwTimestamp)
        {
            m_localTimestamp = rankInfo.dwTimestamp;
            m_WorldRankDict.Clear();
        }
        // Rounds the board timestamp down to the start of its update cycle counted from
        // dwBeginTime, then adds TIME_OFFSET: dwBeginTime 1000, cycle 200 and timestamp 1450 give
        // 1450 - 50 + 6 = 1406.
        m_lastUpdateTime = m_localTimestamp - (m_localTimestamp - m_BaseInfo.dwBeginTime) % m_BaseInfo.dwUpdateCycle
            + TIME_OFFSET;
        m_MaxLength = rankInfo.dwMaxLimitIdx;
        for (uint i = 0; i < rankInfo.dwBoardLen; ++i)
        {
            WRankItem item = rankInfo.astBoard[i];
            // Entries are keyed by dwIndex, so a repeated rank overwrites the older entry.
            m_WorldRankDict[item.dwIndex] = item;
        }
    }

    static private void ProcessMyInfo(WRankItem myInfo)
    {
        m_MyInfo = myInfo;
    }


    static public void RequestGetPlayerLastWorldRankInfo(List<uint> UIDs)
    {
        ssLogger.Log("RequestGetPlayerLastWorldRankInfo");
        // Ceiling division: 2500 UIDs make 3 messages of 1000, 1000 and 500, and an empty list
        // sends none.
        int count = (UIDs.Count + COST_PARA_MAX_FRIEND_LEN - 1) / COST_PARA_MAX_FRIEND_LEN;
        for (int i = 0; i < count; ++i)
        {
            CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_FRIEND_LAST_WORLD_RANK);
            CSReqMatchFriendLastWorldRankPara para = msg.stMsgPara.stReqMatchFriendLastWorldRankPara;
            // Every batch carries the last-week timestamp last received.
            para.dwTimestamp = m_WRTimestamp;

            int idx = i * COST_PARA_MAX_FRIEND_LEN, j = 0;
            while (idx < UIDs.Count && j < COST_PARA_MAX_FRIEND_LEN)
            {
                para.FriendUID[j++] = UIDs[idx++];
            }
            para.wFriendNum = (ushort)j;
            Network.Instance.SendCSMsg(ref msg, ResponeGetPlayerLastWorldRankInfo);
        }
    }

    static public void ResponeGetPlayerLastWorldRankInfo(CSMsgResult result, CSMsg msg)
    {
        ssLogger.Log("ResponeGetPlayerLastWorldRankInfo");
        if (result == CSMsgResult.NoError)
        {
            CSResMatchFriendLastWorldRankPara resPara = msg.stMsgPara.stResMatchFriendLastWorldRankPara;
            if (ssUtil.IsSuccessfulResponse(resPara.stResultInfo))
            {
                // A different timestamp clears all stored last-week ranks, while batches with the
                // same timestamp add to them.
                if (m_WRTimestamp != resPara.dwTimestamp)
                {
                    m_PlayerWRDict.Clear();
                    m_WRTimestamp = resPara.dwTimestamp;
                }
                for (int i = 0; i < resPara.wFriendNum; ++i)
                {
                    FriendWRData data = resPara.astFriendWRData[i];
                    m_PlayerWRDict[data.dwUID] = data;
                }

                // Only the menu matching the current garage UI state is refreshed.
                if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME)
                {
                    if (MenuComponent<MenuFriend>.HasInstance)
                    {
                        MenuComponent<MenuFriend>.Refresh();
                    }
                }
                else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO)
                {
                    MenuComponent<MenuPlayerInfo>.Instance.UpdateWorldRank();
                }
            }
            else
            {
                ErrorHandler(resPara.stResultInfo);
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    static private void ErrorHandler(PromptInfo promptInfo)
    {
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(promptInfo));
    }


    // 获取当前服务器时间
    static private int GetCurrentServerTime()
    {
        // Before any base info arrives, deltaTime is 0 and this returns plain client time.
        return ssUtil.GetCurrentClientTime() - deltaTime;
    }

    static private STClientWRBaseInfo m_BaseInfo = new STClientWRBaseInfo();
    static private bool m_hasBaseInfo = false;

    static private WRankItem m_MyInfo = new WRankItem();

    static private Dictionary<uint, WRankItem> m_WorldRankDict = new Dictionary<uint, WRankItem>();

    static private uint m_lastUpdateTime = 0;
    static private int deltaTime = 0;

    static private Dictionary<uint, FriendWRData> m_PlayerWRDict = new Dictionary<uint, FriendWRData>();
    static private uint m_WRTimestamp = 0;
    static private uint m_MaxLength = 0;
    static private uint m_localTimestamp = 0;

    static void Reset()
    {
        m_localTimestamp = 0;
        m_lastUpdateTime = 0;
        m_BaseInfo = new STClientWRBaseInfo();
        m_MyInfo = new WRankItem();
        m_WorldRankDict = new Dictionary<uint, WRankItem>();
        m_PlayerWRDict = new Dictionary<uint, FriendWRData>();
        m_WRTimestamp = 0;
    }
}
