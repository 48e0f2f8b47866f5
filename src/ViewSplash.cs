/*
 * Runs the splash and login screen. Start fades a white cover and hides the panels, and StartLogin
 * either re-authenticates with the recorded platform or shows the login buttons, then shows any
 * message queued through SetSplashShowMsgInfo. Each login button passes the terms and network
 * checks, logs the SDK out, and in the logout callback calls AuthRequest with EventAuthResponse as
 * the result handler. On a good auth result, EventAuthResponse asks LoginInfo for a game-server
 * login, and LoginGameServerRes applies the returned flags and enters the tutorial or the garage,
 * or handles the server's error ids. tryTimes is shared by all these paths and counts failed
 * attempts; past two, error boxes switch from a timed box to a per-second countdown.
 */
using System;
using System.Text;
using UnityEngine;

public class ViewSplash : MonoBehaviour
{
    public UILabel m_Uin;

    public UILabel m_Password;

    //--------------------------------------------------
    public UILabel m_ErrMessage;

    public UILabel m_DetailMsg;

    /// <summary>
    /// White sprite that covers the screen at startup. Start sets it to full alpha, and
    /// handlefakesplash fades it out.
    /// </summary>
    public GameObject m_SpriteWhiteBlock;

    public GameObject m_PanelLogin;
    public GameObject m_PanelLoginWX;
    public GameObject m_PanelLoginFB;
    public GameObject m_PanelQuickLogin;
    public GameObject m_PanelGuestLogin;
    public GameObject m_PanelTerms;
    public GameObject m_PanelLoginPC;

    public GameObject m_FrontCover;

    public GameObject m_PanelMessage;
    public GameObject ConfirBtn;

    public GameObject m_PanelStyle;

    public GameObject m_BGTex;
    public GameObject m_Logo;
    /// <summary>
    /// True while ShowLoginButton has the login panel up, false after HideLoginButton; static, so
    /// it is readable without an instance.
    /// </summary>
    public static bool m_InLoginState;
    /// <summary>
    /// Set by StartLogin when a login record exists. EventAuthResponse reports the Facebook
    /// permission metrics only when this is false, that is, for button-driven logins.
    /// </summary>
    public static bool m_IsAutoLogin;
    
    //--------------------------------------------------
    private static ViewSplash m_View = null;

    public static ViewSplash Instance
    {
        get { return m_View; }
    }
    
    private void OnDestroy()
    {
        m_View = null;
    }

    //------------------------------------------------

    private int maxInvokeTimes = 10;
    /// <summary>
    /// Number of one-second ticks elapsed in the current countdown. It is reset to 0 when a
    /// countdown starts and when one ends.
    /// </summary>
    private int invokeTimes = 0;
    /// <summary>
    /// Counts login attempts. Each button path adds one, results the user caused (cancel, not
    /// installed, unsupported) take it back, and a successful game login resets it to 0. A value
    /// above 2 switches error display to the countdown box.
    /// </summary>
    private int tryTimes = 0;
    
    /// <summary>
    /// Help link from the last ShowMessageBox call. OnClickDetail opens it, or the feedback page
    /// when it is empty, then clears it.
    /// </summary>
    private string HelpURL = string.Empty;

    //------------重新登录相关提示------

    public class ViewSplashShowMsgBoxInfo
    {
        public ViewSplashShowMsgBoxInfo()
        {
        }
        public string Msg;
        public float lastTime;
        public bool ShowConfirBtn;
        public string helpUrl;
        public string detailMsg;
    }

    /// <summary>
    /// Pending message box. It is static, so it survives while no splash instance exists;
    /// StartLogin shows it once and clears it.
    /// </summary>
    static ViewSplashShowMsgBoxInfo splashShowMsgBoxInfo = null;

    private bool SupportWXLogin()
    {
        // WeChat login needs both the app installed and its API supported; EventLoginWX offers a
        // download otherwise.
        return WGPlatform.Instance.WGIsPlatformInstalled(WGPlatform.ePlat.WXPLATID)
            && WGPlatform.Instance.WGIsPlatformSupportAPI(WGPlatform.ePlat.WXPLATID);
    }

    /// <summary>
    /// Only registers the instance and prepares the visuals; the login buttons stay hidden until
    /// StartLogin or a message box timeout shows them.
    /// </summary>
    void Start()
    {
        m_View = this;
        // Music starts 0.1 seconds later, and the white cover starts fading 0.2 seconds later via
        // CoroutineManager.
        Invoke("PlayBGMSplash", 0.1f);

        m_PanelLoginPC.SetActiveRecursively(false);
        m_PanelLogin.SetActiveRecursively(false);
        m_PanelMessage.SetActiveRecursively(false);

        m_SpriteWhiteBlock.active = true;
        m_SpriteWhiteBlock.GetComponent<UISprite>().alpha = 1;
        CoroutineManager.Invoke(this, "handlefakesplash", 0.2f);
        //------------------------

        SystemUtil.MTAButtonReport("app_login_splash");
        SystemUtil.MTAButtonReportOnce("app_login_splash_1");
    }

