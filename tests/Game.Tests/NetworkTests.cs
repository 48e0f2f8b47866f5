using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's network (Network, pumped as ssGame.Update does through WorldSvrManager.Update): a login
/// against the server stand-in, and requests that get no answer.
/// </summary>
public class NetworkTests : IClassFixture<ServerStandIn>, IDisposable
{
	readonly string m_Dir = Path.Combine(Path.GetTempPath(), "network-" + Guid.NewGuid().ToString("N"));
	readonly string m_OldSvr;
	CSMsgResult m_Result;
	CSMsg m_Answer;
	bool m_Answered;

	public NetworkTests(ServerStandIn server)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", m_Dir);
		m_OldSvr = ServerStandIn.PointGameAt(server.Address);
		Player.Reset();
		LoginInfo.Instance.Reset();
	}

	public void Dispose()
	{
		LoginInfo.Instance.Reset();
		ServerStandIn.PointGameAt(m_OldSvr);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		try { Directory.Delete(m_Dir, true); } catch (IOException) { }
	}

	void OnAnswer(CSMsgResult result, CSMsg msg)
	{
		m_Result = result;
		m_Answer = msg;
		m_Answered = true;
	}

	/// <summary>
	/// Frames (1/30 s of game time each) with the network pumped, until the delegate is called; from a server that
	/// answers, each frame first waits for what the game waits on, as the host's fast frames do.
	/// </summary>
	void PumpUntilAnswered(int maxFrames, bool answers = true)
	{
		for (int i = 0; i < maxFrames && !m_Answered; i++)
		{
			if (answers) GameHost.AwaitServer();
			Player.Frame();
			WorldSvrManager.Instance.Update();
		}
		Assert.True(m_Answered, "the delegate was not called");
	}

	[Fact]
	public void LoginGetsTheServersLoginReply()
	{
		WGPlatform.AuthRet auth = new WGPlatform.AuthRet();
		auth.open_id = "player1";
		LoginInfo.Instance.SetAuthResult(auth);

		LoginInfo.Instance.RequestLogin(OnAnswer);
		PumpUntilAnswered(300);

		Assert.Equal(CSMsgResult.NoError, m_Result);
		Assert.Equal((ushort)CSMSGIDS.CS_MSG_RES_LOGIN, m_Answer.stHead.wMsgID);
		CSResLoginPara para = m_Answer.stMsgPara.stResLoginPara;
		Assert.True(ssUtil.IsSuccessfulResponse(para.stResultInfo));
		Assert.True(para.dwLoginCount > 0);
		Assert.True(LoginInfo.Instance.IsLogin());
		Assert.Equal(m_Answer.stHead.dwUID, LoginInfo.Instance.UID);
		Assert.NotEqual(0u, LoginInfo.Instance.UID);
	}

	[Fact]
	public void RequestToAServerThatNeverAnswersEndsInMsgTimeOut()
	{
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		try
		{
			ServerStandIn.PointGameAt("127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port);
			CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_HELLO);
			Network.Instance.SendCSMsg(ref msg, OnAnswer);
			PumpUntilAnswered(600, false);
			Assert.Equal(CSMsgResult.MsgTimeOut, m_Result);
			Assert.True(Time.realtimeSinceStartup >= 10f);
		}
		finally
		{
			Network.Instance.Reset(RpcLogin.PTLoginErrorType.None);
			silent.Stop();
		}
	}

	[Fact]
	public void RequestWithNoServerListeningEndsInNetworkError()
	{
		ServerStandIn.PointGameAt("127.0.0.1:" + ServerStandIn.FreePort());
		CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_HELLO);
		Network.Instance.SendCSMsg(ref msg, OnAnswer);
		PumpUntilAnswered(300);
		Assert.Equal(CSMsgResult.NetworkError, m_Result);
	}
}
