/*
 * Full-screen card for sharing a world rank entry, kept as a single instance. Create destroys any
 * previous card, stores the entry in a static field, instantiates the prefab under the UI camera
 * and fills the rank, score, player, car, racer and timestamp panels. The share buttons shown
 * depend on the last selected platform. A share hides the back and share buttons, waits 0.1 s,
 * captures the screen to a new .bin file, and in the capture callback sends it to friends or to
 * the timeline before showing the buttons again. A successful broadcast greys out the broadcast
 * button and blocks further broadcasts from this card.
 */
using UnityEngine;
using Protocol;

public class MenuWorldRankShare : MonoBehaviour {
    public GameObject m_BlackBG;
    public GameObject m_ButtonBack;
    public GameObject m_SharePanel;
    public GameObject m_BtnShareToFriend;
    public GameObject m_BtnShareToAll;
    public GameObject m_BtnFBShareToAll;
    public GameObject m_BtnConnect;
    
    public UISprite m_Crown;
    public UISprite m_CrownRankNum;
    public UISprite m_RankNumBG;
    public UILabel m_RankNumLabel;
    public UILabel m_ScoreLabel;
    public UITexture m_Portrait;
    private Texture DefaultPortrait;
    public UILabel m_PlayerName;
    public UISprite m_CarClass;
    public UISprite m_CarIcon;
    public GameObject[] m_Racer;
    public UILabel m_TimestampLabel;
		
	/// <summary>
	/// Static so Create can set it before the new instance's Init reads it; ReleaseObject clears
	/// it.
	/// </summary>
	private static WRankItem m_WorldRankInfo;
	
	/// <summary>
	/// Chooses timeline (true) or friend (false) sharing in SnapSharePicDone.
	/// </summary>
	private bool m_IsBroadcast = false;
    
    public UISprite m_ShareToFriendBG;
    public UISprite m_ShareToTimelineBG;
    public UISprite m_FBShareToAllBG;
    private bool bIsShareToFriend = false;
    /// <summary>
    /// Set by OnShareSuccess; once true, OnShareToAll and OnShareFBAll do nothing.
    /// </summary>
    private bool bIsShareToTimeline = false;
    
    /// <summary>
    /// Path of the capture file for the current share.
    /// </summary>
    private string mSavedFilePath;
	
	private static MenuWorldRankShare m_Current = null;
	
	public static MenuWorldRankShare Create(WRankItem info)
	{
		// Only one card exists at a time.
		ReleaseObject();
		
		m_WorldRankInfo = info;
		
		GameObject m_MainObject = Instantiate(Resources.Load("UI/Normal/WorldRank/MenuWorldRankShare")) as GameObject;
		GameObject UIRoot = ssGame.UICamera.gameObject;
        
        if (UIRoot != null)
        {
        	m_MainObject.transform.parent = UIRoot.transform;
        	m_MainObject.transform.localRotation = Quaternion.identity;
            m_MainObject.transform.localScale = Vector3.one;
        }
        
        MenuWorldRankShare instance = m_MainObject.GetComponent<MenuWorldRankShare>();
        m_Current = instance;
        instance.Init();

        Share.bShareSuccess = false;
        
        return instance;
	}
	
	public static MenuWorldRankShare getInstance()
	{
		return m_Current;
	}
	
	/// <summary>
	/// Destroys the object after delay seconds but clears the static references at once, so
	/// getInstance returns null right away and a following Create is not affected.
	/// </summary>
	public static void ReleaseObject(float delay = 0f) {
        if (m_Current != null) {
            Destroy(m_Current.gameObject, delay);
            m_Current = null;
            m_WorldRankInfo = null;
        }
    }
    
    void Awake()
    {    	
    	// Caches the prefab's portrait texture before any download replaces it, for use by Init
    	// and InitPlayerInfoPanel.
    	if (DefaultPortrait == null)
    	{
    		DefaultPortrait = m_Portrait.mainTexture;
    	}
    }
    
    public void Init()
	{
		m_Portrait.mainTexture = DefaultPortrait;
		m_BlackBG.SetActiveRecursively(false);
		
		// 设置背景模式
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.ONLY_BACKGROUND);
		
