using UnityEngine;
using Protocol;

/// <summary>
/// Result page of a friend challenge race, from ssPvpData.m_PvpInfo. A challenge the player sent
/// (GM_FRIEND_CHALLENGE) shows the player's score as sent, for the friend to answer; a challenge
/// taken from a friend shows who won, both scores and both gold awards.
/// </summary>
public class MenuEndPVP : MenuComponent<MenuEndPVP>
{
	public UILabel m_SelfName;
	public UILabel m_SelfScore;
	public UILabel m_SelfGold;
	public UITexture m_SelfPortrait;
	public UILabel m_OtherName;
	public UILabel m_OtherScore;
	public UILabel m_OtherGold;
	public UITexture m_OtherPortrait;
	public GameObject m_OtherResult;		//The friend's score and gold
	public GameObject m_Win;
	public GameObject m_Lose;
	public GameObject m_Sent;				//"Challenge sent"

	bool bPressedEnd = false;

	public override void RebuildWidget()
	{
		ssPvpData.PvpInfo info = ssPvpData.m_PvpInfo;
		bool sent = ssPlayerInfo.m_RaceMode == GameMode.GM_FRIEND_CHALLENGE;

		m_Sent.SetActiveRecursively(sent);
		m_Win.SetActiveRecursively(!sent && info.m_Win);
		m_Lose.SetActiveRecursively(!sent && !info.m_Win);

		m_SelfName.text = info.m_SelfName;
		m_SelfScore.text = ssUtil.FmtNum(info.m_SelfScore);
		m_SelfGold.text = ssUtil.FmtNum(info.m_SelfAwardGold);
		ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref m_SelfPortrait, true);

		m_OtherName.text = info.m_OthorName;
		ssNetTextureMgr.Instance.GetPortraitByID(info.m_OthorID, ref m_OtherPortrait, true);
		m_OtherResult.SetActiveRecursively(!sent);
		if (!sent)
		{
			m_OtherScore.text = ssUtil.FmtNum(info.m_OthorScore);
			m_OtherGold.text = ssUtil.FmtNum(info.m_OthorAwardGold);
		}
	}

	void InvokeCallEnd()
	{
		ssSceneLoader.LoadGarageScene();
	}

	/// <summary>
	/// The challenge is over, so the race mode goes back to endless. Only the first tap leaves; the
	/// garage loads 0.3s later so the button feedback can play.
	/// </summary>
	void OnHome()
	{
		if (bPressedEnd) return;
		bPressedEnd = true;

		ssPlayerInfo.m_RaceMode = GameMode.GM_ENDLESS;
		ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
		Invoke("InvokeCallEnd", 0.3f);
	}
}
