/*
 * Shows two lists in one grid and switches between them: nearby players (with the local player
 * appended last) and stranger messages taken from the mail cache. AfterVisible requests both sets
 * of data. The response handlers only update shared state (bShowFew, ssMailData), and
 * RebuildWidget reads that state each time it redraws. RebuildWidget also destroys every tracked
 * row before it rebuilds. Close and OnNearMessage change mShowType and rebuild, so one panel
 * serves both views. Clearing one's own position deletes all rows, resets the static request timer
 * and returns to the home screen.
 */
using System.Collections.Generic;
using Protocol;
using UnityEngine;

/// <summary>
/// 位置界面
/// </summary>
public class MenuLocation : MenuComponent<MenuLocation>
{
	/// <summary>
	/// Static, so its value outlives any single panel instance; AfterVisible treats 0 as no request
	/// made yet, and both Awake and a successful position delete put it back to 0.
	/// </summary>
	public static float m_GetLocationTimer = 0;
	public UIGrid m_Grid;
    public GameObject mFewPeopleTip;
    public GameObject m_NearMessageNum;
    public enum DisplayType
    {
        NeighbourFriend = 0,
        StrangeMsg = 1,
    };
    /// <summary>
    /// Rows currently in the grid. Player rows are keyed by player UID and message rows by their
    /// running index from 0, so the key meaning depends on mShowType at the time of the last
    /// rebuild.
    /// </summary>
    private Dictionary<uint, GameObject> m_ItemList = new Dictionary<uint, GameObject>();
    /// <summary>
    /// Recomputed in every RebuildWidget from the whole mail cache, whichever view is shown.
    /// </summary>
    private int m_MsgNum = 0;			//当前请求到的附近消息数量
    /// <summary>
    /// Set by OnGetNearPlayerSuccess when the nearby list came back empty; only the neighbour view
    /// shows the tip.
    /// </summary>
    private bool bShowFew = false;
    private DisplayType mShowType = DisplayType.NeighbourFriend;			//显示类型

    public GameObject m_objBackPanel;
    public GameObject m_objNoMsgShow;

    public void SetDisplayType(DisplayType type)
    {
        mShowType = type;
    }

    void Awake()
    {
        m_GetLocationTimer = 0;
    }

    /// <summary>
    /// Loads the row prefab, parents it under the grid and resets scale and position so the grid
    /// can lay it out. It then records the row under the player's UID, which lets RebuildWidget and
    /// OnResponseDelPlayerPosition destroy it later.
    /// </summary>
    private void FillItem(LBSPlayerDetail item)
    {
        GameObject go = Instantiate(Resources.Load("UI/Normal/ItemNearPlayer")) as GameObject;
        go.transform.parent = m_Grid.transform;

        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        ItemNearPlayer tmp = go.GetComponent<ItemNearPlayer>();
        tmp.Init(item);

        m_ItemList[item.stPlayerVisibleBaseInfoForLbsList.dwUID] = go;
    }
    /// <summary>
    /// Decrements the remaining-message count on every cached nearby entry whose UID matches, and
    /// clamps the result at 0.
    /// </summary>
    public void ReduceSendCount(uint PlayerID)
    {
        foreach (LBSPlayerDetail tmp in ssNearPlayerData.m_NearPlayerList.Values)
        {
            if (tmp.stPlayerVisibleBaseInfoForLbsList.dwUID == PlayerID)
            {
                --tmp.bRemainSendMsgNum;
                if (tmp.bRemainSendMsgNum < 0)
                {
                    tmp.bRemainSendMsgNum = 0;
                }
            }
        }
    }
    private void RebuildNearPlayerItem()
    {
        PlayerBaseInfo MeBaseInfo = ssPlayerInfo.m_SelfPlayerBaseInfo;

        // Rows follow the enumeration order of m_NearPlayerList.Values.
        foreach (LBSPlayerDetail tmp in ssNearPlayerData.m_NearPlayerList.Values)
        {
            FillItem(tmp);
        }

        // 尝试添加最后一项
        LBSPlayerDetail self = new LBSPlayerDetail();
        self.stLBSPlayerPos = new LBSPlayerPos();
        self.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek = MeBaseInfo.stVisibleInfo.dwMaxSingleGameScoreThisWeek;
        self.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek = MeBaseInfo.stVisibleInfo.dwMaxSingleGameScoreVehicleThisWeek;
        self.stPlayerVisibleBaseInfoForLbsList.szName = MeBaseInfo.stVisibleInfo.szName;
        self.stPlayerVisibleBaseInfoForLbsList.dwUID = MeBaseInfo.stVisibleInfo.stID.dwUID;
        self.stPlayerVisibleBaseInfoForLbsList.bGender = MeBaseInfo.stVisibleInfo.bGender;
        self.stPlayerVisibleBaseInfoForLbsList.bVipLevel = MeBaseInfo.stVisibleInfo.bVipLevel;

        // The local player's row is built from its own base info and added after all neighbours,
        // so it appears last once the grid repositions.
        FillItem(self);
    }
	//重建附近消息
	private void RebuildNearbyMsgItem()
	{
		uint i = 0;
	  	foreach (KeyValuePair<string, MailInfo>pair in ssMailData.m_MailList)
		{
			// Only stranger messages are listed; other mail types in the same cache are skipped.
			if (pair.Value.stContent.bType != (byte)ENMMAILTYPE.EMT_STRANGER_MSG)//不包含陌生人消息
				continue;
            GameObject go = Instantiate(Resources.Load("UI/Normal/ItemNearMsg")) as GameObject;
            go.transform.parent = m_Grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            // The row's GameObject name is set from the server-time conversion of the mail's major
            // version.
            go.name = ssUtil.GetServerSeconds(pair.Value.stHead.stVersion.dwMajor).ToString(); // 用时间戳做 索引号
			go.GetComponent<ItemNearMsg>().InitNeighbourMsg(pair.Value, m_Grid, i);

			// i counts only the rows that were created, so keys run 0, 1, 2… without gaps even
			// when other mail types are skipped.
			m_ItemList[i++] = go;
		}		
	}

