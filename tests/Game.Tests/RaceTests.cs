using System;
using System.IO;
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

	static bool NoErrorLogged()
	{
		return !File.Exists(Path.Combine(Utility.streamingAssetsPath, "cache.crashlog"));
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
		Assert.True(NoErrorLogged());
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
		Assert.True(NoErrorLogged());
	}
}

public class RaceFromGarageTests : GameTest
{
	const string G = Play.Garage;
	const string InGame = "ViewInGame(Clone)/MenuInGame(Clone)/";

	public RaceFromGarageTests(ServerStandIn server) : base(server) { }

	[Fact]
	public void Explore()
	{
		Play.ToGarage();
		GameHost.Click(G + "MenuTopNav(Clone)/m_TopBackButton");
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeRacing");
		Play.ClickWhenShown(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY, 60));
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		const string rows = G + "MenuShop2(Clone)/Panel/m_Grid1/";
		Assert.True(Play.RunUntil(() => Play.Shown(rows + "0/ButtonBuy"), 300));
		GameHost.Click(rows + "0/ButtonBuy");
		Assert.True(Play.RunUntil(() => ssItemData.m_ItemList.ContainsKey(10) && ssItemData.m_ItemList[10].Count == 1, 300));
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => Play.Shown("ViewInGame(Clone)/MenuTutorialCombo(Clone)/Panel0/BtnContinue"), 1500));
		Console.WriteLine("state " + ssGameWorld.Instance.m_GameTimeLineState + " items " + ssPlayerInfo.Instance.GetItemCount(10) + " ts " + Time.timeScale);
		GameHost.Click("ViewInGame(Clone)/MenuTutorialCombo(Clone)/Panel0/BtnContinue");
		Assert.True(Play.RunUntil(() => Play.Shown(InGame + "m_ButtonTurbo"), 300));
		ssPlayerVehicle car = ssPlayerVehicle.Instance;
		Console.WriteLine("lane " + car.TargetSubTrack + " v " + car.Velocity.z + " max " + car.MaxSpeed + " gas " + car.Gas);
		GameHost.Click(InGame + "m_ButtonTurbo");
		Console.WriteLine("turbo active " + ssBufferMgr.Instance.IsBufferActive(EBufferType.EBT_TURBO) + " items " + ssPlayerInfo.Instance.GetItemCount(10));
		GameHost.Click(InGame + "LeftButton");
		Console.WriteLine("lane after left " + car.TargetSubTrack);
		GameHost.RunFrames(30);
		GameHost.Click(InGame + "RightButton");
		GameHost.Click(InGame + "RightButton");
		Console.WriteLine("lane after right x2 " + car.TargetSubTrack);
		GameHost.RunFrames(30);
		int jumps = GameDataStaticMgr.totalJumpCount;
		GameHost.Click(InGame + "JumpButton");
		Console.WriteLine("jumps " + jumps + " -> " + GameDataStaticMgr.totalJumpCount + " y " + car.Position.y);
		GameHost.Click(InGame + "m_objPauseBtn");
		Console.WriteLine("paused ts " + Time.timeScale + " pause shown " + Play.Shown("ViewInGame(Clone)/MenuPause(Clone)/BtnContinue"));
		GameHost.Click("ViewInGame(Clone)/MenuPause(Clone)/BtnContinue");
		Console.WriteLine("resumed ts " + Time.timeScale);
		for (int i = 0; i < 40; i++)
		{
			GameHost.RunFrames(100);
			Console.WriteLine("f" + Time.frameCount + " state " + ssGameWorld.Instance.m_GameTimeLineState + " gas " + car.Gas + " v " + car.Velocity.z + " score " + GameDataStaticMgr.Score + " coins " + GameDataStaticMgr.TotalCoinCount + " combo " + GameDataStaticMgr.MaxComboChaCount + " hits " + GameDataStaticMgr.CollisionCount + " energy " + car.AccumulateEnergy + " emergent " + Play.Shown(InGame + "EmergentGas") + " over " + ssGameWorld.IsGameOver);
			if (ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.ASK_GAS) break;
		}
		Console.WriteLine(GameHost.Show("ViewInGame(Clone)/MenuInGame(Clone)/EmergentGas"));
	}
}
