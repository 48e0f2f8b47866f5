/*
 * Holds one owned vehicle's rate-mapped ID, native ID and three enhance levels in IntCrypto
 * wrappers, plus plain refit, power and ownership fields. It also supplies the ID arithmetic used
 * to key vehicles.
 */
using UnityEngine;

public class ssVehicleInfo
{
    #region Fields

    private IntCrypto _ID = new IntCrypto();
    private IntCrypto _NativeID = new IntCrypto();

    public IntCrypto[] EnhanceLvl = new IntCrypto[3];
    public byte bRefitLevel;

    public uint dwPowerStartTime;
    public byte bPowerLvl;
    
    public Protocol.ItemDBType m_ItemType;
    public uint                m_ObtainTime;
    public int                 m_ValidTime;

    #endregion

    public ssVehicleInfo(uint inID, uint inNativeID)
    {
        _ID.Value = (int)inID;
        _NativeID.Value = (int)inNativeID;

        EnhanceLvl[0] = new IntCrypto();
        EnhanceLvl[1] = new IntCrypto();
        EnhanceLvl[2] = new IntCrypto();
    }

    #region Properties

    public uint ID
    {
        get { return (uint)_ID.Value; }
    }

    public uint NativeID
    {
        get { return (uint)_NativeID.Value; }
    }

    #endregion

    /// <summary>
    /// Replaces the last decimal digit of inID with inRate: 1203 with rate 1 gives 1203 + 1 - 3 =
    /// 1201.
    /// </summary>
    static public uint MappingID(uint inID, byte inRate)
    {
        return (uint)(inID + inRate - inID % 10);
    }
    
    static public uint MappingID(Protocol.VehicleIDInfo idInfo)
    {
        return MappingID(idInfo.dwVehicleID, idInfo.bRate);
    }

    /// <summary>
    /// True when the IDs differ at most in the last decimal digit, as 1201 and 1205 do.
    /// </summary>
    static public bool IsTheSame(uint ID0, uint ID1)
    {
        return (ID0 / 10) == (ID1 / 10);
    }

    /// <summary>
    /// Returns the first commodity ID that agrees with ID apart from the last digit, or 0 when none
    /// does.
    /// </summary>
    static public uint GetNativeID(uint ID)
    {
        foreach ( SSRes.Commodity cData in ssPlayerProfile.Instance.m_CommodityData.Values )
        {
            if (IsTheSame((uint)cData.iID,ID))
            {
                return (uint)cData.iID;
            }
        }

        return 0;
    }

    static public bool IsUpgradeDone(uint ID)
    {
        return ssPlayerProfile.Instance.m_VehicleData[ID].bCanUpgrade == 0;
    }
}
