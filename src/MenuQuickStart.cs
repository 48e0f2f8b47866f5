/*
 * Shows one quick-start button layout at the bottom of the garage menu and handles the clicks on
 * those buttons. The layout depends on ViewGarage.m_CurrentUIState, ssGameData.m_StartGameMode
 * (Prix, WorldPVP or other) and ssPlayerInfo.m_RaceMode. RebuildWidget hides every root, enables
 * the variant that fits the current state, then sets the PVP portrait, the effects, the task text
 * and the racer tip. The click handlers move the garage along GARAGE/MODI → ARSENAL (GM_DF only) →
 * RELAY (unless its close tag is set) → SHOP, and from SHOP they ask for the game to start.
 * FlyHeartToStartButton flies a heart to the start button in use and, one second later,
 * ShowEffect3 plays the matching effect.
 */
using UnityEngine;

//UI通用快捷开始游戏组件
public class MenuQuickStart : MenuComponent<MenuQuickStart>
{
    /// <summary>
    /// Must carry a UIItemFly component, which Awake caches into uiitemfly.
    /// </summary>
    public GameObject m_FlyHeartAnim;
    public GameObject m_Effect0;
    public GameObject m_Effect1;
    public GameObject m_Effect2;
    public GameObject m_Effect3;
    public GameObject m_Effect2_Fighter;
    public GameObject m_Effect3_Fighter;
    public GameObject m_StartButton_Fighter;
    /// <summary>
    /// Set once in Awake. FlyHeartToStartButton drives it by setting its positions, its start time
    /// and its IsFinished flag.
    /// </summary>
    UIItemFly uiitemfly;

    public GameObject m_RacerButton;
    public GameObject m_SingleTaskRoot;
    public GameObject m_PVPRoot;
    public GameObject m_StartButton;
    public GameObject m_StartPrix;
    public GameObject m_StartMatch;
    public GameObject m_CheSheng;
    public GameObject m_StartButton_StarRace;
    public GameObject m_JoinMatchCount;
    public GameObject m_RacerButtonTips;    
    public UITexture m_Portrait;
    public UILabel mTaskObjectiveLabel;
    
    public AudioClip m_Deplete;

    public bool m_IsWaitStartGameRes;
    public GameObject m_GarageToLevelInfo;
    public GameObject m_FighterToLevelInfo;
    public UILabel[] mTaskBonusLabels = new UILabel[3];

    /// <summary>
    /// Static, so every instance shares it and the last Awake to run sets it. It keeps the portrait
    /// texture from Awake so RebuildWidget can put it back before it asks for an opponent's
    /// picture. The "as" cast gives null if the texture is not a Texture2D.
    /// </summary>
    private static Texture2D m_DefaultPortrait = null;

    /// <summary>
    /// Caches the fly component, starts the racer tip's endless nudge and stores the default
    /// portrait. These must run before RebuildWidget or FlyHeartToStartButton use the fields.
    /// </summary>
    void Awake()
    {
        uiitemfly = m_FlyHeartAnim.GetComponent<UIItemFly>();

        // The target is the tip's current local position moved 6 units left. For example, x = 100
        // gives 94.
        Vector3 pos = new Vector3(m_RacerButtonTips.transform.localPosition.x - 6, m_RacerButtonTips.transform.localPosition.y, m_RacerButtonTips.transform.localPosition.z);
        TweenPosition t = TweenPosition.Begin(m_RacerButtonTips, 0.5f, pos);
        // PingPong makes the 0.5-second tween run back and forth between the start and target
        // positions without stopping. With x = 100 the tip keeps swinging between 100 and 94.
        t.style = UITweener.Style.PingPong;

        m_DefaultPortrait = m_Portrait.mainTexture as Texture2D;
    }

