/*
 * Shows ssFriendData.m_SortedFriendList in pages of 30 pooled rows inside a draggable grid, adding
 * page-up and page-down rows as grid children when earlier or later pages exist. NextPage sets
 * curFriendPage and then rebuilds the grid. The rebuild's Reset recycles the old rows and places
 * the panel by comparing the new page with preFriendPage, and only afterwards is the page recorded
 * as previous. Clicking a friend row sends a relay-bind request for that friend's UID.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;
public class FighterRelay  : MenuComponent<FighterRelay>{
	
	public UIGrid m_Grid;
    public UIPanel m_Panel;

    public PrefabCfg m_itemRelay;
	
    private Dictionary<uint, GameObject> m_ItemList = new Dictionary<uint, GameObject>();
	private GameObject PageUp,PageDown;

	/// <summary>
	/// Being long, MaxScore * 10 is computed without overflow, so the page rows are named
	/// "42949672950" and "-42949673950".
	/// </summary>
	const long MaxScore		= 0xFFFFFFFF;
	
	
	const int maxCountPerFriendPage = 30;
    const float curPanelTotal = -27f;
    const float startLocalY = -27f;//顶部边界向上垂直偏移量
	int curFriendPage = 0;
	int preFriendPage = 0;
	

	
	void Awake () 
	{
		m_itemRelay.Init();

        PageUp = Instantiate(Resources.Load("UI/Normal/ItemPageUp")) as GameObject;
        PageUp.name = (MaxScore * 10).ToString();
		
		UIButtonMessage[] buttons = PageUp.GetComponentsInChildren<UIButtonMessage>();
		
		foreach( UIButtonMessage comp in buttons)
		{
			comp.target = gameObject;
		}
        
		PageUp.SetActiveRecursively(false );
		
        PageDown = Instantiate(Resources.Load("UI/Normal/ItemPageDown")) as GameObject;
        PageDown.name = (-(MaxScore * 10 + 1000)).ToString();
		
		buttons = PageDown.GetComponentsInChildren<UIButtonMessage>();
		foreach( UIButtonMessage comp in buttons)
		{
			comp.target = gameObject;
		}

		PageDown.SetActiveRecursively(false );
	}
	
	
	public void Reset()
	{
		// Pooled rows go back to their pool and any others are destroyed; the dictionary is
		// cleared only after the loop, since it cannot change while being enumerated.
		foreach( GameObject child in m_ItemList.Values )
		{
			child.transform.parent = null;
			ssObjectPool pool = child.GetComponent<ssObjectPool>();
			
			if( pool != null )
			{
				pool.Recycle();
			}
			else
			{
				Destroy( child );
			}
		}
		
		m_ItemList.Clear();
        //当前内容块删除之后，将当前panel恢复到顶端
        _SetPanelToStartPos(m_Panel, maxCountPerFriendPage, curFriendPage, preFriendPage);
	}

    //将当前panel恢复到顶端
    private void _SetPanelToStartPos(UIPanel setPanel, int PageEleCount, int iCurPageIndex, int iPrePageIndex)
    {
        // The spring is stopped so it does not move the panel after it is placed. Moving forward
        // or staying on a page uses startLocalY. Going back to page 0 lands 26 cells down, and
        // going back to any other page lands 27 cells down; page 0 has no PageUp row above its
        // items. With cellHeight 100, going back to page 0 gives -27 + 2600 = 2573.
        setPanel.GetComponent<UIDraggablePanel>().DisableSpring();

        float newlocalY = startLocalY;
        if (iCurPageIndex > iPrePageIndex)
        {
            newlocalY = startLocalY;
        }
        //如果上一页大于当前页，滚动列表位置恢复顶端
        else if (iCurPageIndex < iPrePageIndex && iCurPageIndex == 0)
        {
            newlocalY = (startLocalY + m_Grid.cellHeight * (PageEleCount - 4));
        }
        //如果上一页大于当前页，滚动列表位置恢复顶端
        else if (iCurPageIndex < iPrePageIndex)
        {
            newlocalY = (startLocalY + m_Grid.cellHeight * (PageEleCount - 3));
        }

        setPanel.transform.localPosition = new Vector3(setPanel.transform.localPosition.x, newlocalY, setPanel.transform.localPosition.z);
        // Clip y is curPanelTotal minus the panel y, so their sum stays -27; for y 2573 the clip y
        // is -2600.
        setPanel.clipRange = new Vector4(setPanel.clipRange.x, (curPanelTotal - newlocalY), setPanel.clipRange.z, setPanel.clipRange.w);
    }
	
    public override void RebuildWidget()
    {
        Reset();

		int addFriendPage = (int)(curFriendPage);
		// With 75 friends, page 1 gives min(45, 30) = 30 rows (indices 30..59) and page 2 gives 15
		// (60..74); an empty list on page 0 gives 0 rows and neither page row.
		int totalCount = Mathf.Min(ssFriendData.m_SortedFriendList.Count - (addFriendPage) * maxCountPerFriendPage,maxCountPerFriendPage);

		if(addFriendPage > 0 )
		{
			PageUp.SetActiveRecursively(true);
			PageUp.transform.parent = m_Grid.transform;
            PageUp.transform.localScale = Vector3.one;
            PageUp.transform.localPosition = Vector3.zero;
		}
		else
		{
			PageUp.transform.parent = null;
			PageUp.SetActiveRecursively(false );
		}

		for( int i = addFriendPage * maxCountPerFriendPage; i < addFriendPage * maxCountPerFriendPage + totalCount; ++i )
		{
            GameObject newItem = m_itemRelay.pool.Alloc();

			PlayerVisibleBaseInfoForFriendList data = ssFriendData.m_SortedFriendList[i];

			newItem.transform.parent = m_Grid.transform;
            newItem.transform.localScale = Vector3.one;
            newItem.transform.localPosition = Vector3.zero;
			
			
			UIButtonMessage[] buttons = newItem.GetComponentsInChildren<UIButtonMessage>();
			
			foreach( UIButtonMessage comp in buttons)
			{
				comp.target = gameObject;
			}

            newItem.GetComponent<ItemRelay>().Init(data);

            m_ItemList[data.dwUID] = newItem;
		}
		
		// Page 1 of 75 ends at index 60 < 75, so PageDown shows; page 2 ends at 75, so it is
		// hidden.
		if(addFriendPage * maxCountPerFriendPage + totalCount < ssFriendData.m_SortedFriendList.Count )
		{
			PageDown.SetActiveRecursively(true);
			PageDown.transform.parent = m_Grid.transform;
            PageDown.transform.localScale = Vector3.one;
            PageDown.transform.localPosition = Vector3.zero;
		}
		else
		{
			PageDown.transform.parent = null;
			PageDown.SetActiveRecursively(false );
		}
		
		m_Grid.Reposition();
    }

	
	bool NextPage( int pageIndex = 1)
    {
		int newPage = curFriendPage + pageIndex;
		//到首页之后不能在往上翻了
		if(newPage < 0) 
		{
			return false;
		}
		// A page must start inside the list: with 60 friends, page 2 would start at index 60 and
		// is refused.
		int newCount = newPage * maxCountPerFriendPage;
		if(newCount >= ssFriendData.m_SortedFriendList.Count) 
		{
			return false;
		}
		curFriendPage = newPage;
		// The rebuild runs before preFriendPage is updated, so the panel placement in Reset still
		// compares the new page against the old one.
		RebuildWidget();
		preFriendPage = curFriendPage;
		return true;
	}
	
	void OnPageUp()
	{
		NextPage( -1 );
	}

	void OnPageDown()
	{
		NextPage( 1 );
	}

    void OnSelectFriend( GameObject sender )
    {
        RequestBindFriend(sender.transform.GetComponent<ItemRelay>().UID);
    }
    public static void RequestBindFriend(uint UID)
    {
        CSMsg cs_msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_RELAY_BIND);

        CSReqFriendRelayBindPara reqPara = cs_msg.stMsgPara.stReqFriendRelayBindPara;
        reqPara.dwFriendUID = UID;
        Network.Instance.SendCSMsg(ref cs_msg, ResponseBindFriend);
    }
    public static void ResponseBindFriend(CSMsgResult result, CSMsg msg)
    {

    }

}