	//重建显示列表
	public override void RebuildWidget()
	{
        foreach(GameObject obj in m_ItemList.Values)
        {
            if (obj)
            {
                // Unity's Destroy is deferred to the end of the frame, so the row is detached
                // first; otherwise the Reposition call below would still lay it out.
                obj.transform.parent = null;			// 已经被移除
                Destroy(obj);
            }
        }
        m_ItemList.Clear();

        if (DisplayType.NeighbourFriend == mShowType)
        {
            m_objNoMsgShow.SetActiveRecursively(false);
            m_objBackPanel.transform.FindChild("Title").GetComponent<UILabel>().text = Localization.instance.Get("NearMan_NearManTitle");
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("ClearAndExit").gameObject.SetActiveRecursively(true);
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("NearMessage").gameObject.SetActiveRecursively(true);
            RebuildNearPlayerItem();
            mFewPeopleTip.SetActiveRecursively(bShowFew);
        }
        else
        {
            mFewPeopleTip.SetActiveRecursively(false);
            m_objBackPanel.transform.FindChild("Title").GetComponent<UILabel>().text = Localization.instance.Get("NearMan_MstToMeTitle");
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("ClearAndExit").gameObject.SetActiveRecursively(false);
            m_objBackPanel.transform.FindChild("NearPlayer").FindChild("NearBottom").FindChild("NearMessage").gameObject.SetActiveRecursively(false);
            RebuildNearbyMsgItem();

            // m_ItemList was cleared above, so this count is exactly the number of stranger
            // messages just added.
            if(m_ItemList.Count == 0)
            {
                m_objNoMsgShow.SetActiveRecursively(true);
            }
            else
            {
                m_objNoMsgShow.SetActiveRecursively(false);
            }
        }

		// Runs after either branch has filled the grid, then the clip panel is reset to its
		// starting position.
		m_Grid.Reposition();
        GetComponent<ClipPanelInitPos>().SetClipPanelInit();

		m_MsgNum = 0;
		foreach (MailInfo mi in ssMailData.m_MailList.Values)
        {
            if (mi.stContent.bType == (byte)ENMMAILTYPE.EMT_STRANGER_MSG)//陌生人消息
                m_MsgNum++;
        }
		//显示附近消息数量
		if (m_MsgNum > 0 && DisplayType.NeighbourFriend == mShowType)
		{
			m_NearMessageNum.SetActiveRecursively(true);
			UILabel tmpLabel = m_NearMessageNum.GetComponentInChildren<UILabel>();
            UISprite tmpSprite = m_NearMessageNum.GetComponentInChildren<UISprite>();
			tmpLabel.text = m_MsgNum.ToString();
            // The badge background widens with the digit count, for example 12 messages gives
            // "12", so 30 + 2*10 = 50 wide and 40 high.
            tmpSprite.transform.localScale = new Vector3(30 + tmpLabel.text.Length * 10, 40, 0);
		}
		else
		{
			m_NearMessageNum.SetActiveRecursively(false);
		}
	}