    //不同的状态下快捷按钮的显示结构都是不一样的 由此统一划分下
    public override void RebuildWidget()
    {
        // Everything is hidden first, so each branch below only turns on what it needs. Without
        // this, buttons from the previous UI state would stay visible.
        m_PVPRoot.SetActiveRecursively(false);
        m_RacerButton.SetActiveRecursively(false);
        m_SingleTaskRoot.SetActiveRecursively(false);
        m_StartButton.SetActiveRecursively(false);        
        m_StartPrix.SetActiveRecursively(false);
        m_StartMatch.SetActiveRecursively(false);
        m_CheSheng.SetActiveRecursively(false);
        m_JoinMatchCount.SetActiveRecursively(false);
        m_StartButton_StarRace.SetActiveRecursively(false);
        m_StartButton_Fighter.SetActiveRecursively(false);
        m_GarageToLevelInfo.SetActiveRecursively(false);
        m_FighterToLevelInfo.SetActiveRecursively(false);
        
        //获取当前剩余比赛场次数目
        int remainGameNum = -1;
        if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix)
        {
            remainGameNum = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo.nRemainGameNum;
            UILabel countLabel = m_JoinMatchCount.transform.Find("Count").GetComponent<UILabel>();
            countLabel.text = string.Format(Localization.instance.Get("PrixRemainGameNum"), remainGameNum.ToString());
        }

        //判断是否有挑战按钮
        Protocol.GameMode gameMode = ssPlayerInfo.m_RaceMode;
        // isShowBattle is true only for the two friend-challenge modes outside STATE_NULL. It
        // controls the PVP portrait, the PK sprite, the effect choice and whether the task root is
        // hidden in SHOP.
        bool isShowBattle = false;
        bool isHaveThisCar = false;

        // Both conditions are needed: a star race in progress and a joined team. Even then, the
        // star race button only replaces the normal start button outside battle.
        bool isAllowStarRace = false;
        if (ssStarRaceData.IsStarRaceInProgress && ssStarRaceData.hasJoinedTeam)
        {
            isAllowStarRace = true;
        }

        //PVP状态切换
        if (gameMode == Protocol.GameMode.GM_FRIEND_CHALLENGE || gameMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE)
        {
            if (ViewGarage.m_CurrentUIState != ViewGarage.UIState.STATE_NULL)
            {
                isShowBattle = true;
            }
        }

        //是否拥有当前车辆
        if (Garage.Instance.m_HaveThisCar)
        {
            isHaveThisCar = true;
        }

        // The sprite name is built from the current racer id. For example, racer 3 gives
        // "QuickRacer3".
        m_RacerButton.transform.Find("RacerButton/Racer").GetComponent<UISprite>().spriteName = "QuickRacer" + ssPlayerInfo.CurRacerID.ToString();

        // m_Effect3 is pointed back at the normal start button's child on every rebuild, and the
        // star race branches point it at their own button. This way ShowEffect3 plays on whichever
        // button is visible.
        m_Effect3 = m_StartButton.transform.FindChild("UIkaishilizi-s").gameObject;

