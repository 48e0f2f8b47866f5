/*
 * Carries a power change request: a uint32 version, a nested DataVersion, the vehicle id, a
 * one-byte mode, and the gold and trophy paid as uint32. pack and unpack walk these fields in the
 * same order and pass the clamped cutVer to DataVersion. The body is therefore 4 + DataVersion + 4
 * + 1 + 4 + 4 bytes.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Power change request: the config versions it was priced with, vehicle, mode and what is paid.
/// </summary>
public class CSReqChangePowerPara
{
	public uint dwVersion;
	public DataVersion stClientVersion;
	public uint dwVehicleID;
	public byte bChangePowerMode;
	public uint dwPaidGold;
	public uint dwPaidTrophy;

	public CSReqChangePowerPara()
	{
		// Allocated here so pack and unpack can call into the nested version without setting it
		// first.
		stClientVersion = new DataVersion();
	}

	/// <summary>
	/// This body exists only from version 23, so a cutVer of 1 to 22 fails the check below. A
	/// cutVer of 0 still works because it becomes 136.
	/// </summary>
	public static readonly uint BASEVERSION = 23;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The nested version sits between dwVersion and dwVehicleID, so its length decides where
		// the later fields start.
		iRet = stClientVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bChangePowerMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPaidGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPaidTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClientVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The mode is a raw byte, and the paid amounts are not compared to anything here.
		iRet = srcBuf.readUInt8(ref bChangePowerMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPaidGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPaidTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