		InitScorePanel();
		InitPlayerInfoPanel();
        InitTimestamp();
        ShowShareButton(true);
	}
    
    /// <summary>
    /// Clears MenuTopNav.m_StateFrom and returns the garage to HOME before destroying the card.
    /// </summary>
    private void OnBack()
    {
    	MenuTopNav.m_StateFrom = ViewGarage.UIState.STATE_NULL;
    	ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        ReleaseObject();
    }
    
    private void InitScorePanel()
    {
    	uint rank = m_WorldRankInfo.dwPlace;
    	uint score = m_WorldRankInfo.dwScore;
    	
		m_Crown.gameObject.SetActiveRecursively(false);
        m_CrownRankNum.gameObject.SetActiveRecursively(false);
        m_RankNumBG.gameObject.SetActiveRecursively(false);
        m_RankNumLabel.gameObject.SetActiveRecursively(false);
		
		// Places of 3 or less use crown sprites named by the place, e.g. Crown2 and
		// WorldRankNum_2; other places show the number on a background. All four widgets are
		// hidden first, so only one style remains.
		if (rank <= 3)
		{
			m_Crown.gameObject.SetActiveRecursively(true);
        	m_CrownRankNum.gameObject.SetActiveRecursively(true);
			m_Crown.spriteName = "Crown" + rank;
			m_CrownRankNum.spriteName = "WorldRankNum_" + rank;
		}
		else
		{
			m_RankNumBG.gameObject.SetActiveRecursively(true);
        	m_RankNumLabel.gameObject.SetActiveRecursively(true);
			m_RankNumLabel.text = ssUtil.FmtNum(rank);
		}
        
        m_ScoreLabel.text = ssUtil.FmtNum(score);
    }
    
	private void InitPlayerInfoPanel()
	{
		string nickName = StringUtility.UTF8BytesToString(ref m_WorldRankInfo.szNickName);
		string portrait = StringUtility.UTF8BytesToString(ref m_WorldRankInfo.szPotraitURL);
        uint carID = m_WorldRankInfo.dwCarID;
        uint racerID = m_WorldRankInfo.dwRacerID;

		m_PlayerName.text = nickName;
		
		m_Portrait.mainTexture = DefaultPortrait;
		ssNetTextureMgr.Instance.GetPortraitByUrl(portrait, m_WorldRankInfo.dwUID, ref m_Portrait);
		
		m_CarIcon.spriteName = carID.ToString();
        m_CarIcon.MakePixelPerfect();
        
        // Indexes m_VehicleData directly, so the car ID must be present there; the sprite prefixes
        // here are Class, ClassR and ClassT.
        sbyte carLevel = ssGame.Instance.m_PlayerProfile.m_VehicleData[carID].chRate;
        VEHICLE_TYPE carType = (VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[carID].bVehicleType;

        string strClass = "Class" + carLevel;
        if (carType == VEHICLE_TYPE.VET_RSHAPE_CAR)
        {
            strClass = "ClassR" + carLevel;
        }
        else if (carType == VEHICLE_TYPE.VET_TRANSFOMER)
        {
            strClass = "ClassT" + carLevel;
        }  
		
		m_CarClass.spriteName = strClass;
		
        // Shows only the racer object whose position matches racerID counted from 20001: racerID
        // 20003 shows m_Racer[2], and an ID outside the array shows none.
        for (int i = 0; i < m_Racer.Length; i++)
        {
            if (racerID == 20001 + i)
            {
                m_Racer[i].SetActiveRecursively(true);
            }
            else
            {
                m_Racer[i].SetActiveRecursively(false);
            }
        }
	}
    
    private void InitTimestamp()
    {
    	// localTimestamp is read as seconds since the Unix epoch, treated as UTC, converted to
    	// local time and formatted with the localized WorldRankTimestamp pattern.
    	uint timestamp = ssWorldRankData.localTimestamp;
		System.DateTime time1 = new System.DateTime(1970, 1, 1);
        System.DateTime nowDate = time1.AddSeconds(timestamp).ToLocalTime();
        m_TimestampLabel.text = nowDate.ToString(Localization.instance.Get("WorldRankTimestamp"));
    }
    
    private void ShowShareButton(bool isShow)
    {
       	// All four buttons are hidden first. When shown, WX and QQ get share-to-friend and
       	// share-to-all, FB gets its own share-to-all, QK gets only the connect button, and any
       	// other platform gets none.
       	m_SharePanel.SetActiveRecursively(isShow);		
		m_BtnShareToFriend.SetActiveRecursively(false);
		m_BtnShareToAll.SetActiveRecursively(false);
        m_BtnFBShareToAll.SetActiveRecursively(false);
        m_BtnConnect.SetActiveRecursively(false);      
        
        if (isShow) {
            switch (WGPlatform.LastSelectedPlat) {
                case WGPlatform.ePlat.WXPLATID:
                case WGPlatform.ePlat.QQPLATID:
                    m_BtnShareToFriend.SetActiveRecursively(true);
                    m_BtnShareToAll.SetActiveRecursively(true);
                    break;
                case WGPlatform.ePlat.FBPLATID:
                    m_BtnFBShareToAll.SetActiveRecursively(true);
                    break;
                case WGPlatform.ePlat.QKPLATID:
                    m_BtnConnect.SetActiveRecursively(true);
                    break;
            }
        }
    }    
    private void OnShareToFriend()
    {
    	m_IsBroadcast = false;
    	StartShare();
    }
    private void OnShareToAll()
    {
    	// Ignored after a successful broadcast from this card; sharing to friends has no such
    	// guard.
    	if (bIsShareToTimeline) {
            return;
        }  
        m_IsBroadcast = true;
    	StartShare();
    }
    
    private void OnShareFBAll()
    {
        if (bIsShareToTimeline) {
            return;
        }  
        m_IsBroadcast = true;
    	StartShare();
    }

    private void OnConnect()
    {
        // The popup calls OnConnectExit on this object, which logs the player out.
        MenuPopUpQK.CreateShare(gameObject, "OnConnectExit", MenuPopUpQK.ePage.ShareWorld);
    }

    private void OnConnectExit()
    {
        ssPlayerInfo.Instance.Logout();
    }
    
    private void StartShare()
    {
    	// The back and share buttons are hidden first, and the capture is delayed 0.1 s so it
    	// starts after they are hidden.
    	m_ButtonBack.SetActiveRecursively(false);
        ShowShareButton(false);
    	Invoke("StartSnap", .1f);
    }
    
    private void FinishShare()
    {
    	m_ButtonBack.SetActiveRecursively(true);
        ShowShareButton(true);
    }
    
    private void StartSnap()
    {
        mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";
        // Deletes every .bin in streamingAssetsPath, earlier captures included, and names the new
        // file by the current tick count so each share writes to a new name.
        ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");       
        mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks.ToString() + ".bin";

        // SnapSharePicDone runs when the capture finishes.
        ScreenCapture.Instance.StartScreenShoot(this.SnapSharePicDone, mSavedFilePath);
    }

    private void SnapSharePicDone() 
    {
        // Title and content are looked up by the tips type cast to uint.
        ENMOPENPLATTIPSTYPE eOpenPlatTipsType = ENMOPENPLATTIPSTYPE.EOPTT_WORLD_RANK_SHARE;
        if (m_IsBroadcast)
        {
            Share.ShareToTimeline(eOpenPlatTipsType, 
                ssPlayerProfile.Instance.GetShareDataTitle((uint)eOpenPlatTipsType),
                ssPlayerProfile.Instance.GetShareDataContent((uint)eOpenPlatTipsType),
                mSavedFilePath);
        }
        else
        {
            Share.ShareToFriend(eOpenPlatTipsType, 
                ssPlayerProfile.Instance.GetShareDataTitle((uint)eOpenPlatTipsType),
                ssPlayerProfile.Instance.GetShareDataContent((uint)eOpenPlatTipsType),
                mSavedFilePath);
        }
        // The buttons come back right after the share call, not after a success report.
        FinishShare();
    }  
    
    public void OnShareSuccess(WGPlatform.eFlag eFlag, bool isBoradCast)
    {
        // On platforms other than FB, only a broadcast success greys the timeline button; on FB
        // any success greys the FB button. Both paths set bIsShareToTimeline.
        if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
        {
			if (isBoradCast)
			{
				bIsShareToTimeline = true;
				m_ShareToTimelineBG.spriteName = "ButtonCommonGrey";
				m_ShareToTimelineBG.MakePixelPerfect();
			}
        }
        else
        {
            bIsShareToTimeline = true;
            m_FBShareToAllBG.spriteName = "FBShareBtn_Grey";
            m_FBShareToAllBG.MakePixelPerfect();
         }
    }  
}
