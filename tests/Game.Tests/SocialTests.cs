using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// Mail, friends, relay, friend challenge and share from the start, against the record's friends, mails and
/// challenge (stubs/GameServer/player.json).
/// </summary>
public class SocialTests : GameTest
{
	const string Camera = "UIRoot/Camera/";
	const string Friend = Play.Garage + "MenuFriend(Clone)/";
	const string Rank = Friend + "m_FriendRankList/m_Grid/";
	const string Mail = Play.Garage + "MenuMail(Clone)/";
	const string QuickStart = Play.Garage + "MenuQuickStart(Clone)/m_StartButton";

	public SocialTests(ServerStandIn server) : base(server) { }

	/// <summary>Home from the garage, once its start-up queue has ended (it may end on a page of its own).</summary>
	internal static void Home()
	{
		Assert.True(Play.RunUntil(Play.StartUpEnded, 900), "the start-up queue did not end");
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/m_TopBackButton");
		Assert.True(Play.RunUntil(() => Play.Shown(Friend + "BtnMessage"), 300));
	}

	internal static string Sprite(string path)
	{
		return GameHost.Find(path).GetComponent<UISprite>().spriteName;
	}

	/// <summary>The path of the friend board's row of the player (its name follows the player's score), or null.</summary>
	static string OwnRow()
	{
		ItemFriend own = GameHost.Find(Rank.TrimEnd('/')).GetComponentsInChildren<ItemFriend>().FirstOrDefault(f => f.UID == ssPlayerInfo.ID);
		return own != null ? Rank + own.name + "/" : null;
	}

	/// <summary>Frames until the server has answered a request with that line since the count given.</summary>
	internal static bool Answered(IEnumerable<string> said, int since, string line)
	{
		return Play.Said(() => said.Skip(since).Contains(line), 300);
	}

