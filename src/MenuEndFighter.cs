/*
 * Runs the end-of-race results screen as a series of steps driven by the server's end-game result
 * and its flag bits. RebuildWidget hides the later steps and fills step 1 with scores, task bonus,
 * record badge, VIP bonus and share button. OnNext1 shows a friend ranking in step 2, or skips it
 * when no friend is listed. OnNext2 looks for finished tasks, then GotoStep4 either jumps to the
 * level-up step 5 or animates the experience bar and starts the medal coroutine. A share page
 * captures the screen to a file for sharing. The Home and Again handlers funnel into PressEndGame,
 * which picks the next garage state and loads the garage once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuEndFighter : MenuComponent<MenuEndFighter>
{
    public UILabel m_QQBouns;
    public UILabel m_VIPBouns;

    public UILabel m_Score1, m_Score2, m_Score3, m_Score4;
    public UILabel m_Count1, m_Count2;
    public UILabel m_TotalScore;
    private int mTotalScore;
    public UILabel m_PreLevel, m_CurLevel;

    /// <summary>
    /// Filled from the end-game result in GotoStep4; if there is no result the earlier values are
    /// kept.
    /// </summary>
    [System.NonSerialized]
    [HideInInspector]
    public ulong mPreExp;
    [System.NonSerialized]
    [HideInInspector]
    public ulong mCurExp;
    public GameObject m_BestRecordObj1;
    public GameObject m_BestRecordObj2;
    public GameObject m_BestRecordObj3;
    public GameObject m_Step4Button1;
    public GameObject m_Step4Button2;
    public GameObject m_Cursor;
    public GameObject m_Step1Share;
    public GameObject m_Step1Next;
    public GameObject m_Step2Share;

    public float CloseTime = 3;

    public ItemRank m_Rank1, m_Rank2, m_Rank3, m_Rank4;
    public GameObject m_Step1, m_StepShare, m_Step2, m_Step4, m_Step5;
    public GameObject m_Step1VIP;
    public GameObject m_Step4VIP, m_Step4VIPQQ, m_Step4VIPWo;
    public UILabel Step5Level;
    public UILabel Step5Gold;

    public UIFilledSprite m_Exp;
    public UISprite m_Unit1;
    public UISprite m_Unit2;

    /// <summary>
    /// Static, so it outlives this menu; OnAgain4 and OnAgain5 set it to GARAGE before leaving.
    /// </summary>
    public static ViewGarage.UIState m_AfterShowTaskPanel;
    
    public GameObject m_VehicleAdd;
    public UILabel m_VehicleAddDisc;

    /// <summary>
    /// Flag bits from the server result, tested with HasCertainInfo by step 1, step 4 and both
    /// share actions.
    /// </summary>
    private UInt32 mEndGameFlag;
    /// <summary>
    /// One-shot guard so repeated Home or Again clicks load the garage only once.
    /// </summary>
    private bool bPressedEnd;
    /// <summary>
    /// Set by either share action; it greys the step 1 share button and blocks reopening the share
    /// page.
    /// </summary>
    private bool bIsSharedScore;
    private bool bIsSharedExcceeded;

    /// <summary>
    /// Indexed by setMissionText: 0 gold bonus, 1 score-ratio bonus, 2 exp-ratio bonus, 3 no bonus.
    /// </summary>
    public GameObject[] missionText;

    ssPlayerInfo _playerInfo = null;

    private ssPlayerInfo playerInfo
    {
        get
        {
            if (_playerInfo == null)
            {
                _playerInfo = ssPlayerInfo.Instance;
            }
            return _playerInfo;
        }
    }

    /// <summary>
    /// Hides every step except step 1 before filling it, so the screen always restarts at step 1.
    /// </summary>
    public override void RebuildWidget()
    {
        m_StepShare.SetActiveRecursively(false);
        m_Step2.SetActiveRecursively(false);
        m_Step4.SetActiveRecursively(false);
        m_Step5.SetActiveRecursively(false);
        ShowStep1();
    }

    private void ShowStep1()
    {
        Protocol.PlayerBaseInfo info = ssPlayerInfo.m_SelfPlayerBaseInfo;
        m_VehicleAdd.SetActiveRecursively(false);
        ssVehicleActivityData.VehicleActivityInfo oActivityInfo = ssVehicleActivityData.GetVehicleActivityInfo(ssPlayerInfo.CurVehicleID);
        if (oActivityInfo != null)
        {
            // Remaining activity time; the vehicle bonus shows only while it is positive, e.g. end
            // 1000 and server time 900 leaves 100.
            long clientTime = (long)(oActivityInfo.m_EndTime) - ssUtil.GetCurrentServerTime();
            {
                if (clientTime > 0)
                {
                    m_VehicleAdd.SetActiveRecursively(true);
                    // The text key ends with the first skill ID, and the first skill parameter
                    // fills its placeholder.
                    m_VehicleAddDisc.text = string.Format(Localization.instance.Get("VehicleSkillEnd" + oActivityInfo.m_SkillID[0].ToString()), oActivityInfo.m_SkillPara[0]);
                }
            }
        }

        Protocol.CSResEndGamePara s = ssGameData.m_SingleEndGameResult;
        if (s != null)
        {
            mEndGameFlag = s.dwFlag;
            {
                // Score4 starts hidden; only the first positive bonus is shown, in the order gold,
                // score ratio, exp ratio.
                m_Score4.gameObject.SetActiveRecursively(false);
                if (s.dwSingleGameTaskBonusGold > 0)
                {
                    setMissionText(0);
                    m_Score4.text = string.Format(s.dwSingleGameTaskBonusGold.ToString());
                    m_Score4.gameObject.SetActiveRecursively(true);
                }
                else if (s.bSingleGameTaskBonusScoreRatio > 0)
                {
                    setMissionText(1);
                    m_Score4.text = string.Format(s.bSingleGameTaskBonusScoreRatio.ToString() + "%");
                    m_Score4.gameObject.SetActiveRecursively(true);
                }
                else if (s.bSingleGameTaskBonusExpRatio > 0)
                {
                    setMissionText(2);
                    m_Score4.text = string.Format(s.bSingleGameTaskBonusExpRatio.ToString() + "%");
                    m_Score4.gameObject.SetActiveRecursively(true);
                }
                else
                {
                    setMissionText(3);
                }
                m_Score3.text = string.Format("{0}", GameDataStaticMgr.TotalChaScore);
                m_Score2.text = string.Format("{0}", GameDataStaticMgr.PassedCheckPointScore);
                m_Score1.text = string.Format("{0}", s.dwFinalGold);
                m_Count1.text = GameDataStaticMgr.PassedCheckPointNum.ToString();
                m_Count2.text = GameDataStaticMgr.TotalChaCount.ToString();
                mTotalScore = (int)s.dwFinalScore;
                m_TotalScore.text = ssUtil.FmtNum((int)s.dwFinalScore);
            }
        }
        bool bIsNewRecord = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD);
        bool bIsNewWeekRecord = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD);

        // No record shows the third badge; when both flags are set the all-time badge wins over
        // the weekly one.
        if (!bIsNewRecord && !bIsNewWeekRecord)
        {
            m_BestRecordObj1.SetActiveRecursively(false);
            m_BestRecordObj2.SetActiveRecursively(false);
            m_BestRecordObj3.SetActiveRecursively(true);
        }
        else if (bIsNewRecord)
        {
            m_BestRecordObj1.SetActiveRecursively(true);
            m_BestRecordObj2.SetActiveRecursively(false);
            m_BestRecordObj3.SetActiveRecursively(false);
        }
        else if (bIsNewWeekRecord)
        {
            m_BestRecordObj1.SetActiveRecursively(false);
            m_BestRecordObj2.SetActiveRecursively(true);
            m_BestRecordObj3.SetActiveRecursively(false);
        }
        bool bShowShareButton = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_CAN_SHOWOFF_NEW_RECORD) || ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_CAN_SHOWOFF_NEW_WEEK_RECORD);
        m_Step1Share.SetActiveRecursively(bShowShareButton);
        // Without a share button, Next is moved to x = 0.
        if (!bShowShareButton)
        {
            m_Step1Next.transform.localPosition = new Vector3(0, m_Step1Next.transform.localPosition.y, 0);
        }

        if (bShowShareButton)
        {
            // Grey after a share, blue before; OnCloseSharePage calls this method again to refresh
            // it.
            if (bIsSharedScore)
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
            }
            else
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonBlue";
            }
        }

        // The VIP bonus panel needs both a VIP level above 0 and a result; otherwise it is hidden.
        if (ssVipData.m_VipLevel > 0 && s != null)
        {
            m_Step1VIP.transform.Find("Gold").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), s.bVipGoldAward);
            m_Step1VIP.transform.Find("Score").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), s.bVipScoreAward);
        }
        else
        {
            m_Step1VIP.SetActiveRecursively(false);
        }
    }
    private void InvokeCallEnd()
    {
        ssSceneLoader.LoadGarageScene(null, null);
    }

    /// <summary>
    /// The PRIX state wins whenever a match is selected. QUEST only sets the delayed quest-menu
    /// flag and leaves the current state unchanged. The garage loads 0.3 s later via InvokeCallEnd.
    /// </summary>
    private void PressEndGame(ViewGarage.UIState state)
    {
        if (bPressedEnd)
        {
            return;
        }
        bPressedEnd = true;
        ssGame.Instance.SetPause(false);
        if (ssPrixData.m_CurrentSelectedMatchID != 0)
        {
            ViewGarage.m_CurrentUIState = ViewGarage.UIState.PRIX;
        }
        else if (state == ViewGarage.UIState.QUEST)
        {
            MenuQuest.sDelayShowMenuQuest = true;
        }
        else
        {
            ViewGarage.m_CurrentUIState = state;
        }
        Invoke("InvokeCallEnd", 0.3f);
        ssPlayerInfo.RecoverNotInGameVehicleAndRacerID();
    }

    private void OnNext1()
    {
        List<Protocol.PlayerVisibleBaseInfoForFriendList> friends_having_higher_scores = new List<Protocol.PlayerVisibleBaseInfoForFriendList>();
        // GetSurpassList returns the player's rank and fills the list of friends this code shows
        // above the player.
        int rank = ssFriendData.GetSurpassList((uint)mTotalScore, out friends_having_higher_scores);
        if (friends_having_higher_scores.Count > 0)
        {
            m_Step1.SetActiveRecursively(false);
            m_Step2.SetActiveRecursively(true);

            Protocol.PlayerVisibleBaseInfoForFriendList fvc = null;
            int num = 0;

            int c = friends_having_higher_scores.Count;

            if (c > 0)
            {
                // Overwrites the cached weekly best with this race's score before it is displayed.
                ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek = (uint)mTotalScore;
                m_Rank1.rank.text = rank.ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref m_Rank1.portrait);
                m_Rank1.nickName.text = ssPlayerInfo.NickName;
                m_Rank1.score.text = ssUtil.FmtNum((int)ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek);
                // Rows take list entries from the end: with rank 5 and three entries, the rows
                // show 5, then 8, 7 and 6 for entries 2, 1 and 0.
                fvc = friends_having_higher_scores[c - 1];
                m_Rank2.rank.text = (rank + c).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(fvc.dwUID, ref m_Rank2.portrait);
                m_Rank2.nickName.text = StringUtility.UTF8BytesToString(ref fvc.szName);
                m_Rank2.score.text = ssUtil.FmtNum((int)fvc.dwMaxSingleGameScoreThisWeek);
                num = 1;
            }
            if (c > 1)
            {
                fvc = friends_having_higher_scores[c - 2];
                m_Rank3.rank.text = (rank + c - 1).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(fvc.dwUID, ref m_Rank3.portrait);
                m_Rank3.nickName.text = StringUtility.UTF8BytesToString(ref fvc.szName);
                m_Rank3.score.text = ssUtil.FmtNum((int)fvc.dwMaxSingleGameScoreThisWeek);
                num = 2;
            }
            if (c > 2)
            {
                fvc = friends_having_higher_scores[c - 3];
                m_Rank4.rank.text = (rank + c - 2).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(fvc.dwUID, ref m_Rank4.portrait);
                m_Rank4.nickName.text = StringUtility.UTF8BytesToString(ref fvc.szName);
                m_Rank4.score.text = ssUtil.FmtNum((int)fvc.dwMaxSingleGameScoreThisWeek);
                num = 3;
            }
            // The last friend row filled: entry 0 when there are one or two entries, entry c-3
            // when there are more. OnShare2 sends to this friend.
            m_LastSurpass = fvc;
            // num counts the friend rows filled (1 to 3) and picks the matching switch animation.
            m_Step2.transform.Find("ClipPannel").animation.Play("Rank_Switch0" + num.ToString());
        }
        else
        {
            // With no friend listed, step 2 is skipped entirely.
            m_Step1.SetActiveRecursively(false);
            OnNext2();
        }
    }

    void Awake()
    {
        mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";
        mCaptureScreen = false;
    }

    /// <summary>
    /// Blocked once shared. It hides the share buttons, then runs ShootScreen after 0.1 s;
    /// ScreenCaptureDone shows them again.
    /// </summary>
    void OnOpenSharePage()
    {
        if (bIsSharedScore)
        {
            return;
        }
        m_Step1.SetActiveRecursively(false);
        m_StepShare.SetActiveRecursively(true);

        SetInputButtonVisible(false);
        CoroutineManager.Invoke(this, "ShootScreen", 0.1f);
    }

    void ShootScreen()
    {
        // The first call deletes old .bin files, names a new file by the current ticks and starts
        // the capture. Later calls reuse that file and only run the completion callback.
        if (!mCaptureScreen)
        {
            ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");
            mSavedFilePath = Utility.streamingAssetsPath + "/" + DateTime.Now.Ticks.ToString() + ".bin";
            ScreenCapture.Instance.StartScreenShoot(ScreenCaptureDone, mSavedFilePath);
            mCaptureScreen = true;
        }
        else
        {
            ScreenCaptureDone();
        }
    }

    void SetInputButtonVisible(bool visible)
    {
        // Refreshes the controller, then sets visibility for both values of its second argument.
        ShareScoreController scoreControll = this.GetComponentInChildren<ShareScoreController>();
        if (scoreControll != null)
        {
            scoreControll.Refresh();
            scoreControll.SetShareButtonVisible(visible, true);
            scoreControll.SetShareButtonVisible(visible, false);
        }
    }

    void ScreenCaptureDone()
    {
        SetInputButtonVisible(true);
    }

    void OnCloseSharePage()
    {
        m_Step1.SetActiveRecursively(true);
        ShowStep1();
        m_StepShare.SetActiveRecursively(false);
    }

    private string mSavedFilePath;
    private bool mCaptureScreen;

    private bool bIsShareToFriend = false;
    private bool bIsShareToTimeline = false;
    public UISprite m_ShareToFriendBG;
    public UISprite m_ShareToTimelineBG;

    /// <summary>
    /// One-shot per page. All-time records use show-off ID 5 and weekly records use 2, with the
    /// score formatted into the content and the screenshot path attached. With neither flag nothing
    /// is sent, but the share still counts as done.
    /// </summary>
    void OnShareToFriend()
    {
        if (bIsShareToFriend)
        {
            return;
        }
        bIsShareToFriend = true;
        
        m_ShareToFriendBG.spriteName = "ButtonCommonGrey";
        m_ShareToFriendBG.MakePixelPerfect();

        bIsSharedScore = true;
        if (ssUtil.HasCertainInfo(this.mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD))
        {
            UInt32 showOffID = 5;
            Share.ShareToFriend(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD, ssPlayerProfile.Instance.GetShareDataTitle(showOffID), string.Format(ssPlayerProfile.Instance.GetShareDataContent(showOffID), mTotalScore.ToString()), mSavedFilePath);
        }
        else if (ssUtil.HasCertainInfo(this.mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD))
        {
            UInt32 showOffID = 2;
            Share.ShareToFriend(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD, ssPlayerProfile.Instance.GetShareDataTitle(showOffID), string.Format(ssPlayerProfile.Instance.GetShareDataContent(showOffID), mTotalScore.ToString()), mSavedFilePath);
        }
    }

    /// <summary>
    /// Same rules as OnShareToFriend, but sends to the timeline, with its own one-shot flag and
    /// button.
    /// </summary>
    void OnShareToAll()
    {
        if (bIsShareToTimeline)
        {
            return;
        }
        bIsShareToTimeline = true;
        
        m_ShareToTimelineBG.spriteName = "ButtonCommonGrey";
        m_ShareToTimelineBG.MakePixelPerfect();
        bIsSharedScore = true;
        if (ssUtil.HasCertainInfo(this.mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_RECORD))
        {
            UInt32 showOffID = 5;
            Share.ShareToTimeline(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD, ssPlayerProfile.Instance.GetShareDataTitle(showOffID), string.Format(ssPlayerProfile.Instance.GetShareDataContent(showOffID), mTotalScore.ToString()), mSavedFilePath);
        }
        else if (ssUtil.HasCertainInfo(this.mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD))
        {
            UInt32 showOffID = 2;
            Share.ShareToTimeline(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD, ssPlayerProfile.Instance.GetShareDataTitle(showOffID), string.Format(ssPlayerProfile.Instance.GetShareDataContent(showOffID), mTotalScore.ToString()), mSavedFilePath);
        }
    }

    void OnNext2()
    {
        m_Step2.SetActiveRecursively(false);

        // showTask becomes true if any end-game task is finished, and stays true for this
        // instance; it sends the Home and Again handlers to QUEST.
        foreach (Protocol.TaskInfo info in ssTaskData.m_EndGameTaskList)
        {
            if (info.bStatus == (byte)Protocol.ENMTASKSTATUS.ETSTATUS_FINISH)
            {
                showTask = true;
            }
        }

        GotoStep4();
    }

    private Protocol.PlayerVisibleBaseInfoForFriendList m_LastSurpass = null;

    void OnNext3()
    {
        GotoStep4();
    }

    private ulong curLevelExp;
    private ulong preLevelExp;

    /// <summary>
    /// A level-up goes straight to step 5. Otherwise the bar spans from the previous level's exp to
    /// the next level's, which is why curLevel is raised by one.
    /// </summary>
    void GotoStep4()
    {
        bool bLevelUp = ssUtil.HasCertainInfo(mEndGameFlag, Protocol.ENMENDGAMEFLAG.EEGF_LEVEL_UP);
        if (bLevelUp)
        {
            GotoStep5();
            return;
        }
        ssPlayerProfile playerProfile = ssPlayerProfile.Instance;
        if (ssGameData.m_SingleEndGameResult != null)
        {
            mPreExp = ssGameData.m_SingleEndGameResult.ullPreExp;
            mCurExp = ssGameData.m_SingleEndGameResult.ullCurExp;
        }
        int preLevel = playerProfile.CalcLevel((long)(mPreExp));
        int curLevel = playerProfile.CalcLevel((long)(mCurExp));
        if (!bLevelUp)
        {
            curLevel = curLevel + 1;
        }
        m_PreLevel.text = preLevel.ToString();
        m_CurLevel.text = curLevel.ToString();

        curLevelExp = (ulong)playerProfile.GetExp(curLevel);
        preLevelExp = (ulong)playerProfile.GetExp(preLevel);
        m_Step4.SetActiveRecursively(true);
        // Example: pre exp 150, GetExp(pre) 100, GetExp(next) 300 gives a start fill of
        // (150-100)/200 = 0.25; a current exp of 250 tweens it to 0.75.
        m_Exp.fillAmount = ((float)mPreExp - preLevelExp) / (curLevelExp - preLevelExp);
        TweenFillAmount.Begin(m_Exp.gameObject, 0.3f, (float)(mCurExp - preLevelExp) / (curLevelExp - preLevelExp), this.MoveCursor);
        Protocol.CSResEndGamePara ENMENDGAMEFLAG = ssGameData.m_SingleEndGameResult;
        // Named so OnHome4 and OnAgain4 can remove it; without medals the level bar is moved to
        // the centre.
        if (ENMENDGAMEFLAG != null && ENMENDGAMEFLAG.stUpdatedAchievement.wNum > 0)// Have updated medal
        {
            CoroutineManager.StartCoroutine(ShowMedal(), "ShowMedal");
        }
        else
        {
            m_Step4.transform.Find("LevelupBar").localPosition = Vector3.zero;
        }

        // Each of the three exp bonuses (QQ, VIP, Wo) is hidden when the player lacks that status,
        // and filled only when a result exists.
        if (ssVipData.IsRedVip())
        {
            if(ENMENDGAMEFLAG != null)
                m_Step4VIPQQ.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), ENMENDGAMEFLAG.bQQVipExpAward);
        }
        else
        {
            m_Step4VIPQQ.SetActiveRecursively(false);
        }

        if (ssVipData.m_VipLevel > 0)
        {
            if (ssGameData.m_SingleEndGameResult != null)
                m_Step4VIP.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bVipExpAward);
        }
        else
        {
            m_Step4VIP.SetActiveRecursively(false);
        }

        if (ssVipData.m_VipWo)
        {
            if (ssGameData.m_SingleEndGameResult != null)
                m_Step4VIPWo.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bWXCUUExpAward);
        }
        else
        {
            m_Step4VIPWo.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Spawns one medal per updated achievement at (0, 150) with zero scale. Level 0 uses the
    /// level-1 sprites, and icons wider than 70 are drawn non-symmetric. Every medal except the
    /// last fades out, so with three medals only the third stays.
    /// </summary>
    IEnumerator ShowMedal()
    {
        yield return 0.2f;
        UnityEngine.Object prefab = Resources.Load("UI/Normal/ItemEndGameMedal");
        Protocol.CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;
        if (gameResult != null)
        {
            for (int i = 0; i < gameResult.stUpdatedAchievement.wNum; i++)
            {
                Protocol.AchievementInfo ai = gameResult.stUpdatedAchievement.astInfo[i];
                GameObject medalAni = UnityEngine.Object.Instantiate(prefab) as GameObject;
                medalAni.transform.parent = m_Step4.transform;
                medalAni.transform.localPosition = new Vector3(0f, 150f, 0f);
                medalAni.transform.localScale = Vector3.zero;

                UISymmetricSprite icon = medalAni.transform.Find("Anim/Medal/Icon").GetComponent<UISymmetricSprite>();
                UISymmetricSprite bg = medalAni.transform.Find("Anim/Medal/BG").GetComponent<UISymmetricSprite>();
                if (ai.bLevel > 0)
                {
                    icon.spriteName = "Achievement" + ai.wID.ToString() + "_" + ai.bLevel.ToString();
                }
                else
                {
                    icon.spriteName = "Achievement" + ai.wID.ToString() + "_1";
                }
                if(icon.sprite.outer.width > 70)
                {
                    icon.m_Symmetric = false;
                }
                else
                {
                    icon.m_Symmetric = true;
                }
                icon.MakeSizePerfect();
                medalAni.transform.Find("Anim/Content").GetComponent<UILabel>().text =
                    Localization.instance.Get("AchievementTextPart1") + Localization.instance.Get("AchievementTitle_" + ai.wID.ToString()) + Localization.instance.Get("AchievementLevel_" + ai.bLevel.ToString());

                if (ai.bLevel > 0)
                {
                    // The level background sprite is set only for levels above 0.
                    bg.spriteName = "AchievementBG" + ai.bLevel.ToString();
                    bg.MakeSizePerfect();
                    medalAni.transform.Find("Anim/Name").GetComponent<UISprite>().spriteName =
                        "AchievementTitle" + ai.wID.ToString() + "_" + ai.bLevel.ToString();
                }
                else
                {
                    medalAni.transform.Find("Anim/Name").GetComponent<UISprite>().spriteName = "AchievementTitle" + ai.wID.ToString() + "_1";
                }
                medalAni.transform.Find("Anim/Name").GetComponent<UISprite>().MakePixelPerfect();
                yield return 2f;
                if (i < (gameResult.stUpdatedAchievement.wNum - 1))
                {
                    MultiTweenAlpha.Begin(medalAni, 0.2f, 0, -1);
                }
                yield return 0.2f;
            }
        }
    }

    /// <summary>
    /// The cursor x is the bar x plus the bar's x scale times fill. The label is fill × 99.9 with
    /// no decimals, so fill 1 reads "100%" and fill 0 reads "0%".
    /// </summary>
    void MoveCursor(float fill)
    {
        float num = m_Exp.transform.localScale.x;
        m_Cursor.transform.localPosition = new Vector3(m_Exp.transform.localPosition.x + num * fill, m_Cursor.transform.localPosition.y, 0);
        m_Cursor.GetComponentInChildren<UILabel>().text = (fill * 99.9f).ToString("F0") + "%";
    }

    /// <summary>
    /// One-shot. It sends the exceeded-friend tip to m_LastSurpass with a popup, and greys the
    /// button even when no friend is set.
    /// </summary>
    void OnShare2(GameObject sender)
    {
        if (bIsSharedExcceeded)
        {
            return;
        }
        bIsSharedExcceeded = true;

        if (m_LastSurpass != null)
        {
            Share.RequestSendOpenPlatformTips(Protocol.ENMOPENPLATTIPSTYPE.EOPTT_SCORE_EXCCEEDED_FRIEND, m_LastSurpass.dwUID, m_LastSurpass.szName, m_LastSurpass.bLanguage, false);
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("ShareToFriendDone"));
        }
        sender.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
    }

    /// <summary>
    /// Stops the medal coroutine before leaving; finished tasks send the player to QUEST instead of
    /// HOME.
    /// </summary>
    void OnHome4()
    {
        CoroutineManager.RemoveCoroutine("ShowMedal");
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.HOME);
        }
    }

    /// <summary>
    /// Again goes to the fighter hangar, or to QUEST when tasks are finished.
    /// </summary>
    void OnAgain4()
    {
        CoroutineManager.RemoveCoroutine("ShowMedal");
        m_AfterShowTaskPanel = ViewGarage.UIState.GARAGE;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.FIGHTER_HANGAR);
        }
    }

    /// <summary>
    /// Shows the new level from the current exp and applies level-up awards. Every gold award is
    /// added to the player's gold but the label keeps the last one; tire awards are added to Tire.
    /// </summary>
    void GotoStep5()
    {
        m_Step4.SetActiveRecursively(false);
        m_Step5.SetActiveRecursively(true);
        ssPlayerProfile pp = ssPlayerProfile.Instance;
        Protocol.CSResEndGamePara result = ssGameData.m_SingleEndGameResult;
        if (result != null)
        {
            Step5Level.text = pp.CalcLevel((long)result.ullCurExp).ToString();
            for (int i = 0; i < result.bLevelUpAwardNum; ++i)
            {
                if (result.astLevelUpAward[i].bContentType == (byte)Protocol.ENMODIFYTYPE.EMDT_GOLD)
                {
                    Step5Gold.text = result.astLevelUpAward[i].stContent.dwGoldNum.ToString();
                    ssPlayerInfo.Gold += (int)result.astLevelUpAward[i].stContent.dwGoldNum;
                }
                else if (result.astLevelUpAward[i].bContentType == (byte)Protocol.ENMODIFYTYPE.EMDT_TIRE)
                {
                    ssPlayerInfo.Tire += (int)result.astLevelUpAward[i].stContent.dwTireNum;
                }
            }
        }
    }

    /// <summary>
    /// ShowMedal only starts on the step 4 path, so there is no coroutine to remove here.
    /// </summary>
    void OnHome5()
    {
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.HOME);
        }
    }

    /// <summary>
    /// Unlike OnAgain4, the target here is GARAGE rather than FIGHTER_HANGAR.
    /// </summary>
    void OnAgain5()
    {
        m_AfterShowTaskPanel = ViewGarage.UIState.GARAGE;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.GARAGE);
        }
    }

    bool showTask = false;

    /// <summary>
    /// Activates only the entry at index and hides the rest; an index outside the array hides all
    /// of them.
    /// </summary>
    void setMissionText(int index)
    {
        if (missionText.Length > 0)
        {
            for (int i = 0; i < missionText.Length; ++i)
            {
                if (i == index)
                {
                    missionText[i].SetActiveRecursively(true);
                }
                else
                {
                    missionText[i].SetActiveRecursively(false);
                }
            }
        }
    }
}
