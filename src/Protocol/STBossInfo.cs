/*
 * Moves a boss's setup between object and buffer as a flat run of fixed fields, interleaved with
 * two counted lists and one fixed pair. Weapon parameters and battle items live in arrays of 10
 * preallocated slots. dwWeaponNum and bBossBattleItemNum say how many leading slots are sent,
 * while AssessTime is sent as exactly two values. construct resets every field and slot, and pack
 * and unpack walk the fields in one shared order that defines the wire layout.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One DF mode boss as the server sets it up.
/// </summary>
public class STBossInfo
{
	public uint dwBossID;
	public uint dwHP;
	public uint dwScore;
	public uint dwScore2;
	public uint dwScore3;
	public uint dwWeaponNum;
	/// <summary>
	/// The constructor fixes the capacity at 10. Only the first dwWeaponNum entries are packed or
	/// unpacked.
	/// </summary>
	public WeaponParam[] astWeaponParam;	//[10] referto dwWeaponNum
	public uint dwBonusID;
	public uint dwBonusNum;
	public uint dwDropItemID;
	public uint dwItemNum;
	public uint dwProbability;
	/// <summary>
	/// Exactly two elements go on the wire, and no count field precedes them.
	/// </summary>
	public uint[] AssessTime;	//[2] referto 2
	public ushort wMinionRowNum;
	public uint dwBossRunAwayTime;
	/// <summary>
	/// This count is a single byte on the wire, so it could reach 255, but pack and unpack reject
	/// anything over 10.
	/// </summary>
	public byte bBossBattleItemNum;
	public BossBattleItem[] astBossBattleItem;	//[10] referto bBossBattleItemNum

	public STBossInfo()
	{
		// All slots are created here so unpack can decode into existing objects. construct later
		// resets them without reallocating.
		astWeaponParam = new WeaponParam[10];
		for (int i = 0; i < 10; i++) { astWeaponParam[i] = new WeaponParam(); }
		AssessTime = new uint[2];
		astBossBattleItem = new BossBattleItem[10];
		for (int i = 0; i < 10; i++) { astBossBattleItem[i] = new BossBattleItem(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwBossID = 0;
		dwHP = 0;
		dwScore = 0;
		dwScore2 = 0;
		dwScore3 = 0;
		dwWeaponNum = 0;
		for (int i = 0; i < astWeaponParam.Length; i++)
		{
			iRet = astWeaponParam[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		dwBonusID = 0;
		dwBonusNum = 0;
		dwDropItemID = 0;
		dwItemNum = 0;
		dwProbability = 0;
		// Array.Clear zeroes both entries of the fixed pair in place.
		System.Array.Clear(AssessTime, 0, AssessTime.Length);
		wMinionRowNum = 0;
		dwBossRunAwayTime = 0;
		bBossBattleItemNum = 0;
		for (int i = 0; i < astBossBattleItem.Length; i++)
		{
			iRet = astBossBattleItem[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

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

		iRet = destBuf.writeUInt32(dwBossID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwHP);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwScore2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwScore3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The weapon count is written as a 32-bit value before the list. For example, dwWeaponNum
		// 3 writes 3 and then slots 0 to 2, and slots 3 to 9 are not sent.
		iRet = destBuf.writeUInt32(dwWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count of 11 or more fails here, after the count itself has been written.
		if (10 < dwWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwWeaponNum; i++)
		{
			iRet = astWeaponParam[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwBonusID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBonusNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDropItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwProbability);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (2 < 2) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// The pair is written without a count, AssessTime[0] and then AssessTime[1].
		for (int i = 0; i < 2; i++)
		{
			iRet = destBuf.writeUInt32(AssessTime[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// A 16-bit field sits between the pair and dwBossRunAwayTime. Field widths are mixed here
		// and must match unpack exactly.
		iRet = destBuf.writeUInt16(wMinionRowNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossRunAwayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The battle item count is one byte and precedes the items. A value of 0 writes nothing
		// after it.
		iRet = destBuf.writeUInt8(bBossBattleItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (10 < bBossBattleItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bBossBattleItemNum; i++)
		{
			iRet = astBossBattleItem[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwBossID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwHP);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwScore2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwScore3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is checked before any weapon entry is read, so a count above 10 cannot index
		// past the array. Entries beyond the count keep their earlier values.
		if (10 < dwWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwWeaponNum; i++)
		{
			iRet = astWeaponParam[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwBonusID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBonusNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDropItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwProbability);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (2 < 2) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < 2; i++)
		{
			iRet = srcBuf.readUInt32(ref AssessTime[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt16(ref wMinionRowNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossRunAwayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Read as one byte, matching pack. The bound below then limits it to 10.
		iRet = srcBuf.readUInt8(ref bBossBattleItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (10 < bBossBattleItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bBossBattleItemNum; i++)
		{
			// Each item decodes into its preallocated slot. A failure part way leaves the earlier
			// items decoded.
			iRet = astBossBattleItem[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
