/*
 * Carries the player's own full record: the visible part, the current car, currencies and
 * counters, single-game bonus settings, show-off lists and two later additions. pack and unpack go
 * through the members in one fixed order and return on the first error, so the two method bodies
 * must be changed together. A cutVer of 0 or above 136 becomes 136 and is handed to every nested
 * record, which applies its own version gates. The members added at versions 23 and 110 sit at the
 * end and are skipped when cutVer is older. construct resets every member, nested ones included.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The player's own record as the server sends it.
/// </summary>
public class PlayerBaseInfo
{
	public PlayerVisibleBaseInfo stVisibleInfo;
	public VehicleIDInfo stCurCar;
	public uint dwGold;
	public uint dwTire;
	public uint dwLuckPoint;
	public uint dwEnergy;
	public uint dwStationKey;
	public byte bBuyEnergyRemainNum;
	public byte bRecvEnergyRemainNum;
	public uint dwRandItemID;
	public int iRandItemPara1;
	public byte bSingleGameBonusTaskType;
	public uint dwSingleGameBonusTaskThreshold;
	public uint dwSingleGameBonusTaskAwardGold;
	public byte bSingleGameBonusTaskScoreRatio;
	public byte bSingleGameBonusTaskExpRatio;
	public ShowOffCarIDArray stShowOffCarIDArray;
	public ShowOffWeaponIDArray stShowOffWeaponIDArray;
	/// <summary>
	/// Present on the wire only when cutVer is 23 or later. Otherwise it is neither written nor
	/// read and keeps its previous value.
	/// </summary>
	public PlayerGoldBuyUnlockInfoArray stPlayerGoldBuyUnlockInfoArray;	//from version 23
	/// <summary>
	/// Present only when cutVer is 110 or later, and it always comes after the version-23 member.
	/// </summary>
	public StationInfo stStationInfo;	//from version 110

	public PlayerBaseInfo()
	{
		stVisibleInfo = new PlayerVisibleBaseInfo();
		stCurCar = new VehicleIDInfo();
		stShowOffCarIDArray = new ShowOffCarIDArray();
		stShowOffWeaponIDArray = new ShowOffWeaponIDArray();
		stPlayerGoldBuyUnlockInfoArray = new PlayerGoldBuyUnlockInfoArray();
		// Every nested record is created here, including the version-gated ones, so construct,
		// pack and unpack can call them without null checks.
		stStationInfo = new StationInfo();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// These thresholds gate the trailing members in pack and unpack. Because the gated members sit
	/// last, an older cutVer simply cuts off the tail of the record.
	/// </summary>
	public static readonly uint VERSION_stPlayerGoldBuyUnlockInfoArray = 23;
	public static readonly uint VERSION_stStationInfo = 110;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Nested records are reset through their own construct. A failure there returns early and
		// leaves the later scalar fields unchanged.
		iRet = stVisibleInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stCurCar.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		dwGold = 0;
		dwTire = 0;
		dwLuckPoint = 0;
		dwEnergy = 0;
		dwStationKey = 0;
		bBuyEnergyRemainNum = 0;
		bRecvEnergyRemainNum = 0;
		dwRandItemID = 0;
		iRandItemPara1 = 0;
		bSingleGameBonusTaskType = 0;
		dwSingleGameBonusTaskThreshold = 0;
		dwSingleGameBonusTaskAwardGold = 0;
		bSingleGameBonusTaskScoreRatio = 0;
		bSingleGameBonusTaskExpRatio = 0;
		iRet = stShowOffCarIDArray.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stShowOffWeaponIDArray.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stPlayerGoldBuyUnlockInfoArray.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stStationInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0, or anything above 136, means the newest layout, 136.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// The visible record receives the same cutVer, so at cutVer 50 it also leaves out its own
		// version-110 field.
		iRet = stVisibleInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stCurCar.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Between the car and the show-off lists come 41 bytes of scalars, in this exact order:
		// five uint32, two uint8, a uint32, a signed int32, a uint8, two uint32 and two uint8.
		iRet = destBuf.writeUInt32(dwGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTire);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEnergy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwStationKey);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bBuyEnergyRemainNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRecvEnergyRemainNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRandItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Written as a signed 32-bit value, unlike its unsigned neighbours, so unpack must read it
		// with readInt32 to match.
		iRet = destBuf.writeInt32(iRandItemPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSingleGameBonusTaskType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSingleGameBonusTaskThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSingleGameBonusTaskAwardGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSingleGameBonusTaskScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSingleGameBonusTaskExpRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stShowOffCarIDArray.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stShowOffWeaponIDArray.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Example: cutVer 50 writes this array but not stStationInfo, cutVer 22 writes neither,
		// and cutVer 0 is clamped to 136 and writes both.
		if (VERSION_stPlayerGoldBuyUnlockInfoArray <= cutVer)
		{
			iRet = stPlayerGoldBuyUnlockInfoArray.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_stStationInfo <= cutVer)
		{
			iRet = stStationInfo.pack(ref destBuf, cutVer);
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

		// Reads in the order pack writes. A failure part-way returns with the members read so far
		// already overwritten.
		iRet = stVisibleInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stCurCar.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTire);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEnergy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwStationKey);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bBuyEnergyRemainNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRecvEnergyRemainNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRandItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A signed read, mirroring writeInt32 in pack.
		iRet = srcBuf.readInt32(ref iRandItemPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSingleGameBonusTaskType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSingleGameBonusTaskThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSingleGameBonusTaskAwardGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSingleGameBonusTaskScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSingleGameBonusTaskExpRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stShowOffCarIDArray.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stShowOffWeaponIDArray.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// With an older cutVer the gated members are not read and keep what construct or an
		// earlier unpack left in them, so the reader's cutVer must equal the writer's.
		if (VERSION_stPlayerGoldBuyUnlockInfoArray <= cutVer)
		{
			iRet = stPlayerGoldBuyUnlockInfoArray.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_stStationInfo <= cutVer)
		{
			iRet = stStationInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
