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
/// The login screen's jobs from the start: the buttons and the terms, each platform's sign-in, the remembered login,
/// the reply's flags and result codes, the server list, logging out, and being kicked off or finding no server.
/// </summary>
public class LoginTests : GameTest
{
	const string Splash = "UIRoot/ViewSplash/";
	const string Panel = Splash + "m_PanelLogin/";
	const string WX = Panel + "m_PanelLoginWX/ButtonWX";
	const string FB = Panel + "m_PanelLoginFB/ButtonFB";
	const string QQ = Panel + "m_PanelLoginQQ/ButtonQQ";
	const string Terms = "UIRoot/Camera/MenuTermPrivacy(Clone)/";
	const string PopUp = "UIRoot/Camera/MenuPopUp(Clone)/";
	const string ErrMessage = Splash + "m_PanelMessage/m_ErrMessage";

	public LoginTests(ServerStandIn server) : base(server) { }

	static string Record
	{
		get { return Path.Combine(Application.persistentDataPath, "LoginRecord.txt"); }
	}

	static int Logins(ServerStandIn server)
	{
		return server.Lines.Count(l => l.StartsWith("CS_MSG_REQ_LOGIN "));
	}

	/// <summary>The login panel is up (the view has started: until then its panels are not yet hidden).</summary>
	static bool AtLoginPanel()
	{
		return ViewSplash.Instance != null && Play.Shown(WX);
	}

	/// <summary>The garage scene is loaded and the loading is over.</summary>
	static bool InGarage()
	{
		return ViewGarage.Instance != null && !ssSceneLoader.IsLoading;
	}

	static void StartAtLoginPanel()
	{
		GameHost.Fast = true;
		GameHost.Start(0);
		Assert.True(Play.RunUntil(AtLoginPanel, 900), "no login panel");
	}

	/// <summary>In the garage: the two login-award pop-ups tapped and the start-up queue ended, then back to login.</summary>
	static void FromGarageBackToLogin()
	{
		Assert.True(Play.RunUntil(InGarage, 1800), "not in the garage");
		Play.ClickWhenShown(Play.Garage + "MenuLoginTask(Clone)/receiveBtn");
		Play.ClickWhenShown(Play.Garage + "MenuLoginTotal(Clone)/BtnReceiveAward");
		FieldInfo current = typeof(ssPlayerInfo).GetField("mCurrentTask", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.True(Play.RunUntil(() => current.GetValue(ssPlayerInfo.Instance).ToString() == "None", 900));
		ssGame.Instance.ResetToMainMenu();
		Assert.True(Play.RunUntil(AtLoginPanel, 900), "no login panel");
	}

	[Fact]
	public void FirstStartShowsTheLoginButtonsAndHoldsTheLoginUntilTheTermsAreAccepted()
	{
		StartAtLoginPanel();
		Assert.True(Play.Shown(FB) && Play.Shown(QQ) && Play.Shown(Panel + "m_PanelGuestLogin/ButtonGuest"));
		Assert.False(Play.Shown(Panel + "m_PanelQuickLogin/ButtonQuick"));
		Assert.True(Play.Shown(Splash + "m_PanelTerms/CheckboxTerms"));

		// Held: the terms open instead of the sign-in; cancelling them stores nothing.
		int logins = Logins(Server);
		GameHost.Click(WX);
		Play.ClickWhenShown(Terms + "Cancel");
		Play.RunUntil(() => false, 30);
		Assert.False(Play.Shown(Terms + "Agree"));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("AcceptPolicy"));
		Assert.Equal(logins, Logins(Server));

		// Accepted: the version is stored and the login goes on to the garage.
		GameHost.Click(WX);
		Play.ClickWhenShown(Terms + "Agree");
		Assert.Equal(ssPlayerProfile.Instance.Ver.ToString(), PlayerPrefs.GetString("AcceptPolicy"));
		Assert.True(Play.RunUntil(InGarage, 1800));
		Assert.True(Play.Said(() => Logins(Server) == logins + 1));
	}

	[Fact]
	public void EachPlatformButtonSignsInAndLogsIntoTheGarage()
	{
		// WeChat is the start of every other test; QQ asks for no terms, Facebook does.
		foreach (WGPlatform.ePlat plat in new WGPlatform.ePlat[] { WGPlatform.ePlat.QQPLATID, WGPlatform.ePlat.FBPLATID })
		{
			StartAtLoginPanel();
			int logins = Logins(Server);
			GameHost.Click(plat == WGPlatform.ePlat.QQPLATID ? QQ : FB);
			if (plat == WGPlatform.ePlat.FBPLATID)
			{
				Play.ClickWhenShown(Terms + "Agree");
			}
			Assert.True(Play.RunUntil(InGarage, 1800), "not in the garage after " + plat);
			Assert.True(Play.Said(() => Logins(Server) == logins + 1));
			Assert.Equal((int)plat, LoginInfo.Instance.GetAuthRet().platform);
			GameHost.Quit();
			File.Delete(Record);
		}
	}

