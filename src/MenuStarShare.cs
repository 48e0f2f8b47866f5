/*
 * Shows the result of joining a star team and lets the player share a screenshot of it to a
 * timeline. Create stores the team id statically, replaces any open instance and calls Init. Init
 * loads the team info and, in game, the race result, fits the layout to that mode and requests the
 * team portrait. Sharing runs in steps: HideButton takes the buttons out of the picture, ShowShare
 * switches the text to its share form and defers StartSnap, and the capture's callback
 * SnapSharePicDone hands the image to Share.ShareToTimeline and restores the buttons through
 * FinishShare. Share.bShareSuccess, reset in Create, blocks a further share through OnShareClick
 * and swaps the share button for its disabled form.
 */
using UnityEngine;
using Protocol;

public class MenuStarShare : MonoBehaviour 
{
	public GameObject m_ButtonOK;
	public GameObject m_ButtonShare;
	public GameObject m_ButtonShareDisabled;
	public GameObject m_ButtonConnect;
	
	public GameObject m_ShareTips;
	public GameObject m_BlackBG;
	public GameObject m_JoinStarShare;
		
	public GameObject m_SpriteTks;
	public GameObject m_SpriteShare;                    //分享截图中的UI元素
	public GameObject m_SpriteWeChat;
	
	public GameObject m_DescScore;
	public GameObject m_ShareLines;
	
	public GameObject m_StarsBottom;
	public GameObject m_ColoredRibbon;
	public GameObject m_ShareDesc;
	
	public UITexture m_uiPortrait;                  //头像
	public UISprite m_ShareToFriendBG;			    //通过QQ.微信.好友分享后返回显示的背景
	public static CSResEndGamePara m_GameResult;
    public static STClientTeamInfo m_TeamInfo;
	
	static MenuStarShare m_Current=null;
	static ushort m_Teamid;
	string mSavedFilePath;

	public static MenuStarShare Create(ushort teamid)
	{
        // Stored before Init, which reads it for the team info lookup and the portrait.
        m_Teamid = teamid;

		ReleaseObject();
		
        GameObject prefab = GameObject.Instantiate(Resources.Load("UI/Normal/StarRace/MenuStarShare")) as GameObject;
        GameObject cameraObject = ssGame.UICamera.gameObject;

        if(cameraObject != null)
        {
            prefab.transform.parent  =cameraObject.transform;
            prefab.transform.localRotation = Quaternion.identity;
            prefab.transform.localScale = Vector3.one;

        }

        MenuStarShare script = prefab.GetComponent<MenuStarShare>();
        // m_Current must be set before Init, which passes m_Current.m_uiPortrait to the portrait
        // loader.
        m_Current = script;
        script.Init();

        Share.bShareSuccess = false;

        return script;
	}
	
	public static MenuStarShare getInstance()
	{
		return m_Current;
	}
	
	public static void ReleaseObject(float delay=0)
	{
		if(m_Current != null)
		{
			Destroy(m_Current.gameObject,delay);
			m_Current = null;
		}
	}

