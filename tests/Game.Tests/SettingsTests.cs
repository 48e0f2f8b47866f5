using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The settings page from the top bar: the music and effects switches, the language list, the about, help, feedback
/// and traffic pages; and the race's change-view button with its first-race hint.
/// </summary>
public class SettingsTests : GameTest
{
	const string G = Play.Garage;
	const string TopBar = G + "MenuTopNav(Clone)/";
	const string S = G + "MenuSetting(Clone)/";
	const string PopUp = "UIRoot/Camera/MenuPopUp(Clone)/";

	public SettingsTests(ServerStandIn server) : base(server) { }

	static void ToSettings()
	{
		Play.ToGarage();
		Play.ClickWhenShown(TopBar + "BtnSetting");
		// The page's Start sets its switches on the next frame.
		GameHost.RunFrames(1);
		Assert.True(Play.Shown(S + "BtnClose"));
	}

	[Fact]
	public void MusicAndEffectsSwitchesAreKeptAndHeardByTheAudioManager()
	{
		ToSettings();
		Assert.True(Play.Shown(S + "MusicSwitcher/On") && Play.Shown(S + "SFXSwitcher/On"));
		GameHost.Click(S + "MusicSwitcher");
		GameHost.Click(S + "SFXSwitcher");
		Assert.True(Play.Shown(S + "MusicSwitcher/Off") && Play.Shown(S + "SFXSwitcher/Off"));
		Assert.False(ssAudioManager.Instance.EnableBGM);
		Assert.False(ssAudioManager.Instance.EnableSfx);
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Equal(0, PlayerPrefs.GetInt("EnableBGM", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("EnableSfx", 1));

		// The next start's audio manager reads them back.
		GameHost.Quit();
		GameHost.Start(0);
		Assert.False(ssAudioManager.Instance.EnableBGM);
		Assert.False(ssAudioManager.Instance.EnableSfx);
	}

	[Fact]
	public void TheLanguageListAsksTheServerAndTakesItsLanguage()
	{
		ToSettings();
		// The player's pick in the list, as NGUI's list sets it.
		GameHost.Find(S + "LanguageList").GetComponent<UIPopupList>().selection = "Chinese";
		Assert.True(Play.RunUntil(() => Localization.instance.currentLanguage == "Chinese", 300));
		Play.Said(Server.Lines, "CS_MSG_REQ_SWITCH_LANGUAGE -> CS_MSG_RES_SWITCH_LANGUAGE");
		Assert.Equal("Chinese", PlayerPrefs.GetString("Language"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void AboutHelpTrafficAndFeedbackPagesOpenFromSettingsAndGoBack()
	{
		ToSettings();

		// About: the player's name and best score over a hidden top bar and settings page; closing brings the settings back.
		GameHost.Click(S + "BtnAbout");
		Assert.Equal(ssPlayerInfo.NickName, Play.Label(G + "about(Clone)/nickname"));
		Assert.Equal(ssUtil.FmtNum(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwMaxSingleGameScore), Play.Label(G + "about(Clone)/score"));
		Assert.False(Play.Shown(TopBar + "BtnSetting") || Play.Shown(S + "BtnAbout"));
		GameHost.Click(G + "about(Clone)/BtnClose");
		Assert.True(Play.RunUntil(() => GameHost.Find(G + "about(Clone)") == null, 10));
		Assert.True(Play.Shown(S + "BtnHelp"));

		// Help: an entry for each MenuHelpTitle<n> text.
		GameHost.Click(S + "BtnHelp");
		Assert.Equal(ViewGarage.UIState.HELP, ViewGarage.m_CurrentUIState);
		Assert.Equal(Localization.instance.GetPrefixCount("MenuHelpTitle"), GameHost.Find(G + "MenuHelp(Clone)/m_Grid").transform.childCount);
		GameHost.Click(G + "MenuHelp(Clone)/BtnClose");
		Assert.Equal(ViewGarage.UIState.SETTING, ViewGarage.m_CurrentUIState);

		// Traffic: the bytes the game connection counted; the top bar's back button returns.
		GameHost.Click(S + "BtnFlow");
		Assert.StartsWith("sent ", Play.Label(G + "MenuFlow(Clone)/m_LabelFlow"));
		Assert.Equal(Network.Instance.TrafficStatistic(), Play.Label(G + "MenuFlow(Clone)/m_LabelFlow"));
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.Equal(ViewGarage.UIState.SETTING, ViewGarage.m_CurrentUIState);

		// Feedback: an empty text is refused; a text goes to the feedback service and the page returns to the settings.
		GameHost.Click(S + "BtnFanKui");
		const string F = G + "MenuFeedBack(Clone)/";
		GameHost.Click(F + "BtnSend");
		Assert.Equal("Please write your feedback first.", Play.Label(PopUp + "Message"));
		GameHost.Click(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => GameHost.Find(PopUp + "ButtonYes") == null, 5));
		Assert.True(GameHost.TypeText(F + "m_Input", "The brakes squeak"));
		GameHost.Click(F + "BtnSend");
		Assert.Equal("Thanks! Your feedback was sent.", Play.Label(PopUp + "Message"));
		Assert.Equal(string.Empty, GameHost.Find(F + "m_Input").GetComponent<UIInput>().text);
		Assert.Equal(ViewGarage.UIState.SETTING, ViewGarage.m_CurrentUIState);
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void TheChangeViewButtonAndItsFirstRaceHintCycleTheCameraAndKeepIt()
	{
		const string button = "ViewInGame(Clone)/MenuInGame(Clone)/m_ChangeCamera";
		const string hint = "HelpRoot/ChangeView";
		GameHost.Fast = true;
		GameHost.Start(1);
		Play.ClickWhenShown("UIRoot/ViewSplash/m_PanelLogin/m_PanelGuestLogin/ButtonGuest");
		Play.ClickWhenShown("UIRoot/Camera/MenuTermPrivacy(Clone)/Agree");
		Assert.True(Play.RunUntil(() => ssGameWorld.Instance != null && ssGameWorld.Instance.m_GameTimeLineState == ssGameWorld.GameTimelineState.PLAY, 900));

		// The camera of the last start (C when none); the button goes round the three and keeps the choice.
		Assert.Equal("C", Play.Label(button + "/m_ChangeCameraLabel"));
		GameHost.Click(button);
		Assert.Equal(0, ssGame.MainCameraID);
		Assert.Equal("A", Play.Label(button + "/m_ChangeCameraLabel"));
		Assert.Same(ssGameWorld.Instance.CameraA, ssGameWorld.Instance.CurCamera);
		Assert.True(ssGameWorld.Instance.CameraA.enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("MainCameraID"));

		// A new player's hint: it shows when the camera comes back (as at the end of a fly ride), pauses the race after its
		// delay, and its press changes the view, lets the race go on and is marked seen.
		Assert.False(Play.Shown(hint));
		ssGameWorld.Instance.SmoothBackToPreviouCamera(0f, 2f);
		Assert.True(Play.Shown(hint));
		Assert.True(Play.RunUntil(() => Time.timeScale == 0f, 300), "the hint did not pause the race");
		GameHost.Click(hint);
		Assert.True(Play.RunUntil(() => GameHost.Find(hint) == null, 30));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("B", Play.Label(button + "/m_ChangeCameraLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt("ChangeView"));
		Assert.True(Play.NoErrorLogged());
	}
}
