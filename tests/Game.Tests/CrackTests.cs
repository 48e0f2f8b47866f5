using System.IO;
using System.Reflection;
using Xunit;

/// <summary>
/// The memory guard of the crypto values as a race meets it: a value changed in memory from outside is caught when read.
/// </summary>
public class CrackTests : GameTest
{
	const string G = Play.Garage;
	const string PopUp = "ViewInGame(Clone)/m_UICamera/MenuPopUp(Clone)/";

	public CrackTests(ServerStandIn server) : base(server) { }

	[Fact]
	public void ARaceWhoseCoinCountIsChangedInMemoryEndsOnTheCrackPopUpAndSendsNoEndGame()
	{
		RaceJobTests.Home();
		RaceJobTests.ToItemShop();
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		Play.ClickWhenShown("ViewInGame(Clone)/MenuTutorialCombo(Clone)/Panel0/BtnContinue");
		Assert.True(ssPlayerInfo.Instance.NoCrack);

		// A memory editor writes the coin count's stored word; the coin display reads it on the next frame.
		object coins = typeof(GameDataStaticMgr).GetField("_TotalCoinCount", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		FieldInfo data = typeof(IntCrypto).GetField("mData", BindingFlags.NonPublic | BindingFlags.Instance);
		data.SetValue(coins, (int)data.GetValue(coins) ^ 0x3E8);
		GameHost.RunFrames(1);
		Assert.False(ssPlayerInfo.Instance.NoCrack);

		// Out of gas the race ends on the crack pop-up, not on the end screen, and the server gets no result.
		Assert.True(RaceJobTests.Drive(() => Play.Shown(PopUp + "ButtonYes"), 30000), "no crack pop-up");
		Assert.True(ssGameWorld.IsGameOver);
		Assert.Equal("The game data was changed. This race does not count.", Play.Label(PopUp + "Message"));
		Assert.False(Play.Shown("ViewGameEnd(Clone)/MenuEndNormal(Clone)"));
		Assert.DoesNotContain(Server.Lines, l => l.StartsWith("CS_MSG_GAME_REQ_END_GAME"));
		Assert.True(Play.NoErrorLogged());
	}
}
