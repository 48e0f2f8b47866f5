using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The shop's jobs from the start: the item shop (a discounted item, the random item), diamonds spent on gold,
/// hearts, points and VIP, and diamond recharges, which end unpaid or at the order page of the server stand-in.
/// </summary>
public class ShopTests : GameTest
{
	const string G = Play.Garage;
	const string C = "UIRoot/Camera/";
	const string TopBar = G + "MenuTopNav(Clone)/";
	const string PopUp = C + "MenuPopUp(Clone)/";

	public ShopTests(ServerStandIn server) : base(server) { }

	/// <summary>
	/// The start, then back to the home screen, and two seconds more: the top bar's gold rolls to the login
	/// award's balance for 1.5 s once it shows.
	/// </summary>
	static void ToHome()
	{
		Play.ToGarage();
		GameHost.Click(TopBar + "m_TopBackButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME, 60));
		GameHost.RunFrames(60);
		Assert.Equal(ssUtil.FmtNum(ssPlayerInfo.Gold), Play.Label(TopBar + "m_ShowTire/m_LabelGold2"));
	}

	static bool LabelIs(string path, string text)
	{
		return Play.Shown(path) && Play.Label(path) == text;
	}

	[Fact]
	public void ItemShopSellsTheDiscountedItemAndRollsTheRandomItem()
	{
		ToHome();
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeRacing");
		Play.ClickWhenShown(G + "MenuQuickStart(Clone)/m_StartButton");
		Assert.True(Play.RunUntil(() => ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY, 60));
		GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
		const string rows = G + "MenuShop2(Clone)/Panel/m_Grid1/";
		Assert.True(Play.RunUntil(() => Play.Shown(rows + "0/ButtonBuy"), 300));

		// The server's discount: Turbo (row 0) 20 off, 400 gold instead of 500; buying it takes 400 gold.
		Assert.Equal("20", Play.Label(rows + "0/Discount/Count"));
		Assert.Equal("400", Play.Label(rows + "0/Cost"));
		int gold = ssPlayerInfo.Gold;
		GameHost.Click(rows + "0/ButtonBuy");
		Assert.True(Play.RunUntil(() => LabelIs(TopBar + "m_ShowTire/m_LabelGold2", ssUtil.FmtNum(gold - 400)), 300));
		Assert.Equal(1, ssItemData.m_ItemList[10].Count);

		// The random item for 300 gold: its roll shows on the tile.
		GameHost.Click(rows + "-1000/ButtonBuy");
		Assert.True(Play.RunUntil(() => Play.Label(rows + "-1000/Detail") == "Gold +20% in the next race", 300));
		Assert.True(Play.RunUntil(() => LabelIs(TopBar + "m_ShowTire/m_LabelGold2", ssUtil.FmtNum(gold - 700)), 300));

		// Back in the garage its gold shows the same: the login award's count-up left on it doesn't bring back the old sum.
		GameHost.Click(G + "MenuShop2(Clone)/BtnBackHome");
		Assert.True(Play.RunUntil(() => Play.Shown(TopBar + "m_ShowClass/m_LabelGold"), 60));
		GameHost.RunFrames(90);
		Assert.Equal(ssUtil.FmtNum(gold - 700), Play.Label(TopBar + "m_ShowClass/m_LabelGold"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void DiamondsBuyGoldHeartsPointsAndVipAndTheTopBarFollows()
	{
		ToHome();
		Play.Said(Server.Lines, "CS_MSG_PLAYERINFO_REQ_GETBLANCE -> CS_MSG_PLAYERINFO_RES_GETBLANCE");
		int diamonds = ssPlayerInfo.Trophy, gold = ssPlayerInfo.Gold, hearts = ssPlayerInfo.Tire;
		Assert.Equal(ssUtil.FmtNum(diamonds), Play.Label(TopBar + "m_ShowDiamend/m_LabelTrophy2"));

		// 1,000 gold for 10 diamonds, then 5 hearts for 5.
		const string shop = C + "MenuShopGold(Clone)/";
		GameHost.Click(TopBar + "m_ShowTire/BtnAddGold");
		Play.ClickWhenShown(shop + "m_InsidePanel/m_ItemsGold/1");
		Play.ClickWhenShown(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => LabelIs(shop + "m_Label3", ssUtil.FmtNum(gold + 1000)), 300));
		Assert.Equal(ssUtil.FmtNum(diamonds - 10), Play.Label(shop + "m_Label2"));
		GameHost.Click(shop + "m_InsidePanel/Button1");
		Play.ClickWhenShown(shop + "m_InsidePanel/m_ItemsHeart/1");
		Play.ClickWhenShown(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => LabelIs(shop + "m_Label1", ssUtil.FmtNum(hearts + 5)), 300));
		GameHost.Click(shop + "BtnExit");
		Assert.True(Play.RunUntil(() => LabelIs(TopBar + "m_ShowDiamend/m_LabelTrophy2", ssUtil.FmtNum(diamonds - 15)), 60));
		Assert.Equal(ssUtil.FmtNum(gold + 1000), Play.Label(TopBar + "m_ShowTire/m_LabelGold2"));

		// Points: the 7-day backdrop for 10 diamonds gives 10 back, from the lottery's get-points button.
		const string points = G + "MenuGetPoint(Clone)/";
		Play.ClickWhenShown(G + "MenuFriend(Clone)/m_LotteryButton");
		Play.ClickWhenShown(G + "MenuLottery(Clone)/BtnGetPoint");
		Play.ClickWhenShown(points + "Short/BtnBuyShort");
		Play.ClickWhenShown(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => LabelIs(points + "labelCurrentPoint", "10"), 300));
		Assert.Equal("You got Backdrop 7d and 10 luck points.", Play.Label(PopUp + "Message"));
		GameHost.Click(PopUp + "ButtonYes");

		// VIP for 7 days (30 diamonds) from the racers' screen: the VIP time shows once the player info is read again.
		GameHost.Click(points + "BtnBack");
		Play.ClickWhenShown(G + "MenuLottery(Clone)/BtnBack");
		Play.ClickWhenShown(G + "MenuStartInHall(Clone)/m_ModeRacing");
		Play.ClickWhenShown(G + "MenuQuickStart(Clone)/m_RacerButton/RacerButton");
		Play.ClickWhenShown(G + "MenuRacer(Clone)/BtnBuyVIP");
		Play.ClickWhenShown(G + "MenuBuyVIP(Clone)/30");
		Play.ClickWhenShown(PopUp + "ButtonYes");
		Assert.True(Play.RunUntil(() => LabelIs(G + "MenuBuyVIP(Clone)/m_VIP/m_Day", "7d"), 300));
		Assert.Equal(ssUtil.FmtNum(diamonds - 55), Play.Label(TopBar + "m_ShowDiamend/m_LabelTrophy2"));
		Assert.True(Play.NoErrorLogged());
	}

	[Fact]
	public void RechargesEndUnpaidOrAtTheOrderPage()
	{
		ToHome();
		int diamonds = ssPlayerInfo.Trophy;
		const string shop = C + "MenuShopDiamond(Clone)/";
		GameHost.Click(TopBar + "m_ShowDiamend/BtnAddTrophy");

		// Google Wallet: the store answers unpaid (user cancel); the game says so and adds nothing.
		Play.ClickWhenShown(shop + "PayPanel_1/Grid/1");
		Assert.True(Play.RunUntil(() => LabelIs(PopUp + "Message", "The purchase was cancelled."), 300));
		Assert.Equal(ssUtil.FmtNum(diamonds), Play.Label(shop + "m_DiamondNum"));
		GameHost.Click(PopUp + "ButtonYes");

		// MOL Cash, MOL Direct, Boku, one after another: the server's order page opens over the game; the back key
		// closes it without reaching the game (no quit dialog), and the balance is read again, unchanged.
		string[][] channels = {
			new string[] { "PayChannel_2", "PayPanel_2/Grid/1", "http://127.0.0.1/pay/mol?channel=1&product=mol_diamond_60&quantity=60" },
			new string[] { "PayChannel_3", "PayPanel_3/BtnBuy", "http://127.0.0.1/pay/mol?channel=3&product=0&quantity=1" },
			new string[] { "PayChannel_4", "PayPanel_4/Grid/1", "http://127.0.0.1/pay/boku?product=1&country=MY&currency=MYR" } };
		foreach (string[] channel in channels)
		{
			GameHost.Click(shop + channel[0]);
			Play.ClickWhenShown(shop + channel[1]);
			Assert.True(Play.RunUntil(() => GameHost.Show().StartsWith("web page: " + channel[2] + "\n"), 300));
			int balances = Server.Lines.Count(l => l.StartsWith("CS_MSG_PLAYERINFO_REQ_GETBLANCE"));
			GameHost.Key("Escape");
			Assert.True(Play.Said(() => Server.Lines.Count(l => l.StartsWith("CS_MSG_PLAYERINFO_REQ_GETBLANCE")) == balances + 4 && GameHost.Find(C + "MenuLoading(Clone)") == null, 300));
			Assert.False(Play.Shown(G + "MenuWebView") || Play.Shown(PopUp + "ButtonNo"));
			Assert.DoesNotContain("web page", GameHost.Show());
			Assert.Equal(ssUtil.FmtNum(diamonds), Play.Label(shop + "m_DiamondNum"));
		}
		GameHost.Click(shop + "BtnExit");

		// The in-race top-up, opened as a race opens it (with the callback that resumes the race): unpaid too.
		bool resumed = false;
		MenuBuyTrophyInGame.Create(() => resumed = true);
		const string topUp = C + "MenuBuyTrophyInGame(Clone)/";
		Play.ClickWhenShown(topUp + "mProductList/mGrid/6");
		Assert.True(Play.RunUntil(() => LabelIs(PopUp + "Message", "The purchase was cancelled."), 300));
		GameHost.Click(PopUp + "ButtonYes");
		GameHost.Click(topUp + "BtnExit");
		Assert.True(Play.RunUntil(() => resumed && GameHost.Find(C + "MenuBuyTrophyInGame(Clone)") == null, 60));
		Assert.Equal(diamonds, ssPlayerInfo.Trophy);
		Assert.False(Android.SSGamePluginManager.Paid);
		Assert.True(Play.NoErrorLogged());
	}
}
