/*
 * Draws one level node on the map from its station ID. Init resets the portrait state, stores the
 * ID and calls Refresh. Refresh redraws the background state, a friend portrait and the star
 * rating from ssLevelData and ssFriendData. Refresh can be called again on its own, but a friend
 * portrait is downloaded at most once between Inits.
 */
using UnityEngine;
using Protocol;

public class ItemLevelMap : MonoBehaviour {
	public GameObject m_Boss;
    public GameObject m_Normal;
    public GameObject m_Lock;
    public GameObject m_Unreach;
    public GameObject m_HeadFrame;
    public UITexture uiPortrait;
    public GameObject m_More;

	/// <summary>
	/// Set by Init; every Refresh step reads its data by this ID.
	/// </summary>
	[HideInInspector]
	public uint dwStationID;
    /// <summary>
    /// True only when the node shows as locked: not opened, previous level passed, and keys
    /// required.
    /// </summary>
    [HideInInspector]
    public bool m_bNeedKey;

    private Texture defaultPortrait;
    private ssUtil.PortraitStatus portraitStatus;

    /// <summary>
    /// Keeps the prefab's texture so Reset can put it back when the node is reused.
    /// </summary>
    void Awake()
    {
        if (null != uiPortrait)
        {
            defaultPortrait = uiPortrait.mainTexture;
        }
    }

	public void Init(SingleStationCfg cfg)
	{
        // Reset comes first so a reused node drops the old portrait and may request a new one.
        Reset();
        dwStationID = cfg.dwStationID;
		Refresh();
	}
	
	
	public void Refresh()
	{
        RefreshLevelBG();
        RefreshFriendHead();
        RefreshStar();
	}

    private void RefreshLevelBG()
    {
        // All four backgrounds are hidden first; exactly one is turned back on below.
        m_Normal.SetActiveRecursively(false);
        m_Boss.SetActiveRecursively(false);
        m_Unreach.SetActiveRecursively(false);
        m_Lock.SetActiveRecursively(false);

        SingleStationCfg cfg = ssLevelData.GetLevelCfg(dwStationID);

        // Passed and opened levels look the same: the boss background when the level has a boss,
        // otherwise the normal one numbered from 1, e.g. station 0 shows "1".
        if (ssLevelData.IsLevelPassed(dwStationID))
        {
            if (cfg.dwBossID > 0)
            {
                m_Boss.SetActiveRecursively(true);
            }
            else
            {
                m_Normal.SetActiveRecursively(true);
                m_Normal.transform.Find("Label").GetComponent<UILabel>().text = (dwStationID + 1).ToString();
            }

            m_bNeedKey = false;
        }
        else if (ssLevelData.IsLevelOpened(dwStationID))
        {
            m_bNeedKey = false;
            if (cfg.dwBossID > 0)
            {
                m_Boss.SetActiveRecursively(true);
            }
            else
            {
                m_Normal.SetActiveRecursively(true);
                m_Normal.transform.Find("Label").GetComponent<UILabel>().text = (dwStationID + 1).ToString();
            }
        }
        else
        {
            // The check dwStationID >= 1 comes first because dwStationID is unsigned and 0 - 1
            // would wrap to a huge ID.
            if (dwStationID >= 1 && ssLevelData.IsLevelPassed(dwStationID - 1)
                && cfg.wKeyNum > 0)
            {
                m_Lock.SetActiveRecursively(true);
                m_bNeedKey = true;
            }
            else
            {
                m_Unreach.SetActiveRecursively(true);
                m_bNeedKey = false;
            }
            
        }
    }

    private void RefreshFriendHead()
    {
        m_HeadFrame.SetActiveRecursively(false);
        // The head frame shows only when at least one friend played this level; m_More is hidden
        // for exactly one friend and otherwise left as it is.
        int iFriendCount = ssFriendData.GetFriendsPlayedLevel(dwStationID);
        if (iFriendCount > 0)
        {
            //处理好友头像
            m_HeadFrame.SetActiveRecursively(true);
            uint iUid = ssFriendData.GetFriendUidPlayedLevel(dwStationID);
                RequestDownloadPortrait(iUid);
            if (iFriendCount == 1)
            {
                m_More.SetActiveRecursively(false);
            }
        }
    }

    private void RequestDownloadPortrait(uint uid)
    {
        // Requests the portrait only once; after that status is PortraitDone, later Refresh calls
        // skip it until Reset.
        if (null != uiPortrait && portraitStatus == ssUtil.PortraitStatus.PortraitNone)
        {
            portraitStatus = ssUtil.PortraitStatus.PortraitDone;
            ssNetTextureMgr.Instance.GetPortraitByID( uid, ref uiPortrait, false );
        }
    }


    private void Reset()
    {
        if (null != uiPortrait)
        {
            uiPortrait.mainTexture = defaultPortrait;
        }
        portraitStatus = ssUtil.PortraitStatus.PortraitNone;

    }

    void RefreshStar()
    {
        // A rate of 1 to 4 shows the single star object RankStar/(rate - 1), e.g. rate 3 shows
        // RankStar/2; any other value hides all four.
        int rate = ssLevelData.GetRateRecord(dwStationID);
        GameObject star0 = gameObject.transform.Find("RankStar/0").gameObject;
        GameObject star1 = gameObject.transform.Find("RankStar/1").gameObject;
        GameObject star2 = gameObject.transform.Find("RankStar/2").gameObject;
        GameObject star3 = gameObject.transform.Find("RankStar/3").gameObject;
        switch (rate)
        {
            case 2:
                star0.SetActiveRecursively(false);
                star1.SetActiveRecursively(true);
                star2.SetActiveRecursively(false);
                star3.SetActiveRecursively(false);
                break;
            case 3:
                star0.SetActiveRecursively(false);
                star1.SetActiveRecursively(false);
                star2.SetActiveRecursively(true);
                star3.SetActiveRecursively(false);
                break;
            case 4:
                star0.SetActiveRecursively(false);
                star1.SetActiveRecursively(false);
                star2.SetActiveRecursively(false);
                star3.SetActiveRecursively(true);
                break;
            case 1:
                star0.SetActiveRecursively(true);
                star1.SetActiveRecursively(false);
                star2.SetActiveRecursively(false);
                star3.SetActiveRecursively(false);
                break;
            default:
                star0.SetActiveRecursively(false);
                star1.SetActiveRecursively(false);
                star2.SetActiveRecursively(false);
                star3.SetActiveRecursively(false);
                break;
        }
    }
}
