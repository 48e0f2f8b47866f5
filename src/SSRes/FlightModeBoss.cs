/*
 * Moves one boss row between TDR buffers as a flat run of scalars and fixed-size arrays. The
 * constructor sizes every array, and construct zeroes the scalars and clears the arrays in place.
 * pack and unpack walk the same fields in the same order, writing or reading each array element by
 * element. The four BossBattleItem arrays run in parallel, so index i of each describes the same
 * battle item. A failure at any step returns that error at once.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A flight-mode boss: its look, HP, the three score levels, weapons, bonus, drop, assess times, minion rows,
/// run-away time and the battle items it lets fall (id, refresh time, most at once, chance).
/// </summary>
public class FlightModeBoss : tsf4g_csharp_interface
{
	public uint dwBossID;
	public uint dwResID;
	public uint dwHP;
	/// <summary>
	/// pack and unpack walk Score and the other arrays with fixed counts, not their Length. An
	/// array replaced by a shorter one throws IndexOutOfRangeException there, and extra elements of
	/// a longer one are neither written nor read.
	/// </summary>
	public int[] Score;	//[3]
	public int[] Weapon;	//[2]
	public uint dwBounsID;
	public uint dwBounsNum;
	/// <summary>
	/// The drop fields (id, count, chance) are stored as given; nothing here ties the chance to any
	/// range.
	/// </summary>
	public uint dwDropItemID;
	public uint dwDropItemNumber;
	public uint dwDropItemProbability;
	public uint[] AssessTime;	//[2]
	/// <summary>
	/// These are two 16-bit counts, so each holds 0 to 65535 and takes 2 bytes in the record,
	/// against 4 for the other scalars.
	/// </summary>
	public ushort wMinionRowNum;
	public ushort wStationMinionRowNum;
	public uint dwBossRunAwayTime;
	/// <summary>
	/// Runs parallel with the three arrays after it: slot 0 of BossBattleItem,
	/// BossBattleItemFlushTime, BossBattleItemMaxCount and BossBattleItemProbability describes one
	/// item, and slot 1 the other.
	/// </summary>
	public uint[] BossBattleItem;	//[2]
	public uint[] BossBattleItemFlushTime;	//[2]
	public uint[] BossBattleItemMaxCount;	//[2]
	public uint[] BossBattleItemProbability;	//[2]

	/// <summary>
	/// Allocates the arrays at their fixed sizes; construct relies on them existing, since it
	/// clears them rather than reallocating.
	/// </summary>
	public FlightModeBoss()
	{
		Score = new int[3];
		Weapon = new int[2];
		AssessTime = new uint[2];
		BossBattleItem = new uint[2];
		BossBattleItemFlushTime = new uint[2];
		BossBattleItemMaxCount = new uint[2];
		BossBattleItemProbability = new uint[2];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	/// <summary>
	/// Resets every field to zero without replacing the arrays, so any other reference to one of
	/// these arrays sees the cleared values.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwBossID = 0;
		dwResID = 0;
		dwHP = 0;
		System.Array.Clear(Score, 0, Score.Length);
		System.Array.Clear(Weapon, 0, Weapon.Length);
		dwBounsID = 0;
		dwBounsNum = 0;
		dwDropItemID = 0;
		dwDropItemNumber = 0;
		dwDropItemProbability = 0;
		System.Array.Clear(AssessTime, 0, AssessTime.Length);
		wMinionRowNum = 0;
		wStationMinionRowNum = 0;
		dwBossRunAwayTime = 0;
		System.Array.Clear(BossBattleItem, 0, BossBattleItem.Length);
		System.Array.Clear(BossBattleItemFlushTime, 0, BossBattleItemFlushTime.Length);
		System.Array.Clear(BossBattleItemMaxCount, 0, BossBattleItemMaxCount.Length);
		System.Array.Clear(BossBattleItemProbability, 0, BossBattleItemProbability.Length);
		return iRet;
	}
	/// <summary>
	/// On success this writes 100 bytes, at 4 bytes per 32-bit value and 2 per 16-bit one. That is
	/// 12 for the three ids, 12 for Score, 8 for Weapon, 8 for the bonus, 12 for the drop, 8 for
	/// AssessTime, 4 for the row counts, 4 for the run-away time and 32 for the four item arrays.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// With both versions at 1, any cutVer ends as 1 here, so no field is cut from the record.
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwBossID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwResID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwHP);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		for (int i_Score = 0; i_Score < 3; i_Score++)
		{
			iRet = destBuf.writeInt32(Score[i_Score]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_Weapon = 0; i_Weapon < 2; i_Weapon++)
		{
			iRet = destBuf.writeInt32(Weapon[i_Weapon]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwBounsID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBounsNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDropItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDropItemNumber);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDropItemProbability);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		for (int i_AssessTime = 0; i_AssessTime < 2; i_AssessTime++)
		{
			iRet = destBuf.writeUInt32(AssessTime[i_AssessTime]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt16(wMinionRowNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wStationMinionRowNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossRunAwayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Each item array is written whole before the next. The record therefore holds item 0,
		// item 1, then both refresh times, both caps and both chances, not one item's four values
		// together.
		for (int i_BossBattleItem = 0; i_BossBattleItem < 2; i_BossBattleItem++)
		{
			iRet = destBuf.writeUInt32(BossBattleItem[i_BossBattleItem]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_BossBattleItemFlushTime = 0; i_BossBattleItemFlushTime < 2; i_BossBattleItemFlushTime++)
		{
			iRet = destBuf.writeUInt32(BossBattleItemFlushTime[i_BossBattleItemFlushTime]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_BossBattleItemMaxCount = 0; i_BossBattleItemMaxCount < 2; i_BossBattleItemMaxCount++)
		{
			iRet = destBuf.writeUInt32(BossBattleItemMaxCount[i_BossBattleItemMaxCount]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_BossBattleItemProbability = 0; i_BossBattleItemProbability < 2; i_BossBattleItemProbability++)
		{
			iRet = destBuf.writeUInt32(BossBattleItemProbability[i_BossBattleItemProbability]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
	/// <summary>
	/// Reads fields in exactly pack's order; a mismatch in order or width would shift every later
	/// field. On a failed read, earlier fields already hold new values, and array elements after
	/// the failing one keep their old ones.
	/// </summary>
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

		iRet = srcBuf.readUInt32(ref dwResID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwHP);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		for (int i_Score = 0; i_Score < 3; i_Score++)
		{
			iRet = srcBuf.readInt32(ref Score[i_Score]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_Weapon = 0; i_Weapon < 2; i_Weapon++)
		{
			iRet = srcBuf.readInt32(ref Weapon[i_Weapon]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwBounsID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBounsNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDropItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDropItemNumber);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDropItemProbability);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		for (int i_AssessTime = 0; i_AssessTime < 2; i_AssessTime++)
		{
			iRet = srcBuf.readUInt32(ref AssessTime[i_AssessTime]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// These are read as 16-bit values to match pack; widening one side alone would misalign
		// everything after it.
		iRet = srcBuf.readUInt16(ref wMinionRowNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wStationMinionRowNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossRunAwayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		for (int i_BossBattleItem = 0; i_BossBattleItem < 2; i_BossBattleItem++)
		{
			iRet = srcBuf.readUInt32(ref BossBattleItem[i_BossBattleItem]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_BossBattleItemFlushTime = 0; i_BossBattleItemFlushTime < 2; i_BossBattleItemFlushTime++)
		{
			iRet = srcBuf.readUInt32(ref BossBattleItemFlushTime[i_BossBattleItemFlushTime]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_BossBattleItemMaxCount = 0; i_BossBattleItemMaxCount < 2; i_BossBattleItemMaxCount++)
		{
			iRet = srcBuf.readUInt32(ref BossBattleItemMaxCount[i_BossBattleItemMaxCount]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_BossBattleItemProbability = 0; i_BossBattleItemProbability < 2; i_BossBattleItemProbability++)
		{
			iRet = srcBuf.readUInt32(ref BossBattleItemProbability[i_BossBattleItemProbability]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
