/*
 * Drives the world PVP matchmaking screen. RebuildWidget fills the player's side (name, portrait,
 * racer, car, class, stake) and starts two timers: after 5 seconds ShowCancel closes the loading
 * overlay and shows the cancel bar, and after 60 seconds MatchTimeOut opens a retry-or-cancel
 * popup. RefreshRivalInfo fills the opponent's side and stops the timers, and OnRetry and OnCancel
 * restart or stop them. The timers are started and cancelled by method name through Invoke and
 * CancelInvoke, so the string names must match the methods.
 */
using UnityEngine;

public class WorldPVPMatch : MenuComponent<WorldPVPMatch>
{
    public UILabel m_Name1;
    public UISprite m_Racer;
    public UISprite m_Car;
    public UISprite m_CarClass;
    public UILabel m_CarName;
    public UITexture m_Head;
    public UILabel m_Name2;
    public UISprite m_Racer2;
    public UISprite m_Car2;
    public UISprite m_CarClass2;
    public UILabel m_CarName2;
    public UITexture m_Head2;
    public GameObject m_Gold;
    public GameObject m_Diamond;
    public UILabel m_Cost1;
    public UILabel m_Cost2;
    public GameObject m_Bottom;
    public GameObject m_BottomRetry;
    public GameObject m_Right;
    public GameObject m_Right2;

    /// <summary>
    /// Fired by the timer started in RebuildWidget or OnRetry.
    /// </summary>
    void ShowCancel()
    {
        MenuLoading.ReleaseObject();
        m_Bottom.SetActiveRecursively(true);
    }

    /// <summary>
    /// Fired 60 seconds after a join attempt when no rival has arrived yet.
    /// </summary>
    void MatchTimeOut()
    {
        EnableRetry();
    }

    public override void RebuildWidget()
    {
        // Hides both bottom bars and the rival panel until a timer or rival info shows them.
        m_Bottom.SetActiveRecursively(false);
        m_BottomRetry.SetActiveRecursively(false);
        m_Right.SetActiveRecursively(false);
        Invoke("ShowCancel", 5.0f);
        Invoke("MatchTimeOut", 60.0f);

        m_Name1.text = ssPlayerInfo.NickName;

        ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref m_Head, true);
        
        uint uiRacerID = ssPlayerInfo.CurRacerID;
        // A random item ID of 36 replaces the racer shown with iRandItemPara1; an ID of 35 does
        // the same for the vehicle below.
        if (ssPlayerInfo.m_SelfPlayerBaseInfo.dwRandItemID != 0 && ssPlayerInfo.m_SelfPlayerBaseInfo.dwRandItemID == 36)
        {
            uiRacerID = (uint)ssPlayerInfo.m_SelfPlayerBaseInfo.iRandItemPara1;
        }
        m_Racer.spriteName = "QuickRacer" + uiRacerID;

        uint vehID = ssPlayerInfo.CurVehicleID;
        if (ssPlayerInfo.m_SelfPlayerBaseInfo.dwRandItemID != 0 && ssPlayerInfo.m_SelfPlayerBaseInfo.dwRandItemID == 35)
        {
            vehID = (uint)ssPlayerInfo.m_SelfPlayerBaseInfo.iRandItemPara1;
        }
        m_Car.spriteName = vehID.ToString();
        m_Car.MakePixelPerfect();
        // The class sprite uses the same scheme as the other lists: "FriendClass" plus the rate,
        // with R or T for the two vehicle types.
        sbyte carLevelNumber = ssGame.Instance.m_PlayerProfile.m_VehicleData[vehID].chRate;
        Protocol.VEHICLE_TYPE vehType = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[vehID].bVehicleType;
        string className = "FriendClass" + carLevelNumber;
        if (vehType == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
        {
            className = "FriendClassR" + carLevelNumber;           
        }
        else if (vehType == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
        {
            className = "FriendClassT" + carLevelNumber;
        }
        m_CarClass.spriteName = className;
        m_CarName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[vehID].szName);

        // Needs at least two award entries; the first shows gold when it has any, otherwise its
        // trophy count, and the unused currency icon is hidden.
        if (ssWorldPVPData.m_CurrentWorldPVPMatch.astAwardInfo[0].stContent.dwGoldNum > 0)
        {
            m_Cost1.text = ssUtil.FmtNum(ssWorldPVPData.m_CurrentWorldPVPMatch.astAwardInfo[0].stContent.dwGoldNum);
            m_Diamond.SetActiveRecursively(false);
        }
        else
        {
            m_Cost1.text = ssUtil.FmtNum(ssWorldPVPData.m_CurrentWorldPVPMatch.astAwardInfo[0].stContent.dwTrophyNum);
            m_Gold.SetActiveRecursively(false);
        }
        m_Cost2.text = ssUtil.FmtNum(ssWorldPVPData.m_CurrentWorldPVPMatch.astAwardInfo[1].stContent.stItemValue.iItemValue);
    }

