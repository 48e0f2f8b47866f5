/*
 * Shows the sorted friend ranking in pages of 30 rows inside a draggable grid, plus a badge
 * counting friend-challenge entries. Awake creates the pooled row template and two page buttons;
 * RebuildWidget returns the previous rows via Reset, allocates one row per friend on the current
 * page, and attaches the page buttons to the grid only when earlier or later friends exist. Paging
 * goes through NextPage, which validates the target page, moves curFriendPage, rebuilds, and then
 * records preFriendPage. Every button inside a row sends its message to this component, so OnPVP
 * receives challenge clicks and the page buttons reach OnPageUp and OnPageDown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WorldPVPFriend : MenuComponent<WorldPVPFriend>
{
    const long MaxScore = 4294967295;
    /// <summary>
    /// Rows per page; SetSelfPage puts ranks 1 to 30 on page 0 and rank 31 on page 1.
    /// </summary>
    const int maxCountPerFriendPage = 30;

    public UIGrid m_Grid = null;
    public UIPanel m_Panel = null;
    public GameObject m_Num = null;

    public PrefabCfg itemFriend;

    // private
    Dictionary<uint, GameObject> m_ItemList = new Dictionary<uint, GameObject>();
    /// <summary>
    /// Created once in Awake, then parented into the grid or detached by each RebuildWidget; they
    /// are not in m_ItemList, so Reset never recycles them.
    /// </summary>
    GameObject PageUp = null;
    GameObject PageDown = null;

    /// <summary>
    /// Zero-based index of the page on screen; preFriendPage holds the page shown before the last
    /// successful NextPage.
    /// </summary>
    int curFriendPage = 0;
    int preFriendPage = 0;

    /// <summary>
    /// Both hold the panel's starting y; the scroll methods set clipRange.y to curPanelTotal minus
    /// the new panel y, so the clip window shifts opposite to the panel and stays put on screen.
    /// </summary>
    float curPanelTotal = 0;
    float startLocalY = 0;

    void Awake()
    {
        curPanelTotal = m_Panel.transform.localPosition.y;
        startLocalY = m_Panel.transform.localPosition.y;

        // The pool must be ready before RebuildWidget allocates rows from it.
        itemFriend.Init();

        PageUp = Instantiate(Resources.Load("UI/Normal/ItemPageUp")) as GameObject;
        PageUp.name = 42949672950L.ToString();
        // Points the button's message at this component so the click reaches its handler here.
        PageUp.GetComponentInChildren<UIButtonMessage>().target = gameObject;
        // Kept inactive until RebuildWidget finds friends before the current page.
        PageUp.SetActiveRecursively(false);

        PageDown = Instantiate(Resources.Load("UI/Normal/ItemPageDown")) as GameObject;
        PageDown.name = (-42949673950L).ToString();
        PageDown.GetComponentInChildren<UIButtonMessage>().target = gameObject;
        PageDown.SetActiveRecursively(false);
    }

    /// <summary>
    /// Chooses a scroll offset from the paging direction: moving forward shows the top of the page;
    /// moving back to page 0 scrolls to cellHeight times (count minus 4), and back to any other
    /// page to cellHeight times (count minus 3). With 30 rows and cellHeight 100, returning to page
    /// 0 gives startLocalY plus 2600.
    /// </summary>
    void _SetPanelToStartPos(UIPanel setPanel, int PangeEleCount, int iCurPageIndex, int iPrePageIndex)
    {
        // Stops the spring so it does not pull the panel away from the position set below.
        setPanel.GetComponent<UIDraggablePanel>().DisableSpring();

        float deltaY = startLocalY;

        if (iCurPageIndex  > iPrePageIndex)
        {
            deltaY = startLocalY;
        }
        else if (iCurPageIndex < iPrePageIndex && iCurPageIndex == 0)
        {
            deltaY = startLocalY + m_Grid.cellHeight * (PangeEleCount - 4);
        }
        else if (iCurPageIndex < iPrePageIndex)
        {
            deltaY = startLocalY + m_Grid.cellHeight * (PangeEleCount - 3);
        }
        
        // reset current panel
        setPanel.transform.localPosition = new Vector3(setPanel.transform.localPosition.x, deltaY, setPanel.transform.localPosition.z);
        setPanel.clipRange = new Vector4(setPanel.clipRange.x, curPanelTotal - deltaY, setPanel.clipRange.z, setPanel.clipRange.w);
    }

    /// <summary>
    /// Scrolls to the player's row using selfRank modulo 30 as its slot, plus one slot when a
    /// page-up row heads the grid. Rank 35 on page 1 gives slot 6, so deltaY is startLocalY plus
    /// cellHeight times 3 plus 2; slots below 4 leave the panel at the start.
    /// </summary>
    public void ScrollFriend2SelfPos()
    {
        int selfRank = ssFriendData.GetSelfRank();
        m_Panel.GetComponent<UIDraggablePanel>().DisableSpring();
        float deltaY = startLocalY;

        int tmpCurrentPage = selfRank % maxCountPerFriendPage;
        if (curFriendPage > 0)
        {
            tmpCurrentPage++;
        }

        deltaY = startLocalY;
        if (tmpCurrentPage >= 4)
        {
            deltaY = startLocalY + m_Grid.cellHeight * (tmpCurrentPage - 3) + 2;
        }
        m_Panel.transform.localPosition = new Vector3(m_Panel.transform.localPosition.x, deltaY, m_Panel.transform.localPosition.z);
        m_Panel.clipRange = new Vector4(m_Panel.clipRange.x, curPanelTotal - deltaY, m_Panel.clipRange.z, m_Panel.clipRange.w);
    }

    public void SetSelfPage()
    {
        // Integer division maps rank 1 to 30 to page 0; Max keeps rank 0 or below on page 0. This
        // only sets the page and does not rebuild.
        curFriendPage = Mathf.Max((ssFriendData.GetSelfRank() - 1) / maxCountPerFriendPage, 0);
    }

    void Update()
    {
    }

    bool hasMorePage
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

    bool hasFrontPage
    {
        get
        {
            return curFriendPage > 0;
        }
    }

    // 排行榜，定位到我的位置
    public void GotoSelfPage()
    {
        // NextPage takes an offset from the current page, so the distance to the player's page is
        // passed.
        int selfPageIndex = Mathf.Max((ssFriendData.GetSelfRank() - 1) / maxCountPerFriendPage, 0);
        // An offset of 0 still passes NextPage's checks when the page is valid, so the list is
        // rebuilt even if already on that page.
        NextPage(selfPageIndex - curFriendPage);
    }

    /// <summary>
    /// Rejects the move without changing anything when the target page is negative or starts past
    /// the list end; with 65 friends, page 2 (index 60) is accepted and page 3 (index 90) is
    /// refused, and with no friends every call returns false.
    /// </summary>
    bool NextPage(int pageIndex=1)
    {
        int newPage = curFriendPage + pageIndex;
        if (newPage < 0)
        {
            //we're at first page
            return false;
        }

        int newIndex = newPage * maxCountPerFriendPage;
        if (newIndex >= ssFriendData.m_SortedFriendList.Count)
        {
            //we're at end
            return false;
        }

        curFriendPage = newPage;
        RebuildWidget();
        // Set only after RebuildWidget, so during the rebuild it still holds the page shown
        // before.
        preFriendPage = curFriendPage;
        return true;
    }

    void OnPageUp()
    {
        NextPage(-1);
    }

    void OnPageDown()
    {
        NextPage();
    }

    /// <summary>
    /// Updates only the player's own row, when it is on the current page and base info has arrived,
    /// by converting the visible info to friend-list form; no rebuild happens.
    /// </summary>
    public void RefreshSelfHeartOrPVP()
    {
        if (m_ItemList.ContainsKey(ssPlayerInfo.ID) && ssPlayerInfo.m_SelfPlayerBaseInfo != null)
        {
            Protocol.PlayerVisibleBaseInfo my_info = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;
            ItemFriend itemFriend = m_ItemList[my_info.stID.dwUID].GetComponent<ItemFriend>();
            itemFriend.ReflashHeartOrPVP(ssUtil.ConvertVisibleInfoToFriendInfo(my_info));
        }
    }

    public void Reset() {
        foreach (GameObject item in m_ItemList.Values)
        {
            // Detaching first matters because Destroy is deferred to the end of the frame;
            // otherwise the next Reposition would still lay out the old rows.
            item.transform.parent = null;
            ssObjectPool oPool = item.GetComponent<ssObjectPool>();
            if (oPool != null)
            {
                oPool.Recycle(-1f, false);
            }
            else
            {
                Destroy(item);
            }
        }
        // Clearing the map lets the next rebuild add rows under the same UIDs afresh.
        m_ItemList.Clear();
        m_Panel.GetComponent<UIDraggablePanel>().ResetPosition();
    }

    // 重新面对窗口的摆放
    public override void RebuildWidget()
    {
        // 重置摆放
        Reset();

        // Example: 65 friends on page 2 gives startIndex 60 and count min(5, 30) = 5; a start past
        // the end makes count negative and the loop below adds nothing.
        int startIndex = curFriendPage * maxCountPerFriendPage;
        int count = Mathf.Min(ssFriendData.m_SortedFriendList.Count - startIndex, maxCountPerFriendPage);

        // The page-up item is shown only on pages after the first and is detached from the grid
        // otherwise.
        if (startIndex > 0)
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
        for (int i = startIndex; i < startIndex + count; i++)
        {
            GameObject DisplayItem = itemFriend.pool.Alloc();
            Protocol.PlayerVisibleBaseInfoForFriendList friendData = ssFriendData.m_SortedFriendList[i];

            DisplayItem.transform.parent = m_Grid.transform;
            DisplayItem.transform.localScale = Vector3.one;
            DisplayItem.transform.localPosition = Vector3.zero;
            // 监听所有UIButtonMessage按钮点击
            UIButtonMessage[] uiButtonMessageArray = DisplayItem.GetComponentsInChildren<UIButtonMessage>();
            // Routes every button in the row to this component, which is how OnPVP gets the
            // clicked button as sender.
            foreach (UIButtonMessage uiButtonMessage in uiButtonMessageArray)
            {
                uiButtonMessage.target = gameObject;
            }
            DisplayItem.GetComponent<ItemFriend>().Init(friendData, startIndex);

            // Keyed by friend UID; a repeated UID replaces the earlier entry in the map.
            m_ItemList[friendData.dwUID] = DisplayItem;
        }

        // 显示下一页按钮
        if (startIndex + count < ssFriendData.m_SortedFriendList.Count)
        {
            // Shown only when friends remain beyond this page.
            PageDown.SetActiveRecursively(true);
            PageDown.transform.parent = m_Grid.transform;
            PageDown.transform.localScale = Vector3.one;
            PageDown.transform.localPosition = Vector3.zero;
        }
        else
        {
            PageDown.transform.parent = null;
            PageDown.SetActiveRecursively(false);
        }

        // Lays out rows and page buttons after all parenting is done, then scrolls back to the
        // top.
        m_Grid.Reposition();
        m_Panel.GetComponent<UIDraggablePanel>().ResetPosition();

        // refresh num
        int iPVPNum = 0;
        // Counts challenge entries whose type is not FCIT_NULL; the badge is hidden when the count
        // is zero.
        for (int i = 0; i < ssPvpData.m_FriendChallengeList.Count; ++ i)
        {
            if (ssPvpData.m_FriendChallengeList[i].bInfoType != (int)Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_NULL )
            {
                ++iPVPNum;
            }
        }

        if (iPVPNum > 0)
        {
            UILabel num = m_Num.transform.Find("Num").GetComponent<UILabel>();
            num.text = ssUtil.FmtNum(iPVPNum);

            m_Num.SetActiveRecursively(true);
        }
        else
        {
            m_Num.SetActiveRecursively(false);
        }
    }

    void OnPVP(GameObject sender)
    {
        // The sender is a button inside a row, so the ItemFriend sits on its parent.
        ItemFriend itemFriend = sender.transform.parent.GetComponent<ItemFriend>();
        uint friendUID = itemFriend.UID;
        ssPlayerInfo P = ssPlayerInfo.Instance;

        if (friendUID == ssPlayerInfo.ID)
        {
            // On the player's own row the click toggles their "cannot be challenged" flag: read
            // it, invert it, write it back into the flag bytes, and send them with no callback.
            byte[] privacyFlag = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
            bool bDenyPVP = ssPlayerInfo.GetPrivacyFlag(ref privacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 1 ? true : false;

            bDenyPVP = !bDenyPVP;

            ssPlayerInfo.SetPrivacyFlag(ref privacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED, bDenyPVP);

            P.RequestSetPrivacyFlag(privacyFlag, null);
        }
        else
        {
            Protocol.PlayerVisibleBaseInfoForFriendList friend = ssFriendData.m_FriendList[friendUID];

            // Existing challenge info takes precedence over starting a new challenge; with only
            // FCIT_RESULT info the click does nothing.
            if (ssPvpData.GetChallengeInfo(friendUID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null
                || ssPvpData.GetChallengeInfo(friendUID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null
                || ssPvpData.GetChallengeInfo(friendUID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) != null)
            {
                if (ssPvpData.GetChallengeInfo(friendUID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) != null)
                {
                    itemFriend.ShowPVPTips();
                }
                else if (ssPvpData.GetChallengeInfo(friendUID, Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) != null)
                {
                    // FCIT_CHALLENGED info is answered by setting up a GM_TAKEN_FRIEND_CHALLENGE
                    // game and going to the garage.
                    ssPvpData.SetPvpInfo(Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE, friend);
                    ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
                }
            }
            else if (ssPlayerInfo.GetPrivacyFlag(ref friend.szPrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED) == 0)
            {
                // With no challenge info and the friend's flag at 0, a new GM_FRIEND_CHALLENGE
                // game is set up; otherwise a popup with the friend's name is shown.
                ssPvpData.SetPvpInfo(Protocol.GameMode.GM_FRIEND_CHALLENGE, friend);
                ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, string.Format(Localization.instance.Get("RejectChallenge"), StringUtility.UTF8BytesToString(ref friend.szName)));
            }
        }
    }

    /// <summary>
    /// Switches the garage view to the PVP state.
    /// </summary>
    void OnMyPVP()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.PVP);
    }
}
