/*
 * Runs the share-a-car screen: it shows the current garage car with its class, stats, and the
 * player's name and portrait, then captures a screenshot and hands it to the platform share call.
 * A share starts from one of the OnShare* buttons, which records the share type and calls
 * OnShareClick. OnShareClick checks that the car can still be shared, sets the m_bSharingProc
 * guard, swaps to the share layout, locks car rotation and schedules StartSnap. StartSnap writes
 * the screenshot, SnapSharePicDone restores the normal layout and calls _SendToPlat, and
 * OnShareSuccess or OnShareFailure ends the share by clearing the guard and unlocking rotation.
 */
using UnityEngine;
using Protocol;

public class MenuShareCar : MenuComponent<MenuShareCar>
{
    /// <summary>
    /// One values target a single recipient and All values a group; _SendToPlat and IsSendToGroup
    /// both split on that, and Unknown matches neither.
    /// </summary>
    private enum ShareType
    {
        Unknown = 0,
        ShareQQOne,
        ShareQQAll,
        ShareWXOne,
        ShareWXAll,
        ShareFBAll
    };

    /// <summary>
    /// Blocks a second share while one is in progress; cleared by RebuildWidget, OnShareSuccess and
    /// OnShareFailure.
    /// </summary>
    private bool m_bSharingProc = false;
    /// <summary>
    /// Seconds passed to Invoke between showing the share layout and taking the screenshot.
    /// </summary>
    public float m_fStartSnapDelayTime = 1.5f;

    public AudioClip m_snapSound;
    private string mSavedFilePath;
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
    /// Set by OnShareSuccess so the OnShare* buttons return early, and reset on every call to
    /// _SetNormalObjsActive.
    /// </summary>
    private bool bIsShareToFriend = false;
    private bool bIsShareToTimeline = false;
    public UISprite m_ShareToFriendBG;
    public UISprite m_ShareToTimelineBG;
    public UISprite m_FBShareToAllBG;


    public GameObject m_VipFlag;

    public UISprite m_ClassFlag;
    public UISprite m_Class;
    public UILabel m_CarName;

    public UIFilledSprite m_Progress1;
    public UIFilledSprite m_Progress2;
    public UIFilledSprite m_Progress3;
    public UIFilledSprite m_Progress4;

    public GameObject m_objNormalCarShow;
    public GameObject m_objRCarShow;

    public GameObject m_objShowBottomL;

