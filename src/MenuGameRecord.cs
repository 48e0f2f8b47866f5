/*
 * Shows the next score target during a race. In the friend-challenge modes it shows the other
 * player's portrait, and in the taken challenge it updates the gap to that player's score each
 * frame. In all other modes Start builds a list of the player and every friend with a weekly score
 * above zero, sorts it by score from low to high and picks a starting target. Update then moves to
 * the next target as the in-game score passes each one, updates the rank and portrait, and records
 * who was passed. It also hands upcoming entries to the NPC vehicle manager. The label shows the
 * points still needed, or the plain score once every entry has been passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Protocol;


public class MenuGameRecord : MonoBehaviour
{
    public UILabel scoreLabel;
    private int nextOpponentNPCIndex = -1;
    private int curScore;
    public UITexture OpponentPic;
    private Texture defaultPortrait;
    public UILabel OpponentName;
    public UILabel Rank;
    public UILabel TitleNext;
    public UISlicedSprite TitleNextBG;


    /// <summary>
    /// This is the index into mScoreList of the current target. It equals opponentCount once the
    /// whole list has been passed.
    /// </summary>
    private int curCompareIndex;//玩家已经超越curOpponentIndex-1的人
    private int opponentCount;


    private ssScoreMgr scoreMgr;
    private ssNetTextureMgr nettextureMgr;
    private bool bFirstOne;
    private Localization local;


    public class OpponentInfoCompare : IComparer<OpponentInfo>
    {
        /// <summary>
        /// Both scores are uint, and their difference is cast to int to give the sign. For example,
        /// 5 and 8 give -3, so the method returns -1.
        /// </summary>
        public int Compare(OpponentInfo x, OpponentInfo y)
        {
            int dt = (int)(x.score - y.score);
            if (dt > 0)
            {
                return 1;
            }
            else if (dt == 0)
            {
                return 0;
            }
            return -1;
        }
    };


    public struct OpponentInfo
    {
        public uint id;
        public uint score;
        public uint carID;
        public string name;
        public int rank;//名次,会等于正在对比的记录的索引
    };


    /// <summary>
    /// Holds the player's own entry plus each friend with a score. Start sorts it from lowest to
    /// highest score.
    /// </summary>
    private System.Collections.Generic.List<OpponentInfo> mScoreList;


    private uint GetScore(bool bDFMode)
    {
        if (bDFMode)
        {
            return ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore;
        }
        return ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek;
    }


    private uint GetScore(bool bDFMode, Protocol.PlayerVisibleBaseInfoForFriendList info)
    {
        if (bDFMode)
        {
            return info.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore;
        }
        return info.dwMaxSingleGameScoreThisWeek;
    }


    /// <summary>
    /// Calls the DF or the normal ranking helper in ssFriendData, passing the player's own score
    /// from GetScore(bDFMode).
    /// </summary>
    private int GetScoreRank(uint score,out Protocol.PlayerVisibleBaseInfoForFriendList info,bool bDFMode)
    {
        if (bDFMode)
        {
            return ssFriendData.GetScoreRankDF(GetScore(bDFMode), out info);
        }
        return ssFriendData.GetScoreRank(GetScore(bDFMode), out info);
    }


    void Start()
    {
        // Deactivating the object also stops Update from running, so none of the later state is
        // ever used.
        if (!ssFriendData.m_HasGotFriendList || ssGame.bTutorial)
        {
            gameObject.SetActiveRecursively(false);
            return;
        }


        local =Localization.instance;


        nettextureMgr = ssNetTextureMgr.Instance;
        // Keeps the portrait assigned in the editor, so it can be shown while a friend's portrait
        // downloads.
        defaultPortrait = OpponentPic.mainTexture;
        scoreMgr = ssScoreMgr.Instance;
        Rank.enabled = false;


        if (GameMode.GM_FRIEND_CHALLENGE == ssPlayerInfo.m_RaceMode || GameMode.GM_TAKEN_FRIEND_CHALLENGE == ssPlayerInfo.m_RaceMode)
        {
            // The title depends on whether the player started the challenge or is answering one.
            nettextureMgr.GetPortraitByID(ssPvpData.m_PvpInfo.m_OthorID, ref OpponentPic, true);
            if (GameMode.GM_FRIEND_CHALLENGE == ssPlayerInfo.m_RaceMode)
                TitleNext.text = Localization.instance.Get("PVPSelf");
            else
                TitleNext.text = Localization.instance.Get("PVPUnderOther");
        }
        else
        {
            // DF mode compares main-weapon high scores instead of the best single-game score of
            // the week.
            bool bDFMode = (GameMode.GM_DF == ssPlayerInfo.m_RaceMode);


            mScoreList = new System.Collections.Generic.List<OpponentInfo>();


            OpponentInfo selfInfo;
            selfInfo.id = ssPlayerInfo.ID;
            selfInfo.name = ssPlayerInfo.NickName;
            selfInfo.carID = ssPlayerInfo.CurVehicleID;
            selfInfo.score = GetScore(bDFMode);
            Protocol.PlayerVisibleBaseInfoForFriendList temp;
            selfInfo.rank = GetScoreRank(GetScore(bDFMode), out temp,bDFMode);
            mScoreList.Add(selfInfo);


            System.Collections.Generic.Dictionary<uint, Protocol.PlayerVisibleBaseInfoForFriendList> FriendList =
                ssFriendData.m_FriendList;
            foreach (KeyValuePair<uint, Protocol.PlayerVisibleBaseInfoForFriendList> info in FriendList)
            {
                // Friends with a zero score for this mode are left out of the list.
                if (GetScore(bDFMode,info.Value) > 0)
                {
                    OpponentInfo opinfo;
                    opinfo.id = info.Key;
                    opinfo.score = GetScore(bDFMode, info.Value);
                    opinfo.carID = info.Value.dwMaxSingleGameScoreVehicleThisWeek;
                    opinfo.name = StringUtility.UTF8BytesToString(ref info.Value.szName);
                    // Friend ranks are stored one lower than the value the helper returns, while
                    // the player's own entry keeps it unchanged.
                    opinfo.rank = GetScoreRank(GetScore(bDFMode, info.Value), out temp,bDFMode) - 1;
                    mScoreList.Add(opinfo);
                }
            }


            OpponentName.enabled = false;  //现在不用了


            TitleNext.text = local.Get("NextTarget");
            if (mScoreList.Count == 0)
            {
                Rank.text = selfInfo.rank.ToString();
                OpponentPic.mainTexture = defaultPortrait;
                ssNetTextureMgr.ShowTexture(OpponentPic);
                nettextureMgr.GetPortraitByID(selfInfo.id, ref OpponentPic, true);
            }


            mScoreList.Sort(new OpponentInfoCompare());
            opponentCount = mScoreList.Count;
            curCompareIndex = 0;
            // The first target is the first entry scoring above the smaller of the player's score
            // and 1000. With scores [400, 900, 1500, 2500] and a player score of 2500, the limit
            // is 1000, so the index is 2. If no entry is above the limit, the index stays 0.
            for (int n = 0; n < opponentCount; ++n)
            {
                if (mScoreList[n].score > Mathf.Min(selfInfo.score, 1000.0f))
                {
                    curCompareIndex = n;
                    break;
                }
            }


            // A target is shown only when at least one friend is in the list besides the player.
            if (opponentCount > 1)
                UpdateOpponent(mScoreList[curCompareIndex]);
        }
    }


    void UpdateOpponent(OpponentInfo info)
    {
        Rank.text = info.rank.ToString();
        OpponentPic.mainTexture = defaultPortrait;
        ssNetTextureMgr.ShowTexture(OpponentPic);
        nettextureMgr.GetPortraitByID(info.id, ref OpponentPic, true);
    }


    /// <summary>
    /// Looks at the entry after the last one handed to the NPC manager. Once the in-game score is
    /// within 1000 below it, that entry is passed on (unless it is the player's own) and the index
    /// moves forward, one entry per frame. For example, a target of 5000 and a score of 4001 give a
    /// diff of -999, so the entry is handed over.
    /// </summary>
    void UpdatePlayerNPC()
    {
        int curNTSCORE = GameDataStaticMgr.Score;
        OpponentInfo oppinfo = mScoreList[nextOpponentNPCIndex + 1];
        int diff = curNTSCORE - (int)oppinfo.score;
        if (diff > -1000)
        {
            if (null != ssNPCVehicleManager.Instance && oppinfo.id != ssPlayerInfo.ID)
            {
                ssNPCVehicleManager.Instance.SetPlayerOpponentInfo(oppinfo);
            }
            ++nextOpponentNPCIndex;
        }
    }


    void Update()
    {
        if (GameMode.GM_FRIEND_CHALLENGE == ssPlayerInfo.m_RaceMode || GameMode.GM_TAKEN_FRIEND_CHALLENGE == ssPlayerInfo.m_RaceMode)
        {
            // Once the player reaches or passes the challenged score, the label shows the lead,
            // the title changes and the background turns green. The other challenge mode has no
            // per-frame update here.
            if (GameMode.GM_TAKEN_FRIEND_CHALLENGE == ssPlayerInfo.m_RaceMode)
            {
                if (ssPvpData.m_PvpInfo.m_OthorScore > GameDataStaticMgr.Score)
                {
                    scoreLabel.text = ssUtil.FmtNum((uint)(ssPvpData.m_PvpInfo.m_OthorScore - GameDataStaticMgr.Score));
                }
                else
                {
                    scoreLabel.text = ssUtil.FmtNum((uint)(GameDataStaticMgr.Score - (long)ssPvpData.m_PvpInfo.m_OthorScore));   
                    TitleNext.text = Localization.instance.Get("PVPOverOther");
                    TitleNextBG.color = new Color(0.3764706f, 0.6784314f, 0.0f);
                }
            }
        }
        else 
        {
            if (null == mScoreList)
                return;


            // Keeps nextOpponentNPCIndex + 1 inside the list.
            if (nextOpponentNPCIndex < opponentCount - 1)
            {
                UpdatePlayerNPC();
            }


            if (curCompareIndex < opponentCount)
            {
                // Moves forward at most one target per frame, even if the score jumped past
                // several.
                if (GameDataStaticMgr.Score >= mScoreList[curCompareIndex].score)
                {
                    curCompareIndex++;
                    // Passing the last entry switches the display to a new-record state that shows
                    // the player's own portrait.
                    if (curCompareIndex >= opponentCount)
                    {
                        bFirstOne = true;
                        OpponentPic.mainTexture = defaultPortrait;
                        ssNetTextureMgr.ShowTexture(OpponentPic);
                        nettextureMgr.GetPortraitByID(ssPlayerInfo.ID, ref OpponentPic, true);
                        TitleNext.text = local.Get("CreateNewScore");
                    }
                    else
                    {
                        UpdateOpponent(mScoreList[curCompareIndex]);
                        if (curCompareIndex > 0)
                        {
                            // Records the entry that was just passed.
                            ssPlayerInfo.Instance.m_LastPassPlayerID = mScoreList[curCompareIndex - 1].id;
                        }
                    }
                }
            }
            {
                // Runs every frame, but the label is rewritten only when the score changes. Since
                // curScore starts at 0, nothing is written until the score becomes nonzero.
                if (bFirstOne)
                {
                    if (curScore != GameDataStaticMgr.Score)
                    {
                        curScore = GameDataStaticMgr.Score;
                        scoreLabel.text = ssUtil.FmtNum(curScore);
                    }
                }
                else
                {
                    if (curScore != GameDataStaticMgr.Score)
                    {
                        curScore = GameDataStaticMgr.Score;
                        // Shows the points still needed. For example, a target of 1500 and a score
                        // of 1200 show 300.
                        scoreLabel.text = ssUtil.FmtNum((uint)(mScoreList[curCompareIndex].score - curScore));
                    }
                }
            }
        }
    }
}
