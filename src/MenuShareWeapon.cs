/*
 * Runs the weapon show-off share screen. A share button sets m_shareType, and OnShareClick checks
 * that the weapon can be shared and that no share is running. It then swaps the normal UI for the
 * show-off panels and a snap effect, and calls StartSnap by name after m_fStartSnapDelayTime.
 * StartSnap writes a new capture file, passing SnapSharePicDone as the callback, which restores
 * the UI and hands the file path to Share.SNSShareInfo. OnShareSuccess and OnShareFailure clear
 * m_bSharingProc, and success also greys the buttons and records the weapon in the player's
 * show-off list.
 */
using UnityEngine;
using Protocol;
public class MenuShareWeapon : MenuComponent<MenuShareWeapon>
{
    /// <summary>
    /// Busy flag set by OnShareClick and cleared only by RebuildWidget, OnShareSuccess and
    /// OnShareFailure; while it is set, further share clicks return early.
    /// </summary>
    private bool m_bSharingProc = false;

    public AudioClip m_snapSound;
    /// <summary>
    /// Capture path handed to Share.SNSShareInfo; RebuildWidget sets a fixed tmp.bin default and
    /// StartSnap replaces it with a tick-based name.
    /// </summary>
    private string   mSavedFilePath;

    /// <summary>
    /// The One values make _SendToPlat pass true as the second SNSShareInfo argument, and the All
    /// values pass false. Unknown is the start value and matches no case there.
    /// </summary>
    enum ShareType : int 
    {
        Unknown,
        ShareQQOne,
        ShareQQAll,
        ShareWXOne,
        ShareWXAll,
        ShareFBAll,
    };

    private ShareType m_shareType = ShareType.Unknown;

    public GameObject m_ShowBottom;
    public GameObject m_ShowBottomL;
    public GameObject m_ShowBottomR;
    public GameObject m_ShowTop;
    public GameObject m_Back;
    public GameObject m_WXPanel;
    public GameObject m_QQPanel;
    public GameObject m_FBPanel;
    public GameObject m_ConnectPanel;
    public GameObject m_SnapEff;

    /// <summary>
    /// Set by OnShareSuccess to block the matching buttons; each call of _SetNormalObjsActive
    /// resets both, whichever bAct it gets.
    /// </summary>
    private bool bIsShareToFriend = false;
    private bool bIsShareToTimeline = false;

    /// <summary>
    /// Seconds Invoke waits before StartSnap runs; the show-off panels and snap effect are already
    /// active during the wait.
    /// </summary>
    public float m_fStartSnapDelayTime = 1.50f;
    public UISprite m_ShareToFriendBG;
    public UISprite m_ShareToTimelineBG;
    public UISprite m_FBShareToAllBG;

    public GameObject m_VipFlag;
    public GameObject m_objShowBottomL;

