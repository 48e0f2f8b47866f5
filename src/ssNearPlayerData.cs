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
    /// Sends the platform's GPS position, in millionths of a degree, with the cells and wifi
    /// networks the phone sees.
    /// </summary>
    static void RequestSetPlayerPosition()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_LBS_REQ_SET_PLAYERPOSITION);
        CSReqSetPlayerPositionPara para = msg.stMsgPara.stReqSetPlayerPositionPara;
        para.iLongitude = (int)(WGPlatform.GetLongitude() * 1000000.0);
        para.iLatitude = (int)(WGPlatform.GetLatitude() * 1000000.0);
        WGPlatform.GetCellInfo(ref para.stPositionInfo);
        WGPlatform.GetWifiInfo(ref para.stPositionInfo);
        Network.Instance.SendCSMsg(ref msg, ResponseSetPlayerPosition);
        MenuLoading.Create(string.Empty);
    }

    static void ResponseSetPlayerPosition(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResSetPlayerPositionPara para = msg.stMsgPara.stResSetPlayerPositionPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                RequestGetNearPlayerList();
            }
            else
            {
                NotifyMenu(false);
                ShowRefusal(para.stResultInfo);
            }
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
    /// The list replaces the earlier one. The time of the answer holds off MenuLocation's next ask
    /// for ten minutes.
    /// </summary>
    static void ResponseGetNearPlayerList(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResGetNearPlayerListPara para = msg.stMsgPara.stResGetNearPlayerListPara;
            if (!ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                NotifyMenu(false);
                ShowRefusal(para.stResultInfo);
                return;
            }
            m_NearPlayerList.Clear();
            for (int i = 0; i < para.bPlayerNum; i++)
            {
                m_NearPlayerList[para.astPlayerList[i].stPlayerVisibleBaseInfoForLbsList.dwUID] = para.astPlayerList[i];
            }
            MenuLocation.m_GetLocationTimer = Time.realtimeSinceStartup;
            NotifyMenu(true);
        }
        else
        {
            NotifyMenu(false);
            Network.Instance.DefaultErrorHandler();
        }
    }

    static void ShowRefusal(PromptInfo info)
    {
        MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(info));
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
