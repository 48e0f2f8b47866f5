using UnityEngine;
using Protocol;

/// <summary>
/// Star race page of one team: its name, place and star picture, whether it is the player's team,
/// and the ways to join a team, see the race's tasks or read its note.
/// </summary>
public class MenuStarInfo : MenuComponent<MenuStarInfo>
{
	public UILabel m_TeamName;
	public UISprite m_Rank;
	public UITexture m_uiPortrait;
	public GameObject m_MyTeam;				//Shown on the player's own team
	public GameObject m_ButtonJoin;

	ushort m_TeamID;
	Texture m_DefaultPortrait;

	/// <summary>
	/// Whether the shown team's picture has been asked for since the last ClearUpdateStatus.
	/// </summary>
	bool m_bUpdated = false;

	protected override void Awake()
	{
		m_DefaultPortrait = m_uiPortrait.mainTexture;
	}

	/// <summary>
	/// Shows the team's page; the top bar's back button returns to from.
	/// </summary>
	public void Open(ushort teamID, ViewGarage.UIState from)
	{
		MenuTopNav.m_StateFrom = from;
		m_TeamID = teamID;
		ClearUpdateStatus();
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARINFO);
	}

	/// <summary>
	/// Marks the page as out of date, as when the team ranking is asked for again; the next rebuild
	/// loads the team's picture anew.
	/// </summary>
	public void ClearUpdateStatus()
	{
		m_bUpdated = false;
	}

	public override void RebuildWidget()
	{
		STClientTeamInfo teamInfo = ssStarRaceData.GetTeamInfoByTeamID(m_TeamID);
		m_TeamName.text = teamInfo != null ? StringUtility.UTF8BytesToString(ref teamInfo.szName) : string.Empty;

		// A team not in the ranking (place 0) shows no place.
		int rank = ssStarRaceData.GetStarTeamRank(m_TeamID);
		m_Rank.gameObject.SetActiveRecursively(rank > 0);
		m_Rank.spriteName = "Ranking_" + rank.ToString();

		bool isMyTeam = ssStarRaceData.hasJoinedTeam && ssStarRaceData.MyTeamID == m_TeamID;
		m_MyTeam.SetActiveRecursively(isMyTeam);
		m_ButtonJoin.SetActiveRecursively(ssStarRaceData.IsStarRaceInProgress && !isMyTeam);

		if (!m_bUpdated)
		{
			m_bUpdated = true;
			m_uiPortrait.mainTexture = m_DefaultPortrait;
			ssNetTextureMgr.Instance.GetStarPortrait(m_TeamID, ssStarRaceData.PicType.CircleLarge, ref m_uiPortrait);
		}
	}

	void OnJoin()
	{
		MenuStarSelect.Create(false);
	}

	void OnStarQuest()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARQUEST);
	}

	void OnNoteClick()
	{
		string sStarDesc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szStarNoteContent);
		MenuAnnouncement.Create(Localization.instance.Get("StarNoteTitle"), sStarDesc);
	}
}
