/*
 * Shows the star team selection screen as a single instance under the UI camera, opened either in
 * game after a race or from the garage; Create records which of the two in the static m_IsInGame.
 * Init lays out the panel and adds one ItemStarSelect per team in ssStarRaceData.TeamList,
 * pointing each join button at this object so that OnSelectStar receives the click. Picking a team
 * asks the server to switch through ssStarRaceData.RequestChangeTeam. When onChangeTeamSuccess is
 * called, it submits the race score if in game and swaps this screen for the share screen. Skip
 * and Back close the screen without joining.
 */
using UnityEngine;
using Protocol;

public class MenuStarSelect : MonoBehaviour 
{
	static MenuStarSelect m_Current;

	public UIPanel m_PanelSelect;
	public UIButton m_ButtonSkip;
	public UIButton m_ButtonBack;
	public UIGrid m_GridStar;
	bool mCaptureScreen = false;
	string mSavedFilePath;
	ushort m_NewTeamID;
	static bool m_IsInGame;

	public static bool isInGame
	{
		get{return m_IsInGame;}
	}
	
	public static MenuStarSelect Create(bool bInGame)
	{
		// Any earlier screen is destroyed first, so only one exists at a time.
		ReleaseObject();
		
        // Set before Init, which reads isInGame to choose the buttons and the label width.
        m_IsInGame = bInGame;
		
		GameObject prefab = GameObject.Instantiate(Resources.Load("UI/Normal/StarRace/MenuStarSelect")) as GameObject;
		GameObject cameraObject = ssGame.UICamera.gameObject;
		if(cameraObject != null)
		{
			prefab.transform.parent = cameraObject.transform;
			prefab.transform.localRotation = Quaternion.identity;
			prefab.transform.localScale = Vector3.one;
		}
		
		MenuStarSelect script = prefab.GetComponent<MenuStarSelect>();
		
		script.Init();
		m_Current = script;
		
		// From the garage, the view is cut to the background only; OnBackHome later restores the
		// star info state.
		if(!isInGame) ViewGarage.Instance.SetUIState(ViewGarage.UIState.ONLY_BACKGROUND);
		return script;
	}
	
	public static MenuStarSelect Instance
	{
		get{return m_Current;}
	}
	
	public static bool HasInstance
	{
		get {return m_Current!=null;}
	}
	
	public static void ReleaseObject(float delay=0)
	{
		if(m_Current != null)
		{
			// m_Current is cleared at once, even when destruction is delayed, so HasInstance turns
			// false straight away.
			Destroy(m_Current.gameObject, delay);
			m_Current = null;
		} 
	}
	
	public void Init()
	{		
		if(isInGame) SystemUtil.MTAButtonReport("show_star_select");
		
		InitPanel();
		InitStarList();
	}
	
	public void InitPanel()
	{
		// In game, the skip button and its cutoff are shown and Back is hidden; from the garage it
		// is the other way round.
		m_ButtonSkip.gameObject.SetActiveRecursively(isInGame);
		m_PanelSelect.transform.FindChild("skip_cutoff").gameObject.SetActiveRecursively(isInGame);
		
		m_ButtonBack.gameObject.SetActiveRecursively(!isInGame);
		
		string sDesc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarSelectDesc);
		UILabel LableDesc = m_PanelSelect.transform.FindChild("LabelDesc").GetComponent<UILabel>();
		LableDesc.text = sDesc;
		// The description is narrower in game, 780 against 890.
		LableDesc.lineWidth = isInGame?780:890;
		
		string sTime = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarSelectTime);
		m_PanelSelect.transform.FindChild("LabelTime").GetComponent<UILabel>().text = sTime;
	}
	
	//星队列表
    public void InitStarList()
    {
        int iListCount=ssStarRaceData.TeamList.Count;
        for(int i=0; i < iListCount; ++i)
        {
            GameObject item= GameObject.Instantiate(Resources.Load("UI/Normal/StarRace/ItemStarSelect")) as GameObject;            
            STMatchClientTeamRankItem _teamInfo=ssStarRaceData.TeamList[i];
               
            item.transform.parent=m_GridStar.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
			item.GetComponent<ItemStarSelect>().Init( _teamInfo );
			// UIButtonMessage sends its message to this object, which is how OnSelectStar gets
			// called.
			item.GetComponent<ItemStarSelect>().m_btnJoin.GetComponent<UIButtonMessage>().target = this.gameObject;

        }
        m_GridStar.Reposition();
    }
	
	public void OnSkipClick()
	{
		SystemUtil.MTAButtonReport("skip_star_select");
        ssStarRaceData.SkippedJoin();
        ReleaseObject();
	}

	public void OnBackHome()
	{
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARINFO);
        ReleaseObject();
	}

	void OnSelectStar(GameObject sender)
	{
		// The sender is the join button, and its parent carries the ItemStarSelect holding the
		// team id.
		m_NewTeamID = sender.transform.parent.GetComponent<ItemStarSelect>().TeamID;
		SystemUtil.MTAButtonReport("join_share_click");
        // Only from the garage with a team already joined does a confirm popup appear, with
        // ChangeTeam run on OK; otherwise the change is requested directly.
        if (!isInGame && ssStarRaceData.hasJoinedTeam)
        {
		    MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ChangeTeam, null, Localization.instance.Get("StarSelectConfirmDesc"));
        }
        else
        {
            ChangeTeam();
        }
	}

	void ChangeTeam()
	{
		ssStarRaceData.RequestChangeTeam(m_NewTeamID);
	}
	

	void ShowSharePanel()
	{
		MenuStarShare.Create(m_NewTeamID).ShowButton();
		// The share screen is created first, then this screen is closed.
		ReleaseObject();
	}
	
	public void onChangeTeamSuccess()
	{
        if (isInGame)
        {
            // The final race score is submitted for the new team before the share screen opens.
            ssStarRaceData.RequestSubmitScore(ssGameData.m_SingleEndGameResult.dwFinalScore);
        }
        ShowSharePanel();
	}
	
	public void OnNoteClick()
    {
        string sStarDesc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szStarNoteContent);
        MenuAnnouncement.Create(Localization.instance.Get("StarNoteTitle"), sStarDesc);
    }
}
