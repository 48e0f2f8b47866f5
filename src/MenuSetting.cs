/*
 * Drives the settings menu: Start copies the current audio, effect and login state into its
 * toggles and labels, and the private handlers push each toggle change back to the audio manager,
 * the effect buffer or the player info. The receive-gift toggle is tied to one privacy flag bit.
 * RebuildWidget reads that bit, SwitchPush asks the server to change it, and
 * ResponseSetPrivacyFlag refreshes this menu and the friend menu once the server accepts. The
 * remaining handlers move the garage view between UI states or open sub-menus.
 */
using UnityEngine;

public class MenuSetting : MenuComponent<MenuSetting>
{
    public UIToggleSwitch       MusicSwitcher;
    public UIToggleSwitch       SFXSwitcher;
    public UIToggleSwitch       EffectSwitcher;
    public UIToggleSwitch       ReceiveGiftSwitcher;

    public UILabel              LabelSendStatistics;
    public UILabel              LabelRecvStatistics;

    public UILabel m_LoginType;
    public UILabel m_Ver;

    public override void RebuildWidget()
    {
        if (ReceiveGiftSwitcher != null)
        {
            byte[] PrivacyFlag = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
            // The flag index names the can-not-receive case, so the switch is on exactly when the
            // bit does not read 1.
            bool canreceive = ssPlayerInfo.GetPrivacyFlag(ref PrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 1;

            ReceiveGiftSwitcher.SwitchOn = !canreceive;
        }
    }

    protected void Start()
    {
        m_Ver.text = "V" + ssPlayerProfile.Instance.Ver.ToString() ;
       
		if(MusicSwitcher != null)
            MusicSwitcher.SwitchOn = ssAudioManager.Instance.EnableBGM;

        if(SFXSwitcher != null)
            SFXSwitcher.SwitchOn = ssAudioManager.Instance.EnableSfx;
        
        if (EffectSwitcher != null)
            EffectSwitcher.SwitchOn = PlayerPrefs.GetInt("EffectSwitcherOn", 0) == 1;

        if(m_LoginType != null)
        {
            // A platform not listed leaves the label text unchanged; the QK case shows the
            // player's nickname instead of a localized string.
            switch(WGPlatform.LastSelectedPlat)
            {
                case WGPlatform.ePlat.QQPLATID:
                    m_LoginType.text = Localization.instance.Get("QQPlatLogin");
                    break;
                case WGPlatform.ePlat.WXPLATID:
                    m_LoginType.text = Localization.instance.Get("WXPlatLogin");
                    break;
                case WGPlatform.ePlat.FBPLATID:
                    m_LoginType.text = Localization.instance.Get("FBPlatLogin");
                    break;
                case WGPlatform.ePlat.QKPLATID:
                    m_LoginType.text = ssPlayerInfo.NickName;
                    break;
                    
                    
            }

            
        }
        


	}

    #region 消息推送
    private void SwitchPush(bool active)
    {
        ssPlayerInfo info = ssPlayerInfo.Instance;

        byte[] PrivacyFlag = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPrivacyFlag;
        bool canreceive = ssPlayerInfo.GetPrivacyFlag(ref PrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS) == 1;

        // The new value is the inverse of the stored bit and is written back into the same array
        // before the whole array is sent, so each call flips the bit.
        canreceive = !canreceive;

        ssPlayerInfo.SetPrivacyFlag(ref PrivacyFlag, Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS, canreceive);

        info.RequestSetPrivacyFlag(PrivacyFlag, ResponseSetPrivacyFlag);

    }

    private void ResponseSetPrivacyFlag(CSMsgResult result, Protocol.CSMsg msg)
    {
        // Released before the result is checked, so it happens on network errors, rejections and
        // success alike.
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResSetPrivacyFlagPara data = msg.stMsgPara.stResSetPrivacyFlagPara;

            if (ssUtil.IsSuccessfulResponse(data.stResultInfo))
            {
                // Both menus redraw from the flag only after the server confirms; a rejection
                // shows the tip text built from the result info instead.
                MenuSetting.Refresh();

                MenuFriend.Refresh();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(data.stResultInfo)); 
            }

        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }

    }   
    #endregion


	#region 音效
	private void SwitchMusic(bool active)
    {
        ssAudioManager.Instance.EnableBGM = active;		
    }
		
	private void SwitchSFX(bool active)
	{
		ssAudioManager.Instance.EnableSfx = active;
        if (!active)
        {
            // NGUI's own sound volume is forced to silent or full as well, so UI sounds follow the
            // same toggle as the audio manager.
            NGUITools.soundVolume = 0f;
        }
        else
        { 
            NGUITools.soundVolume = 1f;
        }

	
	}
    #endregion

	private void SwitchEffect(bool active)
	{
		MiniBoostBuffer.UseSimpleEffect (active);
	}
		
    private void OnAbout()
    {
        MenuAbout.Create();
    }

    private void ShowLogout()
    {
        // The popup calls EventLogout by name, so renaming that method breaks the Yes answer.
        MenuPopUp.Create(MenuPopUp.eStyle.YesNo, this.gameObject, "EventLogout", string.Empty, Localization.instance.Get("Setting_Logout"), string.Empty);
    }

    private void ShowHelp()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HELP);
    }
    private void OnFanKui()
    {        
        // The current state is read before FEEDBACK is requested, so the recorded origin is the
        // screen this menu was shown from.
        MenuGo_SetFrom(ViewGarage.m_CurrentUIState);        
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.FEEDBACK);
    }
    private void OnFlow()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.FLOW);
    }
    private void OnSetLanguage()
    {
        MenuLanguage.Create();
    }
    private void OnTutorial()
    {
        ssGame.ms_iTutorialFrom = 2;
        ssGame.StartTutorialByRePlayTutoral = true;
        ssPlayerInfo.Instance.RequestStartTutorial();
    }

    private void EventLogout()
    {
        ssPlayerInfo.Instance.Logout();
    }

    private void OnSelectLanguageChange(string item)
    {
        Localization localization = Localization.instance;

        // Skips the server request when localization is unavailable or the chosen item is already
        // the current language.
        if (localization == null || item == localization.currentLanguage)
            return;

        ssPlayerInfo.Instance.RequestSwitchLanguage(ssUtil.GetLanguageID(item));
    }

    private void Close()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }

    
}
