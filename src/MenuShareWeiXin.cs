/*
 * Shows one popup that prompts the player to tell a friend through QQ, WeChat or Facebook. Create
 * destroys any earlier popup, instantiates the prefab under the UI camera, stores the friend ID
 * and sets the text and icon for the platform. OnShare sends a tire-gift tip through Share and
 * closes the popup, while OnExit only closes it.
 */
using UnityEngine;
using System;
using Protocol;
public class MenuShareWeiXin : FadeInOutComponent
{
    /// <summary>
    /// The one live popup; ReleaseObject destroys it and clears this field.
    /// </summary>
    private static MenuShareWeiXin m_Current = null;

    string mFriendID;
    public UILabel Msg;
    public UISprite Icon;

    public static MenuShareWeiXin Create(string uid , WGPlatform.ePlat platform)
    {
        // release
        ReleaseObject(0.0f);

        // create
        GameObject obj = Instantiate(Resources.Load("UI/Normal/MenuShareWeiXin")) as GameObject;
        GameObject parent = ssGame.UICamera.gameObject;
        // When there is no parent, the object keeps the prefab's own transform.
        if (parent != null)
        {
            obj.transform.parent = parent.transform;
            obj.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
        }
        MenuShareWeiXin menu = obj.GetComponent<MenuShareWeiXin>();
        m_Current = menu;
        menu.mFriendID = uid;

        // Any other platform leaves the prefab's text and icon as they are.
        switch (platform)
        {
            case WGPlatform.ePlat.QQPLATID:
                menu.Msg.text = Localization.instance.Get("TellHeByQQ");
                menu.Icon.spriteName = "QQLogo";
                break;
            case WGPlatform.ePlat.WXPLATID:
                menu.Msg.text = Localization.instance.Get("TellHeByWX");
                menu.Icon.spriteName = "WeiXinLogo";
                break;
            case WGPlatform.ePlat.FBPLATID:
                menu.Msg.text = Localization.instance.Get("TellHeByFB");
                menu.Icon.spriteName = "facebookicon";
                break;
        }
        menu.Icon.MakePixelPerfect();

        return menu;
    }

    void OnDestroy()
    {
        // Acts only while this is still the tracked popup, so destroying an older one cannot
        // release a newer one.
        if (m_Current == this)
            ReleaseObject(0.0f);
    }

    public static void ReleaseObject(float delay = 0.0f)
    {
        if (m_Current != null)
        {
            Destroy(m_Current.gameObject, delay);
            m_Current = null;
        }
    }


    void OnShare()
    {
        ENMOPENPLATTIPSTYPE sendGift = ENMOPENPLATTIPSTYPE.EOPTT_SEND_TIRE_GIFT;
        if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
        {
            Protocol.PlayerVisibleBaseInfoForFriendList friend = null;
            // Convert.ToUInt32 throws on a non-numeric or out-of-range ID. If the friend is not in
            // the list, nothing is sent but the popup still closes.
            uint uid = Convert.ToUInt32(mFriendID);
            if (ssFriendData.m_FriendList.TryGetValue(uid, out friend))
            {
                Share.RequestSendOpenPlatformTips(sendGift, uid, friend.szName, friend.bLanguage);
            }
        }
        else
        {
            // Facebook takes the friend ID as the raw string.
            Share.FBSendItemToFriend(sendGift, mFriendID);
        }

        ReleaseObject(0.0f);
    }

    void OnExit()
    {
        ReleaseObject(0.0f);
    }
}