	protected override void AfterVisible()
	{
		//短时间内不重复请求
        if ((m_GetLocationTimer == 0) || (((Time.realtimeSinceStartup - m_GetLocationTimer) > 600.0f)))
		{
            bShowFew = false;
            mFewPeopleTip.SetActiveRecursively(false);

			ssNearPlayerData.StartGetLocation();	//请求附近玩家数据
			// ResponseGetStrangerMsg is passed as the callback and stores the returned messages
			// into ssMailData.
			ssMailData.RequestGetMail(ENMMAILTYPE.EMT_STRANGER_MSG, ResponseGetStrangerMsg);	//请求陌生人消息
		}
	}

	//开始获取位置
	public void StartGetLocation()
	{
		ssNearPlayerData.StartGetLocation();	
	}

	//处理请求附近玩家成功的回包
	public void OnGetNearPlayerSuccess()
	{
        // An empty result turns on the few-people tip, but only at the next RebuildWidget in the
        // neighbour view.
        bShowFew = ssNearPlayerData.m_NearPlayerList.Count == 0;
	}

	//处理请求附近玩家失败的回包
	public void OnGetNearPlayerFailed()
	{
	}

	#region onclick

	void Close()
	{
        // In the message view, closing goes back to the neighbour list instead of leaving the
        // screen.
        if (mShowType == DisplayType.StrangeMsg)
        {
            mShowType = DisplayType.NeighbourFriend;
            RebuildWidget();
        }
        else
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
	}

	//退出并且消除位置
	void OnClearAndExit()
	{
		CSMsg csMsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_LBS_REQ_DEL_PLAYERPOSITION);
		Network.Instance.SendCSMsg(ref csMsg, OnResponseDelPlayerPosition);

        // The loading overlay stays up until OnResponseDelPlayerPosition releases it, whatever the
        // result.
        MenuLoading.Create(string.Empty);
	}

	/** 取消自己的位置回包
	 * @param result -- CS_MSG_LBS_REQ_DEL_PLAYERPOSITION消息发包结果
	 * @param Msg -- CS_MSG_LBS_REQ_DEL_PLAYERPOSITION消息回包信息内容
	 */
	void OnResponseDelPlayerPosition(CSMsgResult result, CSMsg msg)
	{
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
		{
			CSResDelPlayerPositionPara para = msg.stMsgPara.stResDelPlayerPositionPara;
			if (ssUtil.IsSuccessfulResponse(para.stResultInfo))//消除位置成功
			{
				foreach(GameObject obj in m_ItemList.Values)
				{
					obj.transform.parent = null;			// 已经被移除
					Destroy(obj);
				}
				m_ItemList.Clear();		//清除列表
				// Resetting to 0 makes the next AfterVisible request fresh location and message
				// data.
				m_GetLocationTimer = 0;
				ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);			//退出附近界面
			}
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("ClearLocationError"));
            }
		}
		else
		{
            Network.Instance.DefaultErrorHandler(true);
		}
	}

	/**转换到陌生人消息界面
	 */
	void OnNearMessage()
	{
        mShowType = DisplayType.StrangeMsg;
		RebuildWidget();
	}

	/** 响应请求陌生人消息
	 * @param result -- CS_MSG_MAIL_REQ_GET_MAIL消息发包结果
	 * @param Msg -- CS_MSG_MAIL_REQ_GET_MAIL消息回包信息内容
	 */
    public void ResponseGetStrangerMsg(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResGetMailPara para = msg.stMsgPara.stResGetMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                for (int i = 0; i < para.wNum; ++i)
                {
                    // Mails are keyed as "major,minor"; for example major 5 and minor 2 give
                    // "5,2". A mail whose key is already present replaces the cached one.
                    ssMailData.m_MailList[para.astMailInfo[i].stHead.stVersion.dwMajor.ToString() + "," + para.astMailInfo[i].stHead.stVersion.dwMinor.ToString()] 
                        = para.astMailInfo[i];
                }
                // The version is stored per mail type, using the type the server echoed back. This
                // handler does not call RebuildWidget itself.
                ssMailData.m_MailVersions[para.bType] = para.stCurVersion;
                return;
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

	#endregion
}
