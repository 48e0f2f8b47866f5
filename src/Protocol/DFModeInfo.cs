/*
 * Bundles DF mode settings and copies them to and from a TDR buffer: weapon parameters, damage and
 * recovery numbers, a map event block, and lists of bosses, boss mechas and drop items. The
 * constructor preallocates every array at its cap (10, 20, 30 and 20) and the nested map event, so
 * unpack fills existing objects. Pack and unpack traverse the fields in one shared order, with
 * each count immediately followed by its entries. Both stop at the first error that any call
 * reports.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// DF mode settings sent with the start of a game.
/// </summary>
public class DFModeInfo
{
	public byte bWeaponNum;
	/// <summary>
	/// The array is capped at 10 slots. bWeaponNum is a byte and could hold up to 255, so the cap
	/// check in pack and unpack is what keeps the index in range.
	/// </summary>
	public WeaponParam[] astWeaponParam;	//[10] referto bWeaponNum
	public uint dwNuclearBoomDamage;
	public uint dwNuclearBoomCDFlushTime;
	public uint dwCrazyRushDistance;
	public uint dwDefeatBossHPRecoveryRatio;
	public uint dwHPRecoveryRatio;
	public byte bMaxHPRecoveryGenNum;
	public uint dwOneMissileDamage;
	public byte bMaxMissileGenNum;
	/// <summary>
	/// This nested block is packed inline between bMaxMissileGenNum and dwBossNum, and its own pack
	/// and unpack set its layout.
	/// </summary>
	public DFModeMapEvent stDFModeMapEvent;
	public uint dwBossNum;
	/// <summary>
	/// There are 20 slots for bosses, 30 for boss mechas and 20 for drop items. Only the counted
	/// prefix of each array is serialized.
	/// </summary>
	public STBossInfo[] astBossInfo;	//[20] referto dwBossNum
	public uint dwBossMechaNum;
	public BossMechaInfo[] astBossMechaInfo;	//[30] referto dwBossMechaNum
	public uint dwDropItemNum;
	public DropItemInfo[] astDropItemInfo;	//[20] referto dwDropItemNum

	public DFModeInfo()
	{
		astWeaponParam = new WeaponParam[10];
		for (int i = 0; i < 10; i++) { astWeaponParam[i] = new WeaponParam(); }
		stDFModeMapEvent = new DFModeMapEvent();
		astBossInfo = new STBossInfo[20];
		for (int i = 0; i < 20; i++) { astBossInfo[i] = new STBossInfo(); }
		astBossMechaInfo = new BossMechaInfo[30];
		for (int i = 0; i < 30; i++) { astBossMechaInfo[i] = new BossMechaInfo(); }
		astDropItemInfo = new DropItemInfo[20];
		for (int i = 0; i < 20; i++) { astDropItemInfo[i] = new DropItemInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bWeaponNum = 0;
		// Every preallocated slot is reset, not only the counted ones. The counts are zeroed
		// alongside, so a freshly constructed object packs no entries.
		for (int i = 0; i < astWeaponParam.Length; i++)
		{
			iRet = astWeaponParam[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		dwNuclearBoomDamage = 0;
		dwNuclearBoomCDFlushTime = 0;
		dwCrazyRushDistance = 0;
		dwDefeatBossHPRecoveryRatio = 0;
		dwHPRecoveryRatio = 0;
		bMaxHPRecoveryGenNum = 0;
		dwOneMissileDamage = 0;
		bMaxMissileGenNum = 0;
		// A failure inside the nested map event stops construct before the boss, mecha and drop
		// item slots are reset.
		iRet = stDFModeMapEvent.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		dwBossNum = 0;
		for (int i = 0; i < astBossInfo.Length; i++)
		{
			iRet = astBossInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		dwBossMechaNum = 0;
		for (int i = 0; i < astBossMechaInfo.Length; i++)
		{
			iRet = astBossMechaInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		dwDropItemNum = 0;
		for (int i = 0; i < astDropItemInfo.Length; i++)
		{
			iRet = astDropItemInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 136 is replaced by 136, and the resulting value is passed
		// unchanged to every nested pack call.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is checked after its byte is written. With a bWeaponNum of 12, the byte goes
		// out and TDR_ERR_REFER_SURPASS_COUNT returns before any weapon or later field is written.
		// With 4, slots 0 to 3 are packed.
		if (10 < bWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bWeaponNum; i++)
		{
			iRet = astWeaponParam[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwNuclearBoomDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwNuclearBoomCDFlushTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCrazyRushDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDefeatBossHPRecoveryRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwHPRecoveryRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bMaxHPRecoveryGenNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwOneMissileDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bMaxMissileGenNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The map event must sit at this exact position because unpack reads it between
		// bMaxMissileGenNum and dwBossNum.
		iRet = stDFModeMapEvent.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This follows the same count-then-check pattern with a cap of 20. A dwBossNum of 0 writes
		// the count and no boss entries.
		if (20 < dwBossNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwBossNum; i++)
		{
			iRet = astBossInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwBossMechaNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The cap of 30 matches the 30-slot astBossMechaInfo array.
		if (30 < dwBossMechaNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwBossMechaNum; i++)
		{
			iRet = astBossMechaInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwDropItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The cap of 20 matches astDropItemInfo. This is the last field, so success here completes
		// the record.
		if (20 < dwDropItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwDropItemNum; i++)
		{
			iRet = astDropItemInfo[i].pack(ref destBuf, cutVer);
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

		// Unpack mirrors pack field for field. Any change to one order must be made to the other,
		// or every value after the change is read from the wrong position.
		iRet = srcBuf.readUInt8(ref bWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above 10 from the buffer is rejected before indexing, so the loop cannot run
		// past the weapon array. Values already read stay set.
		if (10 < bWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bWeaponNum; i++)
		{
			iRet = astWeaponParam[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwNuclearBoomDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwNuclearBoomCDFlushTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCrazyRushDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDefeatBossHPRecoveryRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwHPRecoveryRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bMaxHPRecoveryGenNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwOneMissileDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bMaxMissileGenNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stDFModeMapEvent.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Counts read from the buffer are checked against the array sizes (20, 30 and 20) that the
		// constructor allocated. Slots past the count keep their previous contents.
		if (20 < dwBossNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwBossNum; i++)
		{
			iRet = astBossInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwBossMechaNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (30 < dwBossMechaNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwBossMechaNum; i++)
		{
			iRet = astBossMechaInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwDropItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (20 < dwDropItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwDropItemNum; i++)
		{
			iRet = astDropItemInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
