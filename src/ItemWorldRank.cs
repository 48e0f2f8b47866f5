/*
 * Fills one row of the world rank list from a WRankItem and hides or shows the row's children as
 * it scrolls near the clipping panel. Init resets the row, stores the data, fills the static
 * labels through Refresh and schedules a visibility check. On the first frame after a reset,
 * LateUpdate records each child's active state; after that it runs the check every frame. Children
 * are turned off when the row is more than 300 units outside the clip range and restored when it
 * comes within 100. Each restore updates the rank display and requests the portrait, which is
 * requested at most once per Init.
 */
using UnityEngine;
using Protocol;

public class ItemWorldRank : MonoBehaviour {

	/// <summary>
	/// Tracks whether the portrait download has already been requested since the last Reset.
	/// </summary>
	public enum PortraitStatus { PortraitNone, PortraitDone }
	
	private const long MaxScore = 4294967295;
	private const int SpeBackGroundItemId = 30001;
	
	public uint UID;

	public UILabel m_Nickname;
    public UILabel m_Score;
    public UITexture m_Portrait;
    public GameObject m_CarInfo;
    public UISprite m_CarIcon;
    public UISprite m_CarClass;
    public UILabel m_Rank;
    public UISprite m_RankCrown;
    public UISprite m_RankNone;
    public GameObject m_Background;
    public GameObject m_BackgroundMe;
    public GameObject m_BackgroundSpecial;
    public GameObject m_ButtonShare;

    private WRankItem m_WorldRankInfo;
	private uint m_itemIndex = 0;

	/// <summary>
	/// True until the first LateUpdate after a Reset, which records the children's active states.
	/// </summary>
	private bool bFirstUpdate = true;
	private UIPanel _ClipPanel;
	private Texture defaultPortrait;
    
    private Transform selfTrans;
    
    private PortraitStatus portraitStatus = PortraitStatus.PortraitNone;

    /// <summary>
    /// Whether ActiveChildren last showed the children; it starts false, so the first check that
    /// finds the row in range turns them on.
    /// </summary>
    private bool bChildrenActive = false;
    /// <summary>
    /// Active state of each child as first seen in LateUpdate, restored by ActiveChildren(true) and
    /// by Reset; null until it is recorded.
    /// </summary>
    private bool[] ChildrenActiveStatus = null;
    
    void Awake()
    {
    	// Keeps the prefab's texture so Reset can put it back after a downloaded portrait has
    	// replaced it.
    	if (m_Portrait != null)
    	{
    		defaultPortrait = m_Portrait.mainTexture;	
    	}
    	selfTrans = transform;
    }
    
    private void UpdateRank()
    {
    	uint rank = m_WorldRankInfo.dwPlace;
    	
    	// Place 0 ends with only the no-rank sprite shown.
    	if (rank == 0) 
        {
        	m_Rank.gameObject.SetActiveRecursively(false);
        	m_RankCrown.gameObject.SetActiveRecursively(false);
        	m_RankNone.gameObject.SetActiveRecursively(false);
            m_RankNone.gameObject.SetActiveRecursively(true);
        } 
        else if (rank <= 3) 
        {
            // Places 1 to 3 get a crown sprite named by the place, e.g. WorldRank_2.
            m_Rank.text = ssUtil.FmtNum(rank);
            m_RankCrown.spriteName = "WorldRank_" + rank;
            m_Rank.gameObject.SetActiveRecursively(true);
        	m_RankCrown.gameObject.SetActiveRecursively(true);
        	m_RankNone.gameObject.SetActiveRecursively(false);
        } 
        else 
        {                
            string strRank;
            // From 10000 up, the place is rounded to the nearest thousand: 12499 gives (12499 +
            // 500) / 1000 = 12, shown as 12K, and 12500 gives 13K.
            if (rank < 10000)
            {
            	strRank = rank.ToString();
            }
            else 
            {
            	strRank = ((rank + 500) / 1000).ToString() + "K";
            }
            
            m_Rank.text = strRank;
            
            m_Rank.gameObject.SetActiveRecursively(true);
        	m_RankCrown.gameObject.SetActiveRecursively(false);
        	m_RankNone.gameObject.SetActiveRecursively(false);
        }
    }

	/// <summary>
	/// Grandparent's UIPanel, cached once found and cleared by Reset; while it is not found, each
	/// access looks it up again.
	/// </summary>
	private UIPanel ClipPanel
	{
		get
		{
			if (_ClipPanel == null && selfTrans.parent != null && selfTrans.parent.parent != null)
			{
				_ClipPanel = selfTrans.parent.parent.GetComponent<UIPanel>();
			}
			return _ClipPanel;
		}
	}
	
