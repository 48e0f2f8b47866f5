/*
 * Drives the grand-prix menu, which switches between a list of current matches and a history of
 * finished ones according to the static showHistoryPanel. Start asks ssPrixData for match info and
 * history. RebuildWidget then destroys the previous items and instantiates one prefab per entry
 * under m_Grid or m_HistoryGrid. It points each item's UIButtonMessage components at this object,
 * so OnPrixDetail and OnGetAward receive the clicks. Item names carry the match ID or the mail
 * version key, and RefreshTime, OnPrixDetail and OnGetAward read those names back as keys. Update
 * calls RefreshTime about once a second to rewrite the match countdowns.
 */
using UnityEngine;
using System;
using System.Collections;
using Protocol;
using System.Collections.Generic;

public class MenuPrix : MenuComponent<MenuPrix>
{
    public GameObject m_Panel1;
    public GameObject m_Panel2;

    public UIGrid m_Grid;
    public UIGrid m_HistoryGrid;

    public GameObject m_Title1;
    public GameObject m_Title2;

    public GameObject m_AwardFlag;
    public UILabel m_AwardCount;

    public GameObject m_Tips;

    /// <summary>
    /// Instantiated items of the match grid, including padding items. They are destroyed and
    /// rebuilt on each match-panel RebuildWidget and walked by RefreshTime.
    /// </summary>
    private List<GameObject> m_ItemList = new List<GameObject>();
    private List<GameObject> m_HistoryItemList = new List<GameObject>();

    /// <summary>
    /// History mails copied from ssPrixData.m_MatchHistoryList and ordered newest first by
    /// SortMatchHistoryList.
    /// </summary>
    private List<Protocol.MailInfo> m_MatchHistorySortList = new List<Protocol.MailInfo>();


    /// <summary>
    /// Copies every history mail out of the dictionary, whose enumeration order is not defined, and
    /// sorts the copy with MailInfoComparer.
    /// </summary>
    void SortMatchHistoryList()
    {
        m_MatchHistorySortList.Clear();

        foreach (KeyValuePair<UInt64, Protocol.MailInfo> kvp in ssPrixData.m_MatchHistoryList)
        {
            MailInfo thisInfo = kvp.Value;

            m_MatchHistorySortList.Add(thisInfo);
        }

        MailInfoComparer stComparer = new MailInfoComparer();
        m_MatchHistorySortList.Sort(stComparer);
    }

    public class MailInfoComparer : IComparer<Protocol.MailInfo>
    {
        /// <summary>
        /// Orders by a 64-bit key with dwMajor in the high 32 bits and dwMinor in the low ones,
        /// largest first. For example, major 2 and minor 5 give 8589934597, which sorts ahead of
        /// any key with major 1.
        /// </summary>
        public int Compare(Protocol.MailInfo A, Protocol.MailInfo B)
        {
            UInt64 uiIDA = ((UInt64)A.stHead.stVersion.dwMajor << 32) | A.stHead.stVersion.dwMinor;
            UInt64 uiIDB = ((UInt64)B.stHead.stVersion.dwMajor << 32) | B.stHead.stVersion.dwMinor;

            return uiIDA > uiIDB ? -1 : 1;
        }
    }

    /// <summary>
    /// Only requests the data; the item lists are built when RebuildWidget runs.
    /// </summary>
    void Start () {

        ssPrixData.RequestGetMatchInfo();
        ssPrixData.RequestGetMatchHistory();
	}

    /// <summary>
    /// Static, so the chosen panel persists between openings; OnPrixHistory sets it to true.
    /// </summary>
    public static bool showHistoryPanel = false;

