/*
 * Moves one boss battle item entry to and from TDR buffers as two uint32 values and a uint16, 10
 * bytes in all, in field order. construct zeroes all three fields.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// An item a boss battle spawns: id, spawn interval and how many at most.
/// </summary>
public class BossBattleItem
{
	public uint dwBossBattleItemID;
	public uint dwFlushCDTime;
	public ushort wMaxCount;

	public BossBattleItem()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwBossBattleItemID = 0;
		dwFlushCDTime = 0;
		wMaxCount = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or above 136 is taken as 136; the layout does not depend on it.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwBossBattleItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlushCDTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// wMaxCount goes out as two bytes, so unpack must read it with readUInt16 to stay aligned
		// with whatever follows.
		iRet = destBuf.writeUInt16(wMaxCount);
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

		// Reads must match pack's order and sizes exactly, 4, 4, then 2 bytes; the first failing
		// read ends the method with its error.
		iRet = srcBuf.readUInt32(ref dwBossBattleItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlushCDTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wMaxCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
