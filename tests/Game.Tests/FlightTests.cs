using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// Flight-mode (DF) missions: the game takes a start answer for GM_DF as ssGameData.ResponseStartGame does and changes
/// to scene 16 by its own loader; the run's map events then come from dfEventManager.
/// </summary>
public class FlightTests : IDisposable
{
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));

	public FlightTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
	}

	public void Dispose()
	{
		if (ssPlayerInfo.Instance != null) ssPlayerInfo.Instance.StartGameDataParam = null;
		GameHost.Quit();
		Player.Reset();
		ssPlayerInfo.m_RaceMode = GameMode.GM_ENDLESS;
		ssPlayerInfo.m_SelfPlayerBaseInfo = null;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		try { Directory.Delete(m_Dir, true); } catch (IOException) { }
	}

	/// <summary>
	/// The start data a server sends for a flight mission: the car's physics from its VehicleParam row (in thousandths),
	/// the gun 40001, the attack-item values and a map with one block for each FlightModeEvent row, no score bonus.
	/// </summary>
	static StartGameData DFStartData(uint carID)
	{
		SSRes.VehicleParam car = ssPlayerProfile.Instance.GetVehicleParam(carID);
		StartGameData data = new StartGameData();
		VehiclePhyParam p = data.stVehicleParam;
		p.dwVehicleID = carID;
		p.dwInitialSpeed = (uint)(car.fInitialSpeed * 1000);
		p.dwDamping = (uint)(car.fDamping * 1000);
		p.dwBounciness = (uint)(car.fBounciness * 1000);
		p.dwMass = (uint)(car.fMass * 1000);
		p.dwChangeSubTrackMaxSpeed = (uint)(car.fChangeSubTrackMaxSpeed * 1000);
		p.dwChangeSubTrackMinSpeed = (uint)(car.fChangeSubTrackMinSpeed * 1000);
		p.dwJumpSpeed = (uint)(car.fJumpSpeed * 1000);
		p.dwJumpCD = (uint)(car.fJumpCD * 1000);
		p.dwGravity = (uint)(car.fGravity * 1000);
		p.dwTankCapacity = (uint)(car.fTankCapacity * 1000);
		p.dwWinAccelCoef = (uint)(car.fWinAccelCoef * 1000);
		p.iCollisionSpeed = (int)(car.fCollisionSpeed * 1000);
		p.dwMaxCollisionStayTime = (uint)(car.fMaxCollisionStayTime * 1000);
		p.bAccelerationCurveID = car.bAccelerationCurveID;
		p.bWinAccelCurveID = car.bWinAccelCurveID;
		p.dwAccelCoef = (uint)(car.AccelCoef[0] * 1000);
		p.dwMaxSpeed = (uint)(car.MaxSpeed[0] * 1000);
		p.dwGasConsumSpeed = (uint)(car.GasConsumSpeed[0] * 1000);
		p.dwLife = (uint)car.HP[0];
		data.stRacerInfo.dwID = 20001;

		data.bHasDFModeInfo = 1;
		DFModeInfo df = data.stDFModeInfo;
		df.bWeaponNum = 1;
		df.astWeaponParam[0].dwWeaponID = 40001;
		df.astWeaponParam[0].dwLevel = 1;
		df.dwHPRecoveryRatio = 30;
		df.bMaxHPRecoveryGenNum = 1;
		df.dwOneMissileDamage = 500;
		df.bMaxMissileGenNum = 6;
		List<SSRes.FlightModeEvent> events = ssPlayerProfile.Instance.m_FlightModeEvent;
		df.stDFModeMapEvent.dwMapBlockNum = (uint)events.Count;
		for (int i = 0; i < events.Count; i++)
		{
			MapBlockEvent block = df.stDFModeMapEvent.astMapBlockEvent[i];
			block.dwDistance = events[i].dwDistance;
			block.dwEventID = events[i].dwEventID;
			block.wEventType = events[i].bEvenType;
			block.dwBossID = events[i].bEvenType == 3 ? events[i].MechaID[0] : 0;
		}
		return data;
	}

	/// <summary>
	/// From the entry scene (where ssGame lives) the player picks the flight mode; the start answer is taken in the
	/// steps of ssGameData.ResponseStartGame, and WaitSubTireAnim loads scene 16 through the loading scene.
	/// </summary>
	static void StartMission()
	{
		GameHost.Fast = true;
		GameHost.Start(1);
		GameHost.RunFrames(3);
		ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
		ssPlayerInfo.m_RaceMode = GameMode.GM_DF;
		ssPlayerInfo.m_SelfPlayerBaseInfo = new PlayerBaseInfo();
		CSResStartGamePara para = new CSResStartGamePara();
		para.bGameMode = (byte)GameMode.GM_DF;
		para.stStartGameData = DFStartData(10040);
		ssGameData.SetCommonStartPara(para);
		ssPlayerInfo.CurRacerID = para.stStartGameData.stRacerInfo.dwID;
		ssRacerInfo.CurRacerInfo = para.stStartGameData.stRacerInfo;
		ssPlayerInfo.Instance.RemoteVehiclePhyParam = para.stStartGameData.stVehicleParam;
		ssPlayerInfo.Instance.StartGameDataParam = para.stStartGameData;
		ssPlayerInfo.CurVehicleID = para.stStartGameData.stVehicleParam.dwVehicleID;
		ssPlayerProfile.Instance.ReplaceAllBossCfgInStartGame(para.stStartGameData);
		ssGameData.WaitSubTireAnim();
		Assert.True(Play.RunUntil(() => ssGameWorld.Instance != null && ssPlayerVehicle.Instance != null, 900), "scene 16 did not start");
	}

	/// <summary>
	/// Frames until done, tapping away the hints of a new player's first races when one holds the run (as the player
	/// does; the change-view hint comes once the start animation's camera is back).
	/// </summary>
	static bool Fly(Func<bool> done, int maxFrames)
	{
		return Play.RunUntil(() =>
		{
			GameObject hint = GameHost.Find("HelpRoot/ChangeView");
			if (Time.timeScale == 0f && hint != null && hint.activeInHierarchy)
			{
				GameHost.Click("HelpRoot/ChangeView");
			}
			return done();
		}, maxFrames);
	}

	static List<dfEnemyMecha> ActiveMechas()
	{
		List<dfEnemyMecha> mechas = new List<dfEnemyMecha>();
		foreach (dfEnemyMecha m in ssGameWorld.Instance.CompassBossMode.GetComponentsInChildren<dfEnemyMecha>())
		{
			if (m.IsActivated() && !(m is dfEnemyBoss))
			{
				mechas.Add(m);
			}
		}
		return mechas;
	}

	/// <summary>The run's score of one kind so far, from the statistics the end request reports.</summary>
	static uint ScoreOf(ScoreType type)
	{
		FieldInfo stage = typeof(GameDataStaticMgr).GetField("CurCheckPointData", BindingFlags.Instance | BindingFlags.NonPublic);
		return ((CheckPointStatData)stage.GetValue(GameDataStaticMgr.Instance)).ScoreType[(int)type];
	}

	/// <summary>ssGame's log handler writes each logged error to its crash log (and then crashes the game).</summary>

	[Fact]
	public void TheFirstWaveComesAtItsDistanceAndTheCarsGunShootsItsMechaDown()
	{
		StartMission();
		ssPlayerVehicle car = ssPlayerVehicle.Instance;

		// The first event of the map: a row of mechas, one a lane, spawned once the run reaches its distance.
		SSRes.FlightModeEvent first = ssPlayerProfile.Instance.m_FlightModeEvent[0];
		Assert.True(Fly(() => ActiveMechas().Count > 0, 1200), "the first wave did not come");
		Assert.True(ssGameWorld.Instance.fCurDistance >= first.dwDistance);
		List<dfEnemyMecha> wave = ActiveMechas();
		// The car carries the start data's gun, and shoots.
		LauncherBase gun = car.weaponSocket.GetComponentInChildren<LauncherBase>();
		Assert.Equal(40001u, gun.dwWeaponID);
		Assert.True(car.HasEquipWeapon);
		Assert.Equal(Array.FindAll(first.MechaID, id => id != 0).Length, wave.Count);
		dfBaseEvent waveEvent = wave[0].OwnerEvent;
		Assert.Equal(dfEventManager.DF_EVENT_TYPE.DF_EVENT_MECHA, waveEvent.eEventType);
		dfEnemyMecha ahead = wave.Find(m => Mathf.Abs(m.CachedTM.position.x - car.CachedTM.position.x) < 1.0f);
		Assert.NotNull(ahead);
		int aheadScore = ahead.SCORE;
		Assert.True(aheadScore > 0);
		uint before = ScoreOf(ScoreType.EST_DESTROY_BOSS_MINION);

		// The wave is cleared: the mecha ahead is shot down (its score given), those in the other lanes pass the car.
		Assert.True(Fly(() => waveEvent.bEventEnd, 600), "the first wave was not cleared");
		Assert.Equal(0.0f, ahead.HP);
		Assert.Equal(before + (uint)aheadScore, ScoreOf(ScoreType.EST_DESTROY_BOSS_MINION));
		foreach (dfEnemyMecha m in wave)
		{
			Assert.False(m.IsActivated());
			if (m != ahead) Assert.True(m.HP > 0.0f);
		}
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void ABossBeatenWithinItsFirstAssessTimeGetsThreeStarsAndItsTopScore()
	{
		StartMission();
		dfEventManager events = ssGameWorld.Instance.EventManager;
		Assert.True(Fly(() => events.IsInBossBattle() && events.BossMecha != null, 1800), "no boss battle");
		dfEnemyBoss boss = events.BossMecha;
		SSRes.FlightModeBoss cfg = events.CurBossEventInfo;
		int met = GameDataStaticMgr.MeetBossList.Count;
		uint before = ScoreOf(ScoreType.EST_BOSSBONUS);

		// Hit with all its HP at once (as the bomb and the attack missiles hit), well within AssessTime[0]: the event
		// rates it and drops its award at once.
		Assert.True(cfg.AssessTime[0] > 1);
		boss.UpdateHP(boss.HP);

		Assert.Equal(dfBossEvent.BossBattleState.AwardBattle, events.GetCurBossEventState());
		Assert.Equal(met + 1, GameDataStaticMgr.MeetBossList.Count);
		DefeatBossInfo beaten = GameDataStaticMgr.MeetBossList[met];
		Assert.Equal(cfg.dwBossID, beaten.BossID);
		Assert.Equal(3, beaten.AssessStar);
		Assert.False(beaten.DieInBoss);
		Assert.Equal(before + (uint)cfg.Score[2], ScoreOf(ScoreType.EST_BOSSBONUS));
		Assert.True(Play.NoErrorLogged());
	}
}

