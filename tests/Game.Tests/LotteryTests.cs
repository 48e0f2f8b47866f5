using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The lottery from the start: the wheels the login fetched, a draw, its cards flipped to the award and the
/// draw's broadcast on the lottery screen.
/// </summary>
public class LotteryTests : GameTest
{
	const string Lottery = Play.Garage + "MenuLottery(Clone)/";
	const string Cards = Lottery + "m_objsMid/UIPanel_Clip/UIGrid/";

	public LotteryTests(ServerStandIn server) : base(server) { }

	[Fact]
	public void DrawFlipsTheAwardCardAndBroadcastsIt()
	{
		Play.ToGarage();
		Play.Said(Server.Lines, "CS_MSG_REQ_GET_LOTTERY_INFO -> CS_MSG_RES_GET_LOTTERY_INFO");
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/m_TopBackButton");
		Play.ClickWhenShown(Play.Garage + "MenuFriend(Clone)/m_LotteryButton");

		// The gold wheel: six award cards, one draw for 300 gold.
		Assert.True(Play.RunUntil(() => Play.Shown(Lottery + "Draw0"), 300));
		Assert.Equal("Wheel 1", Play.Label(Lottery + "Type0/Label"));
		Assert.Equal("300", Play.Label(Lottery + "Draw0/Label_Cost"));
		Assert.True(Play.Shown(Cards + "5"));
		int gold = ssPlayerInfo.Gold;
		GameHost.Click(Lottery + "Draw0");

		// After the flip the first card shows the award (1,000 gold) lit, the rest are gone.
		Assert.True(Play.RunUntil(() => Play.Shown(Cards + "0/resultEff"), 900));
		Assert.True(Play.Shown(Lottery + "m_objDrawAgainBtn"));
		Assert.Equal("x1,000", Play.Label(Cards + "0/lb"));
		Assert.False(Play.Shown(Cards + "1"));
		Assert.Equal(ssUtil.FmtNum(gold - 300 + 1000), Play.Label(Lottery + "m_labCost"));
		Assert.Equal("Player won 1000 gold in the lottery!", Play.Label(Lottery + "Broadcast/m_labMove"));
		Assert.True(Play.NoErrorLogged());
	}
}
