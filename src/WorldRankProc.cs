/*
 * Drives the paged world rank list, 30 ranks per page, from the data in ssWorldRankData.
 * RebuildWorldRank clears the list and then either builds the rows at once from cached data or
 * requests data. A request sets m_bRequesting until OnGetWorldRankData clears it.
 * RebuildWorldRankItems takes pooled ItemWorldRank rows for the page's ranks, adds the player's
 * own row on the last page when needed, and places PageUp and PageDown rows around them. Paging
 * changes curPageIndex, and the panel is positioned by comparing it with prePageIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class WorldRankProc : SimpMonoSingleton<WorldRankProc>
{
    private const long MaxScore = 4294967295;
    private const uint PAGE_SIZE = 30;
    
    private const float curPanelTotal = -27;
	private const float startLocalY = -27;
    
    public UIPanel m_ListPanel;
    public UIGrid m_Grid;
    
    public PrefabCfg m_itemPrefab;
    
    /// <summary>
    /// Rows shown now, keyed by rank, or by the player's own index for the extra row.
    /// </summary>
    private Dictionary<uint, GameObject> m_ItemList = new Dictionary<uint, GameObject>();    
    private GameObject PageUp;
    private GameObject PageDown;
    
    /// <summary>
    /// Blocks RebuildWorldRank while a request is outstanding.
    /// </summary>
    private bool m_bRequesting = false;
    private uint curPageIndex = 0;
    /// <summary>
    /// Page shown before the last paging; NextPage updates it only after RebuildWorldRank, so
    /// SetPanelToStartPos can tell the direction.
    /// </summary>
    private uint prePageIndex = 0;
    
    void Awake()
    {
        SetStPointer(this);
        m_itemPrefab.Init();
        
        PageUp = Instantiate(Resources.Load("UI/Normal/ItemPageUp")) as GameObject;
        // The page rows are named -4294967295 and 4294967295, while rank rows are named by their
        // index.
        PageUp.name = (-MaxScore).ToString();
        
        // Their button messages are sent to this object.
        UIButtonMessage[] buttonArray = PageUp.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage button in buttonArray) {
            button.target = gameObject;
        }
        
        PageUp.SetActiveRecursively(false);
        
        PageDown = Instantiate(Resources.Load("UI/Normal/ItemPageDown")) as GameObject;
        PageDown.name = MaxScore.ToString();
        
        buttonArray = PageDown.GetComponentsInChildren<UIButtonMessage>();
        foreach (UIButtonMessage button in buttonArray) {
            button.target = gameObject;
        }
        
        PageDown.SetActiveRecursively(false);
    }
    
    void OnDestroy()
    {
    	SetStPointer(null);
    }
    
    public void OnGetWorldRankData(bool bSuccess)
    {
    	m_bRequesting = false;
    }

	public void Reset()
	{
        foreach (GameObject item in m_ItemList.Values) {
			// Rows are detached before being recycled to their pool or destroyed.
			item.transform.parent = null;
			
			ssObjectPool pool = item.GetComponent<ssObjectPool>();
			if (pool != null)
			{
				pool.Recycle();
			}
			else
			{
				Destroy(item);
			}
        }
        m_ItemList.Clear();
		
		// Every clear also repositions the panel for the current paging direction.
		SetPanelToStartPos(m_ListPanel, curPageIndex, prePageIndex);
	}

	private void SetPanelToStartPos(UIPanel panel, uint iCurPageIndex, uint iPrePageIndex)
	{
		panel.GetComponent<UIDraggablePanel>().DisableSpring();

		// Moving forward or staying on a page starts at the top, startLocalY. Going back starts at
		// the end of that page: with cellHeight 100, 26 cells (2573) when returning to page 0,
		// which has no PageUp row, or 27 cells (2673) for any other page.
		float start = startLocalY;
		if (iCurPageIndex > iPrePageIndex)
		{
			start = startLocalY;
		}
		else if (iCurPageIndex < iPrePageIndex && iCurPageIndex == 0)
		{
			start = startLocalY + m_Grid.cellHeight * 26;
		}
		else if (iCurPageIndex < iPrePageIndex)
		{
			start = startLocalY + m_Grid.cellHeight * 27;
		}
		
		panel.transform.localPosition = 
			new Vector3(panel.transform.localPosition.x, 
						start, 
						panel.transform.localPosition.z);
		
		// Clip y is curPanelTotal minus the panel's y, so position plus clip offset stays at -27
		// and the visible window follows the move.
		panel.clipRange = new Vector4(
			panel.clipRange.x, 
			curPanelTotal - start, 
			panel.clipRange.z, 
			panel.clipRange.w);
	}

	private bool NextPage(bool isNext)
    {   	
        // Paging back from page 0, or forward past the data, returns false without changes. With
        // MaxLength 65, pages 0 to 2 exist (page 2 starts at 60); page 3 would start at 90 and is
        // refused.
        uint index = curPageIndex;
        if (isNext)
        {
            index++;
        }
        else
        {
            if (index == 0) return false;

            index--;
        }

        uint startIndex = index * PAGE_SIZE; //既序从0开始
        if (startIndex >= ssWorldRankData.MaxLength) return false;
        
        curPageIndex = index;
        
        // Must run before prePageIndex is updated, because the Reset inside it compares the new
        // page with the old one.
        RebuildWorldRank();
        
        prePageIndex = curPageIndex;
        
        return true;
    }

    private void OnPageUp()
    {
        NextPage(false);
    }

    private void OnPageDown()
    {
        NextPage(true);
    }

    public void RebuildWorldRank()
    {
        // Nothing happens while the friend menu is inactive or a request is outstanding.
        if (!MenuFriend.Instance.active) {
            return;
        }

        if (m_bRequesting)
        {
            return;
        }
		
        // A full reset of the rank data goes back to page 0 and starts the first request. An
        // update goes back to page 0 and re-requests the first page. Otherwise the current page is
        // built from cache or requested.
        if (ssWorldRankData.needResetWorldRank)
        {
        	ssWorldRankData.hasBaseInfo = false;
        	m_bRequesting = true;
        	
            curPageIndex = prePageIndex = 0;
            Reset();
            ssWorldRankData.FirstRequestWorldRankInfo();
        }
        else if (ssWorldRankData.needUpdateWorldRank)
        {
        	m_bRequesting = true;

			curPageIndex = prePageIndex = 0;
			Reset();
			ssWorldRankData.RequestWorldRankList(0, PAGE_SIZE, true);
		}
		else
		{        
	        uint minIndex = curPageIndex * PAGE_SIZE;
	        
	        if (ssWorldRankData.hasWorldRankList(minIndex, PAGE_SIZE))
	        {
	            Reset();
	            RebuildWorldRankItems();
	        }
	        else
	        {
	        	m_bRequesting = true;
	        	
	            Reset();            
	            ssWorldRankData.RequestWorldRankList(minIndex, PAGE_SIZE);
	        }
		}
    }
    
    private void RebuildWorldRankItems()
    {
        // Rank keys in WorldRankDict start at 1, so page p shows p*30+1 onward. On the last page
        // PageSize is the remainder: with MaxLength 65, page 2 gives min(5, 30) = 5 rows, ranks 61
        // to 65.
        uint minIndex = curPageIndex * PAGE_SIZE;

        uint PageSize = (uint)Mathf.Min(ssWorldRankData.MaxLength - minIndex, PAGE_SIZE);

        // The PageUp row is parented before the ranks, and only pages after the first have it.
        if (minIndex > 0)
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
        
        for (uint i = minIndex + 1; i <= minIndex + PageSize; i++)
        {
            if (ssWorldRankData.WorldRankDict.ContainsKey(i))
            {
                GameObject item = m_itemPrefab.pool.Alloc();
                WRankItem info = ssWorldRankData.WorldRankDict[i];
                item.transform.parent = m_Grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                UIButtonMessage[] buttonArray = item.GetComponentsInChildren<UIButtonMessage>();
                foreach (UIButtonMessage button in buttonArray) 
                {
                    button.target = gameObject;
                }
                item.GetComponent<ItemWorldRank>().Init(info, i);
                
                m_ItemList[i] = item;
            }
            else
            {
            	// A missing rank is logged and skipped, which leaves the page shorter.
            	ssLogger.LogError("RebuildWorldRankItems: Cannot find rank data " + i);
            }
		}
        
        // The player's own row is added when their index lies beyond the list, or is 0 with a
        // nonzero score, and only on the page that reaches MaxLength. It gets row index MaxLength
        // + 1 and is keyed by the player's own index, which never clashes with the keys 1 to
        // MaxLength.
        uint curIndex = ssWorldRankData.MyInfo.dwIndex;
        if ((ssWorldRankData.MaxLength > 0 && curIndex > ssWorldRankData.MaxLength) 
            || ((curIndex == 0) && (ssWorldRankData.MyInfo.dwScore != 0))) 
        {
            if (PageSize < PAGE_SIZE || (minIndex + PageSize == ssWorldRankData.MaxLength)) 
            {
                GameObject item = m_itemPrefab.pool.Alloc();
                WRankItem info = ssWorldRankData.MyInfo;
                item.transform.parent = m_Grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                UIButtonMessage[] buttonArray = item.GetComponentsInChildren<UIButtonMessage>();
                foreach (UIButtonMessage button in buttonArray) 
                {
                    button.target = gameObject;
                }
                
                item.GetComponent<ItemWorldRank>().Init(info, ssWorldRankData.MaxLength + 1);
                
                m_ItemList[curIndex] = item;

            }
        }
		
        // PageDown follows when ranks remain after this page.
        if (minIndex + PageSize < ssWorldRankData.MaxLength)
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
        }
        
        // Lays out all rows in the grid, the page rows included.
        m_Grid.Reposition();
    }
}