	[Fact]
	public void MailClaimsOneHeartThenAllSystemMailAndRefreshesOnTheServersNotice()
	{
		Play.ToGarage();
		Home();
		GameHost.Click(Friend + "BtnMessage");
		Assert.True(Play.RunUntil(() => Play.Shown(Mail + "mailTip"), 300));
		Assert.Equal("2", Play.Label(Mail + "BtnGiftMail/m_objGiftFlag/count"));
		Assert.Equal("2", Play.Label(Mail + "BtnSysMail/m_objMailFlag/count"));

		// One heart: Anna's, an hour old. Claimed, it is the player's; the server's notice brings the list again.
		GameHost.Click(Mail + "BtnGiftMail");
		Assert.Equal("Anna", Play.Label(Mail + "Panel/m_Grid/1/mailSender"));
		int tire = ssPlayerInfo.Tire;
		int lines = Server.Lines.Count;
		GameHost.Click(Mail + "Panel/m_Grid/1");
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_REQ_DELETE_MAIL -> CS_MSG_NTY_MAIL_UPDATED"));
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_REQ_GET_MAIL -> CS_MSG_RES_GET_MAIL"));
		Assert.True(Play.RunUntil(() => !Play.Shown(Mail + "Panel/m_Grid/1") && Play.Shown(Mail + "Panel/m_Grid/2"), 300));
		Assert.Equal("1", Play.Label(Mail + "BtnGiftMail/m_objGiftFlag/count"));
		Assert.Equal(tire + 1, ssPlayerInfo.Tire);

		// All system mail at once: 500 and 300 gold.
		GameHost.Click(Mail + "BtnSysMail");
		Assert.Equal("Welcome to the new season", Play.Label(Mail + "Panel/m_Grid/3/sysMsgContent"));
		int gold = ssPlayerInfo.Gold;
		lines = Server.Lines.Count;
		GameHost.Click(Mail + "m_ButtonGetAll");
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_REQ_DELETE_MAIL_BATCH -> CS_MSG_NTY_MAIL_UPDATED"));
		Assert.True(Play.RunUntil(() => Play.Shown(Mail + "mailTip"), 300));
		Assert.Equal("No mail yet.", Play.Label(Mail + "mailTip/m_MailTipsText"));
		Assert.Equal(gold + 800, ssPlayerInfo.Gold);
		Assert.True(Play.RunUntil(() => Play.Label(Play.Garage + "MenuTopNav(Clone)/m_ShowTire/m_LabelGold2") == ssUtil.FmtNum(gold + 800), 60));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void ASystemMailsEnergyTakenBelowFullIsThePlayersAndTheServerKeepsIt()
	{
		// A player with 50 energy and a system mail of 20 energy, six hours old.
		using (new OwnServer(json => json.Replace("\"Energy\": 10,", "\"Energy\": 50,").Replace("\"Mails\": [",
			"\"Mails\": [ { \"ID\": 6, \"Type\": 2, \"Text\": \"Energy\", \"HasAward\": true, \"AwardType\": 2, \"ItemID\": 10000010, \"Value\": 20 },")))
		{
			Play.ToGarage();
			Home();
			GameHost.Click(Friend + "BtnMessage");
			Play.ClickWhenShown(Mail + "BtnSysMail");
			Assert.True(Play.RunUntil(() => Play.Shown(Mail + "Panel/m_Grid/6"), 300));
			Assert.Equal("10000010", Sprite(Mail + "Panel/m_Grid/6/m_AwardRoot/m_Thing"));
			GameHost.Click(Mail + "Panel/m_Grid/6");
			Assert.True(Play.RunUntil(() => !Play.Shown(Mail + "Panel/m_Grid/6"), 300), "the mail was not taken");
			Assert.Equal(70, ssPlayerInfo.Energy);
			Play.StartAgain();
			Assert.Equal(70, ssPlayerInfo.Energy);
			Assert.True(Play.NoErrorLogged());
		}
	}

	[Fact]
	public void FriendsRankedWithAHeartSentAnInviteThePrivacySwitchAndACard()
	{
		Play.ToGarage();
		Home();
		// Anna and Ben by this week's score, the player's own row, then the invite row.
		Assert.Equal("Anna", Play.Label(Rank + "1200000/Name"));
		Assert.Equal("120,000", Play.Label(Rank + "1200000/Score"));
		Assert.Equal("Ben", Play.Label(Rank + "600000/Name"));
		string own = OwnRow();
		Assert.Equal("Player", Play.Label(own + "Name"));

		// A heart for Anna (a tip the first time); the server lets the player tell her on WeChat.
		int lines = Server.Lines.Count;
		GameHost.Click(Rank + "1200000/ButtonPass");
		Play.ClickWhenShown(Camera + "MenuPopUp(Clone)/ButtonYes");
		// A heart for Ben too while that offer is still open: his offer takes its place.
		Assert.True(Play.RunUntil(() => Play.Shown(Camera + "MenuShareWeiXin(Clone)"), 300), "no offer");
		GameHost.Click(Rank + "600000/ButtonPass");
		Assert.True(Play.Said(() => Server.Lines.Skip(lines).Count(l => l == "CS_MSG_FRIEND_REQ_SEND_TIRE_GIFT -> CS_MSG_FRIEND_RES_SEND_TIRE_GIFT") == 2, 300));
		Play.ClickWhenShown(Camera + "MenuShareWeiXin(Clone)/BtnShare");
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_REQ_SEND_OPEN_PLAT_TIPS -> CS_MSG_RES_SEND_OPEN_PLAT_TIPS"));
		Assert.Equal("PassOK", Sprite(Rank + "1200000/ButtonPass/Background"));

		// The player's own heart button switches gifts to the player off.
		lines = Server.Lines.Count;
		GameHost.Click(own + "ButtonPass");
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_PLAYERINFO_REQ_SET_PRIVACY_FLAG -> CS_MSG_PLAYERINFO_RES_SET_PRIVACY_FLAG"));
		Assert.True(Play.RunUntil(() => Sprite(own + "ButtonPass/Background") == "PassOff", 60));

		// An invitation through WeChat: the share stand-in reports it sent, and the server is told.
		lines = Server.Lines.Count;
		GameHost.Click(Rank + "-42949673950/m_WXInviteButton");
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_REQ_SEND_OPEN_PLAT_TIPS -> CS_MSG_RES_SEND_OPEN_PLAT_TIPS"));

		// Anna's card.
		GameHost.Click(Rank + "1200000");
		Assert.True(Play.RunUntil(() => Play.Shown(Play.Garage + "MenuPlayerInfo(Clone)/NameLabel"), 300));
		Assert.Equal("Anna", Play.Label(Play.Garage + "MenuPlayerInfo(Clone)/NameLabel"));
		Assert.Equal("120,000", Play.Label(Play.Garage + "MenuPlayerInfo(Clone)/ScoreLabel"));
		Assert.Equal("Car 2", Play.Label(Play.Garage + "MenuPlayerInfo(Clone)/m_CarName"));

		// Then the player's own card: her score, left on its score label (hidden while the player has none), is not on the screen.
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/m_TopBackButton");
		Play.ClickWhenShown(own.TrimEnd('/'));
		Assert.True(Play.RunUntil(() => Play.Label(Play.Garage + "MenuPlayerInfo(Clone)/NameLabel") == "Player", 300));
		string card = GameHost.Show(Play.Garage + "MenuPlayerInfo(Clone)");
		Assert.DoesNotContain("120,000", card);
		Assert.True(Play.NoErrorLogged());
	}

	/// <summary>The garage for a race, then on through the relay page; the start is sent from the shop page.</summary>
	static void StartFromGarageBindingAnna()
	{
		Play.ClickWhenShown(QuickStart);
		Assert.True(Play.RunUntil(() => Play.Shown(Play.Garage + "MenuRelay(Clone)/m_Grid/1200000"), 300));
		Assert.Equal("100", Play.Label(Play.Garage + "MenuRelay(Clone)/m_Grid/1200000/GoldConsume"));
		GameHost.Click(Play.Garage + "MenuRelay(Clone)/m_Grid/1200000");
		Assert.True(Play.RunUntil(() => ssFriendRelayInfo.dwCurrentBindFriendUID == 10002, 300));
		GameHost.Click(QuickStart);
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP, 60));
		GameHost.Click(QuickStart);
	}

	[Fact]
	public void RelayFriendIsPaidAtTheRaceStartAndDrivesOnWhenTheGasIsOutForThatRaceOnly()
	{
		Play.ToGarage();
		Home();
		Play.ClickWhenShown(Play.Garage + "MenuStartInHall(Clone)/m_ModeRacing");
		int gold = ssPlayerInfo.Gold;
		int lines = Server.Lines.Count;
		StartFromGarageBindingAnna();
		Assert.True(Play.RunUntil(() => ssPlayerInfo.Gold == gold - 100, 300), "no relay gold paid at the start");
		Play.Said(Server.Lines.Skip(lines), "CS_MSG_GAME_REQ_START_GAME -> CS_MSG_GAME_RES_START_GAME");
		Play.Said(Server.Lines.Skip(lines), "CS_MSG_FRIEND_REQ_RELAY_BIND -> CS_MSG_FRIEND_RES_RELAY_BIND");

		// Out of gas, the race's timeline starts the relay (StartFriendRelay): Anna's car, her best this week, takes over.
		Assert.True(RaceJobTests.Drive(() => ssPlayerVehicle.Instance != null && ssPlayerVehicle.Instance.IsFriendVehicle || ssGameWorld.IsGameOver, 30000), "the race did not go on");
		Assert.True(ssPlayerVehicle.Instance.IsFriendVehicle, "the friend's car did not take over");
		Assert.Equal(ssGameWorld.GameTimelineState.FRIEND_RELAY, ssGameWorld.Instance.m_GameTimeLineState);
		Assert.Equal(10050u, ssPlayerInfo.Instance.StartGameDataParam.stFriendRelayCarVehicleParam.dwVehicleID);
		int score = GameDataStaticMgr.Score;

		// It drives on for the relay time; the player's car back, still out of gas, ends the race. The end screen's
		// score is that of both parts.
		Assert.True(RaceJobTests.Drive(() => ssGameWorld.IsGameOver, 3000), "the race did not end");
		Assert.True(GameDataStaticMgr.friendRelayMilage.Value > 100, "the friend's car did not drive on");
		const string end = "ViewGameEnd(Clone)/MenuEndNormal(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(end + "m_Step1/m_Step1Next"), 900), "no end screen");
		uint final = ssGameData.m_SingleEndGameResult.dwFinalScore;
		Assert.True(final > score);
		Assert.Equal(ssUtil.FmtNum((int)final), Play.Label(end + "m_Step1/m_Step1Normal/m_TotalScore"));
		gold = ssPlayerInfo.Gold;
		GameHost.Click(end + "m_Step1/m_Step1Next");
		const string teams = "ViewGameEnd(Clone)/m_UICamera/MenuStarSelect(Clone)/m_ButtonSkip";
		if (Play.RunUntil(() => Play.Shown(teams), 60)) GameHost.Click(teams);
		// (the weekly board only when the score passed a friend's: the class's races before may have)
		Assert.True(Play.RunUntil(() => Play.Shown(end + "m_Step2/m_Step2Next") || Play.Shown(end + "m_Step5/BtnHome"), 900));
		if (Play.Shown(end + "m_Step2/m_Step2Next")) GameHost.Click(end + "m_Step2/m_Step2Next");
		Play.ClickWhenShown(end + "m_Step5/BtnHome");
		RaceJobTests.GarageAgain();

		// The binding served that race: the next, no friend picked, has no relay car and pays nothing (quit at once,
		// the garage shows the server's gold).
		RaceJobTests.ToItemShop();
		GameHost.Click(QuickStart);
		Assert.True(Play.RunUntil(() => ssGameWorld.Instance != null && ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY, 1500), "no race");
		Assert.Equal(0, ssPlayerInfo.Instance.StartGameDataParam.bHasFriendRelayCarParam);
		GameHost.Click("ViewInGame(Clone)/MenuInGame(Clone)/m_objPauseBtn");
		Play.ClickWhenShown("ViewInGame(Clone)/MenuPause(Clone)/BtnHome");
		RaceJobTests.GarageAgain();
		Assert.True(Play.RunUntil(() => Play.Label(Play.Garage + "MenuTopNav(Clone)/m_ShowTire/m_LabelGold2") == ssUtil.FmtNum(gold), 300), "a relay paid again");
		Assert.Equal(gold, ssPlayerInfo.Gold);
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void FriendChallengeIsTakenAndItsRaceWonOnTheChallengeEndScreen()
	{
		Play.ToGarage();
		Home();
		Play.ClickWhenShown(Friend + "m_OtherButtonPanel/ButtonPrix");
		Play.ClickWhenShown(Play.Garage + "WorldPVP(Clone)/BtnPVPFriend");
		const string row = Play.Garage + "MenuPVP(Clone)/Panel/m_Grid/0/";
		Assert.True(Play.RunUntil(() => Play.Shown(row + "Left/Name"), 300));
		Assert.Equal("Anna", Play.Label(row + "Left/Name"));
		Assert.Equal("50,000", Play.Label(row + "Left/Score"));

		GameHost.Click(row + "ButtonPVP");
		Assert.Equal(GameMode.GM_TAKEN_FRIEND_CHALLENGE, ssPlayerInfo.m_RaceMode);
		Assert.True(Play.RunUntil(() => Play.Shown(QuickStart) && Sprite(QuickStart + "/BG") == "PKStartButton", 60));
		int lines = Server.Lines.Count;
		StartFromGarageBindingAnna();
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_GAME_REQ_START_GAME -> CS_MSG_GAME_RES_START_GAME"));
		Assert.Equal(10002u, ssPvpData.m_PvpInfo.m_OthorID);

		// Raced to its end: a score above Anna's 50,000 wins, the end screen shows both.
		const string end = "ViewGameEnd(Clone)/MenuEndPVP(Clone)/";
		Assert.True(RaceJobTests.Drive(() => ssGameWorld.IsGameOver, 30000), "the challenge race did not end");
		Assert.True(Play.RunUntil(() => Play.Shown(end + "BtnHome"), 900), "no challenge end screen");
		Play.Said(Server.Lines.Skip(lines), "CS_MSG_GAME_REQ_END_GAME -> CS_MSG_GAME_RES_END_GAME");
		Assert.True(ssGameData.m_SingleEndGameResult.dwFinalScore > 50000);
		Assert.Equal(ssUtil.FmtNum(ssGameData.m_SingleEndGameResult.dwFinalScore), Play.Label(end + "m_SelfScore"));
		Assert.Equal("Anna", Play.Label(end + "m_OtherName"));
		Assert.Equal("50,000", Play.Label(end + "m_OtherResult/m_OtherScore"));
		Assert.True(Play.Shown(end + "m_Win") && !Play.Shown(end + "m_Lose") && !Play.Shown(end + "m_Sent"));
		GameHost.Click(end + "BtnHome");
		RaceJobTests.GarageAgain();
		Assert.Equal(GameMode.GM_ENDLESS, ssPlayerInfo.m_RaceMode);
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void ANewRecordScoreAndTheWorldRankItPlacesAreSharedToQQWithTheirScreenshots()
	{
		// A server of its own: the class's challenge race would have set the record to beat already.
		using (OwnServer server = new OwnServer(json => json))
		{
			ShareScoreAndRank(server);
		}
	}

	static void ShareScoreAndRank(OwnServer server)
	{
		GameHost.Fast = true;
		GameHost.Start(0);
		Play.ClickWhenShown("UIRoot/ViewSplash/m_PanelLogin/m_PanelLoginQQ/ButtonQQ");
		Play.ClickWhenShown(Play.Garage + "MenuLoginTask(Clone)/receiveBtn");
		Play.ClickWhenShown(Play.Garage + "MenuLoginTotal(Clone)/BtnReceiveAward");
		Home();
		RaceJobTests.ToItemShop();
		int lines = server.Lines.Count;
		GameHost.Click(QuickStart);
		Assert.True(Answered(server.Lines, lines, "CS_MSG_GAME_REQ_START_GAME -> CS_MSG_GAME_RES_START_GAME"));
		const string end = "ViewGameEnd(Clone)/MenuEndNormal(Clone)/";
		Assert.True(RaceJobTests.Drive(() => ssGameWorld.IsGameOver, 30000), "the race did not end");
		Assert.True(Play.RunUntil(() => Play.Shown(end + "m_Step1/m_Step1Next"), 900), "no end screen");

		// The first race is a new record: its share page, to QZone.
		uint score = ssGameData.m_SingleEndGameResult.dwFinalScore;
		GameHost.Click(end + "m_Step1/m_Step1Share");
		const string page = end + "MenuEndGameShare(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(page + "btShareToAll"), 60));
		Assert.Equal(ssUtil.FmtNum(score), Play.Label(page + "m_NormalRoot/CurrentScore"));
		Assert.Equal("ShareCarIcon_QQzone", Sprite(page + "btShareToAll/m_SharePlatZone"));
		lines = server.Lines.Count;
		GameHost.Click(page + "btShareToAll");
		Assert.True(Answered(server.Lines, lines, "CS_MSG_REQ_SEND_OPEN_PLAT_TIPS -> CS_MSG_RES_SEND_OPEN_PLAT_TIPS"));
		Assert.Equal("ButtonCommonGrey", Sprite(page + "btShareToAll/m_ShareToTimelineBG"));
		string shot = Assert.Single(Directory.GetFiles(Utility.streamingAssetsPath, "*.bin"));
		GameHost.Click(page + "btBack");
		Assert.Equal("ButtonCommonGrey", Sprite(end + "m_Step1/m_Step1Share/Background"));

		// Home, the world board puts the player first; its rank shared to QQ friends.
		GameHost.Click(end + "m_Step1/m_Step1Next");
		Play.ClickWhenShown("ViewGameEnd(Clone)/m_UICamera/MenuStarSelect(Clone)/m_ButtonSkip");
		Play.ClickWhenShown(end + "m_Step2/m_Step2Next");
		lines = server.Lines.Count;
		Play.ClickWhenShown(end + "m_Step5/BtnHome");
		RaceJobTests.GarageAgain();
		// the board's rows are made again when the friends' last places come in
		Assert.True(Answered(server.Lines, lines, "CS_MSG_REQ_FRIEND_LAST_WORLD_RANK -> CS_MSG_RES_FRIEND_LAST_WORLD_RANK"));

		// The friend board's own row and the player's own card show the record's best: this race's (once the start-up
		// queue, the star quests last, has built the board for good).
		Assert.True(Answered(server.Lines, lines, "CS_MSG_MATCH_REQ_TASK_PACKAGES -> CS_MSG_MATCH_RES_TASK_PACKAGES"));
		string own = null;
		Assert.True(Play.RunUntil(() => (own = OwnRow()) != null && Play.Shown(own + "Score") && Play.Label(own + "Score") == ssUtil.FmtNum(score), 300), "no score on the own row");
		GameHost.Click(own.TrimEnd('/'));
		const string card = Play.Garage + "MenuPlayerInfo(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(card + "ScoreLabel") && Play.Label(card + "NameLabel") == "Player", 300), "no card");
		Assert.Equal(ssUtil.FmtNum(score), Play.Label(card + "ScoreLabel"));
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/m_TopBackButton");
		Assert.True(Play.RunUntil(() => Play.Shown(Friend + "m_RankPanel/m_WorldRankTab"), 60));
		GameHost.Click(Friend + "m_RankPanel/m_WorldRankTab");
		const string me = Friend + "m_WorldRankList/WorldRankGrid/1/";
		Assert.True(Play.RunUntil(() => Play.Shown(me + "m_ButtonShare"), 300), "the player is not on the world board");
		Assert.Equal(ssUtil.FmtNum(score), Play.Label(me + "m_Score"));
		GameHost.Click(me + "m_ButtonShare");
		const string rank = Camera + "MenuWorldRankShare(Clone)/";
		Assert.Equal("Crown1", Sprite(rank + "m_Crown"));
		lines = server.Lines.Count;
		GameHost.Click(rank + "m_SharePanel/m_BtnShareToFriend");
		Assert.True(Answered(server.Lines, lines, "CS_MSG_REQ_SEND_OPEN_PLAT_TIPS -> CS_MSG_RES_SEND_OPEN_PLAT_TIPS"));
		Assert.NotEqual(shot, Assert.Single(Directory.GetFiles(Utility.streamingAssetsPath, "*.bin")));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void CarAndStarRaceTeamAreSharedToWeChatWithTheirScreenshots()
	{
		// A server of its own: the star team joined would make the class's other races star races.
		using (OwnServer server = new OwnServer(json => json))
		{
			ShareCarAndStarTeam(server);
		}
	}

	static void ShareCarAndStarTeam(OwnServer server)
	{
		Play.ToGarage();
		Home();
		Play.ClickWhenShown(Play.Garage + "MenuStartInHall(Clone)/m_ModeRacing");
		Play.ClickWhenShown(Play.Garage + "MenuArrow(Clone)/BtnViewCar");
		Play.ClickWhenShown(Play.Garage + "MenuViewCar(Clone)/m_objShareBtn");
		const string car = Play.Garage + "MenuShareCar(Clone)/m_WXPanel/";
		int lines = server.Lines.Count;
		Play.ClickWhenShown(car + "BtnShareWXOne");
		Assert.True(Answered(server.Lines, lines, "CS_MSG_REQ_SEND_OPEN_PLAT_TIPS -> CS_MSG_RES_SEND_OPEN_PLAT_TIPS"));
		Assert.Equal("ButtonCommonGrey", Sprite(car + "BtnShareWXOne/m_ShareToFriendBG"));
		Assert.Single(Directory.GetFiles(Utility.streamingAssetsPath, "*.bin"));

		// The star race: a team joined, then shared.
		GameHost.Click(Play.Garage + "MenuShareCar(Clone)/m_Back");
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/m_TopBackButton");
		Play.ClickWhenShown(Friend + "m_OtherButtonPanel/StarRace/BtnStarRacePanel");
		Play.ClickWhenShown(Friend + "m_StarRaceList/StarTeamGrid/ItemStarTeam");
		Play.ClickWhenShown(Play.Garage + "MenuStarInfo(Clone)/m_ButtonJoin");
		Play.ClickWhenShown(Camera + "MenuStarSelect(Clone)/m_PanelSelect/m_GridStar/ItemStarSelect(Clone)/m_btnJoin");
		lines = server.Lines.Count;
		Play.ClickWhenShown(Camera + "MenuStarShare(Clone)/m_ButtonShare");
		Assert.True(Answered(server.Lines, lines, "CS_MSG_MATCH_REQ_SHARE -> CS_MSG_MATCH_RES_SHARE"));
		Assert.True(Play.Shown(Camera + "MenuStarShare(Clone)/m_ButtonShareDisabled"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void WeaponIsSharedToFacebookWithItsScreenshot()
	{
		GameHost.Fast = true;
		GameHost.Start(0);
		Play.ClickWhenShown("UIRoot/ViewSplash/m_PanelLogin/m_PanelLoginFB/ButtonFB");
		Play.ClickWhenShown(Camera + "MenuTermPrivacy(Clone)/Agree");
		Play.ClickWhenShown(Play.Garage + "MenuLoginTask(Clone)/receiveBtn");
		Play.ClickWhenShown(Play.Garage + "MenuLoginTotal(Clone)/BtnReceiveAward");
		Home();
		Play.ClickWhenShown(Play.Garage + "MenuStartInHall(Clone)/m_ModeFighter");
		Play.ClickWhenShown(Play.Garage + "MenuQuickStart(Clone)/m_StartButton_Fighter");
		Play.ClickWhenShown(Play.Garage + "MenuArsenal(Clone)/DragArea");
		Play.ClickWhenShown(Play.Garage + "MenuViewWeapon(Clone)/m_objShareBtn");
		const string fb = Play.Garage + "MenuShareWeapon(Clone)/m_FBPanel/BtnShareFBAll";
		int lines = Server.Lines.Count;
		Play.ClickWhenShown(fb);
		Assert.True(Answered(Server.Lines, lines, "CS_MSG_REQ_SEND_OPEN_PLAT_TIPS -> CS_MSG_RES_SEND_OPEN_PLAT_TIPS"));
		Assert.Equal("FBShareBtn_Grey", Sprite(fb + "/m_FBShareToAllBG"));
		Assert.Single(Directory.GetFiles(Utility.streamingAssetsPath, "*.bin"));
		Assert.True(Play.NoErrorLogged());
	}
}

/// <summary>The server stand-in with no star race running (GAME_SERVER_STAR_RACE=0): the home board offers its other buttons.</summary>
public sealed class ServerWithoutStarRace : IDisposable
{
	public readonly ServerStandIn Server;

	public ServerWithoutStarRace()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_STAR_RACE", "0");
		try { Server = new ServerStandIn(); }
		finally { Environment.SetEnvironmentVariable("GAME_SERVER_STAR_RACE", null); }
	}

	public void Dispose()
	{
		Server.Dispose();
	}
}

/// <summary>Friend fund, invitation bonus and nearby players: the home board's "more" buttons, shown when no star race runs.</summary>
public class SocialMoreTests : GameTest, IClassFixture<ServerWithoutStarRace>
{
	const string Camera = "UIRoot/Camera/";
	const string More = Play.Garage + "MenuFriend(Clone)/m_OtherButtonPanel/Normal/";

	public SocialMoreTests(ServerWithoutStarRace server) : base(server.Server) { }

	static void OpenMore()
	{
		Play.ToGarage();
		Play.ClickWhenShown(More + "m_MoreOptionButton");
	}

	[Fact]
	public void FundIsTakenAFriendInvitedAndAnInvitationBonusTaken()
	{
		OpenMore();
		Play.ClickWhenShown(More + "MoreOption/BtnFriendFundPanel");
		const string fund = Play.Garage + "MenuFriend(Clone)/m_FriendFundList/m_Grid_Fund/";
		Assert.True(Play.RunUntil(() => Play.Shown(fund + "0/ButtonGet"), 300));
		Assert.Equal("Anna", Play.Label(fund + "0/Name"));
		Assert.Equal("300", Play.Label(fund + "0/ButtonGet/TextVal"));
		Assert.Equal("Ben", Play.Label(fund + "-1/Name"));

		// Anna's 300 gold taken (a tip the first time), she leaves the list; Ben, not in today, is invited and awaited.
		int lines = Server.Lines.Count;
		int gold = ssPlayerInfo.Gold;
		GameHost.Click(fund + "0/ButtonGet");
		Play.ClickWhenShown(Camera + "MenuPopUp(Clone)/ButtonYes");
		Play.Said(Server.Lines.Skip(lines), "CS_MSG_FRIEND_REQ_GET_FUND -> CS_MSG_FRIEND_RES_GET_FUND");
		Assert.Equal(gold + 300, ssPlayerInfo.Gold);
		Assert.Equal("Ben", Play.Label(fund + "0/Name"));
		GameHost.Click(fund + "0/ButtonInvite");
		Play.ClickWhenShown(Camera + "MenuPopUp(Clone)/ButtonYes");
		Assert.True(Play.RunUntil(() => Play.Shown(fund + "0/ButtonWaiting"), 300));

		// The invitation bonus: the first award (one friend invited) taken, its 10 diamonds the player's; the second still locked.
		GameHost.Click(More + "MoreOption/BtnBonus");
		const string bonus = Play.Garage + "MenuFriendBonus(Clone)/Panel/m_Grid/ItemFriendBonus(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(bonus + "canGetBk"), 300));
		Assert.Equal("x10", Play.Label(bonus + "BounsNum"));
		int diamonds = ssPlayerInfo.Trophy;
		lines = Server.Lines.Count;
		GameHost.Click(bonus + "BtnGetAward");
		Assert.True(Play.RunUntil(() => Play.Shown(bonus + "alreadyGotBk"), 300));
		Assert.True(Answered(lines, "CS_MSG_PLAYERINFO_REQ_GETBLANCE -> CS_MSG_PLAYERINFO_RES_GETBLANCE"));
		Assert.True(Play.RunUntil(() => ssPlayerInfo.Trophy == diamonds + 10, 300));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void ANearbyPlayerWhoHasNotRacedThisWeekIsListedBeforeTheOthers()
	{
		// Dan, first among the nearby players, has no race this week: no score and no car.
		Environment.SetEnvironmentVariable("GAME_SERVER_STAR_RACE", "0");
		OwnServer server;
		try
		{
			server = new OwnServer(json => json.Replace("\"NearPlayers\": [",
				"\"NearPlayers\": [ { \"UID\": 10005, \"Name\": \"Dan\", \"Gender\": 1, \"Score\": 0, \"CarID\": 0, \"RacerID\": 20001, \"Longitude\": 116.4, \"Latitude\": 39.91 },"));
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER_STAR_RACE", null); }
		using (server)
		{
			OpenNearbyPlayers();
			const string grid = Play.Garage + "MenuLocation(Clone)/Panel/m_Grid/";
			Assert.True(Play.RunUntil(() => Play.Shown(grid + "45000"), 300));
			Assert.Equal("Dan", Play.Label(grid + "0/nameLabel"));
			Assert.True(Play.NoErrorLogged());
		}
	}

	[Fact]
	public void NearbyPlayerGetsAMessageAndAStrangersMessageIsDeleted()
	{
		// The phone is 0.01 degrees (1.1 km) south of Cleo (the record has her at 116.4, 39.91).
		Environment.SetEnvironmentVariable("GAME_LONGITUDE", "116.4");
		Environment.SetEnvironmentVariable("GAME_LATITUDE", "39.9");
		try { NearbyPlayers(); }
		finally
		{
			Environment.SetEnvironmentVariable("GAME_LONGITUDE", null);
			Environment.SetEnvironmentVariable("GAME_LATITUDE", null);
		}
	}

	/// <summary>More, then the nearby players' list, its location prompt answered yes.</summary>
	static void OpenNearbyPlayers()
	{
		OpenMore();
		GameHost.Click(More + "MoreOption/m_NearPlayerButton");
		Play.ClickWhenShown(Camera + "MenuPopUp(Clone)/ButtonYes");
	}

	void NearbyPlayers()
	{
		OpenNearbyPlayers();
		const string location = Play.Garage + "MenuLocation(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(location + "Panel/m_Grid/45000"), 300));
		Assert.Equal("Cleo", Play.Label(location + "Panel/m_Grid/45000/nameLabel"));
		Assert.Equal("1200 m away", Play.Label(location + "Panel/m_Grid/45000/distance"));
		Assert.Equal("1", Play.Label(location + "m_objBackPanel/NearPlayer/NearBottom/NearMessage/m_NearMessageNum/Num"));

		// A message to Cleo from her card.
		const string card = Play.Garage + "MenuPlayerInfo(Clone)/";
		GameHost.Click(location + "Panel/m_Grid/45000");
		Play.ClickWhenShown(card + "SendMsgBtn");
		Assert.True(GameHost.TypeText(card + "InputDlg/input", "Hello Cleo"));
		int lines = Server.Lines.Count;
		GameHost.Click(card + "InputDlg/BtnSubMsg");
		Assert.True(Answered(lines, "CS_MSG_REQ_SEND_MSG_TO_STRANGER -> CS_MSG_RES_SEND_MSG_TO_STRANGER"));
		Assert.True(Play.RunUntil(() => Play.Shown(card + "m_objSendedMsgIcon"), 60));

		// Her message to the player, deleted.
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/m_TopBackButton");
		Play.ClickWhenShown(location + "m_objBackPanel/NearPlayer/NearBottom/NearMessage");
		Assert.True(Play.RunUntil(() => Play.Shown(location + "Panel/m_Grid/5/msg"), 60));
		Assert.Equal("Hi, race with me?", Play.Label(location + "Panel/m_Grid/5/msg"));
		lines = Server.Lines.Count;
		GameHost.Click(location + "Panel/m_Grid/5/BtnDelMsg");
		Assert.True(Answered(lines, "CS_MSG_REQ_DELETE_MAIL -> CS_MSG_NTY_MAIL_UPDATED"));
		Assert.True(Play.RunUntil(() => !Play.Shown(location + "Panel/m_Grid/5"), 60));
		Assert.True(Play.NoErrorLogged());
	}

	bool Answered(int since, string line)
	{
		return SocialTests.Answered(Server.Lines, since, line);
	}
}