    /// <summary>
    /// LoginWithWGSDK is the constant true, so the SDK branch always runs. An UNKNOWNPLATID record
    /// shows the buttons; any other record starts auto login with that platform.
    /// </summary>
    public void StartLogin()
    {
        bool LoginWithWGSDK = true;
        m_IsAutoLogin = false;

        if (LoginWithWGSDK)
        {
            WGPlatform.LastSelectedPlat = WGPlatform.Instance.GetLoginRecord();
            if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.UNKNOWNPLATID)
            {
                handleShowLogin();
            }
            else
            {
                m_IsAutoLogin = true;
                LoginWithRecord();
            }
        }

        // Initialised before the pending message below, whose ShowMessageBox schedules
        // HideMessageBox through CoroutineManager.Invoke.
        CoroutineManager.Init(Time.realtimeSinceStartup);

        // A queued message hides the login buttons that may just have been shown; they return when
        // HideMessageBox fires after lastTime seconds.
        if (splashShowMsgBoxInfo != null)
        {
            ShowMessageBox(splashShowMsgBoxInfo.Msg, splashShowMsgBoxInfo.lastTime, splashShowMsgBoxInfo.ShowConfirBtn, splashShowMsgBoxInfo.helpUrl, splashShowMsgBoxInfo.detailMsg);
            splashShowMsgBoxInfo = null;
        }
    }

    void PlayBGMSplash()
    {
        ssAudioManager.PlayBGM(BGStatus.BGS_LOADING);
    }
    
    //------------------------------------------------
    public void handlefakesplash()
    {
        // Target is fully transparent white, so the cover fades out over 1.5 seconds and reveals
        // the screen underneath.
        Color alphacolor = new Color(1, 1, 1, 0);
        TweenColor.Begin(m_SpriteWhiteBlock, 1.5f, alphacolor);

    }
    //------------------------------------------------
    // show login button
    public void handleShowLogin()
    {
        ShowLoginButton();
    }
    //------------------------------------------------
    // show tips
    public void handleLoginTips()
    {
    }
    //------------------------------------------------
    // enter garage
    public void handleEnterGarage()
    {
        // The UI state is set before the scene load so the garage opens on its home view.
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        ssSceneLoader.LoadGarageScene(null, null);
    }
    //------------------------------------------------
    // enter garage
    public void EventStyle1()
    {
        ssGame.Instance.InvokeHeartBeat(60);
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        ssSceneLoader.LoadGarageScene(null, null);
    }
    //------------------------------------------------
    // enter garage
    public void EventStyle2()
    {
    }

    //------------------------------------------------
    // Login with last login type
    public void LoginWithRecord()
    {
        MenuLoading.Create(Localization.instance.Get("GetLoginRecord"));

        WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;

        ssLogger.Log("Auto login! Last select plat " + WGPlatform.LastSelectedPlat.ToString());

        Invoke("AutoLoginTimeOut", 30);
        // The auto attempt counts toward tryTimes just like a button press.
        tryTimes++;
        SDK.AuthRequest(WGPlatform.LastSelectedPlat, this.EventAuthResponse);
    }

    void AutoLoginTimeOut()
    {
        // Force delete, because the loading overlay created in LoginWithRecord is still up when
        // the timer fires.
        MenuLoading.ForceDeleteObject();
        ShowLoginButton();
    }

    //------------------------------------------------
    // Login WG PC
    public void EventLoginPC()
    {
    }

    //------------------------------------------------
    // Login WG WX
    private void LoginWX()
    {
        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_WECHAT_AUTH);
        MenuLoading.ReleaseObject();
        WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
        SDK.AuthRequest(WGPlatform.ePlat.WXPLATID, this.EventAuthResponse);
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthWX"));
    }

    //------------------------------------------------
    // Login WG QQ
    private void LoginQQ()
    {
        MenuLoading.ReleaseObject();
        WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
        SDK.AuthRequest(WGPlatform.ePlat.QQPLATID, this.EventAuthResponse);
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthQQ"));
    }

    //------------------------------------------------
    // Login WG FB
    private void LoginFB()
    {
        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_FACEBOOK_AUTH);
        MenuLoading.ReleaseObject();
        WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
        SDK.AuthRequest(WGPlatform.ePlat.FBPLATID, EventAuthResponse);
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthFB"));
    }

    //------------------------------------------------
    // Login WG QK
    private void QuickLogin()
    {
        MenuLoading.ReleaseObject();
        WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
        SDK.AuthRequest(WGPlatform.ePlat.QKPLATID, EventAuthResponse);
        MenuLoading.Create("ProcessAuth", Localization.instance.Get("ProcessAuthQuick"));
    }

    //------------------------------------------------
    // Login WG wx
    public void EventLoginWX()
    {
        if (!SupportWXLogin())
        {
            MenuPopUp.Create(MenuPopUp.eStyle.ConfirmCancel,
                             OnDownloadWeChat, null,
                             Localization.instance.Get("WeChat_NotInstall"));
            return;
        }

        // True means the terms dialog is now showing with this method as its OK callback, so the
        // login resumes after acceptance.
        if (CheckToSVersion(EventLoginWX))
        {
            return;
        }

        // Recording the version here stops EventQuickLogin from showing its tips popup on a later
        // visit.
        UpdateQKTipsVersion();
        
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            // Offline: a 3-second box with no confirm button, and both login panels are hidden
            // until HideMessageBox brings them back.
            ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
        else
        {
            WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
            // The actual auth request happens in LoginWX once logout completes. The attempt is
            // counted now, and a blank loading overlay covers the wait.
            SDK.Logout(LoginWX);
            tryTimes++;
        
            MenuLoading.Create(string.Empty);
        }      
    }

    //------------------------------------------------
    // Login WG qq
    public void EventLoginQQ()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
        else
        {
            WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
            SDK.Logout(LoginQQ);
            tryTimes++;
            MenuLoading.Create(string.Empty);
        }

    }

    //------------------------------------------------
    // Login WG fb
    public void EventLoginFB()
    {
        if (CheckToSVersion(EventLoginFB))
        {
            return;
        }

        UpdateQKTipsVersion();

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
        else
        {
            WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
            SDK.Logout(LoginFB);
            tryTimes++;
        
            MenuLoading.Create(string.Empty);
        }

    }

    //------
    // Login WG QuickLogin
    public void EventQuickLogin()
    {
        if (CheckToSVersion(EventQuickLogin))
        {
            return;
        }
        
        if (HasNewQKTipsVersion())
        {
            MenuPopUpQK.CreateLogin(this.gameObject, "EventLoginFB", "EventLoginWX", "EventQuickLogin");
            UpdateQKTipsVersion();
        }
        else
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowMessageBox(Localization.instance.Get("ErrNoNetwork"), 3, false);
                m_PanelLogin.SetActiveRecursively(false);
                m_PanelLoginPC.SetActiveRecursively(false);
            }
            else
            {
                WGPlatform SDK = ssGame.Instance.CurrentWGPlatform;
                SDK.Logout(QuickLogin);
                tryTimes++;
        
                MenuLoading.Create(string.Empty);
            }
        }
    }

    //------
    // Login Guest
    public void EventLoginGuest()
    {
        if (CheckToSVersion(EventLoginGuest))
        {
            return;
        }
        
        UpdateQKTipsVersion();
        
        ssGameData.StartGuestGame();
    }

    //------------------------------------------------
    // Authentication Response from WG SDK
    public void EventAuthResponse(WGPlatform.AuthRet ret)
    {
        // Without this cancel, the 30-second timeout could show the login buttons in the middle of
        // a successful login.
        if (IsInvoking("AutoLoginTimeOut"))
        {
            CancelInvoke("AutoLoginTimeOut");
        }

        WGPlatform.PlatformAuthState = ret.flag;

        // Flags 0 and 2005 count as success. Any flag other than 0, 2005, 1008 and 12345 means
        // show an error and let the user try again. For example, a flag of 1008 gives neither
        // success nor a retry box.
        bool bTryNext = ret.flag != 0 && ret.flag != 2005 && ret.flag != 1008 && ret.flag != 12345;
        bool bIsValidTry = true;
        bool bSuccess = ret.flag == 0 || ret.flag == 2005;

        // Platform 1 closes the WeChat auth timer and platform 8 the Facebook one, with 0 for
        // success and -1 for failure.
        if (ret.platform == 1)
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_WECHAT_AUTH, bSuccess ? 0 : -1);
            if (bSuccess)
            {
                SystemUtil.MTAButtonReport("app_wx_auth_success");
                SystemUtil.MTAButtonReportOnce("app_wx_auth_success_1");
            }
            else
            {
                SystemUtil.MTAButtonReport("app_wx_auth_fail");
            }
        }
        else if (ret.platform == 8)
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_FACEBOOK_AUTH, bSuccess ? 0 : -1);
            if (bSuccess)
            {
                SystemUtil.MTAButtonReport("app_fb_auth_success");
                SystemUtil.MTAButtonReportOnce("app_fb_auth_success_1");
                if (!m_IsAutoLogin)
                {
                    // Chooses which permission metric to send based on whether the returned desc
                    // mentions publish_actions.
                    if(ret.desc.Contains("publish_actions"))
                        SystemUtil.MTAButtonReport("btn_fb_postpermission_skip");
                    else
                        SystemUtil.MTAButtonReport("btn_fb_postpermission_ok");
                }
            }
            else
            {
                SystemUtil.MTAButtonReport("app_fb_auth_fail");
            }
        }
        if (bSuccess)
        {
            SystemUtil.MTAButtonReport("app_auth_success");
            SystemUtil.MTAButtonReportOnce("app_auth_success_1");
        }

        // Platform 3 marks quick login. UseQuickLoginPay starts from that value but is overwritten
        // from the server flag in LoginGameServerRes after a successful game login.
        ssGame.IsQuickLogin = ret.platform == 3;
        ssGame.UseQuickLoginPay = ssGame.IsQuickLogin;

        ssLogger.Log("WGPlatform.AuthRet flag : " + ret.flag);
        // Each error case sets the localized text shown later. Cases that decrement tryTimes undo
        // the count taken when the attempt started, so cancellations and missing apps do not push
        // the user toward the countdown. Flags not listed leave the previous text in place.
        switch ((WGPlatform.eFlag)ret.flag)
        {
            case WGPlatform.eFlag.eFlag_QQ_NoAcessToken:
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NoAcessToken");
                break;
            case WGPlatform.eFlag.eFlag_QQ_UserCancel:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_UserCancel");
                break;
            case WGPlatform.eFlag.eFlag_QQ_LoginFail:
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_LoginFail"); ;
                break;
            case WGPlatform.eFlag.eFlag_QQ_NetworkErr:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NetworkErr"); ;
                break;
            case WGPlatform.eFlag.eFlag_QQ_NotInstall:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NotInstall"); ;
                break;
            case WGPlatform.eFlag.eFlag_QQ_NotSupportApi:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_QQ_NotSupportApi"); ;
                break;
            case WGPlatform.eFlag.eFlag_WX_NotInstall:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_NotInstall"); ;
                break;
            case WGPlatform.eFlag.eFlag_WX_NotSupportApi:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_NotSupportApi"); ;
                break;
            case WGPlatform.eFlag.eFlag_WX_UserCancel:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_UserCancel"); ;
                break;
            case WGPlatform.eFlag.eFlag_WX_UserDeny:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_UserDeny"); ;
                break;
            case WGPlatform.eFlag.eFlag_WX_LoginFail:
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_LoginFail"); 
                break;
            case WGPlatform.eFlag.eFlag_WX_RefreshTokenFail:
                m_ErrMessage.text = Localization.instance.Get("eFlag_WX_RefreshTokenFail"); 
                break;
            case WGPlatform.eFlag.eFlag_FB_UserCancelled:
                tryTimes--;
                m_ErrMessage.text = Localization.instance.Get("eFlag_FB_UserCancelled");
                break;
            case WGPlatform.eFlag.eFlag_FB_LoginFailure:
                m_ErrMessage.text = Localization.instance.Get("eFlag_FB_LoginFailure");
                break;
            case WGPlatform.eFlag.eFlag_FB_PermissionDeclined:
                // Returns early, so no error box appears and the panels stay as they are; the
                // popup's continue button retries through ContinueLoginFB.
                MenuPopUp.Create(MenuPopUp.eStyle.Continue, ContinueLoginFB, null, Localization.instance.Get("eFlag_FB_PermissionDeclined"));
                return;
            case WGPlatform.eFlag.eFlag_FB_AccessTokenExpired:
                m_ErrMessage.text = Localization.instance.Get("eFlag_FB_AccessTokenExpired"); ;
                break;
            case WGPlatform.eFlag.eFlag_Error:
                m_ErrMessage.text = Localization.instance.Get("eFlag_Error"); ;
                break;
            case WGPlatform.eFlag.eFlag_NotInWhiteList:
            // bIsValidTry false skips the panel-hiding branch below. The login buttons are shown
            // and the loading overlay removed, so the user can pick a platform.
            case WGPlatform.eFlag.eFlag_NoLogin:
                bIsValidTry = false;
                ViewSplash.Instance.handleShowLogin();
                MenuLoading.ForceDeleteObject();
                break;
            case WGPlatform.eFlag.eFlag_WX_RefreshTokenSucc:
            case WGPlatform.eFlag.eFlag_Succ:
                m_ErrMessage.text = string.Empty;
                // A successful auth does not count as a failed try. The game-server request then
                // continues in LoginGameServerRes.
                tryTimes--;
                MenuLoading.Create(Localization.instance.Get("ProcessLoginGameServer"));
                LoginInfo.Instance.RequestLogin(LoginGameServerRes);
                break;
        } // switch

        ssLogger.Log("tryTimes = " + tryTimes + ", m_ErrMessage.text = " + m_ErrMessage.text);

        if (bTryNext)
        {
            MenuLoading.ForceDeleteObject();
            // Example: three failing attempts in a row leave tryTimes at 3, so the third error
            // opens a 10-second countdown instead of the 4-second box.
            if( tryTimes <= 2 )
            {
                ShowMessageBox(m_ErrMessage.text, 4, false);
            }
            else
            {
                ShowMsgBoxWithCountDown(m_ErrMessage.text, 10, false);
            }
        }
        else if (bIsValidTry)
        {
            // A valid non-retry result, such as success, clears the message box and both login
            // panels while the server login runs.
            m_PanelMessage.SetActiveRecursively(false);
            ConfirBtn.SetActiveRecursively(false);
            m_PanelLogin.SetActiveRecursively(false);
            m_PanelLoginPC.SetActiveRecursively(false);
        }
    }

    //------------------------------------------------
    // Scheduler for display or change as time passes for msg box
    private void CountDownLogin()
    {
        if (invokeTimes >= 1)
        {
            m_ErrMessage.text = string.Format(Localization.instance.Get("RetryAfterSeconds"), (maxInvokeTimes - invokeTimes));
        }

        invokeTimes++;
        if (invokeTimes > maxInvokeTimes)
        {
            invokeTimes = 0;
            CancelInvoke("CountDownLogin");
            HideMessageBox();
        }

    }

    //------------------------------------------------
    // Hide login button when msgbox visible
    void HideLoginButton()
    {
        m_InLoginState = false;
        if (m_PanelLoginPC != null)
        {
            m_PanelLoginPC.SetActiveRecursively(false);
        }
        if (m_PanelLogin != null)
        {
            m_PanelLogin.SetActiveRecursively(false);
        }
        m_PanelTerms.SetActiveRecursively(false);
    }

    //------------------------------------------------
    // show login button
    void ShowLoginButton()
    {
        m_InLoginState = true;
        if (m_PanelLogin != null)
        {
            m_PanelLogin.SetActiveRecursively(true);
            SetLoginButtonEnable(true);
            m_PanelTerms.SetActiveRecursively(MenuTermPrivacy.HasNewToSVersion());
        }
    }

    //------------------------------------------------
    // Hide message box;also display login button
    public void HideMessageBox()
    {
        if (m_PanelMessage != null)
        {
            m_PanelMessage.SetActiveRecursively(false);
        }
        ShowLoginButton();
    }
    //------------------------------------------------
    // APP Upgrade
    void UpdateGameVersion()
    {
        ssGame.Instance.UpdateGameVersion();
        DontUpdateGameVersion();
    }

    void DontUpdateGameVersion()
    {
        ShowLoginButton();
    }

    //------------------------------------------------
    // New User Tutorial
    void RequestStartTutorial()
    {
        ssPlayerInfo.Instance.RequestStartTutorial();
    }

    //--------------------------------------------------
    void EnterNewScene()
    {
        ssGame.Instance.InvokeHeartBeat(60);

        if (ssGame.bTutorial)
        {
            WGPlatform.AuthRet authret = LoginInfo.Instance.GetAuthRet();
            SystemUtil.AdStatisticsEvent("register", authret.open_id);

            ssGame.ms_iTutorialFrom = 1;
            RequestStartTutorial();
        }
        else
        {
            SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_ENTER_MAIN);
            EventStyle1();
        }
    }
    //------------------------------------------------
    // Login Game Server Response
    void LoginGameServerRes(CSMsgResult result, Protocol.CSMsg msg)
    {
        string strShow = string.Empty;
        
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResLoginPara para = msg.stMsgPara.stResLoginPara;

            // Server and domain IP lists are saved only when the reply says they changed.
            if (para.bNeedUpdateIPList == 1)
            {
                WorldSvrManager.Instance.SaveSvrIPList(para.stIPListInfo);
                WorldSvrManager.Instance.SaveDomainIPList(para.stDomainListInfo);
            }

            // Debug output of the server info and UID, shown only when the ShowSvrInfo entry
            // exists.
            if (Utility.Exist(string.Empty, "ShowSvrInfo"))
            {
                NGUIDebug.Log(StringUtility.UTF8BytesToString(ref para.szSvrInfo) + " UID = " + para.stPlayerID.dwUID);
            }
             

            // Entered only when the server's result info reports success; other results take the
            // else branch below.
            if (para != null && ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                //---------------MTA------------
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_GAME_LOGIN, 0);

                SystemUtil.MTAButtonReport("app_login_success");
                SystemUtil.MTAButtonReportOnce("app_login_success_1");


                if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.WXPLATID)
                {
                    SystemUtil.MTAButtonReport("app_wx_login_success");
                    SystemUtil.MTAButtonReportOnce("app_wx_login_success_1");
                }
				else if(WGPlatform.LastSelectedPlat == WGPlatform.ePlat.FBPLATID)
				{
					SystemUtil.MTAButtonReport("app_fb_login_success");
					SystemUtil.MTAButtonReportOnce("app_fb_login_success_1");
				}
                else if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QKPLATID)
                {
                    SystemUtil.MTAButtonReport("app_qk_login_success");
                    SystemUtil.MTAButtonReportOnce("app_qk_login_success_1");
                }

                ssUtil.ClientCloseTag = para.dwClientCloseTag;
                ssGame.LoginCount = (int)para.dwLoginCount;
                // 登录时显示新手教程
                ssGame.bTutorial = (para.dwLoginCount == 1) || ssUtil.GetLoginFlagState(para.dwFlag, Protocol.ENMLoginFlagIdx.ELFI_SHOW_TUTORIAL)
                    && ssGame.LoginCountSinceApplicationBegin == 0;
                ssGame.showSwitchPlatformTip = ssUtil.GetLoginFlagState(para.dwFlag, Protocol.ENMLoginFlagIdx.ELFI_SHOW_PLAT_CHANGE_TIPS);
                ssGame.bCanShareSNS = ssUtil.GetLoginFlagState(para.dwFlag, Protocol.ENMLoginFlagIdx.ELFI_CAN_SHARE_SNS);
                ssGame.UseQuickLoginPay = ssUtil.GetLoginFlagState(para.dwFlag, Protocol.ENMLoginFlagIdx.ELFI_DUMMY_PAY);
                // When encryption is required, the key is refreshed from the reply header's UID
                // and session id before any further traffic.
                Network.bCryptProtocol = ssUtil.GetLoginFlagState(para.dwFlag, Protocol.ENMLoginFlagIdx.ELFI_NEED_ENCRYPT);
                if (Network.bCryptProtocol)
                {
                    Network.RefreshCryptKey(msg.stHead.dwUID, msg.stHead.dwSessionID);
                }

                Network.RefreshPCT(para.dwFlag);

                LoginInfo.Instance.m_LatestVer = ssPlayerProfile.Version.Create(para.dwLatestVersionMajor, para.dwLatestVersionMinor);

                ssVipData.m_VipQQ = ssUtil.GetLoginFlagState(para.dwFlag, Protocol.ENMLoginFlagIdx.ELFI_QQ_VIP);
                ssVipData.m_VipWo = ssUtil.GetLoginFlagState(para.dwFlag, Protocol.ENMLoginFlagIdx.ELFI_WX_CUU_VIP);

                ssUtil.RefreshServerTime(para.ullServerTime);

                // All three random seeds are cleared on each successful login.
                ssPlayerInfo.StartGameRandSeed = 0;
                ssPlayerInfo.GameUseGasRandSeed = 0;
                ssPlayerInfo.GameBuyGasRandSeed = 0;

                // Success with id 5090 still logs the user in but offers an upgrade first. The URL
                // comes from the last argument when arguments exist, and the popup's buttons call
                // UpdateGameVersion or EnterNewScene by name.
                if (para.stResultInfo.wID == 5090)
                {
                    if (para.stResultInfo.stArgs.bNum > 0)
                    {
                        ssGame.AppUpgradeUrlAdress = StringUtility.UTF8BytesToString(ref para.stResultInfo.stArgs.astArgs[para.stResultInfo.stArgs.bNum - 1].stValue.stStringValue.szValue);  
                    }
                    MenuPopUp.Create(MenuPopUp.eStyle.Upgrade,
                    this.gameObject,
                    "UpdateGameVersion",
                    "EnterNewScene", string.Format(ssUtil.GetTipsString(para.stResultInfo), LoginInfo.Instance.m_LatestVer));
                }
                else
                {
                    EnterNewScene();
                }

                // Incremented after the tutorial decision, so a second login in the same session
                // does not retrigger the tutorial through the flag.
                ssGame.LoginCountSinceApplicationBegin++;
                //clear try times.
                tryTimes = 0;

                // Request for lottery list
                ssLotteryData.RequestGetLotteryInfo(MenuLottery.ms_iLotteryVer);
            }
            else
            {
                // Server rejected the login. strShow holds the server's tip text, and the shared
                // check at the end shows it only if tryTimes is still above 0 after the switch.
                SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_GAME_LOGIN, -1);
                MenuLoading.ReleaseObject();
                strShow = ssUtil.GetTipsString(para.stResultInfo);
                switch (para.stResultInfo.wID)
                {
                    case 5078:              // 重新授权登录
                        // The counter is zeroed and the connection reset before the auth restarts
                        // with QQ if that was the last platform, otherwise with WeChat.
                        tryTimes = 0;
                        Network.Instance.Reset(0);
                        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
                        {
                            EventLoginQQ();
                        }
                        else
                        {
                            EventLoginWX();
                        }
                        break;
                    case 5035:              
                        // Shown for 10 seconds with the confirm button.
                        ShowMessageBox(strShow, 10f, true);
                        break;
                    case 5065:              // 维护时间
                        tryTimes = 0;
                        // The countdown length comes from the first argument's uint value. Zeroing
                        // tryTimes makes the final check skip its own box, so the countdown is not
                        // replaced.
                        ShowMsgBoxWithCountDown(strShow, (int)para.stResultInfo.stArgs.astArgs[0].stValue.dwUintValue, false);
                        break;
                    case 5055:              // App need upgrade
                        // tryTimes 0 keeps the final box from covering the upgrade popup. The
                        // popup's decline button only restores the login buttons.
                        tryTimes = 0;

                        if (para.stResultInfo.stArgs.bNum > 0)
                        {
                            ssGame.AppUpgradeUrlAdress = StringUtility.UTF8BytesToString(ref para.stResultInfo.stArgs.astArgs[para.stResultInfo.stArgs.bNum - 1].stValue.stStringValue.szValue);
                        }

                        MenuPopUp.Create(MenuPopUp.eStyle.Upgrade,
                        this.gameObject,
                        "UpdateGameVersion",
                        "DontUpdateGameVersion",
                         strShow);
                        break;
                    case 5072:     // 指定服务器登陆 走个登陆就好了
                        tryTimes = 0;
                        // With specified world info, the server list is replaced, the network
                        // reset and reconnected, and the login re-sent through
                        // SvrSpecifiedLoginWorldReLogin. The early return skips the final error
                        // box. Without the info, tryTimes 0 means no box is shown.
                        if (para.bHasLoginSpecifiedWorldInfo == 1)
                        {
                            WorldSvrManager.Instance.SetAndReSelectSpecifiedSvrIPList(para.stLoginSpecifiedWorldInfo, 0 /*用户数据还没有下来先0*/);
                            Network.Instance.Reset(0);
                            MenuLoading.Create(Localization.instance.Get("ProcessLoginGameServer"));
                            Network.Instance.ConnectGameServer(SvrSpecifiedLoginWorldReLogin);
                            return;
                        }
                        break;
                    default:              // Failed for unknown reason
                        // Unknown ids count as a failed try, so the final check shows the server's
                        // tip.
                        tryTimes++;
                        break;
                }

            }
        }
        else
        {
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_GAME_LOGIN, -1);
            MenuLoading.ReleaseObject();
            tryTimes++;
            // Transport-level failure: the message is the localized text keyed by the result's
            // enum name.
            strShow = Localization.instance.Get(result.ToString());
        }

        // If enough tried
        if (!string.IsNullOrEmpty(strShow) && tryTimes > 0)
        {
            // Same threshold as EventAuthResponse, but the short box here lasts 3 seconds.
            if (tryTimes <= 2)
            {
                ShowMessageBox(strShow, 3, false);
            }
            else
            {
                ShowMsgBoxWithCountDown(strShow, 10, false);
            }
        }
    }

    /// <summary>
    /// Reconnect callback for the specified-world case. It repeats the login request with the same
    /// reply handler.
    /// </summary>
    void SvrSpecifiedLoginWorldReLogin()
    {
        LoginInfo.Instance.RequestLogin(LoginGameServerRes);
    }


    /// <summary>
    /// Unlike ShowMessageBox, this hides neither the login buttons nor the loading overlay.
    /// Resetting invokeTimes and setting the maximum restarts the count, and the first tick comes
    /// after one second.
    /// </summary>
    public void ShowMsgBoxWithCountDown(string text, int CountDownTimes, bool ShowCoinfirmBtn = true)
    {
        m_ErrMessage.text = text;
        m_PanelMessage.SetActiveRecursively(true);
        ConfirBtn.SetActiveRecursively(ShowCoinfirmBtn);
        invokeTimes = 0;
        maxInvokeTimes = CountDownTimes;

        InvokeRepeating("CountDownLogin",
            1,    // wait 1sec for the start of first invoke 
            1);   // invoke every 1 sec . 

    }

    /// <summary>
    /// Static, so other code can queue a message while no splash screen exists. Only the latest
    /// call is kept, and StartLogin shows it.
    /// </summary>
    public static void SetSplashShowMsgInfo(string text, float lastTime = 2, bool ShowConfirmBtn = true, string helpurl = null, string detailMsg = null)
    {
        splashShowMsgBoxInfo = new ViewSplashShowMsgBoxInfo();
        splashShowMsgBoxInfo.Msg = text;
        splashShowMsgBoxInfo.lastTime = lastTime;
        splashShowMsgBoxInfo.ShowConfirBtn = ShowConfirmBtn;
        splashShowMsgBoxInfo.helpUrl = helpurl;
        splashShowMsgBoxInfo.detailMsg = detailMsg;
    }

    //------------------------------------------------
    // ShowMessageBox
    public void ShowMessageBox(string text, float lastTime = 2, bool ShowConfirmBtn = true, string helpurl = null, string detailMsg = null)
    {
        HideLoginButton();
        MenuLoading.ForceDeleteObject();

        HelpURL = helpurl;
        if (!String.IsNullOrEmpty(text))
        {
            m_ErrMessage.text = text;
        }
        else
        {
            m_ErrMessage.text = string.Empty;
        }
        ssLogger.Log(m_ErrMessage);

        if (!String.IsNullOrEmpty(detailMsg))
        {
            m_DetailMsg.text = detailMsg;
        }
        else
        {
            m_DetailMsg.text = Localization.instance.Get("DefaultDetailMsg");
        }

        if (m_PanelMessage != null)
        {
            m_PanelMessage.SetActiveRecursively(true);
        }
        if (ConfirBtn != null)
        {
            ConfirBtn.SetActiveRecursively(ShowConfirmBtn);
        }
        CoroutineManager.Invoke(this, "HideMessageBox", lastTime);
    }

    /// <summary>
    /// Opens the help link given to the last ShowMessageBox, or the localized feedback page when
    /// none was given, then closes the box early.
    /// </summary>
    void OnClickDetail()
    {
        string url;
        if(string.IsNullOrEmpty(HelpURL))
        {
            url = Localization.instance.Get("FeedBack_UrlHome");
        }
        else
        {
            url = HelpURL;
        }
        Application.OpenURL(url);
        HelpURL = string.Empty;
        HideMessageBox();
    }
    
    public void OnClickTerms()
    {
        string url = Localization.instance.Get("UserProtocol");
        Application.OpenURL(url);
    }

    //------------------------------------------------
    // Terms
    public void OnTermsActivate(bool isActive)
    {
        if (isActive)
        {
            SystemUtil.MTAButtonReport("user_check_terms");
        }
        SetLoginButtonEnable(isActive);
    }

    /// <summary>
    /// Each sprite under the WeChat and Facebook panels named Background gets the coloured image,
    /// and all others get the gray one. Each panel then shows either its live button or its gray
    /// picture. The panels are placed at x 90 and -270, and both quick-login objects stay hidden
    /// whatever the argument.
    /// </summary>
    void SetLoginButtonEnable(bool enable)
    {
        UISprite[] WXSprites = m_PanelLoginWX.transform.GetComponentsInChildren<UISprite>();
        UISprite[] FBSprites = m_PanelLoginFB.transform.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in WXSprites)
        {
            sprite.spriteName = sprite.name == "Background" ? "wechatlogingreen" : "wechatlogingray";
            sprite.MakePixelPerfect();
        }

		foreach (UISprite sprite in FBSprites)
		{
			sprite.spriteName = sprite.name == "Background" ? "facebooklogin" : "facebooklogingray";
			sprite.MakePixelPerfect();
		}


        m_PanelLoginWX.transform.FindChild("ButtonWX").gameObject.SetActiveRecursively(enable);
        m_PanelLoginWX.transform.FindChild("PicWXGray").gameObject.SetActiveRecursively(!enable);
        m_PanelLoginWX.transform.localPosition =
            new Vector3(90, m_PanelLoginWX.transform.localPosition.y, m_PanelLoginWX.transform.localPosition.z);

        m_PanelLoginFB.transform.localPosition =
             new Vector3(-270, m_PanelLoginFB.transform.localPosition.y, m_PanelLoginFB.transform.localPosition.z);

        m_PanelGuestLogin.transform.FindChild("ButtonGuest").gameObject.SetActiveRecursively(enable);
        m_PanelGuestLogin.transform.FindChild("PicGuestGray").gameObject.SetActiveRecursively(!enable);

        m_PanelQuickLogin.transform.FindChild("ButtonQuick").gameObject.SetActiveRecursively(false);
        m_PanelQuickLogin.transform.FindChild("PicQuickGray").gameObject.SetActiveRecursively(false);

        m_PanelLoginFB.transform.FindChild("ButtonFB").gameObject.SetActiveRecursively(enable);
        m_PanelLoginFB.transform.FindChild("PicFBGray").gameObject.SetActiveRecursively(!enable);

    }

    /// <summary>
    /// Confirm callback of the popup shown by EventLoginWX when WeChat is unavailable. It reports
    /// the click and opens the localized store link.
    /// </summary>
    void OnDownloadWeChat()
    {
        string url = Localization.instance.Get("WeChat_GooglePlay_Url");
        SystemUtil.MTAButtonReport("btn_wx_download");
        Application.OpenURL(url);
    }

    /// <summary>
    /// Calls LoginFB directly, skipping EventLoginFB's terms check, network check and logout.
    /// </summary>
    void ContinueLoginFB()
    {
        SystemUtil.MTAButtonReport("btn_fb_login_continue");
        LoginFB();
    }

    /// <summary>
    /// Returns true only when a newer terms version exists and the checkbox is unchecked; the terms
    /// dialog then shows and calls ok on acceptance. A checked box records the new version and
    /// returns false, and with no new version the box is ticked and false is returned.
    /// </summary>
    bool CheckToSVersion(MenuTermPrivacy.DelegateOKCancelCallBack ok)
    {
        UICheckbox checkboxTerms = m_PanelTerms.transform.FindChild("CheckboxTerms").GetComponent<UICheckbox>();
        if (MenuTermPrivacy.HasNewToSVersion())
        {
            if (checkboxTerms.isChecked)
            {
                MenuTermPrivacy.UpdateToSVersion();
            }
            else
            {
                MenuTermPrivacy.Create(ok);
                return true;
            }
        }
        else
        {
            checkboxTerms.isChecked = true;
        }

        return false;
    }

    //------------------------------------------------

    bool HasNewQKTipsVersion()
    {
        string now = ssPlayerProfile.Instance.Ver.ToString();
        string old = PlayerPrefs.GetString("QuickLoginTips");
        if (string.IsNullOrEmpty(old) || now.CompareTo(old) != 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Stores the current profile version, so HasNewQKTipsVersion returns false until the version
    /// changes.
    /// </summary>
    void UpdateQKTipsVersion()
    {
        string now = ssPlayerProfile.Instance.Ver.ToString();
        PlayerPrefs.SetString("QuickLoginTips", now);  
    }
}
