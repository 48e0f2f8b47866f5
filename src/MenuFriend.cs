/*
 * Drives the home screen's social panel. Its main view is a paged friend ranking built from pooled
 * row prefabs, and it also switches to the world ranking, friend fund and star race panels and
 * keeps the badge counts on its side buttons. RebuildWidget is the central refresh. It recycles
 * existing rows, shows only the panel chosen by the static m_PanelType and rebuilds friend rows
 * for curFriendPage. It then has FriendFundProc, WorldRankProc or StarRaceProc fill their own
 * lists, and finally refreshes the buttons and the countdown label. Button clicks reach the
 * private handlers by message name, through UIButtonMessage components whose target is set to this
 * object. Paging goes through NextPage, which updates curFriendPage before the rebuild and
 * preFriendPage after it, so the scroll reset can tell which way the page moved.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Protocol;

public class MenuFriend : MenuComponent<MenuFriend>
{
	/// <summary>
	/// Base Y offset for the scroll panels. _SetPanelToStartPos and ScrollFriend2SelfPos add whole
	/// row heights to it. The clip Y is set to the negated offset plus this value, so at the top
	/// position (-27) the clip Y is 0.
	/// </summary>
	private const float curPanelTotal = -27;
	private const float startLocalY = -27;
	/// <summary>
	/// Used only in Awake, to build numeric names for the pager and invite rows. PageUp becomes
	/// "42949672950" (MaxScore*10), and PageDown and ItemInvite both become "-42949673950".
	/// </summary>
	private const long MaxScore = 4294967295L;
	
	/// <summary>
	/// Rows per friend ranking page. NextPage, SetSelfPage, GotoSelfPage and RebuildFriendItems all
	/// page by it, so 65 friends split into pages of 30, 30 and 5.
	/// </summary>
	const int maxCountPerFriendPage  = 30;

    // 组件
    public UIGrid m_Grid;           // 前端排名
	public GameObject m_Root;
	public GameObject m_RankPanel;
	public GameObject m_FriendRankList;
    public GameObject m_WorldRankList;
    public GameObject m_FriendFundPanel;
    public GameObject m_FriendFundList;
    public GameObject m_StarRacePanel;
    public GameObject m_StarRaceList;
    public GameObject m_PVPBG;
    public GameObject m_FriendBG;
    // rank title
    public UISprite m_FriendRankTab;
    public GameObject m_FriendRankHighlight;
    public UISprite m_WorldRankTab;
    public GameObject m_WorldRankHighlight;
    public UILabel m_RankTitle;
    // update time
    public UILabel m_UpdatePeriod;
    // 按钮组
    public GameObject m_LotteryButton;
    public GameObject m_PrixButton;
    public GameObject m_NearPlayerButton;
    public GameObject m_VipButton;
    public GameObject m_FundFlag;
    public GameObject m_SwitchFighterButton;
    //按钮及显示
    public GameObject m_OtherButtonPanel;
    public GameObject m_MoreOptionButton;
    public GameObject m_MoreOption;
    public UISprite m_MoreOptionBG;
    public UISprite m_CloseOpenSprit;
    bool m_ShowMoreOption;
    /// <summary>
    /// Static, so the fighter/normal mode outlives any one instance. RebuildFriendItems uses the
    /// fighter list and prefab only when this is true and the DF display close-tag check is false.
    /// </summary>
    public static bool m_IsFighter;
    public GameObject m_pvpCountFlag;
    public UILabel m_FriendCount;
    private bool bFriendAwardOK;
    public UIFilledSprite m_FriendBounusTaskProgress;
    public GameObject m_MailFlag;
    public UILabel m_MailCount;
    public GameObject m_QuestFlag;
    public UILabel m_QuestCount;
    public GameObject m_ButtonConnect;
    
    // prefab
	public PrefabCfg itemFriend;
    /// <summary>
    /// Pooled row prefab used instead of itemFriend in fighter mode. Awake initialises both pools
    /// before any row is allocated from them.
    /// </summary>
    public PrefabCfg itemFriendDF;
    
    /// <summary>
    /// These helper rows are created once in Awake and never stored in m_ItemList, so Reset does
    /// not recycle them. Each RebuildFriendItems call either re-parents them to the grid or
    /// detaches them.
    /// </summary>
    private GameObject PageUp;
    private GameObject PageDown;
    private GameObject ItemInvite;

	/// <summary>
	/// These statics carry the chosen tab, PVP view and panel across instances. Button handlers
	/// write them before a rebuild or a ViewGarage state change, and Awake resets them.
	/// </summary>
	public static bool m_IsFriendRankTab = true;
	public static bool m_IsShowPVP = false;
	public static PanelType m_PanelType;

    // 引用
    private Dictionary<uint, GameObject> m_ItemList = new Dictionary<uint, GameObject>();

    // 变量
    private float lastUpdateTime;
    /// <summary>
    /// curFriendPage is the zero-based page shown. preFriendPage lags one rebuild behind it, which
    /// lets _SetPanelToStartPos see the direction of the last page change.
    /// </summary>
    private int curFriendPage;
    private int preFriendPage;
    
    public UILabel m_ModeFighterRank;
    public UILabel m_ModeNormalRank;
    public GameObject m_MoveSprite;
    public GameObject m_ModeSwitch;
    private Color m_ModeTextColor1; 

    /// <summary>
    /// Selects which panel InitPanelState shows and which proc RebuildWidget asks to fill a list.
    /// FriendRank and WorldRank share m_RankPanel.
    /// </summary>
    public enum PanelType
    {
        FriendRank = 0,
        WorldRank = 1,
        FriendFund = 2,
        StarRace = 3,
    }
    
    // 回收复用
    public void Reset ()
    {
		// Each row is detached before release, because Destroy only takes effect at the end of the
		// frame and the row would otherwise still sit under the grid. Rows carrying an
		// ssObjectPool go back to their pool; all others are destroyed.
		foreach ( GameObject item in m_ItemList.Values )
		{
            item.transform.parent = null;

            ssObjectPool pool = item.GetComponent<ssObjectPool>();
            if (pool != null) {
                pool.Recycle(-1f, false);
            }
            else {
            	Destroy(item);
            }
		}

		// Cleared after the loop, because removing entries from a Dictionary while enumerating its
		// Values throws.
		m_ItemList.Clear();
		
		// Runs after the rows are released but before new ones are built. When NextPage triggered
		// the rebuild, curFriendPage and preFriendPage still differ at this point, and that
		// difference picks the panel's start position.
		_SetPanelToStartPos(m_FriendRankList.GetComponent<UIPanel>(),maxCountPerFriendPage,curFriendPage,preFriendPage);
		// The fund list is positioned with FriendFundProc's own page size and page indices instead
		// of the friend paging fields.
		_SetPanelToStartPos(m_FriendFundList.GetComponent<UIPanel>(), SimpMonoSingleton<FriendFundProc>.Instance.m_iFundPageSize, SimpMonoSingleton<FriendFundProc>.Instance.m_iCurFundPageIndex, SimpMonoSingleton<FriendFundProc>.Instance.m_iPreFundPageIndex);
    }
    
    private void UpdateRestTime()
    {
        // Seconds until the shown ranking refreshes. On the world tab it stays 0 outside the
        // update, freeze and reset cycles, which hides the label below.
        uint time = 0;
        if (m_IsFriendRankTab)
            time = ssFriendData.m_TimeToReflashFriendList;
        else
        {
            if (ssWorldRankData.IsInUpdateCycle)
                time = ssWorldRankData.nextUpdateTime;
            else if (ssWorldRankData.IsInFreezeCycle || ssWorldRankData.IsInResetCycle)
                time = ssWorldRankData.restFreezeResetTime;
        }

        string typeName;
        if (m_IsFriendRankTab)
            typeName = "FriendListReflash";
        else
            typeName = ssWorldRankData.IsInUpdateCycle ? "WorldRankUpdate" : "WorldRankReset";

        m_UpdatePeriod.text = string.Format(Localization.instance.Get(typeName), ssUtil.GetTimeDesc((int)time));
        // Shown only while the friend background is active and the countdown is nonzero. The text
        // is written even when the label ends up hidden.
        m_UpdatePeriod.gameObject.SetActiveRecursively(m_FriendBG.active && time != 0);
    }
    
    private void _SetPanelToStartPos(UIPanel setPanel,int PangeEleCount,int iCurPageIndex,int iPrePageIndex)
    {
    	// Disabling the spring stops the draggable panel from animating against the position
    	// written below.
    	setPanel.GetComponent<UIDraggablePanel>().DisableSpring();
    	

		float startOffsetY = curPanelTotal;
		
		// Trace with cellHeight 100 and 30 rows. Moving forward, or not moving, keeps -27 (the
		// top). Going back to page 0 gives -27 + 100*26 = 2573, and going back to a later page
		// gives -27 + 100*27 = 2673, one row more because that page also carries a PageUp row.
		if (iCurPageIndex > iPrePageIndex)
		{
			startOffsetY = curPanelTotal;
		}
		else if (iCurPageIndex < iPrePageIndex)
		{
			if (iCurPageIndex == 0)
			{
				startOffsetY = curPanelTotal + m_Grid.cellHeight*(PangeEleCount - 4);
			}
			else
			{
				startOffsetY = curPanelTotal + m_Grid.cellHeight*(PangeEleCount - 3);
			}
		}

		setPanel.transform.localPosition = new Vector3(
			setPanel.transform.localPosition.x,
			startOffsetY,
			setPanel.transform.localPosition.z);

		// The clip centre moves opposite to the panel so the visible window follows it. In the
		// 2573 example the clip Y becomes -2573 - 27 = -2600.
		setPanel.clipRange = new Vector4(
			setPanel.clipRange.x,
			-startOffsetY + curPanelTotal,
			setPanel.clipRange.z,
			setPanel.clipRange.w);
    }

    /// <summary>
    /// Position inside the page is rank % 30, plus one for the PageUp row on later pages. For rank
    /// 35 on page 1 that is 5 + 1 = 6, giving -27 + cellHeight*3 + 2. Positions below 4 keep the
    /// top offset.
    /// </summary>
    public void ScrollFriend2SelfPos() {
        int rank = ssFriendData.GetSelfRank();

        m_FriendRankList.GetComponent<UIDraggablePanel>().DisableSpring();

        float startOffsetY = curPanelTotal;

        int pageIndex = rank % maxCountPerFriendPage;
        if (curFriendPage > 0)
        {
            // 增加前翻页的高度
            pageIndex++;
        }

        startOffsetY = curPanelTotal;
        if (pageIndex >= 4)
        {
            startOffsetY = curPanelTotal + m_Grid.cellHeight*(pageIndex - 3) + 2;
        }

        UIPanel setPanel = m_FriendRankList.GetComponent<UIPanel>();
        setPanel.transform.localPosition = new Vector3(
            setPanel.transform.localPosition.x,
            startOffsetY,
            setPanel.transform.localPosition.z);

        setPanel.clipRange = new Vector4(
            setPanel.clipRange.x,
            -startOffsetY + curPanelTotal,
            setPanel.clipRange.z,
            setPanel.clipRange.w);
    }

    void Start()
    {
		// Start runs after Awake, so the PVP view flag is cleared a second time here.
		m_IsShowPVP = false;
    }

    public void SetSelfPage()
    {
    	// Rank is 1-based: ranks 1–30 map to page 0 and rank 31 to page 1. A rank of 0 gives
    	// (0-1)/30 = 0 under C# truncating division, and Max keeps any lower rank at 0.
    	curFriendPage = Mathf.Max((ssFriendData.GetSelfRank() - 1) / maxCountPerFriendPage, 0);
    }

	void Awake () {
		// Both pools must be ready before RebuildFriendItems allocates rows from them.
		itemFriend.Init();
        itemFriendDF.Init();
        m_IsShowPVP = false;

        // The tab flag and the panel type are set together, so SetRankTab and InitPanelState agree
        // on the starting view.
        if (ssWorldRankData.IsWorldRankPrioritized) {
            m_IsFriendRankTab = false;
            m_PanelType = PanelType.WorldRank;
        }
        else
        {
            m_IsFriendRankTab = true;
            m_PanelType = PanelType.FriendRank;
        }

        m_OtherButtonPanel.SetActiveRecursively(false);
        
        // Each helper row's UIButtonMessage targets point at this object, so their clicks reach
        // message handlers here. Each row stays inactive until RebuildFriendItems needs it.
        PageUp = Instantiate(Resources.Load("UI/Normal/ItemPageUp")) as GameObject;
        PageUp.name = (MaxScore*10).ToString();
        UIButtonMessage[] buttons = PageUp.GetComponentsInChildren<UIButtonMessage>();
        foreach (var button in buttons)
        {
            button.target = gameObject;
        }
        PageUp.SetActiveRecursively(false);
        
        PageDown = Instantiate(Resources.Load("UI/Normal/ItemPageDown")) as GameObject;
        PageDown.name = (-MaxScore*10 - 1000).ToString();
        buttons = PageDown.GetComponentsInChildren<UIButtonMessage>();
        foreach (var button in buttons)
        {
            button.target = gameObject;
        }
        PageDown.SetActiveRecursively(false);
        
        ItemInvite = Instantiate(Resources.Load("UI/Normal/ItemInviteFriend")) as GameObject;
        ItemInvite.name = (-MaxScore*10 - 1000).ToString();
        buttons = ItemInvite.GetComponentsInChildren<UIButtonMessage>();
        foreach (var button in buttons)
        {
            button.target = gameObject;
        }
        ItemInvite.SetActiveRecursively(false);
	}

    void HideMoreOption()
    {
        // Applies m_ShowMoreOption in either direction. True shows the option group, rotates the
        // toggle sprite to 0° over 0.5 s and refreshes the fund count. False rotates the sprite to
        // 180° and hides the group.
        if (m_ShowMoreOption)
        {
            m_MoreOption.SetActiveRecursively(true);
            TweenRotation.Begin(m_CloseOpenSprit.gameObject, 0.5f,
                Quaternion.AngleAxis(0, new Vector3(0f, 0f, 1f)));
            
            SimpMonoSingleton<FriendFundProc>.Instance.RefreshFundNumShow(ssFriendFundData.m_wRemainFriendFundNum);
        }
        else
        {
        	TweenRotation.Begin(m_CloseOpenSprit.gameObject, 0.5f,
                Quaternion.AngleAxis(180, new Vector3(0f, 0f, 1f)));
            m_MoreOption.SetActiveRecursively(false);
        }
    }

    void InitPanelState()
    {
        // Every panel is first hidden and squashed to zero X scale. Only the panels for
        // m_PanelType get full scale and activation back.
        m_RankPanel.SetActiveRecursively(false);
        m_FriendRankList.SetActiveRecursively(false); 
        // The world list toggles only its root active flag, unlike the recursive activation used
        // for the other lists.
        m_WorldRankList.active = false;
        m_FriendFundPanel.SetActiveRecursively(false);
        m_FriendFundList.SetActiveRecursively(false);
        m_StarRacePanel.SetActiveRecursively(false);
        m_StarRaceList.SetActiveRecursively(false);
        m_RankPanel.transform.localScale = new Vector3(0, 1, 1);
        m_FriendRankList.transform.localScale = new Vector3(0, 1, 1);
        m_WorldRankList.transform.localScale = new Vector3(0, 1, 1);
        m_FriendFundPanel.transform.localScale = new Vector3(0, 1, 1);
        m_FriendFundList.transform.localScale = new Vector3(0, 1, 1);
        m_StarRacePanel.transform.localScale = new Vector3(0, 1, 1);
        m_StarRaceList.transform.localScale = new Vector3(0, 1, 1);

        switch (m_PanelType)
        {
            case PanelType.FriendRank:
                m_RankPanel.SetActiveRecursively(true);
                m_FriendRankList.SetActiveRecursively(true); 
                m_RankPanel.transform.localScale =  Vector3.one;
                m_FriendRankList.transform.localScale = Vector3.one;

                SimpMonoSingleton<FriendFundProc>.Instance.InitFundLastShowAndDownTip(true);
                break;

            case PanelType.WorldRank:
                m_RankPanel.SetActiveRecursively(true);
                m_WorldRankList.active = true;
                // Replays the world rank grid's animation each time this panel is shown.
                SimpMonoSingleton<WorldRankProc>.Instance.m_Grid.GetComponent<Animation>().Play();
                m_RankPanel.transform.localScale =  Vector3.one;
                m_WorldRankList.transform.localScale = Vector3.one;

                SimpMonoSingleton<FriendFundProc>.Instance.InitFundLastShowAndDownTip(true);
                break;

            case PanelType.FriendFund:
                m_FriendFundPanel.SetActiveRecursively(true);
                m_FriendFundList.SetActiveRecursively(true); 
                m_FriendFundPanel.transform.localScale =  Vector3.one;
                m_FriendFundList.transform.localScale = Vector3.one;

                SimpMonoSingleton<FriendFundProc>.Instance.InitFundLastShowAndDownTip(false);
                break;
                
            // The star race case skips InitFundLastShowAndDownTip, so FriendFundProc keeps
            // whatever tip state it had.
            case PanelType.StarRace:
                m_StarRacePanel.SetActiveRecursively(true);
                m_StarRaceList.SetActiveRecursively(true); 
                m_StarRacePanel.transform.localScale =  Vector3.one;
                m_StarRaceList.transform.localScale = Vector3.one;
                break;
        }
    }

	void Update ()
	{
		Dictionary<uint, float> timetmp = ssFriendData.m_TimeToNextGift;
        float delta = Time.time - lastUpdateTime;
        // Runs at most about once per second. When there are no gift timers it returns without
        // touching lastUpdateTime.
        if (delta < 1 || timetmp.Count == 0)
            return;

        // 避免OnClick错过这次刷新
        lastUpdateTime = Time.time;
        // Stored gift times are compared against realtimeSinceStartup, so send is whole seconds
        // left, truncated toward zero. A stamp of 130.7 at time 100.2 gives 30, and the value
        // turns negative once the stamp has passed.
        float time = Time.realtimeSinceStartup;

	    foreach (var itemData in m_ItemList) {
            if (!timetmp.ContainsKey(itemData.Key)) {
                continue;
            }

            // Rows without a timer entry are skipped above. Every row kept in m_ItemList is
            // expected to carry an ItemFriend component.
            ItemFriend item = itemData.Value.GetComponent<ItemFriend>();
            int send = (int) (timetmp[itemData.Key] - time);

		    // Only rows with gifting enabled get a countdown, but every matched row gets its PVP
		    // tips updated.
		    if ( item.enableGift ) {
			    item.UpdateNextSendTime(send);
		    }

		    item.UpdatePVPTips();
	    }
	}
	
    // 通知删除某一个item
    public void NotifyDelItem(uint key)
    {
        // Only forgets the key and does not recycle the GameObject, so later Reset calls no longer
        // touch that row.
        m_ItemList.Remove(key);
    }

    private bool hasMorePage
    {
        get
        {
            if ((curFriendPage + 1) * maxCountPerFriendPage > ssFriendData.m_SortedFriendList.Count)
            {
                return true;
            }
            return false;
        }
    }

    private bool hasFrontPage
    {
        get
        {
            return curFriendPage > 0;
        }
    }

    
    
    public void GotoSelfPage() {
        // Computes the same page as SetSelfPage but moves there through NextPage with a relative
        // step. Going from page 2 to page 0 passes -2, and a step of 0 still rebuilds if the page
        // is valid.
        int page = Mathf.Max((ssFriendData.GetSelfRank() - 1) / maxCountPerFriendPage, 0);
        NextPage(page - curFriendPage);

    }
    private bool NextPage(int pageIndex = 1)
    {
        // Rejects a negative page or one whose first index is past the list, leaving all state
        // unchanged. With 65 friends, page 2 starts at 60 and is accepted, while page 3 starts at
        // 90 and returns false. An empty list rejects every page.
        int curFriendPageTmp = curFriendPage + pageIndex;

        if (curFriendPageTmp < 0) {
            return false;
        }

        int cur = curFriendPageTmp*maxCountPerFriendPage;

        if (cur >= ssFriendData.m_SortedFriendList.Count)
        {
            return false;
        }

        // Order matters here. curFriendPage changes before RebuildWidget but preFriendPage only
        // after it, so the Reset inside the rebuild still sees the old page and scrolls to the
        // matching end.
        curFriendPage = curFriendPageTmp;
        RebuildWidget();

        preFriendPage = curFriendPage;

        return true;
    }

	void OnPageUp()
    {
        // The result of NextPage is ignored, so paging past either end does nothing.
        NextPage(-1);
    }

    void OnPageDown()
    {
        NextPage(+1);
    }

    public void RefreshSelfHeartOrPVP()
    {
        // Refreshes only the player's own row, and only when it is on the current page and the
        // base info has loaded. The row is then looked up by the UID taken from that base info.
        if (m_ItemList.ContainsKey(ssPlayerInfo.ID) && ssPlayerInfo.m_SelfPlayerBaseInfo != null)
        {
            PlayerVisibleBaseInfo stSelfInfo = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;
            ItemFriend item = m_ItemList[stSelfInfo.stID.dwUID].GetComponent<ItemFriend>();
            item.ReflashHeartOrPVP(ssUtil.ConvertVisibleInfoToFriendInfo(stSelfInfo));
        }
    }

    int GetMailCount()
    {
        int mailCount = 0;
        foreach (KeyValuePair<string, MailInfo> mailInfo in ssMailData.m_MailList)
        {
            MailInfo minfo = mailInfo.Value;
            // Only text, exchange and friend fund mails count toward the mail badge. GPS recruit
            // mails are counted separately by GetNeighbourMsgCount.
            if (minfo.stContent.bType == (byte) MAIL_TYPE.MAIL_TYPE_TEXT || 
                minfo.stContent.bType == (byte) MAIL_TYPE.MAIL_TYPE_EXCHANGE ||
                minfo.stContent.bType == (byte) MAIL_TYPE.MAIL_TYPE_FRIEND_FUND)
            {
                ++mailCount;
            }
        }
        
        return mailCount;
    }

    int GetNeighbourMsgCount()
    {
        int neighCount = 0;
        foreach (KeyValuePair<string, MailInfo> mailInfo in ssMailData.m_MailList)
        {
            MailInfo minfo = mailInfo.Value;
            if (minfo.stContent.bType == (byte) MAIL_TYPE.MAIL_TYPE_GPS_RECRUIT)
            {
                ++neighCount;
            }
        }

        return neighCount;
    }

	public void RefreshButtonStateAndCount()
	{
        // Nothing below runs while this menu's object is inactive.
        if (!gameObject.active)
        {
            return;
        }

        // The connect button is hidden first and shown again only for quick login, and even then
        // not on the star race or world rank panels.
        m_ButtonConnect.SetActiveRecursively(false);
        if (ssGame.IsQuickLogin)
        {
            m_ButtonConnect.SetActiveRecursively(m_PanelType != PanelType.StarRace && m_PanelType != PanelType.WorldRank);
            GameObject fbicon = m_ButtonConnect.transform.FindChild("IconFB").gameObject;
            GameObject wxicon = m_ButtonConnect.transform.FindChild("IconWX").gameObject;
            GameObject label = m_ButtonConnect.transform.FindChild("Label").gameObject;
            // When the WX platform check passes, both icons stay, with the label at x -70 and the
            // FB icon at 90. Otherwise the label moves to -40, the FB icon to 150, and the WX icon
            // is hidden.
            if (WGPlatform.Instance.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID))
            {
                label.transform.localPosition = new Vector3(-70f, label.transform.localPosition.y, label.transform.localPosition.z);
                fbicon.transform.localPosition = new Vector3(90f, fbicon.transform.localPosition.y, fbicon.transform.localPosition.z);
            }
            else
            {
                label.transform.localPosition = new Vector3(-40f, label.transform.localPosition.y, label.transform.localPosition.z);
                fbicon.transform.localPosition = new Vector3(150f, fbicon.transform.localPosition.y, fbicon.transform.localPosition.z);
                wxicon.SetActiveRecursively(false);
            }
        }

		// PVP
		if (m_IsShowPVP)
		{
			// The PVP view only swaps backgrounds. The tab, mail and quest badges are skipped and
			// keep their last state.
			m_PVPBG.SetActiveRecursively(true);
			m_FriendBG.SetActiveRecursively(false);
		}
		// FRIEND / RANK / FUND
		else
		{
			m_PVPBG.SetActiveRecursively(false);
			m_FriendBG.SetActiveRecursively(true);
            // Tab sprites and the title are refreshed only on the friend/rank side.
            SetRankTab();
			// mail
            int mailCount = GetMailCount();

            if (mailCount > 0)
            {
                m_MailFlag.SetActiveRecursively(true);
                m_MailCount.text = mailCount.ToString();
            }
            else
            {
                m_MailFlag.SetActiveRecursively(false);
            }	
            
			// quest
			int questCount = 0;
			
			// The quest badge counts completed tasks across both the normal and periodic lists.
			// Tasks in any other status are ignored.
			for (int i = 0; i < ssTaskData.m_NormalTaskList.Count; ++i)
			{
			    if (ssTaskData.m_NormalTaskList[i].stTaskInfo.bStatus == (byte)TASK_STATUS.TASK_COMPLETED)
			    {
			        ++questCount;
			    }
			}
			
			for (int i = 0; i < ssTaskData.m_PeriodicTaskList.Count; ++i)
			{
			    if (ssTaskData.m_PeriodicTaskList[i].stTaskInfo.bStatus == (byte)TASK_STATUS.TASK_COMPLETED)
			    {
			        ++questCount;
			    }
			}

            if (questCount > 0)
            {
                m_QuestFlag.SetActiveRecursively(true);
                m_QuestCount.text = questCount.ToString();
            }
            else
            {
                m_QuestFlag.SetActiveRecursively(false);
            }
		}

        // The fund count is refreshed in both PVP and friend views.
        SimpMonoSingleton<FriendFundProc>.Instance.RefreshFundNumShow(ssFriendFundData.m_wRemainFriendFundNum);

        // 屏蔽/显示Prix
        bool CanSwitch = ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_ARENA);

        // Each challenge entry whose type is not FCIT_INVALID adds one to the PVP badge.
        int iPVPCount = 0;
        for (int i = 0; i < ssPvpData.m_FriendChallengeList.Count; ++i)
        {
            if (ssPvpData.m_FriendChallengeList[i].bInfoType != (byte)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_INVALID))
            {
                ++iPVPCount;
            }
        }

        // With pending challenges, the PVP view shows the count under Point/Num on its background.
        // The friend view shows it on m_pvpCountFlag, but only when CanSwitch is true. With no
        // challenges, m_pvpCountFlag is hidden only when CanSwitch is true, while Point is always
        // hidden.
        if (iPVPCount > 0)
        {
            if (m_IsShowPVP)
            {
                m_PVPBG.transform.Find("Point").gameObject.SetActiveRecursively(true);
                UILabel num = m_PVPBG.transform.Find("Point/Num").GetComponent<UILabel>();
                num.text = iPVPCount.ToString();
            }
            else
            {
                if (CanSwitch)
                {
                    m_pvpCountFlag.active = true;
                    m_pvpCountFlag.SetActiveRecursively(true);
                    UILabel num = m_pvpCountFlag.GetComponentInChildren<UILabel>();
                    num.text = iPVPCount.ToString();
                }
            }
        }
        else
        {

            if (CanSwitch)
            {
                m_pvpCountFlag.SetActiveRecursively(false);                
            }
			m_PVPBG.transform.Find("Point").gameObject.SetActiveRecursively(false);
        }
        // This method only ever hides the lottery button and never turns it back on.
        if(ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_LOTTERY)){
        	m_LotteryButton.SetActiveRecursively(false);
        }
	}
	
	void RefreshOtherButtonPanel()
	{
        m_OtherButtonPanel.SetActiveRecursively(true);

        // showNormal holds when there is no star race or it is closed. In that case exactly one of
        // Normal and NormalFB is shown, picked by FB or quick login; otherwise only StarRace is
        // shown. The PVP and Prix buttons are mutually exclusive on the arena close-tag result.
        bool showNormal = !ssStarRaceData.hasStarRace || ssStarRaceData.IsStarRaceClosed;
        bool isFb = WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID || ssGame.IsQuickLogin;
        bool switchFighter = ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_ARENA);
        
        GameObject normalInit = m_OtherButtonPanel.transform.FindChild("Normal").gameObject;
        GameObject normalFb = m_OtherButtonPanel.transform.FindChild("NormalFB").gameObject;
        GameObject starRace = m_OtherButtonPanel.transform.FindChild("StarRace").gameObject;
        GameObject pvpSwitch = m_OtherButtonPanel.transform.FindChild("PVP").gameObject;
        GameObject prixSwitch = m_OtherButtonPanel.transform.FindChild("ButtonPrix").gameObject;

        normalInit.SetActiveRecursively(showNormal && !isFb);
        normalFb.SetActiveRecursively(showNormal && isFb);
        starRace.SetActiveRecursively(!showNormal);
        pvpSwitch.SetActiveRecursively(switchFighter);
        prixSwitch.SetActiveRecursively(!switchFighter);
        
        if (!showNormal)
        {
            // The star quest button is active only while the race is in progress.
            starRace.transform.FindChild("ButtonStarQuest").gameObject.SetActiveRecursively(
                ssStarRaceData.IsStarRaceInProgress);
        }

        // FriendFundProc's m_FundFlag is repointed to the FundFlag of whichever normal group is
        // active. When the star race group is shown, the flag under the Normal group is used
        // although that group is hidden.
        if (normalFb.active)
        {
        	SimpMonoSingleton<FriendFundProc>.Instance.m_FundFlag = normalFb.transform.FindChild("FundFlag").gameObject;
        }
        else
        {
        	SimpMonoSingleton<FriendFundProc>.Instance.m_FundFlag  = normalInit.transform.FindChild("MoreOption/FundFlag").gameObject;
        }

		// Reapplies the current expand/collapse state to the freshly activated panel.
		HideMoreOption();
	}
    
    public void ResetFundPageIndex()
    {
    	// Only resets the index. The fund list keeps its rows until the next RebuildWidget.
    	SimpMonoSingleton<FriendFundProc>.Instance.m_iCurFundPageIndex = 0;
    }

	public override void RebuildWidget()
	{
        // Reset recycles rows and positions the scroll panels, then InitPanelState picks the
        // visible panel. Friend rows and fund items are rebuilt whichever panel is showing, before
        // the buttons and countdown. The world rank or star race list is rebuilt last, and only
        // when that panel is chosen.
        Reset();
		
		InitPanelState();

        RebuildFriendItems();
        SimpMonoSingleton<FriendFundProc>.Instance.RebuidFundItems();

        // button 
        RefreshOtherButtonPanel();
		RefreshButtonStateAndCount();
        UpdateRestTime();

        if (m_PanelType == PanelType.WorldRank)
            SimpMonoSingleton<WorldRankProc>.Instance.RebuildWorldRank();
        else if (m_PanelType == PanelType.StarRace)
            SimpMonoSingleton<StarRaceProc>.Instance.RebuildStarItems();
        
	}

	private void RebuildFriendItems()
	{
		
		// Slices one page from the list. With 65 friends on page 2, pageElementIdx is 60 and
		// pageElementMax is min(5, 30) = 5, so indices 60–64 are built.
		int pageElementIdx = curFriendPage*maxCountPerFriendPage;
		int pageElementMax = Mathf.Min(ssFriendData.m_SortedFriendList.Count - pageElementIdx, maxCountPerFriendPage);
		// PageUp is attached only on pages after the first.
		if (pageElementIdx > 0)
        {
            PageUp.SetActiveRecursively(true);
            PageUp.transform.parent = m_Grid.transform;
            PageUp.transform.localScale = Vector3.one;
            PageUp.transform.localPosition = Vector3.zero;
        }
        else
        {
            PageUp.transform.parent = null;
            PageUp.SetActiveRecursively(false);
        }
		
		List<PlayerVisibleBaseInfoForFriendList> targetList = null;
        // The same condition picks both the data list and the row pool, so fighter data is always
        // drawn with itemFriendDF rows.
        if (ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_MODE_DISPLAY) || !m_IsFighter)
        {
            targetList = ssFriendData.m_SortedFriendList;
        }
        else
        {
            targetList = ssFriendData.m_SortedFighterFriendList;
        }

        for (int idx = pageElementIdx; idx < pageElementIdx + pageElementMax;   ++idx)
        {
            GameObject itemGo = null;
            if (ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_MODE_DISPLAY) || !m_IsFighter)
            {
                itemGo = itemFriend.pool.Alloc();
            }
            else
            {
                itemGo = itemFriendDF.pool.Alloc();
            }

            PlayerVisibleBaseInfoForFriendList friendInfo = targetList[idx]; 

            itemGo.transform.parent = m_Grid.transform;
            itemGo.transform.localScale = Vector3.one;
            itemGo.transform.localPosition = Vector3.zero;
            // OnPVP and OnGiftPass read ItemFriend from the clicked button's parent, so these
            // buttons must be direct children of the row object.
            UIButtonMessage[] buttons = itemGo.GetComponentsInChildren<UIButtonMessage>();
            foreach (var button in buttons)
            {
                button.target = gameObject;
            }
            
            ItemFriend item = itemGo.GetComponent<ItemFriend>();
            // Every row on a page receives the same value, the index of the page's first entry.
            item.Init(friendInfo, pageElementIdx);

            // Rows are keyed by UID so Update, ReflashItemState and RefreshSelfHeartOrPVP can find
            // them. A repeated UID replaces the earlier entry.
            m_ItemList[friendInfo.dwUID] = itemGo;
        }

        // The invite row is detached on every rebuild. It returns only on the last page, for WX or
        // FB logins, and only when there is at least one friend.
        ItemInvite.transform.parent = null;
                    ItemInvite.SetActiveRecursively(false);
        		
        // PageDown is attached whenever entries remain after this page.
        if (pageElementIdx + pageElementMax < ssFriendData.m_SortedFriendList.Count)
        {
            PageDown.SetActiveRecursively(true);
            PageDown.transform.parent = m_Grid.transform;
            PageDown.transform.localScale = Vector3.one;
            PageDown.transform.localPosition = Vector3.zero;
        }
        else
        {
            PageDown.transform.parent = null;
            PageDown.SetActiveRecursively(false);
            
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID ||
                WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID) {        
                if (ssFriendData.m_SortedFriendList.Count > 0) {
                    ItemInvite.SetActiveRecursively(true);
                    ItemInvite.transform.parent = m_Grid.transform;
                    ItemInvite.GetComponent<ItemInviteFriend>().RebuildItem();
                    ItemInvite.transform.localScale = Vector3.one;
                    ItemInvite.transform.localPosition = Vector3.zero;
                }
            }
        }
        
		m_Grid.Reposition(); // This reposition is called ALL the time
	}

    /// <summary>
    /// Makes the same share call that OnAddFriend makes for players not on quick login.
    /// </summary>
    private void InviteFriends()
    {
        Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND, true, false, null, 0);
    }

    /// <summary>
    /// The show-info handlers differ only in which row component supplies the UID. The world rank
    /// variant passes two extra true arguments to Open.
    /// </summary>
    void OnShowPlayerInfo(GameObject sender)
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open(sender.transform.GetComponent<ItemFriend>().UID, ViewGarage.UIState.HOME, 0);
    }

    void OnShowWorldPlayerInfo(GameObject sender)
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open(sender.transform.GetComponent<ItemWorldRank>().UID, ViewGarage.UIState.HOME, 0, true, true);
    }
    
    void OnShowPlayerInfoFund(GameObject sender)
    {
    	MenuComponent<MenuPlayerInfo>.Instance.Open(sender.transform.GetComponent<ItemFundData>().UID, ViewGarage.UIState.HOME, 0);
    }

    void OnShowStarInfo(GameObject sender)
    {
        // A race in progress opens the team info. Otherwise a Done popup shows tip 15010 with
        // AutoRelogin as its callback.
        if (ssStarRaceData.IsStarRaceInProgress)
            MenuComponent<MenuStarInfo>.Instance.Open(sender.transform.GetComponent<ItemStarTeam>().TeamID, ViewGarage.UIState.HOME);
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, ssPlayerInfo.AutoRelogin, null,
                        ssPlayerProfile.Instance.GetTipFormat(15010u));
        }
    }

    void OnPVP(GameObject sender)
    {
		ItemFriend item = sender.transform.parent.GetComponent<ItemFriend>();
		uint uid = item.UID;
		ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
		// Tapping your own row toggles the cannot-be-challenged privacy flag. The flag is read,
		// inverted and written back into the same byte array, then submitted through
		// RequestSetPrivacyFlag.
		if (uid == ssPlayerInfo.ID)
		{
			byte[] flags = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
			bool switchPVP = ssPlayerInfo.GetPrivacyFlag(ref flags, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 1 ? true : false;
			
			switchPVP = !switchPVP;
			ssPlayerInfo.SetPrivacyFlag(ref flags, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED, switchPVP);
			playerInfo.RequestSetPrivacyFlag(flags, null);
		}
		else
		{
			// The Dictionary indexer requires uid to be present in m_FriendList.
			PlayerVisibleBaseInfoForFriendList picvInfo = ssFriendData.m_FriendList[uid];

            // An existing challenge record takes priority. An outgoing challenge shows tips, and
            // an incoming one starts a taken-challenge match and moves to the garage. A record
            // that holds only a result does nothing here.
            if (ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null ||
                ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null ||
                ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) != null)
            {
                if (ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null) {
                    item.ShowPVPTips();
                }
                else if (ssPvpData.GetChallengeInfo(uid, FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null) {
                    ssPvpData.SetPvpInfo(GameMode.GM_TAKEN_FRIEND_CHALLENGE, picvInfo);
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
                }
            }
            else
            {
                // With no record, a challenge starts only when the friend's flag reads 0.
                // Otherwise a popup shows the friend's name, decoded from UTF-8 bytes.
                if (ssPlayerInfo.GetPrivacyFlag(ref picvInfo.szPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 0)
                {
                    ssPvpData.SetPvpInfo(GameMode.GM_FRIEND_CHALLENGE, picvInfo);
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                        string.Format(Localization.instance.Get("RejectChallenge"), StringUtility.UTF8BytesToString(ref picvInfo.szName)));
                }
            }
		}
	
    }
    
    void OnClickLottery()
    {
    	MenuLottery.OnLotteryBtnClick(MenuLottery.CurrencyType.ECT_None);
		RedPoint.Touch("DrawButton");
    }

    void OnClickStarQuest()
    {
        if (ssStarRaceData.IsStarRaceInProgress)
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARQUEST);
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, ssPlayerInfo.AutoRelogin, null,
                    ssPlayerProfile.Instance.GetTipFormat(15010u));
        }
    }

    void OnClickQuest()
    {
    	MenuTopNav.m_StateFrom = ViewGarage.UIState.HOME;
    	ViewGarage.Instance.SetUIState( ViewGarage.UIState.QUEST );
    	RedPoint.Touch("TaskButton");
    }

    void OnClickVip()
    {
        bool isdisableDF = ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_GAME_VIP_DISPLAY);
        Debug.Log(isdisableDF);
        if(isdisableDF)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("VIPDisable"));
        }
        else
        {
        	MenuBuyVIP.m_From = ViewGarage.UIState.HOME;
        	ViewGarage.Instance.SetUIState( ViewGarage.UIState.BUYVIP );
        }
	}

    //发战友可领取好友魔石后提示需要主界面点击好友台一次
    public void CheckAndProc1stTakeFund()
    {
        //根据iHasNotify1stFundTake判断只需要提示一次， 点击战友台后提示：
        int iHasNotify1stFundTake = PlayerPrefs.GetInt("iHasNotify1stFundTake", 0);
        // The tip shows once per device. After the PlayerPrefs key is set to 1 this method does
        // nothing.
        if (iHasNotify1stFundTake == 0)
        {
            uint wMaxFriendFundNum = ssFriendFundData.m_wMaxFriendFundNum;
            uint dwMinFriendFundScore = ssFriendFundData.m_dwMinFriendFundScore;

            //发战友可领取好友魔石后提示需要主界面点击好友台一次
            string sShowTip = string.Format(Localization.instance.Get("FundMsg_1stFundTakeTip"), wMaxFriendFundNum, ssUtil.FmtNum(dwMinFriendFundScore));
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, sShowTip);

            PlayerPrefs.SetInt("iHasNotify1stFundTake", 1);
        }
    }

    void OnTakeFund(GameObject sender)
    {
        ItemFundData item = sender.transform.parent.GetComponent<ItemFundData>();
        uint uid = item.UID;

        // Taps on your own fund row are ignored.
        if (uid != ssPlayerInfo.ID)
        {
            ssFriendFundData.RequestTakeFund(uid);
        }
    }

    /// <summary>
    /// Holds the chosen UID because the YesNo callback InviteFriend takes no arguments. A second
    /// invite tap made before answering overwrites it.
    /// </summary>
    uint invitedFriendID = 0;
    void OnInviteFriend(GameObject sender)
    {
        ItemFundData item = sender.transform.parent.GetComponent<ItemFundData>();
        invitedFriendID = item.UID;

        if (invitedFriendID != ssPlayerInfo.ID)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.YesNo, InviteFriend, null, string.Format(Localization.instance.Get("FundMsg_InviteConfirm")));
        }
    }

    void InviteFriend()
    {
        ssFriendFundData.RequestInviteFriend(invitedFriendID);
    }

    /// <summary>
    /// Kept in a field so the argument-less OnGiftPassImmediate callback can find the tapped row.
    /// </summary>
    GameObject giftSender;
    void OnGiftPass(GameObject sender)
    {
        giftSender = sender;

        ItemFriend item = giftSender.transform.parent.GetComponent<ItemFriend>();
        uint uid = item.UID;

        // The GiftPass key makes the explanation show once. The first tap on another player's row
        // sets the key and defers the send to the popup's callback. Taps on your own row never
        // show the tip and never set the key.
        if (!PlayerPrefs.HasKey("GiftPass"))
        {
            if (uid != ssPlayerInfo.ID)
            {
                PlayerPrefs.SetInt("GiftPass", 1);
                MenuPopUp.Create(MenuPopUp.eStyle.Done, OnGiftPassImmediate, null, Localization.instance.Get("GiftEnergyTip"));
            }
            else
            {
                OnGiftPassImmediate();
            }
        }
        else
        {
            OnGiftPassImmediate();
        }
    }

    void OnGiftPassImmediate()
    {
        // Acts only on the friend tab, so a deferred send does nothing if the world tab was chosen
        // meanwhile.
        if (!m_IsFriendRankTab)
        {
            return;
        }

        ItemFriend item = giftSender.transform.parent.GetComponent<ItemFriend>();
        uint uid = item.UID;
        ssPlayerInfo playerInfo = ssPlayerInfo.Instance;
        
        // Your own row toggles the cannot-receive-pass flag, in the same way OnPVP toggles the
        // challenge flag.
        if (uid == ssPlayerInfo.ID)
        {
            byte[] flags = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
                bool switchPass = ssPlayerInfo.GetPrivacyFlag(ref flags, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 1 ? true : false;

                switchPass = !switchPass;
                ssPlayerInfo.SetPrivacyFlag(ref flags, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS, switchPass);
                playerInfo.RequestSetPrivacyFlag(flags, null);
            
        }
        else
        {
            PlayerVisibleBaseInfoForFriendList prfInfo = ssFriendData.m_FriendList[uid];

            // Sending proceeds only when the friend's flag reads 0. If RequestSendFriendTire
            // returns false, the row shows its send-time display instead.
            if (ssPlayerInfo.GetPrivacyFlag(ref prfInfo.szPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 0)
            {
            	if (!ssPlayerInfo.Instance.RequestSendFriendTire(uid) )
            	{
                    item.ShowHideSendTime(true);
            	}
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty,
                    string.Format(Localization.instance.Get("ForbidHeart"),
                        StringUtility.UTF8BytesToString(ref prfInfo.szName)));
            }
        }
	}

    void OnGetLocation()
    {
		// Asks for confirmation until StartLocationing has run once. After that,
		// StartLocationing's PlayerPrefs flag lets later taps skip the popup.
		if ( PlayerPrefs.GetInt( "OpenLocation", 0 ) == 0 )
		{
        	MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, StartLocationing, null, Localization.instance.Get("OpenLocationServiceOrNot"));
		}
		else
		{
			StartLocationing();
		}
    }

	void StartLocationing()
	{
		// 设置标志不再显示
        PlayerPrefs.SetInt("OpenLocation", 1);
        
        MenuComponent<MenuLocation>.Instance.SetDisplayType(MenuLocation.DisplayType.NeighbourFriend);
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.LOCATION);
	}

    public void OnSetting()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
    }

    void OnMessage()
    {
        MenuLoading.Create(Localization.instance.Get("PrepareMail"));
        // Invoke resolves ShowMailMenu by name 0.1 s after the loading popup is created, so
        // renaming that method breaks the call without a compile error.
        Invoke("ShowMailMenu", 0.1f);
    }
    void ShowMailMenu(){
    	ViewGarage.Instance.SetUIState(ViewGarage.UIState.MAIL);
    }
    
    void OnMyPVP()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.PVP);
    }

    void OnBonus()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.FRIEND_BONUS);
    }

    void OnAddFriend()
    {
		if( ssGame.IsQuickLogin )
		{
    		// OnConnectExit is passed as a string, so that method's name must stay as it is.
    		MenuPopUpQK.CreateConnect(gameObject, "OnConnectExit", MenuPopUpQK.ePage.FriendInvite);
		}
		else
		{
        	Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_APP_RECOMMAND, true, false, null, 0);
		}
    }

    //战友点切换的FUND BUTTON通知
    void OnFriendFundPanel()
    {
        // Sets the static panel type and lets FriendFundProc prepare before switching to HOME.
        // RebuildWidget is not called here.
        MenuFriend.m_PanelType = PanelType.FriendFund;
        SimpMonoSingleton<FriendFundProc>.Instance.OnFlipInOverToFund();
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    // star race switch
    void OnStarRacePanel()
    {
        // Works as a toggle. It enters star race only from another panel while the race is not
        // closed, requesting team ranks if the race is in progress. Otherwise it falls back to the
        // friend ranking and leaves the PVP view.
        if (m_PanelType != PanelType.StarRace && !ssStarRaceData.IsStarRaceClosed)
        {
            m_PanelType = PanelType.StarRace;
            if (ssStarRaceData.IsStarRaceInProgress)
                SimpMonoSingleton<StarRaceProc>.Instance.RequestGetTeamRank();
        }
        else
        {
            m_PanelType = PanelType.FriendRank;
            m_IsShowPVP = false;
        }
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    // 提供PVP切换用的开关
    void OnPVPPanel()
    {
        // The PVP view sits on top of the friend ranking panel type.
        m_IsShowPVP = true;
        m_PanelType = PanelType.FriendRank;
        
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    // 提供PRIX切换用的开关
    void OnPrix()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP);
        
    }
    
    public void ReflashItemState(uint uid)
    {
        // uid must be a key in m_ItemList, or the Dictionary indexer throws KeyNotFoundException.
        ItemFriend item = m_ItemList[uid].GetComponent<ItemFriend>();

        item.Reflesh();
    }
    
    public void ReflashAllItemState()
    {
    	// ReflashItemState never changes the dictionary, so enumerating its keys here does not
    	// throw.
    	foreach (uint uid in m_ItemList.Keys)
    	{
       		ReflashItemState(uid);
    	}
    }

    void OnShowMoreOption()
    {
        m_ShowMoreOption = !m_ShowMoreOption;
        HideMoreOption();
    }

    void OnFighterRank(GameObject sender)
    {
        // Swaps the two labels' colours through m_ModeTextColor1, so the highlight moves to the
        // other label. The slider tweens to x -80 for fighter mode or 80 for normal mode over 0.2
        // s. The rebuild then draws the other pool and data list.
        m_ModeTextColor1 = m_ModeFighterRank.color;
        m_ModeFighterRank.color = m_ModeNormalRank.color;
        m_ModeNormalRank.color = m_ModeTextColor1;
        
        m_IsFighter = !m_IsFighter;

        if (m_IsFighter)
        {
            TweenPosition.Begin(m_MoveSprite, 0.2f, new Vector3(-80, -1.5f, 0f));
        }
        else
        {
            TweenPosition.Begin(m_MoveSprite, 0.2f, new Vector3(80, -1.5f, 0f));
        }

        RebuildWidget();
    }

    void OnFriendRankTab()
    {
        // Only a real tab switch reports the click event and rebuilds; tapping the active tab does
        // nothing. OnWorldRankTab follows the same rule.
        if (!m_IsFriendRankTab)
        {
            SystemUtil.MTAButtonReport("friend_rank_tab_click");
            m_PanelType = PanelType.FriendRank;
            m_IsFriendRankTab = true;
            RebuildWidget();
        }
    }

    void OnWorldRankTab()
    {
        if (m_IsFriendRankTab)
        {
            SystemUtil.MTAButtonReport("world_rank_tab_click");
            m_PanelType = PanelType.WorldRank;
            m_IsFriendRankTab = false;
            RebuildWidget();
        }
    }

    private void SetRankTab()
    {
        // Sprites, highlights and the title all follow the same flag, so they stay in step.
        m_FriendRankTab.spriteName = m_IsFriendRankTab ? "FriendRank_Selected" : "FriendRank_Normal";
        m_WorldRankTab.spriteName = !m_IsFriendRankTab ? "WorldRank_Selected" : "WorldRank_Normal";
        m_FriendRankHighlight.SetActiveRecursively(m_IsFriendRankTab);
        m_WorldRankHighlight.SetActiveRecursively(!m_IsFriendRankTab);

        m_RankTitle.text = Localization.instance.Get(m_IsFriendRankTab ? "FriendRankTitle" : "WorldRankTitle");
    }

    private void OnConnect()
    {
        // The PVP view connects on the FriendPVP page, and the friend rank and fund panels use
        // their own pages. The world rank and star race panels open no popup.
        if (m_IsShowPVP)
        {
            MenuPopUpQK.CreateConnect(gameObject, "OnConnectExit", MenuPopUpQK.ePage.FriendPVP);
        }
        else
        {
            switch (m_PanelType)
            {
                case PanelType.FriendRank:
                    MenuPopUpQK.CreateConnect(gameObject, "OnConnectExit", MenuPopUpQK.ePage.FriendRank);
                    break;
                case PanelType.FriendFund:
                    MenuPopUpQK.CreateConnect(gameObject, "OnConnectExit", MenuPopUpQK.ePage.FriendBonus);
                    break;
            }
        }
    }
    private void OnConnectExit()
    {
        // Reached by name from the connect popup created in OnAddFriend or OnConnect, and logs the
        // player out.
        ssPlayerInfo.Instance.Logout();
    }
}
