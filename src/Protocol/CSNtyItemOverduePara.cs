/*
 * Moves a list of overdue item ids as a count-prefixed array. pack and unpack share one layout:
 * the count as uint16, then wItemNum uint32 ids in order. Three ids therefore take 2 + 3 × 4 = 14
 * bytes. Both methods clamp cutVer the same way and stop at the first buffer call that does not
 * return TDR_NO_ERROR.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Overdue item notice: a uint16 count, then that many uint32 item ids (at most MAX_OVERDUE_ITEM_NUM).
/// </summary>
public class CSNtyItemOverduePara
{
	public ushort wItemNum;
	public uint[] ItemID;

	public CSNtyItemOverduePara()
	{
		// The array always has MAX_OVERDUE_ITEM_NUM slots. Only the first wItemNum of them are
		// sent or filled, and the rest are left as they were.
		ItemID = new uint[ProtocolMacros.MAX_OVERDUE_ITEM_NUM];
	}

	public static readonly uint BASEVERSION = 21;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 136 becomes 136. Any value from 1 to 20 then fails the
		// BASEVERSION check of 21.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt16(wItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This limit is checked before any id is written, so the loop below never indexes past the
		// array.
		if (ProtocolMacros.MAX_OVERDUE_ITEM_NUM < wItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wItemNum; i++)
		{
			iRet = destBuf.writeUInt32(ItemID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt16(ref wItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// If this error is returned, wItemNum already holds the oversized count read from the
		// buffer.
		if (ProtocolMacros.MAX_OVERDUE_ITEM_NUM < wItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wItemNum; i++)
		{
			iRet = srcBuf.readUInt32(ref ItemID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
