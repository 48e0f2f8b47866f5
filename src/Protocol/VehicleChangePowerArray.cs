/*
 * Serializes a 32-bit version, a nested DataVersion and a 16-bit count of up to 200
 * VehicleOnePowerLvl entries, in that order. construct resets the version, the nested DataVersion,
 * the count and every one of the 200 entries. pack and unpack send or read only the first
 * wPowerLvlNum entries and stop at the first error, passing the clamped cutVer down to each nested
 * record.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The vehicle power levels, with the version of that config.
/// </summary>
public class VehicleChangePowerArray
{
	public uint dwVersion;
	public DataVersion stClientVersion;
	public ushort wPowerLvlNum;
	public VehicleOnePowerLvl[] astVehiclePowerLvlCfg;	//[200] referto wPowerLvlNum

	public VehicleChangePowerArray()
	{
		stClientVersion = new DataVersion();
		astVehiclePowerLvlCfg = new VehicleOnePowerLvl[200];
		// All 200 entries are created up front, so the later loops can index any slot below the
		// count without allocating.
		for (int i = 0; i < 200; i++) { astVehiclePowerLvlCfg[i] = new VehicleOnePowerLvl(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwVersion = 0;
		iRet = stClientVersion.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		wPowerLvlNum = 0;
		for (int i = 0; i < astVehiclePowerLvlCfg.Length; i++)
		{
			iRet = astVehiclePowerLvlCfg[i].construct();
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

		iRet = destBuf.writeUInt32(dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClientVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wPowerLvlNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count field is 16-bit and may hold up to 65535. A value such as 201 is refused here,
		// after its two bytes have already been written.
		if (200 < wPowerLvlNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wPowerLvlNum; i++)
		{
			iRet = astVehiclePowerLvlCfg[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClientVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wPowerLvlNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (200 < wPowerLvlNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Entries at index wPowerLvlNum and above are left as they were, so reading a shorter list
		// after a longer one leaves old entries beyond the count.
		for (int i = 0; i < wPowerLvlNum; i++)
		{
			iRet = astVehiclePowerLvlCfg[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
