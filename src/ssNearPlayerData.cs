using System.Collections.Generic;
using UnityEngine;
using Protocol;

/// <summary>
/// Players near the player, keyed by uid. Getting them takes three steps: the platform locates the
/// phone, the player's position goes to the server, then the server's list of players near it.
/// </summary>
public class ssNearPlayerData
{
    public static Dictionary<uint, LBSPlayerDetail> m_NearPlayerList = new Dictionary<uint, LBSPlayerDetail>();

    public static void StartGetLocation()
    {
        WGPlatform.GetLocationFromPlatform(OnLocationSuccess, OnLocationFail);
    }

    static void OnLocationSuccess(int resultCode)
    {
        RequestSetPlayerPosition();
    }

    static void OnLocationFail(int resultCode)
    {
        NotifyMenu(false);
    }

    /// <summary>
    /// The position request carries no fields yet (CSReqSetPlayerPositionPara), so only the ask
    /// goes out.
    /// </summary>
    static void RequestSetPlayerPosition()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_LBS_REQ_SET_PLAYERPOSITION);
        Network.Instance.SendCSMsg(ref msg, ResponseSetPlayerPosition);
        MenuLoading.Create(string.Empty);
    }

    static void ResponseSetPlayerPosition(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            RequestGetNearPlayerList();
        }
        else
        {
            NotifyMenu(false);
            Network.Instance.DefaultErrorHandler();
        }
    }

    static void RequestGetNearPlayerList()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_LBS_REQ_GET_NEARPLAYERLIST);
        Network.Instance.SendCSMsg(ref msg, ResponseGetNearPlayerList);
        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// The list replaces the earlier one. The list reply carries no players yet
    /// (CSResGetNearPlayerListPara), so the list comes back empty. The time of the answer holds
    /// off MenuLocation's next ask for ten minutes.
    /// </summary>
    static void ResponseGetNearPlayerList(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            m_NearPlayerList.Clear();
            MenuLocation.m_GetLocationTimer = Time.realtimeSinceStartup;
            NotifyMenu(true);
        }
        else
        {
            NotifyMenu(false);
            Network.Instance.DefaultErrorHandler();
        }
    }

    static void NotifyMenu(bool success)
    {
        if (!MenuComponent<MenuLocation>.HasInstance)
        {
            return;
        }
        if (success)
        {
            MenuComponent<MenuLocation>.Instance.OnGetNearPlayerSuccess();
            MenuComponent<MenuLocation>.Refresh();
        }
        else
        {
            MenuComponent<MenuLocation>.Instance.OnGetNearPlayerFailed();
        }
    }
}