    public override void RebuildWidget()
    {
        m_Tips.SetActiveRecursively(false);

        if (showHistoryPanel == true)
        {
            this.m_Panel1.SetActiveRecursively(false);
            this.m_Panel2.SetActiveRecursively(true);

            this.m_Title1.SetActiveRecursively(false);
            this.m_Title2.SetActiveRecursively(true);

            //clear
            foreach (GameObject itemInList in m_HistoryItemList)
            {
                // Unity's Destroy takes effect at the end of the frame, so unparenting first keeps
                // the old items out of the Reposition call made later in this same rebuild.
                if (itemInList)
                    itemInList.transform.parent = null;

                GameObject.Destroy(itemInList);
            }
            m_HistoryItemList.Clear();

            //narrange
            SortMatchHistoryList();

            // An empty history shows the tip that was hidden at the start of RebuildWidget, and
            // the loop below then adds nothing.
            if (m_MatchHistorySortList.Count == 0)
            {
                m_Tips.SetActiveRecursively(true);
            }

            for (int i = 0; i < m_MatchHistorySortList.Count; i++)
            {
                MailInfo thisMailInfo = m_MatchHistorySortList[i];
                MatchResultInfo thisMatchInfo = thisMailInfo.stContent.stData.stMatchResultInfo;
                UInt64 uiMatchID = ((UInt64)thisMailInfo.stHead.stVersion.dwMajor << 32) | thisMailInfo.stHead.stVersion.dwMinor;

                GameObject PrefabItem = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrixHistory"));

                // Named by the same 64-bit version key the comparer uses; OnGetAward sends the
                // name of the clicked button's parent.
                PrefabItem.name = uiMatchID.ToString();

                PrefabItem.transform.parent = m_HistoryGrid.transform;
                PrefabItem.transform.localScale = Vector3.one;
                PrefabItem.transform.localPosition = Vector3.zero;

                UIButtonMessage[] btnComponent = PrefabItem.GetComponentsInChildren<UIButtonMessage>();
                foreach (UIButtonMessage btn in btnComponent)
                {
                    btn.target = this.gameObject;
                }

                m_HistoryItemList.Add(PrefabItem);


                //Flag
                GameObject flagPrefab = Resources.Load("UI/Prix/PrixFlag" + thisMatchInfo.dwIconID.ToString()) as GameObject;
                GameObject flagItem = null;

                if (flagPrefab != null)
                {
                    flagItem = (GameObject)Instantiate(flagPrefab);
                }
                else
                {
                    flagItem = (GameObject)Instantiate(Resources.Load("UI/Prix/PrixFlag100"));
                }
                flagItem.transform.parent = PrefabItem.transform.Find("FlagRoot");
                flagItem.transform.localPosition = Vector3.zero;
                flagItem.transform.localScale = Vector3.one;


                GameObject goBtn = PrefabItem.transform.Find("Button").gameObject;
                GameObject goGot = PrefabItem.transform.Find("Got").gameObject;
                UILabel goName = PrefabItem.transform.Find("Name").GetComponent<UILabel>();
                UILabel goRank = PrefabItem.transform.Find("Rank").GetComponent<UILabel>();
                UILabel goTimeMode = PrefabItem.transform.Find("GameMode").GetComponent<UILabel>();
                UILabel goTimeDate = PrefabItem.transform.Find("Date").GetComponent<UILabel>();
                UILabel goAward = PrefabItem.transform.Find("Got/Award").GetComponent<UILabel>();
                GameObject goAwardTip = PrefabItem.transform.Find("Tips").gameObject;

                goName.text = StringUtility.UTF8BytesToString(ref thisMatchInfo.szName);

                if (thisMatchInfo.bMyRank == 0)
                {
                    goRank.text = Localization.instance.Get("PrixNoRank");
                }
                else
                {
                    goRank.text = string.Format(Localization.instance.Get("PrixYourRank"), thisMatchInfo.bMyRank.ToString(), ssUtil.FmtNum(thisMatchInfo.dwFinalScore));
                    // The award tip stays visible only when the player has no rank.
                    goAwardTip.active = false;
                }

                goTimeMode.text = Localization.instance.Get("GamePlay" + thisMatchInfo.bGamePlay.ToString());

                // dwBeginTime counts seconds from ssUtil.InitTime; multiplying by 10,000,000
                // converts it to .NET ticks, so 86400 gives the day after InitTime.
                goTimeDate.text = new System.DateTime((long)thisMatchInfo.dwBeginTime * 10000000L + ssUtil.InitTime.Ticks).ToString("MM/dd/yyyy");

                string strAward = string.Empty;
                // Builds one line per attached award. Items of type 3 show a duration, where -1
                // means forever; every other award shows " x" and the count returned by
                // GetAwardNameAndCount.
                for (int j = 0; j < thisMailInfo.stContent.bAttachAwardNum; j++)
                {
                    AwardInfo thisAward = thisMailInfo.stContent.astAttachAward[j];
                    int iCount = 0;
                    string strName = ssUtil.GetAwardNameAndCount(thisAward, out iCount);

                    if (thisAward.stContent.stItemValue != null && thisAward.stContent.stItemValue.bItemType == 3)
                    {
                        if (thisAward.stContent.stItemValue.iItemValue == -1)
                        {
                            strAward += (j == 0 ? string.Empty : "\n") + strName + "(" + Localization.instance.Get("forever") + ")";
                        }
                        else
                        {
                            strAward += (j == 0 ? string.Empty : "\n") + strName + "(" + ssUtil.GetTimeDesc(thisAward.stContent.stItemValue.iItemValue) + ")";
                        }
                    }
                    else
                    {
                        strAward += (j == 0 ? string.Empty : "\n") + strName + " x" + iCount.ToString();
                    }
                   
                }
                goAward.text = strAward;

                // 0 没有参加排名，没有奖励
                // 1 没有领取奖励
                // 2 已经领取奖励
                if (thisMatchInfo.bAwardStatus == 0)
                {
                    goGot.SetActiveRecursively(false);
                    goBtn.SetActiveRecursively(false);
                }
                else if (thisMatchInfo.bAwardStatus == 1)
                {
                    goGot.SetActiveRecursively(false);
                }
                else if (thisMatchInfo.bAwardStatus == 2)
                {
                    goBtn.SetActiveRecursively(false);
                }
            }

            m_HistoryGrid.Reposition();

        }
        else
        {
            this.m_Panel1.SetActiveRecursively(true);
            this.m_Panel2.SetActiveRecursively(false);

            this.m_Title1.SetActiveRecursively(true);
            this.m_Title2.SetActiveRecursively(false);

            //clear
            foreach (GameObject itemInList in m_ItemList)
            {
                if (itemInList)
                    itemInList.transform.parent = null;

                GameObject.Destroy(itemInList);
            }
            m_ItemList.Clear();

            //layout
            for (int i = 0; i < ssPrixData.m_MatchSortList.Count; i++)
            {
                // m_MatchSortList holds the keys in display order, and m_MatchList maps each key
                // to its match data.
                Protocol.PrixMatchInfo thisMatchInfo = ssPrixData.m_MatchList[ssPrixData.m_MatchSortList[i]];

                GameObject PrefabItem = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrix"));

                // Named by the match dwID, so RefreshTime and OnPrixDetail can parse the name back
                // into a key of m_MatchList.
                PrefabItem.name = thisMatchInfo.stMatchInfo.dwID.ToString();

                PrefabItem.transform.parent = m_Grid.transform;
                PrefabItem.transform.localScale = Vector3.one;
                PrefabItem.transform.localPosition = Vector3.zero;

                UIButtonMessage[] btnComponent = PrefabItem.GetComponentsInChildren<UIButtonMessage>();
                foreach (UIButtonMessage btn in btnComponent)
                {
                    btn.target = this.gameObject;
                }

                m_ItemList.Add(PrefabItem);


                //Set Data

                UILabel goName = PrefabItem.transform.Find("Name").GetComponent<UILabel>();
                UILabel goMode = PrefabItem.transform.Find("GameMode").GetComponent<UILabel>();
                UILabel goTotalPlayer = PrefabItem.transform.Find("TotalPlayerNum").GetComponent<UILabel>();
                UILabel goIsJoin = PrefabItem.transform.Find("HasJoinMatch").GetComponent<UILabel>();

                MatchInfo thisMatch = thisMatchInfo.stMatchInfo;
                goName.text = StringUtility.UTF8BytesToString(ref thisMatch.szName);
                goMode.text = Localization.instance.Get("GamePlay" + thisMatch.bGamePlay.ToString());
                goTotalPlayer.text = ssUtil.FmtNum(thisMatch.dwTotalPlayerNum);


                //Flag
                GameObject flagPrefab = Resources.Load("UI/Prix/PrixFlag" + thisMatch.dwIconID.ToString()) as GameObject;
                GameObject flagItem = null;

                if (flagPrefab != null)
                {
                    flagItem = (GameObject)Instantiate(flagPrefab);
                }
                else
                {
                    flagItem = (GameObject)Instantiate(Resources.Load("UI/Prix/PrixFlag100"));
                }

                flagItem.transform.parent = PrefabItem.transform.Find("FlagRoot");
                flagItem.transform.localPosition = Vector3.zero;
                flagItem.transform.localScale = Vector3.one;

                if (thisMatchInfo.bHasJoinMatch > 0)
                {
                    goIsJoin.text = Localization.instance.Get("PrixJoined");
                }
                else
                {
                    goIsJoin.text = Localization.instance.Get("PrixNonJoin");
                }
            }


            // Pads the grid with default items up to three entries. With one match, two are added,
            // named 100000 and 100001; with three or more matches, none are added.
            for (int i = 0; i < 3 - ssPrixData.m_MatchSortList.Count; i++)
            {
                GameObject PrefabDefaultItem = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrixDefault"));

                PrefabDefaultItem.name = ((int)(i + 100000)).ToString();

                PrefabDefaultItem.transform.parent = m_Grid.transform;
                PrefabDefaultItem.transform.localScale = Vector3.one;
                PrefabDefaultItem.transform.localPosition = Vector3.zero;

                m_ItemList.Add(PrefabDefaultItem);
            }


            m_Grid.Reposition();

            // Runs right after the rebuild so the countdowns and award count appear at once
            // instead of after the next Update tick.
            RefreshTime();
            RefreshCanTakenAwardCount();
        }
    }


