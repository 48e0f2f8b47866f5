/*
 * Fills a popup list with world server entries and passes the player's choice to WorldSvrManager.
 * The component registers itself as a static instance from Awake until OnDestroy, and Start or any
 * caller through that instance can refresh the list with UpdateSvrList.
 */
using UnityEngine;

public class ChooseServerPopMenu : MonoBehaviour
{
    UIPopupList mUIPopupList;
    WorldSvrManager svrMgr;
    bool mHidePopup = true;

    void Start()
    {
        UpdateSvrList();
    }

    static ChooseServerPopMenu _instance;
    public static ChooseServerPopMenu instance
    {
        get
        {
            return ChooseServerPopMenu._instance;
        }
    }

    void Awake()
    {
        ChooseServerPopMenu._instance = this;
    }

    void OnDestroy()
    {
        ChooseServerPopMenu._instance = null;
    }

    /// <summary>
    /// Rebuilds the items from IPList and selects the current server; mHidePopup starts true and
    /// nothing here changes it, so each refresh leaves the object deactivated.
    /// </summary>
    public void UpdateSvrList()
    {
        mUIPopupList = gameObject.GetComponent<UIPopupList>();
        mUIPopupList.items.Clear();

        svrMgr = WorldSvrManager.Instance;
        foreach (string config in svrMgr.IPList)
        {
            mUIPopupList.items.Add(config);
        }

        mUIPopupList.selection = svrMgr.CurWorldSvr;

        if (mHidePopup)
        {
            gameObject.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Passes the selected entry string to the server manager.
    /// </summary>
    private void OnSelectionChange(string val)
    {
        svrMgr.SelectSvr(val);
    }

    private string formatConfigName(ServerConfig config)
    {
        string formatStyle = "{0},{1}";
        return string.Format(formatStyle, config.ConfigName);
    }
}
