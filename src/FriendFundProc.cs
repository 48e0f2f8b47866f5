/*
 * Builds the paged friend-fund list in the friend menu: which friends appear, in what order, and
 * which page of pooled item objects shows them. RebuidFundItems drives a rebuild. It recycles the
 * previous page, rebuilds and sorts the friend list from ssFriendData and ssFriendFundData, and
 * allocates one pooled item per visible row. It then places the page buttons, fills the rows and
 * repositions the grid. The paging handlers change m_iCurFundPageIndex and ask MenuFriend to
 * rebuild. A hint label and a badge with the takeable count are shown or hidden around the flip
 * animations.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
using Protocol;


/// <summary>
/// Pairs a friend UIN with the key used to sort the list; Init zeroes both.
/// </summary>
public struct STUinFundData
{
	public uint m_dwUin;
	public uint m_iSortPara;
	public void Init()
	{
		m_dwUin			= 0;		
		m_iSortPara		= 0;
	}	
};

public class FriendFundProc : SimpMonoSingleton<FriendFundProc>
{
	/// <summary>
	/// Equals the gap between the sort-key groups built in _RecreateFundUinList.
	/// </summary>
	const int MaxFundNum = 1000000;
	
	public UIGrid 					m_Grid_Fund;
	private GameObject 				m_PageUp_Fund;
	private GameObject 				m_PageDown_Fund;
	
	public GameObject 				m_FundFlag;
	
	// 当前用户还能领取的友情金额个数
	private int 					m_iCanTakeFundNum;
		
	// 当前分页下标
	public int						m_iCurFundPageIndex;
	/// <summary>
	/// Set to the current page after each page-up or page-down.
	/// </summary>
	public int						m_iPreFundPageIndex;
	
	// 友情金额的Prefab
	public PrefabCfg				m_itemFriendFundPrefab;
	// 大排行面板的Top和Down处理
	public GameObject				m_FlipObj1_Fund;
	public GameObject				m_FlipObj2_Fund;
	// 大排行面板的剩余人数或者领取次数不足时的提示
	public GameObject				m_labelLastShow;
	/// <summary>
	/// Set by _RefreshCurFundPage when no funds remain or no friend is listed, and read by
	/// _CheckFundLastShow.
	/// </summary>
	private bool					m_bNeedShowLastLab;
	
	/// <summary>
	/// Pooled item objects for the current page only, at most m_iFundPageSize of them.
	/// </summary>
	private List<GameObject> 		m_FundObjList 	= new List<GameObject>();
	/// <summary>
	/// Every listed friend across all pages, sorted by m_iSortPara in descending order.
	/// </summary>
	private List<STUinFundData>		m_fundUinList	= new List<STUinFundData>();
	
	// 每一页的大小
	public int						m_iFundPageSize 	= 15;
	
	public enum EFundBtnState
	{
		EFS_None				= 1,
		EFS_Take				= 2,
		EFS_Invite				= 3,
		EFS_Wait				= 4,
	}
	
	void Awake()
	{
		SetStPointer(this);
		m_itemFriendFundPrefab.Init();
		
		// 创建上下Page的图标
		_InitFundPageIcon();
	}
	
	void OnDestroy()
	{
		SetStPointer(null);
	}
	
	/// <summary>
	/// Shows the badge with m_iCanTakeFundNum only when funds remain and at least one friend can be
	/// taken from; the count comes from the latest RebuidFundItems. The badge stays hidden while
	/// its parent is inactive.
	/// </summary>
	public void RefreshFundNumShow(ushort wRemainFriendFundNum)
	{
		// 小按钮的显示
		int iFundTakeNum = m_iCanTakeFundNum;		
		if ((wRemainFriendFundNum != 0) && (iFundTakeNum > 0))
		{
			m_FundFlag.SetActiveRecursively(true);
			GameObject 				tmpGo 		= m_FundFlag.transform.FindChild("count").gameObject;
			UILabel tmpLabel		= tmpGo.GetComponent<UILabel>();
			tmpLabel.text			= iFundTakeNum.ToString();
		}
		else
		{
			m_FundFlag.SetActiveRecursively(false);
		}
		
		// 面板隐藏的话，按钮同时也要隐藏
		if (m_FundFlag.transform.parent.gameObject.active == false)
		{
			m_FundFlag.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Hides the hint, re-shows it only when this is not the large ranking panel, and writes the
	/// minimum-score tip into the first flip panel.
	/// </summary>
	public void InitFundLastShowAndDownTip(bool bIsShowFriendPanel)
	{
		// 隐藏Last Show, 大排行面板时会显示面板的
		_HideFundLastShow();
		
		if (bIsShowFriendPanel == false)
		{
			// 不是大排行面板时，FriendFundTab发来Friendflip后需要显示Last Show
			_CheckFundLastShow();
		}
			
		// 创建Tip文本，在大排行面板和提醒面板时能用到
		uint uiMinSocre 		= ssFriendFundData.m_dwMinFriendFundScore;		
		GameObject objPanel		= m_FlipObj1_Fund;
		GameObject 				tmpGo 		= objPanel.transform.FindChild("Label_DownShow").gameObject;
		UILabel tmpLabel		= tmpGo.GetComponent<UILabel>();
		string strInfo 			= string.Format(Localization.instance.Get("FundMsg_DownTips"), ssUtil.FmtNum(uiMinSocre));
		tmpLabel.text			= strInfo;
	}

	/// <summary>
	/// Steps back one page; at page 0 the index is clamped and no rebuild is requested.
	/// </summary>
	void OnPageUp_Fund()
	{
		m_iCurFundPageIndex--;
		if (m_iCurFundPageIndex < 0)
		{
			m_iCurFundPageIndex = 0;
		}
		else
		{
			MenuComponent<MenuFriend>.Instance.RebuildWidget();
		}
		m_iPreFundPageIndex = m_iCurFundPageIndex;
	}

	void OnPageDown_Fund()
	{
		int iCurIndex 		= m_iCurFundPageIndex + 1;
		int iTotalCount 	= m_fundUinList.Count;
		// The test reduces to iCurIndex * m_iFundPageSize < total, that is, the next page has at
		// least one friend. With page size 15 and 31 friends, page 1 moves to page 2 (45 - 31 = 14
		// < 15), but page 2 stays put (60 - 31 = 29).
		if ((iCurIndex + 1) * m_iFundPageSize - iTotalCount < m_iFundPageSize)
		{
			m_iCurFundPageIndex = iCurIndex;
			MenuComponent<MenuFriend>.Instance.RebuildWidget();
		}
		m_iPreFundPageIndex = m_iCurFundPageIndex;
	}
	
	public void OnFlipStart()
	{
		// 动画刚开始滑入，隐藏背景中的提示
		_HideFundLastShow();
	}
	
	/// <summary>
	/// Fills the rows when the flip into the fund panel ends; the hint waits for
	/// OnFundShowFinished.
	/// </summary>
	public void OnFlipInOverToFund()
	{		
		_RefreshCurFundPage();
	}
	
	public void OnFundShowFinished()
	{
		// 动画完成才显示出背景的提示
		_CheckFundLastShow();
	}
	
	/// <summary>
	/// Order matters: the old page is recycled before the list is rebuilt, and rows are allocated
	/// from the sorted list before they are filled by position. m_iCurFundPageIndex is not reset,
	/// so the page shown follows the earlier index.
	/// </summary>
	public void RebuidFundItems()
	{
		_ResetFund(ref m_fundUinList, ref m_FundObjList);
		m_iCanTakeFundNum		= 0;			
		
		bool					bNeedRefresh	= true;
		if (bNeedRefresh == true)
		{
			m_fundUinList.Clear();
			// With no funds left, the list stays empty and the can-take count stays 0.
			if (ssFriendFundData.m_wRemainFriendFundNum != 0)
				_RecreateFundUinList(ref m_fundUinList, ref m_iCanTakeFundNum);
			m_fundUinList.Sort(_FuncFundUinSort);
		}
		
		// 创建这页的prefab
		_CreatePrefabs(ref m_FundObjList);
		
		// 处理上下翻页图标
		_ProcUpDownIcon(m_fundUinList.Count, m_iCurFundPageIndex, m_iFundPageSize);

		// 加到Grid上
		_AddPrefabToGrid(m_FundObjList, m_Grid_Fund);
			
		// 刷新当前页所有的数据
		_RefreshCurFundPage();
		
		// 重置下位置
		m_Grid_Fund.Reposition();
	}
	
	private void _HideFundLastShow()
	{
		m_labelLastShow.SetActiveRecursively(false);
	}
	
	private void _CheckFundLastShow()
	{
		if (m_bNeedShowLastLab == true)
		{
			m_labelLastShow.SetActiveRecursively(true);
		}
	}
	
	void _InitFundPageIcon()
	{
		// 上一页
		int iIndex = 1000;
		// Both page buttons are created once here, send their button messages to this object and
		// start hidden; _ProcUpDownIcon attaches them to the grid when needed.
		m_PageUp_Fund 		= Resources.Load("UI/Normal/ItemPageUp_Fund") as GameObject;
		m_PageUp_Fund 		= Instantiate(m_PageUp_Fund) as GameObject;
		// Named 10000; the page-down button is named -11000, while rows are named 0, -1, -2 and so
		// on.
		m_PageUp_Fund.name	= (iIndex * 10).ToString();
		UIButtonMessage[] msgList = m_PageUp_Fund.GetComponentsInChildren<UIButtonMessage>();
		foreach (UIButtonMessage msg in msgList)
		{
			msg.target = this.gameObject;
		}
		m_PageUp_Fund.SetActiveRecursively(false);
		
		
		// 下一页
		m_PageDown_Fund 		= Resources.Load("UI/Normal/ItemPageDown_Fund") as GameObject;
		m_PageDown_Fund 		= Instantiate(m_PageDown_Fund) as GameObject;
		m_PageDown_Fund.name	= (((-iIndex) - 100) * 10).ToString();
		msgList 			= m_PageDown_Fund.GetComponentsInChildren<UIButtonMessage>();
		foreach (UIButtonMessage msg in msgList)
		{
			msg.target = this.gameObject;
		}
		m_PageDown_Fund.SetActiveRecursively(false);
	}	
	
	/// <summary>
	/// Returns the comparison for descending order, so higher keys come first.
	/// </summary>
	public static int _FuncFundUinSort(STUinFundData a, STUinFundData b)
	{
		if (a.m_iSortPara > b.m_iSortPara)
		{
			return -1;
		}
		else if (a.m_iSortPara < b.m_iSortPara)
		{
			return 1;
		}
		return 0;
	}
	
	/// <summary>
	/// Each object is detached from the grid before it is returned to its pool; objects without an
	/// ssObjectPool are only detached and dropped from the list.
	/// </summary>
	void _ResetFund(ref List<STUinFundData> fundUinList, ref List<GameObject> fundObjList)
	{
		// 清空好友列表			
		fundUinList.Clear();
		
		// 回收其下管理的孙子节点
		// 有些对象会提前销毁，会造成回收池中数据呈未知状态
		int iTemp 		= fundObjList.Count;
		for (int i = 0; i < iTemp; ++i)
		{
			GameObject obj = fundObjList[i];
			obj.transform.parent = null;
			ssObjectPool pool	= obj.GetComponent<ssObjectPool>();
			if (pool != null)
			{
				pool.Recycle();
			}
		}
		fundObjList.Clear();
	}
	
	/// <summary>
	/// Waiting and taken map to None, given to Take, no friend to Invite and expired to Wait; any
	/// other byte also yields None.
	/// </summary>
	public static EFundBtnState GetFundBtnState(byte iFundState)
	{
		EFundBtnState eState = EFundBtnState.EFS_None;
		switch (iFundState)
		{
			case (byte)Protocol.EFriendGoldState.AGFS_WAITTING:
			{
				eState 		= EFundBtnState.EFS_None;
				break;
			}
			case (byte)Protocol.EFriendGoldState.AGFS_TAKED:
			{
				eState 		= EFundBtnState.EFS_None;
				break;
			}
			case (byte)Protocol.EFriendGoldState.AGFS_GIVED:
			{
				eState 		= EFundBtnState.EFS_Take;
				break;
			}
			case (byte)Protocol.EFriendGoldState.AGFS_NOFRIEND:
			{
				eState 		= EFundBtnState.EFS_Invite;
				break;
			}
			case (byte)Protocol.EFriendGoldState.AGFS_EXPIRED:
			{
				eState 		= EFundBtnState.EFS_Wait;
				break;
			}
		}
		return eState;
	}
	
	private void _RecreateFundUinList(ref List<STUinFundData> fundUinList, ref int iCanTakeFundNum)
	{		
		iCanTakeFundNum			= 0;
		foreach (Protocol.PlayerVisibleBaseInfoForFriendList friendInfo in ssFriendData.m_FriendList.Values)
		{
			// Both lookups are keyed by the friend's UID, so every friend is expected to have an
			// entry in each.
			byte iFundState		= ssFriendFundData.m_FriendFundStatueList[friendInfo.dwUID];
			uint dwGoldNum		= ssFriendFundData.m_FriendFundGoldNumList[friendInfo.dwUID];
			
			bool					bNeedShow		= true;
			// Waiting and taken friends are left out of the list entirely.
			if ((iFundState == (byte)Protocol.EFriendGoldState.AGFS_WAITTING) || 
			   (iFundState == (byte)Protocol.EFriendGoldState.AGFS_TAKED))
			{
				bNeedShow				= false;
			}
			if (bNeedShow == false)
			{
				continue;
			}
			
			EFundBtnState	eFundBtnState	= GetFundBtnState(iFundState);
			STUinFundData	singleData;
			singleData						= new STUinFundData();
			singleData.Init();
			if (eFundBtnState == EFundBtnState.EFS_Take)
			{
				// Keys put takeable friends first, then invite, wait and none, ordered by gold
				// within each group. A takeable friend with 500 gold gets 3000500, above an invite
				// with 900000 gold at 2900000. The grouping holds while gold stays below 1000000.
				singleData.m_iSortPara		= dwGoldNum + 3000000;
				// Counted before the platform filter below; takeable entries pass that filter, so
				// the count matches the listed takeable friends.
				++iCanTakeFundNum;
			}
			else if (eFundBtnState == EFundBtnState.EFS_Invite)
			{
				singleData.m_iSortPara		= dwGoldNum + 2000000;
			}
			else if (eFundBtnState == EFundBtnState.EFS_Wait)
			{
				singleData.m_iSortPara		= dwGoldNum + 1000000;
			}
			else if (eFundBtnState == EFundBtnState.EFS_None)
			{
				singleData.m_iSortPara		= dwGoldNum;
			}
			singleData.m_dwUin				= friendInfo.dwUID;			
			// On this platform only Take and None entries are listed.
			if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
			{
				if ((eFundBtnState == FriendFundProc.EFundBtnState.EFS_Take)
					|| (eFundBtnState == FriendFundProc.EFundBtnState.EFS_None))
						fundUinList.Add(singleData);
			}
			else
				fundUinList.Add(singleData);
		}
	}
	
	void _ProcUpDownIcon(int iTotalCount, int iCurPageIndex, int iPageSize)
	{
		UIGrid 				parent				= m_Grid_Fund;
		int 				iBaseIndex 			= iCurPageIndex * iPageSize;
		// Up shows after page 0; down shows while entries remain past this page. With 31 entries,
		// size 15 and page 1, base is 15 and remain is 15, and 30 < 31, so down shows.
		int 				iRemainNum 			= Mathf.Min(iTotalCount - iBaseIndex, iPageSize);
		if (iBaseIndex > 0)
		{
			m_PageUp_Fund.SetActiveRecursively(true);			
			m_PageUp_Fund.transform.parent 			= parent.transform;
			m_PageUp_Fund.transform.localScale 		= Vector3.one;
			m_PageUp_Fund.transform.localPosition 	= Vector3.zero;
		}
		else
		{
			m_PageUp_Fund.transform.parent 		= null;
			m_PageUp_Fund.SetActiveRecursively(false);
		}
		
		if (iBaseIndex + iRemainNum < iTotalCount)
		{	
			m_PageDown_Fund.SetActiveRecursively(true);	
			m_PageDown_Fund.transform.parent 			= parent.transform;
			m_PageDown_Fund.transform.localScale 		= Vector3.one;
			m_PageDown_Fund.transform.localPosition 	= Vector3.zero;
		}
		else
		{
			m_PageDown_Fund.transform.parent 		= null;
			m_PageDown_Fund.SetActiveRecursively(false);
		}
	}
	
	void _RefreshCurFundPage()
	{
		int iBaseIndex 			= m_iCurFundPageIndex * m_iFundPageSize;
		// If the page starts past the end of the list, remain is negative and no row is filled.
		int iRemainNum 			= Mathf.Min(m_fundUinList.Count - iBaseIndex, m_iFundPageSize);
		int iListIndex			= 0;
		for (int pageIndex = iBaseIndex; pageIndex < iBaseIndex + iRemainNum; ++pageIndex)
		{			
			uint dwUin 			= m_fundUinList[pageIndex].m_dwUin;
			
			GameObject obj 		= m_FundObjList[iListIndex];
			obj.transform.Find("Rank").gameObject.SetActiveRecursively(true);
			// Rank is the position in the whole sorted list, so page 1 with size 15 starts at 16.
			obj.transform.Find("Rank").GetComponent<UILabel>().text = (pageIndex+1).ToString();
			// A row whose UIN is no longer in the friend list gets only its rank updated.
			if (ssFriendData.m_FriendList.ContainsKey(dwUin))
			{
				Protocol.PlayerVisibleBaseInfoForFriendList friendInfo = ssFriendData.m_FriendList[dwUin];
				GameObject 			tmpItemGo		= obj;
				tmpItemGo.GetComponent<ItemFundData>().FillData(friendInfo, this.gameObject);
			}
			
			++iListIndex;
		}
		
		// 设置大排行上边的友情金额数量		
		int 		iRemainFundNum			= (int) ssFriendFundData.m_wRemainFriendFundNum;
		uint 		dwMaxFriendFundNum		= ssFriendFundData.m_wMaxFriendFundNum;
		// The arguments are the taken count (max minus remaining), the max and the remaining
		// count; with max 10 and 3 remaining they are 7, 10 and 3.
		string 		tmpStr		= string.Format(Localization.instance.Get("FundMsg_TakeNumStr"), dwMaxFriendFundNum - iRemainFundNum, dwMaxFriendFundNum, iRemainFundNum);
		GameObject 	tmpGo 			= m_FlipObj1_Fund.transform.FindChild("Friend").FindChild("Top").FindChild("Label_FundNum").gameObject;
		UILabel 	tmpLabel		= tmpGo.GetComponent<UILabel>();		
		tmpLabel.text				= tmpStr;
		
		// 处理Last Show提示
		m_bNeedShowLastLab		= false;
		// No remaining funds takes precedence over an empty friend list when choosing the hint
		// text.
		if (ssFriendFundData.m_wRemainFriendFundNum == 0)
		{
			// 友情金额已经领取完了
			
			uint	tmpMaxNum		= ssFriendFundData.m_wMaxFriendFundNum;
			m_bNeedShowLastLab		= true;
			string tmpLastShowStr 	= string.Format(Localization.instance.Get("FundMsg_FundTakeOver"), tmpMaxNum);
			GameObject objLast 			= m_labelLastShow.transform.FindChild("Label_LastShow").gameObject;
			UILabel tmpLastLabel		= objLast.GetComponent<UILabel>();
			tmpLastLabel.text			= tmpLastShowStr;	
		}
		else if (m_fundUinList.Count == 0)
		{
			// 好友已经领取完了
			
			uint	tmpMinFriendScore	= ssFriendFundData.m_dwMinFriendFundScore;
			m_bNeedShowLastLab			= true;
			string tmpLastShowStr1 		= string.Format(Localization.instance.Get("FundMsg_FriendOver"), ssUtil.FmtNum(tmpMinFriendScore));
			GameObject objLast1 		= m_labelLastShow.transform.FindChild("Label_LastShow").gameObject;
			UILabel tmpLastLabel1		= objLast1.GetComponent<UILabel>();
			tmpLastLabel1.text			= tmpLastShowStr1;	
		}
	}
	
	// 把FundObj加到Grid上
	void _AddPrefabToGrid(List<GameObject> fundObjList, UIGrid pGrid)
	{		
		for (int i = 0, iSize = fundObjList.Count; i < iSize; ++i)
		{
			GameObject obj			= fundObjList[i];
			obj.transform.parent 			= pGrid.transform;
			obj.transform.localScale		= Vector3.one;
			obj.transform.localPosition 	= Vector3.zero;

			// Rows are named 0, -1, -2 and so on by their position on the page.
			obj.name						= ((-1) * i).ToString();
		}
	}
	
	void _CreatePrefabs(ref List<GameObject> fundObjList)
	{
		int iBaseIndex 			= m_iCurFundPageIndex * m_iFundPageSize;
		fundObjList.Clear();
		// Allocates exactly as many rows as the current page holds; _RefreshCurFundPage fills them
		// by the same index.
		int iRemainNum 			= Mathf.Min(m_fundUinList.Count - iBaseIndex, m_iFundPageSize);

		for (int i = 0; i < iRemainNum; ++i)
		{
			GameObject obj		= m_itemFriendFundPrefab.pool.Alloc();
			fundObjList.Add(obj);
		}
	}	
}
