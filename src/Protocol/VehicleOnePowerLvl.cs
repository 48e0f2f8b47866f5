/*
 * Carries five unsigned 32-bit values for one power level: a need time and two gold/trophy price
 * pairs. construct sets all five to zero. pack writes them in declaration order and unpack reads
 * them in that order, and each method stops at the first call that does not return TDR_NO_ERROR.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One vehicle power level: time it takes and what the fast and slow ways cost.
/// </summary>
public class VehicleOnePowerLvl
{
	public uint dwNeedTime;
	public uint dwFastPaidGold;
	public uint dwFastPaidTrophy;
	public uint dwSlowPaidGold;
	public uint dwSlowPaidTrophy;

	public VehicleOnePowerLvl()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwNeedTime = 0;
		dwFastPaidGold = 0;
		dwFastPaidTrophy = 0;
		dwSlowPaidGold = 0;
		dwSlowPaidTrophy = 0;

		return iRet;
	}

	/// <summary>
	/// Writes dwNeedTime, fast gold, fast trophy, slow gold, then slow trophy. If one write fails,
	/// the values before it are already in destBuf and the failing code is returned as is.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwNeedTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFastPaidGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFastPaidTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSlowPaidGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSlowPaidTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	/// <summary>
	/// Fills this instance's fields in place from srcBuf. On a read error, the fields read so far
	/// keep their new values and the rest keep whatever they held before.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwNeedTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFastPaidGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFastPaidTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSlowPaidGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSlowPaidTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
