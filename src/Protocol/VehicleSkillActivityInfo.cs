/*
 * Holds a begin and an end value plus up to 50 ActivityVehicleSkillInfo entries counted by a byte,
 * and moves them through a TDR buffer. The constructor creates all 50 entries at once, and
 * construct zeroes the scalars and calls construct on every entry. pack and unpack handle the two
 * 32-bit values, then the count, then exactly that many entries, passing the normalized cutVer
 * down to each entry.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A vehicle skill activity: its time window and the vehicles it covers.
/// </summary>
public class VehicleSkillActivityInfo
{
	/// <summary>
	/// Both bounds are plain 32-bit unsigned values. Nothing in this class compares them or checks
	/// their order.
	/// </summary>
	public uint dwBeginDateTime;
	public uint dwEndDateTime;
	public byte bVehicleNum;
	public ActivityVehicleSkillInfo[] astActivityVehicleSkillInfo;	//[50] referto bVehicleNum

	public VehicleSkillActivityInfo()
	{
		astActivityVehicleSkillInfo = new ActivityVehicleSkillInfo[50];
		for (int i = 0; i < 50; i++) { astActivityVehicleSkillInfo[i] = new ActivityVehicleSkillInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwBeginDateTime = 0;
		dwEndDateTime = 0;
		bVehicleNum = 0;
		for (int i = 0; i < astActivityVehicleSkillInfo.Length; i++)
		{
			iRet = astActivityVehicleSkillInfo[i].construct();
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

		iRet = destBuf.writeUInt32(dwBeginDateTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEndDateTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bVehicleNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A byte count can reach 255, so values from 51 to 255 are refused here, after the count
		// has already been written. A count of 0 writes no entries.
		if (50 < bVehicleNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bVehicleNum; i++)
		{
			iRet = astActivityVehicleSkillInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwBeginDateTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEndDateTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bVehicleNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// On a refused count, bVehicleNum keeps the out-of-range value just read and no entry is
		// touched.
		if (50 < bVehicleNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bVehicleNum; i++)
		{
			iRet = astActivityVehicleSkillInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
