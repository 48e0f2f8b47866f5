/*
 * Moves three unsigned drop-item counters to and from TDR buffers as three uint32 values, 12 bytes
 * in all, in field order. pack and unpack must keep the same order; construct zeroes all three
 * before reuse.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Boss stage drop items picked: count, best single score and total score.
/// </summary>
public class BonusAccInfo
{
	public uint dwDropItemPickNum;
	public uint dwEachDropItemMaxScore;
	public uint dwDropItemTotalScore;

	/// <summary>
	/// Fields start at 0 here; construct sets them to 0 again for a reused object.
	/// </summary>
	public BonusAccInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwDropItemPickNum = 0;
		dwEachDropItemMaxScore = 0;
		dwDropItemTotalScore = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or above 136 is taken as 136; it does not change the layout here.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwDropItemPickNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEachDropItemMaxScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDropItemTotalScore);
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

		// Each read stops the method at the first error; fields read before it keep their new
		// values.
		iRet = srcBuf.readUInt32(ref dwDropItemPickNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEachDropItemMaxScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDropItemTotalScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