    private void OnOrderChange(int newOrder)
    {
        UpdateRank();
    }
      
	/// <summary>
	/// ClipYPos is how far the row lies below clipRange.y in local units; the row is in range when
	/// that lies between -Margin and clipRange.w + Margin. With clipRange.y 0, clipRange.w 400 and
	/// the row at y -600, ClipYPos is 600: outside for margin 100 (limit 500) but inside for margin
	/// 300 (limit 700). Without a clip panel the row always counts as in range.
	/// </summary>
	public bool InRange(float Margin = 100)
	{
		if (ClipPanel == null) return true;
		
		float ClipYPos = ClipPanel.clipRange.y - selfTrans.localPosition.y;

		if (ClipYPos > -Margin && ClipYPos < ClipPanel.clipRange.w + Margin)
		{
			return true;
		}
		return false;
	}

    public void RequestDownloadPortrait()
    {
        // Without a portrait widget nothing is requested and the status stays unset.
        if (m_Portrait == null) return;

        if (portraitStatus == PortraitStatus.PortraitNone)
        {
            // Marked before the request so later ActiveChildren(true) calls do not start another
            // download for the same data.
            portraitStatus = PortraitStatus.PortraitDone;
            string portraitUrl = StringUtility.UTF8BytesToString(ref m_WorldRankInfo.szPotraitURL);
            ssNetTextureMgr.Instance.GetPortraitByUrl(portraitUrl, m_WorldRankInfo.dwUID, ref m_Portrait);
        }
    }

    private void CheckVisibility()
    {
    	// The two margins give hysteresis: a row hidden beyond 300 only comes back within 100, so
    	// it does not flicker at a single boundary.
    	if (bChildrenActive && !InRange(300))
        {
			ActiveChildren(false);
		}
		else if (!bChildrenActive && InRange(100))
		{
			ActiveChildren(true);
        }
    }
    
    void LateUpdate()
    {
		if (bFirstUpdate)
		{
			bFirstUpdate = false;
			
			// Child states are captured once per Reset, which clears ChildrenActiveStatus.
			int ChildCount = selfTrans.GetChildCount();
			
			if (ChildrenActiveStatus == null)
			{
				ChildrenActiveStatus = new bool[ChildCount];
				
				for (int i = 0; i < ChildCount; i++)
				{
					ChildrenActiveStatus[i] = selfTrans.GetChild(i).gameObject.active;
				}
			}
		}
		
		CheckVisibility();
    }
    
    /// <summary>
    /// Turning off forces every child inactive. Turning on restores each recorded state and leaves
    /// the children alone if LateUpdate has not recorded them yet, e.g. when the delayed check from
    /// Init runs first. The collider is switched with the children, so it cannot be hit while they
    /// are hidden.
    /// </summary>
    private void ActiveChildren(bool bFlag)
    {
    	bChildrenActive = bFlag;
    	
    	int ChildCount = selfTrans.GetChildCount();
    	for (int i = 0; i < ChildCount; i++)
    	{
    		if (!bFlag)
    		{
    			selfTrans.GetChild(i).gameObject.active = false;
    		}    		
    		else if (ChildrenActiveStatus != null)
    		{
    			selfTrans.GetChild(i).gameObject.active = ChildrenActiveStatus[i];
    		}
    	}
    	    	
    	collider.enabled = bFlag;
    	
    	// Rank and portrait are filled only when showing and only if the row's object is active.
    	if (bFlag && gameObject.active)
    	{
    		UpdateRank();
    		RequestDownloadPortrait();
    	}
    }
    
    /// <summary>
    /// Puts the children back to their recorded states before dropping the record, so the next
    /// first LateUpdate captures the original layout rather than a hidden one. It also restores the
    /// default portrait and allows a new download.
    /// </summary>
    public void Reset()
    {
    	_ClipPanel = null;        
        if (m_Portrait != null)
        {
        	m_Portrait.mainTexture = defaultPortrait;
        }        
        portraitStatus = PortraitStatus.PortraitNone;  
        if (ChildrenActiveStatus != null)
        {
        	for (int i = 0; i < ChildrenActiveStatus.Length && i < selfTrans.GetChildCount(); i++)
        	{
        		selfTrans.GetChild(i).gameObject.active = ChildrenActiveStatus[i];
        	}
        }
        ChildrenActiveStatus = null;
        
        bChildrenActive = false;
        bFirstUpdate = true;
    }

