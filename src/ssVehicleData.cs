/*
 * Keeps the player's owned vehicles in a shared static dictionary and runs three server round
 * trips on them: component enhancement, rate upgrade and special-car refit. Each Request method
 * looks the vehicle up, checks local limits and the gold or trophy balance, and shows a popup and
 * stops when something is short. Otherwise it sends a protocol message with a Response callback
 * and shows a loading indicator. Each Response method closes that indicator first. It then hands
 * transport errors to the default handler, routes server refusals through
 * CheckVehicleParamFileUpdate, or writes the returned levels and balances back and refreshes the
 * menus.
 */
using System.Collections.Generic;
using UnityEngine;
using SSRes;
using Protocol;

public class ssVehicleData
{
    /// <summary>
    /// Keyed by the unique ID, which is the native ID with its last decimal digit replaced by the
    /// rate (see ssVehicleInfo.MappingID), so a vehicle's key can differ from its NativeID.
    /// </summary>
    public static Dictionary<uint, ssVehicleInfo> m_VehicleList 
        = new Dictionary<uint, ssVehicleInfo>();

    /// <summary>
    /// Only the first wVehicleRefitNum array entries are read, and an entry whose vehicle ID is not
    /// already a key is skipped, so this never adds vehicles. Example: native ID 1200 with rate 2
    /// maps to 1200 + 2 - 0 = 1202, so the entry under 1200 is moved to 1202 before the levels are
    /// written.
    /// </summary>
    public static void SetVehicleRefitInfo(VehicleRefitArray vehicleArray)
    {
        for (int i = 0; i < (int)vehicleArray.wVehicleRefitNum; ++i)
        {
            VehicleRefit vehicleRefit = vehicleArray.astVehicleRefit[i];
            uint nativeID = vehicleRefit.dwVehicleID;

            if (m_VehicleList.ContainsKey(nativeID))
            {
                uint uniqueID = ssVehicleInfo.MappingID(nativeID, vehicleRefit.bRate);
                // When the rate changes the last digit, the entry is re-keyed: a fresh
                // ssVehicleInfo goes in under the unique ID, keeping the item type, obtain time
                // and valid time of the native-ID entry, which is removed.
                if (nativeID != uniqueID)
                {
                    ssVehicleInfo nativeInfo = m_VehicleList[nativeID];
                    // The indexer overwrites any entry already stored under the unique ID; the new
                    // object's enhance, power and refit fields are filled from the refit record
                    // below.
                    m_VehicleList[uniqueID] = new ssVehicleInfo(uniqueID, nativeID);
                    m_VehicleList[uniqueID].m_ItemType = nativeInfo.m_ItemType;
                    m_VehicleList[uniqueID].m_ObtainTime = nativeInfo.m_ObtainTime;
                    m_VehicleList[uniqueID].m_ValidTime = nativeInfo.m_ValidTime;
                    m_VehicleList.Remove(nativeID);
                }

                // set refit info
                m_VehicleList[uniqueID].EnhanceLvl[0].Value = vehicleRefit.szComponentLevel[0];
                m_VehicleList[uniqueID].EnhanceLvl[1].Value = vehicleRefit.szComponentLevel[1];
                m_VehicleList[uniqueID].EnhanceLvl[2].Value = vehicleRefit.szComponentLevel[2];

                // set power info
                m_VehicleList[uniqueID].dwPowerStartTime = vehicleRefit.dwPowerStartTime;
                m_VehicleList[uniqueID].bPowerLvl        = vehicleRefit.bPowerLvl;

                // RCar
                m_VehicleList[uniqueID].bRefitLevel      = vehicleRefit.bRefitLevel;
            }
        }
    }

    /// <summary>
    /// An entry already stored under ID is returned as is, with its NativeID unchanged; only a
    /// missing ID gets a new ssVehicleInfo.
    /// </summary>
    public static ssVehicleInfo AddVehicle(uint ID, uint NativeID)
    {
        if (QueryVehicleInfo(ID) == null)
            m_VehicleList[ID] = new ssVehicleInfo(ID, NativeID);
        return m_VehicleList[ID];
    }