    void OnPVPList()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_LIST);
    }

    /// <summary>
    /// Rejoins with the stored match ID; the cancel bar returns after 3 seconds instead of 5, and
    /// the 60-second timeout restarts.
    /// </summary>
    void OnRetry()
    {
        m_Bottom.SetActiveRecursively(false);
        Invoke("ShowCancel", 3.0f);
        Invoke("MatchTimeOut", 60.0f);
        ssWorldPVPData.RequestReqJoinMatch(ssWorldPVPData.m_CurrentWorldPVPMatchID);
    }

    void OnCancel()
    {
        // Stops both timers so neither fires after the request to leave.
        ssWorldPVPData.RequestReqCancelJoinMatch();
        CancelInvoke("ShowCancel");
        CancelInvoke("MatchTimeOut");
    }

    /// <summary>
    /// Called with the found opponent; stopping the timers first keeps a late timeout popup from
    /// appearing over the rival.
    /// </summary>
    public void RefreshRivalInfo(Protocol.PlayerVisibleBaseInfoForPVPMatch info)
    {
        CancelInvoke("ShowCancel");
        CancelInvoke("MatchTimeOut");
        m_Right.SetActiveRecursively(true);
        m_Right2.SetActiveRecursively(false);
        m_Name2.text = StringUtility.UTF8BytesToString(ref info.szName);
        ssNetTextureMgr.Instance.GetPortraitByID(info.dwUID, ref m_Head2, true);
        m_Racer2.spriteName = "QuickRacer" + info.dwRacerID;
        m_Car2.spriteName = info.dwCarID.ToString();
        m_Car2.MakePixelPerfect();
        sbyte carLevelNumber = ssGame.Instance.m_PlayerProfile.m_VehicleData[info.dwCarID].chRate;
        Protocol.VEHICLE_TYPE vehType = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[info.dwCarID].bVehicleType;
        string className = "FriendClass" + carLevelNumber;
        if (vehType == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
        {
            className = "FriendClassR" + carLevelNumber;
        }
        else if (vehType == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
        {
            className = "FriendClassT" + carLevelNumber;
        }
        m_CarClass2.spriteName = className;
        m_CarName2.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[info.dwCarID].szName);

        m_Bottom.SetActiveRecursively(false);
        m_BottomRetry.SetActiveRecursively(false);

        CancelInvoke("MatchTimeOut");
    }

    /// <summary>
    /// Also reached through MatchTimeOut; cancelling the timers first ensures a single popup, whose
    /// yes and no buttons call OnRetry and OnCancel.
    /// </summary>
    public void EnableRetry()
    {
        m_Bottom.SetActiveRecursively(false);
        CancelInvoke("ShowCancel");
        CancelInvoke("MatchTimeOut");
        MenuPopUp.Create(MenuPopUp.eStyle.YesNo, OnRetry, OnCancel, Localization.instance.Get("WorldPVPMatchTimeOut"));
    }
}