        //取代原来的switch写法 顺序按照Top导航栏
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
        {
            // In SHOP the task root shows only outside battle. The Prix branch and
            // UpdateSingleGameTask can still hide it afterwards.
            if (isShowBattle)
            {
                m_SingleTaskRoot.SetActiveRecursively(false);
            }
            else
            {
                m_SingleTaskRoot.SetActiveRecursively(true);
            }

            m_RacerButton.SetActiveRecursively(false);
            if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix)
            {
                m_StartPrix.SetActiveRecursively(true);
                //比赛相关隐藏车手进度条
                if (remainGameNum > 0)
                {
                    m_JoinMatchCount.SetActiveRecursively(true);
                    m_SingleTaskRoot.SetActiveRecursively(false);
                }
            }
            else if(ssGameData.m_StartGameMode == ssGameData.StartGameMode.WorldPVP)
            {
                m_StartMatch.SetActiveRecursively(true);
            }
            else
            {
                // The choice goes in this order: fighter button for GM_DF, then the star race
                // button when allowed and not in battle, then the normal start button.
                if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
                {
                    m_StartButton_Fighter.SetActiveRecursively(true);
                }
                else if (!isShowBattle && isAllowStarRace)
                {
                    m_StartButton_StarRace.SetActiveRecursively(true);
                    m_Effect3 = m_StartButton_StarRace.transform.FindChild("UIkaishilizi-s").gameObject;
                }
                else
                {
                    m_StartButton.SetActiveRecursively(true);
                }
                
                // The combo display shows only outside battle, outside GM_DF, and while the close
                // tag that disables combo display is not set.
                if (!isShowBattle && !ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_COMBO_MODE_DISPLAY)
                    && ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_DF)
                {
                    m_CheSheng.SetActiveRecursively(true);
                }
                else
                {
                    m_CheSheng.SetActiveRecursively(false);
                }
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY)
        {
            // RELAY shows only a start variant. The task root and racer button stay hidden from
            // the reset above.
            if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix)
            {
                m_StartPrix.SetActiveRecursively(true);
                //比赛相关隐藏车手进度条
                if (remainGameNum > 0)
                {
                    m_JoinMatchCount.SetActiveRecursively(true);
                }
            }
            else if(ssGameData.m_StartGameMode == ssGameData.StartGameMode.WorldPVP)
            {
                m_StartMatch.SetActiveRecursively(true);
            }
            else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
            {
                m_StartButton_Fighter.SetActiveRecursively(true);
            }
            else
            {
                m_StartButton.SetActiveRecursively(true);
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.ARSENAL)
        {
            // The Prix button needs a selected weapon id above zero that is also a key in
            // m_WeaponList. If not, Prix mode falls through to the checks below. When none of them
            // match, no start button shows at all.
            if(ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix &&
                Arsenal.Instance.m_SelectedWeaponID > 0 &&
                ssWeaponInfo.m_WeaponList.ContainsKey((uint)Arsenal.Instance.m_SelectedWeaponID))
            {
                m_StartPrix.SetActiveRecursively(true);
                if (remainGameNum > 0)
                {
                    m_JoinMatchCount.SetActiveRecursively(true);
                }
            }
            else if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.WorldPVP)
            {
                m_StartMatch.SetActiveRecursively(true);
            }
            else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION &&
                ssWeaponInfo.m_WeaponList.ContainsKey((uint)Arsenal.Instance.m_SelectedWeaponID))
            {
                m_FighterToLevelInfo.SetActiveRecursively(true);
            }
            else if (Arsenal.Instance.m_SelectedWeaponID > 0 && ssWeaponInfo.m_WeaponList.ContainsKey((uint)Arsenal.Instance.m_SelectedWeaponID))
            {
                m_StartButton_Fighter.SetActiveRecursively(true);
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE || ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
        {
            m_RacerButtonTips.SetActiveRecursively(false);
            m_SingleTaskRoot.SetActiveRecursively(false);

            // The racer button appears only in GARAGE, not in MODI.
            if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
            {
                m_RacerButton.SetActiveRecursively(true);
            }
            // Nothing to start with is shown unless Garage reports that the player owns the
            // current car.
            if (isHaveThisCar)
            {
                if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix)
                {
                    m_StartPrix.SetActiveRecursively(true);
                    //比赛相关隐藏车手进度条
                    if (remainGameNum > 0)
                    {
                        m_JoinMatchCount.SetActiveRecursively(true);
                    }
                }
                else if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.WorldPVP)
                {
                    m_StartMatch.SetActiveRecursively(true);
                }
                else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION)
                {
                    m_GarageToLevelInfo.SetActiveRecursively(true);
                }
                else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
                {
                    m_StartButton_Fighter.SetActiveRecursively(true);
                }
                else if (!isShowBattle && isAllowStarRace)
                {
                    m_StartButton_StarRace.SetActiveRecursively(true);
                    m_Effect3 = m_StartButton_StarRace.transform.FindChild("UIkaishilizi-s").gameObject;
                }
                else
                {
                    m_StartButton.SetActiveRecursively(true);
                }
            }            
        }
        else if(ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_RANK 
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_AWARD)
        {
            // The Prix button shows in the rank and award views whatever the start mode.
            m_StartPrix.SetActiveRecursively(true);
            if (remainGameNum > 0)
            {
                m_JoinMatchCount.SetActiveRecursively(true);
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.VCHANGE_POWER)
        {
            m_SingleTaskRoot.SetActiveRecursively(false);
            m_RacerButton.SetActiveRecursively(false);
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
            {
                m_StartButton_Fighter.SetActiveRecursively(true);
            }
            else
            {
                m_StartButton.SetActiveRecursively(true);
            }
        }

        //显示PVP状态下的玩家头像
        if (isShowBattle)
        {
            // The portrait is set back to the default from Awake, then GetPortraitByID is asked
            // for the opponent's picture by m_OthorID.
            m_PVPRoot.SetActiveRecursively(true);
            m_Portrait.mainTexture = m_DefaultPortrait as Texture;
            ssNetTextureMgr.Instance.GetPortraitByID(ssPvpData.m_PvpInfo.m_OthorID, ref m_Portrait, false);
            //主要是通过动态替换掉精灵提供的图片名来实现的，Pvp开始的另外一张图片
            if (ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_DF)
            {
                // The normal button's BG sprite name swaps between "PKStartButton" and "Start".
                // GM_DF is skipped because the fighter button is separate.
                m_StartButton.transform.Find("BG").GetComponent<UISlicedSprite>().spriteName = "PKStartButton";
            }
        }else
        {
            if (ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_DF)
            {
                m_StartButton.transform.Find("BG").GetComponent<UISlicedSprite>().spriteName = "Start";
            }
        }

        // 3D特效(能量、车头切割等)
        m_Effect0.SetActiveRecursively(false);
        m_Effect1.SetActiveRecursively(false);
        m_Effect2.SetActiveRecursively(false);
        m_Effect3.SetActiveRecursively(false);
        m_Effect2_Fighter.SetActiveRecursively(false);
        m_Effect3_Fighter.SetActiveRecursively(false);
        // Effect0 needs the normal start button to be active. When the star race or fighter button
        // took its place, no idle effect shows.
        if (!isShowBattle && isHaveThisCar && m_StartButton.active)
            m_Effect0.SetActiveRecursively(true);
        if (isShowBattle && isHaveThisCar && m_StartButton.active)
            m_Effect2.SetActiveRecursively(true);
        if (isShowBattle && isHaveThisCar && m_StartButton_Fighter.active)
            m_Effect2_Fighter.SetActiveRecursively(true);

        // Called after the branches, so hiding the task root when there is no task overrides any
        // branch that turned it on.
        UpdateSingleGameTask();

        // The tip is shown again on every rebuild, then hidden when the current racer's level
        // equals the profile's maximum. If GetRacerRTInfo returns null, the tip stays visible.
        m_RacerButtonTips.SetActiveRecursively(true);

        Protocol.RacerInfo racerInfo = ssPlayerInfo.Instance.GetRacerRTInfo(ssPlayerInfo.CurRacerID);
        if (racerInfo != null)
        {
            if (racerInfo.bLevel == ssPlayerProfile.Instance.GetRacerMaxLevel(ssPlayerInfo.CurRacerID))
            {
                m_RacerButtonTips.SetActiveRecursively(false);
            }
        }
    }

    /// <summary>
    /// The heart starts at the top nav's heart world position and ends at the fighter button in
    /// GM_DF, otherwise at the normal start button.
    /// </summary>
    public void FlyHeartToStartButton()
    {
        Vector3 btnSourcePos = MenuComponent<MenuTopNav>.Instance.GetCurrentHeartWorldPos();

        m_FlyHeartAnim.SetActiveRecursively(true);
        uiitemfly.StartPos = btnSourcePos;
        // Clearing IsFinished and stamping LastTime with Time.time lets the fly component run
        // again from the new start.
        uiitemfly.IsFinished = false;
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
        {
            uiitemfly.EndPos = m_StartButton_Fighter.transform.position;
        }
        else
        {
            uiitemfly.EndPos = m_StartButton.transform.position;
        }
        uiitemfly.LastTime = Time.time;
        // Invoke finds the method by its name string, so renaming ShowEffect3 would stop the
        // effect without any compile error.
        Invoke("ShowEffect3", 1f);
        NGUITools.PlaySound(m_Deplete, 1f, 1f);
    }

    /// <summary>
    /// The race mode is read when this runs, one second after the fly starts, not when the fly
    /// began. SendMessage("Play") with default options expects a receiver on the effect object.
    /// </summary>
    public void ShowEffect3()
    {
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
        {
            m_Effect3_Fighter.SetActiveRecursively(true);
            m_Effect3_Fighter.SendMessage("Play");
        }
        else
        {
            m_Effect3.SetActiveRecursively(true);
            m_Effect3.SendMessage("Play");
        }
    }

    //更新单机任务
    public void UpdateSingleGameTask()
    {       
        Protocol.PlayerBaseInfo info = ssPlayerInfo.m_SelfPlayerBaseInfo;
        if (info != null && info.bSingleGameBonusTaskType != 0)
        {
            // The description key is built from the task type, and its placeholder is filled with
            // the formatted threshold. For example, type 2 uses "SingleGameBonusTaskDesc_2".
            string strTask = string.Format(Localization.instance.Get("SingleGameBonusTaskDesc_" + info.bSingleGameBonusTaskType), ssUtil.FmtNum(info.dwSingleGameBonusTaskThreshold));
            string award = string.Empty;
            // Each later non-zero award field overwrites award, so only one award text shows.
            // Experience ratio wins over gold, and gold wins over score ratio. For example, score
            // ratio 5 with gold 100 shows only the gold text.
            if (info.bSingleGameBonusTaskScoreRatio > 0)
            {
                award = string.Format(Localization.instance.Get("SingleGameBonusTaskAwardScoreRatio"), ssUtil.FmtNum(info.bSingleGameBonusTaskScoreRatio));
            }
            if (info.dwSingleGameBonusTaskAwardGold > 0)
            {
                award = string.Format(Localization.instance.Get("SingleGameBonusTaskAwardGold"), ssUtil.FmtNum(info.dwSingleGameBonusTaskAwardGold));
            }
            if (info.bSingleGameBonusTaskExpRatio > 0)
            {
                award = string.Format(Localization.instance.Get("SingleGameBonusTaskAwardExpRatio"), ssUtil.FmtNum(info.bSingleGameBonusTaskExpRatio));
            }
            mTaskObjectiveLabel.text = strTask + " " + award;
            return;
        }
        else
        {
            m_SingleTaskRoot.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// STATE_NULL resets to normal mode with GM_ENDLESS and opens GARAGE. The other states move one
    /// step along the chain toward SHOP, and SHOP starts the game.
    /// </summary>
    void OnQuickStart()
    {
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.STATE_NULL)
        {
            ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
            ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
            return;
        }
        
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE 
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.VCHANGE_POWER)
        {
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
            }
            else if (!ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY))
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.RELAY);
            }
            else
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
            }
            return;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.ARSENAL)
        {
            if (!ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY))
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.RELAY);
            }
            else
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
            }

            //拳击赛相关继续更新惯性提示
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
            {
                if(Garage.Instance)
                    Garage.Instance.Refresh();
            }
            return;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
            return;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
        {
            // When a friend is bound and the relay gold cost is more than the player's gold, a
            // YesNo popup appears. Its "ConfirmStartGame" callback on this gameObject clears the
            // binding and starts. Otherwise the start is requested directly.
            if (ssFriendRelayInfo.dwCurrentBindFriendUID > 0 && ssFriendRelayInfo.wRelayGoldConsume > ssPlayerInfo.Gold)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.YesNo, gameObject, "ConfirmStartGame", string.Empty,
                        Localization.instance.Get("BindFriend_Gold_Not_Enough"));
            }
            else
            {
                ssGameData.RequestStartGame();
            }
            return;
        }             
    }

    //地图赛开始
    void OnStartPrix()
    {
        // The open window is checked against server time. A time after dwEndTime is too late, and
        // a time up to and including dwBeginTime is too early.
        Protocol.MatchInfo info = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
        if (ssUtil.GetCurrentServerTime() > info.dwEndTime)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PrixJoinOverWarning"));
            return;
        }
        else if (ssUtil.GetCurrentServerTime() <= info.dwBeginTime)
        {
            // The wait is begin minus now. For example, begin 1000 and now 940 pass 60 to
            // GetTimeDesc, and now equal to begin passes 0.
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PrixJoinAwayWarning"), ssUtil.GetTimeDesc((int)(info.dwBeginTime - ssUtil.GetCurrentServerTime())));
            return;
        }
        else
        {
            // Race mode is taken from the match's bGamePlay: 2 gives GM_DF, 3 gives GM_STATION,
            // and any other value gives GM_ENDLESS.
            if (info.bGamePlay == 2)
                ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_DF;
            else if (info.bGamePlay == 3)
                ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_STATION;
            else
                ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;

            if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_RANK
                || ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_AWARD)
            {
                // From the rank or award view the flow goes back to GARAGE first, so the player
                // picks a car before going on.
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
                return;
            }
            else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE || 
                ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
            {
                if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
                }
                else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION)
                {
                    // GM_STATION starts straight from GARAGE/MODI and skips arsenal, relay and
                    // shop.
                    StartGame();
                }
                else if (!ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY))
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.RELAY);
                }
                else
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
                }
                return;
            }
            else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.ARSENAL)
            {
                if (!ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY))
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.RELAY);
                }
                else
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
                }

                //拳击赛相关继续更新惯性提示
                if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
                {
                    if(Garage.Instance)
                        Garage.Instance.Refresh();
                }
                return;
            }
            else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY)
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
                return;
            }
            else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
            {
                StartGame();
                return;
            }
        }
    }

    /// <summary>
    /// Checks the selected match's limits before sending the start request. Any failure shows a
    /// popup and sends nothing.
    /// </summary>
    void StartGame()
    {
        //对数据进行预处理
        Protocol.MatchInfo info = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
        Protocol.MatchCondition condition = info.stMatchCondition;
        // The "no games left" popup triggers only on exactly zero.
        if (info.nRemainGameNum == 0)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PrixMaxGameNum"));
            return;
        }
        bool bCheckCar = false;

        bool bHaveLimitCarType = false;
        // Only the first bLimitCarNum entries of LimitCarID are checked. A car limit fails only
        // when that list is not empty and none of its ids is found by QueryVehicleInfo.
        for (int i = 0; i < condition.bLimitCarNum; i++)
        {
            if (ssVehicleData.QueryVehicleInfo(condition.LimitCarID[i], true) != null)
            {
                bHaveLimitCarType = true;
            }
        }
        if (!bHaveLimitCarType && condition.bLimitCarNum > 0)
        {
            bCheckCar = true;
        }

        bool bHaveLimitCarRateType = false;
        // Bits 0 to 3 of dwLimitCarRateFlag each name a rate. For example, flag 5 (binary 0101)
        // checks rates 0 and 2. Any non-zero flag with no match fails, including a flag that only
        // has bits above 3 set.
        for (int i = 0; i < 4; i++)
        {
            if (((int)condition.dwLimitCarRateFlag & (1 << i)) != 0
                && ssVehicleData.QueryVehicleInfoWithRate((byte)i) != null)
            {
                bHaveLimitCarRateType = true;
            }
        }
        if (!bHaveLimitCarRateType && condition.dwLimitCarRateFlag != 0)
        {
            bCheckCar = true;
        }

        if (bCheckCar)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PirxConditionError"));
            return;
        }
        else
        {
            // This is the same relay gold check as the SHOP branch of OnQuickStart.
            if (ssFriendRelayInfo.dwCurrentBindFriendUID > 0 && ssFriendRelayInfo.wRelayGoldConsume > ssPlayerInfo.Gold)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.YesNo, gameObject, "ConfirmStartGame", string.Empty,
                        Localization.instance.Get("BindFriend_Gold_Not_Enough"));
            }
            else
            {
                ssGameData.RequestStartGame();
            }
            return;
        }
    }

    //世界pvp赛开始
    void OnStartMatch()
    {
        // Race mode comes from the current world PVP entry: bGamePlay 2 gives GM_DF, anything else
        // gives GM_ENDLESS. The navigation chain below matches OnQuickStart.
        if (ssWorldPVPData.m_WorldPVPList[ssWorldPVPData.m_CurrentWorldPVPIndex].bGamePlay == 2)
            ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_DF;
        else
        {
            ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
        }
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE ||
            ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
        {
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
            }
            else if (!ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY))
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.RELAY);
            }
            else
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
            }
            return;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.ARSENAL)
        {
            if (!ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY))
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.RELAY);
            }
            else
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
            }

            //拳击赛相关继续更新惯性提示
            if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
            {
                if(Garage.Instance)
                    Garage.Instance.Refresh();
            }
            return;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
            return;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
        {
            // A gold toll above zero takes priority. Otherwise the trophy toll is used, and it may
            // be zero.
            Protocol.ENMPAYTYPE pay = Protocol.ENMPAYTYPE.EPT_PAY_TROPHY;
            uint pay_amount = 0;
            if (ssWorldPVPData.m_WorldPVPList[ssWorldPVPData.m_CurrentWorldPVPIndex].dwGoldToll > 0)
            {
                pay = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
                pay_amount = ssWorldPVPData.m_WorldPVPList[ssWorldPVPData.m_CurrentWorldPVPIndex].dwGoldToll;
            }
            else
            {
                pay_amount = ssWorldPVPData.m_WorldPVPList[ssWorldPVPData.m_CurrentWorldPVPIndex].dwTrophyToll;
            }
            // If CanAffordCost is false, this handler does nothing more. If it is true, the join
            // request goes out and the view switches to WORLD_PVP_MATCH.
            if (ssItemData.CanAffordCost(pay, (int)pay_amount))
            {
                ssWorldPVPData.RequestReqJoinMatch(ssWorldPVPData.m_CurrentWorldPVPMatchID);
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_MATCH);
            }
            return;
        }
    }

    void OnRacerButton()
    {
        // Stores 1 under "IsShowRacerButtonTips" and records the current state in
        // MenuTopNav.m_StateFrom before switching to RACER.
        PlayerPrefs.SetInt("IsShowRacerButtonTips", 1);
        MenuTopNav.m_StateFrom = ViewGarage.m_CurrentUIState;
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.RACER);
        RedPoint.Touch("RacerButton", false);
    }

    /// <summary>
    /// Callback for the YesNo popup. Setting dwCurrentBindFriendUID to zero drops the bound friend,
    /// so the relay gold condition no longer applies to this start.
    /// </summary>
    void ConfirmStartGame()
    {
        ssFriendRelayInfo.dwCurrentBindFriendUID = 0;
        ssGameData.RequestStartGame();
    }

    /// <summary>
    /// Reached from the ARSENAL level-info entry shown for GM_STATION, and goes to SELECT_LEVEL.
    /// </summary>
    void OnFighterToLevelInfo()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SELECT_LEVEL);
    }

    /// <summary>
    /// Reached from the GARAGE/MODI level-info entry shown for GM_STATION, with the same
    /// SELECT_LEVEL target.
    /// </summary>
    void OnGarageToLevelInfo()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SELECT_LEVEL);
    }
}
