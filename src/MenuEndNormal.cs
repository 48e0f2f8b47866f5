/*
 * Drives the end-of-race result screen as a chain of pages that are shown one at a time.
 * RebuildWidget hides every page and picks the entry point: a fresh copy of the Prix station
 * prefab, the station level win/fail page, or the Step1 score summary. Button callbacks then
 * advance the chain: Step1, then for DF races the treasure box (Step6) and boss map (Step7), then
 * the weekly ranking (Step2), then experience (Step4) or level-up awards (Step5). Every page reads
 * the shared ssGameData.m_SingleEndGameResult, and mEndGameFlag is copied from it in ShowStep1 or
 * ShowStep1Level before the share handlers and ShowStep4 test its bits. Leaving the screen goes
 * through PressEndGame, which sets the garage UI state once and loads the garage scene 0.3 seconds
 * later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using SSR = global::SSRes;

/// <summary>
/// Holds the inspector-wired widgets for every page, plus the per-run flags and the counters that
/// drive the Step7 map animation.
/// </summary>
public class MenuEndNormal : MenuComponent<MenuEndNormal>
{
    #region 数据成员

    /// <summary>
    /// X of the map's reference point; ShowStep7 places met boss i at m_PointSpace * i + 130 +
    /// m_PointSpace, so boss 0 sits at 300 and boss 1 at 470.
    /// </summary>
    private const int m_FirstPointPosX = 130;
    /// <summary>
    /// Horizontal gap between map points; the cursor advances and the map scrolls by this amount
    /// per step.
    /// </summary>
    private const int m_PointSpace = 170;
    public float CloseTime = 3f;

    //单人游戏基本数据相关
    public GameObject[] m_Racer;            //玩家角色
    public UILabel m_Score1;                //获得金币
    public UILabel m_Score2;                //涉及增压点个数
    public UILabel m_Score3;                //增压点总个数
    public UILabel m_Score4;                //其他加分

    public UILabel m_Count1;                //到达增压点数
    public UILabel m_Count2;                //遇到障碍物数
    public UILabel m_TotalScore;            //最终分数

    public UILabel m_TotalScoreDF;
    public UILabel m_DistenceDF;

    /// <summary>
    /// Final score copied from dwFinalScore in ShowStep1; it fills the share texts and is the score
    /// that ShowStep2 ranks against friends.
    /// </summary>
    private int mTotalScore;

    //经验
    public UILabel m_PreLevel;
    public UILabel m_CurLevel;

    /// <summary>
    /// NonSerialized together with HideInInspector keeps this public field out of Unity
    /// serialization and the inspector; ShowStep4 fills it from ullPreExp.
    /// </summary>
    [NonSerialized]
    [HideInInspector]
    public UInt64 mPreExp;//用于播放动画--从升级前还是从升级后开始

    /// <summary>
    /// Filled in ShowStep4 from ullCurExp and used as the end value of the experience bar tween.
    /// </summary>
    [NonSerialized]
    [HideInInspector]
    public UInt64 mCurExp;//用于显示现在的EXP

    //最佳记录标注
    public GameObject m_BestRecordObj1;       //"最高记录"
    public GameObject m_BestRecordObj2;       //"本周最高"
    public GameObject m_BestRecordObj3;       //"分数"
    public GameObject m_BestRecordObj1DF;     //"最高记录"
    public GameObject m_BestRecordObj2DF;     //"本周最高"
    public GameObject m_BestRecordObj3DF;     //"分数"

    //经验一览
    public GameObject m_Step4Button1;           //返回主界面按钮
    public GameObject m_Step4Button2;           //重新一局
    public GameObject m_Cursor;

    //分享功能
    public GameObject m_Step1Share;             //分享按钮
    public GameObject m_Step1Next;              //继续按钮

    public GameObject m_Step2Share;             //分享按钮
    public GameObject m_Step2Next;              //继续按钮

    //周排行榜
    public ItemRank m_Rank1;                //超过者        
    public ItemRank m_Rank2;                //被超过者1
    public ItemRank m_Rank3;                //被超过者2
    public ItemRank m_Rank4;                //被超过者3

    public GameObject m_Step1;              //单人战绩统计
    public GameObject m_Step1DF;            //DF 模式
    public GameObject m_Step1Normal;        //普通模式
    public GameObject m_Step1PrixStation;   // 大奖赛
    public GameObject m_Step2;              //周排行榜
    public GameObject m_Step3;              //战绩统计
    public GameObject m_Step4;              //经验一览
    public GameObject m_Step5;              //升级奖励
    public GameObject m_Step6;              //宝箱开启
    public GameObject m_Step7;              //奖励分布
    private GameObject m_StepShare;         //屏幕截图分享

    public GameObject m_Step6Award;         //宝箱奖励
    public GameObject m_Step7Map;           //星舰塔分数

    public GameObject m_Step1VIP;
    public GameObject m_Step4VIP;
    public GameObject m_Step4VIPQQ;
    public GameObject m_Step4VIPWo;

    public GameObject m_ButtonGuestBack;
    public GameObject m_ButtonDownloadWechat;
    public GameObject m_PanelOtherScore;

    //升级信息
    public UILabel Step5Level;
    public UILabel Step5Gold;

    //经验
    public UIFilledSprite m_Exp;
    public UISprite m_Unit1;
    public UISprite m_Unit2;

    public GameObject m_VehicleAdd;
    public UILabel m_VehicleAddDisc;

    public GameObject m_CoinBonus;
    /// <summary>
    /// Bit flags copied from the result's dwFlag; each test goes through ssUtil.HasCertainInfo with
    /// an ENMENDGAMEFLAG value.
    /// </summary>
    uint mEndGameFlag;//标志
    /// <summary>
    /// Latch for PressEndGame, so a second exit button press before the delayed scene load does
    /// nothing.
    /// </summary>
    bool bPressedEnd = false;

    /// <summary>
    /// Copied from Share.bShareSuccess when the share page closes or the share buttons come back;
    /// while true, OnOpenSharePage returns at once and Step1 greys the share button.
    /// </summary>
    bool bIsSharedScore = false;
    /// <summary>
    /// Latch for OnShare2, so the surpass notice is sent once per instance.
    /// </summary>
    bool bIsSharedExcceeded = false;

    //战绩统计厉程单
    public GameObject[] missionText;

    #region 新分享
    /// <summary>
    /// Set in ShowStep1 when a star race is running and the player has joined a team; it switches
    /// OnOpenSharePage from the record share page to the screenshot share.
    /// </summary>
    bool bIsStarIconVisible = false;            //明星赛图标是否可见
    public GameObject m_ButtonStarRace;
    public GameObject m_DiamondIcon;            //宝石的显示
    public GameObject m_StarSharePanel;
    public GameObject m_DiamodsTips;            //点击分享所获奖励文字提示
    public UITexture m_uiPortrait;              //车队Logo
    #endregion

    #region 紧急升级入侵改装
    public GameObject m_ButtonUpgradeCar;
    public GameObject m_UpgradeCarTips;
    /// <summary>
    /// Guards the "upgrade_guide_show" report, so the report fires only while this flag is still
    /// false.
    /// </summary>
    public bool m_bUpgradeGuideShow;
    #endregion

    #region 关卡模式
    public GameObject m_Step1_Level;            // 第一页面
    public GameObject m_LevelSuccess;           // 关卡胜利
    public GameObject m_LevelFail;              // 关卡失败
    public UILabel m_LabelUpdateEquip;

    //新内容
    public GameObject m_levelStar0;
    public GameObject m_levelStar1;
    public GameObject m_levelStar2;
    public GameObject m_levelStar3;        // 关卡成绩
    public GameObject m_LevelAward;            // 关卡奖励
    public UILabel m_LevelID;               // 关卡ID Name
    #endregion

    ssPlayerInfo _playerInfo;
    /// <summary>
    /// Fetches ssPlayerInfo.Instance on first access and caches it; a later change of Instance is
    /// not picked up.
    /// </summary>
    ssPlayerInfo playerInfo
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
    #endregion

    #region 截屏保存分享
    /// <summary>
    /// Once set, ShootScreen skips a new capture and shares the file already at mSavedFilePath.
    /// </summary>
    private bool mCaptureScreen = false;//是否开始截图了
    /// <summary>
    /// Starts as tmp.bin under the streaming assets path; ShootScreen replaces it with a
    /// tick-stamped .bin name.
    /// </summary>
    private string mSavedFilePath;
    #endregion

    #region 地图移动
    /// <summary>
    /// Index into GameDataStaticMgr.MeetBossList of the point that is marked as passed when the
    /// next tween finishes.
    /// </summary>
    int m_MoveMapCurrentIndex;      //移动地图节点
    /// <summary>
    /// Bosses the cursor passes: the met-boss count, minus one when the player died at the last
    /// boss.
    /// </summary>
    int m_MoveMapStep;              //走过节点数
    /// <summary>
    /// Cursor-only moves still to play; ShowStep7 sets it to min(m_MoveMapStep, 3).
    /// </summary>
    int m_MoveMapCursorCount;       //地图上面显示的节点数量
    /// <summary>
    /// Map scroll moves still to play after the cursor moves; ShowStep7 sets it to m_MoveMapStep -
    /// 3 when that is positive.
    /// </summary>
    int m_MoveMapCount;             //移动节点数
    int m_MoveMapOffest;            //移动centric的值--即（BOSS节点数-3）* 170

    /// <summary>
    /// Target X of the next cursor tween; ShowStep7 resets it to 300, the X of the first point.
    /// </summary>
    int m_MoveMapCursorOffest = m_FirstPointPosX; //当前要移动的centric值

    GameObject m_PervPoint;         //上一个追踪点--用于修改节点资源，播放特效

    /// <summary>
    /// Queue of the met-boss map points; the head is marked passed and removed each time a cursor
    /// or map tween finishes. Upcoming boss points are not added.
    /// </summary>
    List<GameObject> m_MapPoints = new List<GameObject>();
    #endregion

    #region 排行榜分享

    /// <summary>
    /// The friend in the last ranking row that ShowStep2 filled; OnShare2 sends the surpass notice
    /// to this player.
    /// </summary>
    Protocol.PlayerVisibleBaseInfoForFriendList m_LastSurpass;

    #endregion

    /// <summary>
    /// Sets the default capture path and creates the record share page once, as a child of this
    /// panel.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //分享相关
        mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";
        mCaptureScreen = false;

        if (m_StepShare == null)
        {
            // The share page is loaded from Resources and parented with zero position and unit
            // scale, so it lays out in this panel's local space.
            m_StepShare = Instantiate(Resources.Load("UI/Normal/MenuEndGameShare")) as GameObject;
            m_StepShare.transform.parent = transform;
            m_StepShare.transform.localPosition = Vector3.zero;
            m_StepShare.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Called by name through Invoke in PressEndGame, so renaming it would break that string.
    /// </summary>
    void InvokeCallEnd()
    {
        ssSceneLoader.LoadGarageScene();
    }

    /// <summary>
    /// Static, so it outlives this screen. The level and replay buttons set it; in Prix mode any
    /// value other than STATE_NULL sends PressEndGame to PRIX_RANK.
    /// </summary>
    public static ViewGarage.UIState m_AfterShowTaskPanel = ViewGarage.UIState.STATE_NULL;

    /// <summary>
    /// Whether the quest panel should open on leaving. OnNext2, OnNextLevel and OnLevelAgain read
    /// it from ssTaskData.needShowTask; the Home and Again buttons route through QUEST when it is
    /// true.
    /// </summary>
    bool showTask;

    /// <summary>
    /// Chooses the garage UI state for the exit and schedules the garage scene load. For QUEST the
    /// current state is left as the caller set it; in Normal mode only the delayed quest flag is
    /// raised. For example, OnAgain4 with showTask true sets GARAGE, then passes QUEST here, so the
    /// garage opens with the quest panel delayed.
    /// </summary>
    void PressEndGame(ViewGarage.UIState state)
    {
        if (bPressedEnd) return;
        bPressedEnd = true;

        // The Prix check comes first, so it overrides every requested state, QUEST included.
        if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix
            && m_AfterShowTaskPanel != ViewGarage.UIState.STATE_NULL)
        {
            ViewGarage.m_CurrentUIState = ViewGarage.UIState.PRIX_RANK;
        }
        else if (state == ViewGarage.UIState.QUEST)
        {
            if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.Normal)
            {
                MenuQuest.sDelayShowMenuQuest = true;
            }
        }
        else
        {
            ViewGarage.m_CurrentUIState = state;
        }

        // Delays the scene load by 0.3 seconds; the callers that set static states after calling
        // this (OnUpdateEquipment) still run before the load.
        Invoke("InvokeCallEnd", 0.3f);
    }

    /// <summary>
    /// Returns from the record share page to Step1 and rebuilds Step1, so the share button picks up
    /// the new bIsSharedScore colour.
    /// </summary>
    public void OnCloseSharePage()
    {
        bIsSharedScore = Share.bShareSuccess;
        m_Step1.SetActiveRecursively(true);
        m_StepShare.SetActiveRecursively(false);
        m_StarSharePanel.SetActiveRecursively(false);
        // The panel position is restored before ShowStep1, which moves it again to y -120 during a
        // joined star race.
        m_PanelOtherScore.transform.localPosition = new Vector3(-307, -105, 0);
        ShowStep1();
    }

    /// <summary>
    /// Shares to a friend with the text for the new all-time record, or else for the new weekly
    /// record; with neither flag set nothing is sent. The content format receives mTotalScore as
    /// {0}.
    /// </summary>
    public void OnShareToFriend()
    {
        if (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_NEW_RECORD))
        {
            uint type = (uint)ENMSHAREPICTUREDES.ESD_SINGLE_NEW_RECORD;
            Share.ShareToFriend(
                ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD,
                ssPlayerProfile.Instance.GetShareDataTitle(type),
                string.Format(ssPlayerProfile.Instance.GetShareDataContent(type), mTotalScore.ToString()),
                ShareScoreController.mSavedFilePath);
        }
        else if (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD))
        {
            uint type = (uint)ENMSHAREPICTUREDES.ESD_SINGLE_NEW_WEEK_RECORD;
            Share.ShareToFriend(
                ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD,
                ssPlayerProfile.Instance.GetShareDataTitle(type),
                string.Format(ssPlayerProfile.Instance.GetShareDataContent(type), mTotalScore.ToString()),
                ShareScoreController.mSavedFilePath);
        }
    }
    /// <summary>
    /// Same choice of record type as OnShareToFriend, sent to the timeline instead of one friend.
    /// </summary>
    public void OnShareToAll()
    {
        if (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_NEW_RECORD))
        {
            uint type = (uint)ENMSHAREPICTUREDES.ESD_SINGLE_NEW_RECORD;
            Share.ShareToTimeline(
                ENMOPENPLATTIPSTYPE.EOPTT_NEW_RECORD,
				ssPlayerProfile.Instance.GetShareDataTitle(type),
				string.Format(ssPlayerProfile.Instance.GetShareDataContent(type), mTotalScore.ToString()),
                ShareScoreController.mSavedFilePath);
        }
        else if (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD))
        {
			uint type = (uint)ENMSHAREPICTUREDES.ESD_SINGLE_NEW_WEEK_RECORD;
            Share.ShareToTimeline(
                ENMOPENPLATTIPSTYPE.EOPTT_NEW_WEEK_RECORD,
				ssPlayerProfile.Instance.GetShareDataTitle(type),
				string.Format(ssPlayerProfile.Instance.GetShareDataContent(type), mTotalScore.ToString()),
                ShareScoreController.mSavedFilePath);
        }
    }

    /// <summary>
    /// Resets the screen to a clean state, then opens one entry page. Every page is hidden first so
    /// that only the chosen one shows.
    /// </summary>
    public override void RebuildWidget()
    {
        m_Step1.SetActiveRecursively(false);
        m_StepShare.SetActiveRecursively(false);
        m_Step2.SetActiveRecursively(false);
        m_Step3.SetActiveRecursively(false);
        m_Step4.SetActiveRecursively(false);
        m_Step5.SetActiveRecursively(false);
        m_Step6.SetActiveRecursively(false);
        m_Step7.SetActiveRecursively(false);
        m_Step1_Level.SetActiveRecursively(false);
        m_PanelOtherScore.transform.localPosition = new Vector3(-307, -105, 0);
        m_StarSharePanel.SetActiveRecursively(false);
        // Clears the share result, so a new race starts with an unshared, blue share button.
        Share.bShareSuccess = false;
        HideTips();
        // The Prix station test runs before the plain station test, so a Prix station race never
        // reaches ShowStep1Level.
        if (ssPlayerInfo.m_RaceMode == GameMode.GM_STATION
            && ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix)
        {
            // 添加 Prix 信息展示
            GameObject obj = Instantiate(m_Step1PrixStation) as GameObject;
            obj.transform.parent = this.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SendMessage("Refresh");
        }
        else if (ssPlayerInfo.m_RaceMode == GameMode.GM_STATION)
        {
            ShowStep1Level();
        }
        else
        {
            ShowStep1();
        }
    }

    /// <summary>
    /// Fills the score summary page and lays out its buttons from the guest, star race, share and
    /// upgrade guide states. Later steps move the same buttons, so the order of the blocks decides
    /// the final positions.
    /// </summary>
    void ShowStep1()
    {
        m_Step1.SetActiveRecursively(true);
        // The star race button appears only while a race runs and the non-guest player has skipped
        // joining and has no team; Next and Share then move out to X ±260 to make room.
        if (ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasSkippedJoin
            && !ssStarRaceData.hasJoinedTeam && !ssGame.bGuest)
        {
            m_ButtonStarRace.SetActiveRecursively(true);
            m_Step1Next.transform.localPosition = new Vector3(260, m_Step1Next.transform.localPosition.y, 0);
            m_Step1Share.transform.localPosition = new Vector3(-260, m_Step1Share.transform.localPosition.y, 0);
        }
        else
        {
            m_ButtonStarRace.SetActiveRecursively(false);
        }

        // Guests lose Next and the other-score panel and get a centred back button; other players
        // never see the back button.
        if (ssGame.bGuest)
        {
            m_Step1Next.SetActiveRecursively(false);
            m_PanelOtherScore.SetActiveRecursively(false);
            m_ButtonGuestBack.transform.localPosition = new Vector3(0, m_ButtonGuestBack.transform.localPosition.y,
                m_ButtonGuestBack.transform.localPosition.z);
        }
        else
        {
            m_ButtonGuestBack.SetActiveRecursively(false);
        }

        // Hidden on every pass through this page.
        m_ButtonDownloadWechat.SetActiveRecursively(false);

        // Activating m_Step1 turned on both mode panels, so the one not matching the race mode is
        // switched off here.
        if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
        {
            m_Step1Normal.SetActiveRecursively(false);
        }
        else
        {
            m_Step1DF.SetActiveRecursively(false);
        }

        // Used only to pick the racer icon below.
        PlayerBaseInfo _info = ssPlayerInfo.m_SelfPlayerBaseInfo;
        CSResEndGamePara info = ssGameData.m_SingleEndGameResult;
        mEndGameFlag = info.dwFlag;
        bool recordNew = (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_NEW_RECORD));
        bool weekNew = (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD));

        //获得时装试用时间奖励
        m_VehicleAdd.SetActiveRecursively(false);
        // Looks up a time-limited activity for the current vehicle; the note text comes from the
        // key "VehicleSkillEnd" plus the first skill ID, formatted with the first skill parameter.
        ssVehicleActivityData.VehicleActivityInfo vehicleActivity = ssVehicleActivityData.GetVehicleActivityInfo(ssPlayerInfo.CurVehicleID);
        if (vehicleActivity != null)
        {
            uint time = (uint)((long)vehicleActivity.m_EndTime - ssUtil.GetCurrentServerTime());
            if (time > 0)
            {
                m_VehicleAdd.SetActiveRecursively(true);
                m_VehicleAddDisc.text = string.Format(Localization.instance.Get("VehicleSkillEnd" + vehicleActivity.m_SkillID[0].ToString()), vehicleActivity.m_SkillPara[0]);
            }
        }

        //金币提升文字部分
        m_CoinBonus.SetActiveRecursively(false);
        if (!ssGame.bGuest)
        {
            // Ratios above 1000 show a bonus of (ratio - 1000) / 10 percent; for example 1250
            // gives "+25%". At 1000 or below the bonus stays hidden.
            if (ssPlayerInfo.Instance.StartGameDataParam.wGoldRatio > 1000)
            {
                string strBonus = "+" + ((ssPlayerInfo.Instance.StartGameDataParam.wGoldRatio - 1000) / 10.0).ToString() + "%";
                m_CoinBonus.transform.Find("Label").GetComponent<UILabel>().text = strBonus;
                m_CoinBonus.SetActiveRecursively(true);
            }
        }

        m_Score1.text = string.Format("{0}", info.dwFinalGold);

        //总分
        m_TotalScore.text = ssUtil.FmtNum((int)info.dwFinalScore);
        m_TotalScoreDF.text = ssUtil.FmtNum((int)info.dwFinalScore);

        //是否为 DF 模式
        if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
        {
            //本局记录轨迹
            m_DistenceDF.text = ssGameWorld.Instance.fCurDistance.ToString("f0") + "m";

            mTotalScore = (int)info.dwFinalScore;

            // The three badges are exclusive. A new all-time record wins over a new weekly record,
            // so with both flags set only m_BestRecordObj1DF shows.
            if (recordNew == false && weekNew == false)
            {
                m_BestRecordObj1DF.SetActiveRecursively(false);
                m_BestRecordObj2DF.SetActiveRecursively(false);
                m_BestRecordObj3DF.SetActiveRecursively(true);
            }
            else if (recordNew == true)
            {
                m_BestRecordObj1DF.SetActiveRecursively(true);
                m_BestRecordObj2DF.SetActiveRecursively(false);
                m_BestRecordObj3DF.SetActiveRecursively(false);
            }
            else if (weekNew == true)
            {
                m_BestRecordObj1DF.SetActiveRecursively(false);
                m_BestRecordObj2DF.SetActiveRecursively(true);
                m_BestRecordObj3DF.SetActiveRecursively(false);
            }
        }
        else
        {
            //角色图标
            for (int i = 0; i < m_Racer.Length; ++i)
            {
                // Shows the icon whose index i satisfies dwCurRacerID == 20001 + i; ID 20003 shows
                // index 2. With no match every icon is hidden.
                if (_info.stVisibleInfo.dwCurRacerID == 20001 + i)
                {
                    m_Racer[i].SetActiveRecursively(true);
                }
                else
                {
                    m_Racer[i].SetActiveRecursively(false);
                }
            }

            // The bonus label starts hidden. The first positive bonus wins in the order gold,
            // score ratio, experience ratio, and setMissionText shows the matching caption; index
            // 3 shows a caption but leaves the label hidden.
            m_Score4.gameObject.SetActiveRecursively(false);

            // 任务加分
            if (info.dwSingleGameTaskBonusGold > 0)
            {
                setMissionText(0);
                m_Score4.text = ssUtil.FmtNum(info.dwSingleGameTaskBonusGold);
                m_Score4.gameObject.SetActiveRecursively(true);
            }
            else if (info.bSingleGameTaskBonusScoreRatio > 0)
            {
                setMissionText(1);
                m_Score4.text = string.Format("{0}%", info.bSingleGameTaskBonusScoreRatio);
                m_Score4.gameObject.SetActiveRecursively(true);
            }
            else if (info.bSingleGameTaskBonusExpRatio > 0)
            {
                setMissionText(2);
                m_Score4.text = string.Format("{0}%", info.bSingleGameTaskBonusExpRatio);
                m_Score4.gameObject.SetActiveRecursively(true);
            }
            else
            {
                setMissionText(3);
            }

            //标准模式计分
            m_Score3.text = ssUtil.FmtNum(GameDataStaticMgr.TotalChaScore);
            m_Score2.text = ssUtil.FmtNum(GameDataStaticMgr.PassedCheckPointScore);

            m_Count1.text = GameDataStaticMgr.PassedCheckPointNum.ToString();
            m_Count2.text = GameDataStaticMgr.TotalChaCount.ToString();

            mTotalScore = (int)info.dwFinalScore;

            //标准模式
            if (recordNew == false && weekNew == false)
            {
                m_BestRecordObj1.SetActiveRecursively(false);
                m_BestRecordObj2.SetActiveRecursively(false);
                m_BestRecordObj3.SetActiveRecursively(true);
            }
            else if (recordNew == true)
            {
                m_BestRecordObj1.SetActiveRecursively(true);
                m_BestRecordObj2.SetActiveRecursively(false);
                m_BestRecordObj3.SetActiveRecursively(false);
            }
            else if (weekNew == true)
            {
                m_BestRecordObj1.SetActiveRecursively(false);
                m_BestRecordObj2.SetActiveRecursively(true);
                m_BestRecordObj3.SetActiveRecursively(false);
            }
        }

        // Sharing starts out allowed only when the server marks the new record or new weekly
        // record as one the player may show off.
        bool canShare = ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_CAN_SHOWOFF_NEW_RECORD) ||
                        ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_CAN_SHOWOFF_NEW_WEEK_RECORD);
        #region enhance share

        // A joined star race forces sharing on, shows the team panel with its rank sprite
        // "Ranking_" plus the team rank, loads the team portrait and submits the score. The submit
        // runs on each pass through this method, including the one after the share page closes.
        if (ssStarRaceData.IsStarRaceInProgress
            && ssStarRaceData.hasJoinedTeam)
        {
            canShare = true;
            bIsStarIconVisible = true;
            m_PanelOtherScore.transform.localPosition = new Vector3(-307, -120, 0);
            m_StarSharePanel.SetActiveRecursively(true);
            m_StarSharePanel.transform.Find("Rank").GetComponent<UISprite>().spriteName =
                "Ranking_" + ssStarRaceData.GetStarTeamRank(ssStarRaceData.MyTeamID).ToString();
            ssNetTextureMgr.Instance.GetStarPortrait(ssStarRaceData.MyTeamID, ssStarRaceData.PicType.CircleLarge, ref m_uiPortrait);
            // The diamond icon marks a share that can still earn today's award.
            if (!ssStarRaceData.hasSharedToday)
            {
                m_DiamondIcon.SetActiveRecursively(true);
            }
            else
            {
                m_DiamondIcon.SetActiveRecursively(false);
            }

            ssStarRaceData.RequestSubmitScore(info.dwFinalScore);
        }
        else
        {
            m_StarSharePanel.SetActiveRecursively(false);
            bIsStarIconVisible = false;
            m_DiamondIcon.SetActiveRecursively(false);
        }

        #endregion

        m_Step1Share.SetActiveRecursively(canShare);

        //---------------------------------------
        //紧急升级
        bool showUpgradeInfo = true;
        string upgradeTip = UpgradeGuideConfig.Instance.GetTip((int)info.dwFinalScore);
        bool emptyTip = upgradeTip.Equals(string.Empty);
        uint currVid = ssPlayerInfo.CurVehicleID;
        // A car counts as trial when it is missing from the owned list, or when it is a period
        // item with time left.
        bool currCarIsTrial = !ssVehicleData.m_VehicleList.ContainsKey(currVid) || (ssVehicleData.m_VehicleList[currVid].m_ItemType == ItemDBType.EIDBT_PERIOD && ssVehicleData.m_VehicleList[currVid].m_ValidTime > 0);
        bool isDefautMode = ssGameData.m_StartGameMode == ssGameData.StartGameMode.Normal;

        if (canShare || ssStarRaceData.IsStarRaceInProgress || emptyTip || currCarIsTrial || !isDefautMode)
        {
            showUpgradeInfo = false;
        }
        else // can show
        {
            showUpgradeInfo = true;
            // With the guide visible, Next moves left to X -130 beside the upgrade button.
            m_Step1Next.transform.localPosition = new Vector3(-130, m_Step1Next.transform.localPosition.y, 0);
            m_UpgradeCarTips.transform.Find("Label").GetComponent<UILabel>().text = upgradeTip;
            if (!m_bUpgradeGuideShow)
            {
                m_bUpgradeGuideShow = true;
                SystemUtil.MTAButtonReport("upgrade_guide_show");
            }
        }
        // The guest check runs after the branch, so a guest can still have Next moved at 550,
        // though Next is hidden for guests.
        showUpgradeInfo = showUpgradeInfo && !ssGame.bGuest;

        m_ButtonUpgradeCar.SetActiveRecursively(showUpgradeInfo);
        m_UpgradeCarTips.SetActiveRecursively(showUpgradeInfo);

        // Next is centred when neither Share nor the upgrade button is shown and the star race
        // button cannot be present.
        if (!canShare && !showUpgradeInfo
            && (!ssStarRaceData.IsStarRaceInProgress || (ssStarRaceData.IsStarRaceInProgress && !ssStarRaceData.hasSkippedJoin)))
        {
            m_Step1Next.transform.localPosition = new Vector3(0, m_Step1Next.transform.localPosition.y, 0);
        }

        if (canShare)
        {
            // Grey marks a finished share, and also a quick-login player in a joined star race.
            if (bIsSharedScore || (ssGame.IsQuickLogin && ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasJoinedTeam))
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
            }
            else
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonBlue";
            }
        }

        // 会员信息
        if (ssVipData.m_VipLevel > 0)
        {
            // Both VIP lines are formatted with the same "RedVip_Exp" text.
            m_Step1VIP.transform.Find("Gold").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bVipGoldAward);
            m_Step1VIP.transform.Find("Score").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bVipScoreAward);
        }
        else
        {
            m_Step1VIP.SetActiveRecursively(false);
        }
    }

    // 关卡模式的战绩结算
    void ShowStep1Level()
    {
        m_Step1_Level.SetActiveRecursively(true);
        // 判断是胜利 还是 失败
        CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;
        mEndGameFlag = gameResult.dwFlag;
        // Only the win flag is tested; any other result takes the fail branch.
        if (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_WIN_STATION))     // Level Win
        {
            m_LevelFail.SetActiveRecursively(false);
            // 载入对应星 对应 ID
            SingleStationGameCfg stationParam = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
            if (stationParam != null)
            {
                // The station ID is shown one-based, so ID 0 reads "1".
                m_LevelID.text = (stationParam.dwStationID + 1).ToString();
            }
            // 三星结算
            m_levelStar0.SetActiveRecursively(false);
            m_levelStar1.SetActiveRecursively(false);
            m_levelStar2.SetActiveRecursively(false);
            m_levelStar3.SetActiveRecursively(false);
            if (ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.bStartRateID > 0)
            {
                if (ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.bStartRateID == 1)
                {
                    m_levelStar1.SetActiveRecursively(true);
                }
                else if (ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.bStartRateID == 2)
                {
                    m_levelStar2.SetActiveRecursively(true);
                }
                else
                {
                    m_levelStar3.SetActiveRecursively(true);
                }
            }
            m_levelStar0.SetActiveRecursively(true);
            // 奖励结算
            RefreshLevelAward();
        }
        else
        {
            m_LevelSuccess.SetActiveRecursively(false);
            // 打印任务目标(Fail)
            RefreshGoals(m_LevelFail);
            // The fail path reads the local station config; its bFailButton picks the button text:
            // 2 for weapons, 1 for the car, anything else hides the button.
            SingleStationCfg stationCfg = StationModeManager.GetCurSingleStationLocalCfg();

            if (stationCfg.bFailButton == 2)
            {
                m_LabelUpdateEquip.text = Localization.instance.Get("GameEnd_UpdateWeapon");
            }
            else if (stationCfg.bFailButton == 1)
            {
                m_LabelUpdateEquip.text = Localization.instance.Get("GameEnd_UpdateCar");
            }
            else
            {
                m_LevelFail.transform.Find("ButtonUpdate").gameObject.SetActiveRecursively(false);
            }
            // The fail tip is stored as UTF-8 bytes and converted for the label.
            m_LevelFail.transform.Find("FailTip").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref stationCfg.szFailTips);
        }
    }

    // 显示任务目标和进度
    void RefreshGoals(GameObject obj)
    {
        // 关闭所有
        for (int i = 1; i <= 3; i++)
        {
            string name = "Goal" + i;
            obj.transform.Find(name).gameObject.SetActiveRecursively(false);
        }
        // 打印任务
        SingleStationGameCfg stationParam = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
        if (stationParam != null)
        {
            SingleRateCfg rateCfg = stationParam.stRateCfg;
            if (rateCfg != null)
            {
                // For example, two conditions select Goal2; a boss station with three conditions
                // still selects Goal1.
                int total = rateCfg.stWinConds.bCondNum;
                bool isBoss = stationParam.bIsDFMode > 0 || stationParam.dwBossID != 0;
                if (isBoss)
                {
                    total = 1;
                }

                if (total <= 0)
                {
                    total = 1;
                }

                string targetName = "Goal" + total;
                Transform goalTran = obj.transform.Find(targetName);
                if (goalTran)
                {
                    // 显示
                    goalTran.gameObject.SetActiveRecursively(true);
                    // 初始化
                    for (int i = 1; i <= total; i++)
                    {
                        string name1 = "LabelGoal" + i;
                        string name2 = "LabelFinish" + i;
                        UnityEngine.Transform goalBar = goalTran.Find(name1);
                        UnityEngine.Transform finish = goalTran.Find(name2);
                        if (goalBar)
                        {
                            // Labels in the chosen container are cleared first, so boss stations,
                            // which skip the fill loop below, show empty goals.
                            goalBar.GetComponent<UILabel>().text = string.Empty;
                        }
                        if (finish)
                        {
                            finish.GetComponent<UILabel>().text = string.Empty;
                        }
                    }
                }
                else
                {
                    ssLogger.LogWarning("MenuEndNormal can not find " + targetName);
                }

                // From here total is the one-based label index for each condition in turn.
                total = 1;
                if (!isBoss)
                {
                    for (int i = 0; i < rateCfg.stWinConds.bCondNum; i++)
                    {
                        JudgeCond condition = rateCfg.stWinConds.astConds[i];
                        ENMCONDPARAMTYPE conditionType = (ENMCONDPARAMTYPE)condition.bParamType;
                        ENMPARAMRELATYPE logic = (ENMPARAMRELATYPE)condition.bParamOp;
                        string name1 = "LabelGoal" + total;
                        string name2 = "LabelFinish" + total;

                        total++;

                        int goalValue = 0;
                        int value = 0;
                        // The current value of this condition is read from the station mode
                        // manager of the running game world.
                        int f = (int)ssGameWorld.Instance.StationModeMgr.GetStationData(conditionType);
                        // Operator 0 is treated as an upper bound: the goal becomes limit + 1 and
                        // the shown value is the margin left, clamped at 0. With limit 3 and
                        // current 1 the label reads "3/4". Other operators show the current value
                        // against the limit, so 7 against 5 reads "7/5".
                        if ((int)logic == 0)
                        {
                            // <
                            goalValue = (int)condition.dwParamValue + 1;
                            value = goalValue - f;
                            if (value < 0) value = 0;
                        }
                        else
                        {
                            // >
                            goalValue = (int)condition.dwParamValue;
                            value = f;
                        }
                        // 纠正值
                        switch (conditionType)
                        {
                            // Full-HP time is divided by 1000 with integer division, so 12500
                            // becomes 12; only the shown value is scaled, not goalValue.
                            case ENMCONDPARAMTYPE.ECPT_DF_FULLHPTIME:
                                value /= 1000;
                                break;
                        }
                        // 赋值
                        UnityEngine.Transform goal = goalTran.Find(name1);
                        UnityEngine.Transform everyGoal = goalTran.Find(name2);
                        if (goal)
                        {
                            // The goal caption is looked up by the enum member's name.
                            goal.GetComponent<UILabel>().text = Localization.instance.Get(conditionType.ToString());
                        }
                        if (everyGoal)
                        {
                            everyGoal.GetComponent<UILabel>().text = value.ToString() + "/" + goalValue.ToString();
                        }
                    }
                }
            }
        }
    }

    // 关卡奖励显示
    void RefreshLevelAward()
    {
        for (int i = 1; i <= 6; i++)
        {
            string name = "Award" + i;
            m_LevelSuccess.transform.Find(name).gameObject.SetActiveRecursively(false);
        }

        // 奖励信息
        SingleStationGameCfg stationParam = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
        SingleRateCfg rateCfg = stationParam.stRateCfg;
        CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;
        mEndGameFlag = gameResult.dwFlag;
        // On a first win the container counts first-reach plus clear awards. With 2 first-reach
        // and 3 clear awards, Award5 is used: slots 1 and 2 get the first-reach awards and slots 3
        // to 5 the clear awards.
        if (ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_FIRST_WIN_RATE))
        {
            // 显示奖励背景
            string name = "Award" + (rateCfg.stFirstReachAwards.bAwardNum + rateCfg.stClearAwards.bAwardNum);
            UnityEngine.Transform award = m_LevelSuccess.transform.Find(name);
            award.gameObject.SetActiveRecursively(true);
            // 填充奖励
            for (int i = 0; i < rateCfg.stFirstReachAwards.bAwardNum; i++)
            {
                string name1 = "Award" + (i + 1);
                UnityEngine.Transform awardTran = award.transform.Find(name1);
                Protocol.AwardInfo info = rateCfg.stFirstReachAwards.astAwards[i];
                RefreshAwardItem(info, awardTran);
            }
            // Clear awards continue after the first-reach slots and stop at slot 6 even if more
            // are listed.
            for (int i = rateCfg.stFirstReachAwards.bAwardNum, j = 0; i < 6 && j < rateCfg.stClearAwards.bAwardNum; i++, j++)
            {
                string name1 = "Award" + (i + 1);
                UnityEngine.Transform awardTran = award.transform.Find(name1);
                Protocol.AwardInfo info = rateCfg.stClearAwards.astAwards[j];
                RefreshAwardItem(info, awardTran);
            }
        }
        else
        {
            // 显示奖励背景
            string name = "Award" + rateCfg.stClearAwards.bAwardNum;
            UnityEngine.Transform award = m_LevelSuccess.transform.Find(name);
            award.gameObject.SetActiveRecursively(true);

            for (int i = 0; i < rateCfg.stClearAwards.bAwardNum; i++)
            {
                string name1 = "Award" + (i + 1);
                UnityEngine.Transform awardTran = award.transform.Find(name1);
                Protocol.AwardInfo info = rateCfg.stClearAwards.astAwards[i];
                RefreshAwardItem(info, awardTran);
            }
        }
    }

    /// <summary>
    /// Sets one award slot's icon and count. ssUtil.GetAwardTypeAndCount returns the sprite name
    /// and the award and thing types that pick the icon branch.
    /// </summary>
    void RefreshAwardItem(Protocol.AwardInfo awardInfo, UnityEngine.Transform trans)
    {
        trans.gameObject.SetActiveRecursively(true);
        // 图片
        int num = 0;
        Protocol.ENMAWARDCONTENTTYPE awardType;
        SSR.THINGTYPE thingType;
        string name = ssUtil.GetAwardTypeAndCount(awardInfo, out num, out awardType, out thingType);
        UISprite award = trans.Find("AwardBG").GetComponent<UISprite>();
        // With a null name the icon keeps its prefab sprite, but the count is still written below.
        if (name != null)
        {
            switch (awardType)
            {
                case Protocol.ENMAWARDCONTENTTYPE.EACT_ITEM:
                    {
                        switch (thingType)
                        {
                            case SSR.THINGTYPE.TT_VIRTUAL:
                                {
                                    award.spriteName = name;
                                    // MakePixelPerfect resets the sprite to its native size first,
                                    // so the 0.6 scale after it yields 60% of native size; in the
                                    // other order the scaling would be overwritten.
                                    award.MakePixelPerfect();
                                    award.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f),
                                        award.transform.localScale);
                                }
                                break;
                            case SSR.THINGTYPE.TT_ITEM:
                                {
                                    award.spriteName = name;
                                    award.MakePixelPerfect();
                                    award.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f),
                                        award.transform.localScale);
                                }
                                break;
                        }
                    }
                    break;
                case Protocol.ENMAWARDCONTENTTYPE.EACT_GOLD:
                case Protocol.ENMAWARDCONTENTTYPE.EACT_TROPHY:
                    {
                        award.spriteName = name;
                        award.MakePixelPerfect();
                        award.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f),
                            award.transform.localScale);
                        // Winning a trophy award also calls RequestGetTrophy(false).
                        if (awardType == Protocol.ENMAWARDCONTENTTYPE.EACT_TROPHY)
                        {
                            ssPlayerInfo.RequestGetTrophy(false);
                        }
                    }
                    break;
            }
        }

        // 数量
        switch ((ENMAWARDCONTENTTYPE)awardInfo.bContentType)
        {
            case ENMAWARDCONTENTTYPE.EACT_TIRE:
                trans.transform.Find("Label").GetComponent<UILabel>().text = awardInfo.stContent.dwTireNum.ToString();
                break;
            case ENMAWARDCONTENTTYPE.EACT_GOLD:
                trans.transform.Find("Label").GetComponent<UILabel>().text = awardInfo.stContent.dwGoldNum.ToString();
                break;
            case ENMAWARDCONTENTTYPE.EACT_ITEM:
                trans.transform.Find("Label").GetComponent<UILabel>().text = awardInfo.stContent.stItemValue.iItemValue.ToString();
                break;
            case ENMAWARDCONTENTTYPE.EACT_TROPHY:
                trans.transform.Find("Label").GetComponent<UILabel>().text = awardInfo.stContent.dwTrophyNum.ToString();
                break;
        }
    }
    /// <summary>
    /// Shows the weekly friend ranking that the final score has just passed; DF races and runs that
    /// pass nobody go straight on to OnNext2.
    /// </summary>
    void ShowStep2()
    {
        m_Step1.SetActiveRecursively(false);
        // The weekly ranking compares the normal mode's scores; a DF score is not one of them.
        if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
        {
            OnNext2();
            return;
        }

        //周排行榜
        List<PlayerVisibleBaseInfoForFriendList> surpassList = new List<PlayerVisibleBaseInfoForFriendList>();
        // GetSurpassList returns the player's new rank and the friends passed.
        int rank = ssFriendData.GetSurpassList((uint)mTotalScore, out surpassList);
        if (surpassList.Count > 0)
        {
            m_Step2.SetActiveRecursively(true);
            // With FBPLATID or a quick login the surpass share is hidden and Next is centred;
            // otherwise Next sits at X 237 beside Share.
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID
                || ssGame.IsQuickLogin)
            {
                m_Step2Share.SetActiveRecursively(false);
                m_Step2Next.transform.localPosition = new Vector3(0, m_Step2Next.transform.localPosition.y, 0);
            }
            else
            {
                m_Step2Share.SetActiveRecursively(true);
                m_Step2Next.transform.localPosition = new Vector3(237, m_Step2Next.transform.localPosition.y, 0);
            }

            PlayerVisibleBaseInfoForFriendList surpassInfo = null;
            int num = 0;
            int count = surpassList.Count;

            if (count > 0)//in case already exceed 3 people
            {
                // The cached weekly best is overwritten with this score before it is displayed,
                // whether or not it is higher.
                ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek = (uint)mTotalScore;
                m_Rank1.rank.text = rank.ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref m_Rank1.portrait, true);
                m_Rank1.nickName.text = ssPlayerInfo.NickName;
                m_Rank1.score.text = ssUtil.FmtNum(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek);

                // Rows are filled from the end of the list. With rank 3 and five friends passed,
                // row 2 shows list[4] at rank 8, row 3 list[3] at rank 7, row 4 list[2] at rank 6.
                surpassInfo = surpassList[count - 1];
                m_Rank2.rank.text = (rank + count).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(surpassInfo.dwUID, ref m_Rank2.portrait, true);
                m_Rank2.nickName.text = StringUtility.UTF8BytesToString(ref surpassInfo.szName);
                m_Rank2.score.text = ssUtil.FmtNum(surpassInfo.dwMaxSingleGameScoreThisWeek);
                num = 1;
            }

            if (count > 1)
            {
                surpassInfo = surpassList[count - 2];
                m_Rank3.rank.text = (rank + count - 1).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(surpassInfo.dwUID, ref m_Rank3.portrait, true);
                m_Rank3.nickName.text = StringUtility.UTF8BytesToString(ref surpassInfo.szName);
                m_Rank3.score.text = ssUtil.FmtNum(surpassInfo.dwMaxSingleGameScoreThisWeek);
                num = 2;
            }

            if (count > 2)
            {
                surpassInfo = surpassList[count - 3];
                m_Rank4.rank.text = (rank + count - 2).ToString();
                ssNetTextureMgr.Instance.GetPortraitByID(surpassInfo.dwUID, ref m_Rank4.portrait, true);
                m_Rank4.nickName.text = StringUtility.UTF8BytesToString(ref surpassInfo.szName);
                m_Rank4.score.text = ssUtil.FmtNum(surpassInfo.dwMaxSingleGameScoreThisWeek);
                num = 3;
            }

            m_LastSurpass = surpassInfo;
            // num counts the friend rows filled, 1 to 3, and picks the clip "Rank_Switch01" to
            // "Rank_Switch03".
            m_Step2.transform.Find("ClipPannel").animation.Play("Rank_Switch0" + num.ToString());
        }
        else
        {
            OnNext2();
        }
    }

    /// <summary>
    /// Shows the experience bar for a run that stayed inside one level, or hands over to ShowStep5
    /// when a level was gained.
    /// </summary>
    void ShowStep4()
    {
        m_Step3.SetActiveRecursively(false);

        ssPlayerProfile playerProfile = ssPlayerProfile.Instance;

        mPreExp = ssGameData.m_SingleEndGameResult.ullPreExp;
        mCurExp = ssGameData.m_SingleEndGameResult.ullCurExp;

        // Both level labels derive from the current experience: the level reached and the next
        // one.
        int curLever = playerProfile.CalcLevel((long)mCurExp);

        m_PreLevel.text = curLever.ToString();
        m_CurLevel.text = (curLever + 1).ToString();

        // exp is the threshold of the current level and Nexp the threshold of the next.
        ulong exp = (ulong)playerProfile.GetExp(curLever);
        ulong Nexp = (ulong)playerProfile.GetExp(curLever + 1);//下一等级所需经验

        bool bLeverUP = ssUtil.HasCertainInfo(mEndGameFlag, ENMENDGAMEFLAG.EEGF_LEVEL_UP);

        //如果已經开始动画，或者升过级，则跳过。不显示
        if (bLeverUP || exp > mPreExp)
        {
            ShowStep5();
            return;
        }

        m_Step4.SetActiveRecursively(true);

        // The bar starts at the pre-race share of the level. With thresholds 1000 and 2000, a
        // pre-race 1300 starts at 0.3, and a current 1700 tweens to 0.7 over 0.3 seconds.
        m_Exp.fillAmount = (float)(mPreExp - exp) / (float)(Nexp - exp);

        CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;

        if (bLeverUP)
        {
            TweenFillAmount.Begin(m_Exp.gameObject, 0.3f, 1, MoveCursor);
            m_Step4Button1.SetActiveRecursively(false);
            m_Step4Button2.SetActiveRecursively(false);
            //当进入终局的时候调用
            float showtime = Mathf.Max(2.0f, 0.5f + gameResult.stUpdatedAchievement.wNum * 2.2f);
            Invoke("GotoStep5", showtime);
        }
        else
        {
            // MoveCursor is handed to the tween with a fill value so the cursor follows the bar.
            TweenFillAmount.Begin(m_Exp.gameObject, 0.3f, (float)(mCurExp - exp) / (float)(Nexp - exp), MoveCursor);
        }

        if (gameResult.stUpdatedAchievement.wNum > 0)
        {
            // The coroutine is registered under the name "ShowMedal", which OnHome4 and OnAgain4
            // use to stop it.
            CoroutineManager.StartCoroutine(ShowMedal(), "ShowMedal");
        }
        else
        {
            // Without medals the level bar is placed at the page origin.
            m_Step4.transform.Find("LevelupBar").localPosition = Vector3.zero;
        }

        //会员经验
        if (ssVipData.IsRedVip())
        {
            m_Step4VIPQQ.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), gameResult.bQQVipExpAward);
        }
        else
        {
            m_Step4VIPQQ.SetActiveRecursively(false);
        }

        if (ssVipData.m_VipLevel > 0)
        {
            m_Step4VIP.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bVipExpAward);
        }
        else
        {
            m_Step4VIP.SetActiveRecursively(false);
        }

        if (ssVipData.m_VipWo)
        {
            m_Step4VIPWo.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("RedVip_Exp"), ssGameData.m_SingleEndGameResult.bWXCUUExpAward);
        }
        else
        {
            m_Step4VIPWo.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Places the cursor at bar X plus bar width times fill, where the width is the bar's
    /// localScale.x.
    /// </summary>
    void MoveCursor(float fill)
    {
        float width = m_Exp.transform.localScale.x;
        m_Cursor.transform.localPosition = new Vector3(
            m_Exp.transform.localPosition.x + width * fill, m_Cursor.transform.localPosition.y, 0);
        // The percentage is fill * 99.9 rounded by "F0": 0.5 gives "50%", 1 gives "100%", and
        // 0.004 gives "0%".
        m_Cursor.GetComponentInChildren<UILabel>().text = (fill * 99.9f).ToString("F0") + "%";
    }

    /// <summary>
    /// Shows the new level and applies the level-up awards to the local gold and tire totals.
    /// </summary>
    void ShowStep5()
    {
        m_Step4.SetActiveRecursively(false);
        m_Step5.SetActiveRecursively(true);
        ssPlayerProfile profile = ssPlayerProfile.Instance;

        CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;
        Step5Level.text = profile.CalcLevel((long)gameResult.ullCurExp).ToString();
        // Each gold award adds to ssPlayerInfo.Gold, while the label keeps only the last gold
        // amount; tire awards add to Tire without a label.
        for (int i = 0; i < gameResult.bLevelUpAwardNum; i++)
        {
            if (gameResult.astLevelUpAward[i].bContentType == (int)ENMAWARDCONTENTTYPE.EACT_GOLD)
            {
                Step5Gold.text = gameResult.astLevelUpAward[i].stContent.dwGoldNum.ToString();
                ssPlayerInfo.Gold += (int)gameResult.astLevelUpAward[i].stContent.dwGoldNum;
            }
            else if (gameResult.astLevelUpAward[i].bContentType == (int)ENMAWARDCONTENTTYPE.EACT_TIRE)
            {
                ssPlayerInfo.Tire += (int)gameResult.astLevelUpAward[i].stContent.dwTireNum;
            }
        }
    }

    /// <summary>
    /// Opens the treasure box page with Next and the reward hidden until the box is picked in
    /// OnPickCheat.
    /// </summary>
    void ShowStep6()
    {
        m_Step6.SetActiveRecursively(true);
        GameObject obj = m_Step6.transform.Find("ButtonNext").gameObject;
        obj.SetActiveRecursively(false);
        m_Step6Award.SetActiveRecursively(false);
    }

    #region 地图点移动

    /// <summary>
    /// Plays the effect on the head map point. DontRequireReceiver stops an error when nothing
    /// handles Play; it runs 0.5 seconds into each 1-second tween.
    /// </summary>
    void PlayMapPointEffect()
    {
        m_MapPoints[0].transform.Find("Effect").gameObject.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Runs the cursor phase of the map animation, chained through the cursor tween's onFinished. A
    /// null tween marks the first call; a real tween means a move has just ended.
    /// </summary>
    void MoveMapCursor(UITweener tween)
    {
        if (tween != null)
        {
            //修改BOSS图标资源
            m_MapPoints[0].transform.Find("Boss").GetComponent<UISprite>().spriteName = GameDataStaticMgr.MeetBossList[m_MoveMapCurrentIndex].BossID.ToString();
            m_MapPoints[0].transform.Find("Future").gameObject.SetActiveRecursively(false);
            m_MapPoints[0].transform.Find("Passed").gameObject.SetActiveRecursively(true);

            m_MapPoints.RemoveAt(0);
            m_MoveMapCurrentIndex++;
        }
        if (m_MoveMapCursorCount > 0)
        {
            GameObject cursor = m_Step7Map.transform.Find("Cursor").gameObject;
            // Each step tweens the cursor for 1 second and widens the trail line to the cursor's
            // distance from X 130. Starting from 300, the three moves reach 300, 470 and 640 with
            // line widths 170, 340 and 510.
            TweenPosition cursorTween = TweenPosition.Begin(cursor, 1f, new Vector3(m_MoveMapCursorOffest, 0.0f, 0.0f));
            cursorTween.onFinished = new UITweener.OnFinished(MoveMapCursor);
            cursorTween.method = UITweener.Method.EaseOut;
            Invoke("PlayMapPointEffect", 0.5f);

            GameObject line = m_Step7Map.transform.Find("Line").gameObject;
            TweenScale LineAppear = TweenScale.Begin(line, 0.8f, new Vector3(m_MoveMapCursorOffest - m_FirstPointPosX, 15f, 1.0f));
            cursorTween.method = UITweener.Method.EaseOut;

            m_MoveMapCursorOffest += m_PointSpace;
            m_MoveMapCursorCount--;
        }
        else
        {
            // When more than three bosses were passed, the map scroll phase starts 170 units left
            // of the map's current X.
            if (m_MoveMapStep > 3)
            {
                m_MoveMapOffest = (int)(m_Step7Map.transform.localPosition.x - 170);
                MoveMap(null);
            }
        }
    }

    /// <summary>
    /// Runs the scroll phase: each step moves the map left by 170 while the cursor moves right by
    /// 170, so the cursor keeps its place on screen while passing one more point.
    /// </summary>
    void MoveMap(UITweener tween)
    {
        if (tween != null)
        {
            //修改BOSS图标资源
            m_MapPoints[0].transform.Find("Boss").GetComponent<UISprite>().spriteName = GameDataStaticMgr.MeetBossList[m_MoveMapCurrentIndex].BossID.ToString();
            m_MapPoints[0].transform.Find("Future").gameObject.SetActiveRecursively(false);
            m_MapPoints[0].transform.Find("Passed").gameObject.SetActiveRecursively(true);
            m_MapPoints.RemoveAt(0);
            m_MoveMapCurrentIndex++;
        }
        if (m_MoveMapCount > 0)
        {
            TweenPosition mapTween = TweenPosition.Begin(m_Step7Map, 1f, new Vector3(m_MoveMapOffest, 0.0f, 0.0f));
            // Only the map tween chains back here; the cursor tween has no callback in this phase.
            mapTween.onFinished = new UITweener.OnFinished(MoveMap);
            mapTween.method = UITweener.Method.EaseOut;

            GameObject cursor = m_Step7Map.transform.Find("Cursor").gameObject;
            TweenPosition cursorTween = TweenPosition.Begin(cursor, 1f, new Vector3(m_MoveMapCursorOffest, 0.0f, 0.0f));
            cursorTween.method = UITweener.Method.EaseOut;
            Invoke("PlayMapPointEffect", 0.5f);

            GameObject line = m_Step7Map.transform.Find("Line").gameObject;
            TweenScale LineAppear = TweenScale.Begin(line, 0.8f, new Vector3(m_MoveMapCursorOffest - m_FirstPointPosX, 15f, 1.0f));
            mapTween.method = UITweener.Method.EaseOut;

            m_MoveMapCursorOffest += m_PointSpace;
            // For example, a map at X 0 scrolls to -170 and then -340, while the cursor goes on to
            // 810 and 980.
            m_MoveMapOffest -= m_PointSpace;
            m_MoveMapCount--;
        }
    }

    /// <summary>
    /// Builds the DF boss map: the win or lose state, a point for each boss met and up to three
    /// upcoming bosses, then starts the cursor animation.
    /// </summary>
    void ShowStep7()
    {
        m_Step7.SetActiveRecursively(true);

        GameObject win = m_Step7.transform.Find("Win").gameObject;
        GameObject lost = m_Step7.transform.Find("Lose").gameObject;
        GameObject tips = m_Step7.transform.Find("Tips").gameObject;

        GameObject upgradeBtn = m_Step7.transform.Find("ButtonUpgrade").gameObject;
        GameObject nextBtn = m_Step7.transform.Find("ButtonNext").gameObject;

        //修改界面显示
        if (ssPlayerVehicle.Instance.HasDieInBossBattle || (GameDataStaticMgr.MeetBossList.Count == 0))
        {
            win.SetActiveRecursively(false);
        }
        else
        {
            lost.SetActiveRecursively(false);
            tips.SetActiveRecursively(false);
            upgradeBtn.SetActiveRecursively(false);
            nextBtn.transform.localPosition = new Vector3(0, -198, 0);
        }

        //创建节点
        if (GameDataStaticMgr.MeetBossList.Count > 0 &&
            GameDataStaticMgr.MeetBossList[GameDataStaticMgr.MeetBossList.Count - 1].DieInBoss)
        {
            m_MoveMapStep = GameDataStaticMgr.MeetBossList.Count - 1;
        }
        else
        {
            m_MoveMapStep = GameDataStaticMgr.MeetBossList.Count;
        }

        for (int i = 0; i < GameDataStaticMgr.MeetBossList.Count; i++)
        {
            GameObject obj = Instantiate(Resources.Load("UI/Normal/ItemEndMapPoint")) as GameObject;
            obj.transform.parent = m_Step7Map.transform;
            obj.transform.localScale = Vector3.one;
            // Met boss i sits at 170 * i + 300, matching the cursor's start at 300.
            obj.transform.localPosition = new Vector3(m_PointSpace * i + m_FirstPointPosX + m_PointSpace, 0, 0);
            GameObject passed = obj.transform.Find("Passed").gameObject;
            passed.SetActiveRecursively(false);
            UISprite boss = obj.transform.Find("Boss").GetComponent<UISprite>();
            // The outline sprite uses the boss ID rounded down to a multiple of 10, so 1234 uses
            // "OutLine1230".
            uint BossId = GameDataStaticMgr.MeetBossList[i].BossID / 10u;
            BossId *= 10u;
            boss.spriteName = "OutLine" + BossId.ToString();
            boss.MakePixelPerfect();
            m_MapPoints.Add(obj);

            GameObject grad0 = obj.transform.Find("RankStar/1").gameObject;
            GameObject grad1 = obj.transform.Find("RankStar/2").gameObject;
            GameObject grad2 = obj.transform.Find("RankStar/3").gameObject;

            // AssessStar 1 to 3 lights one star; any other value hides all three.
            switch (GameDataStaticMgr.MeetBossList[i].AssessStar)
            {
                case 1:
                    grad0.SetActiveRecursively(true);
                    grad1.SetActiveRecursively(false);
                    grad2.SetActiveRecursively(false);
                    break;
                case 2:
                    grad0.SetActiveRecursively(false);
                    grad1.SetActiveRecursively(true);
                    grad2.SetActiveRecursively(false);
                    break;
                case 3:
                    grad0.SetActiveRecursively(false);
                    grad1.SetActiveRecursively(false);
                    grad2.SetActiveRecursively(true);
                    break;
                default:
                    grad0.SetActiveRecursively(false);
                    grad1.SetActiveRecursively(false);
                    grad2.SetActiveRecursively(false);
                    break;
            }
        }

        // Up to three coming boss events after the current distance follow the met bosses; they
        // are not queued in m_MapPoints, so the animation never marks them as passed.
        List<SSR.FlightModeEvent> events = ssPlayerProfile.Instance.GetNextBossEventInfo((uint)ssGameWorld.Instance.fCurDistance, 3);
        for (int i = 0; i < events.Count; i++)
        {
            GameObject obj = Instantiate(Resources.Load("UI/Normal/ItemEndMapPoint")) as GameObject;
            obj.transform.parent = m_Step7Map.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(m_PointSpace * (i + GameDataStaticMgr.MeetBossList.Count) + m_FirstPointPosX + m_PointSpace, 0, 0);
            GameObject passed = obj.transform.Find("Passed").gameObject;
            passed.SetActiveRecursively(false);
            UISprite boss = obj.transform.Find("Boss").GetComponent<UISprite>();
            uint BossId = events[i].MechaID[0] / 10u;
            BossId *= 10u;
            boss.spriteName = "OutLine" + BossId.ToString();
            boss.MakePixelPerfect();
            GameObject rankStar = obj.transform.Find("RankStar").gameObject;
            rankStar.SetActiveRecursively(false);
            obj.transform.Find("Effect").gameObject.SetActiveRecursively(false);
        }

        // The cursor itself covers at most three points; the rest are covered by scrolling the
        // map.
        m_MoveMapCursorCount = (m_MoveMapStep <= 3 ? m_MoveMapStep : 3);

        if (m_MoveMapStep > 3)
        {
            m_MoveMapCount = m_MoveMapStep - 3;
        }

        GameObject cursor = m_Step7Map.transform.Find("Cursor").gameObject;
        UITexture icon = cursor.transform.Find("Head/portrait").GetComponent<UITexture>();
        ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref icon, true);

        m_MoveMapCurrentIndex = 0;
        m_MoveMapCursorOffest = 300;

        // The null argument starts the chain without marking any point.
        MoveMapCursor(null);
    }

    #endregion

    #region 点击回调

    /// <summary>
    /// Opens sharing unless this race's score is already shared. Star race players share a
    /// screenshot; others get the record share page.
    /// </summary>
    void OnOpenSharePage()
    {
        if (bIsSharedScore) return;

        if (bIsStarIconVisible)
        {
            if (!ssGame.IsQuickLogin)
            {
                SystemUtil.MTAButtonReport("star_share_click");
                // The buttons are hidden and the capture starts 0.1 seconds later, so it is taken
                // after they disappear.
                ShowShareButton(false);
                CoroutineManager.Invoke(this, "ShootScreen", 0.1f);
            }
            else
            {
                // Quick-login players get the connect popup instead of a share.
                OnConnect();
            }
        }
        else
        {
            m_Step1.SetActiveRecursively(false);
            m_StepShare.SetActiveRecursively(true);
            m_StepShare.GetComponent<ShareScoreController>().Init();
        }
    }

    /// <summary>
    /// Captures the screen once per instance and shares it; later calls reuse the saved file.
    /// </summary>
    private void ShootScreen()
    {
        if (!mCaptureScreen)
        {
            // Older .bin files in the streaming assets folder are deleted and the new file is
            // named from the current ticks.
            ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");
            mSavedFilePath = Utility.streamingAssetsPath + "/" + DateTime.Now.Ticks.ToString() + ".bin";
            ScreenCapture.Instance.StartScreenShoot(ScreenCaptureDone, mSavedFilePath);
            // The flag is raised when the capture starts, not when it ends.
            mCaptureScreen = true;
        }
        else
        {
            ScreenCaptureDone();
        }
    }

    /// <summary>
    /// Posts the star race score to the timeline with the score as {0} and the team name as {1},
    /// then restores the buttons.
    /// </summary>
    private void ScreenCaptureDone()
    {
        if (bIsStarIconVisible)
        {
            uint type = (uint)ENMSHAREPICTUREDES.ESD_SCORE_SHARE;
            Share.ShareToTimeline(
                ENMOPENPLATTIPSTYPE.EOPTT_MATCH_COMMIT_SOCRE_SHARE,
                ssPlayerProfile.Instance.GetShareDataTitle(type),
                string.Format(ssPlayerProfile.Instance.GetShareDataContent(type), mTotalScore,
                    StringUtility.UTF8BytesToString(ref ssStarRaceData.GetTeamInfoByTeamID(ssStarRaceData.MyTeamID).szName)),
                mSavedFilePath);
            // ShowShareButton reads Share.bShareSuccess at this moment to colour the button.
            ShowShareButton(true);
        }
    }

    /// <summary>
    /// Leaves Step1. DF races go to the treasure box or the map, and both of those lead on to
    /// ShowStep2; other races go straight to ShowStep2.
    /// </summary>
    void OnNext1()
    {
        this.m_Step1.SetActiveRecursively(false);

        if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
        {
            CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;
            if (gameResult.bHasTreasureBoxAward > 0)
            {
                ShowStep6();
            }
            else
            {
                ShowStep7();
            }
        }
        else
        {
            if (ssStarRaceData.IsStarRaceInProgress)
            {
                // Players who neither joined nor skipped the star race get the team selection
                // popup, and the ranking page opens as well.
                if (!ssStarRaceData.hasJoinedTeam && !ssStarRaceData.hasSkippedJoin)
                {
                    selectStartTeam();
                }
            }
            ShowStep2();
        }
    }

    /// <summary>
    /// Opens the star team selection and moves on to the ranking.
    /// </summary>
    void OnStarRace()
    {
        selectStartTeam();
        ShowStep2();
    }

    /// <summary>
    /// Sends the upgrade guide click to the refit or the modification page, depending on the
    /// current vehicle's type in the profile's vehicle data.
    /// </summary>
    void OnModi()
    {
        SystemUtil.MTAButtonReport("upgrade_guide_click");

        VEHICLE_TYPE vehicleType = (VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[ssPlayerInfo.CurVehicleID].bVehicleType;

        if (vehicleType == VEHICLE_TYPE.VET_RSHAPE_CAR)
        {
            PressEndGame(ViewGarage.UIState.Refitting);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.MODI);
        }
    }

    /// <summary>
    /// Station mode skips OnNext2, so the quest check is taken here; both the current state and the
    /// after-task state become SELECT_LEVEL.
    /// </summary>
    void OnNextLevel()
    {
        showTask = ssTaskData.needShowTask();

        ViewGarage.m_CurrentUIState = ViewGarage.UIState.SELECT_LEVEL;
        m_AfterShowTaskPanel = ViewGarage.UIState.SELECT_LEVEL;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.SELECT_LEVEL);
        }
    }

    /// <summary>
    /// Only the after-task state is set; PressEndGame then sets LEVEL_INFO, except on the QUEST
    /// route, where the current state stays as before.
    /// </summary>
    void OnLevelAgain()
    {
        showTask = ssTaskData.needShowTask();

        // retry level, go to levelInfo
        m_AfterShowTaskPanel = ViewGarage.UIState.LEVEL_INFO;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.LEVEL_INFO);
        }
    }

    /// <summary>
    /// Boss and DF stations go to the arsenal, others to the garage, and the matching top nav
    /// records SELECT_LEVEL as the way back.
    /// </summary>
    void OnUpdateEquipment()
    {
        SingleStationGameCfg param = ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg;
        if (param.dwBossID > 0 || param.bIsDFMode == 1)
        {
            PressEndGame(ViewGarage.UIState.ARSENAL);
            MenuArsenalTopNav.m_StateFrom = ViewGarage.UIState.SELECT_LEVEL;
        }
        else
        {
            PressEndGame(ViewGarage.UIState.GARAGE);
            MenuTopNav.m_StateFrom = ViewGarage.UIState.SELECT_LEVEL;
        }
    }

    /// <summary>
    /// Sends a surpass notice, once, to the friend in the last ranking row, and greys the clicked
    /// button even when no friend is stored.
    /// </summary>
    void OnShare2(GameObject sender)
    {
        if (bIsSharedExcceeded) return;
        bIsSharedExcceeded = true;

        if (m_LastSurpass != null)
        {
            Share.RequestSendOpenPlatformTips(ENMOPENPLATTIPSTYPE.EOPTT_SCORE_EXCCEEDED_FRIEND, m_LastSurpass.dwUID, m_LastSurpass.szName, m_LastSurpass.bLanguage, false, 0u);
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("ShareToFriendDone"));
        }

        sender.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
    }

    /// <summary>
    /// Fixes showTask for the later exit buttons, then shows the experience page.
    /// </summary>
    void OnNext2()
    {
        m_Step2.SetActiveRecursively(false);
        showTask = ssTaskData.needShowTask();
        ShowStep4();
    }

    void OnNext3()
    {
        ShowStep4();
    }

    /// <summary>
    /// Stops the medal coroutine before leaving the experience page.
    /// </summary>
    void OnHome4()
    {
        CoroutineManager.RemoveCoroutine("ShowMedal");
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.HOME);
        }
    }

    void OnAgain4()
    {
        CoroutineManager.RemoveCoroutine("ShowMedal");
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.GARAGE;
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

    /// <summary>
    /// The same exit as OnHome4, from the level-up page, where no medal coroutine is running.
    /// </summary>
    void OnHome5()
    {
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        if (showTask)
        {
            PressEndGame(ViewGarage.UIState.QUEST);
        }
        else
        {
            PressEndGame(ViewGarage.UIState.HOME);
        }
    }

    void OnAgain5()
    {
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.GARAGE;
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

    void OnNext6()
    {
        m_Step6.SetActiveRecursively(false);
        ShowStep7();
    }

    #region 释放宝箱

    /// <summary>
    /// Opens the treasure box: plays the page animation, shows the reward and the Next button
    /// beside the clicked box, and hides the box.
    /// </summary>
    void OnPickCheat(GameObject sender)
    {
        m_Step6.animation.Play();
        GameObject nextBtn = sender.transform.parent.Find("ButtonNext").gameObject;
        GameObject reward = m_Step6Award;
        nextBtn.SetActiveRecursively(true);
        reward.SetActiveRecursively(true);
        sender.SetActiveRecursively(false);

        CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;
        int num = 0;
        string name = ssUtil.GetAwardNameAndCount(gameResult.stTreasureBoxAward, out num);
        // The reward reads as name, two spaces, "x", two spaces, count.
        reward.transform.Find("Name").GetComponentInChildren<UILabel>().text = name + "  x  " + num.ToString();
        //增加日夺宝记录
        if (gameResult.stTreasureBoxAward.bContentType == (int)ENMAWARDCONTENTTYPE.EACT_TROPHY)
        {
            ssPlayerInfo.RequestGetTrophy(false);
        }
    }

    #endregion

    void OnNext7()
    {
        m_Step7.SetActiveRecursively(false);
        ShowStep2();
    }

    void OnUpgradeWeapon()
    {
        PressEndGame(ViewGarage.UIState.ARSENAL);
    }

    #endregion

    #region 布局函数

    /// <summary>
    /// Shows only the caption at index; an index outside the array, such as 3 with three captions,
    /// hides them all.
    /// </summary>
    void setMissionText(int index)
    {
        if (missionText.Length > 0)
        {
            for (int i = 0; i < missionText.Length; i++)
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

    //1.奖章
    IEnumerator ShowMedal()
    {
        yield return 0.2f;
        UnityEngine.Object prefabMedal = Resources.Load("UI/Normal/ItemEndGameMedal");
        CSResEndGamePara gameResult = ssGameData.m_SingleEndGameResult;
        for (int i = 0; i < gameResult.stUpdatedAchievement.wNum; ++i)
        {
            AchievementInfo ai = gameResult.stUpdatedAchievement.astInfo[i];
            GameObject medal = Instantiate(prefabMedal) as GameObject;
            medal.transform.parent = m_Step4.transform;
            medal.transform.localPosition = new Vector3(0, 150, 0);
            // Each medal starts at (0, 150) with zero scale.
            medal.transform.localScale = Vector3.zero;

            UISymmetricSprite texIcon = medal.transform.Find("Anim/Medal/Icon").GetComponent<UISymmetricSprite>();
            UISymmetricSprite texBG = medal.transform.Find("Anim/Medal/BG").GetComponent<UISymmetricSprite>();

            // Level 0 uses the level 1 icon and title, but the text key still uses the raw level,
            // giving "AchievementText_0_" plus the ID.
            if (ai.bLevel > 0)
            {
                texIcon.spriteName = "Achievement" + ai.wID.ToString() + "_" + ai.bLevel.ToString();
            }
            else
            {
                texIcon.spriteName = "Achievement" + ai.wID.ToString() + "_1";
            }

            // Icons wider than 70 in their atlas are drawn without symmetry.
            if (texIcon.sprite.outer.width > 70)
            {
                texIcon.m_Symmetric = false;
            }
            else
            {
                texIcon.m_Symmetric = true;
            }

            // set sprite size
            texIcon.MakeSizePerfect();

            medal.transform.Find("Anim/Content").GetComponent<UILabel>().text = Localization.instance.Get("AchievementText_" + ai.bLevel.ToString() + "_" + ai.wID.ToString());
            if (ai.bLevel > 0)
            {
                texBG.spriteName = "AchievementBG" + ai.bLevel.ToString();

                // set sprite size
                texBG.MakeSizePerfect();

                medal.transform.Find("Anim/Medal/Name").GetComponent<UISprite>().spriteName = "AchievementTitle" + ai.wID.ToString() + "_" + ai.bLevel.ToString();
            }
            else
            {
                medal.transform.Find("Anim/Medal/Name").GetComponent<UISprite>().spriteName = "AchievementTitle" + ai.wID.ToString() + "_1";
            }
            medal.transform.Find("Anim/Medal/Name").GetComponent<UISprite>().MakePixelPerfect();
            yield return 2f;

            if (i < gameResult.stUpdatedAchievement.wNum - 1)
            {
                // The last medal is not faded and stays on screen.
                MultiTweenAlpha.Begin(medal, 0.2f, 0, -1);
            }
            yield return 0.2f;
        }
    }

    void OnGuestBack()
    {
        ssSceneLoader.LoadEntryScene();
    }

    /// <summary>
    /// Opens the download URL from localisation after reporting the click.
    /// </summary>
    void OnDownloadWechat()
    {
        string url = Localization.instance.Get("WeChat_GooglePlay_Url");
        SystemUtil.MTAButtonReport("btn_wechat_download");
        Application.OpenURL(url);
    }
    #region star race

    /// <summary>
    /// The popup calls OnConnectExit on this object by name.
    /// </summary>
    void OnConnect()
    {
        MenuPopUpQK.CreateShare(this.gameObject, "OnConnectExit", MenuPopUpQK.ePage.ShareGame);
    }

    void OnConnectExit()
    {
        ssPlayerInfo.Instance.Logout();
    }

    void selectStartTeam()
    {
        MenuStarSelect.Create(true);
    }

    /// <summary>
    /// Hides or shows Share and Next around a screenshot. On showing, the diamond follows
    /// hasSharedToday unless the share succeeded, which greys the button and hides the diamond.
    /// </summary>
    public void ShowShareButton(bool isShow)
    {
        bIsSharedScore = Share.bShareSuccess;
        m_Step1Share.SetActiveRecursively(isShow);
        m_Step1Next.SetActiveRecursively(isShow);
        if (!isShow)
        {
            m_DiamondIcon.SetActiveRecursively(isShow);
        }
        else
        {
            if (!ssStarRaceData.hasSharedToday)
            {
                m_DiamondIcon.SetActiveRecursively(true);
            }
            else
            {
                m_DiamondIcon.SetActiveRecursively(false);
            }
            if (Share.bShareSuccess)
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonGrey";
                m_DiamondIcon.SetActiveRecursively(false);
            }
            else
            {
                m_Step1Share.GetComponentInChildren<UISlicedSprite>().spriteName = "ButtonCommonBlue";
            }
        }
    }

    /// <summary>
    /// Shows the award text with the trophy count and hides it after 3 seconds; RebuildWidget also
    /// hides it.
    /// </summary>
    public void ShowTips(uint trophyNum)
    {
        m_DiamodsTips.SetActiveRecursively(true);
        m_DiamodsTips.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("StarShareAward"), (int)trophyNum);
        Invoke("HideTips", 3f);
    }

    public void HideTips()
    {
        m_DiamodsTips.SetActiveRecursively(false);
    }
    #endregion
    #endregion

    /// <summary>
    /// Greys the timeline button on the record share page after a share: with FBPLATID on every
    /// call, on other platforms only for a broadcast share.
    /// </summary>
    public void OnShareSuccess(WGPlatform.eFlag eFlag, bool isBoradCast)
    {
        var shareScript = m_StepShare.GetComponent<ShareScoreController>();
        #region carousel
        if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
        {
            if (isBoradCast)
            {
                shareScript.bIsShareToTimeline = true;
                shareScript.m_ShareToTimelineBG.spriteName = "ButtonCommonGrey";
                shareScript.m_ShareToTimelineBG.MakePixelPerfect();
            }
        }
        else
        {
            shareScript.bIsShareToTimeline = true;
            shareScript.m_FBShareToAllBG.spriteName = "FBShareBtn_Grey";
            shareScript.m_FBShareToAllBG.MakePixelPerfect();
        }
        #endregion
    }
}
