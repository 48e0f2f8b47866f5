using UnityEngine;

/// <summary>
/// First page of the weekly summary: the player's place among friends in last week's flight mode
/// ranking. Closing it goes on to the race ranking page (MenuWeekResult), which ends the summary.
/// A place of 0 (not ranked) skips this page.
/// </summary>
public class MenuWeekResultDF : MenuComponent<MenuWeekResultDF>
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
		m_Rank.text = string.Format(Localization.instance.Get("WeekResultDF_Rank"), lastRank);
	}

	void OnClose()
	{
		ReleaseObject();
		ViewGarage.Instance.ShowWeekResult(ssFriendData.m_SelfLastWeekRank);
	}
}
