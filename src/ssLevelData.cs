/*
 * Keeps the level (station) configuration table and answers questions about the player's level
 * progress. The config comes either from a cached LevelInfo.bytes file under Config/<current
 * language>, unpacked with TDR, or from the server. ReqGetStationCfg sends the stored versions.
 * When the reply reports an update, ResGetStationCfg passes it to SaveLevelConfigInfo, which loads
 * it into memory through InitLevelCfg and then packs it back to the same file. All state is static
 * and shared, and the query methods read m_LevelCfg together with ssPlayerInfo's unlocked ID and
 * per-level rate records.
 */
using System.Collections.Generic;
using Protocol;

public class ssLevelData
{
    /// <summary>
    /// Keyed by dwStationID and filled only by InitLevelCfg, so an empty table means no config has
    /// been loaded yet; ReqGetStationCfg and IsAllLevelPassed both rely on this.
    /// </summary>
    public static Dictionary<uint, SingleStationCfg> m_LevelCfg = new Dictionary<uint, SingleStationCfg>();
    /// <summary>
    /// Versions of the loaded config, sent back to the server by ReqGetStationCfg once m_LevelCfg
    /// has entries.
    /// </summary>
    public static uint m_dwVersion = 0;
    public static DataVersion m_stClientVersion = new DataVersion();


    public static uint m_SelectedLevelID = 0;

    public static byte m_SelectedRateID = 0;


    /// <summary>
    /// Becomes true once any config is loaded through InitLevelCfg; while it is false, a failed
    /// config request offers a retry popup.
    /// </summary>
    public static bool m_EnableRefresh = false;

    public static bool m_bScaled = false;

    /// <summary>
    /// Returns true only when the file exists and unpacks without a TDR error. On a missing file or
    /// a failed unpack, the in-memory table and versions stay as they were.
    /// </summary>
    public static bool LoadLevelConfigInfo()
    {
        byte[] pStrWBuf = Utility.ReadFile("Config/" + Localization.instance.currentLanguage, "LevelInfo.bytes");
        bool ret = false;
        if (pStrWBuf != null)
        {

            StationArrayHolder stCSPkgHolder = new StationArrayHolder();

            stCSPkgHolder.construct();

            tsf4g_tdr_csharp.TdrReadBuf stIO = new tsf4g_tdr_csharp.TdrReadBuf();
            // Must match the packing in SaveLevelConfigInfo, which disables the endian swap too.
            stIO.disableEndian();
            stIO.set(ref  pStrWBuf, pStrWBuf.Length);
            tsf4g_tdr_csharp.TdrError.ErrorType iRet = stCSPkgHolder.unpack(ref stIO);
            if (iRet != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
            {

                ssLogger.LogWarning("LevelInfo Failed!!!");

                stCSPkgHolder = null;

                ret = false;


            }
            else
            {
                InitLevelCfg(stCSPkgHolder);

                ret = true;

            }
        }

        return ret;

    }

    /// <summary>
    /// Replaces the whole table by clearing it first, then walking only the first wStationNum
    /// entries rather than the full array. If two entries share an ID the first one wins, so IDs 3,
    /// 5, 3 give a table of two holding the first ID 3 entry.
    /// </summary>
    static void InitLevelCfg(StationArrayHolder para)
    {
        m_dwVersion = para.stData.dwVersion;
        m_stClientVersion = para.stData.stClientVersion;
        m_LevelCfg.Clear();
        for (int i = 0; i < para.stData.wStationNum; ++i)
        {
            if (m_LevelCfg.ContainsKey(para.stData.astStationCfgs[i].dwStationID) == false)
            {
                m_LevelCfg.Add(para.stData.astStationCfgs[i].dwStationID, para.stData.astStationCfgs[i]);
            }
        }
        m_EnableRefresh = true;
        m_bScaled = false;

    }

    /// <summary>
    /// Memory is updated before packing, so the new table is in use even if packing or writing the
    /// file fails. A failed pack is not reported, and a failed write is only logged.
    /// </summary>
    public static void SaveLevelConfigInfo(CSResGetStationCfg para)
    {
        StationArrayHolder stCSPkgHolder = new StationArrayHolder();

        stCSPkgHolder.construct();

        stCSPkgHolder.stData = para.stStationArray;

        InitLevelCfg(stCSPkgHolder);

        // The fixed 102400-byte capacity bounds how large the packed config can be.
        byte[] pStrWBuf = new byte[4096 * 10 * 10];//102400 byte

        tsf4g_tdr_csharp.TdrWriteBuf stOutHost = new tsf4g_tdr_csharp.TdrWriteBuf(ref pStrWBuf, 4096 * 10 * 10);
        stOutHost.disableEndian();

        tsf4g_tdr_csharp.TdrError.ErrorType iRet = stCSPkgHolder.pack(ref stOutHost);
        if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR == iRet)
        {

            bool bRet = Utility.SaveFile("Config/" + Localization.instance.currentLanguage, "LevelInfo.bytes", stOutHost.getBeginPtr());
            if (!bRet)
            {
                ssLogger.LogWarning("Write LevelInfo.bytes Failed!!!");
            }

        }
    }
    /// <summary>
    /// Sends zeros for both versions until a config is loaded, then the stored ones. The loading
    /// overlay shown here is released at the start of ResGetStationCfg.
    /// </summary>
    public static void ReqGetStationCfg()
    {
        CSMsg reqMsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_GET_STATION_CFG);

