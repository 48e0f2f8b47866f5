/*
 * Drives one reusable row of the friend ranking list. Init resets the row, stores the friend's
 * data and page offset, and calls Reflesh. Reflesh fills in the name, score, vehicle class,
 * backgrounds, PVP and gift buttons, VIP mark and world-rank icon, and writes a numeric sort key
 * into the GameObject name. On each LateUpdate the row compares its position with the grandparent
 * clip panel. It then hides its children or restores them from a snapshot taken on the first
 * LateUpdate after Reset. When a row comes into view, it redraws its rank and requests its
 * portrait once.
 */
using UnityEngine;
using System;

public class ItemFriend : MonoBehaviour
{	
	/// <summary>
	/// Equals the largest 32-bit unsigned value; it shifts last-week scores below zero in the
	/// numeric name key.
	/// </summary>
	const long MaxScore = 4294967295;
	/// <summary>
	/// Seconds the send-time countdown stays visible after it is opened.
	/// </summary>
	const float ShowSendTime = 2.0f;
	/// <summary>
	/// When the local player owns this item, goSpeBackGround replaces the self background.
	/// </summary>
	const int SpeBackGroundItemId = 30001;

	Protocol.PlayerVisibleBaseInfoForFriendList m_VisibleInfo;
	
    /// <summary>
    /// Zero-based position within the current page; UpdateRank adds startRankIndex to it.
    /// </summary>
    public int RankIndex;
    public UILabel score;
    public UILabel lastWeekScore;
    public GameObject nonScore;
    public UILabel nextSendTime;
    public UISprite nextSendBK;
    public GameObject m_PVPTips;
    public GameObject m_ButtonPass;
    public GameObject m_ButtonPVP;

    public UITexture uiPortrait;
    public bool enablePVP = true;
    public bool enableGift = true;

    [HideInInspector]
    public uint UID;
    /// <summary>
    /// bShowSendTime gates UpdateNextSendTime, and lastShowSendTime marks when the ShowSendTime
    /// window started.
    /// </summary>
    private bool bShowSendTime;
    private float lastShowSendTime;
	
	public GameObject m_OtherBackGround;
	public GameObject m_SelfBackGround;

    /// <summary>
    /// Keeps the prefab's portrait texture so that Reset can restore it on a reused row, and caches
    /// the transform that every child lookup uses.
    /// </summary>
    void Awake()
    {
        if (uiPortrait != null)
        {
            defaultPortrait = uiPortrait.mainTexture;
        }

    	ShowHideSendTime(false);
		m_PVPTips.SetActiveRecursively(false);
		
		selfTrans = transform;
	}

    /// <summary>
    /// The shown rank is RankIndex + startRankIndex + 1, minus one when startRankIndex is positive.
    /// For example, RankIndex 2 on the first page gives 3, and RankIndex 2 with startRankIndex 10
    /// gives 12. Ranks up to 3 also show a crown named by RankIndex + startRankIndex, so rank 1 on
    /// the first page uses FriendCrown0.
    /// </summary>
    void UpdateRank()
    {
		int curRankIndex = RankIndex + startRankIndex + 1;
        if (startRankIndex > 0)
            curRankIndex--;

        if (curRankIndex <= 3)
        {
            selfTrans.Find("RankMask").gameObject.SetActiveRecursively(true);
            selfTrans.Find("RankMask").GetComponent<UISprite>().spriteName = ("FriendCrown" + (RankIndex + startRankIndex).ToString());
            selfTrans.Find("Rank").GetComponent<UILabel>().text = curRankIndex.ToString();
        }
        else
        {
            selfTrans.Find("Rank").gameObject.SetActiveRecursively(true);
            selfTrans.Find("Rank").GetComponent<UILabel>().text = curRankIndex.ToString();
            selfTrans.Find("RankMask").gameObject.SetActiveRecursively(false);
        }
    }
    /// <summary>
    /// On the local player's own row, RankIndex + 1 (without the page offset) is stored as the last
    /// rank before the rank is redrawn.
    /// </summary>
    void OnOrderChange(int newOrder)
    {
        RankIndex = newOrder;

        if (UID == ssPlayerInfo.ID)
        {
            ssPlayerInfo.Instance.m_LastRank = RankIndex + 1;
        }

        UpdateRank();
    }

