using System;
using UnityEngine;
using System.Text;

#if UNITY_ANDROID

public class WGPlatform : MonoBehaviour {
    public const string kQQAppId = "YOUR_QQ_APP_ID";
    public const string kWXAppId = "YOUR_WX_APP_ID";
    public const string kFBAppId = "YOUR_FB_APP_ID";
    public const string kQKAppId = "guest";

    public const string kPluginManagerClass = "com/tencent/game/wrecklessracer/SSGamePluginManager";

    public class AuthToken{
        public int type;
        public string value;
        public UInt64 expiration;
    }

    public class AuthRet {
        public int flag;
        public string desc;
        public int platform;
        public string open_id;
        public AuthToken[] tokens;
        public string user_id;
        public string pf;
        public string pf_key;

		public override string ToString() {
			string msg = "flag:"+flag+"\ndesc="+desc+"\nplatform="+platform+"\nopen_id="+open_id;
			if(tokens != null) {
				for(int i=0; i<tokens.Length; ++i) {
					if(tokens[i] != null) {
						msg += "\n\t "+((WGPlatform.TokenType)tokens[i].type)+":"+tokens[i].value;
					}
				}
			}
			msg += "\npf="+pf;
			return msg;
		}

        public string GetAccessToken()
        {
            string str = string.Empty;
            switch(WGPlatform.LastSelectedPlat)
            {
                case ePlat.QQPLATID:
                    {
                        str = GetTokenSafely(TokenType.eToken_QQ_Access);
                        break;
                    }
                case ePlat.WXPLATID:
                    {
                        str = GetTokenSafely(TokenType.eToken_WX_Access);
                        break;
                    }
                case ePlat.FBPLATID:
                    {
                        str = GetTokenSafely(TokenType.eToken_FB_Access);
                        break;
                    }
            }
            return str;
        }

        public string GetWXCode()
        {
            return GetTokenSafely(TokenType.eToken_WX_Code);
        }

        public string GetWXRefresh()
        {
            return GetTokenSafely(TokenType.eToken_WX_Refresh);
        }

        public string GetPayToken()
        {
			string str = string.Empty;
            switch (WGPlatform.LastSelectedPlat)
            {
				case ePlat.QQPLATID:
					{
						str = GetTokenSafely(TokenType.eToken_QQ_Pay);
			            break;
			        }
				case ePlat.WXPLATID:
					{
						str = GetTokenSafely(TokenType.eToken_WX_Access);
						break;
					}
				case ePlat.FBPLATID:
					{
						str = GetTokenSafely(TokenType.eToken_FB_Access);
						break;
					}
                case ePlat.QKPLATID:
                    {
                        str = "openKey";
                        break;
                    }
            }
            return str;
        }

        private string GetTokenSafely(TokenType type)
        {
            int idx = (int)type;
            if ((this.tokens != null) && (this.tokens[idx] != null))
            {
                return this.tokens[idx].value;
            }
            return string.Empty;
        }

        public UInt64 GetTokenTimeStamp(TokenType type)
        {
            int idx = (int)type;
            if ((this.tokens != null) && (this.tokens[idx] != null))
            {
                return this.tokens[idx].expiration;
            }
            return 0;
        }

        public void SetToken(TokenType type, byte[] token_value, UInt64 token_timestamp)
        {
            int idx = (int)type;
            if (tokens[idx] == null)
            {
                tokens[idx] = new AuthToken();
            }
            AuthToken token = tokens[idx];
            token.expiration = token_timestamp;
            token.value = StringUtility.UTF8BytesToString(ref token_value);
            token.type = (int)type;
        }

        public string GetSessionId()
        {
            string str = string.Empty;
            switch (WGPlatform.LastSelectedPlat)
            {
                case ePlat.QQPLATID:
                    {
                        str = "openid";
                        break;
                    }
                case ePlat.WXPLATID:
                    {
                        str = "wechatid";
                        break;
                    }
                case ePlat.FBPLATID:
                    {
                        str = "hy_gameid";
                        break;
                    }
                case ePlat.QKPLATID:
                    {
                        str = "hy_gameid";
                        break;
                    }
            }
            return str;
        }