	/// <summary>
	/// Called again each time a pooled row is reused. Any UIPanel on the row itself is removed. The
	/// first visibility check runs 0.1 s later, and LateUpdate keeps checking every frame.
	/// </summary>
	public void Init(WRankItem info, uint itemIndex)
	{
		Reset();
		
		m_WorldRankInfo = info;
		m_itemIndex = itemIndex;
	    
	    UIPanel panel = GetComponent<UIPanel>();
	    
	    if (panel != null)
	    {
	    	NGUITools.Destroy (panel);
	    }
	    
		Refresh();
		
		Invoke("CheckVisibility", 0.1f);
	}

	public void Refresh()
	{        
        UID = m_WorldRankInfo.dwUID;
        gameObject.name = m_itemIndex.ToString();
        
        // The own row uses the special background if the player owns item SpeBackGroundItemId, or
        // the own-row background otherwise; other rows use the plain one.
        bool bIsMe = (UID == ssPlayerInfo.ID);
        if (bIsMe)
        {
        	bool bSpe = ssPlayerInfo.Instance.HasItem(SpeBackGroundItemId);
        	m_Background.SetActiveRecursively(false);
        	m_BackgroundMe.SetActiveRecursively(!bSpe);
        	m_BackgroundSpecial.SetActiveRecursively(bSpe);
        }
        else
        {
        	m_Background.SetActiveRecursively(true);
	        m_BackgroundMe.SetActiveRecursively(false);
	        m_BackgroundSpecial.SetActiveRecursively(false);
        }
        
       	// The share button appears only on the player's own row, for place 1 to 200, and not in
       	// quick login.
       	bool bShowShareBtn = !ssGame.IsQuickLogin && m_WorldRankInfo.dwPlace <= 200 && m_WorldRankInfo.dwPlace > 0 && bIsMe;
            
        m_Nickname.text = StringUtility.UTF8BytesToString(ref m_WorldRankInfo.szNickName);
        m_Score.text = ssUtil.FmtNum(m_WorldRankInfo.dwScore);
        m_Score.color = new Color(0.3098039f, 0.3098039f, 0.3098039f);

        //车辆
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(m_WorldRankInfo.dwCarID))
        {
            // The icon is set only for cars known to m_ThingData; otherwise the sprite from the
            // row's earlier use stays.
            m_CarIcon.spriteName = m_WorldRankInfo.dwCarID.ToString();
            m_CarIcon.MakePixelPerfect();
        }

        //车辆等级
        if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey(m_WorldRankInfo.dwCarID))
        {
            // The class sprite is a prefix plus the rating: rating 3 gives FriendClass3,
            // FriendClassR3 for R-shape or FriendClassT3 for transformer types.
            sbyte carLevel = ssPlayerProfile.Instance.m_VehicleData[m_WorldRankInfo.dwCarID].chRate;
            VEHICLE_TYPE carType = (VEHICLE_TYPE)ssPlayerProfile.Instance.m_VehicleData[m_WorldRankInfo.dwCarID].bVehicleType;

            string strClass = "FriendClass" + carLevel;
            if (carType == VEHICLE_TYPE.VET_RSHAPE_CAR)
            {
                strClass = "FriendClassR" + carLevel;
            }
            else if (carType == VEHICLE_TYPE.VET_TRANSFOMER)
            {
                strClass = "FriendClassT" + carLevel;
            }            
            m_CarClass.spriteName = strClass;
        }
        else
        {
            ssLogger.Log("Vehicle " + m_WorldRankInfo.dwCarID + " do not exist!!");
        }
        
        // Car info moves 80 units right when there is no share button.
        m_CarInfo.transform.localPosition = new Vector3(bShowShareBtn ? 0 : 80, 0, 0);
        // Share button messages are sent to this row.
        m_ButtonShare.GetComponent<UIButtonMessage>().target = gameObject;
        
        m_ButtonShare.SetActiveRecursively(false);
        m_ButtonShare.SetActiveRecursively(bShowShareBtn);
	}
    
    public void OnShareWorldRank()
    {
    	// Sharing is ignored while the friend rank tab or PVP view flags are set.
    	if(MenuFriend.m_IsFriendRankTab || MenuFriend.m_IsShowPVP)
    		return;
        SystemUtil.MTAButtonReport("world_share_click");
        MenuWorldRankShare.Create(m_WorldRankInfo);
    }
}
