/*
 * Holds a 32-bit version, a nested DataVersion and up to 50 ActivityVehicleSkillInfo entries
 * counted by a ushort, and moves them through a TDR buffer. The constructor allocates the
 * DataVersion and all 50 entries once, so later calls never meet a null slot. On the wire the
 * order is dwVersion, the DataVersion's own packed form, wNum, then wNum entries, and unpack must
 * read in exactly that order.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Counted list of vehicles with their default skills, with the version of that list.
/// </summary>
public class VehicleSkillInfoArray
{
	public uint dwVersion;
	public DataVersion stClientVersion;
	public ushort wNum;
	public ActivityVehicleSkillInfo[] astVehicleSkillInfo;	//[50] referto wNum

	public VehicleSkillInfoArray()
	{
		stClientVersion = new DataVersion();
		astVehicleSkillInfo = new ActivityVehicleSkillInfo[50];
		for (int i = 0; i < 50; i++) { astVehicleSkillInfo[i] = new ActivityVehicleSkillInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwVersion = 0;
		// If the nested construct fails, the method returns before wNum and the entries are reset,
		// leaving them as they were.
		iRet = stClientVersion.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		wNum = 0;
		for (int i = 0; i < astVehicleSkillInfo.Length; i++)
		{
			iRet = astVehicleSkillInfo[i].construct();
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

		// The nested record gets the normalized cutVer, so a caller passing 0 hands 136 down to
		// it.
		iRet = stClientVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A wNum above 50 returns TDR_ERR_REFER_SURPASS_COUNT after the count is written. For
		// example, a wNum of 3 packs entries 0, 1 and 2 only.
		if (50 < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astVehicleSkillInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt16(ref wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (50 < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astVehicleSkillInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
