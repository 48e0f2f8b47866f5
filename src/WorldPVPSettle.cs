/*
 * Shows a world PVP match result taken from a mail record: a winner or loser panel with both
 * players' names, scores, portraits and award counts. When m_ShowResultInGarage is set,
 * AfterVisible takes the first queued result, shows it, credits its awards, requests deletion of
 * the mail and removes it from the cache and the queue. OnDone and OnHome then hide and reshow the
 * view while results remain, or open the PVP list once none do. In the in-game flow, they unpause
 * and load the garage scene instead.
 */
using UnityEngine;

public class WorldPVPSettle : MenuComponent<WorldPVPSettle>
{
	
	public GameObject m_Wait;
	public GameObject m_Winner;
	public GameObject m_Loser;
	
	public GameObject[] m_WinRacer;
	public UILabel m_WinName1;
	public UILabel m_WinName2;
	public UILabel m_WinScore1;
	public UILabel m_WinScore2;
	public UITexture m_WinHead1;
	public UITexture m_WinHead2;
	public UILabel m_WinAward1;
	public UILabel m_WinAward2;

	public GameObject[] m_LoseRacer;
	public UILabel m_LoseName1;
	public UILabel m_LoseName2;
	public UILabel m_LoseScore1;
	public UILabel m_LoseScore2;
	public UITexture m_LoseHead1;
	public UITexture m_LoseHead2;
	public UILabel m_LoseAward1;
	public UILabel m_LoseAward2;
	
	public GameObject m_Gold;
	public GameObject m_Diamond;

	/// <summary>
	/// This field is static, so it persists across instances. It selects the garage-queue flow or
	/// the in-game flow in AfterVisible, OnDone and OnHome.
	/// </summary>
	public static bool m_ShowResultInGarage = false;
	/// <summary>
	/// ShowPVPResult stores this so that OnReport can read the rival's IDs and score later.
	/// </summary>
	private Protocol.MailInfo resultInfo;
	
	protected override void AfterVisible ()
	{	
		if(m_ShowResultInGarage)
		{
			// Index 0 is read without a count check, so the queue must hold at least one result
			// whenever the view becomes visible in this mode.
			ShowPVPResult(ssWorldPVPData.m_MatchResultInGarage[0]);
			// Credits only the first bAttachAwardNum entries of astAttachAward.
			for(int i=0;i<ssWorldPVPData.m_MatchResultInGarage[0].stContent.bAttachAwardNum;i++)
			{
				ssMailData.AddAwardToMe(ssWorldPVPData.m_MatchResultInGarage[0].stContent.astAttachAward[i]);
			}
			ssMailData.RequestSimpleDelMail(ssWorldPVPData.m_MatchResultInGarage[0].stHead.stVersion, Protocol.ENMMAILTYPE.EMT_PVP_MATCH_INFO);
			// The cache is keyed by the mail version converted to a long by
			// ssUtil.MailVersionToLong.
			ssWorldPVPData.m_WorldPVPResultCache.Remove(ssUtil.MailVersionToLong(ssWorldPVPData.m_MatchResultInGarage[0].stHead.stVersion));
			// The head is removed last so that every read above sees the same result; the next
			// queued result moves to index 0.
			ssWorldPVPData.m_MatchResultInGarage.RemoveAt(0);
		}
	}
	
	public override void RebuildWidget()
	{
		// Both panels start hidden, and ShowPVPResult turns on the one that applies.
		m_Winner.SetActiveRecursively(false);
		m_Loser.SetActiveRecursively(false);
	}
	