    /// <summary>
    /// Seconds until the next countdown refresh; RefreshTime resets it to 1.
    /// </summary>
    float m_RefreshTime = 1.0f;

    void Update()
    {
        // Counts down by frame time and refreshes once the value drops below zero, so the match
        // labels update about once per second.
        m_RefreshTime -= Time.deltaTime;
        if (m_RefreshTime < 0)
        {
            RefreshTime();
        }
    }

    public void RefreshTime()
    {
        m_RefreshTime = 1.0f;
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            GameObject PrefabDefaultItem = m_ItemList[i];
            // Only items with a RemainTime child are updated, and for those the item name must
            // parse as a key of m_MatchList.
            if (PrefabDefaultItem.transform.Find("RemainTime") != null)
            {
                UILabel goTime = PrefabDefaultItem.transform.Find("RemainTime").GetComponent<UILabel>();
                UILabel goDesc = PrefabDefaultItem.transform.Find("Label").GetComponent<UILabel>();

                Protocol.MatchInfo thisMatch = ssPrixData.m_MatchList[uint.Parse(PrefabDefaultItem.name)].stMatchInfo;

                // There are three cases by server time. After dwEndTime the match shows as over.
                // Between begin and end it shows the time left until the end. Before dwBeginTime
                // it shows the time until the start.
                if (ssUtil.GetCurrentServerTime() > (long)thisMatch.dwEndTime)
                {
                    goTime.text = Localization.instance.Get("PrixOver");
                    goDesc.text = Localization.instance.Get("PrixRemainTime");
                }
                else if (ssUtil.GetCurrentServerTime() > (long)thisMatch.dwBeginTime)  //进行中
                {
                    goTime.text = ssUtil.GetTimeDesc((int)((long)thisMatch.dwEndTime - ssUtil.GetCurrentServerTime()));
                    goDesc.text = Localization.instance.Get("PrixRemainTime");
                }
                else
                {
                    goTime.text = ssUtil.GetTimeDesc((int)((long)thisMatch.dwBeginTime - ssUtil.GetCurrentServerTime()));
                    goDesc.text = Localization.instance.Get("PrixAwayStart");
                }

            }
        }
    }


    void OnPrixDetail(GameObject sender)
    {
        // The item name is the match dwID; it becomes the selected match, which MenuPrixAward also
        // reads.
        ssPrixData.m_CurrentSelectedMatchID = uint.Parse(sender.name);
        ssGameData.m_StartGameMode = ssGameData.StartGameMode.Prix;

        // Matches already joined open the rank view; the others open the detail view.
        if(ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].bHasJoinMatch > 0)  // join in 
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_RANK);
        }
        else
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_DETAIL);
        }
    }

    void OnPrixHistory()
    {
        // Hides the award count flag and switches the static panel choice before refreshing.
        m_AwardFlag.SetActiveRecursively(false);
        showHistoryPanel = true;
        Refresh();
    }

    void OnGetAward(GameObject sender)
    {
        ssPrixData.RequestTakeMatchAward(sender.transform.parent.name);
    }


    /// <summary>
    /// The garage car is hidden while this menu is visible and shown again once the menu is hidden.
    /// </summary>
    protected override void AfterVisible()
    {
        Garage.Instance.HideCar();
    }

    protected override void AfterInvisible()
    {
        Garage.Instance.ShowCar();
    }

    void RefreshCanTakenAwardCount()
    {
        int iCount = GetCanTakenAwardCount();

        if ( iCount> 0)
        {
            m_AwardFlag.SetActiveRecursively(true);
            m_AwardCount.text = iCount.ToString();
        }
        else
        {
            m_AwardFlag.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Counts the history mails whose bAwardStatus is 1, the state in which the award has not yet
    /// been taken.
    /// </summary>
    int GetCanTakenAwardCount()
    {
        int iCount = 0;
        foreach (KeyValuePair<UInt64, Protocol.MailInfo> kvp in ssPrixData.m_MatchHistoryList)
        {
            MailInfo thisMailInfo = kvp.Value;
            MatchResultInfo thisMatchInfo = thisMailInfo.stContent.stData.stMatchResultInfo;

            if (thisMatchInfo.bAwardStatus == 1)
            {
                iCount++;
            }
        }
        return iCount;
    }


}