    /// <summary>
    /// Formats seconds as h:mm:ss, mm:ss or ss. Hours are unpadded and appear only when non-zero,
    /// and minutes appear when non-zero or when hours come before them. For example, 3725 gives
    /// 1:02:05, 3605 gives 1:00:05, 65 gives 01:05 and 45 gives 45.
    /// </summary>
    private string ConvertSeconds2String(int seconds)
    {
        string TimeString = String.Empty;

        int hour = 0, minute = 0, second = 0;

        hour = seconds / 3600;
        if (hour > 0)
        {

            TimeString += hour.ToString() + ":";
        }

        minute = (seconds - hour * 3600) / 60;
        if (minute > 0)
        {
            if (minute > 9)
            {
                TimeString += minute.ToString() + ":";
            }
            else
            {
                TimeString += "0" + minute.ToString() + ":";
            }
        }
        else if (hour > 0)
        {
            TimeString += "00:";
        }


        second = seconds % 60;
        if (second > 9)
        {
            TimeString += second.ToString();
        }
        else
        {
            TimeString += "0" + second.ToString();
        }
        return TimeString;
    }

    /// <summary>
    /// Showing the countdown hides nextSendBK and restarts the window from Time.time; hiding it
    /// does the reverse. Either UI reference may be unassigned.
    /// </summary>
    public void ShowHideSendTime(bool bShow)
    {
        bShowSendTime = bShow;
        if (bShow)
            lastShowSendTime = Time.time;

        if (nextSendBK != null)
            nextSendBK.enabled = !bShow;
        if (nextSendTime != null)
            nextSendTime.enabled = bShow;
    }

    public void ShowPVPTips()
    {
    	lastShowSendTime = Time.realtimeSinceStartup;
		m_PVPTips.SetActiveRecursively( true );
    }
	
	/// <summary>
	/// Hides the PVP tip once more than ShowSendTime seconds have passed since lastShowSendTime; it
	/// has an effect only when called.
	/// </summary>
	public void UpdatePVPTips()
	{
		if( Time.time - lastShowSendTime > ShowSendTime )
		{
			m_PVPTips.SetActiveRecursively( false );
		}
	}

    /// <summary>
    /// Does nothing while the countdown is closed, so a call from ReflashHeartOrPVP never opens it.
    /// The countdown closes once the window has passed or when time is zero or below.
    /// </summary>
    public void UpdateNextSendTime(int time)
    {
        if (!bShowSendTime || nextSendTime == null)
            return;
		
            if (Time.time - lastShowSendTime > ShowSendTime)
            {
                ShowHideSendTime(false);
                return;
            }

        if (time > 0)
        {
            nextSendTime.text = ConvertSeconds2String(time);
        }
        else
        {
            ShowHideSendTime(false);
        }
    }
	
	/// <summary>
	/// Looked up on the grandparent transform and cleared by Reset. While no panel is found, each
	/// access tries the lookup again.
	/// </summary>
	UIPanel _ClipPanel;
	UIPanel ClipPanel
	{
		get
		{
			if( _ClipPanel == null && selfTrans.parent != null && selfTrans.parent.parent != null )
				_ClipPanel = selfTrans.parent.parent.GetComponent<UIPanel>();
			return _ClipPanel;
		}
	}
	
