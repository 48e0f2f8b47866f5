using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The quest list with its awards, and the daily and continuous login awards of the garage's start-up queue.
/// </summary>
public class QuestTests : GameTest
{
	const string G = Play.Garage;

	public QuestTests(ServerStandIn server) : base(server) { }

	[Fact]
	public void QuestAwardTakenIsGrantedAndTheListComesAgainOnTheServersNotice()
	{
		Play.ToGarage();
		Play.ClickWhenShown(G + "MenuTopNav(Clone)/m_TopBackButton");
		Play.ClickWhenShown(G + "MenuFriend(Clone)/BtnQuest");
		const string row = G + "MenuQuest(Clone)/m_Panel/m_Grid/001_2/Parent/";
		Assert.True(Play.RunUntil(() => Play.Shown(row + "m_Button"), 300));
		Assert.Equal("Collector", Play.Label(row + "m_TaskName"));
		Assert.Equal("x500", Play.Label(row + "m_ItemNum"));
		// A quest still running shows its progress instead of the button.
		Assert.Equal("2/5", Play.Label(G + "MenuQuest(Clone)/m_Panel/m_Grid/002_3/Parent/m_ProgressObj/m_ProgressLabel"));

		int gold = ssPlayerInfo.Gold;
		int lists = Server.Lines.Count(l => l.StartsWith("CS_MSG_TASK_REQ_GET_TASK_LIST "));
		GameHost.Click(row + "m_Button");
		Assert.True(Play.Said(() => Server.Lines.Count(l => l.StartsWith("CS_MSG_TASK_REQ_GET_TASK_LIST ")) > lists && !MenuLoading.HasInstance(), 300));
		Play.Said(Server.Lines, "CS_MSG_TASK_REQ_GET_TASK_AWARD -> CS_MSG_NTY_TASK_UPDATED");
		Assert.Equal(gold + 500, ssPlayerInfo.Gold);
		// Taken, also in the list the server sent again.
		Assert.True(Play.Shown(row + "m_Button2") && Play.Shown(row + "m_Mask2"));
		Assert.False(Play.Shown(row + "m_Button"));
		// The page's home button, with no race ended yet: the home screen.
		GameHost.Click(G + "MenuQuest(Clone)/BtnBackHome");
		Assert.Equal(ViewGarage.UIState.HOME, ViewGarage.m_CurrentUIState);
		Assert.True(Play.NoErrorLogged());
		// The next start: the award's gold kept.
		Play.StartAgain();
		Assert.Equal(gold + 500, ssPlayerInfo.Gold);
	}

	[Fact]
	public void LoginAwardsShowTheDaysTakenAndTodaysAndGrantTodays()
	{
		GameHost.Fast = true;
		GameHost.Start(0);
		Play.ClickWhenShown("UIRoot/ViewSplash/m_PanelLogin/m_PanelLoginWX/ButtonWX");
		Play.ClickWhenShown("UIRoot/Camera/MenuTermPrivacy(Clone)/Agree");

		// Daily: the days before today taken, today's to take, the later ones waiting.
		const string daily = G + "MenuLoginTask(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(daily + "receiveBtn"), 900));
		int today = Enumerable.Range(0, 7).Single(i => Play.Shown(daily + "Award" + i + "/Today"));
		Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(i < today, Play.Shown(daily + "Award" + i + "/Accepted")));
		string count = Play.Label(daily + "Award" + today + "/Count");
		long exp = ssPlayerInfo.Exp;
		GameHost.Click(daily + "receiveBtn");
		Assert.Equal(exp + long.Parse(count.Substring(1)), ssPlayerInfo.Exp);

		// Continuous: today's slot picked out; taking it ends the start-up queue's last pop-up.
		const string total = G + "MenuLoginTotal(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(total + "BtnReceiveAward"), 900));
		Assert.Equal("ShopBoard", GameHost.Find(total + "Award" + today + "/Background").GetComponent<UISlicedSprite>().spriteName);
		Assert.All(Enumerable.Range(0, 7), i => Assert.Equal(i < today, Play.Shown(total + "Award" + i + "/Pickup")));
		GameHost.Click(total + "BtnReceiveAward");
		Assert.True(Play.RunUntil(() => GameHost.Find(total) == null, 60));
		Assert.True(Play.NoErrorLogged());
	}
}
