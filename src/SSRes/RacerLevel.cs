/*
 * Holds one racer-and-level row of numbers and moves it to and from a TDR byte buffer. construct
 * zeroes every field, pack writes the ten fields in declaration order, and unpack reads them back
 * in that same order, so the two must change together. Packed, a row is 37 bytes: two uint32, one
 * byte and seven int32 (4 + 4 + 1 + 7 * 4). Both methods settle the version first and stop at the
 * first buffer error, returning its code.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A racer at one level: the gold to reach it and the bonuses it adds.
/// </summary>
public class RacerLevel : tsf4g_csharp_interface
{
	public uint dwRacerID;
	public byte bLevel;
	/// <summary>
	/// Written and read as an unsigned 32-bit value, so the gold cost can't be negative.
	/// </summary>
	public uint dwUpgradeGold;
	public int iAddShootBonusScoreRatio;
	public int iAddSuperJetExtraTime;
	public int iAddMagnetExtraTime;
	public int iAddEnergyBombBonusScoreRatio;
	public int iAddInvisibleExtraTime;
	public int iAddScoreBonusRatio;
	public int iAddExpBonusRatio;

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwRacerID = 0;
		bLevel = 0;
		dwUpgradeGold = 0;
		iAddShootBonusScoreRatio = 0;
		iAddSuperJetExtraTime = 0;
		iAddMagnetExtraTime = 0;
		iAddEnergyBombBonusScoreRatio = 0;
		iAddInvisibleExtraTime = 0;
		iAddScoreBonusRatio = 0;
		iAddExpBonusRatio = 0;
		return iRet;
	}
	/// <summary>
	/// Writes the fields back to back with no size or tag before any of them, so a reader must know
	/// this exact layout to find a field.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0, or one above CURRVERSION, is taken as CURRVERSION; with BASEVERSION and
		// CURRVERSION both 1, a cutVer of 0, 1 or 5 all end as 1, so the next check passes and the
		// full layout is written.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Each write returns on the first error it meets; the fields after it are not written, and
		// that error code is what pack returns.
		iRet = destBuf.writeUInt32(dwRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUpgradeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAddShootBonusScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAddSuperJetExtraTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAddMagnetExtraTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAddEnergyBombBonusScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAddInvisibleExtraTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAddScoreBonusRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAddExpBonusRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	/// <summary>
	/// Reads into the fields in place, so after an error the fields read before it hold the new
	/// values and the later ones keep their old ones; call construct first if a clean row is needed
	/// after a failure.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUpgradeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAddShootBonusScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAddSuperJetExtraTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAddMagnetExtraTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAddEnergyBombBonusScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAddInvisibleExtraTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAddScoreBonusRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAddExpBonusRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
