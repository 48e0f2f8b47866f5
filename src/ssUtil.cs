using System;
using System.Collections;
using System.Globalization;
using System.IO;
using UnityEngine;
using Protocol;

/// <summary>
/// Game-wide helpers: flag bits from the server, server time, texts for times, awards and
/// prices, file and object chores.
/// </summary>
public class ssUtil
{
    public enum PortraitStatus { PortraitNone, PortraitDone }

    public static readonly Vector3 ZeroVect = new Vector3(0f, 0f, 0f);
    public static readonly Vector3 OneVect = new Vector3(1f, 1f, 1f);
    public static readonly Quaternion IdentityQuat = Quaternion.identity;
    public static readonly string EmptyName = string.Empty;

    /// <summary>
    /// 1970-01-01 UTC in local time: the zero of the server's second counts.
    /// </summary>
    public static readonly DateTime InitTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).ToLocalTime();

    /// <summary>
    /// Bits of features the server has switched off (bit n = ENMCLIENTTAGCLOSETTYPE n), from the
    /// login reply.
    /// </summary>
    public static uint ClientCloseTag = 0;

    // Server seconds minus client seconds, set by RefreshServerTime.
    private static long mServerTimeOffset = 0;

    private const string PreparedKey = "PreparedForRun";

    #region first run
    /// <summary>
    /// True until PrepareForRun has finished once on this device.
    /// </summary>
    public static bool FirstRun
    {
        get { return PlayerPrefs.GetInt(PreparedKey, 0) == 0; }
    }

    /// <summary>
    /// Creates the folders the game keeps its caches in, reporting progress from 0 to 1 over the
    /// frames, then marks the first run done.
    /// </summary>
    public static IEnumerator PrepareForRun(FillEveryFrame progress)
    {
        string[] dirs = { "Config", "LocalConfig", "Pic", "StarRacePic", "NetImage" };
        for (int i = 0; i < dirs.Length; i++)
        {
            Directory.CreateDirectory(Path.Combine(Utility.streamingAssetsPath, dirs[i]));
            if (progress != null)
            {
                progress((i + 1) / (float)dirs.Length);
            }
            yield return null;
        }
        PlayerPrefs.SetInt(PreparedKey, 1);
    }
    #endregion

    #region flags
    public static bool CheckCloseTag(ENMCLIENTTAGCLOSETTYPE type)
    {
        return (ClientCloseTag & (1u << (int)type)) != 0;
    }

    public static void SetClostTag(ENMCLIENTTAGCLOSETTYPE type, bool bClose)
    {
        if (bClose)
        {
            ClientCloseTag |= 1u << (int)type;
        }
        else
        {
            ClientCloseTag &= ~(1u << (int)type);
        }
    }

    public static bool GetLoginFlagState(uint flag, ENMLoginFlagIdx idx)
    {
        return (flag & (1u << (int)idx)) != 0;
    }

    public static bool HasCertainInfo(uint flag, ENMENDGAMEFLAG idx)
    {
        return (flag & (1u << (int)idx)) != 0;
    }

    public static bool HasEnableFlag(uint opts, int idx)
    {
        return (opts & (1u << idx)) != 0;
    }

    public static bool HasBuffer(ulong bufferFlag, EBufferType type)
    {
        return type >= 0 && (bufferFlag & (1UL << (int)type)) != 0;
    }

    /// <summary>
    /// Whether the commodity carries the sale tag (bit n of dwSaleTag = tag n); false for none.
    /// </summary>
    public static bool CompareSaileTag(SSRes.Commodity commodity, SSRes.SaleTagType tag)
    {
        return commodity != null && CompareSaileTag(commodity.dwSaleTag, tag);
    }

    public static bool CompareSaileTag(uint saleTag, SSRes.SaleTagType tag)
    {
        return (saleTag & (1u << (int)tag)) != 0;
    }

    public static bool CompareItemVisibleTag(int visibleTag, SSRes.ItemVisibleTag tag)
    {
        return (visibleTag & (1 << (int)tag)) != 0;
    }

    /// <summary>
    /// WeChat- or QQ-exclusive goods show only to players signed in on that platform.
    /// </summary>
    public static bool CanShowThisPlatForm(uint saleTag)
    {
        if ((saleTag & (1u << SSRes.SSResMacros.ESTT_WX_EXCLUSIVE)) != 0 && WGPlatform.LastSelectedPlat != WGPlatform.ePlat.WXPLATID)
        {
            return false;
        }
        if ((saleTag & (1u << SSRes.SSResMacros.ESTT_QQ_EXCLUSIVE)) != 0 && WGPlatform.LastSelectedPlat != WGPlatform.ePlat.QQPLATID)
        {
            return false;
        }
        return true;
    }
    #endregion

    #region server replies
    /// <summary>
    /// Result 0 is success; another result is one when its tip row says so.
    /// </summary>
    public static bool IsSuccessfulResponse(PromptInfo info)
    {
        return info != null && (info.wID == 0 || ssPlayerProfile.Instance.IsSuccessfulTip(info.wID));
    }

    /// <summary>
    /// The localized tip of the result (TipsFormat_id) filled with the result's arguments.
    /// </summary>
    public static string GetTipsString(PromptInfo info)
    {
        if (info == null)
        {
            return string.Empty;
        }

        string format = ssPlayerProfile.Instance.GetTipFormat(info.wID);
        if (string.IsNullOrEmpty(format))
        {
            return Localization.instance.Get("TipsFormat_" + info.wID);
        }

        ArgList argList = info.stArgs;
        int num = (argList == null) ? 0 : Math.Min((int)argList.bNum, argList.astArgs.Length);
        object[] args = new object[num];
        for (int i = 0; i < num; i++)
        {
            args[i] = GetArgValue(argList.astArgs[i]);
        }

        try
        {
            return string.Format(format, args);
        }
        catch (FormatException)
        {
            return format;
        }
    }

    static object GetArgValue(Arg arg)
    {
        if (arg.bType == (byte)ARGDATATYPE.ADT_STRING)
        {
            return (arg.stValue.stStringValue != null) ? StringUtility.UTF8BytesToString(ref arg.stValue.stStringValue.szValue) : string.Empty;
        }
        return arg.stValue.dwUintValue;
    }

    /// <summary>
    /// The player's own visible info in the form of a friend-list row (the player's own language,
    /// no daily report or last-week DF info).
    /// </summary>
    public static PlayerVisibleBaseInfoForFriendList ConvertVisibleInfoToFriendInfo(PlayerVisibleBaseInfo info)
    {
        PlayerVisibleBaseInfoForFriendList friend = new PlayerVisibleBaseInfoForFriendList();
        friend.construct();
        if (info == null)
        {
            return friend;
        }

        friend.dwUID = info.stID.dwUID;
        friend.szName = (byte[])info.szName.Clone();
        friend.szPlayerPotraitURL = (byte[])info.szPlayerPotraitURL.Clone();
        friend.bGender = info.bGender;
        friend.bLanguage = (byte)GetLanguageID(Localization.instance.currentLanguage);
        friend.bVipLevel = info.bVipLevel;
        friend.dwCurRacerID = info.dwCurRacerID;
        friend.dwMaxSingleGameScoreThisWeek = info.dwMaxSingleGameScoreThisWeek;
        friend.dwMaxSingleGameScoreLastWeek = info.dwMaxSingleGameScoreLastWeek;
        friend.dwMaxSingleGameScoreVehicleThisWeek = info.dwMaxSingleGameScoreVehicleThisWeek;
        friend.szPrivacyFlag = (byte[])info.szPrivacyFlag.Clone();
        friend.stThisWeekDFModeVisibleInfo = info.stThisWeekDFModeVisibleInfo;
        friend.dwLatestUnlockedStationID = info.dwLatestUnlockedStationID;
        return friend;
    }
    #endregion

    #region time
    public static int GetCurrentClientTime()
    {
        return (int)GetNowSecondsSinc1970();
    }

    public static long GetNowSecondsSinc1970()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    /// <summary>
    /// Sets the server clock from a server time in seconds since 1970.
    /// </summary>
    public static void RefreshServerTime(ulong serverTime)
    {
        mServerTimeOffset = (long)serverTime - GetNowSecondsSinc1970();
    }

    public static int GetCurrentServerTime()
    {
        return (int)(GetNowSecondsSinc1970() + mServerTimeOffset);
    }

    public static long GetServerSeconds(uint serverTime)
    {
        return (long)serverTime;
    }

    public static long SecondToTick(uint seconds)
    {
        return seconds * TimeSpan.TicksPerSecond + InitTime.Ticks;
    }

    public static ulong MailVersionToLong(DataVersion version)
    {
        return ((ulong)version.dwMajor << 32) | version.dwMinor;
    }

    /// <summary>
    /// The two largest units of a duration, e.g. "2Day3Hour".
    /// </summary>
    public static string GetTimeDesc(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        int[] values = { seconds / 86400, seconds / 3600 % 24, seconds / 60 % 60, seconds % 60 };
        string[] units = { "Day", "Hour", "Minute", "Second" };
        int first = 0;
        while (first < 3 && values[first] == 0)
        {
            first++;
        }

        string desc = values[first] + Localization.instance.Get(units[first]);
        if (first < 3 && values[first + 1] > 0)
        {
            desc += values[first + 1] + Localization.instance.Get(units[first + 1]);
        }
        return desc;
    }

    /// <summary>
    /// A countdown as hh:mm:ss (hours may pass 24).
    /// </summary>
    public static string GetTimeLeftString(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
    }

    /// <summary>
    /// A validity in its largest unit rounded up, e.g. "3Day"; "Expired" when nothing is left.
    /// </summary>
    public static string GetExpireString(int seconds)
    {
        if (seconds <= 0)
        {
            return Localization.instance.Get("Expired");
        }
        if (seconds >= 86400)
        {
            return (seconds + 86399) / 86400 + Localization.instance.Get("Day");
        }
        if (seconds >= 3600)
        {
            return (seconds + 3599) / 3600 + Localization.instance.Get("Hour");
        }
        return (seconds + 59) / 60 + Localization.instance.Get("Minute");
    }

    public static string GetExpireStringEx(int seconds)
    {
        if (seconds <= 0)
        {
            return Localization.instance.Get("Expired");
        }
        return GetTimeDesc(seconds);
    }

    /// <summary>
    /// What is left of a validity of validTime seconds that began at obtainTime (server seconds).
    /// </summary>
    public static string GetRestTime(uint obtainTime, int validTime)
    {
        return GetExpireStringEx((int)((long)obtainTime + validTime - GetCurrentServerTime()));
    }

    /// <summary>
    /// How long ago a server time was, in its largest unit; hours gives the whole hours.
    /// </summary>
    public static string GetTimeDescAgo(uint serverTime, out int hours)
    {
        long seconds = Math.Max(0L, GetCurrentServerTime() - (long)serverTime);
        hours = (int)(seconds / 3600);
        if (seconds >= 86400)
        {
            return seconds / 86400 + Localization.instance.Get("Day");
        }
        if (seconds >= 3600)
        {
            return hours + Localization.instance.Get("Hour");
        }
        return Math.Max(1L, seconds / 60) + Localization.instance.Get("Minute");
    }
    #endregion

    #region texts
    /// <summary>
    /// A number with thousands separators, e.g. 1,234,567.
    /// </summary>
    public static string FmtNum(long num)
    {
        return num.ToString("N0", CultureInfo.InvariantCulture);
    }

    public static string GetRacerName(int racerID)
    {
        SSRes.Thing thing = ssPlayerProfile.Instance.GetThing((uint)racerID);
        return (thing != null) ? StringUtility.UTF8BytesToString(ref thing.szName) : string.Empty;
    }

    public static string GetCommodityDesc(int commodityID)
    {
        SSRes.Commodity commodity = ssPlayerProfile.Instance.GetCommodity((uint)commodityID);
        return (commodity != null) ? StringUtility.UTF8BytesToString(ref commodity.szDesc) : string.Empty;
    }

    /// <summary>
    /// Racers are listed by id, the lowest (the starting racer) first.
    /// </summary>
    public static int GetRacerSortPriority(int racerID)
    {
        return -racerID;
    }

    /// <summary>
    /// The share of the price still paid: the sale-tag discount (unless the goods pay money back)
    /// times the VIP discount for VIP players; 1 for no discount.
    /// </summary>
    public static float GetCommodityDiscount(SSRes.Commodity commodity)
    {
        if (commodity == null)
        {
            return 1f;
        }

        float discount = 1f;
        if (!CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_RETURN_BACK))
        {
            if (CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_FIVE_DISCOUNT))
                discount = 0.5f;
            else if (CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_SIX_DISCOUNT))
                discount = 0.6f;
            else if (CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_SEVEN_DISCOUNT))
                discount = 0.7f;
            else if (CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_EIGHT_DISCOUNT))
                discount = 0.8f;
            else if (CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_EIGHT_FIVE_DISCOUNT))
                discount = 0.85f;
        }

        // m_VipDiscount is in thousandths of the price.
        if (CompareSaileTag(commodity, SSRes.SaleTagType.ESTT_VIP_DISCOUNT) && ssVipData.m_VipLevel > 0 && ssVipData.m_VipDiscount > 0)
        {
            discount *= ssVipData.m_VipDiscount / 1000f;
        }
        return discount;
    }

    /// <summary>
    /// Whether the player has both amounts; a shortfall shows the matching popup.
    /// </summary>
    public static bool IsMoneyOK(uint gold, uint trophy)
    {
        return ssItemData.CanAffordCost(ENMPAYTYPE.EPT_PAY_GOLD, (int)gold)
            && ssItemData.CanAffordCost(ENMPAYTYPE.EPT_PAY_TROPHY, (int)trophy);
    }

    static int GetAwardCount(AwardInfo award)
    {
        switch ((ENMAWARDCONTENTTYPE)award.bContentType)
        {
            case ENMAWARDCONTENTTYPE.EACT_TIRE:
                return (int)award.stContent.dwTireNum;
            case ENMAWARDCONTENTTYPE.EACT_GOLD:
                return (int)award.stContent.dwGoldNum;
            case ENMAWARDCONTENTTYPE.EACT_EXP:
                return (int)award.stContent.dwExpNum;
            case ENMAWARDCONTENTTYPE.EACT_TROPHY:
                return (int)award.stContent.dwTrophyNum;
            case ENMAWARDCONTENTTYPE.EACT_ITEM:
                return (award.stContent.stItemValue != null) ? award.stContent.stItemValue.iItemValue : 0;
        }
        return 0;
    }

    /// <summary>
    /// The award's name (the thing's name for an item, Thing_Name_1000000&lt;type&gt; otherwise) and
    /// its amount.
    /// </summary>
    public static string GetAwardNameAndCount(AwardInfo award, out int count)
    {
        count = GetAwardCount(award);
        if (award.bContentType == (byte)ENMAWARDCONTENTTYPE.EACT_ITEM)
        {
            SSRes.Thing thing = (award.stContent.stItemValue != null) ? ssPlayerProfile.Instance.GetThing(award.stContent.stItemValue.dwItemID) : null;
            return (thing != null) ? StringUtility.UTF8BytesToString(ref thing.szName) : string.Empty;
        }
        return Localization.instance.Get("Thing_Name_1000000" + award.bContentType);
    }

    /// <summary>
    /// The award's icon sprite name (the thing id for an item, a currency icon otherwise), its
    /// amount, content type and, for an item, the thing type; null for an unknown item.
    /// </summary>
    public static string GetAwardTypeAndCount(AwardInfo award, out int count, out ENMAWARDCONTENTTYPE type, out SSRes.THINGTYPE thingType)
    {
        count = GetAwardCount(award);
        type = (ENMAWARDCONTENTTYPE)award.bContentType;
        thingType = SSRes.THINGTYPE.TT_VIRTUAL;
        switch (type)
        {
            case ENMAWARDCONTENTTYPE.EACT_TIRE:
                return "Tire";
            case ENMAWARDCONTENTTYPE.EACT_GOLD:
                return "Gold";
            case ENMAWARDCONTENTTYPE.EACT_EXP:
                return "Exp";
            case ENMAWARDCONTENTTYPE.EACT_TROPHY:
                return "FriendBounsDiamond1";
            case ENMAWARDCONTENTTYPE.EACT_ITEM:
                if (award.stContent.stItemValue == null)
                {
                    return null;
                }
                uint itemID = award.stContent.stItemValue.dwItemID;
                SSRes.Thing thing = ssPlayerProfile.Instance.GetThing(itemID);
                if (thing == null)
                {
                    return null;
                }
                thingType = (SSRes.THINGTYPE)thing.chType;
                return itemID.ToString();
        }
        return null;
    }

    public static ENMLANGUAGE GetLanguageID(string language)
    {
        return (ENMLANGUAGE)(language == "Chinese" ? ProtocolMacros.EL_ZH : ProtocolMacros.EL_EN);
    }

    public static string GetLanguageStr(ENMLANGUAGE language)
    {
        return ((int)language == ProtocolMacros.EL_ZH) ? "Chinese" : "English";
    }
    #endregion

    #region device and files
    public static void SetTargetFPS(int fps)
    {
        Application.targetFrameRate = fps;
    }

    /// <summary>
    /// Devices with 256 MB or less of system plus graphics memory.
    /// </summary>
    public static bool IsLowMemDeivce()
    {
        return (SystemInfo.systemMemorySize + SystemInfo.graphicsMemorySize) <= 256;
    }

    /// <summary>
    /// The player's eye-protection setting: fewer flashing effects. Off unless set.
    /// </summary>
    public static bool UseProtectEyeMode()
    {
        return PlayerPrefs.GetInt("ProtectEyeMode", 0) == 1;
    }

    /// <summary>
    /// Shows the platform's native alert with one button.
    /// </summary>
    public static void ShowAlertDialog(string title, string message, string button)
    {
        IntPtr cls = AndroidJNI.FindClass(WGPlatform.kPluginManagerClass);
        IntPtr method = AndroidJNI.GetStaticMethodID(cls, "ShowAlertDialog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
        jvalue[] jvs = new jvalue[3];
        jvs[0].l = AndroidJNI.NewStringUTF(title);
        jvs[1].l = AndroidJNI.NewStringUTF(message);
        jvs[2].l = AndroidJNI.NewStringUTF(button);
        AndroidJNI.CallStaticVoidMethod(cls, method, jvs);
    }

    public static void DeleteFiles(string dir, string pattern)
    {
        if (!Directory.Exists(dir))
        {
            return;
        }
        foreach (string file in Directory.GetFiles(dir, pattern))
        {
            File.Delete(file);
        }
    }

    /// <summary>
    /// The newest file matching the pattern written within the last seconds, or null.
    /// </summary>
    public static string GetLatestFile(string dir, string pattern, double seconds)
    {
        if (!Directory.Exists(dir))
        {
            return null;
        }

        string latest = null;
        DateTime latestTime = DateTime.Now.AddSeconds(-seconds);
        foreach (string file in Directory.GetFiles(dir, pattern))
        {
            DateTime time = File.GetLastWriteTime(file);
            if (time >= latestTime)
            {
                latest = file;
                latestTime = time;
            }
        }
        return latest;
    }

    public static bool Vec3IsNaN(ref Vector3 v)
    {
        return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z);
    }
    #endregion

    #region objects
    public static GameObject InstantiateResource(string path)
    {
        UnityEngine.Object res = Resources.Load(path);
        return (res != null) ? UnityEngine.Object.Instantiate(res) as GameObject : null;
    }

    /// <summary>
    /// Instantiates the prefab under parent with the given local placement.
    /// </summary>
    public static GameObject InstantiateResource(string path, Vector3 localPos, Quaternion localRot, Vector3 localScale, Transform parent)
    {
        GameObject go = InstantiateResource(path);
        if (go != null)
        {
            Transform t = go.transform;
            t.parent = parent;
            t.localPosition = localPos;
            t.localRotation = localRot;
            t.localScale = localScale;
        }
        return go;
    }

    public static void SafeDestroy(GameObject go, float delay)
    {
        if (go != null)
        {
            UnityEngine.Object.Destroy(go, delay);
        }
    }

    public static void SetVisible(GameObject go, bool bVisible)
    {
        if (go != null)
        {
            go.SetActiveRecursively(bVisible);
        }
    }

    /// <summary>
    /// Effects handed out without a later Recycle call must give themselves back.
    /// </summary>
    public static void CheckAutoRecycle(ssObjectPool pool)
    {
        if (pool != null && !pool.AutoRecycle)
        {
            Debug.LogError("ssObjectPool of " + pool.name + " need to be autoRecycle");
        }
    }

    /// <summary>
    /// Profiler marks; there is no profiler in this build, as in a Unity release build.
    /// </summary>
    public static void BeginSample(string name)
    {
    }

    public static void EndSample()
    {
    }
    #endregion
}
