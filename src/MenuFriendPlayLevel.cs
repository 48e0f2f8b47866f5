/*
 * Shows a popup listing friends who are playing the level of one station. Create destroys any
 * earlier popup, stores the sender in a static field and instantiates the menu under the UI
 * camera. Awake then rebuilds at once, reading the station ID from the ItemLevelMap on the
 * sender's parent, so m_sender must be set before the prefab is instantiated. Only the instance
 * held in currentMenuFriend can release itself, which keeps at most one popup tracked at a time.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 显示 正在玩 enStationID的关卡 好友信息
/// </summary>
public class MenuFriendPlayLevel : MenuComponent<MenuFriendPlayLevel>
{
    /// <summary>
    /// Caps the number of friend rows; the title still reports the full count.
    /// </summary>
    private const int MAX_SHOW_NUM = 30;
    public UIGrid m_Grid;        //好友item
    public UIPanel m_Panel;
    public UILabel m_Title;
    [HideInInspector]
    private static MenuFriendPlayLevel currentMenuFriend = null;
    private List<GameObject> m_ItemList = new List<GameObject>();
    private static GameObject m_sender;


    private void Awake()
    {
        m_ItemList.Clear();
        RebuildWidget();
    }


    public override void RebuildWidget()
    {
        Reset();


        GameObject item = null;
        // The row prefab is loaded only when there are friends; with an empty list the loop below
        // never runs, so the null prefab is never instantiated.
        if (ssFriendData.m_FriendList.Count > 0)
            item = Resources.Load("UI/Normal/ItemFriendPlayLevel") as GameObject;


        // This needs Create to have stored a sender whose parent carries an ItemLevelMap.
        uint dwStationID = m_sender.transform.parent.GetComponent<ItemLevelMap>().dwStationID;
        // Starts at 1 and grows only for friends who are shown. When it reaches 31 the loop stops,
        // so at most 30 rows appear.
        int displayIndex = 1;
        foreach (Protocol.PlayerVisibleBaseInfoForFriendList oneFriend in ssFriendData.m_FriendList.Values)
        {
            if (displayIndex > MAX_SHOW_NUM)
                break;
            
            if (!ssFriendData.IsFriendPlayingLevel(oneFriend.dwUID, dwStationID))
                continue;


            GameObject go = Instantiate(item) as GameObject;
            go.transform.parent = m_Grid.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;


            UIButtonMessage[] buttons = go.GetComponentsInChildren<UIButtonMessage>();
            foreach (UIButtonMessage btn in buttons)
            {
                // Sends every button message in the row to this menu instead of the row itself.
                btn.target = base.gameObject;
            }


            ItemFriendPlayLevel curItem = go.GetComponent<ItemFriendPlayLevel>();
            curItem.displayIndex = displayIndex++;
            curItem.Init(oneFriend);


            m_ItemList.Add(go);
        }


        m_Grid.Reposition();
        // The count comes from ssFriendData, not from the rows made here, so it can be larger than
        // the 30 shown.
        m_Title.text = string.Format(Localization.instance.Get("Level_FriendPlaying"), ssFriendData.GetFriendNumPlayingLevel(dwStationID));
    }


    void Reset()
    {
        foreach (GameObject oneFriendItem in m_ItemList)
        {
            if (oneFriendItem )
            {
                // Detaching first takes the row out of the grid right away, because Unity's
                // Destroy only takes effect at the end of the frame and a reposition in the same
                // frame would still count it.
                oneFriendItem.transform.parent = null;
            }
            Destroy(oneFriendItem);
        }
        m_ItemList.Clear();
    }


    public static void Create (GameObject sender)
    {
        // Any popup already open is destroyed first, so opening a new one replaces it.
        ReleaseObject();


        m_sender = sender;


        Camera cam = ssGame.UICamera;
        // Without a UI camera nothing is created, although m_sender has already been replaced.
        if (null == cam)
        {
            return;
        }
        GameObject hud = cam.gameObject;
        if ((null != hud))
        {
            GameObject go = Instantiate(Resources.Load("UI/Normal/MenuFriendPlayLevel")) as GameObject;
            go.transform.parent = hud.transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;


            MenuFriendPlayLevel menuFriend = go.GetComponent<MenuFriendPlayLevel>();
            currentMenuFriend = menuFriend;
        }
    }


    static void ReleaseObject()
    {
        if (null != currentMenuFriend)
        {
            Destroy(currentMenuFriend.gameObject);
            currentMenuFriend = null;
        }
    }


    void OnClose()
    {
        // A close from a popup that is not the current one is ignored.
        if (this == currentMenuFriend)
        {
            ReleaseObject();
        }
    }

}
