/*
 * Holds one owned item's ID, count and consumed count inside IntCrypto wrappers behind plain
 * properties, plus its obtain time and an auto-use flag read from the item's parameters at
 * construction.
 */
using UnityEngine;

// item info
public class ssItemInfo
{
    private IntCrypto _ID = new IntCrypto();
    private IntCrypto _Count = new IntCrypto();
    private IntCrypto _ConsumeCount = new IntCrypto();
    public uint m_ObtainTime;
    public bool bAutoUse;

    public ssItemInfo(uint inID)
    {
        // The uint ID is cast to int for storage and cast back in ID. In an unchecked context this
        // keeps the same bits, so large IDs round-trip.
        _ID.Value = (int)inID;
        SSRes.ItemParam itemParam = ssPlayerProfile.Instance.GetItemParam(inID);
        // False when no item parameter is found; true only for consume type 1.
        bAutoUse = (itemParam != null) ? (itemParam.iConsumeType == 1) : false;
    }

    public uint ID
    {
        get
        {
            return (uint)_ID.Value;
        }
    }

    public int Count
    {
        get
        {
            return _Count.Value;
        }
        set
        {
            _Count.Value = value;
        }
    }

    public int ConsumeCount
    {
        get
        {
            return _ConsumeCount.Value;
        }
        set
        {
            _ConsumeCount.Value = value;
        }
    }

}
