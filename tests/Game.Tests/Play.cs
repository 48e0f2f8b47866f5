using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Drives the game as a user does, through the host: frames, taps, and what the screen shows.</summary>
static class Play
{
	public const string Garage = "UIRoot/Camera/ViewGarage/";

	/// <summary>
	/// The start from the logo scene: a WeChat login on the login panel (the terms accepted), then the
	/// garage's start-up queue answered to its end (the two login-award pop-ups wait for the player's tap).
	/// </summary>
	public static void ToGarage()
	{
		GameHost.Fast = true;
		GameHost.Start(0);
		Assert.NotNull(GameObject.Find("Zalvolio_Logo"));
		ClickWhenShown("UIRoot/ViewSplash/m_PanelLogin/m_PanelLoginWX/ButtonWX");
		ClickWhenShown("UIRoot/Camera/MenuTermPrivacy(Clone)/Agree");
		StartUpQueue();
	}

	/// <summary>The next start of the game: it logs in by itself with the account it remembers, to the garage as at the first.</summary>
	public static void StartAgain()
	{
		GameHost.Quit();
		GameHost.Start(0);
		StartUpQueue();
	}

	static void StartUpQueue()
	{
		ClickWhenShown(Garage + "MenuLoginTask(Clone)/receiveBtn");
		ClickWhenShown(Garage + "MenuLoginTotal(Clone)/BtnReceiveAward");
		Assert.True(RunUntil(StartUpEnded, 900), "the start-up queue did not end");
	}

	/// <summary>The garage's start-up queue has run to its end.</summary>
	public static bool StartUpEnded()
	{
		System.Reflection.FieldInfo current = typeof(ssPlayerInfo).GetField("mCurrentTask", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		return current.GetValue(ssPlayerInfo.Instance).ToString() == "None";
	}

	/// <summary>Frames as fast as they go, each after the server's answer the game waits on (GameHost.Fast).</summary>
	public static bool RunUntil(Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			GameHost.RunFrames(1);
		}
		return done();
	}

	/// <summary>
	/// Frames until done (none by default); then, as the server stand-in's lines come from its output in their own time,
	/// a wait for done with no frames run, for up to half a minute.
	/// </summary>
	public static bool Said(Func<bool> done, int maxFrames = 0)
	{
		return RunUntil(done, maxFrames) || SpinWait.SpinUntil(done, TimeSpan.FromSeconds(30));
	}

	/// <summary>Frames until done, for up to half a minute: what the server pushed unasked reaches the socket in the machine's own time.</summary>
	public static bool Pushed(Func<bool> done)
	{
		return SpinWait.SpinUntil(() => RunUntil(done, 1), TimeSpan.FromSeconds(30));
	}

	/// <summary>The server stand-in's lines hold that line (waited for as Said does).</summary>
	public static void Said(IEnumerable<string> lines, string line)
	{
		Assert.True(Said(() => lines.Contains(line)), "not said: " + line);
	}

	/// <summary>No error was logged: ssGame's log handler writes no crash log.</summary>
	public static bool NoErrorLogged()
	{
		return !File.Exists(Path.Combine(Utility.streamingAssetsPath, "cache.crashlog"));
	}

	public static bool Shown(string path)
	{
		GameObject go = GameHost.Find(path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>A tap once the object shows and the screen is settled: no answer of the server's is still to come.</summary>
	public static void ClickWhenShown(string path)
	{
		Assert.True(RunUntil(() => Shown(path) && !GameHost.AwaitingServer, 900), "not shown: " + path);
		Assert.True(GameHost.Click(path));
	}

	public static string Label(string path)
	{
		return GameHost.Find(path).GetComponent<UILabel>().text;
	}
}

/// <summary>
/// A test of the game with the server stand-in of its class running: a data folder of its own, the game pointed at
/// the server; at the end the game stopped and everything put back.
/// </summary>
public abstract class GameTest : IClassFixture<ServerStandIn>, IDisposable
{
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	readonly string m_OldSvr;
	protected readonly ServerStandIn Server;

	protected GameTest(ServerStandIn server)
	{
		Server = server;
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
		m_OldSvr = ServerStandIn.PointGameAt(Server.Address);
	}

	public void Dispose()
	{
		GameHost.Quit();
		Player.Reset();
		ServerStandIn.PointGameAt(m_OldSvr);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		try { Directory.Delete(m_Dir, true); } catch (IOException) { }
	}
}