        public string GetSessionType()
        {
            string str = string.Empty;
            switch (WGPlatform.LastSelectedPlat)
            {
                case ePlat.QQPLATID:
                    {
                        str = "kp_actoken";
                        break;
                    }
                case ePlat.WXPLATID:
                    {
                        str = "wc_actoken";
                        break;
                    }
                case ePlat.FBPLATID:
                    {
                        str = "fb_actoken";
                        break;
                    }
                case ePlat.QKPLATID:
                    {
                        str = "st_dummy";
                        break;
                    }
            }
            return str;
        }

        public string GetAppId()
        {
            string str = string.Empty;
            switch (WGPlatform.LastSelectedPlat)
            {
                case ePlat.QQPLATID:
                    {
                        str = kQQAppId;
                        break;
                    }
                case ePlat.WXPLATID:
                    {
                        str = kWXAppId;
                        break;
                    }
                case ePlat.FBPLATID:
                    {
                        str = kFBAppId;
                        break;
                    }
                case ePlat.QKPLATID:
                    {
                        str = kQKAppId;
                        break;
                    }
            }
            return str;
        }

        public string GetPayPf()
        {
            string appID = GetAppId();
            string holder = "1";
            string level = ssPlayerInfo.Level.ToString();
            string partition = WGPlatform.Instance.GetChannelID().ToString();
            StringBuilder strBuilder = new StringBuilder(128);
            strBuilder.Append(pf); // org_pf应该放在首位
            strBuilder.Append('-');
			strBuilder.Append(appID); // appid
            strBuilder.Append('*');
			strBuilder.Append(holder); // holder
            strBuilder.Append('*');
			strBuilder.Append(open_id); // buyerOpenId
            strBuilder.Append('*');
			strBuilder.Append(level); // level
            strBuilder.Append('*');
			strBuilder.Append(partition); // partition
            strBuilder.Append('*');
			strBuilder.Append('0');
            return strBuilder.ToString();
        }
    }

	public class ShareRet
	{
		public int flag;
		public int platform;
		public string desc;
		public int type;
	};

    public class WakeupRet
    {
        public int errCode;
        public int platform;
        public string code;
        public string media_tag_name;
        public string openId;
    }

    public enum ePlat {
		UNKNOWNPLATID = 0,
		WXPLATID = 1,
		QQPLATID = 2,
        QKPLATID = 3,
		FBPLATID = 8,
	};

	public enum eFlag {
		// 正常返回
		eFlag_Succ = 0,
		// QQ 未获取到 accesstoken
		eFlag_QQ_NoAcessToken	= 1000 ,
		// 用户在QQ登录界面点击取消登录
		eFlag_QQ_UserCancel		= 1001 ,
		// QQ 登录失败
		eFlag_QQ_LoginFail		= 1002 ,
		// QQ 网络错误
		eFlag_QQ_NetworkErr		= 1003 ,
		// QQ 手机未安装
		eFlag_QQ_NotInstall		= 1004 ,
		// QQ 手机 QQ 版本太低，不支持 SDK
		eFlag_QQ_NotSupportApi	= 1005 ,
		// QQ AccessToken 过期
		eFlag_QQ_AccessTokenExpired	= 1006 ,
		// QQ PayToken 过期
		eFlag_QQ_PayTokenExpired	= 1007 ,
		// 不是白名单用户
		eFlag_NotInWhiteList	= 1008 ,

		// 微信 未安装
		eFlag_WX_NotInstall		= 2000 ,
		// 微信 手机 微信版本太低，不支持 API
		eFlag_WX_NotSupportApi	= 2001 ,
		// 用户点击取消按钮
		eFlag_WX_UserCancel		= 2002 ,
		// 用户点击拒绝授权
		eFlag_WX_UserDeny		= 2003 ,
		// 登录失败
		eFlag_WX_LoginFail		= 2004 ,
		// 刷新微信 Token 成功
		eFlag_WX_RefreshTokenSucc	= 2005 ,
		// 刷新微信 Token 失败
		eFlag_WX_RefreshTokenFail	= 2006 ,
		// 微信 AccessToken 过期
		eFlag_WX_AccessTokenExpired	= 2007 ,
		// 微信 RefreshToken 过期
		eFlag_WX_RefreshTokenExpired	= 2008 ,

