using UnityEngine;
using Protocol;

/// <summary>
/// Star race team row of the friend page: the team's place (sprite "Rank"), name ("Name") and star
/// picture ("Portrait"), and "MyTeam" shown on the player's own team. A click on the row opens the
/// team's page by TeamID.
/// </summary>
public class ItemStarTeam : MonoBehaviour
{
	[HideInInspector] public ushort TeamID;

	public void Init(STMatchClientTeamRankItem teamInfo)
	{
		TeamID = teamInfo.wTeamID;
		Transform selfTrans = transform;

		STClientTeamInfo info = ssStarRaceData.GetTeamInfoByTeamID(TeamID);
		selfTrans.FindChild("Name").GetComponent<UILabel>().text = info != null ? StringUtility.UTF8BytesToString(ref info.szName) : string.Empty;
		selfTrans.FindChild("Rank").GetComponent<UISprite>().spriteName = "Ranking_" + ssStarRaceData.GetStarTeamRank(TeamID).ToString();
		selfTrans.FindChild("MyTeam").gameObject.SetActiveRecursively(ssStarRaceData.hasJoinedTeam && ssStarRaceData.MyTeamID == TeamID);

		UITexture portrait = selfTrans.FindChild("Portrait").GetComponent<UITexture>();
		ssNetTextureMgr.Instance.GetStarPortrait(TeamID, ssStarRaceData.PicType.CircleLarge, ref portrait);
	}
}
