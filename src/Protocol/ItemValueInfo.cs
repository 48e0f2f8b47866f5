/*
 * Serializes one award entry as a one-byte kind, a uint32 item id and a signed int32 value, 9
 * bytes in that order. construct zeroes all three fields. pack and unpack share the rule that a
 * cut version of 0 or above 136 means 136.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// An item award: item kind (ITEM_APPLY_TYPE), item id and its count or duration.
/// </summary>
public class ItemValueInfo
{
	public byte bItemType;
	public uint dwItemID;
	public int iItemValue;

	public ItemValueInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bItemType = 0;
		dwItemID = 0;
		iItemValue = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// The kind byte is written without checking it against ITEM_APPLY_TYPE, so any value from
		// 0 to 255 is accepted.
		iRet = destBuf.writeUInt8(bItemType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// iItemValue is the only signed field, so a negative value such as -5 round-trips through
		// writeInt32 and readInt32 unchanged.
		iRet = destBuf.writeInt32(iItemValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt8(ref bItemType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iItemValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