	/// <summary>
	/// The value clipRange.y minus the row's local y must lie between -Margin and clipRange.w +
	/// Margin. For example, with y 0 and w 400, a row at -550 gives 550: that is out of range with
	/// Margin 100 (limit 500) but in range with 300 (limit 700). Without a clip panel, every row
	/// counts as in range.
	/// </summary>
	public bool InRange( float Margin = 100 )
	{
		if( ClipPanel == null )
			return true;
		
		float CenterY = ClipPanel.clipRange.y - selfTrans.localPosition.y;
		if( CenterY > -Margin && CenterY < ( ClipPanel.clipRange.w + Margin ) )
			return true;
		
		return false;
	}
	
	UnityEngine.Texture defaultPortrait;
	Transform selfTrans;
	ssUtil.PortraitStatus portraitStatus = ssUtil.PortraitStatus.PortraitNone;
	
	/// <summary>
	/// The status is marked before the request, so repeated calls from ActiveChildren ask for the
	/// portrait only once per Reset. The request uses playerID, which Reflesh sets.
	/// </summary>
	public void RequestDownloadPortrait()
	{
		if(uiPortrait != null && portraitStatus == ssUtil.PortraitStatus.PortraitNone )
		{
			portraitStatus = ssUtil.PortraitStatus.PortraitDone;
			ssNetTextureMgr.Instance.GetPortraitByID( playerID, ref uiPortrait , false ) ;
		}
	}	
	
	[HideInInspector]
	public uint playerID;
	int startRankIndex = 0;


	/// <summary>
	/// Runs only on the friend rank panel. Rows hide outside a 300 margin and show inside a 100
	/// margin; between the two they keep their state, which stops a row at the edge from toggling
	/// every frame.
	/// </summary>
	void CheckVisibility()
	{
		if( MenuFriend.m_PanelType != MenuFriend.PanelType.FriendRank )
			return;
		
		if( bChildrenActive )
		{
			if( !InRange(300) )
			{
				ActiveChildren(false);
			}
		}
		else
		{
			if( InRange(100) )
			{
				ActiveChildren(true);
			}
		}
	}

	public GameObject goSpeBackGround;
	
	
    /// <summary>
    /// On the first LateUpdate after Reset, records each child's active state once, so that
    /// ActiveChildren(true) can restore the prefab layout. After that it checks visibility on every
    /// frame.
    /// </summary>
    void LateUpdate()
    {
		if( bFirstUpdate )
		{
			bFirstUpdate = false;
			int childCount = selfTrans.GetChildCount();
			if( ChildrenActiveStatus == null )
			{
				ChildrenActiveStatus = new bool[childCount];
				for( int i = 0; i < childCount; i++ )
				{
					ChildrenActiveStatus[i] = selfTrans.GetChild(i).gameObject.active;
				}
			}
		}
	
		CheckVisibility();
    }
	
    /// <summary>
    /// Hiding turns every child and the collider off. Showing restores each child from the
    /// snapshot, which must have one entry per child; without a snapshot, the children stay as they
    /// are. Only an active row that is being shown refreshes its rank, portrait and buttons.
    /// </summary>
    void ActiveChildren(bool bFlag)
    {
		bChildrenActive = bFlag;
		
		int childCount = selfTrans.GetChildCount();
        for (int i = 0; i < childCount; i++)
        {
			if( bFlag == false  )
            {
				selfTrans.GetChild(i).gameObject.active = false;
			}
			else if( ChildrenActiveStatus != null )
			{
				selfTrans.GetChild(i).gameObject.active = ChildrenActiveStatus[i];
			}
        }
		
		collider.enabled = bFlag;
		
		if(bFlag && gameObject.active == true )
		{
			UpdateRank();
			RequestDownloadPortrait();
			
			if( MenuFriend.m_IsShowPVP )
			{
				m_ButtonPass.SetActiveRecursively( false );
				m_ButtonPVP.SetActiveRecursively( true );
			}
			else
			{
				m_ButtonPass.SetActiveRecursively( true );
				m_ButtonPVP.SetActiveRecursively( false );
			}
			
			m_PVPTips.SetActiveRecursively( false );
		}
    }

