/*
 * Counts for one special car kind: how many were generated, the total, valid and invalid hits, the
 * total damage and a minimum per-hit damage, all uint32. construct zeroes every counter, and pack
 * and unpack move them in the same fixed order with no optional or versioned parts.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Hits on one kind of special car during a stage.
/// </summary>
public class SpecialCollisionCarInfo
{
	public uint dwTotalGenNum;
	public uint dwTotalHitNum;
	public uint dwValidHitNum;
	public uint dwInvalidHitNum;
	public uint dwTotalHitDamange;
	public uint dwEachHitMinDamange;

	public SpecialCollisionCarInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwTotalGenNum = 0;
		dwTotalHitNum = 0;
		dwValidHitNum = 0;
		dwInvalidHitNum = 0;
		dwTotalHitDamange = 0;
		dwEachHitMinDamange = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Any cutVer from 1 to 136 is kept, and 0 or anything larger means 136; the six counters
		// are written the same way for each.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// The order on the wire is generated, total hits, valid, invalid, total damage, minimum
		// damage; reordering these lines changes the format for any reader.
		iRet = destBuf.writeUInt32(dwTotalGenNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalHitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwValidHitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwInvalidHitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalHitDamange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEachHitMinDamange);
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

		// unpack overwrites each counter as it is read and returns the first error, so a short
		// buffer can leave some counters new and the rest unchanged.
		iRet = srcBuf.readUInt32(ref dwTotalGenNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalHitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwValidHitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwInvalidHitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalHitDamange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEachHitMinDamange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
