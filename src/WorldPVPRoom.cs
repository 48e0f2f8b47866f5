/*
 * Lists the world PVP rooms and gates them by an open window taken from the first room's open and
 * close times. Update counts m_RefreshTime down and calls RefreshTime about once a second;
 * RefreshTime shows a countdown before opening and, when the server time crosses into or out of
 * the window, flips m_needShowTips and calls RebuildWidget. RebuildWidget first runs
 * UpdateMatchInfo, which recomputes m_needShowTips and may request fresh match info after closing,
 * then RefreshTime, and creates room rows only while no tips are shown. OnJoin reads the room
 * index from the row name, checks tire and cost, then stores the chosen match and goes to the
 * garage.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldPVPRoom : MenuComponent<WorldPVPRoom>
{
    public UIGrid m_Grid = null;
    public UIPanel m_Panel = null;
    public UILabel m_Lucky = null;
    public GameObject m_Tips = null;

    /// <summary>
    /// Rows created by the latest rebuild; each is destroyed on the next one.
    /// </summary>
    List<GameObject> m_ItemList = new List<GameObject>();

    // 触发过的刷新时间戳
    public static uint m_lastUpdateTime = 0;

    /// <summary>
    /// Seconds left until the next RefreshTime; reset to 1 inside RefreshTime.
    /// </summary>
    float m_RefreshTime = 1.0f;
    bool m_needUpdate = false;
    bool m_needShowTips = false;

    void OnLucky()
    {
        MenuLottery.OnLotteryBtnClick(MenuLottery.CurrencyType.ECT_Point);
    }

    void Update()
    {
        // Uses a countdown instead of calling RefreshTime every frame.
        m_RefreshTime -= Time.deltaTime;
        if (m_RefreshTime < 0)
        {
            RefreshTime();
        }
    }

    public override void RebuildWidget()
    {
        // UpdateMatchInfo sets m_needShowTips from the current time before RefreshTime reads it,
        // so a nested RebuildWidget from RefreshTime finds the flag already consistent and does
        // not recurse again.
        UpdateMatchInfo();
        RefreshTime();

        if (m_needUpdate)
        {
            return;
        }

        // 清除已有列表
        for (int i = 0; i < m_ItemList.Count; ++i)
        {
            // Detaching before the deferred Destroy keeps old rows out of the Reposition below.
            m_ItemList[i].transform.parent = null;
            Destroy(m_ItemList[i]);
        }
        m_ItemList.Clear();

        // While tips are shown the loop runs zero times, so the list stays empty.
        for (int i = 0; !m_needShowTips && i < ssWorldPVPData.m_WorldPVPList.Count; ++i )
        {
            Protocol.PVPMatchInfo matchInfo = ssWorldPVPData.m_WorldPVPList[i];
            GameObject DisplayItem = null;
            // Rooms whose first award carries gold use the second prefab.
            if (matchInfo.bAwardNum > 0 && matchInfo.astAwardInfo[0].stContent.dwGoldNum > 0)
            {
                DisplayItem = Instantiate(Resources.Load("UI/PVP/ItemWorldPVPRoom2")) as GameObject;
            }
            else
            {
                DisplayItem = Instantiate(Resources.Load("UI/PVP/ItemWorldPVPRoom")) as GameObject;
            }

            // The row's name is its index in m_WorldPVPList; OnJoin parses it back, so the list
            // must not change order between a rebuild and a click.
            DisplayItem.name = i.ToString();
            DisplayItem.transform.parent = m_Grid.transform;
            DisplayItem.transform.localScale = Vector3.one;
            DisplayItem.transform.localPosition = Vector3.zero;

            // 监听所有UIButtonMessage按钮点击
            UIButtonMessage[] uiButtonMessageArray = DisplayItem.GetComponentsInChildren<UIButtonMessage>();
            foreach (UIButtonMessage uiButtonMessage in uiButtonMessageArray)
            {
                uiButtonMessage.target = gameObject;
            }

            m_ItemList.Add(DisplayItem);

            UILabel Label3 = DisplayItem.transform.Find("Label3").GetComponent<UILabel>();
            UILabel Label4 = DisplayItem.transform.Find("Label4").GetComponent<UILabel>();
            UILabel Cost = DisplayItem.transform.Find("ButtonJoin/Cost").GetComponent<UILabel>();
            GameObject Gold =  DisplayItem.transform.Find("Gold").gameObject;
            GameObject Diamond =  DisplayItem.transform.Find("Diamond").gameObject;
            GameObject CostGold = DisplayItem.transform.Find("ButtonJoin/Gold").gameObject;
            GameObject CostDiamond =  DisplayItem.transform.Find("ButtonJoin/Diamond").gameObject;

            // If the first award has neither gold nor trophies, the label is left unset and both
            // icons stay active.
            if (matchInfo.bAwardNum > 0)
            {
                if (matchInfo.astAwardInfo[0].stContent.dwGoldNum > 0)
                {
                    Label3.text = ssUtil.FmtNum(matchInfo.astAwardInfo[0].stContent.dwGoldNum);
                    Diamond.active = false;
                }
                else if (matchInfo.astAwardInfo[0].stContent.dwTrophyNum > 0)
                {
                    Label3.text = ssUtil.FmtNum(matchInfo.astAwardInfo[0].stContent.dwTrophyNum);
                    Gold.active = false;
                }
            }
            if (matchInfo.bAwardNum > 1)
            {
                Label4.text = ssUtil.FmtNum(matchInfo.astAwardInfo[1].stContent.stItemValue.iItemValue);
            }
            // A gold toll takes precedence over a trophy toll; with neither, both cost icons stay
            // active and the cost text is left unchanged.
            if (matchInfo.dwGoldToll > 0)
            {
                CostDiamond.active = false;
                Cost.text = ssUtil.FmtNum(matchInfo.dwGoldToll);
            }
            else if (matchInfo.dwTrophyToll > 0)
            {
                CostGold.active = false;
                Cost.text = ssUtil.FmtNum(matchInfo.dwTrophyToll);
            }
        }

        m_Grid.Reposition();
        m_Lucky.text = ssUtil.FmtNum(ssPlayerInfo.Point);
    }

    void OnJoin(GameObject sender)
    {
        // The clicked button's parent is the row, whose name holds the index.
        int index = int.Parse(sender.transform.parent.name);
        ssWorldPVPData.m_CurrentWorldPVPIndex = index;

        // Cost type defaults to trophies and becomes gold when the room has a gold toll.
        Protocol.ENMPAYTYPE costType = Protocol.ENMPAYTYPE.EPT_PAY_TROPHY;
        uint costNum = 0;
        if (ssWorldPVPData.m_WorldPVPList[index].dwGoldToll > 0)
        {
            costType = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
            costNum = ssWorldPVPData.m_WorldPVPList[index].dwGoldToll;
        }
        else
        {
            costNum = ssWorldPVPData.m_WorldPVPList[index].dwTrophyToll;
        }

        // With no tire left, a popup offers ChargeHeart; when CanAffordCost returns false, this
        // method does nothing further.
        if (ssPlayerInfo.Tire <= 0)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeHeart, null, Localization.instance.Get("NotEnoughTire"));
        }
        else if (ssItemData.CanAffordCost(costType, (int)costNum))
        {
            // WorldPVPMatch reads its stake display from this stored match.
            ssWorldPVPData.m_CurrentWorldPVPMatchID = ssWorldPVPData.m_WorldPVPList[index].dwID;
            ssWorldPVPData.m_CurrentWorldPVPMatch = ssWorldPVPData.m_WorldPVPList[index];
            ssGameData.m_StartGameMode = ssGameData.StartGameMode.WorldPVP;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
    }

    public void ToWorldPVPList()
    {
        // Gathers type 2 result mails; if there are any the settle screen shows them in garage
        // mode, otherwise the history list opens.
        ssWorldPVPData.m_MatchResultInGarage.Clear();
        foreach (var v in ssWorldPVPData.m_WorldPVPResultCache)
        {
            Protocol.MailInfo mailInfo = v.Value;
            if (mailInfo.stContent.stData.stPVPMatchMailInfo.bType == 2)
            {
                ssWorldPVPData.m_MatchResultInGarage.Add(mailInfo);
            }
        }
        if (ssWorldPVPData.m_MatchResultInGarage.Count == 0)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_LIST);
        }
        else
        {
            WorldPVPSettle.m_ShowResultInGarage = true;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_SETTLE);
        }
    }

    void OnPVPList()
    {
        // Requests the result mails when they are flagged for reload or nothing is cached;
        // otherwise it goes straight to the list.
        if (ssWorldPVPData.m_NeedReloadPVPResult || ssWorldPVPData.m_WorldPVPResultCache.Count == 0)
        {
            ssWorldPVPData.RequestPVPResultMail();
        }
        else
        {
            ToWorldPVPList();
        }
    }

    void UpdateMatchInfo()
    {
        if (ssWorldPVPData.m_WorldPVPList.Count <= 0)
        {
            return;
        }
        uint curTime = (uint)ssUtil.GetCurrentServerTime();
        uint startTime = ssWorldPVPData.m_WorldPVPList[0].dwOpenTime;
        uint endTime = ssWorldPVPData.m_WorldPVPList[0].dwCloseTime;
        // Requests new match info when the stored timestamp is before the close time and the
        // server time has passed it.
        if (m_lastUpdateTime < endTime && curTime > endTime)
        {
            ssWorldPVPData.RequestGetPVPMatchInfo();
        }
        // Tips are shown outside the window and hidden at both its edges; e.g. open 1000 and close
        // 2000 give tips at 999 and 2001 but not at 1000 or 2000.
        m_needShowTips = curTime < startTime || curTime > endTime;
    }

    void RefreshTime()
    {
        // Reset first, so even with an empty room list Update calls this once a second.
        m_RefreshTime = 1f;

        if (ssWorldPVPData.m_WorldPVPList.Count <= 0)
        {
            return;
        }

        uint curTime = (uint)ssUtil.GetCurrentServerTime();
        uint startTime = ssWorldPVPData.m_WorldPVPList[0].dwOpenTime;
        uint endTime = ssWorldPVPData.m_WorldPVPList[0].dwCloseTime;

        // Tips visibility follows the flag from the last UpdateMatchInfo or from the transitions
        // below.
        m_Tips.SetActiveRecursively(m_needShowTips);

        if (curTime < startTime)
        {
            // Seconds left until opening; start 1000 and now 940 give 60.
            int time2Open = (int)(startTime - curTime);
            UILabel tips = m_Tips.transform.FindChild("Tips").GetComponent<UILabel>();
            tips.text = string.Format(Localization.instance.Get("WorldPVPTips"), ssUtil.GetTimeDesc(time2Open));
        }
        else if (curTime >= startTime && curTime <= endTime)
        {
            // Entering the window clears the flag and rebuilds so the rooms appear.
            if (m_needShowTips)
            {
                m_needShowTips = false;
                RebuildWidget();
            }
        }
        else
        {
            // After closing, the tips object is hidden and, on the first tick past the close, the
            // flag is set and the rebuild empties the list.
            m_Tips.SetActiveRecursively(false);
            if (!m_needShowTips)
            {
                m_needShowTips = true;
                RebuildWidget();
            }
        }
    }
}
