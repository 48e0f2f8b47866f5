using System;
using System.Diagnostics;
using System.IO;
using Protocol;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's frame and what the server puts over it: the floating ad (a notice and a web page) with the
/// announcements queued behind it, the broadcast ticker, the top and left bars with the hall's mode buttons,
/// the red points, and the quit dialog of Escape.
/// </summary>
public class FrameTests : GameTest
{
	const string G = Play.Garage;
	const string C = "UIRoot/Camera/";
	const string TopBar = G + "MenuTopNav(Clone)/";
	const string Hall = G + "MenuStartInHall(Clone)/";
	const string PopUp = C + "MenuPopUp(Clone)/";

	public FrameTests(ServerStandIn server) : base(server) { }

	static void ToHome()
	{
		Play.ToGarage();
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME, 60));
	}

	[Fact]
	public void TheFloatingAdShowsItsPageAndNoticeAndAnnouncementsWaitBehindIt()
	{
		const string roll = C + "MenuAnnouncementRoll(Clone)/";
		const string note = C + "MenuAnnouncement(Clone)/";
		Environment.SetEnvironmentVariable("GAME_SERVER_AD", "Race weekend|Double gold all weekend|http://127.0.0.1/weekend");
		Environment.SetEnvironmentVariable("GAME_SERVER_AD_PAGE", "http://127.0.0.1/news");
		ServerStandIn ads;
		try { ads = new ServerStandIn(); }
		finally
		{
			Environment.SetEnvironmentVariable("GAME_SERVER_AD", null);
			Environment.SetEnvironmentVariable("GAME_SERVER_AD_PAGE", null);
		}
		using (ads)
		{
			ServerStandIn.PointGameAt(ads.Address);
			Play.ToGarage();
			Play.Said(ads.Lines, "CS_MSG_REQ_GET_FLOATING_LAYER_AD -> CS_MSG_RES_GET_FLOATING_LAYER_AD");

			// The page is over the game, the notice in the roll pop-up: its link offers OK and Cancel.
			Assert.StartsWith("web page: http://127.0.0.1/news\n", GameHost.Show());
			Assert.Equal("Race weekend", Play.Label(roll + "ShowGridObj/ItemObj1/Title"));
			Assert.Equal("Double gold all weekend", Play.Label(roll + "ShowGridObj/ItemObj1/Content"));
			Assert.True(Play.Shown(roll + "OKBtn") && Play.Shown(roll + "CancelBtn"));
			Assert.False(Play.Shown(roll + "DoneBtn"));

			// The star race's note, an announcement, waits while the notice is up and shows once it is closed.
			GameHost.Click(TopBar + "m_TopBackButton");
			Play.ClickWhenShown(G + "MenuFriend(Clone)/m_OtherButtonPanel/StarRace/BtnStarRacePanel");
			Play.ClickWhenShown(G + "MenuFriend(Clone)/m_StarRacePanel/m_ButtonNote");
			Assert.False(Play.Shown(note + "Title"));
			GameHost.Click(roll + "CancelBtn");
			Play.RunUntil(() => false, 2);
			Assert.Null(GameHost.Find(roll + "OKBtn"));
			Assert.Equal("Star race", Play.Label(note + "Title"));
			Assert.Equal(StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szStarNoteContent), Play.Label(note + "Content"));
			Assert.False(Play.Shown(note + "warningObj"));
			GameHost.Click(note + "BtnDone");
			Assert.True(Play.RunUntil(() => GameHost.Find(note + "Title") == null, 5));
			Assert.True(Play.NoErrorLogged());
		}
	}

	[Fact]
	public void ABroadcastTypedOnTheServerCrossesTheTickerOnceAndHides()
	{
		string address;
		System.Collections.Concurrent.ConcurrentQueue<string> said = new System.Collections.Concurrent.ConcurrentQueue<string>();
		Process typed = LoginTests.StartTypedServer(out address, said);
		try
		{
			ServerStandIn.PointGameAt(address);
			Play.ToGarage();
			typed.StandardInput.WriteLine("broadcast Welcome to the race weekend");
			Play.Said(said, "broadcast -> CS_MSG_NTY_SYSTEM_BROADCAST to 1 client(s)");
			Assert.True(Play.Pushed(() => Play.Shown("ViewBroadcast(Clone)/BroadcastLabel")), "no broadcast");
			Assert.Equal("Welcome to the race weekend", Play.Label("ViewBroadcast(Clone)/BroadcastLabel"));
			// 100 units a second from x 1100 past the left edge: about 11 s.
			Assert.True(Play.RunUntil(() => !Play.Shown("ViewBroadcast(Clone)"), 30 * 15));
			Assert.True(Play.NoErrorLogged());
		}
		finally
		{
			if (!typed.HasExited) typed.Kill();
			typed.Dispose();
		}
	}

	[Fact]
	public void TheBarsAndTheHallsModeButtonsLeadToTheirScreens()
	{
		ToHome();
		// Home: hearts, gold and diamonds; on the friend ranking the home button stands in for back.
		Assert.Equal("Max", Play.Label(TopBar + "m_ShowTire/m_LabelTime"));
		Assert.Equal(ssUtil.FmtNum(ssPlayerInfo.Gold), Play.Label(TopBar + "m_ShowTire/m_LabelGold2"));
		Assert.Equal(ssUtil.FmtNum(ssPlayerInfo.Trophy), Play.Label(TopBar + "m_ShowDiamend/m_LabelTrophy2"));
		Assert.True(Play.Shown(TopBar + "m_HomeButton"));
		Assert.False(Play.Shown(TopBar + "m_TopBackButton"));

		// Racing and flight go to the garage in their mode, kept for the next start; the bar shows the car's class.
		GameHost.Click(Hall + "m_ModeRacing");
		Assert.Equal(ViewGarage.UIState.GARAGE, ViewGarage.m_CurrentUIState);
		Assert.Equal(GameMode.GM_ENDLESS, ssPlayerInfo.m_RaceMode);
		Assert.True(Play.Shown(TopBar + "m_ShowClass/m_CarName"));
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.Equal(ViewGarage.UIState.HOME, ViewGarage.m_CurrentUIState);
		GameHost.Click(Hall + "m_ModeFighter");
		Assert.Equal(GameMode.GM_DF, ssPlayerInfo.m_RaceMode);
		Assert.Equal((int)GameMode.GM_DF, PlayerPrefs.GetInt("GameMode"));
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.Equal(GameMode.GM_ENDLESS, ssPlayerInfo.m_RaceMode);

		// The mail from the top bar, and back; the left bar is made with the garage, but no screen lists it.
		GameHost.Click(TopBar + "BtnMessage");
		Assert.Equal(ViewGarage.UIState.MAIL, ViewGarage.m_CurrentUIState);
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.Equal(ViewGarage.UIState.HOME, ViewGarage.m_CurrentUIState);
		Assert.NotNull(GameHost.Find(G + "MenuLeftNav(Clone)"));
		Assert.False(Play.Shown(G + "MenuLeftNav(Clone)"));

		// The level mode goes to the level map, in the station mode, under its own bar.
		GameHost.Click(Hall + "m_ModeLevel");
		Assert.Equal(ViewGarage.UIState.SELECT_LEVEL, ViewGarage.m_CurrentUIState);
		Assert.Equal(GameMode.GM_STATION, ssPlayerInfo.m_RaceMode);
		Assert.False(Play.Shown(TopBar + "BtnSetting"));
		Assert.True(Play.Shown(G + "MenuLevelTopNav(Clone)/BtnBackHome"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void ANewShopItemWearsItsRedPointUntilBought()
	{
		ToHome();
		Play.ClickWhenShown(Hall + "m_ModeRacing");
		Play.ClickWhenShown(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY, 60));
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		const string turbo = G + "MenuShop2(Clone)/Panel/m_Grid1/0/";
		Assert.True(Play.RunUntil(() => Play.Shown(turbo + "ButtonBuy"), 300));

		// RedPointCfg lists Turbo (10) at version 1, above the version the player has seen (none).
		Assert.True(Play.Shown(turbo + "10"));
		GameHost.Click(turbo + "ButtonBuy");
		Assert.True(Play.RunUntil(() => !Play.Shown(turbo + "10"), 300), "the red point stayed");
		Assert.Equal(1, PlayerPrefs.GetInt("RedPoint_10"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void EscapeAsksToQuitNoGoesBackAndYesEndsTheProgram()
	{
		Play.ToGarage();
		GameHost.Key("Escape");
		Assert.True(Play.RunUntil(() => Play.Shown(PopUp + "ButtonNo"), 10));
		Assert.Equal("Quit the game?", Play.Label(PopUp + "Message"));
		Assert.Equal(0f, Time.timeScale);
		GameHost.Click(PopUp + "ButtonNo");
		Assert.True(Play.RunUntil(() => !Play.Shown(PopUp + "ButtonNo"), 10));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameHost.QuitRequested);

		GameHost.Key("Escape");
		Assert.True(Play.RunUntil(() => Play.Shown(PopUp + "ButtonYes"), 10));
		GameHost.Click(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => GameHost.QuitRequested, 60));
	}
}
