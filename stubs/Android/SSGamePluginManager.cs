// Stand-in for the Java plugin manager behind AndroidJNI: sign-in, share, channel, store, pay and web view calls, answered as Unity messages.
using System;
using System.IO;
using UnityEngine;

namespace Android
{
	/// <summary>
	/// Account from settings: GAME_OPENID (default "player1") and GAME_TOKEN (default "token1"); GAME_CHANNEL (channel id, 0),
	/// GAME_SIM_COUNTRY (SIM country code, "my"), GAME_SKU_PRICE (store price of every product, "0.99").
	/// Every payment ends unpaid unless a test sets Paid.
	/// </summary>
	public class SSGamePluginManager
	{
		/// <summary>Only a test sets this: then store and pay calls answer paid.</summary>
		public static bool Paid;

		const string GameObjectName = "ssGame";
		const string LogoObjectName = "Zalvolio_Logo";
		const string StoreObjectName = "IAPManager";
		const string WebViewObjectName = "MenuWebView";
		const int QuickPlatform = 3;

		static string Setting(string name, string fallback)
		{
			string v = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(v) ? fallback : v;
		}

		static string RecordFile
		{
			get { return Path.Combine(Application.persistentDataPath, "LoginRecord.txt"); }
		}

		static void Answer(string objectName, string method, string message)
		{
			AndroidJNI.UnitySendMessage(objectName, method, message);
		}

		public static void PrepareGamePlugin()
		{
			Answer(LogoObjectName, "OnPrepareGameFinished", "");
		}

		public static void InitPlatformSDKPlugin(bool releasePay)
		{
			Answer(LogoObjectName, "OnInitPlatformSDKFinished", "");
		}

		public static void ShowAlertDialog(string title, string message, string button)
		{
			Debug.Log("Alert: " + title + ": " + message + " [" + button + "]");
		}

		/// <summary>The address of the web page shown over the game, null when none.</summary>
		public static string WebPage;

		/// <summary>Shows the page over the game (its address is its one line) until the back key closes it.</summary>
		public static void LaunchWebView(string url, int width, int height)
		{
			WebPage = url;
			Debug.Log("WebView " + width + "x" + height + ": " + url);
		}

		/// <summary>Android's back key: an open page takes it and closes, and the game is told (true); else it goes to the game.</summary>
		public static bool BackKey()
		{
			if (WebPage == null) return false;
			WebPage = null;
			Answer(WebViewObjectName, "CloseWebView", "");
			return true;
		}

		/// <summary>The platform of the last sign-in kept on disk, 0 when there is none.</summary>
		public static int GetWGLoginRecord()
		{
			int platform;
			return File.Exists(RecordFile) && int.TryParse(File.ReadAllText(RecordFile).Trim(), out platform) ? platform : 0;
		}

		/// <summary>Signs in to the platform asked: its tokens one by one ("type,value,expiry"), then
		/// "flag|desc|platform|openid|userid|pf|pfkey" with flag 0.</summary>
		public static void WGLogin(int platform)
		{
			string openId = Setting("GAME_OPENID", "player1");
			string token = Setting("GAME_TOKEN", "token1");
			long expiry = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 30 * 24 * 3600;
			int[] types = platform == 1 ? new int[] { 3, 5 } : platform == 2 ? new int[] { 1, 2 } : platform == 8 ? new int[] { 6, 7 } : new int[0];
			foreach (int type in types)
			{
				Answer(GameObjectName, "AuthTokenResponse", type + "," + token + "," + expiry);
			}
			File.WriteAllText(RecordFile, platform.ToString());
			Answer(GameObjectName, "AuthResponse", "0|success|" + platform + "|" + openId + "|" + openId + "|android|pfkey");
		}

		public static void Logout()
		{
			File.Delete(RecordFile);
			Answer(GameObjectName, "OnLogoutFinished", "");
		}

		public static bool WGIsPlatformInstalledPlugin(int platform)
		{
			return true;
		}

		public static bool WGIsPlatformSupportAPIPlugin(int platform)
		{
			return true;
		}

		public static bool WGHasInstallFacebookApp()
		{
			return true;
		}

		/// <summary>Forgets the quick-login account: a quick-login record is dropped.</summary>
		public static void ResetQuickLoginInfo()
		{
			if (GetWGLoginRecord() == QuickPlatform)
			{
				File.Delete(RecordFile);
			}
		}

		/// <summary>No wake-up from another app is ever pending.</summary>
		public static void WGProcessPendingWakeup()
		{
		}

		static void Shared(int platform, int shareType)
		{
			Answer(GameObjectName, "ShareResponse", "0," + platform + "," + shareType);
		}

		public static void WGSendToQQPlugin(int scene, string title, string desc, string url, string imgUrl) { Shared(2, 0); }
		public static void WGSendToQQWithPhotoPlugin(int scene, string path) { Shared(2, 0); }
		public static void WGSendToWeixinPlugin(int scene, string title, string desc, string url, string mediaTagName, string thumbFileName) { Shared(1, 0); }
		public static void WGSendToWeixinWithPhotoPlugin(int scene, string mediaTagName, string path) { Shared(1, 0); }
		public static void WGFBInviteFriendsPlugin(string title, string message) { Shared(8, 801); }
		public static void WGFBSendItemToFriend(string itemId, string userId, string title, string message) { Shared(8, 802); }
		public static void WGFBSharePhoto(string path) { Shared(8, 803); }

		/// <summary>The game has no handler for a feedback answer.</summary>
		public static void WGFeedback(string game, string text)
		{
		}

		public static int WGGetChannelID()
		{
			return int.Parse(Setting("GAME_CHANNEL", "0"));
		}

		public static int WGGetRegisterChannelID()
		{
			return WGGetChannelID();
		}

		public static string getSimCountryIso()
		{
			return Setting("GAME_SIM_COUNTRY", "my");
		}

		public static bool GetIsSupportGoogleWallet()
		{
			return true;
		}

		/// <summary>"a|b" gives "a_price|b_price".</summary>
		public static void getSkuDetails(string productList)
		{
			if (string.IsNullOrEmpty(productList)) return;
			string[] ids = productList.Split('|');
			for (int i = 0; i < ids.Length; i++)
			{
				ids[i] = ids[i] + "_" + Setting("GAME_SKU_PRICE", "0.99");
			}
			Answer(StoreObjectName, "GWResponseValidProductData", string.Join("|", ids));
		}

		/// <summary>Unpaid: the store's user-cancel code -1005. Paid: order, payment and goods finished.</summary>
		public static void launchGooglePlay(string amount, string openId, string payToken, string pf, string pfKey, string productId)
		{
			if (!Paid)
			{
				Answer(StoreObjectName, "onIAPPayFailue", "-1005");
				return;
			}
			Answer(StoreObjectName, "onOrderFinish", "");
			Answer(StoreObjectName, "onIAPPayFinish", "");
			Answer(StoreObjectName, "onDistributeGoodsFinish", "");
		}

		/// <summary>The pay result: "-1" unpaid, "0" paid.</summary>
		public static void LaunchPay(string pf)
		{
			Answer(GameObjectName, "RequestGetPayResult", Paid ? "0" : "-1");
		}

		public static void LaunchMPPay(byte payChannel, string pf, string saveValue, string discountType, string discountUrl)
		{
			LaunchPay(pf);
		}
	}
}
