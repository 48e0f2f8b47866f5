/*
 * Moves one stage's boss statistics to and from TDR buffers: six uint32 totals, two uint16 counts,
 * then a BonusAccInfo and a BossMinionInfo, each handled by its own pack or unpack in the same
 * order. With the nested parts at 12 bytes each, the whole record is 24 + 4 + 12 + 12 = 52 bytes.
 * construct zeroes every field and resets the nested parts in place.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Boss stage statistics of one stage.
/// </summary>
public class BossBaseStatistics
{
	public uint dwTotalBossInjury;
	public uint dwTotalPlayerInjury;
	public uint dwAccJumpOverTime;
	public uint dwMaxOneJumpOverTime;
	public uint dwBossEventTotalAddGasValue;
	public uint dwBattleMissileItemDamage;
	public ushort wUseNuclearBoomNum;
	public ushort wWonRefuelGas;
	/// <summary>
	/// Both nested parts are created by the constructor and never replaced here, so construct, pack
	/// and unpack can call into them directly.
	/// </summary>
	public BonusAccInfo stBonusAcc;
	public BossMinionInfo stBossMinionInfo;

	public BossBaseStatistics()
	{
		stBonusAcc = new BonusAccInfo();
		stBossMinionInfo = new BossMinionInfo();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwTotalBossInjury = 0;
		dwTotalPlayerInjury = 0;
		dwAccJumpOverTime = 0;
		dwMaxOneJumpOverTime = 0;
		dwBossEventTotalAddGasValue = 0;
		dwBattleMissileItemDamage = 0;
		wUseNuclearBoomNum = 0;
		wWonRefuelGas = 0;
		// The nested objects are reset, not recreated, so references held elsewhere keep pointing
		// at the same objects.
		iRet = stBonusAcc.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stBossMinionInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or above 136 is taken as 136 and passed on unchanged to the nested
		// parts.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwTotalBossInjury);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalPlayerInjury);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAccJumpOverTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxOneJumpOverTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossEventTotalAddGasValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBattleMissileItemDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The two counts are ushort and go out as two bytes each, so no value above 65535 can be
		// carried.
		iRet = destBuf.writeUInt16(wUseNuclearBoomNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wWonRefuelGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The nested parts follow the flat fields; unpack reads them in this same order, so moving
		// a line in one method means moving it in the other.
		iRet = stBonusAcc.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stBossMinionInfo.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwTotalBossInjury);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalPlayerInjury);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAccJumpOverTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxOneJumpOverTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossEventTotalAddGasValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBattleMissileItemDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wUseNuclearBoomNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wWonRefuelGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Unpack fills the existing nested objects; an error there leaves the fields already read
		// holding their new values.
		iRet = stBonusAcc.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stBossMinionInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