		// FB 用户取消授权
		eFlag_FB_UserCancelled		= 8001 ,// Facebook 授权登录失败：
		// FB 登录失败
		eFlag_FB_LoginFailure		= 8002 ,// Facebook 授权登录失败：
		// 权限不足
		eFlag_FB_PermissionDeclined		= 8003 ,// Facebook 授权登录失败：
		// FB 认证 token 过期
		eFlag_FB_AccessTokenExpired		= 8004 ,// Facebook 分享失败：
		// 分享失败
		eFlag_FB_ShareFailure	= 8005 ,// Facebook 分享失败：
		// 没有可邀请好友
		eFlag_FB_NotInviteFriend	= 8006 ,// Facebook 分享失败：

		eFlag_Error             = -1,
		eFlag_NoLogin           = 12345,
	};

	public enum TokenType {
		eToken_QQ_Access = 1,
		eToken_QQ_Pay,
		eToken_WX_Access,
		eToken_WX_Code,
		eToken_WX_Refresh,
		eToken_FB_Access,
		eToken_FB_Pay,
		eToken_Count
	};
	public enum eShareType {
		eShareType_None = 0,
		eShareType_FB_InviteFriend = 801,	//通过用户界面邀请好友
		eShareType_FB_SendItemToFriend = 802,	//发giftbox
		eShareType_FB_SharePhoto = 803,	//发照片
	};

	/// <summary>
	/// 微信场景
	/// 对应：WXSendMessageToWXReq.scene
	/// </summary>
	public enum WXScene {
	    /// <summary>
	    /// 分享好友
	    /// </summary>
	    WXSceneSession = 0,
	    /// <summary>
	    /// 分享朋友圈
	    /// </summary>
		WXSceneTimeline = 1,
	};

	/// <summary>
	/// QQ场景类型
	/// </summary>
	public enum QQScene
	{
	    /// <summary>
	    /// 分享到朋友圈
	    /// </summary>
	    QQSceneTimeline = 1,
	    /// <summary>
	    /// 分享给朋友
	    /// </summary>
	    QQSceneSession = 2,
	};

	public delegate void WGPlatformAuthDelegate(AuthRet ret);
	public delegate void WGPlatformLogoutDelegate();
	public delegate void WGPlatformShareDelegate(ShareRet ret);
    public delegate void WGPlatformWakeupDelegate(WakeupRet ret);

    private static WGPlatform m_Instance = null;
	WGPlatformAuthDelegate mCallback = null;
	WGPlatformLogoutDelegate mLogoutCallback = null;
	private AuthToken[] mTokens = new AuthToken[(int)(TokenType.eToken_Count)];

	///---GPS delegate-------------------
	public delegate void LocationResult(int resultCode);
    private static LocationResult m_LocationSuccess;
    private static LocationResult m_LocationFail;

	public const int RET_CODE_NO_GPS_DATA = 0;
	public const int RET_CODE_HAS_GPS_DATA = 1;

	public const int ERROR_NOT_OPEN_GPS = 0;
	public const int ERROR_GPS_TIMEOUT = 1;
	///---Share callback---------------------------------
	private WGPlatformShareDelegate mShareCallBack = null;
    private WGPlatformWakeupDelegate mWakeupCallback = null;

	public static int PlatformAuthState = -1;

	public static WGPlatform Instance {
		get {
			return m_Instance;
		}
	}

	void Awake() {
		m_Instance = this;

        LastSelectedPlat = GetLoginRecord();
	}

    public static ePlat LastSelectedPlat { get; set; }

	public void AuthTokenResponse(string msg) {
		ssLogger.Log("AuthTokenResponse, msg: " + msg);
		string[] words = msg.Split( new char[]{ ',' });
		if( words.Length == 3){
			AuthToken token = new AuthToken();
			token.type = int.Parse(words[0]);
			token.value = words[1];
			UInt64.TryParse(words[2], out token.expiration);
			mTokens[token.type] = token;
		}							
	}