	/// <summary>
	/// If culling had hidden the children, their snapshot states are put back before the snapshot
	/// is dropped. Otherwise the next LateUpdate would record every child as inactive.
	/// </summary>
	public void Reset()
	{
		_ClipPanel = null;
		
        if (uiPortrait != null)
        {
            uiPortrait.mainTexture = defaultPortrait;
        }

		portraitStatus = ssUtil.PortraitStatus.PortraitNone;
		if( ChildrenActiveStatus != null && !bChildrenActive )
		{
			int childCount = selfTrans.GetChildCount();
			for( int i = 0; i < childCount; i++ )
				selfTrans.GetChild(i).gameObject.active = ChildrenActiveStatus[i];
		}
		ChildrenActiveStatus = null;
		// With the flag false, the next CheckVisibility takes the show branch once the row is
		// within range.
		bChildrenActive = false;
		
		bFirstUpdate = true;
		startRankIndex = 0;
	}
	
    /// <summary>
    /// Resets first because rows are reused, then stores the data and page offset that Reflesh
    /// reads.
    /// </summary>
    public void Init(Protocol.PlayerVisibleBaseInfoForFriendList info,int pageStartIndex)
    {
		Reset();
		
		m_VisibleInfo = info;
		
		UIPanel _p = GetComponent<UIPanel>();
		if (_p != null)
		{
			NGUITools.Destroy(_p);
		}

		startRankIndex = pageStartIndex;

        Reflesh();
		// CheckVisibility is invoked through its name string, so renaming that method breaks this
		// call without a compile error.
		base.Invoke("CheckVisibility",0.1f);
    }

    bool bFirstUpdate = true;

    /// <summary>
    /// playerID and UID are set first, because the self checks, the challenge lookup, the world
    /// rank and the portrait request all read them.
    /// </summary>
    public void Reflesh()
    {
		playerID = m_VisibleInfo.dwUID ;
		bool bSelf = (playerID == ssPlayerInfo.ID);
		
        UID = m_VisibleInfo.dwUID;
		
		selfTrans.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref m_VisibleInfo.szName) ;