	public void ShowPVPResult(Protocol.MailInfo info)
	{
		resultInfo = info;
		
		m_Wait.SetActiveRecursively(false);
		uint my_score = info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.dwMyScore;
		uint rivia_score = info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.dwRivalScore;
		// Only a strictly higher score wins. A tie, such as 500 to 500, shows the loser panel.
		if(my_score > rivia_score)
		{
			m_Winner.SetActiveRecursively(true);
			m_WinScore1.text = ssUtil.FmtNum(my_score);
			m_WinScore2.text = ssUtil.FmtNum(rivia_score);
			m_WinName1.text = ssPlayerInfo.NickName;
			m_WinName2.text = StringUtility.UTF8BytesToString(ref info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.szName);
			// The player's portrait is fetched by ID and the rival's by URL plus UID. The trailing
			// flag is true only for the player.
			ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref m_WinHead1, true);
			string url2 = StringUtility.UTF8BytesToString(ref info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.szPlayerPotraitURL);
			ssNetTextureMgr.Instance.GetPortraitByUrl(url2, 
				info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.dwUID, ref m_WinHead2, false);
			int value = 0;
			// The award name is unused; only the count from the out parameter is shown.
			string name = ssUtil.GetAwardNameAndCount(info.stContent.astAttachAward[0], out value);
			m_WinAward1.text = ssUtil.FmtNum(value);
			// Content type 1 hides the diamond icon, and any other type hides the gold icon. The
			// loser branch touches neither icon.
			if(info.stContent.astAttachAward[0].bContentType == 1)
			{
				m_Diamond.SetActiveRecursively(false);
			}
			else
			{
				m_Gold.SetActiveRecursively(false);
			}
			
			// The winner panel also shows a second award, astAttachAward[1], while the loser panel
			// shows only the first.
			name = ssUtil.GetAwardNameAndCount(info.stContent.astAttachAward[1], out value);
			m_WinAward2.text = ssUtil.FmtNum(value);
			
			// Keeps active only racer objects whose name equals CurRacerID as text; for example,
			// an object named 12 stays when CurRacerID is 12. The others are deactivated and never
			// reactivated here.
			for(int i=0;i<m_WinRacer.Length;i++)
			{
				if(m_WinRacer[i].name != ssPlayerInfo.CurRacerID.ToString())
				{
					m_WinRacer[i].SetActiveRecursively(false);
				}
			}
		}
		else
		{
			m_Loser.SetActiveRecursively(true);
			m_LoseScore1.text = ssUtil.FmtNum(my_score);
			m_LoseScore2.text = ssUtil.FmtNum(rivia_score);
			m_LoseName1.text = ssPlayerInfo.NickName;
			m_LoseName2.text = StringUtility.UTF8BytesToString(ref info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.szName);
			ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref m_LoseHead1, true);
			string url2 = StringUtility.UTF8BytesToString(ref info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.szPlayerPotraitURL);
			ssNetTextureMgr.Instance.GetPortraitByUrl(url2,  
				info.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.dwUID, ref m_LoseHead2, false);
			int value = 0;
			string name = ssUtil.GetAwardNameAndCount(info.stContent.astAttachAward[0], out value);
			m_LoseAward1.text = ssUtil.FmtNum(value);
			for(int i=0;i<m_LoseRacer.Length;i++)
			{
				if(m_LoseRacer[i].name != ssPlayerInfo.CurRacerID.ToString())
				{
					m_LoseRacer[i].SetActiveRecursively(false);
				}
			}
		}
	}
	
    // 大厅，返回PVPList界面
    void OnPVPList()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_LIST);
	}
	
	void OnShare()
	{
	}

    void OnDone()
	{
		if(m_ShowResultInGarage)
		{
			if(ssWorldPVPData.m_MatchResultInGarage.Count > 0)
			{
				// Count is checked after AfterVisible has removed the shown result, so this branch
				// runs only when another result is still waiting.
				Visable(false);
				Visable(true);
			}
			else
			{
				ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_LIST);
			}
		}
		else
		{
			// The in-game flow unpauses and sets ViewGarage.m_CurrentUIState to WORLD_PVP before
			// loading the garage scene.
			ssGame.Instance.SetPause(false);
			ViewGarage.m_CurrentUIState = ViewGarage.UIState.WORLD_PVP;
			ssSceneLoader.LoadGarageScene(null, null);
		}
	}
	// 邮件举报
	void OnReport()
	{
		// Reads the rival's data from resultInfo, so ShowPVPResult must have run first. The match
		// ID and version come from ssWorldPVPData's current values.
		ssPrixData.RequestReportMatchCheat(0, 
			resultInfo.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.dwUID, 
			ssWorldPVPData.m_CurrentWorldPVPMatchID, 
			resultInfo.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.dwCarID, 
			resultInfo.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.stRivalInfo.dwRacerID, 
			resultInfo.stContent.stData.stPVPMatchMailInfo.stInfo.stMatchResultInfo.dwRivalScore, 
			ssWorldPVPData.m_CurrentMatchVersion);
	}
	// 回主界面，返回Garage界面
	void OnHome()
	{
		// Follows the same steps as OnDone.
		if(m_ShowResultInGarage)
		{
			if(ssWorldPVPData.m_MatchResultInGarage.Count > 0)
			{
				Visable(false);
				Visable(true);
			}
			else
			{
				ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_LIST);
			}
		}
		else
		{
			ssGame.Instance.SetPause(false);
			ViewGarage.m_CurrentUIState = ViewGarage.UIState.WORLD_PVP;
			ssSceneLoader.LoadGarageScene(null, null);
		}
	}
	
	
}
