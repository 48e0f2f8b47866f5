using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The garage, racer and arsenal jobs as a user does them from the garage home screen, each against a player record
/// of its own (a server stand-in for each class): what the screen shows after each reply.
/// </summary>
public static class GarageTests
{
	const string G = Play.Garage;
	const string PopUp = "UIRoot/Camera/MenuPopUp(Clone)/";

	/// <summary>The garage home screen (back from the start's screen), then a mode's button.</summary>
	static void ToMode(string button)
	{
		Play.ToGarage();
		Tap("MenuTopNav(Clone)/m_TopBackButton");
		Tap("MenuStartInHall(Clone)/" + button);
	}

	/// <summary>From the home screen, the racing mode's button: the car screen with the default car.</summary>
	static void ToCarScreen()
	{
		ToMode("m_ModeRacing");
		Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuGarage(Clone)"), 60));
	}

	static void Tap(string path)
	{
		Play.ClickWhenShown(G + path);
		GameHost.RunFrames(2);
	}

	/// <summary>A button of the pop-up; the pop-up goes away at the end of the frame.</summary>
	static void Answer(string button)
	{
		Play.ClickWhenShown(PopUp + button);
		GameHost.RunFrames(2);
	}

	/// <summary>A tap on a show-room arrow, then the time the cars take to slide.</summary>
	static void Flip(string path)
	{
		Assert.True(GameHost.Click(path));
		GameHost.RunFrames(20);
	}

	static string Text(string path)
	{
		return Play.Label(G + path);
	}

	static bool ShowsText(string path, string text)
	{
		return Play.RunUntil(() => Play.Shown(G + path) && Text(path) == text, 900);
	}

	static void NoErrorLogged()
	{
		Assert.True(Play.NoErrorLogged());
	}

	public class Cars : GameTest
	{
		public Cars(ServerStandIn server) : base(server) { }

		[Fact]
		public void BrowseViewBuyWithGoldAndTooDearRefused()
		{
			ToCarScreen();
			const string name = "MenuTopNav(Clone)/m_ShowClass/m_CarName";
			Assert.Equal("Car 1", Text(name));

			// Car 2: the races the player finished opened its gold price (5,000 instead of 50 diamonds).
			Flip("Garage/NextCar");
			Assert.Equal("Car 2", Text(name));
			Assert.True(Play.Shown(G + "MenuGarage(Clone)/m_CarLock"));
			Assert.Equal("5,000", Text("MenuGarage(Clone)/m_ButtonBuyCar/m_BuyCost"));
			Assert.True(Play.Shown(G + "MenuGarage(Clone)/m_ButtonBuyCar/m_BuyFlagGold"));
			Assert.False(Play.Shown(G + "MenuGarage(Clone)/m_ButtonBuyCar/m_BuyFlagTrophy"));
			Tap("MenuArrow(Clone)/BtnViewCar");
			Assert.True(ShowsText("MenuViewCar(Clone)/m_CarDesc/m_labDesc", "A quick car."));
			Tap("MenuViewCar(Clone)/BtnBackHome");

			// Car 5, before the first, costs 9,000 gold: the purchase is refused and nothing is sent.
			Flip("Garage/ForwardCar");
			Flip("Garage/ForwardCar");
			Assert.Equal("Car 5", Text(name));
			Tap("MenuGarage(Clone)/m_ButtonBuyCar");
			Answer("ButtonYes");
			Assert.Equal("Not enough gold. Get more?", Play.Label(PopUp + "Message"));
			Answer("ButtonNo");
			Assert.DoesNotContain(Server.Lines, l => l.StartsWith("CS_MSG_SHOP_REQ_BUY_COMMODITY"));

			// Car 2 bought with the player's 5,000 gold: unlocked, ready to refit.
			Tap("MenuArrow(Clone)/BtnLeft");
			GameHost.RunFrames(20);
			Tap("MenuArrow(Clone)/BtnLeft");
			GameHost.RunFrames(20);
			Assert.Equal("Car 2", Text(name));
			Tap("MenuGarage(Clone)/m_ButtonBuyCar");
			Answer("ButtonYes");
			Assert.True(ShowsText("MenuTopNav(Clone)/m_ShowClass/m_LabelGold", "0"));
			Assert.False(Play.Shown(G + "MenuGarage(Clone)/m_CarLock"));
			Assert.True(Play.Shown(G + "MenuGarage(Clone)/m_ButtonModi"));
			NoErrorLogged();
		}

