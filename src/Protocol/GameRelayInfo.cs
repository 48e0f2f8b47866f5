/*
 * Serializes the relay figures as four uint32 values, dwMaxMilage, dwBeginTime, dwEndTime and
 * dwMaxSpeed, always in that order, for 16 bytes per record. construct zeroes all four. pack and
 * unpack share the cut-version rule, where 0 or a value above 136 means 136, and each returns the
 * first error the buffer reports.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The friend relay part of a race: best mileage, time span and top speed.
/// </summary>
public class GameRelayInfo
{
	public uint dwMaxMilage;
	public uint dwBeginTime;
	public uint dwEndTime;
	public uint dwMaxSpeed;

	public GameRelayInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwMaxMilage = 0;
		dwBeginTime = 0;
		dwEndTime = 0;
		dwMaxSpeed = 0;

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

		// Nothing here checks that dwEndTime is not before dwBeginTime; the values are written as
		// given.
		iRet = destBuf.writeUInt32(dwMaxMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSpeed);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// All four fields have the same width, so reordering these reads without changing pack
		// would swap values silently, with no check failing.
		iRet = srcBuf.readUInt32(ref dwMaxMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