    public void OnBackHome()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
    }

    #region 分享

    private void OnShareClick()
    {
        uint dwCarId = GetThisCarID();

        bool bCanShare = Share.IsCarCanShare(dwCarId);

        // This check runs before the in-progress guard, so an already shared car shows the popup
        // even in the middle of a share.
        if (!bCanShare)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("ShareCar_Shared"));
            return;
        }
        if (m_bSharingProc)
        {
            return;
        }

        m_bSharingProc = true;

        _SetShareObjsActive(true);
        _SetNormalObjsActive(false);

        m_SnapEff.SetActiveRecursively(true);
        ssAudioManager.PlaySfx(m_snapSound, false, 1f, SoundEffectType.NONE);
		
		// Car rotation stays locked until OnResponseSeverShare or OnShareFailure runs.
		Garage.Instance.EnableTouchRot(false);

        // StartSnap is invoked by name, so it must keep that name.
        Invoke("StartSnap", m_fStartSnapDelayTime);
    }

    private void StartSnap()
    {
        // Older .bin captures are deleted first and the new file is named from the current tick
        // count, so each capture gets a fresh path.
        ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");
        mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks + ".bin";

        ScreenCapture.Instance.StartScreenShoot(SnapSharePicDone, mSavedFilePath);
    }

    private void SnapSharePicDone()
    {
        _SetShareObjsActive(false);
        _SetNormalObjsActive(true);
        bool bSendToGroup = IsSendToGroup();
        
        var list =  Garage.Instance.m_CurCarsTypeList;
        uint dwCarId = list[Garage.Instance.m_CurrentIndex];
		// The screenshot flag is always true here; the share type picks the target inside
		// _SendToPlat.
		_SendToPlat(true);
        
        
    }

    public void OnResponseSeverShare(bool bCanShare)
    {
        if (bCanShare)
        {
            var list = Garage.Instance.m_CurCarsTypeList;
            uint dwCarId = list[Garage.Instance.m_CurrentIndex];
            ShowOffCarIDArray HasShowCarList = ssPlayerInfo.m_SelfPlayerBaseInfo.stShowOffCarIDArray;
            // Writes at index wCarNum and then increments it, so the recorded IDs sit in positions
            // 0 to wCarNum-1.
            HasShowCarList.CarID[HasShowCarList.wCarNum] = dwCarId;
            HasShowCarList.wCarNum++;
        }
        // Rotation is re-enabled whether or not the share was recorded.
        Garage.Instance.EnableTouchRot(true);
    }

    public void OnWakeUp()
    {
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHARE_CAR)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
    }


    bool NeedAskServerBeforeSend()
    {
        // Returns false only when the last selected platform is QQ, and true for every other
        // platform.
        if (IsAndroidQQ())
        {
            return false;
        }
        return true;
    }

    bool IsAndroidQQ()
    {
        if( WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
            return true;
        return false;
    }
 
    public override void RebuildWidget()
    {
        m_bSharingProc = false;
        // A fixed path used until StartSnap assigns a timestamped one.
        mSavedFilePath = Utility.streamingAssetsPath + "/" + "tmp.bin";

        _SetCarInfo();
        _SetShareObjsActive(false);
        _SetNormalObjsActive(true);
        m_SnapEff.SetActiveRecursively(false);

    }

    bool IsSendToGroup()
    {
        if (m_shareType == ShareType.ShareQQAll
            || m_shareType == ShareType.ShareWXAll
            || m_shareType == ShareType.ShareFBAll)
        {
            return true;
        }
        return false;
    }

    uint GetThisCarID()
    {
        var list = Garage.Instance.m_CurCarsTypeList;
        uint dwCarId = list[Garage.Instance.m_CurrentIndex];
        return dwCarId;
    }
    void _SendToPlat(bool bScreenShot)
    {
        uint m_nCarID = GetThisCarID();
        // One types pass true and All types pass false as the second argument, and Unknown makes
        // no call; for example, ShareWXAll reaches the second case and passes false.
        switch (m_shareType)
        {
            case ShareType.ShareQQOne:
            case ShareType.ShareWXOne:
                Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF, true, bScreenShot, mSavedFilePath, m_nCarID);
                break;
            case ShareType.ShareQQAll:
            case ShareType.ShareWXAll:
            case ShareType.ShareFBAll:
                Share.SNSShareInfo(ENMOPENPLATTIPSTYPE.EOPTT_CAR_SHOW_OFF, false, bScreenShot, mSavedFilePath, m_nCarID);
                break;
        }
    }
    
    public void OnShareQQOne()
    {
        if (bIsShareToFriend)
            return;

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
        if (bIsShareToTimeline)
            return;

        m_shareType = ShareType.ShareFBAll;
        OnShareClick();
    }

    #endregion

    public void OnConnect()
    {
        // The popup calls OnConnectExit by name, which logs the player out.
        MenuPopUpQK.CreateShare(this.gameObject, "OnConnectExit", MenuPopUpQK.ePage.ShareCar);
    }

    void OnConnectExit()
    {
        ssPlayerInfo.Instance.Logout();
    }
    void _SetShareObjsActive(bool bAct)
    {
        m_ShowBottom.SetActiveRecursively(bAct);
        m_ShowBottomL.SetActiveRecursively(bAct);
        m_ShowBottomR.SetActiveRecursively(bAct);

        _ShowTop(bAct);

        // The VIP flag is hidden for levels below 1 and is never shown again in this class.
        if (ssVipData.m_VipLevel < 1)
        {
            m_VipFlag.SetActiveRecursively(false);
        }
    }

    void _SetNormalObjsActive(bool bAct)
    {
        m_Back.SetActiveRecursively(bAct);
        // All four platform panels are hidden first, and at most one is then shown for the last
        // selected platform; a platform outside the switch shows none.
        m_WXPanel.SetActiveRecursively(false);
        m_QQPanel.SetActiveRecursively(false);
        m_FBPanel.SetActiveRecursively(false);
        m_ConnectPanel.SetActiveRecursively(false);

        if(bAct)
        {
            switch(WGPlatform.LastSelectedPlat)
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
        // Every call, including the one from SnapSharePicDone after a capture, re-enables the
        // share buttons and restores their normal sprites.
        bIsShareToFriend = false;
        bIsShareToTimeline = false;
        m_ShareToFriendBG.spriteName = "ButtonCommonGreen";
        m_ShareToTimelineBG.spriteName = "ButtonCommonGreen";
        m_FBShareToAllBG.spriteName = "FBShareBtn";

        ViewBroadcast.SetVisibleState(bAct);
    }
    void _SetCarInfo()
    {
        var list = Garage.Instance.m_CurCarsTypeList;
        if (list.Count > 0)
        {
            uint dwCarId = list[Garage.Instance.m_CurrentIndex];
            VEHICLE_TYPE vt = (VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[dwCarId].bVehicleType;
            sbyte range = ssGame.Instance.m_PlayerProfile.m_VehicleData[dwCarId].chRate;

            // The sprite name joins a prefix to the rate: with chRate 3, an R-shape car gives
            // ClassR3, a transformer ClassT3 and any other type Class3.
            string sClassName = "Class" + range.ToString();

            if (vt == VEHICLE_TYPE.VET_RSHAPE_CAR)
            {
                sClassName = "ClassR" + range.ToString();
            }
            else if (vt == VEHICLE_TYPE.VET_TRANSFOMER)
            {
                sClassName = "ClassT" + range.ToString();
            }


            m_Class.spriteName = sClassName;
            m_ClassFlag.spriteName = "ClassFlag" + range.ToString(); ;
            m_ClassFlag.enabled = false;
            m_CarName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[list[Garage.Instance.m_CurrentIndex]].szName);

            SSRes.VehicleParam param = ssPlayerProfile.Instance.m_VehicleData[dwCarId];
            ssVehicleInfo vInfo = ssVehicleData.m_VehicleList[dwCarId];
            
            
            // Base cars fill the four stat bars; every other type fills the skill and level panel.
            if (vt == VEHICLE_TYPE.VET_BASE_CAR)
            {
                _FillNormalCarShow(param, vInfo);
                
            }
            else
            {
                _FillRCarShow(dwCarId, vInfo);
						

            }
        }

        
        // The player name and portrait are filled even when the car list is empty.
        PlayerVisibleBaseInfo info = ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo;

        string name = StringUtility.UTF8BytesToString(ref info.szName);
        m_objShowBottomL.transform.FindChild("Name").GetComponent<UILabel>().text = name;

        UITexture tex = m_objShowBottomL.transform.FindChild("Portrait").GetComponent<UITexture>();
        ssNetTextureMgr.Instance.GetPortraitByID(info.stID.dwUID, ref tex, false);

        if (ssVipData.m_VipLevel < 1)
        {
            m_VipFlag.SetActiveRecursively(false);
        }
    }

    void _ShowTop(bool bShow)
    {
        m_ShowTop.SetActiveRecursively(bShow);

        if (bShow)
        {
            var list = Garage.Instance.m_CurCarsTypeList;
            if (list.Count > 0)
            {
                uint dwCarId = list[Garage.Instance.m_CurrentIndex];
                VEHICLE_TYPE vt = (VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[dwCarId].bVehicleType;
                if (vt == VEHICLE_TYPE.VET_BASE_CAR)
                {
                    m_objNormalCarShow.SetActiveRecursively(true);
                    m_objRCarShow.SetActiveRecursively(false);
                }
                else
                {
                    m_objNormalCarShow.SetActiveRecursively(false);
                    m_objRCarShow.SetActiveRecursively(true);
                }
            }
        }
    }

    void _FillNormalCarShow(SSRes.VehicleParam curVehicleParam, ssVehicleInfo CurVehicleInfo)
    {
        int nIdx1 = 0, nIdx2 = 0, nIdx3 = 0;
        // Each enhancement level indexes its bar table, and the entry divided by 100 gives the
        // fill; for example, level 2 with AccelCoefBar[2] = 75 fills the bar to 0.75. The mass bar
        // uses a single value with no level.
        nIdx1 = CurVehicleInfo.EnhanceLvl[(int)REFIT_TYPE.ERT_ACCEL].Value;
        nIdx2 = CurVehicleInfo.EnhanceLvl[(int)REFIT_TYPE.ERT_SPEED].Value;
        nIdx3 = CurVehicleInfo.EnhanceLvl[(int)REFIT_TYPE.ERT_GAS].Value;

        m_Progress1.fillAmount = curVehicleParam.AccelCoefBar[nIdx1] / 100.0f;
        m_Progress2.fillAmount = curVehicleParam.MaxSpeedBar[nIdx2] / 100.0f;
        m_Progress3.fillAmount = curVehicleParam.GasConsumSpeedBar[nIdx3] / 100.0f;
        
        m_Progress4.fillAmount = curVehicleParam.fMassBar / 100.0f;
    }

    void _FillRCarShow(uint dwCarId, ssVehicleInfo CurVehicleInfo)
    {
        if (CurVehicleInfo != null)
        {
            uint CurrLvl = CurVehicleInfo.bRefitLevel;
            uint MaxLvl = ssGame.Instance.m_PlayerProfile.GetRCarMaxLevel(dwCarId);
            uint RCarSkillID = ssGame.Instance.m_PlayerProfile.GetRCarSpecialSkillId(dwCarId);

            // Skill text comes from the level 0 info; when that is null both labels are empty, and
            // the name label still shows a colon.
            var skillinfo = ssGame.Instance.m_PlayerProfile.GetRCarLevelInfo(dwCarId, 0);

            string strName = string.Empty;
            string strDesc = string.Empty;

            if (skillinfo != null)
            {
                strName = StringUtility.UTF8BytesToString(ref skillinfo.szSkillName);
                strDesc = StringUtility.UTF8BytesToString(ref skillinfo.szSkillDes);
            }

            m_objRCarShow.transform.FindChild("SkillInfo").GetComponent<UILabel>().text = strDesc;
            m_objRCarShow.transform.FindChild("SkillName").GetComponent<UILabel>().text = strName+":";

            string strLevel = "Lv.";
            // For example, level 3 of 5 shows Lv.3/5 with a fill of 0.6; at or above the maximum
            // the label reads Lv.Max.
            if (CurrLvl < MaxLvl)
            {
                strLevel = strLevel + CurrLvl.ToString() + "/" + MaxLvl.ToString();
            }
            else
            {
                strLevel += "Max";
            }

            m_objRCarShow.transform.FindChild("Level").GetComponent<UILabel>().text = strLevel;
            m_objRCarShow.transform.FindChild("BarFilled").GetComponent<UIFilledSprite>().fillAmount = (float)CurrLvl/(float)MaxLvl;
        }
    }

    public void OnShareSuccess(WGPlatform.eFlag eFlag, bool isBoradCast)
    {
        // Non-Facebook platforms grey both the friend and timeline buttons; Facebook greys only
        // its share-to-all button and leaves bIsShareToFriend unchanged.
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

        // Records the car as shared and re-enables rotation before the guard is cleared.
        OnResponseSeverShare(true);
        m_bSharingProc = false;
    }

    public void OnShareFailure()
    {
        // Restores rotation and clears the guard without recording the car, so the car can be
        // shared again.
        Garage.Instance.EnableTouchRot(true);
        m_bSharingProc = false;
    }
}
