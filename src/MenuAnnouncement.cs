/*
 * Queues plain announcement popups and shows them one at a time. Create only enqueues; _CheckQueue
 * shows the next entry when none is open here and no roll announcement is open. Closing clears the
 * flag, destroys the popup and checks the queue again. MenuAnnouncementRoll calls CheckQueueByRoll
 * whenever it takes nothing from its own queue, so plain popups wait behind roll ones.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class MenuAnnouncement : MonoBehaviour
{
    public static bool IsShow
    {
        get { return (currentAnnouncement != null); }
    }

    public UILabel Title;
    public UILabel Content;

    public UILabel Warning;
    public GameObject warningObj;

    /// <summary>
    /// The open popup, or null. IsShow reads it and ReleaseObject clears it.
    /// </summary>
    static MenuAnnouncement currentAnnouncement = null;
    public class ShowPara
    {
        public string mtitle;
        public string mcontent;
        public string mwarning;
        public ShowPara(string title, string content, string warning)
        {
            mtitle = title;
            mcontent = content;
            mwarning = warning;
        }

    };
    static Queue<ShowPara> m_ShowParaQueue = new Queue<ShowPara>();
    /// <summary>
    /// True from the moment a popup is shown until it is closed; this flag, not
    /// currentAnnouncement, is what holds the queue back.
    /// </summary>
    static bool msThisShow = false;

    static void _PushQueue(string title, string content, string warning)
    {
        m_ShowParaQueue.Enqueue(new ShowPara(title, content, warning));
        _CheckQueue();
    }

    /// <summary>
    /// Shows at most one queued entry per call, so every close path must call this again to move
    /// on.
    /// </summary>
    static void _CheckQueue()
    {
        // 没有公告正在显示并且队列有数据
        if (!msThisShow && m_ShowParaQueue.Count > 0 && !MenuAnnouncementRoll.IsShow)
        {
            ShowPara tpara = m_ShowParaQueue.Dequeue();
            _Show(tpara.mtitle, tpara.mcontent, tpara.mwarning);
        }
    }

    /// <summary>
    /// Parents the prefab under the UI camera with an identity local transform, and points any
    /// UIAnchor at that camera so the popup lays out against the UI view.
    /// </summary>
    public static GameObject CreateUIObj(string strPath)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load(strPath)) as GameObject;
        GameObject uiRoot = ssGame.UICamera.gameObject;
        if (uiRoot != null)
        {
            obj.transform.parent = uiRoot.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;

            UIAnchor anchor = obj.GetComponent<UIAnchor>();
            if (anchor != null)
            {
                anchor.uiCamera = uiRoot.camera;
            }
        }
        return obj;
    }
    /// <summary>
    /// 显示公告界面
    /// </summary>
    static MenuAnnouncement _Show(string title, string content, string warning)
    {
        msThisShow = true;
        // Any popup still held is destroyed before the new one is built.
        ReleaseObject();

        GameObject obj = CreateUIObj("UI/Normal/MenuAnnouncement");
        MenuAnnouncement menu = obj.GetComponent<MenuAnnouncement>();

        menu.Title.text = title;
        menu.Content.text = content;
        // Without a warning, the warning row is hidden and the content moves to y 25. With one,
        // the content sits at y 51 to leave room for it. Both keep z at -2.
        if (string.IsNullOrEmpty(warning))
        {
            menu.warningObj.gameObject.SetActiveRecursively(false);
            menu.Content.gameObject.transform.localPosition = new Vector3(menu.Content.gameObject.transform.localPosition.x, 25f, -2f);
        }
        else
        {
            menu.Warning.text = warning;
            menu.Content.gameObject.transform.localPosition = new Vector3(menu.Content.gameObject.transform.localPosition.x, 51f, -2f);
        }

        currentAnnouncement = menu;
        return menu;
    }

    /// <summary>
    /// Only queues the entry; it appears at once only if nothing is blocking the queue.
    /// </summary>
    public static void Create(string title, string content, string warning = null)
    {
        _PushQueue(title, content, warning);
    }

    public static void ReleaseObject()
    {
        if (currentAnnouncement != null)
        {
            UnityEngine.Object.Destroy(currentAnnouncement.gameObject);
            currentAnnouncement = null;
        }
    }
    void OnDoneClick()
    {
        msThisShow = false;
        ReleaseObject();
        _CheckQueue();
    }

    /// <summary>
    /// Called by MenuAnnouncementRoll: closes any popup open here, then shows the next queued one
    /// unless a roll announcement is still up.
    /// </summary>
    public static void CheckQueueByRoll()
    {
        msThisShow = false;
        ReleaseObject();
        _CheckQueue();
    }

    /// <summary>
    /// Opens the URL stored under the localized FeedBack_UrlHome entry.
    /// </summary>
    void OnClickDetail()
    {
        string url = Localization.instance.Get("FeedBack_UrlHome");
        Application.OpenURL(url);
    }
}