	public void AuthResponse(string msg) {
		ssLogger.Log("AuthResponse, msg: " + msg);
		AuthRet retObj = new AuthRet();
        string[] words = msg.Split(new char[] { '|' });
		if( string.IsNullOrEmpty(msg) ) {
			retObj.flag = (int)eFlag.eFlag_NoLogin;
		}
		else {
			if( words.Length != 7 ) {
				switch (LastSelectedPlat)
				{
					case ePlat.QQPLATID:
						{
							retObj.flag = (int)eFlag.eFlag_QQ_LoginFail;
							break;
						}
					case ePlat.WXPLATID:
						{
							retObj.flag = (int)eFlag.eFlag_WX_LoginFail;
							break;
						}
					case ePlat.FBPLATID:
						{
							retObj.flag = (int)eFlag.eFlag_FB_LoginFailure;
							break;
						}
					default:
						{
							retObj.flag = (int)eFlag.eFlag_Error;
							break;
						}
				}
			}
			else {
				retObj.flag = int.Parse(words[0]);
				retObj.desc = words[1];
				retObj.platform = int.Parse(words[2]);
				retObj.open_id = words[3];
				retObj.tokens = mTokens;
				retObj.user_id = words[4];
				retObj.pf = words[5];
				retObj.pf_key = words[6];

				if( retObj.flag == (int)eFlag.eFlag_Succ || retObj.flag == (int)eFlag.eFlag_WX_RefreshTokenSucc )
				{
					bool isQQ = (retObj.platform == (int)ePlat.QQPLATID);
					TssSdk.TssSdkSetUserInfo(isQQ ? TssSdk.EENTRYID.EE_QQ : TssSdk.EENTRYID.EE_WX,
						isQQ ? kQQAppId : kWXAppId,
						retObj.open_id);

					LoginInfo.Instance.SetAuthResult(retObj);
				}
			}
		}

		if (mCallback != null)
			mCallback(retObj);
		mCallback = null;
	}

	// For some time,
	// platform login module and other callback will be surpassing,
	// for example,OnApplicationPause works before OnApplicationFocus,
	// this may result in some un-expected result,
	// and we must deal with the callback pair.
	public void ClearCallback() {
		mCallback = null;
	}

	public void RequestGetPayResult(string message) {
		ssPlayerInfo.RequestGetTrophy(true);
	}

    #region Android
	public ePlat GetLoginRecord(){
		IntPtr objectClassPtr = AndroidJNI.FindClass (kPluginManagerClass);
		IntPtr methodID = AndroidJNI.GetStaticMethodID(objectClassPtr, "GetWGLoginRecord", "()I");
		jvalue[] args = new jvalue[]{
		};	
		int value = AndroidJNI.CallStaticIntMethod(objectClassPtr, methodID, args);
		return (ePlat)value;
	}

