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
	static bool NoErrorLogged()
	{
		return !File.Exists(Path.Combine(Utility.streamingAssetsPath, "cache.crashlog"));
	}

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
		Assert.True(NoErrorLogged());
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
		Assert.True(NoErrorLogged());
	}
}
