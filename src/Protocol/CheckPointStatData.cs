/*
 * Holds one checkpoint's race statistics and serializes them field by field in a fixed order. Each
 * variable-length list goes on the wire as a count, one byte wide or 32-bit for the two power
 * lists, followed by that many entries, and the count is capped at the length of an array the
 * constructor preallocates. construct() zeroes every scalar and count and calls construct() on
 * every nested element. pack and unpack share one field order and the same cutVer rule, and the
 * last two fields exist on the wire only when cutVer is 92 or higher.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Statistics of one stage (checkpoint) of a race, reported in EndGameData.
/// </summary>
public class CheckPointStatData
{
	/// <summary>
	/// The first four fields are 32-bit and most of the counters after them 16-bit; each field's C#
	/// type matches the width pack uses for it, so widening a type here also means changing its
	/// write and read.
	/// </summary>
	public uint dwEndTime;
	public uint dwPastRealTime;
	public uint dwPauseRealTime;
	public uint dwMileage;
	public ushort wDriftMilage;
	public ushort wAwardStageMilage;
	public ushort wGenerateItemNum;
	public ushort wCollisionCount;
	public ushort wTotalCarCount;
	public ushort wPassedCarNumNear;
	public ushort wPassedCarNumFar;
	public ushort wPassedFriendNum;
	public ushort wCollectRubyNum;
	public ushort wLargeComboIntervalCount;
	public uint dwMaxComboInterval;
	public ushort wMaxSpeedRecord;
	public ushort wStageBeginGas;
	/// <summary>
	/// bChaCountsLen says how many leading ChaCounts entries are serialized; pack and unpack refuse
	/// any value above 15.
	/// </summary>
	public byte bChaCountsLen;
	public uint[] ChaCounts;	//[15] referto bChaCountsLen
	/// <summary>
	/// Only the first bPickGoldNumLen of the four PickGoldNum slots go on the wire.
	/// </summary>
	public byte bPickGoldNumLen;
	public uint[] PickGoldNum;	//[4] referto bPickGoldNumLen
	/// <summary>
	/// bScoreTypeLen may run from 0 to 28; the other ScoreType slots are neither written nor read.
	/// </summary>
	public byte bScoreTypeLen;
	public uint[] ScoreType;	//[28] referto bScoreTypeLen
	public byte bItemPickInfoNum;
	public ItemPickInfo[] astItemPickInfo;	//[6] referto bItemPickInfoNum
	public byte bAwardStageCount;
	public uint dwAwardStageTime;
	public byte bGenerateTruckNum;
	public byte bHelicopterNum;
	public uint dwHelicopterTime;
	public byte bDestroyedHelicopterNum;
	public byte bPerfectDodgeNum;
	public byte bNPCCarNum;
	public byte bDefeatNPCCarNum;
	public byte bHijackTruckNum;
	public byte bRockModeCount;
	public uint dwRockModeTime;
	public uint dwRockModeMilage;
	public ushort wTotalRockNum;
	public ushort wHitRockNum;
	public ushort wDodgeRockNum;
	public byte bFlyModeCount;
	public uint dwFlyModeTime;
	public uint dwFlyModeMilage;
	public ushort wFlyModePickGoldNum;
	public ushort wFlyModePickRubyNum;
	/// <summary>
	/// dwAddPowerNum is a 32-bit count on the wire, yet pack and unpack cap it at 3.
	/// </summary>
	public uint dwAddPowerNum;
	public AddPowerEventCount[] astAddPowerEventCount;	//[3] referto dwAddPowerNum
	/// <summary>
	/// dwConsumePowerNum has the same 32-bit width and the same cap of 3 as dwAddPowerNum.
	/// </summary>
	public uint dwConsumePowerNum;
	public ConsumePowerEventCount[] astConsumePowerEventCount;	//[3] referto dwConsumePowerNum
	public ushort wBeginBossGas;
	public ushort wWonBossGas;
	public ushort wBossRefuelGas;
	public ushort wUseNuclearBoomNum;
	public uint dwBossMinionBeginTime;
	public uint dwBossStageBeginTime;
	public uint dwDefeatBossTime;
	/// <summary>
	/// bBossWeaponNum and bPlayerWeaponNum each select how many of the ten preallocated damage
	/// records are serialized.
	/// </summary>
	public byte bBossWeaponNum;
	public BossDamageStatistics[] astBossDamageStatistics;	//[10] referto bBossWeaponNum
	public BossBaseStatistics stBossBaseStatistics;
	public byte bPlayerWeaponNum;
	public PlayerDamageStatistics[] astPlayerDamageStatistics;	//[10] referto bPlayerWeaponNum
	public CollisionCarStatistics stCollisionCarStatistics;	//from version 92
	public byte bHasMotorRleayState;	//from version 92

	/// <summary>
	/// The constructor sizes every array to the literal bound that pack and unpack check (15, 4,
	/// 28, 6, 3, 3, 10, 10) and fills each object array with fresh instances; changing one size
	/// without its check would let an index run past the array.
	/// </summary>
	public CheckPointStatData()
	{
		ChaCounts = new uint[15];
		PickGoldNum = new uint[4];
		ScoreType = new uint[28];
		astItemPickInfo = new ItemPickInfo[6];
		for (int i = 0; i < 6; i++) { astItemPickInfo[i] = new ItemPickInfo(); }
		astAddPowerEventCount = new AddPowerEventCount[3];
		for (int i = 0; i < 3; i++) { astAddPowerEventCount[i] = new AddPowerEventCount(); }
		astConsumePowerEventCount = new ConsumePowerEventCount[3];
		for (int i = 0; i < 3; i++) { astConsumePowerEventCount[i] = new ConsumePowerEventCount(); }
		astBossDamageStatistics = new BossDamageStatistics[10];
		for (int i = 0; i < 10; i++) { astBossDamageStatistics[i] = new BossDamageStatistics(); }
		stBossBaseStatistics = new BossBaseStatistics();
		astPlayerDamageStatistics = new PlayerDamageStatistics[10];
		for (int i = 0; i < 10; i++) { astPlayerDamageStatistics[i] = new PlayerDamageStatistics(); }
		stCollisionCarStatistics = new CollisionCarStatistics();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// Both version gates are 92: a cutVer from 1 to 91 leaves stCollisionCarStatistics and
	/// bHasMotorRleayState out of the message, while 92 and up, or 0, include them.
	/// </summary>
	public static readonly uint VERSION_stCollisionCarStatistics = 92;
	public static readonly uint VERSION_bHasMotorRleayState = 92;

	/// <summary>
	/// construct returns the object to a zeroed state: scalars and counts become 0, the three uint
	/// arrays are cleared in full, and every nested element has its own construct called, not just
	/// those within the current counts.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwEndTime = 0;
		dwPastRealTime = 0;
		dwPauseRealTime = 0;
		dwMileage = 0;
		wDriftMilage = 0;
		wAwardStageMilage = 0;
		wGenerateItemNum = 0;
		wCollisionCount = 0;
		wTotalCarCount = 0;
		wPassedCarNumNear = 0;
		wPassedCarNumFar = 0;
		wPassedFriendNum = 0;
		wCollectRubyNum = 0;
		wLargeComboIntervalCount = 0;
		dwMaxComboInterval = 0;
		wMaxSpeedRecord = 0;
		wStageBeginGas = 0;
		// Setting each count to 0 means a pack straight after construct writes every list as just
		// its count, with no entries.
		bChaCountsLen = 0;
		// Array.Clear zeroes all 15 entries, so stale values from an earlier unpack do not survive
		// a reset, even past the count.
		System.Array.Clear(ChaCounts, 0, ChaCounts.Length);
		bPickGoldNumLen = 0;
		System.Array.Clear(PickGoldNum, 0, PickGoldNum.Length);
		bScoreTypeLen = 0;
		System.Array.Clear(ScoreType, 0, ScoreType.Length);
		bItemPickInfoNum = 0;
		for (int i = 0; i < astItemPickInfo.Length; i++)
		{
			// The first element whose construct fails ends the reset; the fields after it keep
			// their previous values.
			iRet = astItemPickInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		bAwardStageCount = 0;
		dwAwardStageTime = 0;
		bGenerateTruckNum = 0;
		bHelicopterNum = 0;
		dwHelicopterTime = 0;
		bDestroyedHelicopterNum = 0;
		bPerfectDodgeNum = 0;
		bNPCCarNum = 0;
		bDefeatNPCCarNum = 0;
		bHijackTruckNum = 0;
		bRockModeCount = 0;
		dwRockModeTime = 0;
		dwRockModeMilage = 0;
		wTotalRockNum = 0;
		wHitRockNum = 0;
		wDodgeRockNum = 0;
		bFlyModeCount = 0;
		dwFlyModeTime = 0;
		dwFlyModeMilage = 0;
		wFlyModePickGoldNum = 0;
		wFlyModePickRubyNum = 0;
		dwAddPowerNum = 0;
		for (int i = 0; i < astAddPowerEventCount.Length; i++)
		{
			iRet = astAddPowerEventCount[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		dwConsumePowerNum = 0;
		for (int i = 0; i < astConsumePowerEventCount.Length; i++)
		{
			iRet = astConsumePowerEventCount[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		wBeginBossGas = 0;
		wWonBossGas = 0;
		wBossRefuelGas = 0;
		wUseNuclearBoomNum = 0;
		dwBossMinionBeginTime = 0;
		dwBossStageBeginTime = 0;
		dwDefeatBossTime = 0;
		bBossWeaponNum = 0;
		for (int i = 0; i < astBossDamageStatistics.Length; i++)
		{
			iRet = astBossDamageStatistics[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		// stBossBaseStatistics is a single nested struct, reset in place rather than replaced.
		iRet = stBossBaseStatistics.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bPlayerWeaponNum = 0;
		for (int i = 0; i < astPlayerDamageStatistics.Length; i++)
		{
			iRet = astPlayerDamageStatistics[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		// stCollisionCarStatistics is reset whatever cutVer a later pack or unpack will use.
		iRet = stCollisionCarStatistics.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// bHasMotorRleayState is zeroed last, matching its place at the end of the wire layout.
		bHasMotorRleayState = 0;

		// Reaching here means every nested construct returned TDR_NO_ERROR.
		return iRet;
	}

	/// <summary>
	/// pack writes the fields in declaration order, stopping at the first failed write or oversize
	/// count and returning that code; anything written before the stop has already been passed to
	/// destBuf.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// cutVer 0 or above 136 becomes 136; BASEVERSION 1 then rejects nothing, so only the
		// version gates near the end depend on the caller's value.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// The first seventeen fields are fixed width: five 32-bit and twelve 16-bit values, in
		// this exact order.
		iRet = destBuf.writeUInt32(dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPastRealTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPauseRealTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMileage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wDriftMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wAwardStageMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wGenerateItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wCollisionCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wTotalCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wPassedCarNumNear);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wPassedCarNumFar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wPassedFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wCollectRubyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wLargeComboIntervalCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxComboInterval);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMaxSpeedRecord);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wStageBeginGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Each list follows the same pattern: the count is written first, then checked against its
		// bound, then that many entries follow; a count of 3 here writes three 32-bit ChaCounts
		// values after the count byte.
		iRet = destBuf.writeUInt8(bChaCountsLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The check comes after the write, so a count of 16 fails with TDR_ERR_REFER_SURPASS_COUNT
		// after writeUInt8 has been called for it and before any entry.
		if (15 < bChaCountsLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bChaCountsLen; i++)
		{
			iRet = destBuf.writeUInt32(ChaCounts[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bPickGoldNumLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// PickGoldNum accepts counts 0 to 4; a count of 2 writes PickGoldNum[0] and PickGoldNum[1]
		// only.
		if (4 < bPickGoldNumLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPickGoldNumLen; i++)
		{
			iRet = destBuf.writeUInt32(PickGoldNum[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bScoreTypeLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// ScoreType allows up to 28 values after its count byte.
		if (28 < bScoreTypeLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bScoreTypeLen; i++)
		{
			iRet = destBuf.writeUInt32(ScoreType[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bItemPickInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// ItemPickInfo entries are packed with the same cutVer, so each entry is packed at this
		// message's version.
		if (6 < bItemPickInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bItemPickInfoNum; i++)
		{
			iRet = astItemPickInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// A run of fixed-width counters follows with no list between them, from bAwardStageCount
		// to wFlyModePickRubyNum.
		iRet = destBuf.writeUInt8(bAwardStageCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAwardStageTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bGenerateTruckNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHelicopterNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwHelicopterTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bDestroyedHelicopterNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPerfectDodgeNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bNPCCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bDefeatNPCCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHijackTruckNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRockModeCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRockModeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRockModeMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wTotalRockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wHitRockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wDodgeRockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bFlyModeCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyModeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyModeMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wFlyModePickGoldNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wFlyModePickRubyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The two power counts are written with writeUInt32, four times the width of the other
		// list counts; unpack must read them with readUInt32.
		iRet = destBuf.writeUInt32(dwAddPowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// With dwAddPowerNum 4 the method returns after writing the count and before any
		// AddPowerEventCount entry or later field.
		if (3 < dwAddPowerNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// i is an int compared with the uint count; the cap of 3 above keeps the loop short and
		// the index in range.
		for (int i = 0; i < dwAddPowerNum; i++)
		{
			iRet = astAddPowerEventCount[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwConsumePowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (3 < dwConsumePowerNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwConsumePowerNum; i++)
		{
			// Consume-power entries are packed at the message's cutVer just like the add-power
			// ones.
			iRet = astConsumePowerEventCount[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Four 16-bit boss counters and three 32-bit times come next, written unconditionally.
		iRet = destBuf.writeUInt16(wBeginBossGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wWonBossGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wBossRefuelGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wUseNuclearBoomNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossMinionBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossStageBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDefeatBossTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bBossWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The ten-entry bound matches astBossDamageStatistics; the bound for bPlayerWeaponNum
		// below matches astPlayerDamageStatistics.
		if (10 < bBossWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bBossWeaponNum; i++)
		{
			iRet = astBossDamageStatistics[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// stBossBaseStatistics has no count and is written every time, between the two weapon
		// lists.
		iRet = stBossBaseStatistics.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPlayerWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (10 < bPlayerWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPlayerWeaponNum; i++)
		{
			iRet = astPlayerDamageStatistics[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Fields added at version 92 are written only when the effective cutVer reaches 92, so
		// packing at 80 ends after the player damage list and a receiver unpacking at 80 expects
		// the same end.
		if (VERSION_stCollisionCarStatistics <= cutVer)
		{
			iRet = stCollisionCarStatistics.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// bHasMotorRleayState is gated separately but on the same version 92, so the two late
		// fields always appear or disappear together.
		if (VERSION_bHasMotorRleayState <= cutVer)
		{
			iRet = destBuf.writeUInt8(bHasMotorRleayState);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Returns TDR_NO_ERROR when every write succeeded.
		return iRet;
	}

	/// <summary>
	/// unpack reads in exactly pack's order and with the same version gates, filling the existing
	/// fields and preallocated elements in place; on failure the fields read so far hold new values
	/// and the rest keep old ones.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Normalization matches pack, so pack and unpack called with the same cutVer agree on
		// whether the version-92 fields are present.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Fixed-width reads come first, each into its field by ref.
		iRet = srcBuf.readUInt32(ref dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPastRealTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPauseRealTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMileage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wDriftMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wAwardStageMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wGenerateItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wCollisionCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wTotalCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wPassedCarNumNear);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wPassedCarNumFar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wPassedFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wCollectRubyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wLargeComboIntervalCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxComboInterval);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wMaxSpeedRecord);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wStageBeginGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bChaCountsLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The bound is checked before the first element is read, so a received count of 16 is
		// refused and ChaCounts[i] never indexes past the 15 slots.
		if (15 < bChaCountsLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bChaCountsLen; i++)
		{
			// Entries past the received count are not touched and keep values from a previous
			// unpack or construct.
			iRet = srcBuf.readUInt32(ref ChaCounts[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bPickGoldNumLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (4 < bPickGoldNumLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPickGoldNumLen; i++)
		{
			iRet = srcBuf.readUInt32(ref PickGoldNum[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bScoreTypeLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (28 < bScoreTypeLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bScoreTypeLen; i++)
		{
			iRet = srcBuf.readUInt32(ref ScoreType[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bItemPickInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Each ItemPickInfo is unpacked into the object the constructor made; none is created
		// here.
		if (6 < bItemPickInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bItemPickInfoNum; i++)
		{
			iRet = astItemPickInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// From here to wFlyModePickRubyNum each counter is read straight into its field with no
		// bound check.
		iRet = srcBuf.readUInt8(ref bAwardStageCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAwardStageTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bGenerateTruckNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bHelicopterNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwHelicopterTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bDestroyedHelicopterNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPerfectDodgeNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNPCCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bDefeatNPCCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bHijackTruckNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRockModeCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRockModeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRockModeMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wTotalRockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wHitRockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wDodgeRockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bFlyModeCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyModeTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyModeMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wFlyModePickGoldNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wFlyModePickRubyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAddPowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The power counts are 32-bit, so a received value like 1000 is caught here with
		// TDR_ERR_REFER_SURPASS_COUNT before the loop could run past astAddPowerEventCount.
		if (3 < dwAddPowerNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwAddPowerNum; i++)
		{
			iRet = astAddPowerEventCount[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwConsumePowerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The same cap of 3 guards astConsumePowerEventCount.
		if (3 < dwConsumePowerNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwConsumePowerNum; i++)
		{
			iRet = astConsumePowerEventCount[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt16(ref wBeginBossGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wWonBossGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wBossRefuelGas);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wUseNuclearBoomNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossMinionBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossStageBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDefeatBossTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bBossWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A boss weapon count above 10 ends the read before any damage record or
		// stBossBaseStatistics is read.
		if (10 < bBossWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bBossWeaponNum; i++)
		{
			iRet = astBossDamageStatistics[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// stBossBaseStatistics is read unconditionally between the two weapon lists, as pack
		// writes it.
		iRet = stBossBaseStatistics.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPlayerWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The player damage list uses the same cap of 10 as the boss list.
		if (10 < bPlayerWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPlayerWeaponNum; i++)
		{
			iRet = astPlayerDamageStatistics[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// When the effective cutVer is below 92 these bytes are not consumed, and
		// stCollisionCarStatistics and bHasMotorRleayState keep their previous values.
		if (VERSION_stCollisionCarStatistics <= cutVer)
		{
			iRet = stCollisionCarStatistics.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_bHasMotorRleayState <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bHasMotorRleayState);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Success means every field up to the version gate was read; sender and receiver need the
		// same effective cutVer, or they disagree on whether the version-92 fields are there.
		return iRet;
	}
}
}