		// The normal layout is used when the tag closes the fighter-mode display or the menu is
		// not in fighter mode.
		if( ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_MODE_DISPLAY) || !MenuFriend.m_IsFighter )
			RefreshNormalGameModeFriendItem();
		else
			RefreshFighterGameModeFriendItem();
		
		m_OtherBackGround.SetActiveRecursively(false);
		m_SelfBackGround.SetActiveRecursively(false);
		
		if( bSelf )
			m_SelfBackGround.SetActiveRecursively(true);
		else
			m_OtherBackGround.SetActiveRecursively(true);
		
		// The special background starts hidden, then replaces the self background on the local
		// player's row when the item is owned.
		if( goSpeBackGround ) goSpeBackGround.SetActiveRecursively(false);
		
		if( bSelf )
		{
			bool isHas = ssPlayerInfo.Instance.HasItem(SpeBackGroundItemId);
			if( m_SelfBackGround ) m_SelfBackGround.SetActiveRecursively(!isHas);
			if( goSpeBackGround ) goSpeBackGround.SetActiveRecursively(isHas);
		}
		
		if( gameObject.active == true )
		{
			if( MenuFriend.m_IsShowPVP )
			{
				m_ButtonPass.SetActiveRecursively( false );
				m_ButtonPVP.SetActiveRecursively( true );
			}
			else
			{
				m_ButtonPass.SetActiveRecursively( true );
				m_ButtonPVP.SetActiveRecursively( false );
			}
		}
		
		ReflashHeartOrPVP(m_VisibleInfo);
        m_PVPTips.SetActiveRecursively(false);
        // The VIP mark is shown or hidden by the VIP level, so a reused item does not depend on
        // the prefab's state.
        if (m_VisibleInfo.bVipLevel == 0)
			selfTrans.FindChild("VIP").gameObject.SetActiveRecursively( false );
        else
			selfTrans.FindChild("VIP").gameObject.SetActiveRecursively( true );
		
		UpdateWorldRank();
    }

    /// <summary>
    /// Shows this week's best score, otherwise last week's with its label, otherwise the no-score
    /// marker, and stores a key in the name. The key is score*10 for this week, or (score -
    /// MaxScore)*10 for last week, which stays above -MaxScore*10 for no score; the local player
    /// adds 1. For example, 1234 this week gives 12340, or 12341 for self.
    /// </summary>
    void RefreshNormalGameModeFriendItem()
    {
		bool bSelf = (playerID == ssPlayerInfo.ID);

        #region Setup Score
        if (m_VisibleInfo.dwMaxSingleGameScoreThisWeek > 0)
        {
            selfTrans.FindChild("Score").gameObject.SetActiveRecursively(true);
            selfTrans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)m_VisibleInfo.dwMaxSingleGameScoreThisWeek);
            selfTrans.FindChild("Score").GetComponent<UILabel>().color = new Color(79.0f / 255, 79.0f / 255, 79.0f/255);

            selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);
            selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
            selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(false);


            if (bSelf)
                name = (m_VisibleInfo.dwMaxSingleGameScoreThisWeek * 10 + 1).ToString();
            else
                name = (m_VisibleInfo.dwMaxSingleGameScoreThisWeek * 10).ToString();
        }
        else
        {
            if (m_VisibleInfo.dwMaxSingleGameScoreLastWeek > 0)
            {
                selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
                selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(true);
                selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(true);
                selfTrans.FindChild("lastScore").GetComponent<UILabel>().text = ssUtil.FmtNum((int)m_VisibleInfo.dwMaxSingleGameScoreLastWeek);


                selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);


                if (bSelf)
                    name = ((m_VisibleInfo.dwMaxSingleGameScoreLastWeek - MaxScore) * 10 + 1).ToString();
                else
                    name = ((m_VisibleInfo.dwMaxSingleGameScoreLastWeek - MaxScore) * 10).ToString();
            }
            else
            {
                selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
                selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(true);

                selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
                selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(false);

                if (bSelf)
                    name = (-MaxScore * 10 + 1).ToString();
                else
                    name = (-MaxScore * 10).ToString();
            }
        }
        #endregion

        #region Setup CarIcon/PlayerClass
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek))
        {
            selfTrans.FindChild("CarIcon").GetComponent<UISprite>().spriteName = m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek.ToString();
            selfTrans.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
        }
        // The class sprite name is FriendClass, FriendClassR for R-shape cars or FriendClassT for
        // transformers, followed by the rate; rate 3 on an R-shape car gives FriendClassR3.
        if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey(m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek))
        {
            sbyte rate = ssPlayerProfile.Instance.m_VehicleData[m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek].chRate;
            Protocol.VEHICLE_TYPE type = ((Protocol.VEHICLE_TYPE)ssPlayerProfile.Instance.m_VehicleData[m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek].bVehicleType);
            string className = "FriendClass" + rate.ToString();
            if (type == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
            {
                className = "FriendClassR" + rate.ToString();
            }
            else if (type == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
            {
                className = "FriendClassT" + rate.ToString();
            }

            selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName = className;
        }
        else
        {
            ssLogger.Log("Vehicle " + m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek + " do not exist!!");
        }
        #endregion
    }

    /// <summary>
    /// Uses the same layout and key rules as the normal refresh, but reads fighter-mode main-weapon
    /// high scores and this week's fighter-mode car.
    /// </summary>
    void RefreshFighterGameModeFriendItem()
    {
		bool bSelf = (playerID == ssPlayerInfo.ID);
        var thisWeekScore = m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore;
        var lastWeekHighScore = m_VisibleInfo.stLastWeekDFModeVisibleInfo.dwMainWeaponHighScore;

        #region Setup Score
        if (thisWeekScore > 0)
        {
            selfTrans.FindChild("Score").gameObject.SetActiveRecursively(true);
            selfTrans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum((int)thisWeekScore);
            selfTrans.FindChild("Score").GetComponent<UILabel>().color = new Color(79.0f / 255, 79.0f / 255, 79.0f / 255);

            selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);
            selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
            selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(false);

            name = (bSelf ? thisWeekScore * 10 + 1 : thisWeekScore * 10).ToString();
        }
        else if (lastWeekHighScore > 0)
        {
            selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
            selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(true);
            selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(true);
            selfTrans.FindChild("lastScore").GetComponent<UILabel>().text = ssUtil.FmtNum((int)lastWeekHighScore);

            selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(false);

            long offsetScore = (lastWeekHighScore - MaxScore) * 10;
            name = (bSelf ? offsetScore + 1 : offsetScore).ToString();
        }
        else
        {
            selfTrans.FindChild("Score").gameObject.SetActiveRecursively(false);
            selfTrans.FindChild("NonScore").gameObject.SetActiveRecursively(true);

            selfTrans.FindChild("lastWeekScore").gameObject.SetActiveRecursively(false);
            selfTrans.FindChild("lastScore").gameObject.SetActiveRecursively(false);

            name = (bSelf ? -MaxScore * 10 + 1 : -MaxScore * 10).ToString();
        }
        #endregion

        #region Setup CarIcon/PlayerClass
        var carId = m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwCarID;
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(carId))
        {
            UISprite carIcon = selfTrans.FindChild("CarIcon").GetComponent<UISprite>();
            carIcon.spriteName = carId.ToString();
            carIcon.MakePixelPerfect();
        }
        if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey(carId))
        {
            sbyte rate = ssPlayerProfile.Instance.m_VehicleData[carId].chRate;
            Protocol.VEHICLE_TYPE type = ((Protocol.VEHICLE_TYPE)ssPlayerProfile.Instance.m_VehicleData[carId].bVehicleType);
            string prefix = "FriendClass";
            if (type == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
                prefix = "FriendClassR";
            else if (type == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
                prefix = "FriendClassT";

            selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName = prefix + rate.ToString();
        }
        else
        {
            ssLogger.Log("Vehicle " + carId + " do not exist!!");
        }
        #endregion
    }

    /// <summary>
    /// Also replaces m_VisibleInfo with item, so later refreshes read this data.
    /// </summary>
    public void ReflashHeartOrPVP(Protocol.PlayerVisibleBaseInfoForFriendList item)
    {
        m_VisibleInfo = item;
        bool bSelf = (item.dwUID == ssPlayerInfo.ID);
        if (bSelf)
        {
            if (ssPlayerInfo.GetPrivacyFlag(ref item.szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 1)
            {
                selfTrans.FindChild("ButtonPVP/Flag").gameObject.GetComponent<UISprite>().spriteName = "PKOff";
            }
            else
            {
                selfTrans.FindChild("ButtonPVP/Flag").gameObject.GetComponent<UISprite>().spriteName = "PKOn";
            }
        }
        else
        {
            // Any pending challenge, received challenge or result for this friend takes priority
            // over the privacy flag. The lookup uses the UID field that Reflesh sets.
            if (ssPvpData.GetChallengeInfo(UID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null ||
                ssPvpData.GetChallengeInfo(UID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null ||
                ssPvpData.GetChallengeInfo(UID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) != null)
            {
                selfTrans.FindChild("ButtonPVP/Flag").gameObject.GetComponent<UISprite>().spriteName = "PKWait";
            }
            else if (ssPlayerInfo.GetPrivacyFlag(ref item.szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 1)
            {
                selfTrans.FindChild("ButtonPVP/Flag").gameObject.GetComponent<UISprite>().spriteName = "PKOff";
            }
            else
            {
                selfTrans.FindChild("ButtonPVP/Flag").gameObject.GetComponent<UISprite>().spriteName = "PKArrow";
            }
        }

        selfTrans.FindChild("ButtonPVP/Flag").gameObject.GetComponent<UISprite>().MakePixelPerfect();

        // Refused passes disable gifting. The own row shows PassOff, and a friend's row shows
        // PassBan.
        if (ssPlayerInfo.GetPrivacyFlag(ref item.szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 1)
        {
            if (bSelf)
                selfTrans.FindChild("ButtonPass/Background").gameObject.GetComponent<UISlicedSprite>().spriteName = "PassOff";
            else
                selfTrans.FindChild("ButtonPass/Background").gameObject.GetComponent<UISlicedSprite>().spriteName = "PassBan";

            enableGift = false;
        }
        else
        {
            enableGift = true;

            if (bSelf)
            {
                selfTrans.FindChild("ButtonPass/Background").gameObject.GetComponent<UISlicedSprite>().spriteName = "PassOn";
            }
            else
            {
                if (ssFriendData.m_TimeToNextGift.ContainsKey(item.dwUID))
				{
                    // The stored value is an absolute realtimeSinceStartup time, so the remaining
                    // seconds are its difference from now.
                    int secondsLeft = (int)(ssFriendData.m_TimeToNextGift[item.dwUID] - Time.realtimeSinceStartup);
                    UpdateNextSendTime(secondsLeft);
				}
                    // The button reads PassOK while the stored next-gift time is still ahead, and
                    // Pass once that time has passed or no entry exists.
                    if (ssFriendData.m_TimeToNextGift.ContainsKey(item.dwUID) && Time.realtimeSinceStartup < ssFriendData.m_TimeToNextGift[item.dwUID])
                    {
                        selfTrans.FindChild("ButtonPass/Background").gameObject.GetComponent<UISlicedSprite>().spriteName = "PassOK";
                    }
                    else
                    {
                        selfTrans.FindChild("ButtonPass/Background").gameObject.GetComponent<UISlicedSprite>().spriteName = "Pass";
                    }
            }
        }
    }
	
	/// <summary>
	/// Tiers: 1 gives S1, 2-50 S2, 51-200 S3, 201-500 S4 and 501-1500 S5. Any other value, such as
	/// 0 or 1501, leaves the icon hidden. The icon is hidden first, so a reused row drops the
	/// previous friend's icon.
	/// </summary>
	void UpdateWorldRank()
	{
		long worldRank = ssWorldRankData.GetPlayerWorldRankLastWeek(playerID);
		
		UISprite _sp = selfTrans.FindChild("WorldRankIcon").GetComponent<UISprite>();
		_sp.gameObject.SetActiveRecursively(false);
		string spriteName = null;
		if( worldRank == 1 )
		{
			spriteName = "WorldRankIcon_S1";
		}
		else if( worldRank >= 2 && worldRank <= 50 )
		{
			spriteName = "WorldRankIcon_S2";
		}
		else if( worldRank >= 51 && worldRank <= 200 )
		{
			spriteName = "WorldRankIcon_S3";
		}
		else if( worldRank >= 201 && worldRank <= 500 )
		{
			spriteName = "WorldRankIcon_S4";
		}
		else if( worldRank >= 501 && worldRank <= 1500 )
		{
			spriteName = "WorldRankIcon_S5";
		}

		if( spriteName != null )
		{
			_sp.spriteName = spriteName;
			_sp.MakePixelPerfect();
			_sp.gameObject.SetActiveRecursively(true);
		}
	}
	
	
	bool[] ChildrenActiveStatus = null;
	/// <summary>
	/// CheckVisibility chooses its branch from this flag; it is false after Reset and while culling
	/// keeps the children hidden.
	/// </summary>
	bool bChildrenActive = false;
}