    /// <summary>
    /// Returns the first vehicle, in dictionary enumeration order, whose rate in the profile's
    /// vehicle data equals rate, or null; with several matches, which one is returned is not
    /// defined.
    /// </summary>
    public static ssVehicleInfo QueryVehicleInfoWithRate(byte rate)
    {
        foreach (ssVehicleInfo veh in m_VehicleList.Values)
        {
            if (ssPlayerProfile.Instance.m_VehicleData[veh.ID].chRate == rate)
                return veh;
        }

        return null;
    }

    /// <summary>
    /// With Approximately set, the first key that differs from ID at most in the last decimal digit
    /// is returned, so ID 1203 finds a stored key 1201 because both divide by 10 to 120. Returns
    /// null when nothing matches.
    /// </summary>
    public static ssVehicleInfo QueryVehicleInfo(uint ID, bool Approximately = false)
    {
        if (Approximately)
        {
            foreach (uint key in m_VehicleList.Keys)
            {
                if (ssVehicleInfo.IsTheSame(ID, key))
                    return m_VehicleList[key];
            }
        }
        else
        {
            if (m_VehicleList.ContainsKey(ID))
                return m_VehicleList[ID];
        }

        return null;
    }

    /// <summary>
    /// The component's current level caps the request at 4 and also indexes EnhanceGold, so level 2
    /// costs EnhanceGold[2]. A short balance opens an OK/Cancel popup whose OK goes to ChargeGold,
    /// with cost and balance as format arguments, and nothing is sent.
    /// </summary>
    public static void RequestEnhanceVehicle(uint id, REFIT_TYPE type)
    {
        ssVehicleInfo vehicle = QueryVehicleInfo(id);
        if (vehicle == null)
            return;

        int part = vehicle.EnhanceLvl[(int)type].Value; // zero-based
        if (part >= 4)
            return;

        VehicleParam param = ssPlayerProfile.Instance.GetVehicleParam(id);

        // is enough gold ?
        bool enough = param.EnhanceGold[part] <= ssPlayerInfo.Gold;
        if (!enough)
        {
            object[] objs = { param.EnhanceGold[part], ssPlayerInfo.Gold };
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null, 
                             Localization.instance.Get("NotEnoughGold"), objs);
            return;
        }

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_VEHICLE_REQ_REFIT_VEHICLE);
        CSReqRefitVehiclePara param2 = msg.stMsgPara.stReqRefitVehiclePara;

        // The server is addressed by NativeID, not the rate-mapped key, and the parameter file
        // version sent with it is what a need-update refusal is checked against in the response.
        param2.dwVehicleID = vehicle.NativeID;
        param2.bRefitType = (byte)type;
        param2.dwVehicleParamVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.vehicleParam);

        Network.Instance.SendCSMsg(ref msg, ResponseEnhanceVehicle);
        MenuLoading.Create(Localization.instance.Get("Refitting"));
    }

    /// <summary>
    /// Every refusal shows the server's tip text in a Done popup. Only when the prompt ID equals
    /// errcode is the given file checked and updated and the popup's button set to Relogin.
    /// </summary>
    public static void CheckVehicleParamFileUpdate(PromptInfo promptInfo, ssPlayerProfile.NetTaskType type, ENMCLIENTERRORCODE errcode)
    {
        MenuPopUp.DelegateOKCancelCallBack del = null;
        if (promptInfo.wID == (int)errcode)
        {
            del = ssPlayerInfo.Relogin;
            ArgList args = promptInfo.stArgs;
            string stringVersion = string.Empty;
            uint uintVersion = 0;
            // The version comes from the end of the argument list: second-to-last as a number,
            // last as a UTF-8 string. With fewer than two arguments the initial values above are
            // passed on.
            if (args.bNum >= 2)
            {                
                uintVersion = args.astArgs[args.bNum-2].stValue.dwUintValue;
                stringVersion = StringUtility.UTF8BytesToString(ref args.astArgs[args.bNum-1].stValue.stStringValue.szValue);
            }

            ssPlayerProfile.CheckFileAndUpdate(type, uintVersion, stringVersion);
        }

        MenuPopUp.Create(MenuPopUp.eStyle.Done, del, null, ssUtil.GetTipsString(promptInfo));
    }

    /// <summary>
    /// Completes RequestEnhanceVehicle. The reply's native ID and rate are mapped to the dictionary
    /// key as in SetVehicleRefitInfo. The level is clamped to 0..4 before storing, and gold is
    /// overwritten with the server's figure rather than reduced locally.
    /// </summary>
    private static void ResponseEnhanceVehicle(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResRefitVehiclePara param = msg.stMsgPara.stResRefitVehiclePara;
            if (!ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                CheckVehicleParamFileUpdate(param.stResultInfo,
                                            ssPlayerProfile.NetTaskType.vehicleParam,
                                            ENMCLIENTERRORCODE.ERR_CLIENT_VEHICLE_PARAM_NEED_UPDATE);
                return;
            }

            VehicleIDInfo Info = msg.stMsgPara.stResRefitVehiclePara.stVehicleID;
            uint uniqueID = ssVehicleInfo.MappingID(Info.dwVehicleID, Info.bRate);
            int type = msg.stMsgPara.stResRefitVehiclePara.bRefitType;
            int part = Mathf.Clamp(msg.stMsgPara.stResRefitVehiclePara.bLevel, 0, 4);

            ssVehicleInfo vehicle = QueryVehicleInfo(uniqueID);
            vehicle.EnhanceLvl[type].Value = part;
            ssPlayerInfo.Gold = (int)msg.stMsgPara.stResRefitVehiclePara.dwCurGold;

            MenuComponent<MenuModi>.Refresh();
            MenuComponent<MenuModi>.Instance.PlayEffect(type, part);
            MenuComponent<MenuGarage>.Refresh();
            MenuComponent<MenuTopNav>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// Sends the upgrade without any balance check; RequestUpgradeVehicle adds those checks before
    /// calling it. It stops if the vehicle or its parameters are missing or the rate is already 3
    /// or more. bSendBuyMsg becomes true only when the message goes out and is left as it was
    /// otherwise.
    /// </summary>
    static public void RequestUpgradeVehicleReal(ref bool bSendBuyMsg, uint ID, ENMPAYTYPE type)
    {
        ssVehicleInfo vehicle = QueryVehicleInfo(ID);
        if (vehicle != null)
        {

            SSRes.VehicleParam param = ssPlayerProfile.Instance.GetVehicleParam(ID);

            if (param == null)
            {
                return;
            }

            // find the last level
            if (param.chRate >= 3)
            {
                return;
            }

            CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_VEHICLE_REQ_UPGRADE_VEHICLE);
            CSReqUpgradeVehiclePara param2 = msg.stMsgPara.stReqUpgradeVehiclePara;

            param2.dwVehicleID = vehicle.NativeID;
            param2.bPayType = (byte)type;
            param2.dwVehicleParamVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.vehicleParam);

            Network.Instance.SendCSMsg(ref msg, ResponseUpgradeVehicle);
            MenuLoading.Create(Localization.instance.Get("Upgrading"));
            bSendBuyMsg = true;
        }
    }

    /// <summary>
    /// Clears bSendBuyMsg first, so it ends true only if the message is sent. Only the balance
    /// matching the pay type is checked, and any other pay type goes on unchecked.
    /// </summary>
    static public void RequestUpgradeVehicle(ref bool bSendBuyMsg, uint ID, ENMPAYTYPE type)
    {
        bSendBuyMsg = false;
        ssVehicleInfo vehicle = QueryVehicleInfo(ID);
        if (vehicle != null)
        {

            SSRes.VehicleParam param  = ssPlayerProfile.Instance.GetVehicleParam(ID);

            if (param == null)
            {
                return;
            }

            // are there enough gold
            if (type == ENMPAYTYPE.EPT_PAY_GOLD  && param.iUpgradeGold > ssPlayerInfo.Gold)
            {
                object[] objs = { param.iUpgradeGold, ssPlayerInfo.Gold };
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null,
                                 Localization.instance.Get("NotEnoughGold"), objs);
                return;
            }

            if (type == ENMPAYTYPE.EPT_PAY_TROPHY && param.iUpgradeTrophy > ssPlayerInfo.Trophy)
            {
                object[] objs = { param.iUpgradeTrophy, ssPlayerInfo.Trophy };
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeTrophy, null,
                                 Localization.instance.Get("NotEnoughTrophy"), objs);
                return;
            }

            RequestUpgradeVehicleReal(ref bSendBuyMsg, ID, type);

        }
    }

    /// <summary>
    /// The vehicle is replaced by a fresh entry under the ID mapped from the new native ID and
    /// rate, and the old mapped ID is dropped, so enhance levels, item type and times are not
    /// carried over. Gold is always overwritten from the reply, trophy only when some was spent,
    /// and the new vehicle becomes the current one.
    /// </summary>
    static void ResponseUpgradeVehicle(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResUpgradeVehiclePara param = msg.stMsgPara.stResUpgradeVehiclePara;
            if (!ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                CheckVehicleParamFileUpdate(param.stResultInfo,
                                            ssPlayerProfile.NetTaskType.vehicleParam,
                                            ENMCLIENTERRORCODE.ERR_CLIENT_VEHICLE_PARAM_NEED_UPDATE);
                return;
            }

            // insert a new vehicle
            uint ID = ssVehicleInfo.MappingID(param.stNewVehicleID);
            uint oldID = ssVehicleInfo.MappingID(param.stOldVehicleID);
            m_VehicleList[ID] = new ssVehicleInfo(ID, param.stNewVehicleID.dwVehicleID);
            
            // remove the old vehicle
            m_VehicleList.Remove(oldID);
            ssPlayerInfo.Gold = (int)param.dwCurGold;
            
            if (param.dwConsumedTrophy > 0)
            {
                ssPlayerInfo.Trophy = (int)param.dwCurTrophy;
            }
            
            ssPlayerInfo.CurVehicleID = ID;

            if (param.dwConsumedTrophy > 0)
            {
                ssPlayerInfo.Trophy = (int)param.dwCurTrophy;
            }
            //set upgrade effect
            Garage.Instance.ShowUpgradeEffcet();

            MenuComponent<MenuModi>.Refresh();
            MenuComponent<MenuGarage>.Refresh();
            MenuComponent<MenuGarage>.Instance.UpgradeDone();
            MenuComponent<MenuTopNav>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// It stops if the vehicle is unknown, already at the profile's maximum refit level, or has no
    /// config for the next level. The config for bRefitLevel + 1 supplies both costs.
    /// </summary>
    public static void RequestVehicleRefitting(uint dwCarID)
    {
        ssVehicleInfo vehicle = QueryVehicleInfo(dwCarID);
        if (vehicle == null)
        {
            return;
        }

        uint bRefitLevel = vehicle.bRefitLevel;
        uint iMaxRefitLv = ssGame.Instance.m_PlayerProfile.GetRCarMaxLevel(dwCarID);
        if (bRefitLevel >= iMaxRefitLv)
        {
            return;
        }

        SSRes.VehicleParam param = ssPlayerProfile.Instance.GetVehicleParam(dwCarID);
        SSRes.RCarLevelCfg info = ssGame.Instance.m_PlayerProfile.GetRCarLevelInfo(dwCarID, bRefitLevel + 1);
        if (null == info)
        {
            return;
        }

        // Each cost is checked only when non-zero, gold first, so with both short only the gold
        // popup appears. A cost that does not apply is sent as zero.
        uint dwPaidGod = 0;
        uint dwPaidTrophy = 0;
        if (info.dwUpgrateGold > 0)
        {
            // is enough gold ?
            if ((long)info.dwUpgrateGold <= ssPlayerInfo.Gold)
            {
                dwPaidGod = info.dwUpgrateGold;
            }
            else
            {
                object[] objs = { info.dwUpgrateGold, ssPlayerInfo.Gold };
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null,
                    Localization.instance.Get("NotEnoughGold"), objs);
                return;
            }
        }

        if (info.dwUpgrateTrophy > 0)
        {
            // is enough trophy ?
            if ((long)info.dwUpgrateTrophy <= ssPlayerInfo.Trophy)
            {
                dwPaidTrophy = info.dwUpgrateTrophy;
            }
            else
            {
                object[] objs = { info.dwUpgrateTrophy, ssPlayerInfo.Trophy };
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeTrophy, null,
                    Localization.instance.Get("NotEnoughTrophy"), objs);
                return;
            }
        }

        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_VEHICLE_REQ_REFIT_RCAR);
        CSReqSpecialCarRefitPara param2 = msg.stMsgPara.stCSReqSpecialCarRefitPara;

        param2.dwVehicleID = vehicle.NativeID;
        param2.dwPaidGod = dwPaidGod;
        param2.dwPaidTrophy = dwPaidTrophy;

        Network.Instance.SendCSMsg(ref msg, ResponseVehicleRefitting);
        MenuLoading.Create(Localization.instance.Get("Refitting"));
    }

    /// <summary>
    /// A refusal checks the RCarLevel file under its own error code. The vehicle is found by the
    /// exact ID in the reply, and each balance is overwritten only when the reply shows some of it
    /// spent.
    /// </summary>
    static void ResponseVehicleRefitting(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResSpecialCarRefitPara param = msg.stMsgPara.stCSResSpecialCarRefitPara;
            if (!ssUtil.IsSuccessfulResponse(param.stResultInfo))
            {
                CheckVehicleParamFileUpdate(param.stResultInfo,
                                            ssPlayerProfile.NetTaskType.RCarLevel,
                                            ENMCLIENTERRORCODE.ERR_CLIENT_SPECIALCAR_REFIT_NEED_UPDATE);
                return;
            }

            uint dwCarID = msg.stMsgPara.stCSResSpecialCarRefitPara.dwVehicleID;
            ssVehicleInfo vehicle = QueryVehicleInfo(dwCarID);
            if (vehicle != null)
            {
                vehicle.bRefitLevel = msg.stMsgPara.stCSResSpecialCarRefitPara.bRefitLv;
            }

            if (msg.stMsgPara.stCSResSpecialCarRefitPara.dwConsumedGold > 0)
            {
                ssPlayerInfo.Gold = (int)msg.stMsgPara.stCSResSpecialCarRefitPara.dwCurGold;
            }

            if (msg.stMsgPara.stCSResSpecialCarRefitPara.dwConsumedTrophy > 0)
            {
                ssPlayerInfo.Trophy = (int)msg.stMsgPara.stCSResSpecialCarRefitPara.dwCurTrophy;
            }

            // MenuRefitting and MenuGarage are updated only if they exist. The level-up index is
            // saved before Refresh and used for the effect afterwards.
            if (MenuComponent<MenuRefitting>.HasInstance)
            {
                MenuComponent<MenuRefitting>.Instance.bUpgradeRefresh = true;

                int levelUpIndex = MenuComponent<MenuRefitting>.Instance.LevelUpIndex;
                MenuComponent<MenuRefitting>.Refresh();
                MenuComponent<MenuRefitting>.Instance.PlayLevelUpEffect(levelUpIndex);
            }

            if (MenuComponent<MenuGarage>.HasInstance)
            {
                MenuComponent<MenuGarage>.Refresh();
            }

            MenuComponent<MenuTopNav>.Refresh();
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
}