	[Fact]
	public void NextStartLogsInByItselfWithTheRememberedRecord()
	{
		StartAtLoginPanel();
		GameHost.Click(WX);
		Play.ClickWhenShown(Terms + "Agree");
		Assert.True(Play.RunUntil(InGarage, 1800));
		Assert.Equal(((int)WGPlatform.ePlat.WXPLATID).ToString(), File.ReadAllText(Record));
		GameHost.Quit();

		int logins = Logins(Server);
		bool panelShown = false;
		GameHost.Start(0);
		Assert.True(Play.RunUntil(() => { panelShown |= AtLoginPanel(); return InGarage(); }, 1800));
		Assert.False(panelShown);
		Assert.True(Play.Said(() => Logins(Server) == logins + 1));
	}

	[Fact]
	public void LoginReplyFlagsAndResultCodesActAsTheCodeReadsThem()
	{
		StartAtLoginPanel();
		GameHost.Click(Splash + "m_PanelTerms/CheckboxTerms");

		// 5065, maintenance: a count-down box for the seconds of the first argument, then the buttons again.
		PromptInfo maintenance = Reply(5065, null, 0);
		Assert.True(Play.Shown(ErrMessage));
		Assert.Equal(ssUtil.GetTipsString(maintenance), Play.Label(ErrMessage));
		Assert.True(Play.RunUntil(() => !Play.Shown(ErrMessage) && AtLoginPanel(), 300));

		// 5055, forced upgrade: the upgrade pop-up with the link of the last argument; declining brings the buttons back.
		Reply(5055, "http://127.0.0.1/upgrade", 0);
		Assert.True(Play.Shown(PopUp + "ButtonNo"));
		Assert.Equal("http://127.0.0.1/upgrade", ssGame.AppUpgradeUrlAdress);
		GameHost.Click(PopUp + "ButtonNo");
		Play.RunUntil(() => false, 5);
		Assert.False(Play.Shown(PopUp + "ButtonNo"));
		Assert.True(AtLoginPanel());

		// 5078, authorise again: a new sign-in (the ticked terms box counts as accepting) and login.
		int logins = Logins(Server);
		Reply(5078, null, 0);
		FromGarageBackToLogin();
		Assert.True(Play.Said(() => Logins(Server) == logins + 1));

		// 5090, optional upgrade: the same pop-up with its link; declining goes on to the garage.
		Reply(5090, "http://127.0.0.1/upgrade", 0);
		Assert.True(Play.Shown(PopUp + "ButtonNo"));
		GameHost.Click(PopUp + "ButtonNo");
		FromGarageBackToLogin();

		// 5072, a named world: the login goes again, to that server.
		string world = "localhost" + Server.Address.Substring(Server.Address.LastIndexOf(':'));
		Reply(5072, world, 0);
		FromGarageBackToLogin();
		Assert.Equal(world, WorldSvrManager.Instance.CurWorldSvr);
		Assert.True(Play.Said(() => Logins(Server) == logins + 2));

		// The tutorial flag on the first login of the run: the tutorial race is asked for, then its scene.
		Reply(0, null, 1u << ProtocolMacros.ELFI_SHOW_TUTORIAL);
		Assert.True(Play.RunUntil(() => ssSceneLoader.IsLoading && ssSceneLoader.SceneTypeToLoad == ESceneType.ST_Tutorial, 300));
		Play.Said(Server.Lines, "CS_MSG_GAME_REQ_START_GAME -> CS_MSG_GAME_RES_START_GAME");
		// The load ends here, before the curtain's fade loads the tutorial scene (the race tests ride it).
		ssSceneLoader.OnLoadingComplete();
	}

	/// <summary>Hands the login screen a login reply with this result code, a string argument (5072: the world's address) and flags.</summary>
	static PromptInfo Reply(ushort result, string arg, uint flags)
	{
		CSMsg msg = new CSMsg();
		msg.stHead.wMsgID = (ushort)CSMSGIDS.CS_MSG_RES_LOGIN;
		msg.stMsgPara.select(msg.stHead.wMsgID);
		CSResLoginPara para = msg.stMsgPara.stResLoginPara;
		para.dwLoginCount = 2;
		para.dwFlag = flags;
		para.stResultInfo.wID = result;
		para.stResultInfo.stArgs.bNum = 1;
		Arg first = para.stResultInfo.stArgs.astArgs[0];
		first.stValue.dwUintValue = 3;
		if (arg != null)
		{
			first.bType = (byte)ARGDATATYPE.ADT_STRING;
			first.stValue.select(first.bType);
			StringUtility.StringToUTF8Bytes(arg, ref first.stValue.stStringValue.szValue);
		}
		if (result == 5072)
		{
			para.bHasLoginSpecifiedWorldInfo = 1;
			para.stLoginSpecifiedWorldInfo.bIPNum = 1;
			StringUtility.StringToUTF8Bytes(arg, ref para.stLoginSpecifiedWorldInfo.astIPAddr[0].szIPAddr);
		}
		ssGame.LoginCountSinceApplicationBegin = 0;
		typeof(ViewSplash).GetMethod("LoginGameServerRes", BindingFlags.Instance | BindingFlags.NonPublic)
			.Invoke(ViewSplash.Instance, new object[] { CSMsgResult.NoError, msg });
		Play.RunUntil(() => false, 2);
		return para.stResultInfo;
	}

