/*
 * Manages the star race team list panel: one pooled item per team, keyed by team id, or an end
 * notice once the race is over. RequestGetTeamRank asks the server for rankings, throttled against
 * m_LastUpdateTime, which OnGetTeamRank stamps when the answer arrives. RebuildStarItems, only
 * while MenuFriend is active, clears old items through Reset and then builds either the team list
 * or the end info. The singleton pointer is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class StarRaceProc : SimpMonoSingleton<StarRaceProc> {
    //collector
    public UIPanel m_ListPanel;
    public UIGrid  m_Grid;

    //own prefab
    public PrefabCfg m_itemTeamPrefab;
    public GameObject m_ButtonNote;
    public GameObject m_EndInfoPanel;

    Dictionary<ushort, GameObject> m_TeamDict = new Dictionary<ushort, GameObject>();
    /// <summary>
    /// Starting at 1970 makes the first request always pass the throttle.
    /// </summary>
    DateTime m_LastUpdateTime = new DateTime(1970, 1, 1);

    void Awake()
    {
        SetStPointer(this);
        m_itemTeamPrefab.Init();
    }

    void OnDestroy()
    {
        SetStPointer(null);
    }

    public void	RequestGetTeamRank()
    {
        bool bNeedUpdate = false;
        DateTime now = DateTime.Now;
        // An update is due after a full hour, or when the clock hour has gone up; for example,
        // last at 10:50 and now 11:05 passes through the hour test.
        if ((now - m_LastUpdateTime).TotalHours >= 1 || now.Hour > m_LastUpdateTime.Hour)
            bNeedUpdate = true;

        if (bNeedUpdate)
        {
			// MenuStarInfo's update status is cleared before the new request goes out.
			MenuComponent<MenuStarInfo>.Instance.ClearUpdateStatus();
			ssStarRaceData.RequestGetTeamRank();
        }
    }

    public void OnGetTeamRank()
    {
        m_LastUpdateTime = DateTime.Now;
    }

    public void     Reset()
    {
        foreach (GameObject item in m_TeamDict.Values)
        {
            // Each item is detached from the grid first; pooled items go back to their pool and
            // the others are destroyed.
            item.transform.parent = null;
            var objectPool = item.GetComponent<ssObjectPool>();
            if (objectPool != null)
            {
                objectPool.Recycle(-1, false);
            }
            else
            {
                GameObject.Destroy(item);
            }
        }
        m_TeamDict.Clear();

        // The scroll panel returns to its starting offset and clip origin, keeping the clip size.
        m_ListPanel.transform.localPosition = new Vector3(0, -61, 0);
        m_ListPanel.clipRange = new Vector4(0, 0, m_ListPanel.clipRange.z, m_ListPanel.clipRange.w);
    }

    public void RebuildStarItems()
    {
		// Nothing is rebuilt while MenuFriend is inactive.
		if(!MenuComponent<MenuFriend>.Instance.active)
		{
			return;
		}
		
        Reset();

        if (ssStarRaceData.IsStarRaceInProgress)
        {
			m_ButtonNote.SetActiveRecursively(true);
            m_ListPanel.gameObject.SetActiveRecursively(true);
            m_EndInfoPanel.SetActiveRecursively(false);
            initTeamList();
        }
        else
        {
			m_ButtonNote.SetActiveRecursively(false);
            m_ListPanel.gameObject.SetActiveRecursively(false);
            m_EndInfoPanel.SetActiveRecursively(true);
            initStarRaceEndInfo();
        }
    }

    //星队列表
    public void initTeamList()
    {
		if( ssStarRaceData.TeamList.Count <= 0)
        {
            return;
        }
        int iListCount=ssStarRaceData.TeamList.Count;
        for(int i= 0; i < iListCount; ++i)
        {
			GameObject item = m_itemTeamPrefab.pool.Alloc();
            Protocol.STMatchClientTeamRankItem _teamInfo=ssStarRaceData.TeamList[i];

            item.transform.parent=m_Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;
			// Clicks on the item are sent to this object.
			item.GetComponent<UIButtonMessage>().target = this.gameObject;
			item.GetComponent<ItemStarTeam>().Init( _teamInfo );
            // Keyed by team id so that Reset can find each item later; a repeated id keeps only
            // the last item in the dictionary.
            m_TeamDict[_teamInfo.wTeamID] = item;
        }
        m_Grid.Reposition();
    }

    public void initStarRaceEndInfo()
    {
        string sStarEndDesc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarEndDesc);
        m_EndInfoPanel.transform.FindChild("Desc").GetComponent<UILabel>().text = sStarEndDesc;
    }

    public void OnNoteClick()
    {
        string sStarDesc = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szStarNoteContent);
        MenuAnnouncement.Create(Localization.instance.Get("StarNoteTitle"), sStarDesc);
    }

    public void OnVisitClick()
    {
        string url = StringUtility.UTF8BytesToString(ref ssStarRaceData.MatchInfo.szMenuStarHttpDesc);
		Application.OpenURL(url);
    }
}