/// <summary>
/// Flight-mode jobs from the garage as a user runs them, with the server stand-in: the flight mode's garage, arsenal and
/// shop; a mission to its end screen; a flight station of the level map. (The fighter hangar menus FighterHangar,
/// FighterShop and FighterTopNav have no way in: only the uncreated MenuEndFighter leads to them.)
/// </summary>
public class FlightJobTests : GameTest
{
	const string G = Play.Garage;
	const string Start = G + "MenuQuickStart(Clone)/m_StartButton_Fighter";
	const string TopBar = G + "MenuTopNav(Clone)/";
	const string InGame = "ViewInGame(Clone)/MenuInGameDF(Clone)/";

	public FlightJobTests(ServerStandIn server) : base(server) { }

	static void Home()
	{
		Play.ToGarage();
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME, 60));
	}

	static bool Flying()
	{
		return ssGameWorld.Instance != null && ssPlayerVehicle.Instance != null && ssGameWorld.Instance.IsInDFBossMode;
	}

	[Fact]
	public void TheFlightModesGaragePicksTheCarItsArsenalAnOwnedGunAndItsShopSellsAnItemForTheMission()
	{
		Home();
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeFighter");
		Assert.True(Play.RunUntil(() => Play.Shown(Start), 60));
		Assert.Equal(ViewGarage.UIState.GARAGE, ViewGarage.m_CurrentUIState);
		Assert.Equal("Car 1", Play.Label(TopBar + "m_ShowClass/m_CarName"));

		// The garage's arrows (each flip waits out the slide): a car not owned offers no start; the player's Car 4,
		// next in the list of normal cars (Car 3 is of another kind), does.
		GameHost.Click(G + "MenuArrow(Clone)/BtnRight");
		Assert.True(Play.RunUntil(() => Play.Label(TopBar + "m_ShowClass/m_CarName") == "Car 2", 60));
		Assert.False(Play.Shown(Start));
		GameHost.RunFrames(20);
		GameHost.Click(G + "MenuArrow(Clone)/BtnRight");
		Assert.True(Play.RunUntil(() => Play.Label(TopBar + "m_ShowClass/m_CarName") == "Car 4" && Play.Shown(Start), 60), "not on car 4");
		Assert.Equal(10070u, ssPlayerInfo.CurVehicleID);
		GameHost.Click(Start);

		// The arsenal: the laser is not owned (its buy button, no start); back on the gun, the start.
		const string Arsenal = G + "MenuArsenal(Clone)/";
		const string Weapon = G + "MenuArsenalTopNav(Clone)/m_LabelWeaponName";
		Assert.True(Play.RunUntil(() => Play.Shown(Weapon) && Play.Label(Weapon) == "Gun", 60), "no arsenal");
		GameHost.Click(Arsenal + "BtnRight");
		Assert.True(Play.RunUntil(() => Play.Label(Weapon) == "Laser", 60));
		Assert.True(Play.Shown(Arsenal + "m_NotHasWeapon/m_ButtonBuyWeapon"));
		Assert.False(Play.Shown(Start));
		GameHost.RunFrames(20);
		GameHost.Click(Arsenal + "BtnLeft");
		Assert.True(Play.RunUntil(() => Play.Label(Weapon) == "Gun" && Play.Shown(Start), 60));
		GameHost.Click(Start);
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY, 60));
		GameHost.Click(Start);

		// The flight shop lists the flight items; the third (item 41, 20 diamonds) is bought and ticked (a flight start
		// does not send item 41: ssGameData.StartGame).
		const string Row = G + "MenuShop2(Clone)/Panel/m_Grid1/2/";
		Assert.True(Play.RunUntil(() => Play.Shown(Row + "ButtonBuy"), 60), "no shop");
		Assert.Equal("20", Play.Label(Row + "Cost"));
		GameHost.Click(Row + "ButtonBuy");
		Assert.True(Play.RunUntil(() => ssItemData.m_ItemList.ContainsKey(41) && ssItemData.m_ItemList[41].Count > 0, 300), "not bought");
		Assert.Equal(80, ssPlayerInfo.Trophy);
		Assert.True(MenuShop.m_Checked[41]);

		// The start: the server's start data has the car picked and the gun; the mission flies them.
		GameHost.Click(Start);
		Assert.True(Play.RunUntil(Flying, 1500), "no mission");
		Assert.Equal(10070u, ssPlayerInfo.Instance.StartGameDataParam.stVehicleParam.dwVehicleID);
		Assert.Equal(40001u, ssPlayerInfo.Instance.StartGameDataParam.stDFModeInfo.astWeaponParam[0].dwWeaponID);
		Assert.True(Play.RunUntil(() => ssPlayerVehicle.Instance.HasEquipWeapon, 600), "no gun");
		Assert.Equal(40001u, ssPlayerVehicle.Instance.weaponSocket.GetComponentInChildren<LauncherBase>().dwWeaponID);
		Assert.True(Play.Shown(InGame + "m_DFBossHead"));
		Assert.True(Play.NoErrorLogged());
	}
	/// <summary>The flight entry's garage to the mission: the car shown, the arsenal's gun, the relay, the shop.</summary>
	static void ToMission()
	{
		Home();
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeFighter");
		for (int i = 0; i < 4; i++)
		{
			GameHost.RunFrames(20);
			Play.ClickWhenShown(Start);
		}
		Assert.True(Play.RunUntil(Flying, 1500), "no mission");
	}

	/// <summary>Frames until done, tapping away the change-view hint when it holds the run.</summary>
	static bool Fly(Func<bool> done, int maxFrames)
	{
		return Play.RunUntil(() =>
		{
			if (Time.timeScale == 0f && Play.Shown("HelpRoot/ChangeView")) GameHost.Click("HelpRoot/ChangeView");
			return done();
		}, maxFrames);
	}

	[Fact]
	public void AMissionFlownToTheCarsDeathEndsOnTheFlightEndScreenWithTheScoreEndGameReturns()
	{
		ToMission();
		// The waves and the bosses' fire wear the car's HP down: it dies in a boss battle and the run is over.
		Assert.True(Fly(() => ssGameWorld.IsGameOver, 9000), "the car did not die");
		Assert.True(ssPlayerVehicle.Instance.HasDieInBossBattle);
		const string End = "ViewGameEnd(Clone)/MenuEndNormal(Clone)/m_Step1/";
		Assert.True(Play.RunUntil(() => Play.Shown(End + "m_Step1DF/m_TotalScoreDF"), 900), "no end screen");
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_END_GAME -> CS_MSG_GAME_RES_END_GAME");
		// The server's answer carries the score and coins the end request reported; the flight step shows them.
		CSResEndGamePara result = ssGameData.m_SingleEndGameResult;
		Assert.True(GameDataStaticMgr.Score > 0);
		Assert.Equal((uint)GameDataStaticMgr.Score, result.dwFinalScore);
		Assert.Equal((uint)GameDataStaticMgr.TotalCoinCount, result.dwFinalGold);
		Assert.Equal(ssUtil.FmtNum(GameDataStaticMgr.Score), Play.Label(End + "m_Step1DF/m_TotalScoreDF"));
		Assert.Equal(GameDataStaticMgr.TotalCoinCount.ToString(), Play.Label(End + "m_Score1"));
		Assert.Equal(ssGameWorld.Instance.fCurDistance.ToString("f0") + "m", Play.Label(End + "m_Step1DF/m_DistenceDF"));
		Assert.False(Play.Shown(End + "m_Step1Normal"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void TheLevelMapsFlightStationRunsAShootingRaceWonAtItsMileage()
	{
		// A player who has won the first station and unlocked the second, the flight station.
		using (OwnServer server = new OwnServer(json => json.Replace("\"StationKey\": 0,", "\"StationKey\": 0, \"LatestStation\": 1, \"StationRates\": [ 1 ],")))
		{
			Home();
			const string Map = G + "MenuSelectLevel(Clone)/m_MapRoot1/Level/";
			const string Talk = G + "MenuTalks(Clone)/BtnMoveNext";
			const string Info = G + "MenuLevelInfo(Clone)/";
			Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeLevel");
			Assert.True(Play.RunUntil(() => Play.Shown(Map + "Level2/m_Normal"), 300), "no map");
			// the first visit's talk, tapped through
			for (int i = 0; i < 20; i++)
			{
				GameHost.RunFrames(15);
				if (Play.Shown(Talk)) GameHost.Click(Talk);
			}
			GameHost.Click(Map + "Level2");
			Assert.True(Play.RunUntil(() => Play.Shown(Info + "BtnChallenge"), 60), "no level info");
			Assert.Equal("Reach the mileage shooting your way through.", Play.Label(Info + "m_LabelLevelDesc"));

			// The start: a station race of the flight station, the player's gun on the car; won at its mileage.
			GameHost.Click(Info + "BtnChallenge");
			Assert.True(Play.RunUntil(() => ssGameWorld.Instance != null && ssPlayerVehicle.Instance != null, 1500), "no race");
			Assert.Equal(1, ssPlayerInfo.Instance.StartGameDataParam.stStationStartParam.stSingleStationCfg.bIsDFMode);
			Assert.True(ssGameWorld.Instance.IsInStationShootingMode);
			Assert.True(Fly(() => ssPlayerVehicle.Instance.HasEquipWeapon, 300), "no gun");
			Assert.Equal(40001u, ssPlayerVehicle.Instance.weaponSocket.GetComponentInChildren<LauncherBase>().dwWeaponID);
			const string End = "ViewGameEnd(Clone)/MenuEndNormal(Clone)/m_Step1_Level/";
			Assert.True(Fly(() => Play.Shown(End + "m_LevelSuccess/BtnNextLevel"), 6000), "no end screen");
			Assert.True(ssGameWorld.Instance.EndByStationCondition);
			Play.Said(server.Lines, "CS_MSG_GAME_REQ_END_GAME -> CS_MSG_GAME_RES_END_GAME");
			Assert.Equal("2", Play.Label(End + "m_LevelID"));
			Assert.Equal("200", Play.Label(End + "m_LevelSuccess/Award2/Award1/Label"));
			Assert.True(Play.NoErrorLogged());
		}
	}
}
