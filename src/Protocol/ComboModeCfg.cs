/*
 * Carries seven unsigned 32-bit settings followed by up to 15 combo entries, and copies them to
 * and from a TDR buffer. The constructor allocates all 15 AddPowerComboCfg slots up front, so
 * unpack fills them in place. construct zeroes the scalars and resets every slot. Pack and unpack
 * walk the fields in the same fixed order and stop at the first error code a call returns, leaving
 * later fields unwritten or unread.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Combo mode energy rules sent with the start of a game.
/// </summary>
public class ComboModeCfg
{
	public uint dwAddPowerValueEachGold;
	public uint dwAddPowerValueDestroyCar;
	public uint dwConsumePowerValueCrashCar;
	public uint dwFirstLvlPowerThreshold;
	public uint dwSecondLvlPowerThreshold;
	public uint dwLargerTime;
	public uint dwAddPowerValueComboNum;
	/// <summary>
	/// This is a fixed array of 15 slots. Only the first dwAddPowerValueComboNum entries are
	/// serialized, and the rest keep whatever they held.
	/// </summary>
	public AddPowerComboCfg[] astAddPowerComboArray;	//[15] referto dwAddPowerValueComboNum

	public ComboModeCfg()
	{
		astAddPowerComboArray = new AddPowerComboCfg[15];
		for (int i = 0; i < 15; i++) { astAddPowerComboArray[i] = new AddPowerComboCfg(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwAddPowerValueEachGold = 0;
		dwAddPowerValueDestroyCar = 0;
		dwConsumePowerValueCrashCar = 0;
		dwFirstLvlPowerThreshold = 0;
		dwSecondLvlPowerThreshold = 0;
		dwLargerTime = 0;
		dwAddPowerValueComboNum = 0;
		// Resets all 15 slots, not only the counted ones, and returns the first error a slot
		// reports.
		for (int i = 0; i < astAddPowerComboArray.Length; i++)
		{
			iRet = astAddPowerComboArray[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0, or any value above CURRVERSION, means the current layout. The resulting
		// cutVer is handed down to each combo entry's pack.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwAddPowerValueEachGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAddPowerValueDestroyCar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumePowerValueCrashCar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFirstLvlPowerThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSecondLvlPowerThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLargerTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count goes on the wire ahead of its entries so that unpack knows how many to read.
		iRet = destBuf.writeUInt32(dwAddPowerValueComboNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is checked only after it has been written. A count of 16 returns
		// TDR_ERR_REFER_SURPASS_COUNT with no entries written, while a count of 3 packs slots 0 to
		// 2 and leaves 12 unsent.
		if (15 < dwAddPowerValueComboNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwAddPowerValueComboNum; i++)
		{
			iRet = astAddPowerComboArray[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwAddPowerValueEachGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAddPowerValueDestroyCar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumePowerValueCrashCar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFirstLvlPowerThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSecondLvlPowerThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLargerTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The read order must mirror pack exactly, and the count read here decides how many
		// entries follow.
		iRet = srcBuf.readUInt32(ref dwAddPowerValueComboNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Rejecting counts above 15 keeps the loop inside the 15-slot array. Fields read before
		// this point keep their new values on that error.
		if (15 < dwAddPowerValueComboNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwAddPowerValueComboNum; i++)
		{
			iRet = astAddPowerComboArray[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
