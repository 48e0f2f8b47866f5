using System.Collections.Generic;
using UnityEngine;
using Protocol;

/// <summary>
/// Client cache of the player's mail, keyed "major,minor" by the mail's version, and the one place
/// where awards, items and things that arrive by mail, reply or reward are added to the player.
/// Mail is claimed by asking the server to delete it; the mail's attachments are then added.
/// </summary>
public class ssMailData
{
    public static Dictionary<string, MailInfo> m_MailList = new Dictionary<string, MailInfo>();

    /// <summary>
    /// The last list version the server sent, one slot per mail type (ENMMAILTYPE).
    /// </summary>
    public static DataVersion[] m_MailVersions = NewMailVersions();

    static DataVersion[] NewMailVersions()
    {
        DataVersion[] versions = new DataVersion[(int)ENMMAILTYPE.EMT_TYPE_NUM];
        for (int i = 0; i < versions.Length; i++)
        {
            versions[i] = new DataVersion();
        }
        return versions;
    }

    static string MailKey(uint major, uint minor)
    {
        return major.ToString() + "," + minor.ToString();
    }

    #region RequestGetMail

    /// <summary>
    /// Asks for every mail of one type. A callback replaces the default handling; it must release
    /// the loading overlay shown here, as ResponseGetMail does.
    /// </summary>
    public static void RequestGetMail(ENMMAILTYPE type, CSMsgDelegate callback = null)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_GET_MAIL);
        msg.stMsgPara.stReqGetMailPara.bType = (byte)type;

        Network.Instance.SendCSMsg(ref msg, callback != null ? callback : ResponseGetMail);

        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// Mails are merged into the cache by key, so one that arrives again replaces its earlier entry.
    /// </summary>
    static void ResponseGetMail(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResGetMailPara para = msg.stMsgPara.stResGetMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                for (int i = 0; i < para.wNum; ++i)
                {
                    MailInfo mail = para.astMailInfo[i];
                    m_MailList[MailKey(mail.stHead.stVersion.dwMajor, mail.stHead.stVersion.dwMinor)] = mail;
                }
                m_MailVersions[para.bType] = para.stCurVersion;

                RefreshMailMenus();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    #endregion

    #region RequestDelMail

    /// <summary>
    /// Claims one mail. A callback replaces the default handling; it must release the loading
    /// overlay shown here and remove the mail from m_MailList, as ResponseDelMail does.
    /// </summary>
    public static void RequestDelMail(uint major, uint minor, ENMMAILTYPE type, CSMsgDelegate callback = null)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_DELETE_MAIL);
        CSReqDeleteMailPara para = msg.stMsgPara.stReqDeleteMailPara;
        para.bType = (byte)type;
        para.stMailVersion.dwMajor = major;
        para.stMailVersion.dwMinor = minor;

        Network.Instance.SendCSMsg(ref msg, callback != null ? callback : ResponseDelMail);

        MenuLoading.Create(string.Empty);
    }

    /// <summary>
    /// The deleted mail's attachments go to the player. A friend's energy gift also uses up one of
    /// today's energy receipts.
    /// </summary>
    static void ResponseDelMail(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            CSResDeleteMailPara para = msg.stMsgPara.stResDeleteMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                string key = MailKey(para.stMailVersion.dwMajor, para.stMailVersion.dwMinor);
                MailInfo mail;
                if (m_MailList.TryGetValue(key, out mail))
                {
                    for (int i = 0; i < mail.stContent.bAttachAwardNum; i++)
                    {
                        AddAwardToMe(mail.stContent.astAttachAward[i]);
                    }
                    if (mail.stContent.bType == (byte)ENMMAILTYPE.EMT_ENERGY && ssPlayerInfo.RecvEnergyRemainNum > 0)
                    {
                        ssPlayerInfo.RecvEnergyRemainNum--;
                    }
                    m_MailList.Remove(key);
                }

                RefreshMailMenus();
                MenuComponent<MenuTopNav>.Refresh();
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    /// <summary>
    /// Deletes a mail whose attachments the caller has already added, without an overlay.
    /// </summary>
    public static void RequestSimpleDelMail(DataVersion version, ENMMAILTYPE type)
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_DELETE_MAIL);
        CSReqDeleteMailPara para = msg.stMsgPara.stReqDeleteMailPara;
        para.bType = (byte)type;
        para.stMailVersion.dwMajor = version.dwMajor;
        para.stMailVersion.dwMinor = version.dwMinor;

        Network.Instance.SendCSMsg(ref msg, ResponseSimpleDelMail);
    }

    static void ResponseSimpleDelMail(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResDeleteMailPara para = msg.stMsgPara.stResDeleteMailPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                m_MailList.Remove(MailKey(para.stMailVersion.dwMajor, para.stMailVersion.dwMinor));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler();
        }
    }

    static void RefreshMailMenus()
    {
        MenuComponent<MenuMail>.Refresh();
        if (MenuFriend.HasInstance)
        {
            MenuFriend.Instance.RefreshButtonStateAndCount();
        }
    }

    #endregion

    #region add to player

    /// <summary>
    /// Adds one award: tires, gold, exp, trophies or a thing. Avatar awards give nothing here.
    /// </summary>
    public static void AddAwardToMe(AwardInfo award)
    {
        AwardContent content = award.stContent;
        switch ((ENMAWARDCONTENTTYPE)award.bContentType)
        {
            case ENMAWARDCONTENTTYPE.EACT_TIRE:
                ssPlayerInfo.Tire += (int)content.dwTireNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_GOLD:
                ssPlayerInfo.Gold += (int)content.dwGoldNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_ITEM:
                if (content.stItemValue != null)
                {
                    AddThing(content.stItemValue);
                }
                break;
            case ENMAWARDCONTENTTYPE.EACT_EXP:
                ssPlayerInfo.Exp += content.dwExpNum;
                break;
            case ENMAWARDCONTENTTYPE.EACT_TROPHY:
                ssPlayerInfo.Trophy += (int)content.dwTrophyNum;
                break;
        }
    }

    /// <summary>
    /// Adds count of an item the player carries.
    /// </summary>
    public static void AddItem(uint id, int count)
    {
        ssItemInfo item = ssPlayerInfo.QueryItemInfo(id);
        if (item == null)
        {
            item = new ssItemInfo(id);
            ssItemData.m_ItemList[id] = item;
        }
        item.Count += count;
    }

    /// <summary>
    /// Gives the player one thing by its kind in the Thing table: a vehicle, racer or weapon is
    /// owned, a virtual thing (gold, energy, keys ...) raises that count, anything else is an item.
    /// bHeld: iItemValue is what the player holds now (the player-info list) rather than what was
    /// gained. A period thing (ITEM_APPLY_TYPE.IT_PERMANENT) counts its seconds from now; -1 is
    /// for ever.
    /// </summary>
    public static void AddThing(ItemValueInfo info, bool bHeld = false)
    {
        uint id = info.dwItemID;
        bool isPeriod = info.bItemType == (byte)ITEM_APPLY_TYPE.IT_PERMANENT;
        uint now = (uint)ssUtil.GetCurrentServerTime();

        if (id >= ProtocolMacros.EVTID_TIRE && id < ProtocolMacros.EVTID_MAX)
        {
            AddVirtualThing(id, info.iItemValue, bHeld);
            return;
        }

        SSRes.Thing thing = ssPlayerProfile.Instance.GetThing(id);
        int thingType = (thing != null) ? thing.chType : SSRes.SSResMacros.TT_ITEM;
        switch (thingType)
        {
            case SSRes.SSResMacros.TT_VEHICLE:
                {
                    ssVehicleInfo vehicle = ssVehicleData.AddVehicle(id, id);
                    vehicle.m_ItemType = (ItemDBType)info.bItemType;
                    vehicle.m_ObtainTime = now;
                    vehicle.m_ValidTime = isPeriod ? info.iItemValue : -1;
                }
                break;
            case SSRes.SSResMacros.TT_RACER:
                {
                    if (!ssPlayerInfo.m_RacerList.ContainsKey(id))
                    {
                        ssPlayerInfo.m_RacerList[id] = new ssRacerInfo(id);
                    }
                    ssRacerInfo racer = ssPlayerInfo.m_RacerList[id];
                    racer.m_ObtainTime = now;
                    racer.m_ValidTime = isPeriod ? info.iItemValue : -1;
                }
                break;
            case SSRes.SSResMacros.TT_PLAYER_WEAPON:
                // A new weapon starts at level 1; the player-info reply sets the real levels.
                ssWeaponInfo.AddWeaponInfo(id, 1);
                break;
            default:
                {
                    ssItemInfo item = ssPlayerInfo.QueryItemInfo(id);
                    if (item == null || bHeld)
                    {
                        item = new ssItemInfo(id);
                        item.m_ObtainTime = now;
                        ssItemData.m_ItemList[id] = item;
                    }
                    // A period item's count is its seconds left from m_ObtainTime.
                    item.Count += info.iItemValue;
                }
                break;
        }
    }

    static void AddVirtualThing(uint id, int value, bool bHeld)
    {
        switch ((int)id)
        {
            case ProtocolMacros.EVTID_TIRE:
                ssPlayerInfo.Tire = bHeld ? value : ssPlayerInfo.Tire + value;
                break;
            case ProtocolMacros.EVTID_GOLD:
                ssPlayerInfo.Gold = bHeld ? value : ssPlayerInfo.Gold + value;
                break;
            case ProtocolMacros.EVTID_EXP:
                ssPlayerInfo.Exp = bHeld ? value : ssPlayerInfo.Exp + value;
                break;
            case ProtocolMacros.EVTID_TROPHY:
                ssPlayerInfo.Trophy = bHeld ? value : ssPlayerInfo.Trophy + value;
                break;
            case ProtocolMacros.EVTID_LUCK_POINT:
                ssPlayerInfo.Point = bHeld ? value : ssPlayerInfo.Point + value;
                break;
            case ProtocolMacros.EVTID_STATION_KEY:
                ssPlayerInfo.KeyNum = bHeld ? value : ssPlayerInfo.KeyNum + value;
                break;
            case ProtocolMacros.EVTID_ENERGY:
                // Energy above the cap is lost, as the mail menu warns before a claim.
                ssPlayerInfo.Energy = Mathf.Min(bHeld ? value : ssPlayerInfo.Energy + value, ProtocolMacros.MAX_ENERGY_VALUE);
                break;
        }
    }

    #endregion
}