    // 返回主界面
    public void OnBackHome()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
    }

    //--------- 操作类 ----------
    void OnShareClick()
    {
        uint wWeaponID = Arsenal.Instance.m_SelectedWeaponID;
        // The eligibility check comes before the busy check, so an already-shared weapon shows the
        // popup even while a share is running.
        bool bCanShare = Share.IsWeaponCanShare(wWeaponID);
        if (!bCanShare)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("ShareWeapon_Shared"));
            return;
        }

        if (m_bSharingProc)
            return;
        m_bSharingProc = true;
        _SetShareObjsActive(true);
        _SetNormalObjsActive(false);
        m_SnapEff.SetActiveRecursively(true);
        ssAudioManager.PlaySfx(m_snapSound, false);

        // Invoke finds the method by its string name, so renaming StartSnap breaks this call
        // without a compile error.
        Invoke("StartSnap", m_fStartSnapDelayTime);
    }

    void StartSnap()
    {
        // Removes every .bin in streamingAssetsPath first, so earlier captures do not pile up.
        ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");  
        // DateTime.Now.Ticks gives each capture its own file name.
        mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks.ToString() + ".bin";
        ScreenCapture.Instance.StartScreenShoot(SnapSharePicDone, mSavedFilePath);        
    }

    void SnapSharePicDone()
    {
        _SetShareObjsActive(false);
        // Switching the layout back also re-enables the share buttons, before the share outcome is
        // known.
        _SetNormalObjsActive(true);

        var isToGroup = IsSendToGroup();        
        // The argument is always true here, so the file just written by StartSnap is what gets
        // sent.
        _SendToPlat(true);
    }

    /// <summary>
    /// On true, writes the selected weapon at index wWeaponNum and then increments the count, e.g.
    /// a count of 2 stores at WeaponID[2] and becomes 3; on false it does nothing.
    /// </summary>
    public void OnResponseSeverShare(bool bCanShare)
    {
        //增加顶部列表
        if (bCanShare)
        {
            var showOff = ssPlayerInfo.m_SelfPlayerBaseInfo.stShowOffWeaponIDArray;
            showOff.WeaponID[showOff.wWeaponNum] = Arsenal.Instance.m_SelectedWeaponID;
            ++showOff.wWeaponNum;
        }
    }

    /// <summary>
    /// Returns false only when the last selected platform is QQ.
    /// </summary>
    private bool NeedAskServerBeforeSend()
    {
        if (IsAndroidQQ())
            return false;
        return true;
    }

    /// <summary>
    /// Checks only LastSelectedPlat against QQPLATID; no operating system is tested.
    /// </summary>
    private bool IsAndroidQQ()
    {
        if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
            return true;
        return false;
    }

    // --------- 底层类 ---------
    public override void RebuildWidget()
	{
        // Clears the busy flag and resets the capture path before refilling the weapon info and
        // restoring the normal layout.
        m_bSharingProc = false;
        mSavedFilePath = Utility.streamingAssetsPath + "/tmp.bin";

        _SetWeaponInfo();
        _SetShareObjsActive(false);
        _SetNormalObjsActive(true);
        m_SnapEff.SetActiveRecursively(false);
	}

    bool IsSendToGroup()
    {
        if (m_shareType == ShareType.ShareQQAll || m_shareType == ShareType.ShareWXAll || m_shareType == ShareType.ShareFBAll)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Sends nothing for Unknown, since no case matches it.
    /// </summary>
    void _SendToPlat(bool bScreenShot)
    {
        uint wWeaponID = Arsenal.Instance.m_SelectedWeaponID;
        switch (m_shareType)
        {
            case ShareType.ShareQQOne:
            case ShareType.ShareWXOne:
                Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_DF_WEAPON_SHOW_OFF, true, bScreenShot, mSavedFilePath, wWeaponID);
                break;
            case ShareType.ShareQQAll:
            case ShareType.ShareWXAll:
            case ShareType.ShareFBAll:
                Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_DF_WEAPON_SHOW_OFF, false, bScreenShot, mSavedFilePath, wWeaponID);
                break;
        }
    }

    public void OnShareQQOne()
    {
        // QQ and WX single shares share this flag, so after a success both stay blocked until the
        // layout is switched again.
        if (bIsShareToFriend)
            return ;

        m_shareType = ShareType.ShareQQOne;
        OnShareClick();
    }
    public void OnShareQQAll()
    {
        if (bIsShareToTimeline)
            return;

        m_shareType = ShareType.ShareQQAll;
        OnShareClick();
    }
    public void OnShareWXOne()
    {
        if (bIsShareToFriend)
            return;

        m_shareType = ShareType.ShareWXOne;
        OnShareClick();
    }
    public void OnShareWXAll()
    {
        if (bIsShareToTimeline)
            return;

        m_shareType = ShareType.ShareWXAll;
        OnShareClick();
    }

    public void OnShareFBAll()
    {
        // Facebook uses the timeline flag, the only one OnShareSuccess sets on that platform.
        if (bIsShareToTimeline)
            return;

        m_shareType = ShareType.ShareFBAll;
        OnShareClick();
    }

    public void OnConnect()
    {
        // The callback is given as a string, so it must match OnConnectExit exactly.
        MenuPopUpQK.CreateShare(gameObject, "OnConnectExit", MenuPopUpQK.ePage.ShareCar);
    }

    void OnConnectExit()
    {
        ssPlayerInfo.Instance.Logout();
    }

    /// <summary>
    /// Shows or hides the four show-off panels. The VIP flag is only ever hidden here, when the VIP
    /// level is below 1, and nothing in this class shows it.
    /// </summary>
    void _SetShareObjsActive(bool bAct)
    {
        m_ShowBottom.SetActiveRecursively(bAct);
        m_ShowBottomL.SetActiveRecursively(bAct);
        m_ShowBottomR.SetActiveRecursively(bAct);
        m_ShowTop.SetActiveRecursively(bAct);
        if (ssVipData.m_VipLevel < 1)
        {
            m_VipFlag.SetActiveRecursively(false);
        }        
    }

    void _SetNormalObjsActive(bool bAct)
    {
        m_Back.SetActiveRecursively(bAct);
        // Hides all platform panels first, so at most one is shown again below; with bAct false
        // all stay hidden.
        m_WXPanel.SetActiveRecursively(false);
        m_QQPanel.SetActiveRecursively(false);
        m_FBPanel.SetActiveRecursively(false);
        m_ConnectPanel.SetActiveRecursively(false);
        if (bAct)
        {
            // Picks the panel for the last selected platform; any platform not listed gets none.
            switch (WGPlatform.LastSelectedPlat)
            {
                case WGPlatform.ePlat.WXPLATID:
                    m_WXPanel.SetActiveRecursively(true);
                    break;
                case WGPlatform.ePlat.QQPLATID:
                    m_QQPanel.SetActiveRecursively(true);
                    break;
                case WGPlatform.ePlat.FBPLATID:
                    m_FBPanel.SetActiveRecursively(true);
                    break;
                case WGPlatform.ePlat.QKPLATID:
                    m_ConnectPanel.SetActiveRecursively(true);
                    break;
            }            
        }

        // Restores the green and Facebook button sprites that OnShareSuccess greys out.
        bIsShareToFriend = false;
        bIsShareToTimeline = false;
        m_ShareToFriendBG.spriteName = "ButtonCommonGreen";
        m_ShareToTimelineBG.spriteName = "ButtonCommonGreen";
        m_FBShareToAllBG.spriteName = "FBShareBtn";
        ViewBroadcast.SetVisibleState(bAct);
    }

    /// <summary>
    /// Fills the player name and portrait, the weapon name, level, max stats, fill bars and the
    /// gain to the next level from profile and weapon data.
    /// </summary>
    void _SetWeaponInfo()
    {
        Protocol.PlayerVisibleBaseInfo PlayerVisibleInfo = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;
        string szPlayerName = StringUtility.UTF8BytesToString(ref PlayerVisibleInfo.szName);
        (m_objShowBottomL.transform.FindChild("Name").GetComponent<UILabel>() as UILabel).text = szPlayerName;
        UITexture icon = (m_objShowBottomL.transform.FindChild("Portrait").GetComponent<UITexture>() as UITexture);
        ssNetTextureMgr.Instance.GetPortraitByID(PlayerVisibleInfo.stID.dwUID, ref icon);

        if (ssVipData.m_VipLevel < 1)
        {
            m_VipFlag.SetActiveRecursively(false);
        }


        (m_ShowTop.transform.FindChild("WeaponName").GetComponent<UILabel>() as UILabel).text = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetCommodity(Arsenal.Instance.m_SelectedWeaponID).szName); ;
        // bLevel drives the "level/max" label, the fill bars and the next-level gain. Each fill
        // bar is the current display value divided by the max-level value, e.g. 60/120 gives 0.5.
        Protocol.WeaponInfo weaponInfo = ssWeaponInfo.QueryWeaponInfo(Arsenal.Instance.m_SelectedWeaponID);

        //武器等级
        uint maxWeaponLevel = ssPlayerProfile.Instance.GetFlightModeWeaponMaxLevel(Arsenal.Instance.m_SelectedWeaponID);
        (m_ShowTop.transform.FindChild("LabelWeaponLevel").GetComponent<UILabel>() as UILabel).text = string.Format("{0}/{1}", weaponInfo.bLevel, maxWeaponLevel);
        //最大数据
        SSRes.FlightModeWeaponLevel maxLevelInfo = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(Arsenal.Instance.m_SelectedWeaponID , maxWeaponLevel);
        (m_ShowTop.transform.FindChild("MaxDamage").GetComponent<UILabel>() as UILabel).text = string.Format("{0} MAX", maxLevelInfo.dwDisplayDamage);
        (m_ShowTop.transform.FindChild("MaxSpeed").GetComponent<UILabel>() as UILabel).text = string.Format("{0} MAX", maxLevelInfo.dwDisplayFireRate);
        //当前进度条显示
        SSRes.FlightModeWeaponLevel currentLevelInfo = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(Arsenal.Instance.m_SelectedWeaponID, weaponInfo.bLevel);
        (m_ShowTop.transform.FindChild("FilledSpriteHarm").GetComponent<UIFilledSprite>() as UIFilledSprite).fillAmount = (float)currentLevelInfo.dwDisplayDamage / (float)maxLevelInfo.dwDisplayDamage;
        (m_ShowTop.transform.FindChild("FilledSpriteSpeed").GetComponent<UIFilledSprite>() as UIFilledSprite).fillAmount = (float)currentLevelInfo.dwDisplayFireRate / (float)maxLevelInfo.dwDisplayFireRate;
        //当前
        if (weaponInfo.bLevel < maxWeaponLevel)
        {
            // Below max level a label shows the current value plus the increase to the next level,
            // e.g. 120 now and 150 next gives "120+30". At max level only the max value is shown.
            SSRes.FlightModeWeaponLevel nextLevelInfo = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(Arsenal.Instance.m_SelectedWeaponID, weaponInfo.bLevel + 1u);
            (m_ShowTop.transform.FindChild("CurrentDamage").GetComponent<UILabel>() as UILabel).text = string.Format("{0}+{1}", currentLevelInfo.dwDisplayDamage, nextLevelInfo.dwDisplayDamage - currentLevelInfo.dwDisplayDamage);
            (m_ShowTop.transform.FindChild("CurrentSpeed").GetComponent<UILabel>() as UILabel).text = string.Format("{0}+{1}", currentLevelInfo.dwDisplayFireRate, nextLevelInfo.dwDisplayFireRate - currentLevelInfo.dwDisplayFireRate);            
        }
        else
        {
            (m_ShowTop.transform.FindChild("CurrentDamage").GetComponent<UILabel>() as UILabel).text = string.Format("{0}" , maxLevelInfo.dwDisplayDamage);
            (m_ShowTop.transform.FindChild("CurrentSpeed").GetComponent<UILabel>() as UILabel).text = string.Format("{0}", maxLevelInfo.dwDisplayFireRate);
        }
    }

    /// <summary>
    /// On platforms other than Facebook both friend and timeline buttons are greyed and blocked; on
    /// Facebook only the Facebook button is. MakePixelPerfect resizes each sprite to its new image.
    /// </summary>
    public void OnShareSuccess(WGPlatform.eFlag eFlag, bool isBoradCast)
    {
        if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
        {
            bIsShareToFriend = true;
            m_ShareToFriendBG.spriteName = "ButtonCommonGrey";
            m_ShareToFriendBG.MakePixelPerfect();
            bIsShareToTimeline = true;
            m_ShareToTimelineBG.spriteName = "ButtonCommonGrey";
            m_ShareToTimelineBG.MakePixelPerfect();
        }
        else
        {
            bIsShareToTimeline = true;
            m_FBShareToAllBG.spriteName = "FBShareBtn_Grey";
            m_FBShareToAllBG.MakePixelPerfect();
        }
        // Records the weapon in the show-off list, then frees the busy flag.
        OnResponseSeverShare(true);
        m_bSharingProc = false;
    }

    public void OnShareFailure()
    {
        // Leaves the button states unchanged and only allows a new attempt.
        m_bSharingProc = false;
    }    
}