    public void Init()
    {
		
		m_TeamInfo =  ssStarRaceData.GetTeamInfoByTeamID(m_Teamid);        
		// Outside a race there is no result, so m_GameResult is null and ShowShareDesc leaves the
		// score text alone.
		m_GameResult = MenuStarSelect.isInGame?ssGameData.m_SingleEndGameResult:null;
		
		if(!MenuStarSelect.isInGame)
		{
			m_BlackBG.SetActiveRecursively(false);
			m_DescScore.SetActiveRecursively(false);
			// Outside a race the score line is hidden, and the ribbon and description move to
			// fixed heights of -75 and -32, keeping their x.
			m_ColoredRibbon.transform.localPosition = new Vector3(m_ColoredRibbon.transform.localPosition.x, -75, 0) ;
			m_ShareDesc.transform.localPosition = new Vector3(m_ShareDesc.transform.localPosition.x, -32, 0) ;
		}
		m_BlackBG.SetActiveRecursively(false);
		
		ssNetTextureMgr.Instance.GetStarPortrait(m_Teamid, ssStarRaceData.PicType.CircleLarge, ref m_Current.m_uiPortrait);
        
		HideTips();
        ShowShareDesc(false);
		
		// The WeChat sprite is hidden on the FB platform or under quick login.
		if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID || ssGame.IsQuickLogin)
		{
        	m_SpriteWeChat.SetActiveRecursively(false);
		}
    }
	
    public void OnOKClick()
    {
		if(!MenuStarSelect.isInGame)
		{
			// From the garage, OK returns to HOME; in game it only closes this screen.
			MenuTopNav.m_StateFrom = ViewGarage.UIState.STATE_NULL;
        	ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
		}
        ReleaseObject();
    }

    public void OnShareClick()
    {
		// Once a share has succeeded, further clicks do nothing.
		if(Share.bShareSuccess)
		{
			return;
		}

        HideButton();

        ShowShare();
    }
	//分享截图不包含任何按钮.
	public void OnEndShareClick()
	{
        HideButton();
        ShowShare();
	}
	
	
	public void OnConnect()
    {
		// The popup calls OnConnectExit on this object by name, which logs the player out.
		MenuPopUpQK.CreateShare(this.gameObject,"OnConnectExit", MenuPopUpQK.ePage.ShareStar);
    }
	
	void OnConnectExit()
    {
        //logout
        ssPlayerInfo.Instance.Logout();
    }
	
	public void ShowTips(uint trophyNum)
    {
        m_ShareTips.SetActiveRecursively(true);
        m_ShareTips.transform.Find("Label").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("StarShareAward"), (int)trophyNum);

        // The tip hides itself after three seconds.
        Invoke("HideTips", 3);
    }

    public void HideTips()
    {
        m_ShareTips.SetActiveRecursively(false);
    }
	
	public void ShowShareDesc(bool isShare)
	{
		// isShare picks between the two description sprites and between the LableScoreShare and
		// LableScoreTks formats; the score text is set only in game with both the result and team
		// info present.
		m_SpriteTks.SetActiveRecursively(!isShare);
        m_SpriteShare.SetActiveRecursively(isShare);
		
		if(MenuStarSelect.isInGame && m_GameResult !=null && m_TeamInfo != null)
		{
			if(isShare)
			{
				m_DescScore.transform.Find("LabelScore").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("LableScoreShare"), ssUtil.FmtNum(m_GameResult.dwFinalScore), StringUtility.UTF8BytesToString(ref m_TeamInfo.szName));
			}
			else
			{
				m_DescScore.transform.Find("LabelScore").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("LableScoreTks"), ssUtil.FmtNum(m_GameResult.dwFinalScore), StringUtility.UTF8BytesToString(ref m_TeamInfo.szName));
			}
		}
	}
	
    public void ShowShareButton()
    {
		// Under quick login, the connect button takes the place of both share buttons.
		if (ssGame.IsQuickLogin)
        {		
			m_ButtonShare.SetActiveRecursively(false);
			m_ButtonShareDisabled.SetActiveRecursively(false);
			m_ButtonConnect.SetActiveRecursively(true);		}
        else
        {
			m_ButtonShare.SetActiveRecursively(!Share.bShareSuccess);
			m_ButtonShareDisabled.SetActiveRecursively(Share.bShareSuccess);
			m_ButtonConnect.SetActiveRecursively(false);
		}
    }
	
	public void ShowButton()
    {
        m_ButtonOK.SetActiveRecursively(true);
        m_ShareLines.SetActiveRecursively(true);

        ShowShareButton();
    }

    public void HideButton()
    {
        m_ButtonOK.SetActiveRecursively(false);
        m_ButtonShare.SetActiveRecursively(false);
        m_ButtonShareDisabled.SetActiveRecursively(false);
        m_ShareLines.SetActiveRecursively(false);
    }

    public void ShowShare()
    {
        ShowShareDesc(true);
		
        // A zero-delay Invoke runs StartSnap later rather than inside this call, after the button
        // and text changes above have been made.
        Invoke("StartSnap", 0);
    }
	
    public void FinishShare()
    {
        ShowButton();
        ShowShareButton();
    }

    void StartSnap()
    {	
		mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";
		// Old .bin captures are deleted, and the new name uses the current tick count, so each
		// capture gets a fresh path.
		ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");
		mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks.ToString() + ".bin";
		ScreenCapture.Instance.StartScreenShoot(SnapSharePicDone, mSavedFilePath);
    }
	
    void SnapSharePicDone()
    {
        // The same index selects both the title and the content from the profile's share data.
        uint indexDataTitle = 10;
        // With a race result and team info, the content is formatted with the score and team name;
        // otherwise the content is passed unformatted.
        if(MenuStarSelect.isInGame && m_GameResult !=null && m_TeamInfo != null)
		{
			Share.ShareToTimeline(ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE,
		                          ssPlayerProfile.Instance.GetShareDataTitle(indexDataTitle),
		                          string.Format(ssPlayerProfile.Instance.GetShareDataContent(indexDataTitle), ssUtil.FmtNum(m_GameResult.dwFinalScore), StringUtility.UTF8BytesToString(ref m_TeamInfo.szName)),
                                  mSavedFilePath);
		}
		else
		{
			Share.ShareToTimeline(ENMOPENPLATTIPSTYPE.EOPTT_MATCH_JOINTEAM_SHARE,
		                          ssPlayerProfile.Instance.GetShareDataTitle(indexDataTitle),
								  ssPlayerProfile.Instance.GetShareDataContent(indexDataTitle),
								  mSavedFilePath);
		}
        // The buttons come back once the share call returns.
        FinishShare();
    }
}
