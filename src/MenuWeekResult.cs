using UnityEngine;
using Protocol;

/// <summary>
/// Last page of the weekly summary: the player's place among friends in last week's race ranking
/// (the award comes by mail). While it exists the garage ignores state changes. Closing it tells
/// the server the summary was seen, brings the garage back and ends the summary's slot in the
/// player's pop-up queue. A place of 0 (not ranked) skips this page.
/// </summary>
public class MenuWeekResult : MenuComponent<MenuWeekResult>
{
	public UILabel m_Rank;

	public override void RebuildWidget()
	{
	}

	public void ShowWeekResult(int lastRank)
	{
		if (lastRank <= 0)
		{
			OnClose();
			return;
		}
		// Create leaves the page hidden.
		Visable(true);
		m_Rank.text = string.Format(Localization.instance.Get("WeekResult_Rank"), lastRank);
	}

	void OnClose()
	{
		ReleaseObject();

		CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_FRIEND_REQ_CLEAR_LAST_WEEK_RANK);
		Network.Instance.SendCSMsg(ref msg, null);

		ViewGarage.Instance.RefreshCurrentUI();
		ssPlayerInfo.Instance.FinishCurrentTask();
	}
}
