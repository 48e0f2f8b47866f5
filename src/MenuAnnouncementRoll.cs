/*
 * Queues roll announcement popups of two kinds and shows them one at a time: link entries with an
 * optional URL, and payment entries with a save value, discount data and a pay channel.
 * _CheckQueue tells the kinds apart by whether mSaveValue is empty and calls the matching _Show.
 * Each _Show stores the entry's data on the new popup so that OnOkClick can act on it. When
 * nothing is taken from the queue, control passes to MenuAnnouncement, so plain popups follow once
 * roll ones are done.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MenuAnnouncementRoll : MonoBehaviour
{
    public GameObject ShowGridObj;
    public GameObject OKBtn;
    public GameObject CancelBtn;
    public GameObject DoneBtn;

    /// <summary>
    /// Copied from the shown entry so that OnOkClick can still act after the popup is released.
    /// </summary>
    private string OpenUrl;
    private string SaveValue;
    private string DiscountType;
    private string DiscountUrl;
    private byte PayChannel;

    public static bool IsShow
    {
        get { return (currentAnnouncement != null); }
    }

    static MenuAnnouncementRoll currentAnnouncement = null;

    #region 数据处理
    /// <summary>
    /// One queued entry. A non-empty mSaveValue marks it as a payment entry; otherwise it is a link
    /// entry.
    /// </summary>
    public class ShowPara
    {
        public string mtitle;
        public string mcontent;
        public string openUrl;
        public string mwarning;
        public string mSaveValue;
        public string mDiscountType;
        public string mDiscountUrl;
        public byte mPayChannel;
        /// <summary>
        /// Link entry: mSaveValue is null, so _CheckQueue routes it to the link version of _Show.
        /// </summary>
        public ShowPara(string title, string content, string openUrl, string warning)
        {
            mtitle = title;
            mcontent = content;
            mwarning = warning;
            this.openUrl = openUrl;
            this.mSaveValue = null;
        }
        /// <summary>
        /// Payment entry. If saveValue is null or empty, it is still shown as a link entry with an
        /// empty URL, which gives only the Done button.
        /// </summary>
        public ShowPara(string title, string content, string saveValue, string discountType, string discountUrl, byte payChannel)
        {
            mtitle = title;
            mcontent = content;
            this.openUrl = this.mwarning = string.Empty;
            this.mSaveValue = saveValue;
            this.mDiscountType = discountType;
            this.mDiscountUrl = discountUrl;
            this.mPayChannel = payChannel;
        }
    };
    static Queue<ShowPara> m_ShowParaQueue = new Queue<ShowPara>();
    static bool msThisShow = false;
    #endregion

    static void _PushQueue(string title, string content, string openUrl, string warning)
    {
        m_ShowParaQueue.Enqueue(new ShowPara(title, content, openUrl, warning));
        _CheckQueue();
    }

    static void _PushQueue(string title, string content, string saveValue, string discountType, string discountUrl, byte payChannel)
    {
        m_ShowParaQueue.Enqueue(new ShowPara(title, content, saveValue, discountType, discountUrl, payChannel));
        _CheckQueue();
    }

    static void _CheckQueue()
    {
        // 没有公告正在显示并且队列有数据
        if (!msThisShow && m_ShowParaQueue.Count > 0)
        {
            ShowPara tpara = m_ShowParaQueue.Dequeue();

            if (string.IsNullOrEmpty(tpara.mSaveValue))
            {
                _Show(tpara.mtitle, tpara.mcontent, tpara.openUrl, tpara.mwarning);
            }
            else
            {
                _Show(tpara.mtitle, tpara.mcontent, tpara.mSaveValue, tpara.mDiscountType, tpara.mDiscountUrl, tpara.mPayChannel);
            }
        }
        else
        {
            // Reached when a roll announcement is already up or the queue is empty.
            // CheckQueueByRoll then closes any plain popup and lets that queue proceed only while
            // no roll announcement is open.
            MenuAnnouncement.CheckQueueByRoll();
        }
    }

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
    /// Like CreateUIObj but parents the instance under the given object; with a null Obj, the
    /// instance stays unparented at its prefab transform.
    /// </summary>
    public static GameObject CreateContentObj(GameObject Obj, string strPath)
    {
        GameObject obj = GameObject.Instantiate(Resources.Load(strPath)) as GameObject;
        if (Obj != null)
        {
            obj.transform.parent = Obj.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }
        return obj;
    }
    /// <summary>
    /// 显示公告界面
    /// </summary>
    static MenuAnnouncementRoll _Show(string title, string content, string openUrl, string warning)
    {
        msThisShow = true;
        ReleaseObject();

        GameObject obj = CreateUIObj("UI/Normal/MenuAnnouncementRoll");
        MenuAnnouncementRoll menu = obj.GetComponent<MenuAnnouncementRoll>();

        // Each popup gets exactly one item in its grid, always named ItemObj1.
        GameObject ItemObj = CreateContentObj(menu.ShowGridObj, "UI/Normal/MenuAnnouncementRollItem");
        ItemObj.name = "ItemObj1";
        MenuAnnouncementRollItem item = ItemObj.GetComponent<MenuAnnouncementRollItem>();
        item.Title.text = title;
        item.Content.text = content;

        menu.OpenUrl = openUrl;
        menu.SaveValue = null;
        // A non-empty URL shows OK and Cancel; without one, only Done shows.
        bool bConfirm = !string.IsNullOrEmpty(openUrl);
        menu.OKBtn.SetActiveRecursively(bConfirm);
        menu.CancelBtn.SetActiveRecursively(bConfirm);
        menu.DoneBtn.SetActiveRecursively(!bConfirm);

        currentAnnouncement = menu;
        return menu;
    }

    static MenuAnnouncementRoll _Show(string title, string content, string saveValue, string discountType, string discountUrl, byte payChannel)
    {
        msThisShow = true;
        ReleaseObject();

        GameObject obj = CreateUIObj("UI/Normal/MenuAnnouncementRoll");
        MenuAnnouncementRoll menu = obj.GetComponent<MenuAnnouncementRoll>();

        GameObject ItemObj = CreateContentObj(menu.ShowGridObj, "UI/Normal/MenuAnnouncementRollItem");
        ItemObj.name = "ItemObj1";
        MenuAnnouncementRollItem item = ItemObj.GetComponent<MenuAnnouncementRollItem>();
        item.Title.text = title;
        item.Content.text = content;

        menu.OpenUrl = string.Empty;
        menu.SaveValue = saveValue;
        menu.DiscountType = discountType;
        menu.DiscountUrl = discountUrl;
        menu.PayChannel = payChannel;

        // Payment entries always ask for confirmation.
        bool bConfirm = true;
        menu.OKBtn.SetActiveRecursively(bConfirm);
        menu.CancelBtn.SetActiveRecursively(bConfirm);
        menu.DoneBtn.SetActiveRecursively(!bConfirm);

        currentAnnouncement = menu;
        return menu;
    }

    public static void Create(string title, string content, string openUrl, string warning = null)
    {
        _PushQueue(title, content, openUrl, warning);
    }

    public static void Create(string title, string content, string saveValue, string discountType, string discountUrl, byte payChannel)
    {
        _PushQueue(title, content, saveValue, discountType, discountUrl, payChannel);
    }

    public static void ReleaseObject()
    {
        if (currentAnnouncement != null)
        {
            UnityEngine.Object.Destroy(currentAnnouncement.gameObject);
            currentAnnouncement = null;
        }
    }

    /// <summary>
    /// Closes the popup and moves the queue on first, then acts on the fields stored on this
    /// instance, which stay readable after the popup is released. A payment entry takes precedence
    /// over a URL.
    /// </summary>
    void OnOkClick()
    {
        msThisShow = false;
        ReleaseObject();
        _CheckQueue();

        if (!string.IsNullOrEmpty(SaveValue))
        {
            WGPlatform.Instance.LaunchAndroidMPPay(PayChannel, SaveValue, DiscountType, DiscountUrl);
        }
        else if (!string.IsNullOrEmpty(OpenUrl) && OpenUrl.Length > 10)
        {
            Application.OpenURL(OpenUrl);
        }
    }
    void OnDoneClick()
    {
        msThisShow = false;
        ReleaseObject();
        _CheckQueue();
    }

    void OnClickDetail()
    {
        string url = Localization.instance.Get("FeedBack_UrlHome");
        Application.OpenURL(url);
    }
}

/// <summary>
/// Holds the title and content labels of the one item placed in the roll popup's grid.
/// </summary>
public class MenuAnnouncementRollItem : MonoBehaviour
{
    public UILabel Title;
    public UILabel Content;
}
