/*
 * Serializes one item-use count as a uint32 item id followed by a uint16 used count, 6 bytes in
 * all. It uses the shared TDR cut-version rule, where 0 or anything above 136 becomes 136.
 * construct zeroes both fields.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// How many of one item a game used.
/// </summary>
public class GameItemUseInfo
{
	public uint dwItemID;
	public ushort wUsedNum;

	public GameItemUseInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwItemID = 0;
		wUsedNum = 0;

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

		iRet = destBuf.writeUInt32(dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// wUsedNum is 16 bits wide, so one record reports at most 65535 uses.
		iRet = destBuf.writeUInt16(wUsedNum);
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

		// unpack must read in the same id-then-count order as pack. On a failed read, the earlier
		// field keeps its new value.
		iRet = srcBuf.readUInt32(ref dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wUsedNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
