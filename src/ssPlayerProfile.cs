/*
 * Holds the client's parsed game configuration tables, serves lookups over them, decides where
 * each table is loaded from and keeps a queue of table downloads. LoadData runs the startup
 * sequence. It compares the bundled version with the one saved in PlayerPrefs and wipes the
 * downloaded-config directory when they differ. It then reads the UpdateList into download
 * descriptors and loads the bundled tables. For each descriptor except the language one, it
 * prefers a cached file, otherwise queues a download when a URL is present, otherwise falls back
 * to a bundled resource. Queued downloads are started one at a time from Update; a successful one
 * is parsed into the same shared collections, cached to disk and has its version recorded.
 * Red-point badge state, flight-mode event lookup along the track and per-game server overrides
 * all read or rewrite these shared collections.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using tsf4g_tdr_csharp;
using SSRes;

public class ssPlayerProfile
{
    /// Version
    public class Version
    {
        /// <summary>
        /// The four fields pack into two uints through ToVer0 and ToVer1 and unpack through Create.
        /// LoadVersion fills them from a dotted text file, and PlayerPrefs stores them under four
        /// separate keys.
        /// </summary>
        public byte Major;
        public byte Minor;
        public ushort Point;
        public uint Build;

        public Version()
        {
        }

        /// <summary>
        /// Packs Major into bits 24-31, Minor into bits 16-23 and Point into bits 0-15; Build
        /// travels separately in ToVer1. For example, 1.2.3 gives 0x01020003. Point is a ushort, so
        /// it fills its 16 bits exactly and does not overlap Minor.
        /// </summary>
        public UInt32 ToVer0()
        {
            return (((uint)Major << 24) | ((uint)Minor << 16) | (uint)Point);
        }

        public UInt32 ToVer1()
        {
            return Build;
        }

        /// <summary>
        /// Inverse of ToVer0 and ToVer1. The byte casts keep only the low 8 bits of each shift: for
        /// 0x01020003, Major = 0x01 and Minor = (byte)0x0102 = 0x02. The ushort cast keeps the low
        /// 16 bits, so Point = 3.
        /// </summary>
        public static Version Create(UInt32 Ver0, UInt32 Ver1)
        {
            return new Version()
                       {
                           Major = (byte) (Ver0 >> 24),
                           Minor = (byte) (Ver0 >> 16),
                           Point = (ushort) Ver0,
                           Build = Ver1,
                       };
        }

        public override string ToString()
        {
            return Major + "." + Minor + "." + Point + "." + Build;
        }
    }

    public class RacerPriority
    {
        public int id;
        public int priority;

        public RacerPriority(int _id, int _priority)
        {
            id = _id;
            priority = _priority;
        }
    }//RacerPriority

    /// <summary>
    /// Orders racers by descending priority, so the highest priority comes first after List.Sort.
    /// Equal priorities compare as 0, and their relative order after sorting is not guaranteed.
    /// </summary>
    public class RacerPriorityCompare : IComparer<RacerPriority>
    {
        public RacerPriorityCompare()
        {
        }

        public int Compare(RacerPriority x, RacerPriority y)
        {
            if (x.priority > y.priority)
            {
                return -1;
            }

            if (x.priority < y.priority)
            {
                return 1;
            }

            return 0;
        }
    }//RacerPriorityCompare

    /// 玩家当前版本信息
    public Version Ver = new Version();

    private static readonly string VehiclePrefabPath_Game = "Player/Game/";
    private static readonly string VehiclePrefabPath_Show = "Player/Show/";
    private const uint FLIGHT_MODE_LEVEL_NUM = 6;   // 飞行关卡档位数

    /// <summary>
    /// Filled by SaveVehicleSkillPara or LoadVehicleSkillPara. It is null when the cached file is
    /// missing or fails to unpack, and GetVehicleSkillInfo checks for that null.
    /// </summary>
    public Protocol.CSResGetVehicleDefSkillInfoPara m_VehicleDefSkillInfoPara;
    public Protocol.CSResGetDFModeRacerSkillPara m_DFModeRacerSkillInfo;
    /// <summary>
    /// Runs parallel to m_FlightModeMechaCfg by index: entry i holds the iScore of mecha row i,
    /// wrapped in IntCrypto. ReplaceMechaCfgBySeverData writes entry dwMechaID - 1, so mecha IDs
    /// are expected to match list positions plus one.
    /// </summary>
    public IntCrypto[] m_FlightModeMechaScoreCfg;
    /// <summary>
    /// Minimum experience of each level, sorted ascending by LoadExpData. CalcLevel and GetExp both
    /// treat index i as level i + 1.
    /// </summary>
    private long[] mExpData;
    /// <summary>
    /// True while one WWW request from Update is outstanding. OnDownloadSucess and OnDownloadFailed
    /// clear it, which keeps the queue to a single download at a time.
    /// </summary>
    private bool bNetTaskInProgress = false;

    /// <summary>
    /// Keyed by the curve asset's object name. LoadAccelCurves sends names containing "AccelCurve"
    /// here and every other curve to mWindAccelCurves.
    /// </summary>
    private Dictionary<string, AnimationCurve> mVehicleAccelCurves = new Dictionary<string, AnimationCurve>();
    private Dictionary<string, AnimationCurve> mWindAccelCurves = new Dictionary<string, AnimationCurve>();
    public Dictionary<uint, SSRes.VehicleParam> m_VehicleData = new Dictionary<uint, SSRes.VehicleParam>();
    public Dictionary<uint, SSRes.VehicleParamDeathMode> m_VehicleDeathModeData = new Dictionary<uint, SSRes.VehicleParamDeathMode>();
    /// <summary>
    /// Car ID maps to level maps to config row. The level helpers below read levels 0..Count-1 by
    /// key, so each car's levels are expected to run from 0 without gaps.
    /// </summary>
    public Dictionary<uint, Dictionary<uint, SSRes.RCarLevelCfg>> m_RCarLevelData = new Dictionary<uint, Dictionary<uint, SSRes.RCarLevelCfg>>();
    public List<SSRes.RacerLevel> m_RacerLevelData = new List<SSRes.RacerLevel>();
    /// <summary>
    /// Shared by the player weapon table and the NPC weapon table: both fill methods merge into it
    /// without clearing. LoadData clears it once before LoadConfig so a reload does not keep stale
    /// rows.
    /// </summary>
    public Dictionary<uint, Dictionary<uint, SSRes.FlightModeWeaponLevel>> m_FlightModeWeaponLevel = new Dictionary<uint, Dictionary<uint, SSRes.FlightModeWeaponLevel>>();
    public List<SSRes.FlightModeWeaponList> m_FlightModeWeaponList = new List<SSRes.FlightModeWeaponList>();
    public Dictionary<uint, Dictionary<uint, SSRes.FlightModeWeaponBulletShow>> m_FlightModeWeaponBulletShow = new Dictionary<uint, Dictionary<uint, SSRes.FlightModeWeaponBulletShow>>();
    public List<RacerPriority> m_RacerPriority = new List<RacerPriority>();
    public Dictionary<uint, SSRes.ItemParam> m_ItemData = new Dictionary<uint, SSRes.ItemParam>();
    public Dictionary<uint, SSRes.Commodity> m_CommodityData = new Dictionary<uint, SSRes.Commodity>();
    public Dictionary<uint, SSRes.ShareDataConfig> m_ShareData = new Dictionary<uint, SSRes.ShareDataConfig>();
    public Dictionary<uint, SSRes.Thing> m_ThingData = new Dictionary<uint, SSRes.Thing>();
    private Dictionary<uint, SSRes.Tip> mTips = new Dictionary<uint, SSRes.Tip>();
    private Dictionary<uint, SSRes.AchievementCfg> mAchievementCfg = new Dictionary<uint, SSRes.AchievementCfg>();
    private Dictionary<string, SSRes.AndroidAdaptCfg> mAndroidAdaptCfg = new Dictionary<string, SSRes.AndroidAdaptCfg>();
    private Dictionary<string, SSRes.RedPointCfg> mRedPointCfg = new Dictionary<string, SSRes.RedPointCfg>();
    /// <summary>
    /// Badge visibility per red-point name. UpdateRedPointState recomputes it from mRedPointCfg and
    /// the versions stored in PlayerPrefs, and EnableRedPoint also sets it for parent names.
    /// </summary>
    private Dictionary<string, bool> mRedPointState = new Dictionary<string, bool>();
    /// <summary>
    /// Every character of the FlyModeCoin text in reading order. Line breaks and carriage returns
    /// are dropped, so row boundaries are not kept.
    /// </summary>
    public List<char> m_FlyModeCoinData = new List<char>();
    public List<uint> m_DeathModeArray = new List<uint>();
    /// <summary>
    /// Outer index is form ID - 1. Each inner list holds that form's track-control rows sorted by
    /// ascending dwDistance.
    /// </summary>
    public List<List<SSRes.FlightModeTrackCtrl>> m_FlightModeTrackCtrl = new List<List<SSRes.FlightModeTrackCtrl>>();
    public List<SSRes.FlightModeEvent> m_FlightModeEvent = new List<SSRes.FlightModeEvent>();
    public List<SSRes.FlightModeMecha> m_FlightModeMechaCfg = new List<SSRes.FlightModeMecha>();
    public Dictionary<uint, SSRes.FlightModeBoss> m_FlightModeBossCfg = new Dictionary<uint, SSRes.FlightModeBoss>();
    public Dictionary<uint, SSRes.FlightModePickItem> m_FlightModePickItemCfg = new Dictionary<uint, SSRes.FlightModePickItem>();
    public Dictionary<uint, SSRes.FlightModeAttackItem> m_FlightModeAttackItemCfg = new Dictionary<uint, SSRes.FlightModeAttackItem>();
    public Dictionary<uint, List<SSRes.StationFormation>> m_StationFormation = new Dictionary<uint, List<SSRes.StationFormation>>();
    public List<SSRes.Talks> m_TalksCfg = new List<SSRes.Talks>();

    /// <summary>
    /// Pending downloads keyed by URL. RequestDownConfig adds entries, Update starts the first one,
    /// and the success or cancel path removes it.
    /// </summary>
    private Dictionary<string, NetTask> netTasks = new Dictionary<string, NetTask>();
    /// <summary>
    /// Keyed by NetTaskType name, which is also the UpdateList key. Holds the URL and the version
    /// currently loaded for each downloadable table.
    /// </summary>
    private Dictionary<string, DownloadCfg> mDownloadConfigs = new Dictionary<string, DownloadCfg>();

    /// <summary>
    /// Reached through the game singleton. It returns null and logs a warning when ssGame.Instance
    /// is absent or destroyed, because Unity's object bool conversion is false in both cases.
    /// </summary>
    public static ssPlayerProfile Instance
    {
        get
        {
            if (ssGame.Instance)
            {
                return ssGame.Instance.m_PlayerProfile;
            }

            ssLogger.LogWarning("ssPlayerProfile is null");
            return null;
        }
    }

    public bool HasNetTask
    {
        get
        {
            return netTasks.Count > 0;
        }
    }

    /// <summary>
    /// Order matters. LoadVersion may delete the Config folder, so it must run before any cached
    /// file is read. InitConfigFileList must fill mDownloadConfigs before LoadConfig walks it.
    /// LoadLocalConfig loads the bundled tables, which LoadConfig may then replace with cached
    /// data. InitRacerParam runs last because it reads m_ThingData.
    /// </summary>
    public void LoadData()
    {
        LoadVersion();
        LoadFlyModeCoinData();
        LoadDeathModeArray();
        InitConfigFileList();
        LoadAccelCurves();
        LoadExpData();
        LoadLocalConfig();
        // FillFlightModeWeaponLevel and FillFlightModeWeaponNpc add into this dictionary without
        // clearing it, so it is emptied here, before LoadConfig refills both.
        m_FlightModeWeaponLevel.Clear();
        LoadConfig();
        InitRacerParam();
        ssLevelData.LoadLevelConfigInfo();
    }//LoadData

    /// <summary>
    /// Reads "Major.Minor.Point.Build" from the bundled Version_Android text and compares it with
    /// the four values saved in PlayerPrefs. Any difference deletes the downloaded Config folder
    /// and saves the new numbers. The text must have at least four dot-separated tokens, or
    /// indexing verTokens throws.
    /// </summary>
    private void LoadVersion()
    {
        TextAsset ta = Resources.Load("LocalConfig/Version_Android") as TextAsset;
        string[] verTokens = ta.text.Split(new char[] { '.' });
        // A token that fails to parse leaves the field at 0, because TryParse assigns the default
        // on failure. The resulting version is still compared and saved.
        byte.TryParse(verTokens[0], out Ver.Major);
        byte.TryParse(verTokens[1], out Ver.Minor);
        ushort.TryParse(verTokens[2], out Ver.Point);
        uint.TryParse(verTokens[3], out Ver.Build);
        Resources.UnloadAsset(ta);

        Version savedVer = new Version();
        savedVer.Major = (byte)PlayerPrefs.GetInt("VersionMajor");
        savedVer.Minor = (byte)PlayerPrefs.GetInt("VersionMinor");
        savedVer.Point = (ushort)PlayerPrefs.GetInt("VersionPoint");
        savedVer.Build = (uint)PlayerPrefs.GetInt("VersionBuild");

        if (savedVer.Major != Ver.Major || savedVer.Minor != Ver.Minor || savedVer.Point != Ver.Point || savedVer.Build != Ver.Build)
        {
            // 版本变化，清除已下载的配置
            Utility.DeleteDirectory("Config");
            PlayerPrefs.SetInt("VersionMajor", Ver.Major);
            PlayerPrefs.SetInt("VersionMinor", Ver.Minor);
            PlayerPrefs.SetInt("VersionPoint", Ver.Point);
            PlayerPrefs.SetInt("VersionBuild", (int)Ver.Build);
        }
    }//LoadVersion

    /// <summary>
    /// Rebuilds m_RacerPriority from m_ThingData. Only rows with chType 2 are included, each paired
    /// with ssUtil.GetRacerSortPriority, and the list is then sorted highest priority first. It
    /// runs at startup and after every non-language download, because a download may have replaced
    /// m_ThingData.
    /// </summary>
    public void InitRacerParam()
    {
        m_RacerPriority.Clear();
        foreach (KeyValuePair<uint, SSRes.Thing> pair in m_ThingData)
        {
            SSRes.Thing thing = pair.Value;
            if (thing.chType == 2)
            {
                m_RacerPriority.Add(new RacerPriority(thing.iID, ssUtil.GetRacerSortPriority(thing.iID)));
            }
        }

        m_RacerPriority.Sort(new RacerPriorityCompare());
    }//InitRacerParam

    /// <summary>
    /// Thing, Commodity, VehicleParam, Talks, RCarLevel, FlightModeBoss and ShareDataConfig are
    /// read from a per-language subfolder of LocalConfig. The other bundled tables use the shared
    /// folder.
    /// </summary>
    protected void LoadThing()
    {
        TextAsset ta = Resources.Load("LocalConfig/" + Localization.instance.currentLanguage + "/Thing") as TextAsset;
        m_ThingData.Clear();
        SSRes.Thing[] items = ResourceManager.GetTDRData<SSRes.Thing>(ta.bytes);
        foreach (SSRes.Thing item in items)
        {
            m_ThingData[(uint)item.iID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadCommodity()
    {
        TextAsset ta = Resources.Load("LocalConfig/" + Localization.instance.currentLanguage + "/commodity") as TextAsset;
        m_CommodityData.Clear();
        SSRes.Commodity[] items = ResourceManager.GetTDRData<SSRes.Commodity>(ta.bytes);
        foreach (SSRes.Commodity item in items)
        {
            m_CommodityData[(uint)item.iID] = item;
        }

        if (ta)
        {
            Resources.UnloadAsset(ta);
        }
    }

    /// <summary>
    /// Replaces the whole racer-level list with the rows decoded from a downloaded or cached byte
    /// buffer, keeping file order.
    /// </summary>
    private void FillRacerLevelData(ref List<SSRes.RacerLevel> list, byte[] data)
    {
        list.Clear();
        SSRes.RacerLevel[] items = ResourceManager.GetTDRData<SSRes.RacerLevel>(data);
        foreach (SSRes.RacerLevel item in items)
        {
            list.Add(item);
        }
    }

    /// <summary>
    /// Same grouping as LoadRCarLevelData, fed from a byte buffer. The old inner dictionaries are
    /// cleared first, then rows are grouped by dwCarID and keyed by bLevel. A later row with the
    /// same car and level overwrites an earlier one.
    /// </summary>
    private void FillRCarLevelData(byte[] data)
    {
        foreach (uint carID in m_RCarLevelData.Keys)
        {
            m_RCarLevelData[carID].Clear();
        }
        m_RCarLevelData.Clear();

        SSRes.RCarLevelCfg[] items = ResourceManager.GetTDRData<SSRes.RCarLevelCfg>(data);
        foreach (SSRes.RCarLevelCfg item in items)
        {
            if (!m_RCarLevelData.ContainsKey(item.dwCarID))
            {
                m_RCarLevelData[item.dwCarID] = new Dictionary<uint, SSRes.RCarLevelCfg>();
            }
            m_RCarLevelData[item.dwCarID][(uint)item.bLevel] = item;
        }
    }

    /// <summary>
    /// Merges rows into m_FlightModeWeaponLevel keyed by weapon ID and level, without clearing
    /// first, so NPC weapon rows loaded earlier or later stay in place. A null buffer leaves the
    /// data unchanged.
    /// </summary>
    private void FillFlightModeWeaponLevel(byte[] data)
    {
        if (data == null)
        {
            return;
        }

        SSRes.FlightModeWeaponLevel[] items = ResourceManager.GetTDRData<SSRes.FlightModeWeaponLevel>(data);
        foreach (SSRes.FlightModeWeaponLevel item in items)
        {
            if (!m_FlightModeWeaponLevel.ContainsKey(item.dwWeaponID))
            {
                m_FlightModeWeaponLevel[item.dwWeaponID] = new Dictionary<uint, SSRes.FlightModeWeaponLevel>();
            }
            m_FlightModeWeaponLevel[item.dwWeaponID][item.dwLevel] = item;
        }
    }

    /// <summary>
    /// NPC weapons are stored as FlightModeWeaponLevel objects so GetFlightModeWeaponLevel serves
    /// both tables. Only the six copied fields are carried over, and an NPC row overwrites a player
    /// row with the same weapon ID and level.
    /// </summary>
    private void FillFlightModeWeaponNpc(byte[] data)
    {
        if (data == null)
        {
            return;
        }

        SSRes.FlightModeWeaponNpc[] items = ResourceManager.GetTDRData<SSRes.FlightModeWeaponNpc>(data);
        foreach (SSRes.FlightModeWeaponNpc item in items)
        {
            if (!m_FlightModeWeaponLevel.ContainsKey(item.dwWeaponID))
            {
                m_FlightModeWeaponLevel[item.dwWeaponID] = new Dictionary<uint, SSRes.FlightModeWeaponLevel>();
            }

            // NPC武器按武器等级格式保存
            SSRes.FlightModeWeaponLevel weaponLevel = new SSRes.FlightModeWeaponLevel();
            weaponLevel.dwBulletShowLevel = item.dwBulletShowLevel;
            weaponLevel.dwLevel = item.dwLevel;
            weaponLevel.dwWeaponID = item.dwWeaponID;
            weaponLevel.fDamage = item.fDamage;
            weaponLevel.fFireRate = item.fFireRate;
            weaponLevel.iBulletNum = item.iBulletNum;
            m_FlightModeWeaponLevel[item.dwWeaponID][item.dwLevel] = weaponLevel;
        }
    }

    private void FillFlightModeWeaponList(byte[] data)
    {
        if (data == null)
        {
            return;
        }

        m_FlightModeWeaponList.Clear();
        SSRes.FlightModeWeaponList[] items = ResourceManager.GetTDRData<SSRes.FlightModeWeaponList>(data);
        foreach (SSRes.FlightModeWeaponList item in items)
        {
            m_FlightModeWeaponList.Add(item);
        }
    }

    /// <summary>
    /// Rebuilds the bullet-show lookup as weapon ID maps to bullet-show level maps to row.
    /// GetFlightModeWeaponBulletShow reads the szPrefab bytes from it.
    /// </summary>
    private void FillFlightModeWeaponBulletShow(byte[] data)
    {
        foreach (uint weaponID in m_FlightModeWeaponBulletShow.Keys)
        {
            m_FlightModeWeaponBulletShow[weaponID].Clear();
        }
        m_FlightModeWeaponBulletShow.Clear();

        SSRes.FlightModeWeaponBulletShow[] items = ResourceManager.GetTDRData<SSRes.FlightModeWeaponBulletShow>(data);
        foreach (SSRes.FlightModeWeaponBulletShow item in items)
        {
            if (!m_FlightModeWeaponBulletShow.ContainsKey(item.dwWeaponID))
            {
                m_FlightModeWeaponBulletShow[item.dwWeaponID] = new Dictionary<uint, SSRes.FlightModeWeaponBulletShow>();
            }
            m_FlightModeWeaponBulletShow[item.dwWeaponID][item.dwBulletShowLevel] = item;
        }
    }

    protected void LoadVehicleParam()
    {
        TextAsset ta = Resources.Load("LocalConfig/" + Localization.instance.currentLanguage + "/VehicleParam") as TextAsset;
        m_VehicleData.Clear();
        SSRes.VehicleParam[] items = ResourceManager.GetTDRData<SSRes.VehicleParam>(ta.bytes);
        foreach (SSRes.VehicleParam item in items)
        {
            m_VehicleData[(uint)item.iVehicleID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadVehicleParamDeathMode()
    {
        TextAsset ta = Resources.Load("LocalConfig/VehicleParamDeathMode") as TextAsset;
        m_VehicleDeathModeData.Clear();
        SSRes.VehicleParamDeathMode[] items = ResourceManager.GetTDRData<SSRes.VehicleParamDeathMode>(ta.bytes);
        foreach (SSRes.VehicleParamDeathMode item in items)
        {
            m_VehicleDeathModeData[(uint)item.iVehicleID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadTalks()
    {
        TextAsset ta = Resources.Load("LocalConfig/" + Localization.instance.currentLanguage + "/Talks") as TextAsset;
        m_TalksCfg.Clear();
        SSRes.Talks[] items = ResourceManager.GetTDRData<SSRes.Talks>(ta.bytes);
        foreach (SSRes.Talks item in items)
        {
            m_TalksCfg.Add(item);
        }
        Resources.UnloadAsset(ta);
    }

    protected void FillTalks(byte[] data)
    {
        m_TalksCfg.Clear();
        SSRes.Talks[] items = ResourceManager.GetTDRData<SSRes.Talks>(data);
        foreach (SSRes.Talks item in items)
        {
            m_TalksCfg.Add(item);
        }
    }

    /// <summary>
    /// Resource-loading twin of FillRCarLevelData with the same grouping, reading the
    /// language-specific RCarLevel asset instead of a buffer.
    /// </summary>
    protected void LoadRCarLevelData()
    {
        TextAsset ta = Resources.Load("LocalConfig/" + Localization.instance.currentLanguage + "/RCarLevel") as TextAsset;
        foreach (uint carID in m_RCarLevelData.Keys)
        {
            m_RCarLevelData[carID].Clear();
        }
        m_RCarLevelData.Clear();

        SSRes.RCarLevelCfg[] items = ResourceManager.GetTDRData<SSRes.RCarLevelCfg>(ta.bytes);
        foreach (SSRes.RCarLevelCfg item in items)
        {
            if (!m_RCarLevelData.ContainsKey(item.dwCarID))
            {
                m_RCarLevelData[item.dwCarID] = new Dictionary<uint, SSRes.RCarLevelCfg>();
            }
            m_RCarLevelData[item.dwCarID][(uint)item.bLevel] = item;
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadFlightModeWeaponLevel()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModeWeaponLevel") as TextAsset;
        if (ta)
        {
            FillFlightModeWeaponLevel(ta.bytes);
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadFlightModeWeaponNpc()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModeWeaponNpc") as TextAsset;
        if (ta)
        {
            FillFlightModeWeaponNpc(ta.bytes);
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadFlightModeWeaponList()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModeWeaponList") as TextAsset;
        if (ta)
        {
            FillFlightModeWeaponList(ta.bytes);
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadFlightModeWeaponBulletShow()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModeWeaponBulletShow") as TextAsset;
        FillFlightModeWeaponBulletShow(ta.bytes);
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// Groups track-control rows by form, with form ID n stored at index n - 1, and sorts each
    /// form's rows by distance. The outer list grows by at most one slot per row. A row whose
    /// dwFormID is more than one past the current count is skipped, so forms are expected to appear
    /// in the file in ascending order.
    /// </summary>
    protected void LoadFlightModeTrackCtrl()
    {
        for (int iIndex = 0; iIndex < m_FlightModeTrackCtrl.Count; iIndex++)
        {
            m_FlightModeTrackCtrl[iIndex].Clear();
        }
        m_FlightModeTrackCtrl.Clear();

        TextAsset ta = Resources.Load("LocalConfig/FlightModeTrackCtrl") as TextAsset;
        SSRes.FlightModeTrackCtrl[] items = ResourceManager.GetTDRData<SSRes.FlightModeTrackCtrl>(ta.bytes);
        foreach (SSRes.FlightModeTrackCtrl item in items)
        {
            // For example, rows with form IDs 1, 1, 2 create slots 0 and 1. If the rows were 1
            // then 3, the list reaches only two slots at the 3, and that row is dropped by the
            // check below.
            if (m_FlightModeTrackCtrl.Count < item.dwFormID)
            {
                m_FlightModeTrackCtrl.Add(new List<SSRes.FlightModeTrackCtrl>());
            }

            if (m_FlightModeTrackCtrl.Count < item.dwFormID)
            {
                continue;
            }

            m_FlightModeTrackCtrl[(int)item.dwFormID - 1].Add(item);
        }

        for (int iIndex = 0; iIndex < m_FlightModeTrackCtrl.Count; iIndex++)
        {
            m_FlightModeTrackCtrl[iIndex].Sort(_SortFlightModeTrackCtrl);
        }

        Resources.UnloadAsset(ta);
    }//LoadFlightModeTrackCtrl

    /// <summary>
    /// Ascending by dwDistance. Equal distances return -1 rather than 0, so their final order is
    /// not defined by this comparer.
    /// </summary>
    private int _SortFlightModeTrackCtrl(SSRes.FlightModeTrackCtrl first, SSRes.FlightModeTrackCtrl second)
    {
        return first.dwDistance > second.dwDistance ? 1 : -1;
    }

    protected void LoadFlightModeEvent()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModeEvent") as TextAsset;
        FillFlightModeEvent(ta.bytes);
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// Sorted by dwEventID so GetNextFlightLevelEvent can index the list as m_FlightModeEvent[id -
    /// 1]. This works only when event IDs run 1, 2, 3 and so on without gaps. An empty table is
    /// logged here, and GetNextFlightLevelEvent then returns null.
    /// </summary>
    protected void FillFlightModeEvent(byte[] data)
    {
        m_FlightModeEvent.Clear();
        SSRes.FlightModeEvent[] items = ResourceManager.GetTDRData<SSRes.FlightModeEvent>(data);
        foreach (SSRes.FlightModeEvent item in items)
        {
            m_FlightModeEvent.Add(item);
        }

        m_FlightModeEvent.Sort(_SortFlightModeEvent);
        if (m_FlightModeEvent.Count == 0)
        {
            ssLogger.LogError("FillFlightMode Event Error!!! <<m_FlightModeEvent.Count == 0>>");
        }
    }

    private int _SortFlightModeEvent(SSRes.FlightModeEvent first, SSRes.FlightModeEvent second)
    {
        return first.dwEventID > second.dwEventID ? 1 : -1;
    }

    protected void LoadFlightModeMechaCfg()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModeMecha") as TextAsset;
        FillFlightModeMechaCfg(ta.bytes);
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// Besides the plain list, each mecha's iScore is copied into a fresh IntCrypto array of the
    /// same length and order. That array is rebuilt on every fill, which also drops any server
    /// score overrides.
    /// </summary>
    protected void FillFlightModeMechaCfg(byte[] data)
    {
        m_FlightModeMechaCfg.Clear();
        SSRes.FlightModeMecha[] items = ResourceManager.GetTDRData<SSRes.FlightModeMecha>(data);
        foreach (SSRes.FlightModeMecha item in items)
        {
            m_FlightModeMechaCfg.Add(item);
        }

        m_FlightModeMechaScoreCfg = new IntCrypto[m_FlightModeMechaCfg.Count];
        for (int iIndex = 0; iIndex < m_FlightModeMechaCfg.Count; iIndex++)
        {
            m_FlightModeMechaScoreCfg[iIndex] = new IntCrypto(0);
            m_FlightModeMechaScoreCfg[iIndex].Value = m_FlightModeMechaCfg[iIndex].iScore;
        }
    }

    protected void LoadFlightBossCfg()
    {
        TextAsset ta = Resources.Load("LocalConfig/" + Localization.instance.currentLanguage + "/FlightModeBoss") as TextAsset;
        FillFlightBossCfg(ta.bytes);
        Resources.UnloadAsset(ta);
    }

    protected void FillFlightBossCfg(byte[] data)
    {
        m_FlightModeBossCfg.Clear();
        SSRes.FlightModeBoss[] items = ResourceManager.GetTDRData<SSRes.FlightModeBoss>(data);
        foreach (SSRes.FlightModeBoss item in items)
        {
            m_FlightModeBossCfg[item.dwBossID] = item;
        }
    }

    protected void LoadFlightModeMobFormationCfg()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModeMobFormation") as TextAsset;
        SSRes.FlightModeMobFormation[] items = ResourceManager.GetTDRData<SSRes.FlightModeMobFormation>(ta.bytes);
        dfEnemyMobFormation.Clear();
        foreach (SSRes.FlightModeMobFormation item in items)
        {
            List<int> columns = new List<int>(5);
            columns.Add((int)item.dwColumn1);
            columns.Add((int)item.dwColumn2);
            columns.Add((int)item.dwColumn3);
            columns.Add((int)item.dwColumn4);
            columns.Add((int)item.dwColumn5);
            dfEnemyMobFormation.AddData(item.dwFormationGroup, item.dwFormationId, (int)item.dwLine - 1, columns);
        }
        Resources.UnloadAsset(ta);
    }

    private void LoadStationBaseFormation()
    {
        TextAsset ta = Resources.Load("LocalConfig/StationBaseFormation") as TextAsset;
        FillStationBaseFormation(ta.bytes);
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// Reloads the bundled mob formations first, which also clears the store. It then appends the
    /// station base rows in the same five-column form, so the store always holds both tables after
    /// this call.
    /// </summary>
    protected void FillStationBaseFormation(byte[] data)
    {
        LoadFlightModeMobFormationCfg();
        SSRes.FlightModeMobFormation[] items = ResourceManager.GetTDRData<SSRes.FlightModeMobFormation>(data);
        foreach (SSRes.FlightModeMobFormation item in items)
        {
            List<int> columns = new List<int>(5);
            columns.Add((int)item.dwColumn1);
            columns.Add((int)item.dwColumn2);
            columns.Add((int)item.dwColumn3);
            columns.Add((int)item.dwColumn4);
            columns.Add((int)item.dwColumn5);
            dfEnemyMobFormation.AddData(item.dwFormationGroup, item.dwFormationId, (int)item.dwLine - 1, columns);
        }
    }

    protected void LoadFlightModePickItemCfg()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlightModePickItem") as TextAsset;
        FillFlightModePickItemCfg(ta.bytes);
        Resources.UnloadAsset(ta);
    }

    protected void FillFlightModePickItemCfg(byte[] data)
    {
        m_FlightModePickItemCfg.Clear();
        SSRes.FlightModePickItem[] items = ResourceManager.GetTDRData<SSRes.FlightModePickItem>(data);
        foreach (SSRes.FlightModePickItem item in items)
        {
            m_FlightModePickItemCfg[item.dwItemID] = item;
        }
    }

    protected void LoadStationFormation()
    {
        TextAsset ta = Resources.Load("LocalConfig/StationFormation") as TextAsset;
        FillStationFormation(ta.bytes);
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// Groups station-formation rows into lists by dwStationFormID, keeping file order within each
    /// group. Duplicate rows are kept rather than overwritten.
    /// </summary>
    protected void FillStationFormation(byte[] data)
    {
        m_StationFormation.Clear();
        SSRes.StationFormation[] items = ResourceManager.GetTDRData<SSRes.StationFormation>(data);
        foreach (SSRes.StationFormation item in items)
        {
            if (!m_StationFormation.ContainsKey(item.dwStationFormID))
            {
                m_StationFormation[item.dwStationFormID] = new List<SSRes.StationFormation>();
            }
            m_StationFormation[item.dwStationFormID].Add(item);
        }
    }

    /// <summary>
    /// Bundled only. ReplaceAllBossCfgInStartGame later overwrites damage, HP and count fields of
    /// these rows in place with server values.
    /// </summary>
    protected void LoadFlightModeAttackItemCfg()
    {
        m_FlightModeAttackItemCfg.Clear();
        TextAsset ta = Resources.Load("LocalConfig/FlightModeAttackItem") as TextAsset;
        SSRes.FlightModeAttackItem[] items = ResourceManager.GetTDRData<SSRes.FlightModeAttackItem>(ta.bytes);
        foreach (SSRes.FlightModeAttackItem item in items)
        {
            m_FlightModeAttackItemCfg[item.dwItemID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    public SSRes.FlightModePickItem GetFlightModePickItemCfg(uint dwItemID)
    {
        if (m_FlightModePickItemCfg.ContainsKey(dwItemID))
            return m_FlightModePickItemCfg[dwItemID];

        return null;
    }

    public SSRes.FlightModeAttackItem GetFlightModeAttackItemCfg(uint dwItemID)
    {
        if (m_FlightModeAttackItemCfg.ContainsKey(dwItemID))
            return m_FlightModeAttackItemCfg[dwItemID];

        return null;
    }

    /// <summary>
    /// The loop leaves totalProbability equal to the first-row dwProbability of the last form, and
    /// a draw is made in 1..that value. Forms are then checked in order, and the first whose
    /// first-row dwProbability is at least the draw wins. With first-row values 30, 70, 100, a draw
    /// of 50 picks form 2. Form 1 is returned when no form matches. Each form must have at least
    /// one row.
    /// </summary>
    public int RandomFlightModeTrackFormID()
    {
        uint totalProbability = 0;
        for (int iIndex = 0; iIndex < m_FlightModeTrackCtrl.Count; iIndex++)
        {
            totalProbability = m_FlightModeTrackCtrl[iIndex][0].dwProbability;
        }

        int randValue = UnityEngine.Random.Range(1, (int)totalProbability + 1);
        for (int iIndex = 0; iIndex < m_FlightModeTrackCtrl.Count; iIndex++)
        {
            if (randValue <= m_FlightModeTrackCtrl[iIndex][0].dwProbability)
            {
                return iIndex + 1;
            }
        }

        return 1;
    }

    /// <summary>
    /// Form IDs are one-based. Out-of-range IDs, including 0 and negatives, fall back to form 1's
    /// list.
    /// </summary>
    public List<SSRes.FlightModeTrackCtrl> GetFlightModeTrackCtrlList(int FormId)
    {
        if (0 < FormId && FormId <= m_FlightModeTrackCtrl.Count)
        {
            return m_FlightModeTrackCtrl[FormId - 1];
        }

        return m_FlightModeTrackCtrl[0];
    }

    /// <summary>
    /// Walks forward event by event from uCurDistance, advancing the local distance through the ref
    /// argument, and collects up to BossNum events of type 3. The loop stops after about 300
    /// lookups even if fewer bosses were found. A null lookup does not advance the distance, so the
    /// remaining attempts repeat the same query.
    /// </summary>
    public List<SSRes.FlightModeEvent> GetNextBossEventInfo(uint uCurDistance, int BossNum)
    {
        List<SSRes.FlightModeEvent> bossEvents = new List<SSRes.FlightModeEvent>();
        int searchCount = 0;
        while (bossEvents.Count < BossNum)
        {
            SSRes.FlightModeEvent nextEvent = GetNextFlightLevelEvent(ref uCurDistance);
            if (nextEvent != null && nextEvent.bEvenType == 3)
            {
                bossEvents.Add(nextEvent);
            }

            if (searchCount > 300)
            {
                ssLogger.LogError("Can Not Find <" + BossNum.ToString() + "> Boss events In Next 300 events!!!!");
                break;
            }
            searchCount++;
        }

        return bossEvents;
    }

    /// <summary>
    /// Returns the distance of the next type-3 event, taken from the value GetNextFlightLevelEvent
    /// writes back through the ref argument. It gives up after 300 events and returns 0, which
    /// callers cannot tell apart from a real distance of 0.
    /// </summary>
    public uint GetNextBossEventDistance(uint uCurDistance)
    {
        for (int iIndex = 0; iIndex < 300; iIndex++)
        {
            SSRes.FlightModeEvent nextEvent = GetNextFlightLevelEvent(ref uCurDistance);
            if (nextEvent != null && nextEvent.bEvenType == 3)
            {
                return uCurDistance;
            }
        }

        ssLogger.LogError("Can Not Find Next Boss Event!!!!");
        return 0;
    }

    /// <summary>
    /// Finds the first server map block whose distance is beyond dwCurEventDis and returns the
    /// matching client event. It also moves dwCurEventDis to that event's distance on the endless
    /// track. Server data in StartGameData is required; without DF mode info the method logs and
    /// returns null. Past the last block, the track repeats the stretch from dwBeginLoopDistance to
    /// the last block distance.
    /// </summary>
    public SSRes.FlightModeEvent GetNextFlightLevelEvent(ref uint dwCurEventDis)
    {
        if (m_FlightModeEvent.Count == 0)
        {
            ssLogger.LogError("No Event Config in Client!!!");
            return null;
        }

        // Position used for the block search. It stays equal to the input until the input passes
        // the last block, after which it is folded back into the looping stretch.
        float fLoopDistance = (float)dwCurEventDis;
        Protocol.StartGameData startGameData = ssPlayerInfo.Instance.StartGameDataParam;
        if (startGameData != null && startGameData.bHasDFModeInfo > 0)
        {
            Protocol.DFModeMapEvent mapEvent = startGameData.stDFModeInfo.stDFModeMapEvent;
            uint uBlockNum = mapEvent.dwMapBlockNum;
            if (uBlockNum == 0 || mapEvent.astMapBlockEvent.Length == 0)
            {
                ssLogger.LogError("No Event Config in Sever!!!");
                return null;
            }

            // Blocks are read as sorted by distance, so the last block holds the farthest event
            // distance and marks where looping starts.
            uint uMaxEventDistance = mapEvent.astMapBlockEvent[uBlockNum - 1].dwDistance;
            uint uBeginLoopDistance = mapEvent.dwBeginLoopDistance;
            uint uLoopLength = uMaxEventDistance - uBeginLoopDistance;
            // Computed in uint before the range check, so it only has a meaning when dwCurEventDis
            // >= uMaxEventDistance. Otherwise it is used only in the error log.
            float fEnterLoopDistance = (float)(dwCurEventDis - uMaxEventDistance);
            int iLoopCount = 0;
            // Worked example with blocks at 100, 200 and 300 and a loop start of 150, so the loop
            // length is 150. For dwCurEventDis 350, the enter distance is 50 and the loop count is
            // 0. The remainder 50 plus 150 gives a search position of 200, so the block at 300 is
            // chosen.
            if (dwCurEventDis >= uMaxEventDistance)
            {
                // 超过最远事件后按循环段计算
                iLoopCount = Mathf.FloorToInt(fEnterLoopDistance / (float)uLoopLength);
                float fRemain = fEnterLoopDistance - (long)uLoopLength * iLoopCount;
                fLoopDistance = fRemain + (float)uBeginLoopDistance;
            }

            // Takes the first block strictly beyond the search position. A block exactly at the
            // current distance is skipped, which makes repeated calls move forward.
            for (int iIndex = 0; iIndex < uBlockNum; iIndex++)
            {
                uint uBlockDistance = mapEvent.astMapBlockEvent[iIndex].dwDistance;
                if ((float)uBlockDistance > fLoopDistance)
                {
                    uint uEventID = mapEvent.astMapBlockEvent[iIndex].dwEventID;
                    int iEventType = mapEvent.astMapBlockEvent[iIndex].wEventType;
                    uint uBossID = mapEvent.astMapBlockEvent[iIndex].dwBossID;
                    // Event IDs outside 1..Count make the scan continue to later blocks instead of
                    // failing.
                    if (0 < uEventID && uEventID <= m_FlightModeEvent.Count)
                    {
                        SSRes.FlightModeEvent flightEvent = m_FlightModeEvent[(int)uEventID - 1];
                        // Client and server must agree on the event type for this block; a
                        // mismatch is logged and returns null.
                        if (flightEvent.bEvenType != iEventType)
                        {
                            ssLogger.LogError("<<<EventType Error>>>>The Client EventType and Sever EventType are different!!! EventID:" + flightEvent.dwEventID + " ,Distance=" + dwCurEventDis + ",ClientType=" + flightEvent.bEvenType.ToString() + ",SeverType=" + iEventType.ToString());
                            return null;
                        }

                        // Boss events get the server-chosen boss ID written into the shared config
                        // row, so the change is seen by every later reader of that event.
                        if (flightEvent.bEvenType == 3)
                        {
                            flightEvent.MechaID[0] = uBossID;
                        }

                        uint uNextDistance = flightEvent.dwDistance;
                        // Maps the looped distance back to absolute track distance. Continuing the
                        // example, an event at 300 gives 300 - 150 + 150*0 + 300 = 450, which
                        // places it inside the first repeat of the loop.
                        if (dwCurEventDis >= uMaxEventDistance)
                        {
                            uNextDistance = flightEvent.dwDistance - uBeginLoopDistance + (uint)((long)uLoopLength * iLoopCount) + uMaxEventDistance;
                        }

                        dwCurEventDis = uNextDistance;
                        return flightEvent;
                    }
                }
            }

            ssLogger.LogError("Can not find next Event! dwCurEventDis=" + dwCurEventDis + " ,EnterLoopDistance=" + fEnterLoopDistance + " ,uBeginLoopDistance=" + uBeginLoopDistance + " ,uMaxEventDistance" + uMaxEventDistance);
        }

        ssLogger.LogError("Can not find next Event after Distance:" + dwCurEventDis);
        return null;
    }//GetNextFlightLevelEvent

    /// <summary>
    /// Bundled racer-level rows in file order. The GetRacerLevel helpers scan this list linearly,
    /// matching on racer ID.
    /// </summary>
    protected void LoadRacerLevel()
    {
        TextAsset ta = Resources.Load("LocalConfig/RacerLevel") as TextAsset;
        m_RacerLevelData.Clear();
        SSRes.RacerLevel[] items = ResourceManager.GetTDRData<SSRes.RacerLevel>(ta.bytes);
        foreach (SSRes.RacerLevel item in items)
        {
            m_RacerLevelData.Add(item);
        }
        Resources.UnloadAsset(ta);
    }

    protected void LoadItemParam()
    {
        TextAsset ta = Resources.Load("LocalConfig/ItemParam") as TextAsset;
        m_ItemData.Clear();
        SSRes.ItemParam[] items = ResourceManager.GetTDRData<SSRes.ItemParam>(ta.bytes);
        foreach (SSRes.ItemParam item in items)
        {
            m_ItemData[(uint)item.iItemID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// Loads every asset under Resources/Curves as a GameObject carrying SpeedUpCfg and takes its
    /// speedUpCurves. An asset of another type would fail at the cast or the GetComponent call.
    /// </summary>
    protected void LoadAccelCurves()
    {
        UnityEngine.Object[] curveObjects = Resources.LoadAll("Curves");
        foreach (UnityEngine.Object curveObject in curveObjects)
        {
            AnimationCurve curve = (curveObject as GameObject).GetComponent<SpeedUpCfg>().speedUpCurves;
            if (curveObject.name.Contains("AccelCurve"))
            {
                mVehicleAccelCurves[curveObject.name] = curve;
            }
            else
            {
                mWindAccelCurves[curveObject.name] = curve;
            }
        }
    }

    protected void LoadTips()
    {
        TextAsset ta = Resources.Load("LocalConfig/TipsFormat") as TextAsset;
        mTips.Clear();
        SSRes.Tip[] items = ResourceManager.GetTDRData<SSRes.Tip>(ta.bytes);
        foreach (SSRes.Tip item in items)
        {
            mTips[(uint)item.iID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// A file in the LocalConfig directory read by Utility.ReadFile takes priority over the bundled
    /// resource. The resource is loaded, and later unloaded, only when that file is absent.
    /// </summary>
    protected void LoadAndroidAdaptCfg()
    {
        byte[] data = Utility.ReadFile("LocalConfig", "AndroidAdaptCfg.bytes");
        TextAsset ta = null;
        if (data == null)
        {
            ta = Resources.Load("LocalConfig/AndroidAdaptCfg") as TextAsset;
        }

        FillAndroidAdaptCfg(ta ? ta.bytes : data);
        if (ta)
        {
            Resources.UnloadAsset(ta);
        }
    }

    /// <summary>
    /// Rebuilds the badge config keyed by decoded name, with every state reset to false, and then
    /// recomputes visibility from the stored versions.
    /// </summary>
    private void FillRedPointCfg(byte[] data)
    {
        SSRes.RedPointCfg[] items = ResourceManager.GetTDRData<SSRes.RedPointCfg>(data);
        mRedPointCfg.Clear();
        mRedPointState.Clear();
        foreach (SSRes.RedPointCfg item in items)
        {
            string name = StringUtility.UTF8BytesToString(ref item.szName);
            mRedPointCfg[name] = item;
            mRedPointState[name] = false;
        }

        UpdateRedPointState();
    }

    protected void LoadRedPointCfg()
    {
        byte[] data = Utility.ReadFile("LocalConfig", "RedPointCfg.bytes");
        TextAsset ta = null;
        if (data == null)
        {
            ta = Resources.Load("LocalConfig/RedPointCfg") as TextAsset;
        }

        FillRedPointCfg(ta ? ta.bytes : data);
        if (ta)
        {
            Resources.UnloadAsset(ta);
        }
    }

    /// <summary>
    /// A badge lights when the version the player last acknowledged, stored in PlayerPrefs, is
    /// below the config iVersion. Lighting a child also lights its ancestors. All states are reset
    /// first so badges acknowledged since the last pass go dark. The MoreButton badge is then
    /// settled from friend-fund data.
    /// </summary>
    private void UpdateRedPointState()
    {
        foreach (SSRes.RedPointCfg cfg in mRedPointCfg.Values)
        {
            mRedPointState[StringUtility.UTF8BytesToString(ref cfg.szName)] = false;
        }

        foreach (SSRes.RedPointCfg cfg in mRedPointCfg.Values)
        {
            string name = StringUtility.UTF8BytesToString(ref cfg.szName);
            if (GetRedPointVersion(name) < cfg.iVersion)
            {
                EnableRedPoint(name);
            }
        }

        RefreshMoreButtonRedPoint();
    }

    /// <summary>
    /// Walks up the parent chain until a parent named "null" is reached. A name missing from the
    /// config is still marked true but ends the climb. A cycle in parent names would recurse
    /// without end.
    /// </summary>
    private void EnableRedPoint(string Name)
    {
        mRedPointState[Name] = true;
        if (mRedPointCfg.ContainsKey(Name))
        {
            string parentName = StringUtility.UTF8BytesToString(ref mRedPointCfg[Name].szParentName);
            if (parentName != "null")
            {
                EnableRedPoint(parentName);
            }
        }
    }

    /// <summary>
    /// Unknown or never-acknowledged names read as version 0. Any config with iVersion above 0
    /// therefore starts lit.
    /// </summary>
    private int GetRedPointVersion(string Name)
    {
        return PlayerPrefs.GetInt("RedPoint_" + Name, 0);
    }

    /// <summary>
    /// Ver -1 records the config's current iVersion, which marks the badge as seen. Names not in
    /// the config are ignored, and the change is saved to disk immediately.
    /// </summary>
    private void SetRedPointVersion(string Name, int Ver = -1)
    {
        if (mRedPointCfg.ContainsKey(Name))
        {
            PlayerPrefs.SetInt("RedPoint_" + Name, Ver < 0 ? mRedPointCfg[Name].iVersion : Ver);
            PlayerPrefs.Save();
        }
    }

    public bool IsRedPointEnable(string Name)
    {
        if (mRedPointState.ContainsKey(Name))
        {
            return mRedPointState[Name];
        }

        return false;
    }

    /// <summary>
    /// The MoreButton badge is driven by friend funds: it is lit while at least one friend has fund
    /// status 1 and cleared otherwise. Every friend UID must be present in the fund status table.
    /// </summary>
    public void RefreshMoreButtonRedPoint()
    {
        int fundCount = 0;
        foreach (Protocol.PlayerVisibleBaseInfoForFriendList friend in ssFriendData.m_FriendList.Values)
        {
            byte fundStatus = ssFriendFundData.m_FriendFundStatueList[friend.dwUID];
            if (fundStatus == 1)
            {
                fundCount++;
            }
        }

        if (fundCount > 0)
        {
            EnableRedPoint("MoreButton");
        }
        else
        {
            TouchRedPoint("MoreButton");
        }
    }

    private bool mTouchingMoreButton = false;

    /// <summary>
    /// Marks a badge as seen by storing its current version and then recomputing all states. Badges
    /// that are not lit are left alone. MoreButton can only be cleared when no friend fund has
    /// status 1.
    /// </summary>
    public void TouchRedPoint(string Name)
    {
        if ("MoreButton" == Name)
        {
            int fundCount = 0;
            foreach (Protocol.PlayerVisibleBaseInfoForFriendList friend in ssFriendData.m_FriendList.Values)
            {
                byte fundStatus = ssFriendFundData.m_FriendFundStatueList[friend.dwUID];
                if (fundStatus == 1)
                {
                    fundCount++;
                }
            }

            // UpdateRedPointState touches MoreButton again; that nested touch is skipped.
            if (fundCount == 0 && IsRedPointEnable(Name) && !mTouchingMoreButton)
            {
                mTouchingMoreButton = true;
                SetRedPointVersion(Name, -1);
                UpdateRedPointState();
                mTouchingMoreButton = false;
            }
        }
        else if (IsRedPointEnable(Name))
        {
            SetRedPointVersion(Name, -1);
            UpdateRedPointState();
        }
    }

    /// <summary>
    /// Stores version 0 for every badge, so each one whose config iVersion is above 0 lights again
    /// on the recompute.
    /// </summary>
    public void UntouchAllRedPoint()
    {
        foreach (SSRes.RedPointCfg cfg in mRedPointCfg.Values)
        {
            SetRedPointVersion(StringUtility.UTF8BytesToString(ref cfg.szName), 0);
        }

        UpdateRedPointState();
    }

    /// <summary>
    /// Returns the first entry whose key is a substring of model. Keys were lowered when filled, so
    /// a mixed-case model string only matches keys without letters. When several keys match,
    /// dictionary enumeration order decides which one is returned.
    /// </summary>
    public SSRes.AndroidAdaptCfg GetAndroidAdaptCfg(string model)
    {
        foreach (string key in mAndroidAdaptCfg.Keys)
        {
            if (model.Contains(key))
            {
                return mAndroidAdaptCfg[key];
            }
        }

        return null;
    }

    protected void LoadAchievementCfg()
    {
        TextAsset ta = Resources.Load("LocalConfig/AchievementCfg") as TextAsset;
        mAchievementCfg.Clear();
        SSRes.AchievementCfg[] items = ResourceManager.GetTDRData<SSRes.AchievementCfg>(ta.bytes);
        foreach (SSRes.AchievementCfg item in items)
        {
            mAchievementCfg[(uint)item.wID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    /// <summary>
    /// Copies each row's minimum experience into mExpData and sorts it ascending, since CalcLevel
    /// relies on binary search. The row order in the file therefore does not matter.
    /// </summary>
    protected void LoadExpData()
    {
        TextAsset ta = Resources.Load("LocalConfig/Exp") as TextAsset;
        SSRes.Exp[] items = ResourceManager.GetTDRData<SSRes.Exp>(ta.bytes);
        int iLength = items.Length;
        mExpData = new long[iLength];
        for (int iIndex = 0; iIndex < iLength; iIndex++)
        {
            mExpData[iIndex] = (long)items[iIndex].ullMinExp;
        }

        Array.Sort(mExpData);
        Resources.UnloadAsset(ta);
    }

    protected void LoadShareDataConfig()
    {
        TextAsset ta = Resources.Load("LocalConfig/" + Localization.instance.currentLanguage + "/ShareDataConfig") as TextAsset;
        m_ShareData.Clear();
        SSRes.ShareDataConfig[] items = ResourceManager.GetTDRData<SSRes.ShareDataConfig>(ta.bytes);
        foreach (SSRes.ShareDataConfig item in items)
        {
            m_ShareData[(uint)item.iID] = item;
        }
        Resources.UnloadAsset(ta);
    }

    private void LoadFlyModeCoinData()
    {
        TextAsset ta = Resources.Load("LocalConfig/FlyModeCoin") as TextAsset;
        string[] lines = ta.text.Split(new char[] { '\n' });
        foreach (string line in lines)
        {
            char[] coinChars = line.Replace("\r", string.Empty).ToCharArray();
            for (int iIndex = 0; iIndex < coinChars.Length; iIndex++)
            {
                m_FlyModeCoinData.Add(coinChars[iIndex]);
            }
        }
    }

    public SSRes.Commodity GetCommodity(uint commodityID)
    {
        if (m_CommodityData.ContainsKey(commodityID))
            return m_CommodityData[commodityID];

        return null;
    }

    public SSRes.VehicleParam GetVehicleParam(uint vehicleID)
    {
        if (m_VehicleData.ContainsKey(vehicleID))
            return m_VehicleData[vehicleID];

        return null;
    }

    public string GetVehicleName(uint vehicleID)
    {
        SSRes.VehicleParam param = GetVehicleParam(vehicleID);
        if (param != null)
        {
            return StringUtility.UTF8BytesToString(ref param.szName);
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads comma-separated unsigned numbers line by line into one flat list. Blank lines are
    /// skipped and empty fields become 0, so "1,,3" adds 1, 0, 3. A non-numeric field makes
    /// uint.Parse throw.
    /// </summary>
    private void LoadDeathModeArray()
    {
        TextAsset ta = Resources.Load("LocalConfig/DeathModeArray") as TextAsset;
        string[] lines = ta.text.Split(new char[] { '\n' });
        foreach (string line in lines)
        {
            string trimmedLine = line.Replace("\r", string.Empty);
            if (trimmedLine.Length == 0)
            {
                continue;
            }

            string[] values = trimmedLine.Split(new char[] { ',' });
            foreach (string value in values)
            {
                if (value != string.Empty)
                {
                    m_DeathModeArray.Add(uint.Parse(value));
                }
                else
                {
                    m_DeathModeArray.Add(0);
                }
            }
        }
    }

    public SSRes.VehicleParamDeathMode GetVehicleDeathModeParam(uint vehicleID)
    {
        if (m_VehicleDeathModeData.ContainsKey(vehicleID))
            return m_VehicleDeathModeData[vehicleID];

        return null;
    }

    /// <summary>
    /// Builds the path from the vehicle's szResName under the in-game or showcase prefab folder. An
    /// unknown vehicle ID or a missing prefab falls back to Car_Default in the same folder.
    /// </summary>
    public GameObject GetVehiclePrefab(uint vehicleID, bool forGame)
    {
        SSRes.VehicleParam param = GetVehicleParam(vehicleID);
        if (param == null)
        {
            return GetDefaultVehiclePrefab(forGame);
        }

        string path = (forGame ? VehiclePrefabPath_Game : VehiclePrefabPath_Show) + StringUtility.UTF8BytesToString(ref param.szResName);
        GameObject prefab = Resources.Load(path) as GameObject;
        if (prefab == null)
        {
            return GetDefaultVehiclePrefab(forGame);
        }

        return prefab;
    }

    public GameObject GetDefaultVehiclePrefab(bool forGame)
    {
        if (forGame)
        {
            return Resources.Load("Player/Game/Car_Default") as GameObject;
        }

        return Resources.Load("Player/Show/Car_Default") as GameObject;
    }

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException when no curve named
    /// "AccelCurve_&lt;id&gt;" was loaded. The same applies to GetWinAccelCurve with
    /// "WindDragCurve_&lt;id&gt;".
    /// </summary>
    public AnimationCurve GetAccelCurve(int CurveID)
    {
        return mVehicleAccelCurves["AccelCurve_" + CurveID];
    }

    public AnimationCurve GetWinAccelCurve(int CurveID)
    {
        return mWindAccelCurves["WindDragCurve_" + CurveID];
    }

    /// <summary>
    /// An unknown weapon ID is logged and returns null. A known weapon with an unknown level
    /// returns null without a log.
    /// </summary>
    public SSRes.FlightModeWeaponLevel GetFlightModeWeaponLevel(uint dwWeaponID, uint dwLevel)
    {
        if (m_FlightModeWeaponLevel.ContainsKey(dwWeaponID))
        {
            if (m_FlightModeWeaponLevel[dwWeaponID].ContainsKey(dwLevel))
            {
                SSRes.FlightModeWeaponLevel weaponLevel = m_FlightModeWeaponLevel[dwWeaponID][dwLevel];
                if (weaponLevel == null)
                {
                    Debug.LogError("WeaponLevel of WeaponID " + dwWeaponID + " , Level " + dwLevel + " , not config");
                }
                return weaponLevel;
            }
        }
        else
        {
            Debug.LogError("WeaponLevel of WeaponID " + dwWeaponID + " , Level " + dwLevel + " , not config");
        }

        return null;
    }

    /// <summary>
    /// Highest dwLevel among the weapon's rows, or 0 when the weapon is unknown.
    /// </summary>
    public uint GetFlightModeWeaponMaxLevel(uint dwWeaponID)
    {
        uint maxLevel = 0;
        if (m_FlightModeWeaponLevel.ContainsKey(dwWeaponID))
        {
            Dictionary<uint, SSRes.FlightModeWeaponLevel> levels = m_FlightModeWeaponLevel[dwWeaponID];
            foreach (SSRes.FlightModeWeaponLevel level in levels.Values)
            {
                if (level.dwLevel > maxLevel)
                {
                    maxLevel = level.dwLevel;
                }
            }
        }

        return maxLevel;
    }

    public SSRes.FlightModeWeaponList GetFlightModeWeapon(uint dwWeaponID)
    {
        foreach (SSRes.FlightModeWeaponList weapon in m_FlightModeWeaponList)
        {
            if (weapon.dwWeaponID == dwWeaponID)
            {
                return weapon;
            }
        }

        Debug.LogError("WeaponList of WeaponID " + dwWeaponID + " not config");
        return null;
    }

    /// <summary>
    /// Returns the raw szPrefab bytes, not a decoded string, or null when the weapon and
    /// bullet-show level pair is missing.
    /// </summary>
    public byte[] GetFlightModeWeaponBulletShow(uint dwWeaponID, uint dwBulletShowLevel)
    {
        if (m_FlightModeWeaponBulletShow.ContainsKey(dwWeaponID) && m_FlightModeWeaponBulletShow[dwWeaponID].ContainsKey(dwBulletShowLevel))
        {
            return m_FlightModeWeaponBulletShow[dwWeaponID][dwBulletShowLevel].szPrefab;
        }

        return null;
    }

    /// <summary>
    /// Levels are counted from 0, so a car with rows for levels 0..5 reports 5. An unknown car
    /// reports 0.
    /// </summary>
    public uint GetRCarMaxLevel(uint dwCarID)
    {
        uint maxLevel = 0;
        if (m_RCarLevelData.ContainsKey(dwCarID) && m_RCarLevelData[dwCarID].Count > 0)
        {
            maxLevel = (uint)(m_RCarLevelData[dwCarID].Count - 1);
        }

        return maxLevel;
    }

    public SSRes.RCarLevelCfg GetRCarLevelInfo(uint dwCarID, uint dwLevel)
    {
        if (m_RCarLevelData.ContainsKey(dwCarID) && m_RCarLevelData[dwCarID].ContainsKey(dwLevel))
        {
            return m_RCarLevelData[dwCarID][dwLevel];
        }

        return null;
    }

    /// <summary>
    /// Counts the levels from 1 up to the smaller of dwLevel and the max level at which the chosen
    /// stat is higher than at the previous level. For example, speed values 10, 12, 12, 15 with
    /// dwLevel 3 count 2. Levels 0..max must all be present, or the indexers throw.
    /// </summary>
    public uint CalcRCarSkillPowerUpNum(uint dwCarID, MenuRefitting.SPERCARSKILLREADTYPE enmRCARInfoType, uint dwLevel)
    {
        uint powerUpNum = 0;
        if (m_RCarLevelData.ContainsKey(dwCarID) && m_RCarLevelData[dwCarID].Count > 0)
        {
            SSRes.RCarLevelCfg baseCfg = m_RCarLevelData[dwCarID][0];
            string skillUnit = StringUtility.UTF8BytesToString(ref baseCfg.szSkillUnit);
            // A skill unit text of level 0 containing "{-" makes smaller SkillPara1 values count
            // as upgrades in the SPECIALSKILL case.
            bool bDecreaseIsUp = skillUnit.Contains("{-");
            int maxLevel = m_RCarLevelData[dwCarID].Count - 1;
            uint checkLevel = maxLevel > dwLevel ? dwLevel : (uint)maxLevel;
            for (uint level = 1; level <= checkLevel; level++)
            {
                SSRes.RCarLevelCfg curCfg = m_RCarLevelData[dwCarID][level];
                SSRes.RCarLevelCfg prevCfg = m_RCarLevelData[dwCarID][level - 1];
                switch (enmRCARInfoType)
                {
                    case MenuRefitting.SPERCARSKILLREADTYPE.SPEED:
                        if (curCfg.fSpeedShow > prevCfg.fSpeedShow)
                            powerUpNum++;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.ACCEL:
                        if (curCfg.fAcclerateShow > prevCfg.fAcclerateShow)
                            powerUpNum++;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.GAS:
                        if (curCfg.fGasShow > prevCfg.fGasShow)
                            powerUpNum++;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.WEIGHT:
                        if (curCfg.fWeightShow > prevCfg.fWeightShow)
                            powerUpNum++;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.CHANGEROADSPEED:
                        if (curCfg.fChangeRoadSpeedShow > prevCfg.fChangeRoadSpeedShow)
                            powerUpNum++;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.EXTRAGOLDRATIO:
                        if (curCfg.dwExtraGoldRatio > prevCfg.dwExtraGoldRatio)
                            powerUpNum++;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.MILEGEEXTRASCORE:
                        if (curCfg.dwMilegeExtraScore > prevCfg.dwMilegeExtraScore)
                            powerUpNum++;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.SPECIALSKILL:
                        if (bDecreaseIsUp)
                        {
                            if (curCfg.dwSkillPara1 < prevCfg.dwSkillPara1)
                                powerUpNum++;
                        }
                        else if (curCfg.dwSkillPara1 > prevCfg.dwSkillPara1)
                        {
                            powerUpNum++;
                        }
                        break;
                }
            }
        }

        return powerUpNum;
    }//CalcRCarSkillPowerUpNum

    /// <summary>
    /// For the five stats after GAS, records level - 1 at the first step where the stat rises while
    /// the result is still 0. For example, weight values 5, 5, 5, 8 give 2. Speed, accel and gas
    /// always report 0.
    /// </summary>
    public uint GetRCarSkillUnLockLevel(uint dwCarID, MenuRefitting.SPERCARSKILLREADTYPE enmRCARInfoType)
    {
        uint unlockLevel = 0;
        if (m_RCarLevelData.ContainsKey(dwCarID) && m_RCarLevelData[dwCarID].Count > 0)
        {
            int maxLevel = m_RCarLevelData[dwCarID].Count - 1;
            for (uint level = 1; level <= maxLevel; level++)
            {
                SSRes.RCarLevelCfg curCfg = m_RCarLevelData[dwCarID][level];
                SSRes.RCarLevelCfg prevCfg = m_RCarLevelData[dwCarID][level - 1];
                switch (enmRCARInfoType)
                {
                    case MenuRefitting.SPERCARSKILLREADTYPE.SPEED:
                        unlockLevel = 0;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.ACCEL:
                        unlockLevel = 0;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.GAS:
                        unlockLevel = 0;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.WEIGHT:
                        if (curCfg.fWeightShow > prevCfg.fWeightShow && unlockLevel == 0)
                            unlockLevel = level - 1;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.CHANGEROADSPEED:
                        if (curCfg.fChangeRoadSpeedShow > prevCfg.fChangeRoadSpeedShow && unlockLevel == 0)
                            unlockLevel = level - 1;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.EXTRAGOLDRATIO:
                        if (curCfg.dwExtraGoldRatio > prevCfg.dwExtraGoldRatio && unlockLevel == 0)
                            unlockLevel = level - 1;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.MILEGEEXTRASCORE:
                        if (curCfg.dwMilegeExtraScore > prevCfg.dwMilegeExtraScore && unlockLevel == 0)
                            unlockLevel = level - 1;
                        break;
                    case MenuRefitting.SPERCARSKILLREADTYPE.SPECIALSKILL:
                        if (curCfg.dwSkillPara1 > prevCfg.dwSkillPara1 && unlockLevel == 0)
                            unlockLevel = level - 1;
                        break;
                }
            }
        }

        return unlockLevel;
    }//GetRCarSkillUnLockLevel

    public uint GetRCarSpecialSkillId(uint dwCarID)
    {
        uint skillID = 0;
        if (m_RCarLevelData.ContainsKey(dwCarID))
        {
            skillID = m_RCarLevelData[dwCarID][0].bSkillID;
        }

        return skillID;
    }

    /// <summary>
    /// Sums the chosen bonus over every level row of the racer. iSkillType 0..6 picks the field,
    /// and other values add 0. The total therefore reflects all levels, not one level.
    /// </summary>
    public int CalcRacerLevelMaxVal(uint dwRacerID, int iSkillType)
    {
        int total = 0;
        for (int iIndex = 0; iIndex < m_RacerLevelData.Count; iIndex++)
        {
            SSRes.RacerLevel racerLevel = m_RacerLevelData[iIndex];
            if (dwRacerID == racerLevel.dwRacerID)
            {
                int value = 0;
                switch (iSkillType)
                {
                    case 0:
                        value = racerLevel.iAddShootBonusScoreRatio;
                        break;
                    case 1:
                        value = racerLevel.iAddSuperJetExtraTime;
                        break;
                    case 2:
                        value = racerLevel.iAddMagnetExtraTime;
                        break;
                    case 3:
                        value = racerLevel.iAddEnergyBombBonusScoreRatio;
                        break;
                    case 4:
                        value = racerLevel.iAddInvisibleExtraTime;
                        break;
                    case 5:
                        value = racerLevel.iAddScoreBonusRatio;
                        break;
                    case 6:
                        value = racerLevel.iAddExpBonusRatio;
                        break;
                }
                total += value;
            }
        }

        return total;
    }

    public SSRes.RacerLevel GetRacerLevelInfo(uint dwRacerID, byte bLevel)
    {
        for (int iIndex = 0; iIndex < m_RacerLevelData.Count; iIndex++)
        {
            SSRes.RacerLevel racerLevel = m_RacerLevelData[iIndex];
            if (dwRacerID == racerLevel.dwRacerID && bLevel == racerLevel.bLevel)
            {
                return racerLevel;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns -1 when the racer has no level rows, so 0 is a valid level.
    /// </summary>
    public int GetRacerMaxLevel(uint dwRacerID)
    {
        int maxLevel = -1;
        for (int iIndex = 0; iIndex < m_RacerLevelData.Count; iIndex++)
        {
            SSRes.RacerLevel racerLevel = m_RacerLevelData[iIndex];
            if (dwRacerID == racerLevel.dwRacerID && racerLevel.bLevel > maxLevel)
            {
                maxLevel = racerLevel.bLevel;
            }
        }

        return maxLevel;
    }

    public SSRes.ItemParam GetItemParam(uint itemID)
    {
        if (m_ItemData.ContainsKey(itemID))
            return m_ItemData[itemID];

        return null;
    }

    public SSRes.Thing GetThing(uint ID)
    {
        if (m_ThingData.ContainsKey(ID))
            return m_ThingData[ID];

        return null;
    }

    public SSRes.Tip GetTip(uint ID)
    {
        if (mTips.ContainsKey(ID))
            return mTips[ID];

        return null;
    }

    public SSRes.AchievementCfg GetAchievement(uint ID)
    {
        if (mAchievementCfg.ContainsKey(ID))
            return mAchievementCfg[ID];

        return null;
    }

    public bool IsSuccessfulTip(uint ID)
    {
        if (mTips.ContainsKey(ID))
            return mTips[ID].chSuccess > 0;

        return false;
    }

    /// <summary>
    /// The text comes from localization under "TipsFormat_&lt;ID&gt;", not from the Tip table. An
    /// empty string is returned when the key is absent.
    /// </summary>
    public string GetTipFormat(uint ID)
    {
        string key = "TipsFormat_" + ID;
        if (Localization.instance.IsKeyValid(key))
        {
            return Localization.instance.Get(key);
        }

        return string.Empty;
    }

    /// <summary>
    /// Binary search for Exp + 1 in the sorted minimum-experience table gives the level directly.
    /// With {0, 100, 300}: Exp 0 searches for 1, misses, and its insertion point gives level 1. Exp
    /// 99 finds 100 at index 1, which is level 1. Exp 100 searches for 101, whose insertion point
    /// gives level 2. Exp 300 gives level 3.
    /// </summary>
    public int CalcLevel(long Exp)
    {
        int level = Array.BinarySearch(mExpData, Exp + 1);
        if (level < 0)
        {
            level = ~level;
        }

        return level;
    }

    /// <summary>
    /// Returns the minimum experience of a one-based level, for example level 2 returns 100 with
    /// the table above. Levels outside 1..Length return -1.
    /// </summary>
    public long GetExp(int Level)
    {
        if (Level > 0 && Level <= mExpData.Length)
        {
            return mExpData[Level - 1];
        }

        return -1;
    }

    public string GetShareDataTitle(uint ID)
    {
        if (m_ShareData.ContainsKey(ID))
        {
            return StringUtility.UTF8BytesToString(ref m_ShareData[ID].szTitle);
        }

        return string.Empty;
    }

    public string GetShareDataContent(uint ID)
    {
        if (m_ShareData.ContainsKey(ID))
        {
            return StringUtility.UTF8BytesToString(ref m_ShareData[ID].szContent);
        }

        return string.Empty;
    }

    public SSRes.ShareDataConfig GetShareDataConfig(uint ID)
    {
        SSRes.ShareDataConfig config = null;
        if (m_ShareData.TryGetValue(ID, out config))
        {
            return config;
        }

        return null;
    }

    /// <summary>
    /// The value names double as PlayerPrefs version keys, cached file names, UpdateList keys and
    /// localization keys, so renaming a value orphans the stored data. GetNetTaskType loops from 0
    /// to count, so new values must be added before count.
    /// </summary>
    public enum NetTaskType
    {
        none=-1,
        accelCurves=0,
        expData=1,
        vehicleParam=2,
        racerParam=3,
        itemParam=4,
        commodity=5,
        thing=6,
        tips=7,
        achievementCfg=8,
        shareData=9,
        racerLevel=10,
        androidadaptcfg=11,
        languageCfg=12,
        redpointcfg=13,
        RCarLevel=14,                          //赛车等级信息 
        FlightModeWeaponLevel=15,          //漂移技能武器等级
        FlightModeWeaponList=16,          //漂移技能武器列表
        FlightModeWeaponNpc=17,          //NPC技能武器列表
        FlightModeEvent=18,          // 漂移技能事件配置
        FlightModeBoss=19,          // 漂移技能Boss配置
        FlightModeMecha=20,         // 漂移技能炮台配置
        FlightModePickItem=21,         // 漂移技能道具配置
        StationFormation=22,         // 漂移技能随机阵型组配置
        StationBaseFormation=23,         // 漂移技能随机阵型基础配置
        Talks=24,                   // 好友对话配置

        ///////////////////
        count,
    }

    /// <summary>
    /// Creates a descriptor with the given version when none exists for the type. An existing
    /// descriptor only has its URL replaced, and its curVersion is kept.
    /// </summary>
    private void UpdateConfigUrlAndVersion(NetTaskType type, string url, uint version)
    {
        string key = type.ToString();

        if (false == mDownloadConfigs.ContainsKey(key))
            mDownloadConfigs[key] = new DownloadCfg(url, type, version);
        else
            mDownloadConfigs[key].url = url;
    }//UpdateConfigUrlAndVersion

    /// <summary>
    /// One downloadable table: where to fetch it and which version is currently loaded. The
    /// two-argument constructor takes the version from PlayerPrefs.
    /// </summary>
    private class DownloadCfg
    {
        public string url;
        public NetTaskType type;
        public uint curVersion;

        public DownloadCfg(string _url, NetTaskType _type)
        {
            url = _url;
            type = _type;
            curVersion = GetFileVersion( type );
        }//DownloadCfg

        public DownloadCfg(string _url, NetTaskType _type, UInt32 version)
        {
            url = _url;
            type = _type;
            curVersion = version;
        }//DownloadCfg

    }//DownloadCfg

    /// <summary>
    /// Each UpdateList line holds a type name and a URL separated by a tab; lines starting with
    /// "//" are skipped. Names that match no NetTaskType value are still stored, with type none. A
    /// repeated name replaces the earlier entry.
    /// </summary>
    public void InitConfigFileList()
    {
        TextAsset ta = Resources.Load("LocalConfig/UpdateList") as TextAsset;
        char[] cTokenSeparator = new char[] { '\n' };
        string[] tokens = ta.text.Split(cTokenSeparator);
        Resources.UnloadAsset(ta);
        int iLength = tokens.Length;
        for (int iIndex = 0; iIndex < iLength; iIndex++)
        {
            if (tokens[iIndex].StartsWith("//")) // is comment
            {
                continue;
            }

            char[] cTabSeparator = new char[] { '\t' };
            string[] subTokens = tokens[iIndex].Split(cTabSeparator);
            int iSubLength = subTokens.Length;
            if (!String.IsNullOrEmpty(subTokens[0]) &&
                iSubLength >= 2)
            {
                NetTaskType netTaskType = GetNetTaskType(subTokens[0]);
                mDownloadConfigs[subTokens[0]] = new DownloadCfg(subTokens[1], netTaskType);
            }
        }
    }//InitConfigFileList

    /// <summary>
    /// Linear match on enum value names, case-sensitive, returning none when nothing matches.
    /// </summary>
    private NetTaskType GetNetTaskType(string str)
    {
        for (int iIndex = 0; iIndex < (int)NetTaskType.count; iIndex ++)
        {
            if (str == ((NetTaskType)iIndex).ToString())
            {
                return (NetTaskType)iIndex;
            }
        }

        return NetTaskType.none;
    }

    /// <summary>
    /// Maps each server file type code to a NetTaskType and queues its download. Codes not listed
    /// here map to none and are still passed on. The bullet-show code is routed to the
    /// FlightModeWeaponNpc task, so its payload is parsed by FillFlightModeWeaponNpc.
    /// </summary>
    public static void CheckUpdateFile(byte fileNum, Protocol.CDNFileInfo[] cdnFileInfos)
    {
        for (int i = 0; i < fileNum; ++i)
        {
            Protocol.CDNFileInfo fileInfo = cdnFileInfos[i];

            NetTaskType type = NetTaskType.none;
            if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_COMMODITY)
            {
                type = NetTaskType.commodity;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_VEHICLEPARAM)
            {
                type = NetTaskType.vehicleParam;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_ANDROIDADAPTCFG)
            {
                type = NetTaskType.androidadaptcfg;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_LANGUAGECFG)
            {
                type = NetTaskType.languageCfg;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_RACERLEVEL)
            {
                type = NetTaskType.racerLevel;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_RCarLEVEL)
            {
                type = NetTaskType.RCarLevel;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_REDPOINTCFG)
            {
                type = NetTaskType.redpointcfg;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_FLIGHTMODEWEPONLEVEL)
            {
                type = NetTaskType.FlightModeWeaponLevel;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_FLIGHTMODEWEPONLIST)
            {
                type = NetTaskType.FlightModeWeaponList;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_FLIGHTMODEWEPONBULLETSHOW)
            {
                type = NetTaskType.FlightModeWeaponNpc;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_FLIGHTMODEEVENT)
            {
                type = NetTaskType.FlightModeEvent;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_FLIGHTMODEBOSS)
            {
                type = NetTaskType.FlightModeBoss;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_FLIGHTMODEMECHA)
            {
                type = NetTaskType.FlightModeMecha;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_FLIGHTMODEPICKITEM)
            {
                type = NetTaskType.FlightModePickItem;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_STATIONFORMATION)
            {
                type = NetTaskType.StationFormation;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_STATIONBASEFORMATION)
            {
                type = NetTaskType.StationBaseFormation;
            }
            else if (fileInfo.bType == (sbyte)Protocol.GameConfigType.GAME_CONFIG_TALKS)
            {
                type = NetTaskType.Talks;
            }
   

            CheckFileAndUpdate(type, fileInfo.dwVersion, StringUtility.UTF8BytesToString(ref fileInfo.szURL));
        }
    }

    public static void CheckUpdateFile(Protocol.CSResLoginPara loginRes)
    {
        CheckUpdateFile(loginRes.bNeedUpdateCDNFileNum, loginRes.astCDNFileInfo);
    }

    /// <summary>
    /// Records the server URL and queues a download of that version without comparing it to the
    /// loaded one. It does nothing when the profile singleton is not available.
    /// </summary>
    public static void CheckFileAndUpdate(NetTaskType type, UInt32 dwCurVersion, string url)
    {
        ssPlayerProfile playerProfile = ssPlayerProfile.Instance;
        if (ReferenceEquals(playerProfile, null))
        {
            return;
        }

        playerProfile.UpdateConfigUrlAndVersion(type, url, dwCurVersion);
        DownloadCfg cfg = playerProfile.mDownloadConfigs[type.ToString()];
        playerProfile.RequestDownConfig(cfg.url, cfg.type, dwCurVersion);
    }//End CheckFileAndUpdate

    /// <summary>
    /// Stores the uint as an int, and GetFileVersion casts it back. The unchecked casts keep all 32
    /// bits, so a value above int.MaxValue survives the round trip.
    /// </summary>
    public static void setFileVersion(NetTaskType type, UInt32 dwCurVersion)
    {
        PlayerPrefs.SetInt(type.ToString(), (int)dwCurVersion);
    }

    public static UInt32 GetFileVersion(NetTaskType type)
    {
        return (UInt32)PlayerPrefs.GetInt(type.ToString(), 0);
    }

    /// <summary>
    /// False for types without a descriptor or when the loaded version already equals dwCurVersion.
    /// </summary>
    public bool isFileNeedUpdate(NetTaskType type, UInt32 dwCurVersion)
    {
        string key = type.ToString();
        if (false == mDownloadConfigs.ContainsKey(key))
        {
            return false;
        }

        if (mDownloadConfigs[key].curVersion == dwCurVersion)
        {
            return false;
        }

        return true;
    }//isFileNeedUpdate


    /// <summary>
    /// Picks the key field by the runtime type name. Any type not listed gets key 0, so
    /// FillData&lt;T&gt; would collapse all its rows onto one entry.
    /// </summary>
    private UInt32 GetRealID(tsf4g_csharp_interface item)
    {
        UInt32 id = 0;
        switch (item.GetType().ToString())
        {
            case "SSRes.Thing":
                id = (UInt32)(item as SSRes.Thing).iID;
                break;
            case "SSRes.Commodity":
                id = (UInt32)(item as SSRes.Commodity).iID;
                break;
            case "SSRes.VehicleParam":
                id = (UInt32)(item as SSRes.VehicleParam).iVehicleID;
                break;
            case "SSRes.ItemParam":
                id = (UInt32)(item as SSRes.ItemParam).iItemID;
                break;
            case "SSRes.Tip":
                id = (UInt32)(item as SSRes.Tip).iID;
                break;
            case "SSRes.AchievementCfg":
                id = (item as SSRes.AchievementCfg).wID;
                break;
            case "SSRes.ShareDataConfig":
                id = (UInt32)(item as SSRes.ShareDataConfig).iID;
                break;
            default:
                id = 0;
                break;
        }

        return id;
    }

    /// <summary>
    /// Generic table refill used for downloaded buffers. It clears the target, and a later row with
    /// the same ID overwrites an earlier one.
    /// </summary>
    void FillData<T>(ref Dictionary<uint, T> list, ref byte[] data) where T : tsf4g_csharp_interface, new()
    {
        list.Clear();
        T[] items = ResourceManager.GetTDRData<T>(data);
        foreach( T item in items )
        {
            list[GetRealID(item as tsf4g_csharp_interface)] = item;
        }
    }

    /// <summary>
    /// Model keys are stored in lower case, which is the form GetAndroidAdaptCfg matches against.
    /// </summary>
    void FillAndroidAdaptCfg(byte[] data)
    {
        AndroidAdaptCfg[] items = ResourceManager.GetTDRData<AndroidAdaptCfg>(data);
        mAndroidAdaptCfg.Clear();
        foreach (AndroidAdaptCfg item in items)
        {
            mAndroidAdaptCfg[StringUtility.UTF8BytesToString(ref item.szModel).ToLower()] = item;
        }
    }

    /// <summary>
    /// Routes a downloaded or cached buffer to its parser. accelCurves and expData are accepted but
    /// ignored, and types with no case, such as racerParam and languageCfg, are ignored as well.
    /// </summary>
    void FillData(ref byte[] data, NetTaskType type)
    {
        switch (type)
        {
            case NetTaskType.accelCurves:
                break;
            case NetTaskType.achievementCfg:
                FillData<SSRes.AchievementCfg>(ref mAchievementCfg, ref data);
                break;
            case NetTaskType.commodity:
                FillData<SSRes.Commodity>(ref m_CommodityData, ref data);
                break;
            case NetTaskType.expData:
                break;
            case NetTaskType.itemParam:
                FillData<SSRes.ItemParam>(ref m_ItemData, ref data);
                break;
            case NetTaskType.racerLevel:
                FillRacerLevelData(ref m_RacerLevelData, data);
                break;
            case NetTaskType.shareData:
                FillData<SSRes.ShareDataConfig>(ref m_ShareData, ref data);
                break;
            case NetTaskType.thing:
                FillData<SSRes.Thing>(ref m_ThingData, ref data);
                break;
            case NetTaskType.tips:
                FillData<SSRes.Tip>(ref mTips, ref data);
                break;
            case NetTaskType.vehicleParam:
                FillData<SSRes.VehicleParam>(ref m_VehicleData, ref data);
                break;
            case NetTaskType.androidadaptcfg:
                FillAndroidAdaptCfg(data);
                break;
            case NetTaskType.redpointcfg:
                FillRedPointCfg(data);
                break;
            case NetTaskType.RCarLevel:
                FillRCarLevelData(data);
                break;
            
            case NetTaskType.FlightModeWeaponLevel:
                FillFlightModeWeaponLevel(data);
                break;
            case NetTaskType.FlightModeWeaponList:
                FillFlightModeWeaponList(data);
                break;
            case NetTaskType.FlightModeWeaponNpc:
                FillFlightModeWeaponNpc(data);
                break;
            
            case NetTaskType.FlightModeEvent:
                FillFlightModeEvent(data);
                break;
            case NetTaskType.FlightModeBoss:
                FillFlightBossCfg(data);
                break;
            case NetTaskType.FlightModeMecha:
                FillFlightModeMechaCfg(data);
                break;
            case NetTaskType.FlightModePickItem:
                FillFlightModePickItemCfg(data);
                break;
            case NetTaskType.StationFormation:
                FillStationFormation(data);
                break;
            case NetTaskType.StationBaseFormation:
                FillStationBaseFormation(data);
                break;
            case NetTaskType.Talks:
                FillTalks(data);
                break;
		}
    }//FillData

    /// <summary>
    /// Handles one finished download. The buffer is parsed and cached under
    /// Config/&lt;language&gt;, and the version is recorded only if the save succeeds. Language
    /// files go to Localization instead. The in-progress flag is cleared and the loading UI
    /// released in every case.
    /// </summary>
    void OnDownloadSucess(WWWRequestHandle handler)
    {
        byte[] data = handler.RetainAsBytes();
        // A payload of one byte or less, or a URL no longer queued, leaves the task in netTasks.
        // Update then requests it again on a later frame, because the in-progress flag is cleared
        // below.
        if (data.Length > 1 && netTasks.ContainsKey(handler.url))
        {
            NetTask task = netTasks[handler.url];
            ssLogger.Log("SuccessDownLoad" + handler.url);
            if (task.type != NetTaskType.languageCfg)
            {
                FillData(ref data, task.type);
                // The parsed data is already live here. A failed save only leaves the stored
                // version unchanged, so the same version is downloaded again on the next check.
                if (Utility.SaveFile("Config/"+Localization.instance.currentLanguage, task.type.ToString() + ".bytes", data))
                {
                    mDownloadConfigs[task.type.ToString()].curVersion = task.version;
                    setFileVersion(task.type, task.version);
                    if (ViewGarage.Instance != null)
                    {
                        ViewGarage.Instance.SendMessage("ConfigUpdate", task.type, SendMessageOptions.DontRequireReceiver);
                    }
                }

                // Runs after every non-language download, because the refreshed table may have
                // been Thing data.
                InitRacerParam();
            }
            else // language configfiles
            {
                Localization.SaveAndLoadLanguage(data,Localization.instance.currentLanguage, (int)task.version);
                UpgradeGuideConfig.Instance.Reset();
            }

            netTasks.Remove(handler.url);
        }
        handler.Release();
        bNetTaskInProgress = false;

        // 无论如何，销毁loading界面
        MenuLoading.ReleaseObject();
    }//OnDownloadSucess

    private bool bDisableProcessNetTask = false;
    /// <summary>
    /// Popup Retry: clears the block so Update requests the still-queued failed URL again.
    /// </summary>
    void RetryDownloading()
    {
        bDisableProcessNetTask = false;
        FailedNetTask = null;
    }//RetryDownloading

    /// <summary>
    /// Popup Cancel: drops the failed URL from the queue so other downloads can proceed.
    /// </summary>
    void CancelFailedNetTask()
    {
        bDisableProcessNetTask = false;
        netTasks.Remove(FailedNetTask);
        FailedNetTask = null;
    }//CancelFailedNetTask

    private string FailedNetTask = null;
    /// <summary>
    /// Blocks the queue until the player answers the Retry/Cancel popup. When a popup is already
    /// open, the retry happens at once instead. The failed task is never removed here.
    /// </summary>
    void OnDownloadFailed(WWWRequestHandle handler)
    {
        NGUIDebug.Log("Download " + handler.url + " Failed: " + handler.error);
        bDisableProcessNetTask = true;
        bNetTaskInProgress = false;
        FailedNetTask = handler.url;
        MenuLoading.ReleaseObject();
        if (false == MenuPopUp.IsShow)
        {
            NetTask task = netTasks[handler.url];
            MenuPopUp.OverrideBtnKey("Retry", null);
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RetryDownloading, CancelFailedNetTask, Localization.instance.Get("DownloadingCfgErr"), Localization.instance.Get(task.type.ToString()));
            MenuPopUp.OverrideBtnKey(null, null);
        }
        else
        {
            RetryDownloading();
        }

        handler.Release();
    }//OnDownloadFailed

    /// <summary>
    /// Loads the config.
    /// </summary>
    public void LoadConfig()
    {
        // Priority for each table: the cached Config/<language> file, then a queued download when
        // the URL is longer than six characters, then the bundled resource with the stored version
        // reset to 0. Types with no case in the switch below get no bundled load, but their
        // version is still reset.
        foreach (DownloadCfg cfg in mDownloadConfigs.Values)
        {
            if (cfg.type == NetTaskType.languageCfg)
                continue;
            
            bool bLoadLocalSucc = LoadDataLocal(cfg);
            if (bLoadLocalSucc)
            { 
                continue;
            }

            if (cfg.url.Length > 6)
            {
                RequestDownConfig(cfg.url, cfg.type, cfg.curVersion);
            }
            else
            {
                switch (cfg.type)
                {
                    case NetTaskType.commodity:
                        LoadCommodity();
                        break;

                    case NetTaskType.vehicleParam:
                        LoadVehicleParam();
                        break;
                    
                    case NetTaskType.androidadaptcfg:
                        LoadAndroidAdaptCfg();
                        break;
                    
                    case NetTaskType.racerLevel:
                        LoadRacerLevel();
                        break;

                    case NetTaskType.redpointcfg:
                        LoadRedPointCfg();
                        break;

                    case NetTaskType.RCarLevel:
                        LoadRCarLevelData();
                        break;

                    case NetTaskType.FlightModeWeaponLevel:
                        LoadFlightModeWeaponLevel();
                        break;
                    
                    case NetTaskType.FlightModeWeaponList:
                        LoadFlightModeWeaponList();
                        break;

                    case NetTaskType.FlightModeWeaponNpc:
                        LoadFlightModeWeaponNpc();
                        break;

                    case NetTaskType.FlightModeEvent:
                        LoadFlightModeEvent();
                        break;
                    
                    case NetTaskType.FlightModeBoss:
                        LoadFlightBossCfg();
                        break;
                    
                    case NetTaskType.FlightModeMecha:
                        LoadFlightModeMechaCfg();
                        break;

                    case NetTaskType.FlightModePickItem:
                        LoadFlightModePickItemCfg();
                        break;

                    case NetTaskType.StationFormation:
                        LoadStationFormation();
                        break;

                    case NetTaskType.StationBaseFormation:
                        LoadStationBaseFormation();
                        break;

                    case NetTaskType.Talks:
                        LoadTalks();
                        break;
                }

                // Version 0 marks the data as bundled, so any server version other than 0 differs
                // from it.
                setFileVersion(cfg.type, 0);
            }
        }
    }//LoadConfig

    /// <summary>
    /// 装载本地数据
    /// </summary>
    public void LoadLocalConfig()
    {
        // Tables without a download path, loaded straight from the bundle or from saved skill
        // files. Thing, Tip, ItemParam and ShareData also have FillData cases, so a cached copy
        // can replace them during LoadConfig.
        LoadItemParam();
        LoadThing();
        LoadTips();
        LoadAchievementCfg();
        LoadShareDataConfig();
        LoadVehicleParamDeathMode();
        LoadVehicleSkillPara();
        LoadDFModeRacerSkillInfo();
        LoadFlightModeTrackCtrl();
        LoadFlightModeAttackItemCfg();
        LoadFlightModeWeaponBulletShow();
    }//LoadLocalConfig

    /// <summary>
    /// Reads Config/&lt;language&gt;/&lt;type&gt;.bytes and parses it when present. It returns true
    /// only if the file existed, even when parsing produced no rows.
    /// </summary>
    bool LoadDataLocal(DownloadCfg cfg)
    {
        // first we need to load it local
        string fileName = cfg.type.ToString() + ".bytes";
        byte[] data = Utility.ReadFile("Config/" +Localization.instance.currentLanguage, fileName);
        if (null != data)
        {
            FillData(ref data, cfg.type);
        }

        return null != data;
    }

	/// <summary>
    /// Update this instance.
    /// </summary>
    public void Update()
    {
        // Called each frame. When no download is running or blocked and a UI camera exists, it
        // starts the first queued URL and shows the loading screen. While a download runs, it
        // recreates the loading screen if something closed it.
        if (HasNetTask)
        {
            if (!bNetTaskInProgress && !bDisableProcessNetTask && null != ssGame.UICamera)
            {
                // The break means only the first key in enumeration order is requested per start.
                // The rest wait until the callback clears the in-progress flag.
                foreach( string key in netTasks.Keys )
                {
                    ssLogger.Log("Begin download " + key);
                    ResourceManager.Instance.RequestWWW(key, OnDownloadSucess, OnDownloadFailed, ThreadPriority.Normal, -1);

                    NetTask task = netTasks[key];
                    bNetTaskInProgress = true;
                    MenuLoading.Create(ssUtil.EmptyName, Localization.instance.Get("DownloadingCfg"), Localization.instance.Get(task.type.ToString()));
                    break;
                }
            }
            else if (bNetTaskInProgress && null != ssGame.UICamera && !MenuLoading.HasInstance())
            {
                // Reuses the first task's type name to title the recreated loading screen.
                foreach( string key in netTasks.Keys )
                {
                    NetTask task = netTasks[key];
                    MenuLoading.Create(ssUtil.EmptyName, Localization.instance.Get("DownloadingCfg"), Localization.instance.Get(task.type.ToString()));
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Keyed by URL, so queuing the same URL again replaces the earlier task's type and version.
    /// </summary>
    protected void RequestDownConfig(string commodityurl, NetTaskType type, UInt32 version)
    {
        netTasks[commodityurl] = new NetTask(type, version);
    }

    ////////////////////////////////////////////////
    //                  保存体力技能数据                //

    public class NetTask
    {
        /// <summary>
        /// Type and version of a queued download. The version becomes the recorded file version
        /// once the downloaded data is saved.
        /// </summary>
        public NetTaskType type;
        public UInt32 version;

        public NetTask(NetTaskType _type, UInt32 _version)
        {
            type = _type;
            version = _version;
        }
    }//NetTask

    /// <summary>
    /// Keeps the server para in memory and writes it to Config/DFRacerSkill.bytes with endian
    /// swapping disabled, into a 1024-byte buffer. A pack error returns silently, leaving the
    /// in-memory copy updated but the file unchanged.
    /// </summary>
    public void SaveDFModeRacerSkillInfo(Protocol.CSResGetDFModeRacerSkillPara para)
    {
        m_DFModeRacerSkillInfo = para;
        byte[] pBuffer = new byte[1024];
        TdrWriteBuf writeBuf = new TdrWriteBuf(ref pBuffer, 1024);
        writeBuf.disableEndian();
        TdrError.ErrorType enRet = m_DFModeRacerSkillInfo.pack(ref writeBuf, 0);
        if (enRet != TdrError.ErrorType.TDR_NO_ERROR)
        {
            return;
        }

        if (!Utility.SaveFile("Config", "DFRacerSkill.bytes", writeBuf.getBeginPtr()))
        {
            ssLogger.LogWarning("Write DFRacerSkill.bytes Failed!!!");
        }
    }//SaveDFModeRacerSkillInfo

    /// <summary>
    /// 装载漂移体力数据
    /// </summary>
    private void LoadDFModeRacerSkillInfo()
    {
        // Starts from null, so a missing or unreadable file leaves no racer-skill data.
        m_DFModeRacerSkillInfo = null;
        byte[] data = null;
        // Load RacerSkill info from local disk if exist
        data = Utility.ReadFile("Config", "DFRacerSkill.bytes");
        if (data != null)
        {
            m_DFModeRacerSkillInfo = new Protocol.CSResGetDFModeRacerSkillPara();
            m_DFModeRacerSkillInfo.construct();
            TdrReadBuf readBuf = new TdrReadBuf();
            // This matches pack, which disables the endian swap too, so the saved files can be
            // read back.
            readBuf.disableEndian();
            readBuf.set(ref data, data.Length);
            TdrError.ErrorType enRet = m_DFModeRacerSkillInfo.unpack(ref readBuf, 0);
            if (enRet != TdrError.ErrorType.TDR_NO_ERROR)
            {
                ssLogger.LogWarning("DFRacerSkill Failed!!!");
                m_DFModeRacerSkillInfo = null;
                return;
            }
        }
    }//LoadDFModeRacerSkillInfo

    //                  保存体力技能数据                //
    ////////////////////////////////////////////////


    ////////////////////////////////////////////////
    //                  保存技能数据                //

    public void SaveVehicleSkillPara(Protocol.CSResGetVehicleDefSkillInfoPara para)
    {
        m_VehicleDefSkillInfoPara = para;
        byte[] pBuffer = new byte[1024];
        TdrWriteBuf writeBuf = new TdrWriteBuf(ref pBuffer, 1024);
        writeBuf.disableEndian();
        TdrError.ErrorType enRet = m_VehicleDefSkillInfoPara.pack(ref writeBuf, 0);
        if (enRet != TdrError.ErrorType.TDR_NO_ERROR)
        {
            return;
        }

        if (!Utility.SaveFile("Config", "VehicleSkill.bytes", writeBuf.getBeginPtr()))
        { 
            ssLogger.LogWarning("Write VehicleSkill.bytes Failed!!!");
        }
    }//SaveVehicleSkillPara

    /// <summary>
    /// 装载车体技能数据
    /// </summary>
    public bool LoadVehicleSkillPara()
    {
        // Same file format as SaveVehicleSkillPara. It returns true only when the file exists and
        // unpacks without error; otherwise the field stays null.
        m_VehicleDefSkillInfoPara = null;
        byte[] data = null;
        // Load RacerSkill info from local disk if exist
        data = Utility.ReadFile("Config", "VehicleSkill.bytes");
        bool bLoadSucceed = false;
        if (data != null)
        {
            m_VehicleDefSkillInfoPara = new Protocol.CSResGetVehicleDefSkillInfoPara();
            m_VehicleDefSkillInfoPara.construct();
            TdrReadBuf readBuf = new TdrReadBuf();
            readBuf.disableEndian();
            readBuf.set(ref data, data.Length);
            TdrError.ErrorType enRet = m_VehicleDefSkillInfoPara.unpack(ref readBuf, 0);
            if (enRet != TdrError.ErrorType.TDR_NO_ERROR)
            {
                ssLogger.LogWarning("VehicleSkill Failed!!!");
                m_VehicleDefSkillInfoPara = null;
                bLoadSucceed = false;
            }
            else
            {
                bLoadSucceed = true;
            }
        }
        return bLoadSucceed;
    }//LoadVehicleSkillPara

    /// <summary>
    /// Linear scan over the first wNum entries for the vehicle ID. It returns null when the profile
    /// or the skill data is missing or no entry matches.
    /// </summary>
    public static Protocol.ActivityVehicleSkillInfo GetVehicleSkillInfo(uint vehicleID)
    {
        ssPlayerProfile profile = Instance;
        if (profile!=null&&profile.m_VehicleDefSkillInfoPara!=null)
        {
            Protocol.VehicleSkillInfoArray skillArray = profile.m_VehicleDefSkillInfoPara.stVehicleSkillInfoArray;
            for (int index = 0; index < skillArray.wNum; ++index)
            {
                Protocol.ActivityVehicleSkillInfo info = skillArray.astVehicleSkillInfo[index];
                if (info.dwVehicleID == vehicleID)
                {
                    return info;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// The icon key is localized only for skill IDs 1..21; other IDs keep "VehicleSkillDefault".
    /// The description format is chosen by skill ID, with parameter scaling shown in the cases
    /// below.
    /// </summary>
    public static void GetVehicleSkillDesc(Protocol.VehicleSkill skill, ref string skillDesc, ref string skillIconName)
    {
        skillIconName = "VehicleSkillDefault";
        Localization loc = Localization.instance;
        if (skill.wID > 0 && skill.wID < 22)
        {
            skillIconName = loc.Get("VehicleSkillIcon_" + skill.wID);
        }
        switch (skill.wID)
        {
            // Two parameters in thousandths with two decimals, for example iPara1 1500 becomes
            // "1.50".
            case 8:
            case 10:
                {
                    string strFmt = loc.Get("VehicleSkill_" + skill.wID);
                    string strPara1 = (skill.iPara1 * 0.001f).ToString("f2");
                    string strPara2 = (skill.iPara2 * 0.001f).ToString("f2");
                    skillDesc = string.Format(strFmt, strPara1, strPara2);
                }
                break;
            // One parameter in thousandths with two decimals, for example 250 becomes "0.25".
            case 4:
            case 7:
            case 9:
                {
                    string strFmt = loc.Get("VehicleSkill_" + skill.wID);
                    string strPara = (skill.iPara1 * 0.001f).ToString("f2");
                    skillDesc = string.Format(strFmt, strPara);
                }
                break;
            // One parameter in tenths with one decimal, for example 25 becomes "2.5".
            default:
                {
                    skillDesc = loc.Get("VehicleSkill_" + skill.wID);
                    skillDesc = string.Format(skillDesc, (skill.iPara1 / 10f).ToString("f1"));
                }
                break;
        }
    }//GetVehicleSkillDesc

    //                  保存技能数据                //
    ////////////////////////////////////////////////

    /// <summary>
    /// 获取Boss配置
    /// </summary>
    public FlightModeBoss GetBossConfig(uint bossID)
    {
        if (m_FlightModeBossCfg.ContainsKey(bossID) )
            return m_FlightModeBossCfg[bossID];

        return null;
    }

    ////////////////////////////////////////////////
    //                  服务器替换配置                //

    /// <summary>
    /// 所有数据配置都已经装载完毕
    /// </summary>
    public void ReplaceAllBossCfgInStartGame(Protocol.StartGameData StartGameDataParam ) 
    {
        // Overwrites loaded boss, attack-item, mecha and drop-item rows in place with the per-game
        // server values. The changes last until those tables are reloaded. Nothing is changed when
        // the start data carries no DF mode info.
        if (StartGameDataParam == null || StartGameDataParam.bHasDFModeInfo <= 0 || StartGameDataParam.stDFModeInfo == null )
            return;
        
        // Boss配置
        if (StartGameDataParam.stDFModeInfo.dwBossNum >0)
        {
            foreach (Protocol.STBossInfo Info in StartGameDataParam.stDFModeInfo.astBossInfo)
            {
                if ( m_FlightModeBossCfg.ContainsKey(Info.dwBossID) )
                    ReplaceBossCfgBySeverData(m_FlightModeBossCfg[Info.dwBossID], Info);
            }
        }
         
        //道具配置
        foreach (KeyValuePair<uint, FlightModeAttackItem> pair in m_FlightModeAttackItemCfg)
        {
            // Items are classed by their current fields. HP items take the server recovery ratio
            // and count, damage items take the missile damage and count, and an item with both
            // ends up with the missile count.
            if (pair.Value.dwAddHP > 0)
            {
                pair.Value.dwAddHP = StartGameDataParam.stDFModeInfo.dwHPRecoveryRatio;
                pair.Value.dwMaxNumber = StartGameDataParam.stDFModeInfo.bMaxHPRecoveryGenNum;
            }

            if (pair.Value.dwDamage > 0)
            {
                pair.Value.dwDamage = StartGameDataParam.stDFModeInfo.dwOneMissileDamage;
                pair.Value.dwMaxNumber = StartGameDataParam.stDFModeInfo.bMaxMissileGenNum;
            }
        }

        // 炮台配置
        if( StartGameDataParam.stDFModeInfo.dwBossMechaNum > 0 ) 
        {
            foreach (Protocol.BossMechaInfo Info in StartGameDataParam.stDFModeInfo.astBossMechaInfo)
            {
               // Mecha rows are reached by position dwMechaID - 1, which relies on the mecha list
               // order matching the IDs. ReplaceMechaCfgBySeverData then checks that the IDs
               // agree.
               if (0 < Info.dwMechaID && Info.dwMechaID <= m_FlightModeMechaCfg.Count) 
               {
                   FlightModeMecha Mecha = Instance.m_FlightModeMechaCfg[(int)Info.dwMechaID - 1];
                   if (Mecha != null)
                       ReplaceMechaCfgBySeverData( Mecha, Info);
               }
            }
        }
        
        // 拾取道具配置
        if (StartGameDataParam.stDFModeInfo.dwDropItemNum > 0)
        {
            foreach (Protocol.DropItemInfo Info in StartGameDataParam.stDFModeInfo.astDropItemInfo)
            {
                if (m_FlightModePickItemCfg.ContainsKey(Info.dwDropItemID))
                {
                    FlightModePickItem DropItem = GetFlightModePickItemCfg(Info.dwDropItemID);
                    if (DropItem != null)
                        ReplaceDropItemInfoBySeverData(DropItem, Info);
                }
            }
        }
    }// ReplaceAllBossCfg

    /// <summary>
    /// Boss 信息
    /// </summary>
    /// <param name="ClientBossCfg"></param>
    /// <param name="SeverBossInfo"></param>
    private void ReplaceBossCfgBySeverData(FlightModeBoss ClientBossCfg, Protocol.STBossInfo SeverBossInfo ) 
    {
        // Copies server boss stats, scores, weapons, rewards, drops, timings and minion rows onto
        // the client row. Score and AssessTime are written by index, so those arrays must already
        // be long enough.
        if (ClientBossCfg != null && SeverBossInfo != null )
        {
            //客户端、服务器以客户端修改为准的数据
            // Boss    要用到
            ClientBossCfg.dwHP = SeverBossInfo.dwHP;
            ClientBossCfg.Score[0] = (int)SeverBossInfo.dwScore;
            ClientBossCfg.Score[1] = (int)SeverBossInfo.dwScore2;
            ClientBossCfg.Score[2] = (int)SeverBossInfo.dwScore3;
            // The weapon array is resized to the server's weapon count before copying the IDs.
            ClientBossCfg.Weapon = new int[SeverBossInfo.dwWeaponNum];
            for (uint i = 0; i < SeverBossInfo.dwWeaponNum; i++)
                ClientBossCfg.Weapon[i] = (int)SeverBossInfo.astWeaponParam[i].dwWeaponID;
            ClientBossCfg.dwBounsID = SeverBossInfo.dwBonusID;
            ClientBossCfg.dwBounsNum = SeverBossInfo.dwBonusNum;

            //服务器以服务器修改为准的数据
            ClientBossCfg.dwDropItemID = SeverBossInfo.dwDropItemID;
            ClientBossCfg.dwDropItemNumber = SeverBossInfo.dwItemNum;
            ClientBossCfg.dwDropItemProbability = SeverBossInfo.dwProbability;       
            ClientBossCfg.AssessTime[0] = (uint)SeverBossInfo.AssessTime[0];
            ClientBossCfg.AssessTime[1] = (uint)SeverBossInfo.AssessTime[1];
            ClientBossCfg.wMinionRowNum = SeverBossInfo.wMinionRowNum;
            // The station minion row count takes the same server value as wMinionRowNum.
            ClientBossCfg.wStationMinionRowNum = SeverBossInfo.wMinionRowNum;
            ClientBossCfg.dwBossRunAwayTime = SeverBossInfo.dwBossRunAwayTime;

            //BossBattleItem
            if (SeverBossInfo.bBossBattleItemNum > 0) 
            {
                int iLength = SeverBossInfo.bBossBattleItemNum;
                ClientBossCfg.BossBattleItem = new uint[iLength];
                ClientBossCfg.BossBattleItemFlushTime = new uint[iLength];
                ClientBossCfg.BossBattleItemMaxCount = new uint[iLength];
                for (int i = 0; i < iLength; i++)
                {
                    ClientBossCfg.BossBattleItem[i] = SeverBossInfo.astBossBattleItem[i].dwBossBattleItemID;
                    ClientBossCfg.BossBattleItemFlushTime[i] = SeverBossInfo.astBossBattleItem[i].dwFlushCDTime;
                    ClientBossCfg.BossBattleItemMaxCount[i] = SeverBossInfo.astBossBattleItem[i].wMaxCount;
                }

                // BossBattleItemProbability is not sent by the server, so a length mismatch with
                // the new item arrays is only logged.
                if ( ClientBossCfg.BossBattleItemProbability.Length != ClientBossCfg.BossBattleItem.Length)
                {
                    ssLogger.LogWarning("AttackBossItemCfg Failed!!!");
                }
            }
        }
    }

    private void ReplaceMechaCfgBySeverData(FlightModeMecha ClientMechaCfg, Protocol.BossMechaInfo SeverMechaInfo)
    {
        // The copy is skipped unless the mecha IDs agree, so a mismatched list position cannot
        // overwrite another mecha.
        if (ClientMechaCfg != null && SeverMechaInfo != null && ClientMechaCfg.dwMechaID == SeverMechaInfo.dwMechaID )
        {
            //服务器以服务器修改为准的数据
            ClientMechaCfg.dwHP = SeverMechaInfo.dwMechaHP;
            ClientMechaCfg.dwHitDamage = SeverMechaInfo.dwHitDamage;
            ClientMechaCfg.iSpeed = SeverMechaInfo.iSpeed;
            ClientMechaCfg.iAcceleration = SeverMechaInfo.iAcceleration;
            ClientMechaCfg.iWeapon = SeverMechaInfo.iWeapon;
            ClientMechaCfg.iScore = SeverMechaInfo.iScore;
            ClientMechaCfg.dwDropItemID = SeverMechaInfo.dwDropItemID;
            ClientMechaCfg.dwDropItemNumber = SeverMechaInfo.dwDropItemNumber;
            ClientMechaCfg.dwDropItemProbability = SeverMechaInfo.dwDropItemProbability;
            ClientMechaCfg.iShootStateTime = SeverMechaInfo.iShootStateTime;
            ClientMechaCfg.iShootTime = SeverMechaInfo.iShootTime;
            ClientMechaCfg.iMaxDelayTime = SeverMechaInfo.iMaxDelayTime;

            // 单个炮台得分配置 每次得分需要用到，这里保存备用
            if (0 < ClientMechaCfg.dwMechaID && ClientMechaCfg.dwMechaID <= m_FlightModeMechaScoreCfg.Length)
            {
                // Keeps the score array used for scoring in step with the overridden iScore.
                m_FlightModeMechaScoreCfg[ClientMechaCfg.dwMechaID - 1].Value = SeverMechaInfo.iScore;
            }
        }
    }

    private void ReplaceDropItemInfoBySeverData(FlightModePickItem ClientDropItemInfo, Protocol.DropItemInfo SeverDropItemInfo)
    {
        // Only score and treasure-chest values are overridden, and only when the item IDs agree.
        if (ClientDropItemInfo != null && SeverDropItemInfo != null && ClientDropItemInfo.dwItemID == SeverDropItemInfo.dwDropItemID)
        {
            //服务器以服务器修改为准的数据
            ClientDropItemInfo.dwScore = SeverDropItemInfo.dwScore;
            ClientDropItemInfo.dwTreasureChest = SeverDropItemInfo.dwTreasureChest;
        }
    }

    //                  服务器替换配置                //
    ////////////////////////////////////////////////
}//ssPlayerProfile
