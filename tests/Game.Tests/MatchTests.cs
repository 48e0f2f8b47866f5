using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The match jobs from the garage: world versus (rooms, join, the rival or the time-out, the settlement from mail),
/// the prix (match, join, rank, awards, cheat report, history), the star race (team, quests), the world rank board,
/// the week summary, and the player's medals and prix honour. The match races run to their ends (a driver as in
/// RaceJobTests) on a server of their own, as they change its record.
/// </summary>
public class MatchTests : GameTest
{
	const string G = Play.Garage;
	const string PopUp = "UIRoot/Camera/MenuPopUp(Clone)/";
	const string Room = G + "WorldPVPRoom(Clone)/";
	const string Versus = G + "WorldPVPMatch(Clone)/";
	const string Start = G + "MenuQuickStart(Clone)/";

	public MatchTests(ServerStandIn server) : base(server) { }

	static JsonElement Record
	{
		get { return JsonDocument.Parse(File.ReadAllText(Path.Combine(Repo.Root, "stubs", "GameServer", "player.json"))).RootElement; }
	}

	/// <summary>The start (or the next), then back from the star quests the start-up ends on, to the home screen.</summary>
	static void ToHome(bool again = false)
	{
		if (again) Play.StartAgain();
		else Play.ToGarage();
		if (ViewGarage.m_CurrentUIState != ViewGarage.UIState.HOME)
		{
			Play.ClickWhenShown(G + "MenuTopNav(Clone)/m_TopBackButton");
		}
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME, 60));
	}

	void Answered(string line)
	{
		Play.Said(Server.Lines, line);
	}

	static void Step(string path, ViewGarage.UIState next)
	{
		Play.ClickWhenShown(path);
		Assert.Equal(next, ViewGarage.m_CurrentUIState);
	}

	/// <summary>From home through the garage, relay and shop with the start button of the match mode.</summary>
	static void ToRoomAndJoin(int room)
	{
		Step(G + "MenuFriend(Clone)/m_OtherButtonPanel/ButtonPrix", ViewGarage.UIState.WORLD_PVP);
		// The versus page asks for the rooms and the racers in them as it starts.
		Assert.True(Play.RunUntil(() => Play.Label(G + "WorldPVP(Clone)/m_WorldPVPPlayerNum") == "128 racers", 300));
		Step(G + "WorldPVP(Clone)/BtnWorldPVP", ViewGarage.UIState.WORLD_PVP_ROOM);
		Step(Room + "m_Panel/m_Grid/" + room + "/ButtonJoin", ViewGarage.UIState.GARAGE);
		Step(Start + "m_StartMatch", ViewGarage.UIState.RELAY);
		Step(Start + "m_StartMatch", ViewGarage.UIState.SHOP);
		Step(Start + "m_StartMatch", ViewGarage.UIState.WORLD_PVP_MATCH);
	}

	static void NoErrorLogged()
	{
		Assert.True(Play.NoErrorLogged());
	}

	/// <summary>
	/// The card seen stays in a static that outlives GameHost.Start; the next garage would hide the card menu
	/// at its creation and move the show-room car before the cars are listed (see the report), so it is dropped
	/// as a new start of the game would.
	/// </summary>
	static void ForgetCard()
	{
		MenuPlayerInfo.m_PlayerInfo = null;
	}

	[Fact]
	public void WorldVersusRoomJoinedFindsTheRivalAndStartsTheRaceOfTheRoom()
	{
		ToHome();
		ToRoomAndJoin(0);
		// The first room's prize (gold) and luck points; the match-ready notice brings the rival of the record.
		Assert.Equal("1,000", Play.Label(Versus + "m_Cost1"));
		Assert.Equal("20", Play.Label(Versus + "m_Cost2"));
		Assert.True(Play.RunUntil(() => Play.Shown(Versus + "m_Right/m_Name2"), 300));
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_JOIN_PVP_MATCH -> CS_MSG_GAME_NTY_PVP_MATCH_READY");
		Assert.Equal(Record.GetProperty("NearPlayers")[0].GetProperty("Name").GetString(), Play.Label(Versus + "m_Right/m_Name2"));

		// Two seconds later the race of that room is asked for.
		Assert.True(Play.RunUntil(() => ssGameData.m_IsStartGame, 300));
		Assert.Equal(ssGameData.StartGameMode.WorldPVP, ssGameData.m_StartGameMode);
		Assert.Equal(1u, ssWorldPVPData.m_CurrentWorldPVPMatchID);
		Answered("CS_MSG_GAME_REQ_START_GAME -> CS_MSG_GAME_RES_START_GAME");
		NoErrorLogged();
	}

	[Fact]
	public void WorldVersusTimesOutInAnEmptyRoomCancelsAndSettlesTheLastMatchFromMail()
	{
		ToHome();
		ToRoomAndJoin(1);
		// The second room finds nobody: the time-out offers a retry (which times out again) or a cancel.
		Play.ClickWhenShown(PopUp + "ButtonYes");
		Assert.True(Play.Said(() => Server.Lines.Count(l => l.EndsWith("NTY_PVP_MATCHING_TIMEOUT")) == 2 && Play.Shown(PopUp + "ButtonNo"), 300));
		GameHost.Click(PopUp + "ButtonNo");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_ROOM, 300));
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_CANCEL_JOIN_PVP_MATCH -> CS_MSG_GAME_RES_CANCEL_JOIN_PVP_MATCH");

		// The results: the settlement of the last match, won, with the room's gold, then the history with it.
		int gold = ssPlayerInfo.Gold;
		Step(Room + "BtnPVPList", ViewGarage.UIState.WORLD_PVP_ROOM);
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_SETTLE, 300));
		const string settle = G + "WorldPVPSettle(Clone)/m_Winner/";
		Assert.Equal("52,000", Play.Label(settle + "m_WinScore1"));
		Assert.Equal("47,500", Play.Label(settle + "m_WinScore2"));
		Assert.Equal("1,000", Play.Label(settle + "m_WinAward1"));
		Assert.Equal(gold + 1000, ssPlayerInfo.Gold);
		Step(G + "WorldPVPSettle(Clone)/BtnDone", ViewGarage.UIState.WORLD_PVP_LIST);
		UILabel[] history = GameHost.Find(G + "WorldPVPList(Clone)/m_Panel/m_Grid").GetComponentsInChildren<UILabel>();
		Assert.Contains(history, l => l.name == "Score" && l.text == "52,000");
		Answered("CS_MSG_REQ_DELETE_MAIL -> CS_MSG_NTY_MAIL_UPDATED");

		// The next start: the gold kept, the match settled (the results open on the history).
		ToHome(true);
		Assert.Equal(gold + 1000, ssPlayerInfo.Gold);
		Step(G + "MenuFriend(Clone)/m_OtherButtonPanel/ButtonPrix", ViewGarage.UIState.WORLD_PVP);
		Step(G + "WorldPVP(Clone)/BtnWorldPVP", ViewGarage.UIState.WORLD_PVP_ROOM);
		Step(Room + "BtnPVPList", ViewGarage.UIState.WORLD_PVP_ROOM);
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_LIST, 300));
		NoErrorLogged();
	}

	[Fact]
	public void PrixJoinedShowsItsRankAndAwardsTakesACheatReportAndStartsItsRace()
	{
		ToHome();
		Step(G + "MenuFriend(Clone)/m_OtherButtonPanel/ButtonPrix", ViewGarage.UIState.WORLD_PVP);
		Step(G + "WorldPVP(Clone)/BtnPrix", ViewGarage.UIState.PRIX);
		Step(G + "MenuPrix(Clone)/m_Panel1/m_Grid/1", ViewGarage.UIState.PRIX_DETAIL);
		Assert.Equal("Weekend Cup", Play.Label(G + "MenuPrixDetail(Clone)/m_Content/Name"));
		Assert.Equal("x3,000", Play.Label(G + "MenuPrixDetail(Clone)/m_AwardGrid/0/Num"));

		// Joined: the rank of the match's racers, the best first, the player not yet scored.
		GameHost.Click(G + "MenuPrixDetail(Clone)/m_Content/ButtonJoin");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_RANK, 300));
		const string rank = G + "MenuPrixRank(Clone)/m_PlayerListPanel/m_Grid/";
		JsonElement friends = Record.GetProperty("Friends");
		Assert.Equal(friends[0].GetProperty("Name").GetString(), Play.Label(rank + "0/Name"));
		Assert.Equal("1", Play.Label(rank + "0/Rank"));
		Assert.Equal(Record.GetProperty("Name").GetString(), Play.Label(rank + "2/Name"));
		Assert.True(Play.Shown(rank + "2/ScoreNon"));
		Step(G + "MenuPrixRank(Clone)/BtnPrixAward", ViewGarage.UIState.PRIX_AWARD);
		Assert.Equal(3, GameHost.Find(G + "MenuPrixAward(Clone)/m_Grid").transform.childCount);
		Step(G + "MenuTopNav(Clone)/m_TopBackButton", ViewGarage.UIState.PRIX_RANK);

		// A rival's card offers the cheat report.
		GameHost.Click(rank + "0");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO, 300));
		Play.ClickWhenShown(G + "MenuPlayerInfo(Clone)/m_MatchReportButton");
		Assert.True(Play.RunUntil(() => Play.Shown(PopUp + "ButtonYes"), 300));
		Assert.Equal("Report sent. Thanks!", Play.Label(PopUp + "Message"));
		GameHost.Click(PopUp + "ButtonYes");
		Step(G + "MenuTopNav(Clone)/m_TopBackButton", ViewGarage.UIState.PRIX_RANK);

		// The race of the match: garage, relay, shop, start.
		Step(Start + "m_StartPrix", ViewGarage.UIState.GARAGE);
		Step(Start + "m_StartPrix", ViewGarage.UIState.RELAY);
		Step(Start + "m_StartPrix", ViewGarage.UIState.SHOP);
		Play.ClickWhenShown(Start + "m_StartPrix");
		Assert.True(ssGameData.m_IsStartGame);
		Assert.Equal(ssGameData.StartGameMode.Prix, ssGameData.m_StartGameMode);
		Assert.Equal(1u, ssPrixData.m_CurrentSelectedMatchID);
		Answered("CS_MSG_GAME_REQ_START_GAME -> CS_MSG_GAME_RES_START_GAME");
		ForgetCard();
		NoErrorLogged();
	}

	[Fact]
	public void PrixHistoryFromMailTakesTheAwardOnce()
	{
		ToHome();
		Step(G + "MenuFriend(Clone)/m_OtherButtonPanel/ButtonPrix", ViewGarage.UIState.WORLD_PVP);
		Step(G + "WorldPVP(Clone)/BtnPrix", ViewGarage.UIState.PRIX);
		Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuPrix(Clone)/m_AwardFlag"), 300));
		Assert.Equal("1", Play.Label(G + "MenuPrix(Clone)/m_AwardFlag/m_AwardCount"));
		GameHost.Click(G + "MenuPrix(Clone)/BtnPrixHistory");
		Transform item = GameHost.Find(G + "MenuPrix(Clone)/m_Panel2/m_HistoryGrid").transform.GetChild(0);
		Assert.Equal("Weekend Cup", item.Find("Name").GetComponent<UILabel>().text);
		// The list is built again once the award is taken: the button makes way for what was got.
		string path = G + "MenuPrix(Clone)/m_Panel2/m_HistoryGrid/" + item.name + "/";
		int gold = ssPlayerInfo.Gold;
		GameHost.Click(path + "Button");
		Assert.True(Play.RunUntil(() => Play.Shown(path + "Got"), 300));
		Assert.False(Play.Shown(path + "Button"));
		Assert.Equal(gold + 500, ssPlayerInfo.Gold);
		// The next start: the award kept.
		ToHome(true);
		Assert.Equal(gold + 500, ssPlayerInfo.Gold);
		NoErrorLogged();
	}

	/// <summary>
	/// A prix join the record can't pay (another device spent the gold this client still shows): the server refuses it,
	/// the gold and the match as they were.
	/// </summary>
	[Fact]
	public void PrixJoinTheRecordCannotPayIsRefused()
	{
		using (OwnServer server = new OwnServer(json => json.Replace("\"Gold\": 5000,", "\"Gold\": 50,")))
		{
			ToHome();
			Step(G + "MenuFriend(Clone)/m_OtherButtonPanel/ButtonPrix", ViewGarage.UIState.WORLD_PVP);
			Step(G + "WorldPVP(Clone)/BtnPrix", ViewGarage.UIState.PRIX);
			Step(G + "MenuPrix(Clone)/m_Panel1/m_Grid/1", ViewGarage.UIState.PRIX_DETAIL);
			ssPlayerInfo.Gold = 5000;
			GameHost.Click(G + "MenuPrixDetail(Clone)/m_Content/ButtonJoin");
			Assert.True(Play.RunUntil(() => Play.Shown(PopUp + "Message"), 300));
			Play.Said(server.Lines, "CS_MSG_GAME_REQ_JOIN_MATCH -> CS_MSG_GAME_RES_JOIN_MATCH");
			Assert.Equal("Not enough gold.", Play.Label(PopUp + "Message"));
			Assert.Equal(ViewGarage.UIState.PRIX_DETAIL, ViewGarage.m_CurrentUIState);
			Assert.Equal(0, ssPrixData.m_MatchList[1].bHasJoinMatch);
			NoErrorLogged();
		}
	}

	[Fact]
	public void StarRaceTeamPickedShowsAsTheirsInTheTeamRankWithTheQuests()
	{
		// The start-up ends on the star quests: three tiers, the bronze open.
		Play.ToGarage();
		Assert.Equal(ViewGarage.UIState.STARQUEST, ViewGarage.m_CurrentUIState);
		Assert.Equal("Star race task 1", Play.Label(G + "MenuStarQuest(Clone)/Bronze/Task0/Desc"));
		Assert.True(Play.Shown(G + "MenuStarQuest(Clone)/Silver/mSilverLock"));
		Step(G + "MenuTopNav(Clone)/m_TopBackButton", ViewGarage.UIState.HOME);

		// The team rank on the home board, its rows of one name; the second team's page offers to join it.
		GameHost.Click(G + "MenuFriend(Clone)/m_OtherButtonPanel/StarRace/BtnStarRacePanel");
		const string teams = G + "MenuFriend(Clone)/m_StarRaceList/StarTeamGrid";
		Assert.True(Play.RunUntil(() => Play.Shown(teams + "/ItemStarTeam#3"), 300));
		Assert.Contains("\n  ItemStarTeam#2\n    Rank  [Ranking_2]\n    Name  \"Team 2\"\n", GameHost.Show(teams));
		Step(teams + "/ItemStarTeam#2", ViewGarage.UIState.STARINFO);
		Assert.Equal("Team 2", Play.Label(G + "MenuStarInfo(Clone)/m_TeamName"));
		GameHost.Click(G + "MenuStarInfo(Clone)/m_ButtonJoin");
		Play.ClickWhenShown("UIRoot/Camera/MenuStarSelect(Clone)/m_PanelSelect/m_GridStar/ItemStarSelect(Clone)#2/m_btnJoin");
		Play.ClickWhenShown("UIRoot/Camera/MenuStarShare(Clone)/m_ButtonOK");
		Play.Said(Server.Lines, "CS_MSG_MATCH_REQ_CHANGE_TEAM -> CS_MSG_MATCH_RES_CHANGE_TEAM");
		Assert.Equal(2, ssStarRaceData.MyTeamID);
		Assert.True(Play.RunUntil(() => Play.Shown(teams + "/ItemStarTeam#2/MyTeam"), 60));
		Assert.False(Play.Shown(teams + "/ItemStarTeam/MyTeam"));
		NoErrorLogged();
	}

	[Fact]
	public void WorldRankBoardListsTheRacersByScoreAndARowOpensTheirCard()
	{
		ToHome();
		GameHost.Click(G + "MenuFriend(Clone)/m_RankPanel/m_WorldRankTab");
		const string board = G + "MenuFriend(Clone)/m_WorldRankList/WorldRankGrid/";
		Assert.True(Play.RunUntil(() => Play.Shown(board + "3"), 300));
		JsonElement record = Record;
		string best = record.GetProperty("Friends").EnumerateArray().Concat(record.GetProperty("NearPlayers").EnumerateArray())
			.OrderByDescending(p => p.GetProperty("Score").GetUInt32()).First().GetProperty("Name").GetString();
		Assert.Equal(best, Play.Label(board + "1/m_Nickname"));
		Assert.Equal("WorldRank_1", GameHost.Find(board + "1/m_RankCrown").GetComponent<UISprite>().spriteName);
		GameHost.Click(board + "1");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO, 300));
		Assert.Equal(best, Play.Label(G + "MenuPlayerInfo(Clone)/NameLabel"));
		ForgetCard();
		NoErrorLogged();
	}

	/// <summary>
	/// The week summary of a friend-list reply that says one is due (the stand-in's record holds none at the start):
	/// the flight page, then the race page; closing it tells the server it was seen and the queue goes on.
	/// </summary>
	[Fact]
	public void WeekSummaryShowsLastWeeksPlacesAndTellsTheServerItWasSeen()
	{
		ToHome();
		ssFriendData.m_SelfLastWeekRank = 3;
		ssFriendData.m_SelfLastWeekRankDF = 2;
		ssPlayerInfo.Instance.AddSingleTask(ssPlayerInfo.SingleTask.WeekRank);
		Assert.Equal("Last week you were number 2 among your friends in flight mode", Play.Label(G + "MenuWeekResultDF(Clone)/m_Rank"));
		GameHost.Click(G + "MenuWeekResultDF(Clone)/BtnClose");
		Assert.Equal("Last week you were number 3 among your friends", Play.Label(G + "MenuWeekResult(Clone)/m_Rank"));
		GameHost.Click(G + "MenuWeekResult(Clone)/BtnClose");
		Answered("CS_MSG_FRIEND_REQ_CLEAR_LAST_WEEK_RANK -> CS_MSG_FRIEND_RES_CLEAR_LAST_WEEK_RANK");
		Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuFriend(Clone)"), 60));
		NoErrorLogged();
	}

	[Fact]
	public void OwnCardShowsTheMedalsWithTheirInfoAndThePrixHonour()
	{
		ToHome();
		uint uid = Record.GetProperty("UID").GetUInt32();
		ItemFriend own = GameHost.Find(G + "MenuFriend(Clone)/m_FriendRankList/m_Grid").GetComponentsInChildren<ItemFriend>().First(f => f.UID == uid);
		GameHost.Click(G + "MenuFriend(Clone)/m_FriendRankList/m_Grid/" + own.name);
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO, 300));
		Step(G + "MenuPlayerInfo(Clone)/BtnMedal", ViewGarage.UIState.MEDAL);
		JsonElement achievements = Record.GetProperty("Achievements");
		Transform grid = GameHost.Find(G + "MenuMedal(Clone)/Panel/m_Grid").transform;
		Assert.Equal(achievements.GetArrayLength(), grid.childCount);
		// The first achievement (display priority 4): its level's title and description.
		GameHost.Click(G + "MenuMedal(Clone)/Panel/m_Grid/4");
		Assert.Equal("Achievement 1", Play.Label(G + "MenuAchievementInfo(Clone)/m_Title"));
		Assert.Equal("Reach 20,000 for gold.", Play.Label(G + "MenuAchievementInfo(Clone)/m_Desc"));
		GameHost.Click(G + "MenuAchievementInfo(Clone)/BtnClose");
		Step(G + "MenuMedal(Clone)/BtnClose", ViewGarage.UIState.PLAYER_INFO);
		Step(G + "MenuPlayerInfo(Clone)/m_HonorButton", ViewGarage.UIState.PRIX_HONOR);
		Assert.Equal("1", Play.Label(G + "MenuPrixHonor(Clone)/m_Grid/0/Crown/1"));
		ForgetCard();
		NoErrorLogged();
	}

	const string InGame = "ViewInGame(Clone)/MenuInGame(Clone)/";
	const string EndNormal = "ViewGameEnd(Clone)/MenuEndNormal(Clone)/";

	/// <summary>
	/// Back in the garage from a race, on the page the end screen named, once its start-up queue has run again to its
	/// end (the star quests last; the login awards were offered at the login).
	/// </summary>
	static void BackAt(ViewGarage.UIState state, OwnServer server)
	{
		FieldInfo current = typeof(ssPlayerInfo).GetField("mCurrentTask", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(Play.Said(() => server.Lines.Count(l => l.StartsWith("CS_MSG_MATCH_REQ_TASK_PACKAGES")) == 2
			&& current.GetValue(ssPlayerInfo.Instance).ToString() == "None", 1500), "no start-up queue");
		Assert.Equal(state, ViewGarage.m_CurrentUIState);
	}

	/// <summary>
	/// The end screen of a race, from its score on: the team offer skipped, the friends passed, then home or again.
	/// </summary>
	static uint EndScreen(bool again)
	{
		// The start's answer comes in real time; the race then goes as fast as it may.
		Assert.True(Play.RunUntil(() => Play.Shown(InGame + "LeftButton"), 1500), "no race");
		Assert.True(RaceJobTests.Drive(() => Play.Shown(EndNormal + "m_Step1/m_Step1Next"), 60000), "no end screen");
		uint score = ssGameData.m_SingleEndGameResult.dwFinalScore;
		Assert.Equal(ssUtil.FmtNum((int)score), Play.Label(EndNormal + "m_Step1/m_Step1Normal/m_TotalScore"));
		GameHost.Click(EndNormal + "m_Step1/m_Step1Next");
		string skip = "ViewGameEnd(Clone)/m_UICamera/MenuStarSelect(Clone)/m_ButtonSkip";
		if (Play.RunUntil(() => Play.Shown(skip), 30)) GameHost.Click(skip);
		if (Play.Shown(EndNormal + "m_Step2/m_Step2Next")) GameHost.Click(EndNormal + "m_Step2/m_Step2Next");
		string button = Play.Shown(EndNormal + "m_Step5") ? (again ? "m_Step5/BtnAgain" : "m_Step5/BtnHome") : (again ? "m_Step4/m_Step4Button2" : "m_Step4/m_Step4Button1");
		Play.ClickWhenShown(EndNormal + button);
		return score;
	}

	/// <summary>
	/// The race of a versus room, to its end: no pause in it; its end screen is the settlement, waiting for the rival's
	/// race. The room's results then settle it: the race's score against the rival's.
	/// </summary>
	[Fact]
	public void WorldVersusRaceEndsOnTheSettlementAndTheResultsSettleItsScoreAgainstTheRival()
	{
		using (OwnServer server = new OwnServer(json => json))
		{
			ToHome();
			ToRoomAndJoin(0);
			Assert.True(Play.RunUntil(() => Play.Shown(Versus + "m_Right/m_Name2"), 300));
			const string settle = "ViewGameEnd(Clone)/WorldPVPSettle(Clone)/";
			Assert.True(Play.RunUntil(() => Play.Shown(InGame + "LeftButton"), 1500), "no race");
			Assert.False(Play.Shown(InGame + "m_objPauseBtn"));
			Assert.True(RaceJobTests.Drive(() => Play.Shown(settle + "BtnDone"), 60000), "no settlement");
			Assert.True(Play.Shown(settle + "m_Wait"));
			Assert.False(Play.Shown(settle + "m_Winner") || Play.Shown(settle + "m_Loser"));
			uint score = ssGameData.m_SingleEndGameResult.dwFinalScore;
			Assert.True(score > 0);
			GameHost.Click(settle + "BtnDone");
			BackAt(ViewGarage.UIState.WORLD_PVP, server);

			// Only a won race gets the room's gold.
			int gold = ssPlayerInfo.Gold;
			Step(G + "WorldPVP(Clone)/BtnWorldPVP", ViewGarage.UIState.WORLD_PVP_ROOM);
			GameHost.Click(Room + "BtnPVPList");
			Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_SETTLE, 300));
			string side = score > 47500 ? "m_Winner/m_WinScore" : "m_Loser/m_LoseScore";
			Assert.Equal(ssUtil.FmtNum(score), Play.Label(G + "WorldPVPSettle(Clone)/" + side + "1"));
			Assert.Equal("47,500", Play.Label(G + "WorldPVPSettle(Clone)/" + side + "2"));
			Assert.Equal(gold + (score > 47500 ? 1000 : 0), ssPlayerInfo.Gold);
			NoErrorLogged();
		}
	}

	/// <summary>A prix race to its end: its score ranks the player among the match's racers, for the place's award.</summary>
	[Fact]
	public void PrixRaceEndsWithItsScoreRankedAmongTheMatchsRacers()
	{
		using (OwnServer server = new OwnServer(json => json))
		{
			ToHome();
			Step(G + "MenuFriend(Clone)/m_OtherButtonPanel/ButtonPrix", ViewGarage.UIState.WORLD_PVP);
			Step(G + "WorldPVP(Clone)/BtnPrix", ViewGarage.UIState.PRIX);
			Step(G + "MenuPrix(Clone)/m_Panel1/m_Grid/1", ViewGarage.UIState.PRIX_DETAIL);
			GameHost.Click(G + "MenuPrixDetail(Clone)/m_Content/ButtonJoin");
			Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_RANK, 300));
			Step(Start + "m_StartPrix", ViewGarage.UIState.GARAGE);
			Step(Start + "m_StartPrix", ViewGarage.UIState.RELAY);
			Step(Start + "m_StartPrix", ViewGarage.UIState.SHOP);
			Play.ClickWhenShown(Start + "m_StartPrix");

			// Again from the end screen: the prix's rank, the player first with the race's score.
			uint score = EndScreen(true);
			BackAt(ViewGarage.UIState.PRIX_RANK, server);
			Play.Said(server.Lines, "CS_MSG_GAME_REQ_GET_MATCH_INFO -> CS_MSG_GAME_RES_GET_MATCH_INFO");
			const string rank = G + "MenuPrixRank(Clone)/m_PlayerListPanel/m_Grid/0/";
			Assert.True(Play.RunUntil(() => Play.Shown(rank + "Score"), 300), "no score");
			Assert.Equal(Record.GetProperty("Name").GetString(), Play.Label(rank + "Name"));
			Assert.Equal("1", Play.Label(rank + "Rank"));
			Assert.Equal(ssUtil.FmtNum((int)score), Play.Label(rank + "Score"));
			Assert.Equal("x3,000", Play.Label(G + "MenuPrixRank(Clone)/m_AwardGrid/0/Num"));
			NoErrorLogged();
		}
	}

	/// <summary>
	/// A race of a star race team's racer: its end screen submits the score for the team, which finishes the first
	/// bronze quest; home again, the team rank shows the player's team.
	/// </summary>
	[Fact]
	public void StarRaceRaceSubmitsItsScoreForTheTeamFinishingAQuestAndTheTeamRankShowsTheirTeam()
	{
		using (OwnServer server = new OwnServer(json => json.Replace("\"SingleGames\": 3,", "\"SingleGames\": 3, \"StarTeamID\": 1,")))
		{
			ToHome();
			Assert.Equal(1, ssStarRaceData.MyTeamID);
			// A team's racer starts the racing mode's race by the star race's start button (the relay page's is the usual).
			Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeRacing");
			Step(Start + "m_StartButton_StarRace", ViewGarage.UIState.RELAY);
			Step(Start + "m_StartButton", ViewGarage.UIState.SHOP);
			Play.ClickWhenShown(Start + "m_StartButton_StarRace");
			uint score = EndScreen(false);
			Assert.Equal("Ranking_1", GameHost.Find(EndNormal + "m_Step1/m_StarSharePanel/Rank").GetComponent<UISprite>().spriteName);
			Play.Said(server.Lines, "CS_MSG_MATCH_REQ_SUBMIT -> CS_MSG_MATCH_RES_SUBMIT");
			RaceJobTests.GarageAgain();
			Assert.Single(server.Lines, l => l == "CS_MSG_MATCH_REQ_SUBMIT -> CS_MSG_MATCH_RES_SUBMIT");

			// Home: the board's team rank (asked for at most hourly) with the player's team; the bronze quest done by the score.
			GameHost.Click(G + "MenuFriend(Clone)/m_OtherButtonPanel/StarRace/BtnStarRacePanel");
			const string team = G + "MenuFriend(Clone)/m_StarRaceList/StarTeamGrid/ItemStarTeam/";
			Assert.True(Play.RunUntil(() => Play.Shown(team + "MyTeam"), 300), "no team");
			Assert.Equal("Ranking_1", GameHost.Find(team + "Rank").GetComponent<UISprite>().spriteName);
			Step(G + "MenuFriend(Clone)/m_OtherButtonPanel/StarRace/ButtonStarQuest", ViewGarage.UIState.STARQUEST);
			Assert.True(Play.Shown(G + "MenuStarQuest(Clone)/Bronze/Task0/Finished"));
			Assert.Equal(ssUtil.FmtNum(score), Play.Label(G + "MenuStarQuest(Clone)/Bronze/Task0/Progress"));
			NoErrorLogged();
		}
	}
}
