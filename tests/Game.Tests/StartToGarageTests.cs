using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// The start as a user sees it, from the logo scene through login (sign-in and server stand-ins) and
/// the loading scene to the garage, with the garage's start-up queue answered to its end.
/// </summary>
public class StartToGarageTests : GameTest
{
	public StartToGarageTests(ServerStandIn server) : base(server) { }

	[Fact]
	public void LoginButtonLeadsToTheGarageShowingThePlayersRecord()
	{
		JsonElement record = JsonDocument.Parse(File.ReadAllText(Path.Combine(Repo.Root, "stubs", "GameServer", "player.json"))).RootElement;
		const string garage = Play.Garage;
		Play.ToGarage();
		Play.Said(Server.Lines, "CS_MSG_PLAYERINFO_REQ_PLAYERINFO -> CS_MSG_PLAYERINFO_RES_PLAYERINFO");
		Play.Said(Server.Lines, "CS_MSG_VEHICLE_REQ_ACTIVITY_INFO -> CS_MSG_VEHICLE_RES_ACTIVITY_INFO");

		// The top bar: gold and diamonds of the record; back home, the friend list shows the player's name.
		Assert.Equal(ssUtil.FmtNum(record.GetProperty("Gold").GetInt64()), Play.Label(garage + "MenuTopNav(Clone)/m_ShowTire/m_LabelGold2"));
		Assert.Equal(ssUtil.FmtNum(record.GetProperty("Diamonds").GetInt64()), Play.Label(garage + "MenuTopNav(Clone)/m_ShowDiamend/m_LabelTrophy2"));
		GameHost.Click(garage + "MenuTopNav(Clone)/m_TopBackButton");
		GameHost.RunFrames(5);
		Assert.Equal(ViewGarage.UIState.HOME, ViewGarage.m_CurrentUIState);
		string name = record.GetProperty("Name").GetString();
		Assert.Contains(GameHost.Find(garage + "MenuFriend(Clone)").GetComponentsInChildren<UILabel>(), l => l.text == name);

		// No error or exception was logged on the way: ssGame's log handler would have written its crash log.
		Assert.True(Play.NoErrorLogged());
	}
}

/// <summary>
/// The game server stand-in (stubs/GameServer), built and run as a process on a free port of 127.0.0.1 for
/// a test class, starting from the shipped player record (saved in a folder of its own); the lines it prints are kept.
/// </summary>
public sealed class ServerStandIn : IDisposable
{
	readonly Process m_Process;
	readonly string m_DataDir = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N"));
	public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
	public readonly string Address;

	public ServerStandIn()
	{
		string project = Path.Combine(Repo.Root, "stubs", "GameServer");
		ProcessStartInfo make = new ProcessStartInfo("dotnet", "build \"" + Path.Combine(project, "GameServer.csproj") + "\" -nologo -v q");
		make.RedirectStandardOutput = true;
		make.UseShellExecute = false;
		using (Process build = Process.Start(make))
		{
			build.StandardOutput.ReadToEnd();
			build.WaitForExit();
			if (build.ExitCode != 0) throw new InvalidOperationException("the server stand-in did not build");
		}
		int port;
		m_Process = Launch(m_DataDir, Lines, out port);
		Address = "127.0.0.1:" + port;
	}

	/// <summary>
	/// Starts the built server stand-in on a free port over a data folder, its input open for typed lines; its lines go
	/// to lines.
	/// </summary>
	public static Process Launch(string dataDir, ConcurrentQueue<string> lines, out int port)
	{
		port = FreePort();
		string dll = Path.Combine(Repo.Root, "stubs", "GameServer", "bin", "Debug", "net10.0", "GameServer.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" " + port);
		info.RedirectStandardInput = true;
		info.RedirectStandardOutput = true;
		info.UseShellExecute = false;
		info.Environment["GAME_SERVER_DATA"] = dataDir;
		Process process = Process.Start(info);
		ManualResetEventSlim listening = new ManualResetEventSlim();
		process.OutputDataReceived += (s, e) =>
		{
			if (e.Data == null) return;
			lines.Enqueue(e.Data);
			if (e.Data.Contains("listening")) listening.Set();
		};
		process.BeginOutputReadLine();
		if (!listening.Wait(TimeSpan.FromSeconds(30))) throw new InvalidOperationException("the server stand-in did not start");
		return process;
	}

	public static int FreePort()
	{
		TcpListener l = new TcpListener(IPAddress.Loopback, 0);
		l.Start();
		int port = ((IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		return port;
	}

	/// <summary>
	/// Points the game's network at a server (the GAME_SERVER setting, and the world list where an earlier
	/// test already made it), dropping any connection; returns the server it used before.
	/// </summary>
	public static string PointGameAt(string address)
	{
		Environment.SetEnvironmentVariable("GAME_SERVER", address);
		string old = WorldSvrManager.Instance.CurWorldSvr;
		IPListInfo list = new IPListInfo();
		list.bIPNum = 1;
		StringUtility.StringToUTF8Bytes(address, ref list.astIPAddr[0].szIPAddr);
		WorldSvrManager.Instance.SetAndReSelectSpecifiedSvrIPList(list, 0);
		Network.Instance.Reset(RpcLogin.PTLoginErrorType.None);
		return old;
	}

	public void Dispose()
	{
		Network.Instance.Reset(RpcLogin.PTLoginErrorType.None);
		if (!m_Process.HasExited) m_Process.Kill();
		m_Process.WaitForExit();
		m_Process.Dispose();
		try { Directory.Delete(m_DataDir, true); } catch (IOException) { }
	}
}
