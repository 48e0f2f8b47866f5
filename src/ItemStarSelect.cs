using UnityEngine;
using Protocol;

/// <summary>
/// Team row of the star select page: the team's place, name and star picture, and its join button.
/// The join button is a child of the row; MenuStarSelect points it at itself and reads TeamID from
/// the button's parent.
/// </summary>
public class ItemStarSelect : MonoBehaviour
{
	public UILabel m_TeamName;
	public UISprite m_Rank;
	public UITexture m_uiPortrait;
	public GameObject m_MyTeam;				//Shown on the player's own team
	public GameObject m_btnJoin;

	[HideInInspector] public ushort TeamID;

	public void Init(STMatchClientTeamRankItem teamInfo)
	{
		TeamID = teamInfo.wTeamID;

		STClientTeamInfo info = ssStarRaceData.GetTeamInfoByTeamID(TeamID);
		m_TeamName.text = info != null ? StringUtility.UTF8BytesToString(ref info.szName) : string.Empty;
		m_Rank.spriteName = "Ranking_" + ssStarRaceData.GetStarTeamRank(TeamID).ToString();

		// The player's own team offers no join.
		bool isMyTeam = ssStarRaceData.hasJoinedTeam && ssStarRaceData.MyTeamID == TeamID;
		m_MyTeam.SetActiveRecursively(isMyTeam);
		m_btnJoin.SetActiveRecursively(!isMyTeam);
		ssNetTextureMgr.Instance.GetStarPortrait(TeamID, ssStarRaceData.PicType.CircleLarge, ref m_uiPortrait);
	}
}