    public void ProcessPendingWakeup()
    {
        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodID = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGProcessPendingWakeup", "()V");
        jvalue[] args = new jvalue[]
		{
		};
        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodID, args);
    }

	// Logout
	public void Logout( WGPlatformLogoutDelegate callback = null ) {
		if(mLogoutCallback == null)
		{
			mLogoutCallback = callback;
			IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
			IntPtr methodID = AndroidJNI.GetStaticMethodID(objectClassPtr, "Logout", "()V");
			jvalue[] args = new jvalue[]{
			};			
			AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodID, args);	
		}
        PlatformAuthState = -1;
    }

	void OnLogoutFinished()
	{
		if(mLogoutCallback != null)
			mLogoutCallback();

		mLogoutCallback = null;
	}

    public bool WGIsPlatformInstalled(ePlat platform) {
		IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodID = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGIsPlatformInstalledPlugin", "(I)Z");
		jvalue[] args = new jvalue[1];
		args[0].i = (int)platform;

		bool ret = AndroidJNI.CallStaticBooleanMethod(objectClassPtr, methodID, args);
		return ret;
	}

	public bool WGIsPlatformSupportAPI(ePlat platform) {
		IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
		IntPtr methodID = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGIsPlatformSupportAPIPlugin", "(I)Z");
		jvalue[] args = new jvalue[1];
		args[0].i = (int)platform;

		bool ret = AndroidJNI.CallStaticBooleanMethod(objectClassPtr, methodID, args);
		return ret;
	}

    public void ResetQuickLoginID()
    {
        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodID = AndroidJNI.GetStaticMethodID(objectClassPtr, "ResetQuickLoginInfo", "()V");
        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodID, new jvalue[0]);
    }

	// login by sso
	public void AuthRequest(ePlat platform, WGPlatformAuthDelegate callback) {
		mCallback = callback;
		LastSelectedPlat = platform;
		IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
		IntPtr methodID = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGLogin", "(I)V");
		jvalue[] args = new jvalue[1];
		args[0].i = (int)platform;
		AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodID, args);	
	}

	///-------------------------------------------------------------------
	///gps---------------------------------------------------------------
	public static void GetLocationFromPlatform(LocationResult success, LocationResult fail) {
		m_LocationSuccess = success;
        m_LocationFail = fail;
		IntPtr objectClassPtr = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/LocationService");
		IntPtr methodGetInstance = AndroidJNI.GetStaticMethodID(objectClassPtr, "getInstance", "()Lcom/tencent/game/wrecklessracer/LocationService;");
		IntPtr methodStartLocating = AndroidJNI.GetMethodID(objectClassPtr, "startLocating", "()V");
		IntPtr locationService = AndroidJNI.CallStaticObjectMethod(objectClassPtr, methodGetInstance, new jvalue[0]);
		AndroidJNI.CallVoidMethod(locationService, methodStartLocating, new jvalue[0]);
	}

    public static double GetLongitude()
    {
        ssLogger.Log("GetLongitude");
        IntPtr objectClassPtr = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/LocationService");
        IntPtr methodGetInstance = AndroidJNI.GetStaticMethodID(objectClassPtr, "getInstance", "()Lcom/tencent/game/wrecklessracer/LocationService;");
        IntPtr methodGetLongitude = AndroidJNI.GetMethodID(objectClassPtr, "getLongitude", "()D");
        IntPtr locationService = AndroidJNI.CallStaticObjectMethod(objectClassPtr, methodGetInstance, new jvalue[0]);
		double jdoubValue = AndroidJNI.CallDoubleMethod(locationService, methodGetLongitude, new jvalue[0]);
        return jdoubValue;
    }

    public static double GetLatitude()
    {
        ssLogger.Log("GetLatitude");
        IntPtr objectClassPtr = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/LocationService");
        IntPtr methodGetInstance = AndroidJNI.GetStaticMethodID(objectClassPtr, "getInstance", "()Lcom/tencent/game/wrecklessracer/LocationService;");
        IntPtr methodGetLatitude = AndroidJNI.GetMethodID(objectClassPtr, "getLatitude", "()D");
        IntPtr locationService = AndroidJNI.CallStaticObjectMethod(objectClassPtr, methodGetInstance, new jvalue[0]);
		double jdoubValue = AndroidJNI.CallDoubleMethod(locationService, methodGetLatitude, new jvalue[0]);
        return jdoubValue;
    }

	public static void GetCellInfo(ref Protocol.SSPositionInfo info){
        ssLogger.Log("GetCellInfo");

        IntPtr objectClassPtr = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/LocationService");
        IntPtr methodGetInstance = AndroidJNI.GetStaticMethodID(objectClassPtr, "getInstance", "()Lcom/tencent/game/wrecklessracer/LocationService;");
        IntPtr methodGetCellInfoList = AndroidJNI.GetMethodID(objectClassPtr, "getCellInfoList", "()Ljava/util/ArrayList;");
		var locationService = AndroidJNI.CallStaticObjectMethod(objectClassPtr, methodGetInstance, new jvalue[0]);
		var cellInfoList = AndroidJNI.CallObjectMethod(locationService, methodGetCellInfoList, new jvalue[0]);

        IntPtr cellInfoClsPtr = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/CellIDInfo");
        IntPtr fidCellId = AndroidJNI.GetFieldID(cellInfoClsPtr, "cellId", "I");
        IntPtr fidMobileCountryCode = AndroidJNI.GetFieldID(cellInfoClsPtr, "mobileCountryCode", "I");
        IntPtr fidMobileNetworkCode = AndroidJNI.GetFieldID(cellInfoClsPtr, "mobileNetworkCode", "I");
        IntPtr fidLocationAreaCode = AndroidJNI.GetFieldID(cellInfoClsPtr, "locationAreaCode", "I");
        IntPtr fidRssi = AndroidJNI.GetFieldID(cellInfoClsPtr, "rssi", "I");

        IntPtr arrayListClsPtr = AndroidJNI.FindClass("java/util/ArrayList");
        IntPtr methodGetCellIdInfo = AndroidJNI.GetMethodID(arrayListClsPtr, "get", "(I)Ljava/lang/Object;");
        IntPtr methodGetSize = AndroidJNI.GetMethodID(arrayListClsPtr, "size", "()I");

        int cellInfoSize = AndroidJNI.CallIntMethod(cellInfoList, methodGetSize, new jvalue[0]);
        ssLogger.Log("cellInfoSize  " + cellInfoSize);
        cellInfoSize = cellInfoSize < 20 ? cellInfoSize : 20;

        info.iCellRefer = cellInfoSize;

        for (int i = 0; i < cellInfoSize; ++i)
        {
            jvalue[] tmpJArgs = new jvalue[1];
            tmpJArgs[0].i = i;
            var cellInfo = AndroidJNI.CallObjectMethod(cellInfoList, methodGetCellIdInfo, tmpJArgs);

            info.astLBSCells[i].iCellId = AndroidJNI.GetIntField(cellInfo, fidCellId);
            info.astLBSCells[i].iMcc = AndroidJNI.GetIntField(cellInfo, fidMobileCountryCode);
            info.astLBSCells[i].iMnc = AndroidJNI.GetIntField(cellInfo, fidMobileNetworkCode);
            info.astLBSCells[i].iLac = AndroidJNI.GetIntField(cellInfo, fidLocationAreaCode);
            info.astLBSCells[i].iRssi = AndroidJNI.GetIntField(cellInfo, fidRssi);
            ssLogger.Log("astLBSCells[" + i + "].iCellId = " + info.astLBSCells[i].iCellId);
        }
	}

	public static void GetWifiInfo(ref Protocol.SSPositionInfo info){
        ssLogger.Log("GetWifiInfo");

        IntPtr objectClassPtr = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/LocationService");
        IntPtr methodGetInstance = AndroidJNI.GetStaticMethodID(objectClassPtr, "getInstance", "()Lcom/tencent/game/wrecklessracer/LocationService;");
        IntPtr methodGetWifiInfoList = AndroidJNI.GetMethodID(objectClassPtr, "getWifiInfoList", "()Ljava/util/ArrayList;");
		var locationService = AndroidJNI.CallStaticObjectMethod(objectClassPtr, methodGetInstance, new jvalue[0]);
		var wifiInfoList = AndroidJNI.CallObjectMethod(locationService, methodGetWifiInfoList, new jvalue[0]);

        IntPtr wifiInfoClsPtr = AndroidJNI.FindClass("com/tencent/game/wrecklessracer/WifiInfo");
        IntPtr fidMac = AndroidJNI.GetFieldID(wifiInfoClsPtr, "mac", "Ljava/lang/String;");
        IntPtr fidRssi = AndroidJNI.GetFieldID(wifiInfoClsPtr, "rssi", "I");

        IntPtr arrayListClsPtr = AndroidJNI.FindClass("java/util/ArrayList");
        IntPtr methodGetCellIdInfo = AndroidJNI.GetMethodID(arrayListClsPtr, "get", "(I)Ljava/lang/Object;");
        IntPtr methodGetSize = AndroidJNI.GetMethodID(arrayListClsPtr, "size", "()I");

        int wifiInfoSize = AndroidJNI.CallIntMethod(wifiInfoList, methodGetSize, new jvalue[0]);
        wifiInfoSize = wifiInfoSize < 20 ? wifiInfoSize : 20;
        ssLogger.Log("wifiInfoSize " + wifiInfoSize);
        info.iWifiRefer = wifiInfoSize;

        for (int i=0;i<wifiInfoSize;++i){
            jvalue[] tmpJArgs = new jvalue[1];
            tmpJArgs[0].i = i;
            var wifiInfo = AndroidJNI.CallObjectMethod(wifiInfoList, methodGetCellIdInfo, tmpJArgs);

            var wifiMac = AndroidJNI.GetStringField(wifiInfo, fidMac);
            info.astLBSWifi[i].szMac = System.Text.Encoding.UTF8.GetBytes(wifiMac);
            ssLogger.Log("info.astLBSWifi[" + i + "].szMac = " + info.astLBSWifi[i].szMac);

            info.astLBSWifi[i].iRssi = AndroidJNI.GetIntField(wifiInfo, fidRssi);
            ssLogger.Log("info.astLBSWifi[" + i + "].iRssi = " + info.astLBSWifi[i].iRssi);
        }
    }

	void LocationServiceOnSuccess(string resultCode) {
		ssLogger.Log("LocationServiceOnSuccess");	
		m_LocationSuccess(int.Parse(resultCode));
	}

	void LocationServiceOnFail(string resultCode) {
		ssLogger.Log("LocationServiceOnFail " + resultCode.ToString());
		m_LocationFail(int.Parse(resultCode));
    }

    public void WGSendToQQ(WGPlatform.QQScene scene, string title, string desc, string url, string imgUrl,WGPlatformShareDelegate callback){

        mShareCallBack = callback;

        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGSendToQQPlugin = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGSendToQQPlugin", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");

        jvalue[] args = new jvalue[5];
        args[0].i = (int)scene;
        args[1].l = AndroidJNI.NewStringUTF(title);
        args[2].l = AndroidJNI.NewStringUTF(desc);
        args[3].l = AndroidJNI.NewStringUTF(url);
        args[4].l = AndroidJNI.NewStringUTF(imgUrl);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr,methodWGSendToQQPlugin,args);
    }

    public void WGSendToQQWithPhoto(WGPlatform.QQScene scene, string path, WGPlatformShareDelegate callback)
    {
        mShareCallBack = callback;

        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGSendToQQWithPhotoPlugin = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGSendToQQWithPhotoPlugin", "(ILjava/lang/String;)V");

        jvalue[] args = new jvalue[2];
        args[0].i = (int)scene;   
        args[1].l = AndroidJNI.NewStringUTF(path);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodWGSendToQQWithPhotoPlugin, args);
    }

    public void WGSendToWeixin(WGPlatform.WXScene scene, string title, string desc, string url, string mediaTagName, string thumbFileName, WGPlatformShareDelegate callback){

        mShareCallBack  = callback;

        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGSendToWeixinPlugin = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGSendToWeixinPlugin", "(ILjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");

        jvalue[] args = new jvalue[6];
        args[0].i = (int)scene;
        args[1].l = AndroidJNI.NewStringUTF(title);
        args[2].l = AndroidJNI.NewStringUTF(desc);
        args[3].l = AndroidJNI.NewStringUTF(url);
        args[4].l = AndroidJNI.NewStringUTF(mediaTagName);
        args[5].l = AndroidJNI.NewStringUTF(thumbFileName);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr,methodWGSendToWeixinPlugin,args);
    }

    public void WGSendToWeixinWithPhoto(WGPlatform.WXScene scene, string mediaTagName, string path, WGPlatformShareDelegate callback)
    {
        mShareCallBack = callback;

        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGSendToWeixinWithPhotoPlugin = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGSendToWeixinWithPhotoPlugin", "(ILjava/lang/String;Ljava/lang/String;)V");

        jvalue[] args = new jvalue[6];
        args[0].i = (int)scene;
        args[1].l = AndroidJNI.NewStringUTF(mediaTagName);
        args[2].l = AndroidJNI.NewStringUTF(path);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodWGSendToWeixinWithPhotoPlugin, args);
    }

    // 分享给Facebook朋友
    public void WGFBInviteFriends(string title, string message, WGPlatformShareDelegate callback)
    {
        mShareCallBack = callback;

        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGFBInviteFriendsPlugin = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGFBInviteFriendsPlugin", "(Ljava/lang/String;Ljava/lang/String;)V");

        jvalue[] args = new jvalue[2];
        args[0].l = AndroidJNI.NewStringUTF(title);
        args[1].l = AndroidJNI.NewStringUTF(message);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodWGFBInviteFriendsPlugin, args);
    }

    public void WGFBSendItemToFriend(string itemId, string userId, string title, string message, WGPlatformShareDelegate callback)
    {
        mShareCallBack = callback;

        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGFBSendItemToFriend = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGFBSendItemToFriend", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");

        jvalue[] args = new jvalue[4];
        args[0].l = AndroidJNI.NewStringUTF(itemId);
        args[1].l = AndroidJNI.NewStringUTF(userId);
        args[2].l = AndroidJNI.NewStringUTF(title);
        args[3].l = AndroidJNI.NewStringUTF(message);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodWGFBSendItemToFriend, args);
    }

    // 分享图片
    public void WGFBSharePhoto(string path, WGPlatformShareDelegate callback)
    {
        mShareCallBack = callback;

        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGFBSharePhoto = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGFBSharePhoto", "(Ljava/lang/String;)V");

        jvalue[] args = new jvalue[1];
        args[0].l = AndroidJNI.NewStringUTF(path);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodWGFBSharePhoto, args);
    }

    // 系统反馈
    // exception == true: SSGame_Exception, 用于生成问题单, 一般是未处理的异常信息反馈
    // exception == false: SSGame, 实现在线客服功能
    public void WGFeedback(string txt, bool exception = false)
    {
        ssLogger.Log(exception ? "SSGame_Exception" : "SSGame: " + txt);
        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodWGFeedback = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGFeedback", "(Ljava/lang/String;Ljava/lang/String;)V");
        
        jvalue[] args = new jvalue[2];
        args[0].l = AndroidJNI.NewStringUTF(exception ? "SSGame_Exception" : "SSGame");
        args[1].l = AndroidJNI.NewStringUTF(txt);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodWGFeedback, args);
    }
	#endregion

	#region Callback
	void ShareResponse(string msg) {
		ssLogger.Log("ShareResponse, msg: " + msg);

		ShareRet retObj = new ShareRet();

		string[] words = msg.Split(new char[]{','});

		if(string.IsNullOrEmpty(msg)){
			retObj.flag = -1;
		}else if(words.Length >= 3){
			retObj.flag = int.Parse(words[0]);
			retObj.platform = int.Parse(words[1]);
			retObj.type = int.Parse(words[2]);
		}

		if(mShareCallBack != null){
			mShareCallBack(retObj);
		}
	}

    public void SetWakeupDelegate(WGPlatformWakeupDelegate callback)
    {
        mWakeupCallback = callback;
    }

    void WakeupResponse(string msg)
    {
        ssLogger.Log("WakeupResponse, msg: " + msg);
        string[] words = msg.Split(new char[] { ',' });

        if (words.Length != 5)
            return;

        WakeupRet retObj = new WakeupRet();
        if (!int.TryParse(words[0], out retObj.errCode))
            return;

        if (!int.TryParse(words[1], out retObj.platform))
            return;

        retObj.code = words[2];
        retObj.media_tag_name = words[3];
        retObj.openId = words[4];
        if (mWakeupCallback != null)
            mWakeupCallback(retObj);
    }
	#endregion

    public int GetChannelID()
    {
        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodGetChannelID = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGGetChannelID", "()I");

        jvalue[] args = new jvalue[0];
        int iCID = AndroidJNI.CallStaticIntMethod(objectClassPtr, methodGetChannelID, args);

        return iCID;
    }

    public int GetRegisterChannelID()
    {
        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodGetChannelID = AndroidJNI.GetStaticMethodID(objectClassPtr, "WGGetRegisterChannelID", "()I");

        jvalue[] args = new jvalue[0];
        int iCID = AndroidJNI.CallStaticIntMethod(objectClassPtr, methodGetChannelID, args);

        return iCID;
    }

    public void LaunchAndroidPay()
    {
        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodLaunchAndroidPay = AndroidJNI.GetStaticMethodID(objectClassPtr, "LaunchPay", "(Ljava/lang/String;)V");

        jvalue[] args = new jvalue[1];
        args[0].l = AndroidJNI.NewStringUTF(LoginInfo.Instance.GetAuthRet().GetPayPf());

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodLaunchAndroidPay, args);
    }

    public void LaunchAndroidMPPay(byte payChannel, string saveValue, string discountType, string discountUrl)
    {
        IntPtr objectClassPtr = AndroidJNI.FindClass(kPluginManagerClass);
        IntPtr methodLaunchAndroidPay = AndroidJNI.GetStaticMethodID(objectClassPtr, "LaunchMPPay", "(BLjava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");

        jvalue[] args = new jvalue[5];
        args[0].b = payChannel;
        args[1].l = AndroidJNI.NewStringUTF(LoginInfo.Instance.GetAuthRet().GetPayPf());
        args[2].l = AndroidJNI.NewStringUTF(saveValue);
        args[3].l = AndroidJNI.NewStringUTF(discountType);
        args[4].l = AndroidJNI.NewStringUTF(discountUrl);

        AndroidJNI.CallStaticVoidMethod(objectClassPtr, methodLaunchAndroidPay, args);
    }
}

#endif // UNITY_ANDROID
