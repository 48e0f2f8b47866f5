/*
 * Shows another player's profile in the garage UI and lets the user message non-friends. Open
 * resets the panel and sends two requests: one for the player's visible info and one for last
 * week's world rank. ResponseGetPlayerInfo stores the info in the static m_PlayerInfo, builds the
 * car lists with this week's best-score vehicle first, and switches the garage view to
 * PLAYER_INFO. RebuildWidget then fills the labels, portrait, experience bar, crowns, racer class
 * and world rank badge from that info. OnLeft and OnRight step through the cars, and the message
 * handlers run from OnSendMessage to OnSubMsg2 to the server reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol;

public class MenuPlayerInfo : MenuComponent<MenuPlayerInfo> {
    private const string VEHICLE_NAME_KEYPREFIX = "Thing_Name_";

    public GameObject m_VipFlag;
    
    // hint for sended
    public  GameObject      m_objSendedMsgIcon;

    //temp save player data
    public static PlayerVisibleBaseInfo m_PlayerInfo = null;

    /// <summary>
    /// Index into m_CarListSort. A successful info response resets it to 0, and OnLeft/OnRight wrap
    /// it around the ends.
    /// </summary>
    private int m_CurrentCarIndex = 0;
    /// <summary>
    /// Localized default message picked at random by OnSendMessage. OnSubMsg2 will not send text
    /// equal to it.
    /// </summary>
    private string DefaultMsgThisTime;

	public GameObject m_TipsNewVersion;

    //留存车辆信息
	private Dictionary<uint, Protocol.VehicleRefit> m_CarList = new Dictionary<uint, Protocol.VehicleRefit>();
    /// <summary>
    /// Display order of the mapped vehicle IDs whose refit data sits in m_CarList. When the player
    /// has one, this week's best-score vehicle comes first.
    /// </summary>
    private List <uint> m_CarListSort = new List<uint>();

    public UILabel          NameLabel;
    public UITexture        Portrait;
    /// <summary>
    /// Fallback portrait, taken from Portrait in Awake and put back before each portrait fetch.
    /// </summary>
    private Texture         DefaultPortrait;

    public UILabel          ScoreLabel;
    public UILabel NoScoreLabel;
    public UILabel          LevelLabel;
    public UILabel          Rate;
    public UIFilledSprite   ExpProgress;
    public UIDraggablePanel ContentPanel;
    public GameObject       ContentGo;
    public UIGrid           ContentGrid;

    public UIToggleSwitch   m_Switch1;
    public UIToggleSwitch   m_Switch2;

    public Color            SelColor;

    /// <summary>
    /// Sends still allowed, as passed to Open. A successful send lowers it, and it decides whether
    /// SendMsgBtn is shown.
    /// </summary>
    private int             RemainSendMsgCount;
    private uint            PlayerID;

    public GameObject       InputDlg;
    public UIInput          input;
    public UILabel InputMsgLabel;
    public GameObject SendMsgBtn;

    public GameObject m_Crown;
    public UILabel m_Crown1;
    public UILabel m_Crown2;
    public UILabel m_Crown3;
    public UILabel m_CarParam1;
    public UILabel m_CarParam2;
    public UILabel m_CarParam3;
    public UILabel m_CarLv1;
    public UILabel m_CarLv2;
    public UILabel m_CarLv3;

    public GameObject m_objNormalCarInfo;
    public GameObject m_objRCarInfo;

    public UILabel m_RCarLevel;
    public UILabel m_CarName;
    public UISprite m_CarClass;
    public UISprite m_CarClassFlag;

    public UILabel m_Longest;

	/// <summary>
	/// Picks the portrait source in RebuildWidget: the profile's URL when true, the player ID
	/// otherwise.
	/// </summary>
	bool mbStranger;

    /// <summary>
    /// When true, RebuildWidget hides the whole crown group.
    /// </summary>
    bool m_bWorldRank;

    public UISprite m_RacerClass;
    public UILabel m_RacerClassText;
    public GameObject m_HonorButton;
    public GameObject m_MatchReportButton;

    public GameObject m_WorldRankPanel;

    [HideInInspector]
    public void Open(uint ID, ViewGarage.UIState from, int remainSendMsgCount = 0, bool bStranger = false, bool bWorldRank = false) {
        MenuTopNav.m_StateFrom = from;
        m_PlayerInfo = null;
        m_CarList.Clear();
        m_CarListSort.Clear();
		mbStranger = bStranger;
        m_bWorldRank = bWorldRank;
        Portrait.mainTexture = DefaultPortrait;
        PlayerID = ID;
        RemainSendMsgCount = remainSendMsgCount;
        RequestGetPlayerInfo();
        RequestGetPlayerLastWorldRankInfo();
    }

    /// <summary>
    /// Takes the texture only once, so the texture set on Portrait in the scene stays the fallback
    /// even after remote portraits replace it.
    /// </summary>
    void Awake() {
        if (DefaultPortrait == null) {
            DefaultPortrait = Portrait.mainTexture;
        }
    }

    private void RefreshVehicle() {
        // An index outside m_CarListSort, such as with an empty car list, is only logged and
        // nothing else is refreshed.
        if (m_CarListSort.Count <= m_CurrentCarIndex)
        {
            ssLogger.Log("CarIndex = " + m_CurrentCarIndex + " do not exist!!!");
            return;
        }
        uint vehicleID = m_CarListSort[m_CurrentCarIndex];
        // A vehicle ID missing from the local m_ThingData table turns on m_TipsNewVersion, hides
        // the name, class and level labels, and returns early.
        bool bNewVersionCar = !ssPlayerProfile.Instance.m_ThingData.ContainsKey(vehicleID);
        m_TipsNewVersion.SetActiveRecursively(bNewVersionCar);
        m_CarName.gameObject.SetActiveRecursively(!bNewVersionCar);
        m_CarClass.gameObject.SetActiveRecursively(!bNewVersionCar);
        m_CarParam1.gameObject.SetActiveRecursively(!bNewVersionCar);
        m_CarParam2.gameObject.SetActiveRecursively(!bNewVersionCar);
        m_CarParam3.gameObject.SetActiveRecursively(!bNewVersionCar);
        m_CarLv1.gameObject.SetActiveRecursively(!bNewVersionCar);
        m_CarLv2.gameObject.SetActiveRecursively(!bNewVersionCar);
        m_CarLv3.gameObject.SetActiveRecursively(!bNewVersionCar);
        // The class flag is hidden in every case here, even though its sprite is set below.
        m_CarClassFlag.gameObject.SetActiveRecursively(false);
        if (bNewVersionCar)
        {
            return;
        }
        if (m_CarListSort != null && m_CarListSort.Count > m_CurrentCarIndex)
        {
            // vehicle exist
            m_CarName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[vehicleID].szName);
            sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[vehicleID].chRate;
            VEHICLE_TYPE type = (VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[vehicleID].bVehicleType;
            // Sprite name from type and rate. For example, rate 3 gives "ClassR3" for an R-shape
            // car, "ClassT3" for a transformer and "Class3" for any other type.
            string spriteName = "Class" + rate.ToString();
            if (type == VEHICLE_TYPE.VET_RSHAPE_CAR ) 
            {
                spriteName = "ClassR" + rate.ToString();
            }
            else if (type == VEHICLE_TYPE.VET_TRANSFOMER)
            {
                spriteName = "ClassT" + rate.ToString();
            }
            m_CarClass.spriteName = spriteName;
            m_CarClassFlag.spriteName = "ClassFlag" + rate.ToString();
            if (m_CarList.ContainsKey(vehicleID) )
            {
                VehicleRefit refit = m_CarList[vehicleID];
                if (type == VEHICLE_TYPE.VET_NORMAL)
                {
                    //普通改装
                    m_objNormalCarInfo.SetActiveRecursively(true);
                    m_objRCarInfo.SetActiveRecursively(false);
                    // Component levels are zero-based in the refit data, so a stored 0 shows as
                    // "Lv1".
                    m_CarLv1.text = "Lv" + (refit.szComponentLevel[0] + 1);
                    m_CarLv2.text = "Lv" + (refit.szComponentLevel[1] + 1);
                    m_CarLv3.text = "Lv" + (refit.szComponentLevel[2] + 1);
                }
                else
                {
                    m_objNormalCarInfo.SetActiveRecursively(false);
                    m_objRCarInfo.SetActiveRecursively(true);
                    // Non-normal vehicles show the single refit level as stored, with no +1.
                    m_RCarLevel.text = "Lv" + refit.bRefitLevel;
                }
                
            }
            else
            {
                ssLogger.Log("Vehicle " + vehicleID + " not exist!!");
                return;
            }
        }
        else
        {
            ssLogger.Log("CarIndex = " + m_CurrentCarIndex + " do not exist!!!");
        }

    }

    public override void RebuildWidget() {



        int score = 0;
        int level = 0;

        // hint
        m_objSendedMsgIcon.SetActiveRecursively(false);

        PlayerVisibleBaseInfo playerData = m_PlayerInfo;

        // For the local player or a friend, the send button is hidden and the crown is moved to x
        // = 50. For anyone else the crown sits at the origin, and the button shows only while
        // sends remain.
        if (PlayerID == ssPlayerInfo.ID || ssFriendData.m_FriendList.ContainsKey(PlayerID))
        {
            SendMsgBtn.SetActiveRecursively(false);
            m_Crown.transform.Find("Crown").localPosition = new Vector3(50, 0, 0);
        }
        else
        {
            m_Crown.transform.Find("Crown").localPosition = Vector3.zero;
            if (RemainSendMsgCount > 0)
            {
                SendMsgBtn.SetActiveRecursively(true);
            }
            else
            {
                SendMsgBtn.SetActiveRecursively(false);
            }
        }
        m_Longest.text = string.Format(Localization.instance.Get("MaxSingleGameMileage"), ssUtil.FmtNum(m_PlayerInfo.dwMaxSingleGameMileage));
        m_Crown1.text = m_PlayerInfo.dwWeekGoldCrownCount.ToString();
        m_Crown2.text = m_PlayerInfo.dwWeekSilverCrownCount.ToString();
        m_Crown3.text = m_PlayerInfo.dwWeekBronzeCrownCount.ToString();

        //赛车信息
        RefreshVehicle();

        NameLabel.text = StringUtility.UTF8BytesToString(ref playerData.szName);

        // Best single-game score, cast to int. A value of 0 or less shows NoScoreLabel instead.
        score = (int)playerData.dwMaxSingleGameScore;

        Int64 fillAmount = (Int64)playerData.ullExp;

        level = ssPlayerProfile.Instance.CalcLevel(fillAmount);
        LevelLabel.text = level.ToString();

        // Fraction of the way between the current and next level thresholds. For example, if
        // GetExp(level) = 1000, GetExp(level + 1) = 2000 and exp = 1500, the fill is 0.5 and Rate
        // shows "50%".
        ExpProgress.fillAmount = (float)((fillAmount - ssPlayerProfile.Instance.GetExp(level))) / (float)(ssPlayerProfile.Instance.GetExp(level + 1) - ssPlayerProfile.Instance.GetExp(level));

        Rate.text = Mathf.RoundToInt(ExpProgress.fillAmount * 100) + "%";

        if (score > 0)
        {
            NoScoreLabel.enabled = false;
            ScoreLabel.enabled = true;
            ScoreLabel.text = ssUtil.FmtNum(score);
        }
        else
        {
            NoScoreLabel.enabled = true;
            ScoreLabel.enabled = false;
        }

        InputDlg.SetActiveRecursively(false);

		// Reset to the default before asking ssNetTextureMgr for this player's portrait, so the
		// previous player's picture is not the starting state.
		Portrait.mainTexture = DefaultPortrait;
		if (mbStranger) {
			ssNetTextureMgr.Instance.GetPortraitByUrl( StringUtility.UTF8BytesToString(ref playerData.szPlayerPotraitURL), PlayerID, ref Portrait,false);
		}else {
			ssNetTextureMgr.Instance.GetPortraitByID(PlayerID,ref Portrait,false);
		}

        if (m_bWorldRank)
        {
            m_Crown.SetActiveRecursively(false);
        }

        // This branch only hides the VIP flag; a VIP level above zero leaves the flag as it
        // already is.
        if (m_PlayerInfo.bVipLevel > 0)
        {
        }
        else
        {
            m_VipFlag.SetActiveRecursively(false);
        }


        // Both keys come from the honor title ID. For example, ID 2 gives sprite "Racer_Class2"
        // and text key "RacerClass_2".
        m_RacerClass.spriteName = "Racer_Class" + playerData.bMatchHonorTitleID;
        m_RacerClass.MakePixelPerfect();
        m_RacerClassText.text = Localization.instance.Get("RacerClass_" + playerData.bMatchHonorTitleID);


        // The cheat report button appears only when the panel was opened from PRIX_RANK and shows
        // someone other than the local player.
        if (MenuTopNav.m_StateFrom == ViewGarage.UIState.PRIX_RANK
            && PlayerID != ssPlayerInfo.ID)
        {
            m_MatchReportButton.SetActiveRecursively(true);
        }
        else
        {
            m_MatchReportButton.SetActiveRecursively(false);
        }

        // The honor button is hidden while the arena close tag is set. Nothing in this method
        // shows it again.
        if(ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_ARENA))
        {
            m_HonorButton.gameObject.SetActiveRecursively(false);
        }

        // Uses whatever ssWorldRankData currently holds for PlayerID.
        UpdateWorldRank();
    }

    /// <summary>
    /// Puts the selected car into the garage as a sketch car once the profile has loaded.
    /// </summary>
    protected override void AfterVisible() {
        if (m_PlayerInfo != null && m_CurrentCarIndex < m_CarListSort.Count) {
            // A profile with no cars shows no sketch car.
            Garage.Instance.ShowSketchCar(m_CarListSort[m_CurrentCarIndex]);
        }
    }

    /// <summary>
    /// Drops the portrait texture. The sketch car is hidden only if a profile had loaded, matching
    /// the check in AfterVisible.
    /// </summary>
    protected override void AfterInvisible() {
        Portrait.mainTexture = null;
        if (m_PlayerInfo != null)
        {
            Garage.Instance.HideSketchCar();
        }
    }

    void OnSelectVehicle(GameObject sender) {
    }

    /// <summary>
    /// Sends the info request for PlayerID with ResponseGetPlayerInfo as the callback, then shows a
    /// loading overlay that the response releases first.
    /// </summary>
    public void RequestGetPlayerInfo() {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GET_VISIBLE_INFO);

        CSReqGetPlayerVisibleInfoPara sendPara = msg.stMsgPara.stReqGetPlayerVisibleInfoPara;

        sendPara.dwUID = PlayerID;

        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseGetPlayerInfo));
        MenuLoading.Create(string.Empty);
    }

    void ResponseGetPlayerInfo(CSMsgResult result, CSMsg msg) {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError) {
            CSResGetPlayerVisibleInfoPara resultPara = msg.stMsgPara.stResGetPlayerVisibleInfoPara;
            if (ssUtil.IsSuccessfulResponse(resultPara.stResultInfo))
            {
                // The car lists and index are rebuilt from scratch on each successful response.
                m_PlayerInfo = msg.stMsgPara.stResGetPlayerVisibleInfoPara.stInfo;
                m_CarList.Clear();
                m_CarListSort.Clear();
                m_CurrentCarIndex = 0;
                for (ushort i = 0; i < m_PlayerInfo.stVehicleRefitDisplayInfo.wVehicleRefitNum; i++)
                {
                    VehicleRefit refitData = m_PlayerInfo.stVehicleRefitDisplayInfo.astVehicleRefit[i];
                    // The base vehicle ID and rate are mapped to one key. That key is used in both
                    // collections, in the profile lookups and in ShowSketchCar. If two refits map
                    // to the same key, the list holds it twice and the dictionary keeps the last
                    // one.
                    uint refitVehicleID = ssVehicleInfo.MappingID(refitData.dwVehicleID, refitData.bRate);
                    m_CarListSort.Add(refitVehicleID);
                    m_CarList[refitVehicleID] = refitData;
                }
                // Moves this week's best-score vehicle to the front. For example, [A, B, C] with
                // best C becomes [C, A, B].
                if (m_CarListSort.Contains(m_PlayerInfo.dwMaxSingleGameScoreVehicleThisWeek))
                {
                    m_CarListSort.Remove(m_PlayerInfo.dwMaxSingleGameScoreVehicleThisWeek);
                    m_CarListSort.Insert(0, m_PlayerInfo.dwMaxSingleGameScoreVehicleThisWeek);

                }
                // The view switches only after the lists are complete. A failed result shows the
                // server's tip in a popup, and a transport error goes to the network default
                // handler.
                ViewGarage.Instance.SetUIState( ViewGarage.UIState.PLAYER_INFO );
            } else {

                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resultPara.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// The world rank request takes a list, here holding just this player.
    /// </summary>
    void RequestGetPlayerLastWorldRankInfo()
    {
        List<uint> playerIDList = new List<uint>();
        playerIDList.Add(PlayerID);
        ssWorldRankData.RequestGetPlayerLastWorldRankInfo(playerIDList);
    }

    void ClearContent() {
        
    }

    /// <summary>
    /// Sends only non-empty text that differs from the random default message chosen in
    /// OnSendMessage. Anything else is ignored.
    /// </summary>
    void OnSubMsg2()
    {
        if (!string.IsNullOrEmpty(InputMsgLabel.text) && InputMsgLabel.text != DefaultMsgThisTime)
        {
            OnSubmitMessage(InputMsgLabel.text);
        }
        else
        {
        }
    }

    /// <summary>
    /// Sends the text as UTF-8 to PlayerID, then closes the dialog, shows the crown and hides the
    /// button before the reply arrives. ResponseSendMsg2Stranger then either shows the sent icon or
    /// brings the button back.
    /// </summary>
    void OnSubmitMessage(string inputString)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_SEND_MSG_TO_STRANGER);
        CSReqSendMsgToStrangerPara sendPara = msg.stMsgPara.stReqSendMsgToStrangerPara;
        sendPara.dwDstUID = PlayerID;
        StringUtility.StringToUTF8Bytes(inputString, ref sendPara.szMsg);
        Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseSendMsg2Stranger));

        InputDlg.SetActiveRecursively(false);
        m_Crown.SetActiveRecursively(true);
        SendMsgBtn.SetActiveRecursively(false);
    }

    /// <summary>
    /// On success it lowers the remaining count, hides the crown and button, shows the sent icon
    /// and, if a MenuLocation exists, lowers its count for this player. On any failure it brings
    /// back the button and crown.
    /// </summary>
    public void ResponseSendMsg2Stranger(CSMsgResult result, CSMsg msg) {
        if (result == CSMsgResult.NoError) {
            CSResSendMsgToStrangerPara resultInfo = msg.stMsgPara.stResSendMsgToStrangerPara;
            if (ssUtil.IsSuccessfulResponse(resultInfo.stResultInfo))
            {
                RemainSendMsgCount--;
                InputDlg.SetActiveRecursively(false);
                m_Crown.SetActiveRecursively(false);
                SendMsgBtn.SetActiveRecursively(false);
                m_objSendedMsgIcon.SetActiveRecursively(true);

                if (MenuLocation.HasInstance)
                {
                    MenuLocation menu = MenuLocation.Instance;
                    menu.ReduceSendCount(PlayerID);
                }
            }
            else
            {
                SendMsgBtn.SetActiveRecursively(true);
                InputDlg.SetActiveRecursively(false);
                m_Crown.SetActiveRecursively(true);
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resultInfo.stResultInfo));
            }
        }
        else
        {
            SendMsgBtn.SetActiveRecursively(true);
            InputDlg.SetActiveRecursively(false);
            m_Crown.SetActiveRecursively(true);
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// With no sends left it only hides the button. Otherwise it opens the input dialog and picks a
    /// default message.
    /// </summary>
    void OnSendMessage() {
        Localization loc = Localization.instance;
        if (RemainSendMsgCount <= 0)
        {
            SendMsgBtn.SetActiveRecursively(false);
        }
        else
        {
            InputDlg.SetActiveRecursively(true);
            // DefaultMsgCount is a localized number. Random.Range with ints excludes the upper
            // bound, so a count of 5 picks DefaultMsg0 through DefaultMsg4.
            int DefaulMsgCount = int.Parse(loc.Get("DefaultMsgCount"));
            int randomMsgIndex = UnityEngine.Random.Range(0, DefaulMsgCount);
            DefaultMsgThisTime = Localization.instance.Get("DefaultMsg" + randomMsgIndex);
            m_Crown.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Steps to the previous car, wrapping from the first to the last. With three cars, index 0
    /// becomes 2. The sketch car is updated before the labels.
    /// </summary>
    void OnLeft()
    {
        if (m_CarListSort.Count == 0)
        {
            return;
        }
        m_CurrentCarIndex--;
        if (m_CurrentCarIndex < 0)
        {
            m_CurrentCarIndex = m_CarList.Count - 1;

        }
        Garage.Instance.ShowSketchCar(m_CarListSort[m_CurrentCarIndex]);
        RefreshVehicle();
    }
    
    /// <summary>
    /// Steps to the next car, wrapping past the last. With three cars, index 2 becomes 0.
    /// </summary>
    void OnRight()
    {
        if (m_CarListSort.Count == 0)
        {
            return;
        }
        m_CurrentCarIndex++;
        if (m_CurrentCarIndex >= m_CarList.Count)
        {
            m_CurrentCarIndex = 0;
        }
        Garage.Instance.ShowSketchCar(m_CarListSort[m_CurrentCarIndex]);
        RefreshVehicle();
    }

    void OnMedal() {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.MEDAL);
    }

    void OnHonor()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_HONOR);
    }

    /// <summary>
    /// Reports PlayerID for the match currently selected in ssPrixData. The four numeric arguments
    /// are zero and the callback is null.
    /// </summary>
    void OnReport()
    {
        ssPrixData.RequestReportMatchCheat(ssPrixData.m_CurrentSelectedMatchID,
            PlayerID, 0, 0, 0, 0, null);
    }


    /// <summary>
    /// 更新世界排行榜信息
    /// </summary>
    public void UpdateWorldRank()
    {
        // The panel starts hidden. It stays hidden when the panel was opened from PRIX_RANK, or
        // when last week's rank falls outside 1 to 1500, which includes 0 and negative values.
        long lastWeekRank = ssWorldRankData.GetPlayerWorldRankLastWeek(this.PlayerID);
        m_WorldRankPanel.gameObject.SetActiveRecursively(false);
        if (MenuTopNav.m_StateFrom == ViewGarage.UIState.PRIX_RANK)
        {
            return;
        }

        // The panel needs children named "Icon" and "Label" holding these components.
        UISprite icon = m_WorldRankPanel.transform.FindChild("Icon").GetComponent<UISprite>();
        UILabel label = m_WorldRankPanel.transform.FindChild("Label").GetComponent<UILabel>();

        string iconSprite = null;
        string labelSprite = null;

        // Tiers are 1, 2–50, 51–200, 201–500 and 501–1500. For example, rank 120 gives sprite
        // "WorldRankIcon_3" and the localized "WorldRank_3".
        if (lastWeekRank == 1)
        {
            iconSprite = "WorldRankIcon_1";
            labelSprite = "WorldRank_1";
        }
        else if (lastWeekRank >= 2 && lastWeekRank <= 50)
        {            
            iconSprite = "WorldRankIcon_2";
            labelSprite = "WorldRank_2";
        }
        else if (lastWeekRank >= 51 && lastWeekRank <= 200)
        {
            iconSprite = "WorldRankIcon_3";
            labelSprite = "WorldRank_3";
        }
        else if (lastWeekRank >= 201 && lastWeekRank <= 500)
        {
            iconSprite = "WorldRankIcon_4";
            labelSprite = "WorldRank_4";
        }
        else if (lastWeekRank >= 501 && lastWeekRank <= 1500)
        {
            iconSprite = "WorldRankIcon_5";
            labelSprite = "WorldRank_5";
        }

        if (iconSprite != null)
        {
            icon.spriteName = iconSprite;
            icon.MakePixelPerfect();
            label.text = Localization.instance.Get(labelSprite);
            m_WorldRankPanel.gameObject.SetActiveRecursively(true);
        }
    }

}