	[Fact]
	public void LoginReplyServerListIsWhatTheServerPopUpOffers()
	{
		// A first server whose login reply lists the class's server.
		Environment.SetEnvironmentVariable("GAME_SERVER_LIST", Server.Address);
		ServerStandIn first;
		try { first = new ServerStandIn(); }
		finally { Environment.SetEnvironmentVariable("GAME_SERVER_LIST", null); }
		using (first)
		{
			ServerStandIn.PointGameAt(first.Address);
			Play.ToGarage();
			ssGame.Instance.ResetToMainMenu();
			Assert.True(Play.RunUntil(AtLoginPanel, 900));

			// The saved servers, the one in use selected; the pop-up hides itself once filled, so nothing can be picked.
			GameObject menu = GameHost.Find(Splash + "ChooseServerPopMenu");
			Assert.Equal(new string[] { first.Address, Server.Address }, menu.GetComponent<UIPopupList>().items);
			Assert.Equal(first.Address, menu.GetComponent<UIPopupList>().selection);
			Assert.False(menu.activeSelf);
		}
	}

	[Fact]
	public void LogOutFromSettingsReturnsToTheLoginPanel()
	{
		Play.ToGarage();
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/BtnSetting");
		Play.ClickWhenShown(Play.Garage + "MenuSetting(Clone)/BtnLogout");
		Play.ClickWhenShown(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(AtLoginPanel, 900));
		Assert.False(File.Exists(Record));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void LanguageSwitchLogsInAgainByItself()
	{
		Play.ToGarage();
		int logins = Logins(Server);
		ViewGarage garage = ViewGarage.Instance;
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/BtnSetting");
		Play.ClickWhenShown(Play.Garage + "MenuSetting(Clone)/BtnSetLanguage");
		Play.ClickWhenShown("UIRoot/Camera/MenuLanguage(Clone)/BtnChinese");
		GameHost.Click("UIRoot/Camera/MenuLanguage(Clone)/BtnConfirm");
		Assert.True(Play.Said(() => ViewGarage.Instance != garage && InGarage() && Logins(Server) > logins, 1800), "not back in the garage");
		Assert.Equal("Chinese", Localization.instance.currentLanguage);
		Assert.True(Play.Said(() => Logins(Server) == logins + 1));
		// The garage made again in Chinese: the help page's entry in Chinese.
		GameHost.Click(Play.Garage + "MenuTopNav(Clone)/BtnSetting");
		Play.ClickWhenShown(Play.Garage + "MenuSetting(Clone)/BtnHelp");
		Assert.Equal("操控", Play.Label(Play.Garage + "MenuHelp(Clone)/m_Grid/100/Title"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void KickedOffReturnsToLoginAndNoServerEndsInTheNetworkErrorBox()
	{
		string address;
		ConcurrentQueue<string> said = new ConcurrentQueue<string>();
		Process typed = StartTypedServer(out address, said);
		try
		{
			ServerStandIn.PointGameAt(address);
			// Kicked off with the login-award pop-up still open.
			StartAtLoginPanel();
			GameHost.Click(WX);
			Play.ClickWhenShown(Terms + "Agree");
			Assert.True(Play.RunUntil(() => Play.Shown(Play.Garage + "MenuLoginTask(Clone)/receiveBtn"), 1800), "no login-award pop-up");
			typed.StandardInput.WriteLine("kick");
			Play.Said(said, "kick -> CS_MSG_NTY_SVR_KICK_OFF to 1 client(s)");
			Assert.True(Play.Pushed(() => Play.Shown(PopUp + "ButtonYes")), "no kick-off pop-up");
			Assert.Equal("Your account logged in on another device.", Play.Label(PopUp + "Message"));
			GameHost.Click(PopUp + "ButtonYes");
			Assert.True(Play.RunUntil(AtLoginPanel, 900));
			// The next login's start-up queue starts afresh: its pop-ups again, no error.
			GameHost.Click(WX);
			FromGarageBackToLogin();
			Assert.True(Play.NoErrorLogged());

			// The server stopped: the login ends in the login screen's network-error box.
			typed.Kill();
			typed.WaitForExit();
			GameHost.Click(WX);
			Assert.True(Play.RunUntil(() => Play.Shown(ErrMessage), 900));
			Assert.Equal("Network error.", Play.Label(ErrMessage));
		}
		finally
		{
			if (!typed.HasExited) typed.Kill();
			typed.Dispose();
		}
	}

	/// <summary>The server stand-in as a person runs it, with lines typed on its standard input; its lines go to said.</summary>
	internal static Process StartTypedServer(out string address, ConcurrentQueue<string> said)
	{
		int port;
		Process process = ServerStandIn.Launch(Path.Combine(Application.persistentDataPath, "server"), said, out port);
		address = "127.0.0.1:" + port;
		return process;
	}
}
