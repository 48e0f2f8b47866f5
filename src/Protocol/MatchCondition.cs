/*
 * Serializes a match's entry conditions: three uint32 fields (gold toll, trophy toll, car rate
 * flag), then a one-byte car count and that many uint32 car ids from a fixed 16-slot array. pack
 * and unpack walk the fields in the same order, and the count bounds both the write loop and the
 * read loop. construct zeroes every field and the whole id array.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// What joining a match costs and which cars it allows.
/// </summary>
public class MatchCondition
{
	public uint dwGoldToll;
	public uint dwTrophyToll;
	public uint dwLimitCarRateFlag;
	public byte bLimitCarNum;
	/// <summary>
	/// Slots at or past bLimitCarNum are skipped by pack, and unpack leaves them as they were.
	/// </summary>
	public uint[] LimitCarID;	//[16] referto bLimitCarNum

	public MatchCondition()
	{
		LimitCarID = new uint[16];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwGoldToll = 0;
		dwTrophyToll = 0;
		dwLimitCarRateFlag = 0;
		bLimitCarNum = 0;
		// Array.Clear zeroes all 16 ids, not just those under the old count, so no stale id shows
		// up if the count is raised later.
		System.Array.Clear(LimitCarID, 0, LimitCarID.Length);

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

		iRet = destBuf.writeUInt32(dwGoldToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTrophyToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLimitCarRateFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLimitCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above 16 fails after its byte is written. A count of 3 writes exactly
		// LimitCarID[0], [1] and [2].
		if (16 < bLimitCarNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bLimitCarNum; i++)
		{
			iRet = destBuf.writeUInt32(LimitCarID[i]);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwGoldToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTrophyToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLimitCarRateFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLimitCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This is checked before the loop, so a bad count such as 20 cannot index past the 16-slot
		// array.
		if (16 < bLimitCarNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bLimitCarNum; i++)
		{
			iRet = srcBuf.readUInt32(ref LimitCarID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
