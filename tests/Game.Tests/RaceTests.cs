using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// The race world: a guest race from the login panel to its end screen, the collision plugin as CollisionEngine asks
/// it, and a station stage that its end condition ends. No server: the guest race and the station start are client-side.
/// </summary>
public class RaceTests : IDisposable
{
	const string Login = "UIRoot/ViewSplash/m_PanelLogin/m_PanelGuestLogin/ButtonGuest";
	const string EndScreen = "ViewGameEnd(Clone)/MenuEndNormal(Clone)";

	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

	public RaceTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
	}

	public void Dispose()
	{
		GameHost.Quit();
		Player.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		try { Directory.Delete(m_Dir, true); } catch (IOException) { }
	}

	static bool Racing()
	{
		return ssGameWorld.Instance != null && ssPlayerVehicle.Instance != null && ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY;
	}

	[Fact]
	public void AGuestRaceDrivesIntoTrafficAndCoinsAndEndsOnItsEndScreen()
	{
		GameHost.Fast = true;
		GameHost.Start(1);
		UnityEngine.Random.seed = 7;
		Play.ClickWhenShown(Login);
		Play.ClickWhenShown("UIRoot/Camera/MenuTermPrivacy(Clone)/Agree");
		Assert.True(Play.RunUntil(Racing, 900), "the race did not start");
		Assert.True(ssGame.bGuest);
		int track = GameDataStaticMgr.bSceneID;
		Assert.True(track >= 3 && track <= 7 || track >= 11 && track <= 15, "not a track scene: " + track);
		Assert.True(ssPlayerVehicle.Instance.CompareTag("PlayerVehicle"));

		// Score and mileage grow as the car runs; it bumps into traffic (slowed below its top speed) and picks coins.
		float mileage = ssPlayerVehicle.Instance.GetRunMileage();
		int score = GameDataStaticMgr.Score;
		bool bumped = false;
		Assert.True(Play.RunUntil(() => (bumped |= ssPlayerVehicle.Instance.HasCollision) && GameDataStaticMgr.TotalCoinCount > 0, 3000), "no traffic hit or coin");
		Assert.True(ssPlayerVehicle.Instance.GetRunMileage() > mileage);
		Assert.True(GameDataStaticMgr.Score > score);

		// Out of gas the race ends and the end screen shows the guest's score.
		Assert.True(Play.RunUntil(() => Play.Shown(EndScreen), 15000), "no end screen");
		Assert.True(ssGameWorld.IsGameOver);
		uint final = ssGameData.m_SingleEndGameResult.dwFinalScore;
		Assert.True(final > 0);
		Assert.Equal(ssUtil.FmtNum((int)final), Play.Label(EndScreen + "/m_Step1/m_Step1Normal/m_TotalScore"));
		Assert.True(Play.Shown(EndScreen + "/m_Step1/m_ButtonGuestBack"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void TheCollisionPluginFindsTheBoxASweepRunsIntoAndMissesTheOthers()
	{
		GameHost.Fast = true;
		GameHost.Start(1);
		// A pick-up of the flight mode registers its box (group PickupItem) when it is made.
		ssObjectPool pool = (Resources.Load("FlightMode/Item_201") as GameObject).GetComponent<ssObjectPool>();
		dfPickupItem item = pool.Alloc(new Vector3(0f, 0f, 30f), Quaternion.identity).GetComponent<dfPickupItem>();
		// moved into place after it was made: its box follows as the item's own sync does
		item.SyncAllColliders();
		int index = item.ColliderArray[0].ColliderIndex;
		Assert.True(index >= 0);

		// A car-sized box driving 40 ahead in the item's lane runs into it; the hit names the item.
		Vector3 from = new Vector3(0f, 0f, 0f), to = new Vector3(0f, 0f, 40f), extent = new Vector3(1f, 0.75f, 2f);
		Assert.Equal(1, CollisionEngine.SweepTest(ref from, ref to, ref extent, CollisionBehaviour.EColliderGroup.PickupItem));
		CollisionEngine.FHitObject hit = CollisionEngine.QueryResult[0];
		Assert.Equal(index, hit.Index);
		Assert.Same(item, CollisionEngine.GetColliderOwner<dfPickupItem>(hit.Index));
		Assert.InRange(hit.Distance, 26.9f, 27.1f);

		// Misses: another lane, a sweep that stops short, and a group the item is not in.
		Vector3 otherLane = new Vector3(5f, 0f, 0f), otherTo = new Vector3(5f, 0f, 40f), shortTo = new Vector3(0f, 0f, 20f);
		Assert.Equal(0, CollisionEngine.SweepTest(ref otherLane, ref otherTo, ref extent, CollisionBehaviour.EColliderGroup.PickupItem));
		Assert.Equal(0, CollisionEngine.SweepTest(ref from, ref shortTo, ref extent, CollisionBehaviour.EColliderGroup.PickupItem));
		Assert.Equal(0, CollisionEngine.SweepTest(ref from, ref to, ref extent, CollisionBehaviour.EColliderGroup.NpcVehicle));

		// Taken off the road, the item leaves the plugin.
		item.CachedPool.Recycle();
		Assert.Equal(-1, item.ColliderArray[0].ColliderIndex);
		Assert.Equal(0, CollisionEngine.SweepTest(ref from, ref to, ref extent, CollisionBehaviour.EColliderGroup.PickupItem));
	}

	[Fact]
	public void AStationStageEndsWhenItsMileageConditionIsMet()
	{
		GameHost.Fast = true;
		GameHost.Start(1);
		GameHost.RunFrames(3);
		UnityEngine.Random.seed = 7;

		// A stage the server would start: station 1, one end condition, 1500 of mileage; its local config has no talks.
		const uint Station = 1, Mileage = 1500;
		StartGameData data = new StartGameData();
		data.bHasStationStartParam = 1;
		data.stStationStartParam.wStartStationID = (ushort)Station;
		SingleRateCfg rate = data.stStationStartParam.stSingleStationCfg.stRateCfg;
		rate.stEndConds.bCondNum = 1;
		rate.stEndConds.astConds[0].bParamType = (byte)ENMCONDPARAMTYPE.ECPT_MILAGE;
		rate.stEndConds.astConds[0].dwParamValue = Mileage;
		SingleStationCfg local = new SingleStationCfg();
		local.dwStationID = Station;
		local.bRateNum = 1;
		ssLevelData.m_LevelCfg[Station] = local;
		ssLevelData.m_SelectedLevelID = Station;

		// Played as a guest (no account, so no end request), started by the game's own loader into scene 17.
		ssGame.bGuest = true;
		ssGame.bGuestEnd = false;
		ssPlayerInfo.m_RaceMode = GameMode.GM_STATION;
		ssPlayerInfo.Instance.StartGameDataParam = data;
		ssGameData.WaitSubTireAnim();
		Assert.True(Play.RunUntil(Racing, 900), "the stage did not start");
		Assert.True(ssGameWorld.Instance.IsInStationMode);
		Assert.IsType<EndConditionMileageLimit>(Assert.Single(ssGameWorld.Instance.StationModeMgr.listEndCondition));

		Assert.True(Play.RunUntil(() => ssGameWorld.Instance.EndByStationCondition, 3000), "the end condition was not met");
		Assert.True(ssPlayerVehicle.Instance.GetRunMileage() >= Mileage);
		Assert.True(ssPlayerVehicle.Instance.HasGas);
		Assert.True(Play.RunUntil(() => ssGameWorld.IsGameOver, 300), "the stage did not end");
		Assert.True(Play.RunUntil(() => Play.Shown(EndScreen + "/m_Step1_Level"), 300), "no station end screen");
		Assert.True(Play.NoErrorLogged());
	}
}

/// <summary>
/// The races from the garage as a user runs them, with the server stand-in: the racing mode's race with a shop item,
/// its combo energy, the level map and a station race, the tutorial, and hearts and energy. A driver taps the lane
/// buttons as a player does, and the combo tips' continue buttons when they stop the race.
/// </summary>
public class RaceJobTests : GameTest
{
	const string G = Play.Garage;
	const string C = "UIRoot/Camera/";
	const string PopUp = C + "MenuPopUp(Clone)/";
	const string TopBar = G + "MenuTopNav(Clone)/";
	const string InGame = "ViewInGame(Clone)/MenuInGame(Clone)/";
	const string Tips = "ViewInGame(Clone)/MenuTutorialCombo(Clone)/";
	const string End = "ViewGameEnd(Clone)/MenuEndNormal(Clone)/";

	public RaceJobTests(ServerStandIn server) : base(server) { }

	internal static void Home()
	{
		Play.ToGarage();
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME, 60));
	}

	/// <summary>The racing mode's start button: the relay page, then the item shop.</summary>
	internal static void ToItemShop()
	{
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeRacing");
		Play.ClickWhenShown(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY, 60));
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuShop2(Clone)/Panel/m_Grid1/0/ButtonBuy"), 300));
	}

	/// <summary>
	/// Back in the garage from a race: its start-up queue runs again, an award pop-up that shows taken as at the start,
	/// to the home screen.
	/// </summary>
	internal static void GarageAgain()
	{
		FieldInfo current = typeof(ssPlayerInfo).GetField("mCurrentTask", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(Play.RunUntil(() =>
		{
			if (Play.Shown(G + "MenuLoginTask(Clone)/receiveBtn")) GameHost.Click(G + "MenuLoginTask(Clone)/receiveBtn");
			if (Play.Shown(G + "MenuLoginTotal(Clone)/BtnReceiveAward")) GameHost.Click(G + "MenuLoginTotal(Clone)/BtnReceiveAward");
			return ViewGarage.Instance != null && current.GetValue(ssPlayerInfo.Instance).ToString() == "None" && Play.Shown(G + "MenuStartInHall(Clone)/m_ModeRacing");
		}, 1500), "not home");
	}

	static bool Racing()
	{
		return ssGameWorld.Instance != null && ssPlayerVehicle.Instance != null && ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY;
	}

	/// <summary>
	/// Frames of a player's driving until done (as fast as they go: the race needs no answers but the gas's, which
	/// it waits for paused): back to the middle lane when it is clear, else away from a car close ahead; a combo
	/// tip's continue button tapped when it stops the race.
	/// </summary>
	internal static bool Drive(Func<bool> done, int maxFrames)
	{
		for (int f = 0; f < maxFrames && !done(); f++)
		{
			for (int i = 0; i < 4; i++)
			{
				if (Play.Shown(Tips + "Panel" + i + "/BtnContinue")) GameHost.Click(Tips + "Panel" + i + "/BtnContinue");
			}
			ssPlayerVehicle car = ssPlayerVehicle.Instance;
			if (car != null && Racing() && Time.timeScale > 0f && car.TargetSubTrack == car.CurrentSubTrack && Time.frameCount % 3 == 0)
			{
				GameObject[] traffic = GameObject.FindGameObjectsWithTag("NPCVehicle");
				int lane = car.CurrentSubTrack, to = lane;
				if (lane != 0 && Clear(car, traffic, lane - Math.Sign(lane))) to = lane - Math.Sign(lane);
				else if (!Clear(car, traffic, lane)) to = Clear(car, traffic, lane - 1) ? lane - 1 : Clear(car, traffic, lane + 1) ? lane + 1 : lane;
				if (to != lane) GameHost.Click(InGame + (to < lane ? "LeftButton" : "RightButton"));
			}
			GameHost.RunFrames(1);
		}
		return done();
	}

	static bool Clear(ssPlayerVehicle car, GameObject[] traffic, int lane)
	{
		if (lane < -2 || lane > 2) return false;
		foreach (GameObject go in traffic)
		{
			ssNPCVehicle npc = go.GetComponent<ssNPCVehicle>();
			float dz = npc != null ? npc.Position.z - car.Position.z : 0f;
			if (npc != null && go.activeInHierarchy && npc.GetChannel() == lane && dz > -2f && dz < 35f) return false;
		}
		return true;
	}

	[Fact]
	public void ARacingModeRaceUsesTheShopsTurboSteersJumpsPausesBuysGasAndEndsWithTheServersRewards()
	{
		Home();
		// One track and one set of pickups: a boost picked up on the road would hold the turbo back.
		UnityEngine.Random.seed = 7;
		int hearts = ssPlayerInfo.Tire;
		ToItemShop();
		// Turbo (row 0) bought in the shop before the race.
		GameHost.Click(G + "MenuShop2(Clone)/Panel/m_Grid1/0/ButtonBuy");
		Assert.True(Play.RunUntil(() => ssItemData.m_ItemList.ContainsKey(10) && ssItemData.m_ItemList[10].Count == 1, 300));
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => Play.Shown(Tips + "Panel0/BtnContinue"), 1500), "no race");
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_START_GAME -> CS_MSG_GAME_RES_START_GAME");
		int track = GameDataStaticMgr.bSceneID;
		Assert.True(track >= 3 && track <= 7 || track >= 11 && track <= 15, "not a track scene: " + track);
		// The server's start data drives the record's car; the race took a heart.
		Assert.Equal(10040u, ssPlayerInfo.Instance.StartGameDataParam.stVehicleParam.dwVehicleID);
		Assert.Equal(hearts - 1, ssPlayerInfo.Tire);
		GameHost.Click(Tips + "Panel0/BtnContinue");

		// The turbo on its button, the lane buttons and the jump, as a finger taps them.
		ssPlayerVehicle car = ssPlayerVehicle.Instance;
		Assert.True(Play.RunUntil(() => Play.Shown(InGame + "m_ButtonTurbo"), 300), "no turbo button");
		Assert.Equal("X1", Play.Label(InGame + "m_ButtonTurbo/turboCount"));
		GameHost.Click(InGame + "m_ButtonTurbo");
		Assert.True(ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_TURBO));
		Assert.Equal(0, ssPlayerInfo.Instance.GetItemCount(10));
		GameHost.Click(InGame + "LeftButton");
		Assert.True(Play.RunUntil(() => car.CurrentSubTrack == -1 && car.Position.x == -5f, 30), "no lane change");
		GameHost.Click(InGame + "RightButton");
		Assert.True(Play.RunUntil(() => car.CurrentSubTrack == 0 && car.Position.x == 0f, 30));
		GameHost.Click(InGame + "JumpButton");
		Assert.Equal(1, GameDataStaticMgr.totalJumpCount);
		Assert.True(car.Position.y > 0f);

		// Paused, the race stands; on again after the pause menu's countdown.
		GameHost.Click(InGame + "m_objPauseBtn");
		Assert.True(Play.Shown("ViewInGame(Clone)/MenuPause(Clone)/BtnContinue"));
		Assert.Equal(0f, Time.timeScale);
		GameHost.Click("ViewInGame(Clone)/MenuPause(Clone)/BtnContinue");
		Assert.True(Play.RunUntil(() => Time.timeScale == 1f, 300));

		// Driving on: coins, cut-ins and a nitro can or a magnet, until the gas runs out and the offer comes.
		bool pickedBuffer = false;
		Assert.True(Drive(() => (pickedBuffer |= ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_BIGBOOST) || ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_MAGNITUDE))
			&& Play.Shown(InGame + "EmergentGas/btnGoldBuyUse"), 30000), "no gas offer");
		Assert.True(GameDataStaticMgr.TotalCoinCount > 0);
		Assert.True(GameDataStaticMgr.MaxComboChaCount > 0, "no combo");
		Assert.Equal("500", Play.Label(InGame + "EmergentGas/btnGoldBuyUse/useGoldCount"));
		int gold = ssPlayerInfo.Gold;
		GameHost.Click(InGame + "EmergentGas/btnGoldBuyUse");
		Assert.True(Play.RunUntil(() => Racing() && car.HasGas, 300), "no gas bought");
		Assert.Equal(gold - 500, ssPlayerInfo.Gold);
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_USE_EMERGENCY_GAS -> CS_MSG_GAME_RES_USE_EMERGENCY_GAS");
		Assert.InRange(car.Gas, 39f, 40.1f);

		// Out of gas again, the diamond offer runs out and the race ends on the end screen with the server's award.
		Assert.True(Drive(() => Play.Shown(End + "m_Step1/m_Step1Next"), 30000), "no end screen");
		Protocol.CSResEndGamePara result = ssGameData.m_SingleEndGameResult;
		Assert.Equal((uint)GameDataStaticMgr.Score, result.dwFinalScore);
		Assert.Equal(ssUtil.FmtNum((int)result.dwFinalScore), Play.Label(End + "m_Step1/m_Step1Normal/m_TotalScore"));
		Assert.Equal((uint)GameDataStaticMgr.TotalCoinCount, result.dwFinalGold);
		Assert.Equal(result.dwFinalGold.ToString(), Play.Label(End + "m_Step1/m_Score1"));
		Assert.Equal((int)result.dwCurGold, ssPlayerInfo.Gold);
		GameHost.Click(End + "m_Step1/m_Step1Next");
		const string teams = "ViewGameEnd(Clone)/m_UICamera/MenuStarSelect(Clone)/m_ButtonSkip";
		Assert.True(Play.RunUntil(() => Play.Shown(teams), 60));
		GameHost.Click(teams);
		Play.ClickWhenShown(End + "m_Step2/m_Step2Next");
		Play.ClickWhenShown(End + "m_Step5/BtnHome");
		Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuStartInHall(Clone)/m_ModeRacing"), 1500), "not home");
		Assert.True(Play.RunUntil(() => Play.Label(TopBar + "m_ShowTire/m_LabelGold2") == ssUtil.FmtNum((int)result.dwCurGold), 300));
		// The turbo used in the race stays used in the player info read again from the server.
		Assert.Equal(0, ssPlayerInfo.Instance.GetItemCount(10));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void TheRacingModeRaceIsTheComboRaceWhoseEnergyBringsTheOilFreeAndAQuitFromThePauseGoesHome()
	{
		Home();
		// A friend's card seen first: the garage after the race makes its menu anew.
		GameHost.Click(G + "MenuFriend(Clone)/m_FriendRankList/m_Grid/1200000");
		Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuPlayerInfo(Clone)/NameLabel"), 300), "no card");
		GameHost.Click(TopBar + "m_TopBackButton");
		ToItemShop();
		// The shop shows the combo mode, the loading screen the server's combo event with its time left.
		Assert.True(Play.Shown(G + "MenuQuickStart(Clone)/m_CheSheng"));
		int hearts = ssPlayerInfo.Tire;
		int racers = ssPlayerInfo.m_astRacerInfo.Count;
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => Play.Shown("ViewLoading/cheShen/Time"), 600), "no combo panel");
		Assert.Equal("7d", Play.Label("ViewLoading/cheShen/Time"));
		Assert.True(Play.RunUntil(() => Play.Shown(Tips + "Panel0/BtnContinue"), 1500), "no race");
		Assert.Equal(GameMode.GM_COMBO, ssPlayerInfo.m_RaceMode);
		Assert.Equal(ssGameWorld.GameMode.GAMEMODE_COMBO_OIL, ssGameWorld.gameMode);
		// The combo tips show in the first combo race only.
		Assert.Equal(1, PlayerPrefs.GetInt("iComboTutor"));
		GameHost.Click(Tips + "Panel0/BtnContinue");

		// Coins and cut-ins fill the energy bar: the 30% tip, then at 60% the oil-free button.
		bool tip30 = false;
		Assert.True(Drive(() => (tip30 |= Play.Shown(Tips + "Panel1/BtnContinue")) && Play.Shown(InGame + "mOilFreeBtn"), 20000), "no oil-free button");
		Assert.True(ssPlayerVehicle.Instance.AccumulateEnergy >= ssPlayerVehicle.Instance.minOilFreeEnergy);
		GameHost.Click(InGame + "mOilFreeBtn");
		Assert.True(ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_OILFREE));
		Assert.False(Play.Shown(InGame + "mOilFreeBtn"));

		// Quit from the pause menu (the 60% tip out of the way): the server is told, the garage's home screen comes back.
		Assert.True(Drive(() => Play.Shown(InGame + "m_objPauseBtn") && Time.timeScale == 1f, 300));
		GameHost.Click(InGame + "m_objPauseBtn");
		GameHost.Click("ViewInGame(Clone)/MenuPause(Clone)/BtnHome");
		GarageAgain();
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_END_GAME -> CS_MSG_GAME_RES_END_GAME");
		// The garage asked for the player's info again: its racers replace those of the start.
		Assert.Equal(racers, ssPlayerInfo.m_astRacerInfo.Count);
		// The race took a heart: the top bar counts down to the server's refill of it (the minutes left are the server's,
		// from the first heart the class's races took).
		Assert.Equal(hearts - 1, ssPlayerInfo.Tire);
		Assert.True(Play.RunUntil(() => System.Text.RegularExpressions.Regex.IsMatch(Play.Label(TopBar + "m_ShowTire/m_LabelTime"), "^[0-9]:[0-5][0-9]$"), 120), "no heart countdown");
		Assert.True(Play.NoErrorLogged());
	}

	/// <summary>The lines of the talk on screen, a tap on the next button after each, until it closes.</summary>
	static string Talk()
	{
		const string talks = G + "MenuTalks(Clone)/";
		string said = "";
		Assert.True(Play.RunUntil(() => Play.Shown(talks + "BtnMoveNext"), 60), "no talk");
		for (int i = 0; i < 10 && Play.Shown(talks + "BtnMoveNext"); i++)
		{
			GameHost.RunFrames(15);
			foreach (string side in new[] { "m_Left/m_LeftName", "m_Right/m_RightName" })
			{
				if (Play.Shown(talks + side) && !said.Contains(Play.Label(talks + side) + ":")) said += Play.Label(talks + side) + ": ";
			}
			GameHost.Click(talks + "BtnMoveNext");
		}
		Assert.False(Play.Shown(talks + "BtnMoveNext"));
		GameHost.RunFrames(5);
		return said;
	}

	[Fact]
	public void TheLevelMapTalksAndAStationRaceWonAtItsMileageGiveAStarAndAKeyThatUnlocksTheNextStation()
	{
		Home();
		const string Map = G + "MenuSelectLevel(Clone)/m_MapRoot1/Level/";
		const string LevelBar = G + "MenuLevelTopNav(Clone)/";
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeLevel");
		// The map from the server's station config: the first station open, the others not reached.
		Assert.True(Play.RunUntil(() => Play.Shown(Map + "Level1/m_Normal"), 300), "no map");
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_GET_STATION_CFG -> CS_MSG_GAME_RES_GET_STATION_CFG");
		Assert.Equal("1", Play.Label(Map + "Level1/m_Normal/Label"));
		Assert.True(Play.Shown(Map + "Level2/m_Unreach") && Play.Shown(Map + "Level3/m_Unreach"));
		Assert.Equal("10", Play.Label(LevelBar + "m_CurrentEnergy"));
		Assert.Equal("x0", Play.Label(LevelBar + "m_Key/m_LabelKey"));
		// The first visit's talk, then the first station's own before its first race.
		Assert.Equal("Coach: You: ", Talk());
		Play.ClickWhenShown(Map + "Level1");
		Assert.Equal("Rival: ", Talk());

		// Its level info: the standard race open, the star rates locked; its goal, energy and first-reach awards.
		const string Info = G + "MenuLevelInfo(Clone)/";
		Assert.True(Play.RunUntil(() => Play.Shown(Info + "BtnChallenge"), 60));
		Assert.True(Play.Shown(Info + "m_ButtonCommon/UnPass") && Play.Shown(Info + "m_ButtonOneStar/Lock") && Play.Shown(Info + "m_ButtonThreeStar/Lock"));
		Assert.Equal("Run 1000", Play.Label(Info + "m_target/Target1/Target"));
		Assert.Equal("10", Play.Label(Info + "m_EnergyConsume"));
		Assert.Equal("200", Play.Label(Info + "m_Award/Award1/LabelAward"));

		// The station race (scene 17) ends at its mileage, won: a star and the awards.
		GameHost.Click(Info + "BtnChallenge");
		Assert.True(Play.RunUntil(Racing, 1500), "no race");
		Assert.True(ssGameWorld.Instance.IsInStationMode);
		Assert.Equal("1000", Play.Label(InGame + "MileType/LabelGoal"));
		Assert.True(Drive(() => Play.Shown(End + "m_Step1_Level/m_LevelSuccess/BtnNextLevel"), 6000), "no end screen");
		Assert.True(ssGameWorld.Instance.EndByStationCondition);
		Assert.True(ssPlayerVehicle.Instance.GetRunMileage() >= 1000f);
		Assert.True(ssUtil.HasCertainInfo(ssGameData.m_SingleEndGameResult.dwFlag, ENMENDGAMEFLAG.EEGF_WIN_STATION));
		Assert.Equal("1", Play.Label(End + "m_Step1_Level/m_LevelID"));
		Assert.True(Play.Shown(End + "m_Step1_Level/m_levelStar0"));
		Assert.Equal("200", Play.Label(End + "m_Step1_Level/m_LevelSuccess/Award2/Award1/Label"));
		Assert.Equal("1", Play.Label(End + "m_Step1_Level/m_LevelSuccess/Award2/Award2/Label"));

		// Back on the map: the station's star, the key, the next station locked behind it; the key unlocks it.
		GameHost.Click(End + "m_Step1_Level/m_LevelSuccess/BtnNextLevel");
		Play.ClickWhenShown(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => Play.Shown(Map + "Level2/m_Lock"), 300), "no lock");
		Assert.True(Play.Shown(Map + "Level1/RankStar/0"));
		Assert.Equal("x1", Play.Label(LevelBar + "m_Key/m_LabelKey"));
		Assert.Equal("0", Play.Label(LevelBar + "m_CurrentEnergy"));
		// A new device (a data folder of its own): the map opened first, before its station list comes, gives the
		// first visit's talk, not the all-passed one, though a station is passed.
		Assert.True(Play.NoErrorLogged());
		GameHost.Quit();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Environment.GetEnvironmentVariable("GAME_DATA_DIR"), "device2"));
		Home();
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeLevel");
		Assert.True(Play.RunUntil(() => Play.Shown(Map + "Level2/m_Lock"), 300), "no lock");
		Assert.Equal("Coach: You: ", Talk());
		Assert.False(PlayerPrefs.HasKey("Talks2HasShow"));
		// It takes two keys: the one short is bought (the station key, commodity 10000009) for 10 diamonds.
		int diamonds = ssPlayerInfo.Trophy;
		GameHost.Click(Map + "Level2");
		Assert.Equal("Unlock this station with 2 key(s)?", Play.Label(PopUp + "Message"));
		GameHost.Click(PopUp + "ButtonYes");
		// (the answered pop-up goes away at the end of the frame)
		GameHost.RunFrames(1);
		Assert.Equal("It takes 2 key(s). Buy 1 for 10 diamonds?", Play.Label(PopUp + "Message"));
		GameHost.Click(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => Play.Label(LevelBar + "m_Key/m_LabelKey") == "x2", 300), "no key bought");
		Play.Said(Server.Lines, "CS_MSG_SHOP_REQ_BUY_COMMODITY -> CS_MSG_SHOP_RES_BUY_COMMODITY");
		Assert.Equal(ssUtil.FmtNum(diamonds - 10), Play.Label(LevelBar + "m_LabelTrophy"));
		GameHost.Click(Map + "Level2");
		Assert.Equal("Unlock this station with 2 key(s)?", Play.Label(PopUp + "Message"));
		GameHost.Click(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => Play.Shown(Map + "Level2/m_Normal"), 300), "not unlocked");
		Assert.Equal("Station unlocked.", Play.Label(PopUp + "Message"));
		Assert.Equal("x0", Play.Label(LevelBar + "m_Key/m_LabelKey"));
		Assert.True(Play.NoErrorLogged());
	}

	/// <summary>
	/// The tutorial race as a new player rides it: each dialog closed, the highlighted lane button or the jump pressed
	/// when the script waits for it, to its last panel; the lanes and jump it took are returned.
	/// </summary>
	static string RideTutorial()
	{
		const string Tut = "ViewInGame(Clone)/MenuTutorialStart(Clone)/";
		string pressed = "";
		// frames as fast as they go: the ride asks the server nothing until its end, whose answer it waits for
		for (int f = 0; f < 20000 && !Play.Shown(Tut + "Panels/m_objLastPanel/BtnOk"); f++)
		{
			for (int d = 0; d < 5; d++)
			{
				if (Play.Shown(Tut + "Panels/Dlg" + d + "/BtnClose")) GameHost.Click(Tut + "Panels/Dlg" + d + "/BtnClose");
			}
			if (MenuToturialStart.HasInstance && MenuToturialStart.Instance.IsNotifyBtnProcing())
			{
				foreach (string b in new[] { "Left", "Right", "Jump" })
				{
					if (!Play.Shown(Tut + "m_obj" + b + "Tip")) continue;
					GameHost.Click(InGame + b + "Button");
					pressed += b == "Jump" ? "jump " : ssPlayerVehicle.Instance.TargetSubTrack + " ";
					break;
				}
			}
			GameHost.RunFrames(1);
		}
		Assert.True(Play.Shown(Tut + "Panels/m_objLastPanel/BtnOk"), "the tutorial did not end");
		return pressed;
	}

	[Fact]
	public void ANewPlayersFirstLoginRidesTheTutorialToItsGoldAndTheSettingsRideItAgain()
	{
		// A new player: the server's record has never logged in (LoginCount 0), so its login is the first.
		using (OwnServer server = new OwnServer(json => json.Replace("\"LoginCount\": 1,", "\"LoginCount\": 0,")))
		{
			GameHost.Fast = true;
			GameHost.Start(0);
			Play.ClickWhenShown("UIRoot/ViewSplash/m_PanelLogin/m_PanelLoginWX/ButtonWX");
			Play.ClickWhenShown("UIRoot/Camera/MenuTermPrivacy(Clone)/Agree");
			Assert.True(Play.RunUntil(() => MenuToturialStart.HasInstance, 1500), "no tutorial");
			Assert.Equal(1, ssGame.LoginCount);
			Assert.True(ssGame.bTutorial);
			// Its dialogs, lane changes right, left, right, left, and the jump over the truck; its gold at the end.
			Assert.Equal("1 0 1 0 jump ", RideTutorial());
			const string Last = "ViewInGame(Clone)/MenuTutorialStart(Clone)/Panels/m_objLastPanel/";
			Assert.True(Play.RunUntil(() => Play.Label(Last + "m_labelFinalGold") == "500", 300));
			Assert.Equal((int)ssGameData.m_SingleEndGameResult.dwCurGold, ssPlayerInfo.Gold);
			Assert.False(ssGame.bTutorial);
			GameHost.Click(Last + "BtnOk");
			Assert.True(Play.RunUntil(() => Play.Shown(TopBar + "BtnSetting"), 1500), "no garage");
			// A first login's start-up queue: the login awards, then the news: its star and red man are the friends who led
			// the page's two figures yesterday (their reports in the record; the new player has none).
			Play.ClickWhenShown(G + "MenuLoginTask(Clone)/receiveBtn");
			Play.ClickWhenShown(G + "MenuLoginTotal(Clone)/BtnReceiveAward");
			const string News = "UIRoot/Camera/MenuNews(Clone)/";
			Assert.True(Play.RunUntil(() => Play.Shown(News + "BtnDone"), 900), "no news");
			string[] figures = { "dwHighestScore", "dwTotalPickGoldCount", "dwFinlishTaskCount", "dwSendHeartCount", "dwRecvHeartCount",
				"dwRefitVehicleCount", "dwUpgradeRacerCount", "dwDefeatFriendCount", "dwPKFriendCount", "dwWinFriendCount", "dwBePKCount",
				"dwPassedCarCount", "dwDestroyCarCount", "dwDestroyedHelicopterCount", "dwTotalMileageCount", "dwContinueComboMaxNum" };
			System.Text.Json.JsonElement friends = System.Text.Json.JsonDocument.Parse(File.ReadAllText(Path.Combine(Repo.Root, "stubs", "GameServer", "player.json"))).RootElement.GetProperty("Friends");
			foreach (string[] news in new[] { new[] { "m_objStarDetail", "m_objStarName0" }, new[] { "m_objRedManDetail", "m_objRedManName" } })
			{
				string detail = Play.Label(News + news[0]);
				string figure = figures[Enumerable.Range(0, figures.Length).First(i =>
				{
					string[] text = Localization.instance.Get("NewsReportStr_" + i).Split("{0}");
					return detail.StartsWith(text[0]) && detail.EndsWith(text[1]);
				})];
				Assert.Equal(friends.EnumerateArray().OrderByDescending(f => f.GetProperty("Report").GetProperty(figure).GetUInt32()).First().GetProperty("Name").GetString(),
					Play.Label(News + news[1]));
			}

			// Settings replay it, to the same end.
			GameHost.Click(TopBar + "BtnSetting");
			Play.ClickWhenShown(G + "MenuSetting(Clone)/BtnTutorial");
			Assert.True(Play.RunUntil(() => MenuToturialStart.HasInstance, 1500), "no replay");
			Assert.Equal(2, ssGame.ms_iTutorialFrom);
			Assert.Equal("1 0 1 0 jump ", RideTutorial());
			// (the server's line comes on its own thread)
			Assert.True(Play.Said(() => server.Lines.Count(l => l == "CS_MSG_GAME_REQ_END_GAME -> CS_MSG_GAME_RES_END_GAME") == 2, 300));
			Assert.True(Play.NoErrorLogged());
		}
	}

	[Fact]
	public void NoEnergyOffersEnergyNoHeartOffersHeartsAndTheBarsCountDownToTheirRefills()
	{
		// A player out of energy and hearts.
		using (OwnServer server = new OwnServer(json => json.Replace("\"Tire\": 5,", "\"Tire\": 0,").Replace("\"Energy\": 10,", "\"Energy\": 0,")))
		{
			Home();
			// The top bar counts down to the next heart, which the server's refill will give.
			Play.Said(server.Lines, "CS_MSG_REQ_REFILL_TIRE -> CS_MSG_RES_REFILL_TIRE");
			Assert.Equal(0, ssPlayerInfo.Tire);
			Assert.True(Play.RunUntil(() => Play.Label(TopBar + "m_ShowTire/m_LabelTime").StartsWith("9:"), 120), "no heart countdown");

			// No energy for a level race: its bar counts down to the next point, the offer buys the energy.
			const string LevelBar = G + "MenuLevelTopNav(Clone)/";
			Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeLevel");
			Talk();
			Play.ClickWhenShown(G + "MenuSelectLevel(Clone)/m_MapRoot1/Level/Level1");
			Talk();
			Play.Said(server.Lines, "CS_MSG_REQ_RECHARGE_ENERGY -> CS_MSG_RES_RECHARGE_ENERGY");
			Assert.Equal("0", Play.Label(LevelBar + "m_CurrentEnergy"));
			Assert.StartsWith("4:", Play.Label(LevelBar + "m_LableTime"));
			Play.ClickWhenShown(G + "MenuLevelInfo(Clone)/BtnChallenge");
			Assert.Equal("Not enough energy. Buy energy for 500 gold?", Play.Label(PopUp + "Message"));
			GameHost.Click(PopUp + "ButtonYes");
			Assert.True(Play.RunUntil(() => Play.Label(LevelBar + "m_CurrentEnergy") == "100", 300), "no energy bought");
			Assert.Equal("4,500", Play.Label(LevelBar + "m_LabelGold"));

			// No heart for a race: the offer opens the heart shop; five hearts for five diamonds, then the race takes one.
			GameHost.Click(LevelBar + "BtnBackHome");
			GameHost.Click(LevelBar + "BtnBackHome");
			ToItemShop();
			GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
			Assert.Equal("Not enough hearts. Get more?", Play.Label(PopUp + "Message"));
			GameHost.Click(PopUp + "ButtonYes");
			const string Hearts = C + "MenuShopGold(Clone)/";
			Play.ClickWhenShown(Hearts + "m_InsidePanel/m_ItemsHeart/1");
			Play.ClickWhenShown(PopUp + "ButtonYes");
			Assert.True(Play.RunUntil(() => Play.Label(Hearts + "m_Label1") == "5", 300), "no hearts bought");
			GameHost.Click(Hearts + "BtnExit");
			Play.ClickWhenShown(G + "MenuQuickStart(Clone)/m_StartButton");
			Assert.True(Play.RunUntil(() => Play.Shown(Tips + "Panel0/BtnContinue"), 1500), "no race");
			Assert.Equal(4, ssPlayerInfo.Tire);
			Assert.True(Play.NoErrorLogged());
		}
	}
}

/// <summary>
/// A server stand-in of a test's own (the class's server built it), on a data folder holding the shipped player
/// record with a change: a new player, one out of hearts. The game is pointed at it; its lines are kept.
/// </summary>
sealed class OwnServer : IDisposable
{
	readonly Process m_Process;
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
	public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();

	public OwnServer(Func<string, string> change)
	{
		string project = Path.Combine(Repo.Root, "stubs", "GameServer");
		Directory.CreateDirectory(m_Dir);
		File.WriteAllText(Path.Combine(m_Dir, "player.json"), change(File.ReadAllText(Path.Combine(project, "player.json"))));
		int port;
		m_Process = ServerStandIn.Launch(m_Dir, Lines, out port);
		ServerStandIn.PointGameAt("127.0.0.1:" + port);
	}

	public void Dispose()
	{
		if (!m_Process.HasExited) m_Process.Kill();
		m_Process.WaitForExit();
		m_Process.Dispose();
		try { Directory.Delete(m_Dir, true); } catch (IOException) { }
	}
}
