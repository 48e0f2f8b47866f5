/*
 * Packs and unpacks one end-of-race record: scalar counters, four counted arrays, the speed-sample
 * bytes and three nested records, all in declaration order. For each counted part, the one-byte
 * count goes first and is checked against the capacity the constructor set (50, 50, 100, 20 for
 * the arrays, 20 for the samples), and only that many entries follow. The station-stat flag is on
 * the wire only when the normalized cutVer is at least 110, and the nested station record follows
 * only when that flag is 1. unpack overwrites only what the stream carries, so construct first if
 * stale entries matter.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Everything the client reports at the end of a race.
/// </summary>
public class EndGameData
{
	public uint dwScore;
	public uint dwTotalCoinCount;
	/// <summary>
	/// The count is one byte, but pack and unpack reject anything above 50, the length of
	/// astCheckPointStatData.
	/// </summary>
	public byte bPassedCheckPointNum;
	public CheckPointStatData[] astCheckPointStatData;	//[50] referto bPassedCheckPointNum
	/// <summary>
	/// It is bounded by 50, the length of astItemEffectInfo.
	/// </summary>
	public byte bItemEffectInfoNum;
	public ItemEffectInfo[] astItemEffectInfo;	//[50] referto bItemEffectInfoNum
	/// <summary>
	/// It is bounded by 100, the length of astGameAddGasEvent; byte values 101–255 fail.
	/// </summary>
	public byte bAddGasEventNum;
	public GameAddGasEvent[] astGameAddGasEvent;	//[100] referto bAddGasEventNum
	/// <summary>
	/// The record is packed whole, with the same cutVer, right after the gas events and before
	/// wAccHijackTruckTime.
	/// </summary>
	public StartGameData stStartGameData;
	public ushort wAccHijackTruckTime;
	public ushort wMaxHijackTruckTime;
	/// <summary>
	/// This field is 16 bits on the wire, so 0–65535.
	/// </summary>
	public ushort wDefeatFriendNum;
	public uint dwLastPassedFriendUID;
	public ushort wMaxComboChaCount;
	public ushort wCollisionCount;
	public ushort wJumpCarCount;
	public byte bDriftCount;
	/// <summary>
	/// This field is 16 bits, so values above 65535 cannot be carried.
	/// </summary>
	public ushort wDriftMilage;
	public uint dwDestroyedCarNum;
	public uint dwEndCountDownRealTime;
	public uint dwEndCountDownTime;
	/// <summary>
	/// This value is signed and written with writeInt32, so negatives survive a round trip. It sits
	/// among the unsigned countdown and rock mode fields, apart from the other iSecSR_ fields.
	/// </summary>
	public int iSecSR_MaxRange;
	public uint dwRockModeMaxTimeOnce;
	public uint dwRockModeMinDistance;
	public ushort wRockModeMaxDodgeCountOnce;
	public ushort wRockModeMaxHitCountOnce;
	public uint dwFlyModeMaxTimeOnce;
	public uint dwFlyModeMaxMilageOnce;
	public uint dwFlyModeMinMilageOnce;
	public uint dwFlyModeMaxGoldOnce;
	public uint dwFlyModeMaxScoreOnce;
	public uint dwTotalAddPowerNum;
	public uint dwTotalConsumePowerNum;
	public uint dwTotalLargerTime;
	public uint dwTotalOilFreeTime;
	/// <summary>
	/// This is a plain one-byte value, not a count; no array follows it.
	/// </summary>
	public byte bRCarDeadBoostNum;
	public ushort wRCarDeadBoostTime;
	public byte bRCarTriStation;
	/// <summary>
	/// The nested record is packed between bRCarTriStation and iRaceLeftCount with the caller's
	/// cutVer.
	/// </summary>
	public GameRelayInfo stGameRelayInfo;
	public int iRaceLeftCount;
	public int iRaceRightCount;
	public int iRaceJumpCount;
	public int iJumpUpTotalTime;
	public int iSpeedDebuffMax;
	public int iSpeedDebuffMin;
	public int iRaceSpeedUpMax;
	public int iRaceFCMin;
	public int iSecSR_MinRange;
	public uint dwMinAwardStageInterval;
	public int iSecSR_Score;
	public int iSecSR_Count1;
	public int iSecSR_Count2;
	public int iSecBOSS_MinRange;
	public int iSecBOSS_MaxRange;
	public int iSecBOSS_Count1;
	public int iSecBOSS_Count2;
	public uint dwTotalHelicopterTime;
	public uint dwTotalAwardStageTime;
	public uint dwTotalNoConsumeTime;
	public uint dwTotalNoConsumeTimeEx;
	public uint dwMaxChaDistance;
	public uint dwTriggerChaCount;
	/// <summary>
	/// Counts raw bytes of szSpeedSample and must be 20 or less.
	/// </summary>
	public byte bSpeedSampleNum;
	/// <summary>
	/// The bytes are treated as raw data: exactly bSpeedSampleNum bytes go out, with no terminator
	/// after them.
	/// </summary>
	public byte[] szSpeedSample;	//[20] referto bSpeedSampleNum
	public ushort wBossSkillsAttackCount;
	public uint dwBossSkillsAttackMin;
	public uint dwBossSkillsAttackMax;
	public ushort wBossSkillsAttackCDMax;
	public ushort wUserNormalAttackCount;
	public uint dwUserNormalAttackMin;
	public uint dwUserNormalAttackMax;
	public ushort wUserNormalAttackCDMin;
	public ushort wUserNormalAttackCDMax;
	public ushort wHPLossMax;
	public ushort wHPLossMin;
	public int iHijackTruckCount1;
	public int iHijackTruckCount2;
	/// <summary>
	/// The flag is on the wire only when the normalized cutVer is 110 or more.
	/// </summary>
	public byte bHasStationStat;	//from version 110
	/// <summary>
	/// The record is sent only when cutVer is at least 110 and bHasStationStat is exactly 1. A flag
	/// of 2 writes the flag byte but no record.
	/// </summary>
	public StationStatData stStationStat;	//present when bHasStationStat is 1, from version 110
	/// <summary>
	/// It is bounded by 20, the length of astRacerSkillStatInfo.
	/// </summary>
	public byte bRacerSkillStatNum;
	public RacerSkillStatInfo[] astRacerSkillStatInfo;	//[20] referto bRacerSkillStatNum

	/// <summary>
	/// Allocates every array at its fixed capacity and fills each slot. The count checks in pack
	/// and unpack are then the only bound the loops need.
	/// </summary>
	public EndGameData()
	{
		astCheckPointStatData = new CheckPointStatData[50];
		for (int i = 0; i < 50; i++) { astCheckPointStatData[i] = new CheckPointStatData(); }
		astItemEffectInfo = new ItemEffectInfo[50];
		for (int i = 0; i < 50; i++) { astItemEffectInfo[i] = new ItemEffectInfo(); }
		astGameAddGasEvent = new GameAddGasEvent[100];
		for (int i = 0; i < 100; i++) { astGameAddGasEvent[i] = new GameAddGasEvent(); }
		stStartGameData = new StartGameData();
		stGameRelayInfo = new GameRelayInfo();
		szSpeedSample = new byte[20];
		stStationStat = new StationStatData();
		astRacerSkillStatInfo = new RacerSkillStatInfo[20];
		for (int i = 0; i < 20; i++) { astRacerSkillStatInfo[i] = new RacerSkillStatInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// Both the flag and the record it guards switch on at the same version, so at any cutVer
	/// either both may appear or neither does.
	/// </summary>
	public static readonly uint VERSION_bHasStationStat = 110;
	public static readonly uint VERSION_stStationStat = 110;

	/// <summary>
	/// Zeroes the scalars and calls construct on each nested record and each array element, in
	/// declaration order. It returns at the first error, and fields after that point keep their old
	/// values.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwScore = 0;
		dwTotalCoinCount = 0;
		bPassedCheckPointNum = 0;
		for (int i = 0; i < astCheckPointStatData.Length; i++)
		{
			iRet = astCheckPointStatData[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		bItemEffectInfoNum = 0;
		for (int i = 0; i < astItemEffectInfo.Length; i++)
		{
			iRet = astItemEffectInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		bAddGasEventNum = 0;
		for (int i = 0; i < astGameAddGasEvent.Length; i++)
		{
			iRet = astGameAddGasEvent[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		iRet = stStartGameData.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		wAccHijackTruckTime = 0;
		wMaxHijackTruckTime = 0;
		wDefeatFriendNum = 0;
		dwLastPassedFriendUID = 0;
		wMaxComboChaCount = 0;
		wCollisionCount = 0;
		wJumpCarCount = 0;
		bDriftCount = 0;
		wDriftMilage = 0;
		dwDestroyedCarNum = 0;
		dwEndCountDownRealTime = 0;
		dwEndCountDownTime = 0;
		iSecSR_MaxRange = 0;
		dwRockModeMaxTimeOnce = 0;
		dwRockModeMinDistance = 0;
		wRockModeMaxDodgeCountOnce = 0;
		wRockModeMaxHitCountOnce = 0;
		dwFlyModeMaxTimeOnce = 0;
		dwFlyModeMaxMilageOnce = 0;
		dwFlyModeMinMilageOnce = 0;
		dwFlyModeMaxGoldOnce = 0;
		dwFlyModeMaxScoreOnce = 0;
		dwTotalAddPowerNum = 0;
		dwTotalConsumePowerNum = 0;
		dwTotalLargerTime = 0;
		dwTotalOilFreeTime = 0;
		bRCarDeadBoostNum = 0;
		wRCarDeadBoostTime = 0;
		bRCarTriStation = 0;
		iRet = stGameRelayInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRaceLeftCount = 0;
		iRaceRightCount = 0;
		iRaceJumpCount = 0;
		iJumpUpTotalTime = 0;
		iSpeedDebuffMax = 0;
		iSpeedDebuffMin = 0;
		iRaceSpeedUpMax = 0;
		iRaceFCMin = 0;
		iSecSR_MinRange = 0;
		dwMinAwardStageInterval = 0;
		iSecSR_Score = 0;
		iSecSR_Count1 = 0;
		iSecSR_Count2 = 0;
		iSecBOSS_MinRange = 0;
		iSecBOSS_MaxRange = 0;
		iSecBOSS_Count1 = 0;
		iSecBOSS_Count2 = 0;
		dwTotalHelicopterTime = 0;
		dwTotalAwardStageTime = 0;
		dwTotalNoConsumeTime = 0;
		dwTotalNoConsumeTimeEx = 0;
		dwMaxChaDistance = 0;
		dwTriggerChaCount = 0;
		bSpeedSampleNum = 0;
		// Setting bSpeedSampleNum to 0 alone would leave old sample bytes in the buffer; they are
		// cleared here.
		System.Array.Clear(szSpeedSample, 0, szSpeedSample.Length);
		wBossSkillsAttackCount = 0;
		dwBossSkillsAttackMin = 0;
		dwBossSkillsAttackMax = 0;
		wBossSkillsAttackCDMax = 0;
		wUserNormalAttackCount = 0;
		dwUserNormalAttackMin = 0;
		dwUserNormalAttackMax = 0;
		wUserNormalAttackCDMin = 0;
		wUserNormalAttackCDMax = 0;
		wHPLossMax = 0;
		wHPLossMin = 0;
		iHijackTruckCount1 = 0;
		iHijackTruckCount2 = 0;
		// With the flag at 0, a later pack skips the station record even at cutVer 136.
		bHasStationStat = 0;
		iRet = stStationStat.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bRacerSkillStatNum = 0;
		for (int i = 0; i < astRacerSkillStatInfo.Length; i++)
		{
			iRet = astRacerSkillStatInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// cutVer 0 or any value above 136 packs the newest layout, including the station-stat
		// flag.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Score and coin count take the first 8 bytes, ahead of the first count byte.
		iRet = destBuf.writeUInt32(dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalCoinCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPassedCheckPointNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is already written when this runs; 51 checkpoints returns
		// TDR_ERR_REFER_SURPASS_COUNT, and no element is packed.
		if (50 < bPassedCheckPointNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPassedCheckPointNum; i++)
		{
			iRet = astCheckPointStatData[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bItemEffectInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (50 < bItemEffectInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bItemEffectInfoNum; i++)
		{
			iRet = astItemEffectInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bAddGasEventNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Because the count is a byte, values 101 through 255 are the ones that can fail here.
		if (100 < bAddGasEventNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAddGasEventNum; i++)
		{
			iRet = astGameAddGasEvent[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// StartGameData receives the same cutVer, so any version rules inside it follow the
		// caller's choice.
		iRet = stStartGameData.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wAccHijackTruckTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMaxHijackTruckTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wDefeatFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLastPassedFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMaxComboChaCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wCollisionCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wJumpCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Widths change from field to field (8, 16 and 32 bits), so byte offsets must be summed
		// field by field; reordering any write shifts everything after it.
		iRet = destBuf.writeUInt8(bDriftCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wDriftMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDestroyedCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEndCountDownRealTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEndCountDownTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The signed write matches the int field; the unsigned rock mode fields follow.
		iRet = destBuf.writeInt32(iSecSR_MaxRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRockModeMaxTimeOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRockModeMinDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wRockModeMaxDodgeCountOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wRockModeMaxHitCountOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyModeMaxTimeOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyModeMaxMilageOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyModeMinMilageOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyModeMaxGoldOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyModeMaxScoreOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalAddPowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalConsumePowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalLargerTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalOilFreeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRCarDeadBoostNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wRCarDeadBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRCarTriStation);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The relay record sits between the byte fields and the run of signed 32-bit counters.
		iRet = stGameRelayInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// From here through iSecBOSS_Count2, most fields are signed 32-bit, interrupted only by
		// the unsigned dwMinAwardStageInterval.
		iRet = destBuf.writeInt32(iRaceLeftCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRaceRightCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRaceJumpCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iJumpUpTotalTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSpeedDebuffMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSpeedDebuffMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRaceSpeedUpMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRaceFCMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecSR_MinRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMinAwardStageInterval);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecSR_Score);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecSR_Count1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecSR_Count2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecBOSS_MinRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecBOSS_MaxRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecBOSS_Count1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSecBOSS_Count2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalHelicopterTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalAwardStageTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalNoConsumeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalNoConsumeTimeEx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxChaDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTriggerChaCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSpeedSampleNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// For example, a count of 5 writes one count byte then 5 sample bytes, 6 bytes in all. A
		// count of 21 fails after the count byte is written.
		if (20 < bSpeedSampleNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		iRet = destBuf.writeCString(szSpeedSample, bSpeedSampleNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wBossSkillsAttackCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossSkillsAttackMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossSkillsAttackMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wBossSkillsAttackCDMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wUserNormalAttackCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUserNormalAttackMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUserNormalAttackMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wUserNormalAttackCDMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wUserNormalAttackCDMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wHPLossMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wHPLossMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iHijackTruckCount1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iHijackTruckCount2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// At cutVer 100 the flag byte is omitted, and the next field written is
		// bRacerSkillStatNum.
		if (VERSION_bHasStationStat <= cutVer)
		{
			iRet = destBuf.writeUInt8(bHasStationStat);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// The record needs both the version and a flag of 1. A flag byte written as 0 tells the
		// reader that no record follows.
		if (VERSION_stStationStat <= cutVer && 1 == bHasStationStat)
		{
			iRet = stStationStat.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bRacerSkillStatNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The racer skill count is checked against 20 before any entry is packed.
		if (20 < bRacerSkillStatNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bRacerSkillStatNum; i++)
		{
			iRet = astRacerSkillStatInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// unpack must use the cutVer the data was packed with. Data packed at 136 but read at 100
		// skips the flag byte, so that byte is taken as bRacerSkillStatNum.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalCoinCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPassedCheckPointNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above 50 in the stream fails before element reads. Elements from earlier arrays
		// stay overwritten.
		if (50 < bPassedCheckPointNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPassedCheckPointNum; i++)
		{
			iRet = astCheckPointStatData[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bItemEffectInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (50 < bItemEffectInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bItemEffectInfoNum; i++)
		{
			iRet = astItemEffectInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bAddGasEventNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A gas event count above 100 stops the read here; later fields keep their prior values.
		if (100 < bAddGasEventNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAddGasEventNum; i++)
		{
			iRet = astGameAddGasEvent[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Nested records are read with the same cutVer as the outer record so the byte positions
		// line up with pack.
		iRet = stStartGameData.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wAccHijackTruckTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wMaxHijackTruckTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wDefeatFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLastPassedFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wMaxComboChaCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wCollisionCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wJumpCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The one-byte read must match the one-byte write; a 16-bit read here would shift every
		// later field.
		iRet = srcBuf.readUInt8(ref bDriftCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wDriftMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDestroyedCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEndCountDownRealTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEndCountDownTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecSR_MaxRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRockModeMaxTimeOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRockModeMinDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wRockModeMaxDodgeCountOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wRockModeMaxHitCountOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyModeMaxTimeOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyModeMaxMilageOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyModeMinMilageOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyModeMaxGoldOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyModeMaxScoreOnce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalAddPowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalConsumePowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalLargerTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalOilFreeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRCarDeadBoostNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wRCarDeadBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRCarTriStation);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The relay record is read at the same point as in pack.
		iRet = stGameRelayInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRaceLeftCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRaceRightCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRaceJumpCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iJumpUpTotalTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSpeedDebuffMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSpeedDebuffMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRaceSpeedUpMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRaceFCMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecSR_MinRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMinAwardStageInterval);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecSR_Score);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecSR_Count1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecSR_Count2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecBOSS_MinRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecBOSS_MaxRange);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecBOSS_Count1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSecBOSS_Count2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalHelicopterTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalAwardStageTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalNoConsumeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalNoConsumeTimeEx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxChaDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTriggerChaCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSpeedSampleNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A sample count above 20 is rejected before the buffer read, so it cannot run past
		// szSpeedSample.
		if (20 < bSpeedSampleNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Exactly bSpeedSampleNum bytes are read; sample bytes past that keep earlier values.
		iRet = srcBuf.readCString(ref szSpeedSample, bSpeedSampleNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wBossSkillsAttackCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossSkillsAttackMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossSkillsAttackMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wBossSkillsAttackCDMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wUserNormalAttackCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUserNormalAttackMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUserNormalAttackMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wUserNormalAttackCDMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wUserNormalAttackCDMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wHPLossMax);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wHPLossMin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iHijackTruckCount1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iHijackTruckCount2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Below version 110 the flag is not read and keeps its current value.
		if (VERSION_bHasStationStat <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bHasStationStat);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// The test uses the flag just read. At cutVer below 110 it fails whatever the stale flag
		// holds, so no station bytes are consumed.
		if (VERSION_stStationStat <= cutVer && 1 == bHasStationStat)
		{
			iRet = stStationStat.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bRacerSkillStatNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// At most 20 racer skill entries are read; a larger count fails with nothing read past the
		// count byte.
		if (20 < bRacerSkillStatNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bRacerSkillStatNum; i++)
		{
			iRet = astRacerSkillStatInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