        CSReqGetStationCfg msgPara = reqMsg.stMsgPara.stReqGetStationCfg;

        msgPara.dwVersion = 0;//玩家自己收集到本地的地图版本
        msgPara.stClientVersion.dwMajor = 0;
        msgPara.stClientVersion.dwMinor = 0;
        if (m_LevelCfg.Count > 0)
        {
            msgPara.dwVersion = m_dwVersion;
            msgPara.stClientVersion = m_stClientVersion;
        }


        Network.Instance.SendCSMsg<CSMsg>(ref reqMsg, ResGetStationCfg);

        MenuLoading.Create("");
    }

    /// <summary>
    /// A successful reply with bHasUpdate other than 1 changes nothing. After a transport error or
    /// an unsuccessful result, the popup's OK button calls ReqGetStationCfg again. That popup
    /// appears only while m_EnableRefresh is false, so once a cached or earlier config exists,
    /// failures pass without any message.
    /// </summary>
    static void ResGetStationCfg(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResGetStationCfg resMsg = msg.stMsgPara.stResGetStationCfg;
            if (ssUtil.IsSuccessfulResponse(resMsg.stResultInfo) == true)
            {
                if (resMsg.bHasUpdate == 1)
                {
                    SaveLevelConfigInfo(resMsg);
                    if (MenuComponent<MenuSelectLevel>.HasInstance == true)
                    {
                        MenuComponent<MenuSelectLevel>.Instance.Visable(true);
                    }

                }
            }
            else
            {
                if (m_EnableRefresh == false)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ReqGetStationCfg, null, Localization.instance.Get("SelectLevel_ReqStationCfgFail"));
                }
            }


        }
        else
        {
            if (m_EnableRefresh == false)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ReqGetStationCfg, null, Localization.instance.Get("SelectLevel_ReqStationCfgFail"));
            }
           

        }
    }

    /// <summary>
    /// levelID goes out as the station ID. The reply is handled in ResUnlockStation, which also
    /// releases the loading overlay.
    /// </summary>
    static public void ReqUnlockStation(uint levelID)
    {
        CSMsg reqMsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_GAME_REQ_UNLOCK_STATION);

        CSReqUnlockStation msgPara = reqMsg.stMsgPara.stReqUnlockStation;


        msgPara.dwStationID = levelID;

        Network.Instance.SendCSMsg<CSMsg>(ref reqMsg, ResUnlockStation);

        MenuLoading.Create("");
    }

    /// <summary>
    /// On success the player's latest unlocked ID and key count are taken from the reply before the
    /// menus refresh, so the menus show the new values.
    /// </summary>
    static void ResUnlockStation(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResUnlockStation resMsg = msg.stMsgPara.stResUnlockStation;
            if (ssUtil.IsSuccessfulResponse(resMsg.stResultInfo) == true)
            {
                ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwLatestUnlockedStationID = resMsg.wLatestUnlockedStaionID;
                ssPlayerInfo.KeyNum = (int)resMsg.dwStationKeyNum;

              
                if (MenuComponent<MenuLevelTopNav>.HasInstance == true)
                {
                    MenuComponent<MenuLevelTopNav>.Refresh();
                }
                MenuComponent<MenuSelectLevel>.Refresh();


                MenuPopUp.Create(MenuPopUp.eStyle.Done, (MenuPopUp.DelegateOKCancelCallBack)null, (MenuPopUp.DelegateOKCancelCallBack)null, Localization.instance.Get("UnlockStationOK"));
            }
            else
            {

                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(resMsg.stResultInfo));
            }
        }
        else
        {
            // Result values not listed in the switch leave the message empty, and the popup still
            // appears.
            string error = string.Empty;
            switch (result)
            {
                case CSMsgResult.MsgTimeOut:
                    
                    error = Localization.instance.Get("MsgTimeOut");
                    break;
                case CSMsgResult.NetworkError:
                   
                    error = Localization.instance.Get("NetworkError");
                    break;
                case CSMsgResult.InternalError:
                    
                    error = Localization.instance.Get("InternalError");
                    break;
            }
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, error);

        }

    }


    /// <summary>
    /// Opened means at or below the latest unlocked ID: with 5 as the latest unlocked, IDs 0 to 5
    /// are open and 6 is not.
    /// </summary>
    public static bool IsLevelOpened(uint id)
    {
        return id <= ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwLatestUnlockedStationID;
    }

    /// <summary>
    /// IDs index the player's station records directly. A level counts as passed when its rate
    /// record is 1 to 4. A record of 0 or above 4 does not count, and neither does any ID at or
    /// past wStationNum.
    /// </summary>
    public static bool IsLevelPassed(uint id)
    {
        if (id < ssPlayerInfo.m_SelfPlayerBaseInfo.stStationInfo.wStationNum)
        {
            return ssPlayerInfo.m_SelfPlayerBaseInfo.stStationInfo.astStaionInfo[id].bRateRecord >= 1 &&  ssPlayerInfo.m_SelfPlayerBaseInfo.stStationInfo.astStaionInfo[id].bRateRecord <= 4 ;
        }
        return false;
    }
 
    /// <summary>
    /// Returns null for an ID not in the table, including before any config is loaded.
    /// </summary>
    public static SingleStationCfg GetLevelCfg(uint id)
    {
        if (m_LevelCfg.ContainsKey(id))
        {
            return m_LevelCfg[id];
        }
        return null;
    }

    /// <summary>
    /// Returns 0 for any level that IsLevelPassed rejects, so 0 also covers out-of-range IDs.
    /// </summary>
    public static byte GetRateRecord(uint id)
    {
        if (IsLevelPassed(id))
        {
            return ssPlayerInfo.m_SelfPlayerBaseInfo.stStationInfo.astStaionInfo[id].bRateRecord;

        }
        return 0;
    }

    /// <summary>
    /// Compares against bRateStar + 1: with bRateStar 2, a record of 3 or more passes.
    /// </summary>
    public static bool IsRateRecordPassed(uint id,byte bRateStar)
    {
       return ssPlayerInfo.m_SelfPlayerBaseInfo.stStationInfo.astStaionInfo[id].bRateRecord >= (bRateStar+1);
    }
    /// <summary>
    /// Treats the last level as ID Count - 1. With 10 configs, the latest unlocked ID must be at
    /// least 9 and that level itself must be passed. An empty table returns false.
    /// </summary>
    public static bool IsAllLevelPassed()
    {

        return (m_LevelCfg.Count > 0 && ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwLatestUnlockedStationID >= (m_LevelCfg.Count - 1) && IsLevelPassed(ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwLatestUnlockedStationID));
    }

    /// <summary>
    /// Scans every record and keeps the last passed ID, so gaps do not stop it: with levels 0, 1
    /// and 3 passed it returns 3. A result of -1 means none are passed.
    /// </summary>
    public static int GetTheFarestPassedLevel()
    {
        int retValue = -1;
        for (uint id = 0; id < ssPlayerInfo.m_SelfPlayerBaseInfo.stStationInfo.wStationNum; ++id)
        {
            if (IsLevelPassed(id))
            {
                retValue = (int)id;
            }
        }
        return retValue;

    }

    /// <summary>
    /// bRateStar indexes astRateCfgs directly. An unknown level or a null rate entry gives a cost
    /// of 0.
    /// </summary>
    public static ushort GetEnergyCost(uint levelID, byte bRateStar)
    {
        SingleStationCfg ssCfg = GetLevelCfg(levelID);

        if (ssCfg != null)
        {
            SingleRateCfg srCfg = ssCfg.astRateCfgs[bRateStar];

            if (srCfg != null)
            {
                return srCfg.wEnergyCost;
            }
        }
        return 0;
    }
    

}