		[Fact]
		public void ACarHeldForADayAndUpgradedShowsTheTimeItHasLeft()
		{
			// Car 1 held for a day (a period thing, 86,400 seconds) and upgraded to Car 1+.
			using (new OwnServer(json => json.Replace("{ \"Type\": 1, \"ID\": 10040, \"Value\": 1 }", "{ \"Type\": 3, \"ID\": 10040, \"Value\": 86400 }")
				.Replace("\"CarRate\": 0,", "\"CarRate\": 1,").Replace("{ \"ID\": 10040, \"Levels\"", "{ \"ID\": 10040, \"Rate\": 1, \"Levels\"")))
			{
				ToCarScreen();
				Assert.Equal("Car 1+", Text("MenuTopNav(Clone)/m_ShowClass/m_CarName"));
				// The time it has left (a day, or a few seconds less) shows under the car.
				const string left = "MenuGarage(Clone)/m_PayGoldPrompt2/Label";
				Assert.True(Play.RunUntil(() => Play.Shown(G + left)
					&& (Text(left) == ssUtil.GetTimeDesc(86400) || Text(left).StartsWith("23" + Localization.instance.Get("Hour"))), 900));
				NoErrorLogged();
			}
		}
	}

	public class Refits : GameTest
	{
		public Refits(ServerStandIn server) : base(server) { }

		[Fact]
		public void RefitTheThreeStatsUpgradeAndRefitTheRacingCar()
		{
			// A player with 20,000 gold: each step is paid at the price its row shows.
			using (new OwnServer(json => json.Replace("\"Gold\": 5000,", "\"Gold\": 20000,")))
			{
				RefitUpgradeAndRefitTheRacingCar();
			}
		}

		static void RefitUpgradeAndRefitTheRacingCar()
		{
			ToCarScreen();
			const string row = "MenuModi(Clone)/m_RefitPanel/Item";
			const string gold = "MenuTopNav(Clone)/m_ShowClass/m_LabelGold";
			Tap("MenuGarage(Clone)/m_ButtonModi");
			Assert.True(ShowsText(row + "1/Km", "3.9 Km/s"));
			Assert.Equal("4.2 Km/s", Text(row + "1/Km2"));
			Assert.Equal("4,000", Text(row + "1/Gold"));
			string[] full = { "4.2 Km/s", "208 Km/h", "125 Km" };
			for (int i = 1; i <= 3; i++)
			{
				Tap(row + i + "/Button");
				Assert.True(ShowsText(row + i + "/Km", full[i - 1]));
				Assert.Equal("Max", Text(row + i + "/Gold"));
				Assert.Equal(20000 - 4000 * i, ssPlayerInfo.Gold);
			}

			// All three at the top: the car can be upgraded, for 2,000 gold, into Car 1+.
			Tap("MenuModi(Clone)/BtnClose");
			Assert.True(ShowsText(gold, "8,000"));
			Assert.True(ShowsText("MenuGarage(Clone)/m_ButtonUpgrade/m_UpgradeCost", "2,000"));
			Tap("MenuGarage(Clone)/m_ButtonUpgrade");
			Answer("ButtonYes");
			Assert.True(ShowsText("MenuTopNav(Clone)/m_ShowClass/m_CarName", "Car 1+"));
			Assert.True(ShowsText(gold, "6,000"));
			Assert.True(Play.Shown(G + "MenuGarage(Clone)/m_ButtonModi"));
			// The upgraded car is offered for sharing.
			Tap("MenuShareCar(Clone)/m_Back");

			// The racing car: one refit level for 2,000 gold.
			Tap("MenuTopNav(Clone)/m_ShowClass/m_ChangCarListBtn/ButtonRCarList");
			Assert.True(ShowsText("MenuGarage(Clone)/m_objRCarShow/LevelInfo/Level", "Lv.0/3"));
			Tap("MenuGarage(Clone)/m_ButtonModi");
			Assert.True(ShowsText("MenuRefitting(Clone)/m_Gold", "2,000"));
			Assert.Equal("216 Km/h", Text("MenuRefitting(Clone)/m_Attributes/SPEED/Value"));
			Tap("MenuRefitting(Clone)/m_ButtonRefit");
			Assert.True(ShowsText("MenuRefitting(Clone)/m_Level", "Lv.1/3"));
			Assert.Equal("220 Km/h", Text("MenuRefitting(Clone)/m_Attributes/SPEED/Value"));
			Assert.True(ShowsText(gold, "4,000"));
			NoErrorLogged();
		}
	}

	public class Power : GameTest
	{
		public Power(ServerStandIn server) : base(server) { }

