/*
 * Bundles the data a game starts with: a 64-bit flag field and a random item, gold, score and
 * buy-in ratios, emergency gas prices, racer and vehicle parameters, up to 10 vehicle skills,
 * skip-stage info and four optional sections. pack and unpack walk the fields in one fixed order.
 * Each optional section is preceded by a one-byte flag and is present only when that flag is
 * exactly 1. The station-start flag and section exist only when cutVer is 110 or more, so a lower
 * cutVer gives a shorter message, and any error returns immediately.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// What the server sends to start a game; the client returns it in EndGameData.
/// </summary>
public class StartGameData
{
	public ulong ullBufferFlag;
	public uint dwRandItemID;
	public int iRandItemPara1;
	public ushort wGoldRatio;
	public ushort wScoreRatio;
	public ushort wBuyInGameRatio;
	public uint dwEmergencyGasTrophyPrice;
	public uint dwEmergencyGasGoldPrice;
	public RacerInfo stRacerInfo;
	public VehiclePhyParam stVehicleParam;
	public byte bVehicleSkillNum;
	/// <summary>
	/// Only the first bVehicleSkillNum entries are packed or unpacked, while the array always holds
	/// 10 instances.
	/// </summary>
	public VehicleSkill[] astVehicleSkill;	//[10] referto bVehicleSkillNum
	public SkipStageInfo stSkipStageInfo;
	public byte bHasComboModeCfg;
	public ComboModeCfg stComboModeCfg;	//present when bHasComboModeCfg is 1
	public byte bHasDFModeInfo;
	public DFModeInfo stDFModeInfo;	//present when bHasDFModeInfo is 1
	public byte bHasFriendRelayCarParam;
	public VehiclePhyParam stFriendRelayCarVehicleParam;	//present when bHasFriendRelayCarParam is 1
	public byte bHasStationStartParam;	//from version 110
	public StationStartParam stStationStartParam;	//present when bHasStationStartParam is 1, from version 110

	public StartGameData()
	{
		stRacerInfo = new RacerInfo();
		stVehicleParam = new VehiclePhyParam();
		astVehicleSkill = new VehicleSkill[10];
		// Every slot gets an instance up front, so construct and unpack can call methods on any
		// index below 10 without a null check.
		for (int i = 0; i < 10; i++) { astVehicleSkill[i] = new VehicleSkill(); }
		stSkipStageInfo = new SkipStageInfo();
		stComboModeCfg = new ComboModeCfg();
		stDFModeInfo = new DFModeInfo();
		stFriendRelayCarVehicleParam = new VehiclePhyParam();
		stStationStartParam = new StationStartParam();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// These fields were added at version 110; a cutVer below this omits both the flag and the
	/// section.
	/// </summary>
	public static readonly uint VERSION_bHasStationStartParam = 110;
	public static readonly uint VERSION_stStationStartParam = 110;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		ullBufferFlag = 0;
		dwRandItemID = 0;
		iRandItemPara1 = 0;
		wGoldRatio = 0;
		wScoreRatio = 0;
		wBuyInGameRatio = 0;
		dwEmergencyGasTrophyPrice = 0;
		dwEmergencyGasGoldPrice = 0;
		iRet = stRacerInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stVehicleParam.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bVehicleSkillNum = 0;
		// All 10 skills are reset, not only the first bVehicleSkillNum.
		for (int i = 0; i < astVehicleSkill.Length; i++)
		{
			iRet = astVehicleSkill[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		iRet = stSkipStageInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Each optional section is reset even though its flag is cleared, so setting the flag
		// later starts from zeroed contents.
		bHasComboModeCfg = 0;
		iRet = stComboModeCfg.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bHasDFModeInfo = 0;
		iRet = stDFModeInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bHasFriendRelayCarParam = 0;
		iRet = stFriendRelayCarVehicleParam.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bHasStationStartParam = 0;
		iRet = stStationStartParam.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			// A cutVer of 0 or above 136 becomes 136, so by default the station fields are
			// included; e.g. cutVer 100 stays 100 and skips them.
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// ullBufferFlag is written first as a uint64, followed by the random item, ratio and price
		// fields in declaration order.
		iRet = destBuf.writeUInt64(ullBufferFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRandItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRandItemPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wGoldRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wBuyInGameRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEmergencyGasTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEmergencyGasGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The nested racer and vehicle structs pack themselves with the same cutVer, so they use
		// the same version as this message.
		iRet = stRacerInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stVehicleParam.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bVehicleSkillNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// For example, bVehicleSkillNum 3 packs astVehicleSkill[0] to [2], while 11 or more
		// returns TDR_ERR_REFER_SURPASS_COUNT.
		if (10 < bVehicleSkillNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bVehicleSkillNum; i++)
		{
			iRet = astVehicleSkill[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = stSkipStageInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHasComboModeCfg);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Only a flag of exactly 1 adds the section; a flag of 2 is written but followed by
		// nothing, and unpack reads it the same way.
		if (1 == bHasComboModeCfg)
		{
			iRet = stComboModeCfg.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bHasDFModeInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (1 == bHasDFModeInfo)
		{
			iRet = stDFModeInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bHasFriendRelayCarParam);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (1 == bHasFriendRelayCarParam)
		{
			iRet = stFriendRelayCarVehicleParam.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// With cutVer below 110, neither the flag nor stStationStartParam is written, whatever
		// bHasStationStartParam holds.
		if (VERSION_bHasStationStartParam <= cutVer)
		{
			iRet = destBuf.writeUInt8(bHasStationStartParam);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Both the version and the flag must allow it, so a flag of 1 at cutVer 100 still writes
		// nothing.
		if (VERSION_stStationStartParam <= cutVer && 1 == bHasStationStartParam)
		{
			iRet = stStationStartParam.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt64(ref ullBufferFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRandItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRandItemPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wGoldRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wBuyInGameRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEmergencyGasTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEmergencyGasGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stRacerInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stVehicleParam.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bVehicleSkillNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is checked before the loop, so no more than 10 skills are ever read.
		if (10 < bVehicleSkillNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bVehicleSkillNum; i++)
		{
			iRet = astVehicleSkill[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// stSkipStageInfo has no flag and is always present, between the skills and the first
		// optional section.
		iRet = stSkipStageInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bHasComboModeCfg);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The flag byte just read decides whether stComboModeCfg follows; when it is not 1, the
		// struct keeps its previous contents.
		if (1 == bHasComboModeCfg)
		{
			iRet = stComboModeCfg.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bHasDFModeInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (1 == bHasDFModeInfo)
		{
			iRet = stDFModeInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bHasFriendRelayCarParam);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (1 == bHasFriendRelayCarParam)
		{
			// The friend relay car uses its own VehiclePhyParam instance, separate from
			// stVehicleParam, so reading one never overwrites the other.
			iRet = stFriendRelayCarVehicleParam.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Below version 110 the flag is not read and keeps its earlier value, but the next check
		// also tests cutVer, so the station section is not read either.
		if (VERSION_bHasStationStartParam <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bHasStationStartParam);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_stStationStartParam <= cutVer && 1 == bHasStationStartParam)
		{
			iRet = stStationStartParam.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