		[Fact]
		public void StartTheRunInThenFinishItAtOnce()
		{
			ToCarScreen();
			Tap("MenuArrow(Clone)/BtnRight");
			GameHost.RunFrames(20);
			Tap("MenuArrow(Clone)/BtnRight");
			GameHost.RunFrames(20);
			Assert.Equal("Car 4", Text("MenuTopNav(Clone)/m_ShowClass/m_CarName"));
			Tap("MenuGarage(Clone)/m_ButtonModi");
			Tap("MenuGarage(Clone)/m_ButtonChangePower");

			const string start = "MenuVChangePower(Clone)/m_ProcingPanel/m_objStartBtn/";
			Assert.True(ShowsText(start + "m_labCost", "1,000"));
			Assert.True(Play.Shown(G + start + "m_GoldIcon"));
			Tap(start.TrimEnd('/'));
			Assert.True(ShowsText(start + "m_labCost", "10"));
			Assert.True(Play.Shown(G + start + "m_TrophyIcon"));
			Assert.True(Play.Shown(G + "MenuVChangePower(Clone)/m_ProcingPanel/m_labTimes"));
			Assert.True(ShowsText("MenuTopNav(Clone)/m_ShowTire/m_LabelGold2", "4,000"));

			Tap(start.TrimEnd('/'));
			Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuVChangePower(Clone)/m_CompletePanel/BtnUpgrade"), 900));
			Assert.True(ShowsText("MenuTopNav(Clone)/m_ShowDiamend/m_LabelTrophy2", "90"));
			NoErrorLogged();
		}
	}

	public class Racers : GameTest
	{
		public Racers(ServerStandIn server) : base(server) { }

		[Fact]
		public void CarSkillsThenBuyPickAndLevelUpARacer()
		{
			// Car 2's own skill and this week's special.
			ToCarScreen();
			Tap("MenuArrow(Clone)/BtnRight");
			const string week = "MenuGarage(Clone)/m_WeekSpecialCar/m_WeekSpecialCarDisc";
			Assert.True(Play.RunUntil(() => Play.Shown(G + week) && Text(week).StartsWith("This week: Passing score +20, "), 900));
			Assert.Equal("Gold +1.0%", Text("MenuGarage(Clone)/m_VehicleSkillUIRoot/ItemVehicleSkill(Clone)/vehicleSkillDesc"));

			const string racer2 = "MenuRacer(Clone)/Panel/m_Grid/20002/";
			Tap("MenuQuickStart(Clone)/m_RacerButton/RacerButton");
			Assert.True(ShowsText(racer2 + "ButtonBuyRacer/BuyLabel", "30"));
			Tap(racer2 + "ButtonBuyRacer");
			Answer("ButtonYes");
			Assert.True(Play.RunUntil(() => Play.Shown(G + racer2 + "ButtonUpgrade"), 900));
			Assert.True(ShowsText("MenuTopNav(Clone)/m_ShowDiamend/m_LabelTrophy2", "70"));
			Tap(racer2 + "ButtonSelect");
			Assert.True(Play.Shown(G + racer2 + "SelectedMask"));
			Assert.Equal(20002u, ssPlayerInfo.CurRacerID);

			Tap(racer2 + "ButtonUpgrade");
			Assert.True(ShowsText("MenuPowerUp(Clone)/m_objPortal/LvVal", "0"));
			Assert.Equal("1,500", Text("MenuPowerUp(Clone)/m_objNextSkill/ButtonUpgrade/LabelVal"));
			Tap("MenuPowerUp(Clone)/m_objNextSkill/ButtonUpgrade");
			Assert.True(ShowsText("MenuPowerUp(Clone)/m_objPortal/LvVal", "1"));
			Assert.Equal("4,000", Text("MenuPowerUp(Clone)/m_objNextSkill/ButtonUpgrade/LabelVal"));
			Assert.True(ShowsText("MenuTopNav(Clone)/m_ShowTire/m_LabelGold2", "3,500"));
			// The next level's 4,000 is more than the player has: the server refuses it, the level stays.
			Tap("MenuPowerUp(Clone)/m_objNextSkill/ButtonUpgrade");
			Assert.True(Play.RunUntil(() => Play.Shown(PopUp + "Message"), 300));
			Assert.Equal("Not enough gold. Get more?", Play.Label(PopUp + "Message"));
			Answer("ButtonNo");
			Assert.Equal("1", Text("MenuPowerUp(Clone)/m_objPortal/LvVal"));
			Assert.Equal(3500, ssPlayerInfo.Gold);
			Tap("MenuPowerUp(Clone)/BtnBackHome");
			Assert.True(ShowsText(racer2 + "Level", "1"));
			NoErrorLogged();
		}
	}

	const string Skill = "MenuPowerUp(Clone)/m_objSkill/";

	/// <summary>From the car screen, the racer page's level-up page of one racer: its skill values.</summary>
	static void ToRacerSkills(uint racer)
	{
		Tap("MenuQuickStart(Clone)/m_RacerButton/RacerButton");
		Tap("MenuRacer(Clone)/Panel/m_Grid/" + racer + "/ButtonUpgrade");
	}

	public class RacerPage : GameTest
	{
		public RacerPage(ServerStandIn server) : base(server) { }

		[Fact]
		public void TheRacerPageShowsTheLevelTablesSumsBeforeAndAfterALevelUp()
		{
			ToCarScreen();
			ToRacerSkills(20001);
			Assert.True(ShowsText(Skill + "ScoreVal", "5%"));
			Assert.Equal("0 s", Text(Skill + "CitieVal"));
			Tap("MenuPowerUp(Clone)/m_objNextSkill/ButtonUpgrade");
			Assert.True(ShowsText(Skill + "ScoreVal", "10%"));
			Assert.Equal("0.5 s", Text(Skill + "CitieVal"));
			NoErrorLogged();
		}
	}

	public class PickedRacer : GameTest
	{
		public PickedRacer(ServerStandIn server) : base(server) { }

		[Fact]
		public void ARacerBoughtAndPickedRacesAndStaysPickedAtTheNextStart()
		{
			const string racer2 = "MenuRacer(Clone)/Panel/m_Grid/20002/";
			ToCarScreen();
			Tap("MenuQuickStart(Clone)/m_RacerButton/RacerButton");
			Tap(racer2 + "ButtonBuyRacer");
			Answer("ButtonYes");
			Tap(racer2 + "ButtonSelect");
			Tap("MenuRacer(Clone)/BtnBackHome");
			RaceJobTests.ToItemShop();
			GameHost.Click(G + "MenuQuickStart(Clone)/m_StartButton");
			const string head = "ViewInGame(Clone)/MenuInGame(Clone)/m_LeftRacerRoot/m_RacerHead";
			Assert.True(Play.RunUntil(() => Play.Shown(head), 1500), "no race");
			Assert.Equal("G20002", SocialTests.Sprite(head));
			Play.StartAgain();
			Assert.Equal(20002u, ssPlayerInfo.CurRacerID);
			// The bought racer has its level-1 values from the level table.
			Tap("MenuTopNav(Clone)/m_TopBackButton");
			Tap("MenuStartInHall(Clone)/m_ModeRacing");
			ToRacerSkills(20002);
			Assert.True(ShowsText(Skill + "ScoreVal", "5%"));
			Assert.Equal("10%", Text(Skill + "ShejiVal"));
			NoErrorLogged();
		}
	}

	public class Weapons : GameTest
	{
		public Weapons(ServerStandIn server) : base(server) { }

		[Fact]
		public void UpgradeViewAndBuyWeapons()
		{
			ToMode("m_ModeFighter");
			Tap("MenuQuickStart(Clone)/m_StartButton_Fighter");
			const string top = "MenuArsenalTopNav(Clone)/";
			Assert.True(ShowsText(top + "m_LabelWeaponName", "Gun"));
			Assert.Equal("1/3", Text(top + "m_LabelWeaponLevel"));
			Assert.Equal("100", Text("MenuArsenal(Clone)/m_HasWeapon/m_LabelHarm1"));
			Assert.Equal("2000", Text("MenuArsenal(Clone)/m_HasWeapon/ButtonEnhance/m_Money4Enhance"));
			Tap("MenuArsenal(Clone)/m_HasWeapon/ButtonEnhance");
			Assert.True(ShowsText(top + "m_LabelWeaponLevel", "2/3"));
			Assert.Equal("140", Text("MenuArsenal(Clone)/m_HasWeapon/m_LabelHarm1"));
			Assert.True(ShowsText(top + "m_LabelGold", "3,000"));

			// A tap on the weapon views it.
			Tap("MenuArsenal(Clone)/DragArea");
			Assert.True(Play.RunUntil(() => Play.Shown(G + "MenuViewWeapon(Clone)/m_objShareBtn"), 60));
			Tap("MenuViewWeapon(Clone)/BtnBackHome");

			// The laser, for 80 diamonds; bought, it is offered for sharing, then shown owned.
			Tap("MenuArsenal(Clone)/BtnRight");
			Assert.True(ShowsText(top + "m_LabelWeaponName", "Laser"));
			Assert.Equal("80", Text("MenuArsenal(Clone)/m_NotHasWeapon/m_ButtonBuyWeapon/m_Money4Buy"));
			Tap("MenuArsenal(Clone)/m_NotHasWeapon/m_ButtonBuyWeapon");
			Tap("MenuShareWeapon(Clone)/m_Back");
			Assert.True(ShowsText("MenuArsenal(Clone)/m_HasWeapon/m_LabelHarm1", "300"));
			Assert.True(ShowsText(top + "m_LabelTrophy", "20"));
			NoErrorLogged();
		}
	}
}
