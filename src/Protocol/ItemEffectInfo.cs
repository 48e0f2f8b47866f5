/*
 * Serializes the per-item effect statistics of one race: a uint32 id, a uint16 trigger count, then
 * six uint32 time and stat values, in declaration order. construct zeroes all eight fields. pack
 * and unpack use the same order and the shared cut-version rule, so any new field has to be added
 * at the same place in both. Each returns at the first buffer error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// How one buffer item worked during a race.
/// </summary>
public class ItemEffectInfo
{
	public uint dwItemID;
	public ushort wTriggerCount;
	public uint dwTotalTime;
	public uint dwMaxTime;
	public uint dwAccStatValue;
	public uint dwMaxStatValueOneTime;
	public uint dwMaxStatValueOneTime2;
	public uint dwMinStatValueOneTime2;

	public ItemEffectInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwItemID = 0;
		wTriggerCount = 0;
		dwTotalTime = 0;
		dwMaxTime = 0;
		dwAccStatValue = 0;
		dwMaxStatValueOneTime = 0;
		dwMaxStatValueOneTime2 = 0;
		dwMinStatValueOneTime2 = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0, or one above 136, becomes 136. No field below depends on it, so
		// every accepted call writes all eight fields unless the buffer fails.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// wTriggerCount is the only 16-bit field, which makes the record 4 + 2 + 4 × 6 = 30 bytes.
		iRet = destBuf.writeUInt16(wTriggerCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAccStatValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxStatValueOneTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// dwMaxStatValueOneTime2 and dwMinStatValueOneTime2 are written as given. Nothing relates
		// them to each other or to dwMaxStatValueOneTime.
		iRet = destBuf.writeUInt32(dwMaxStatValueOneTime2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMinStatValueOneTime2);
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

		// A short buffer stops the read at the first missing field, leaving the earlier fields new
		// and the rest unchanged.
		iRet = srcBuf.readUInt32(ref dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wTriggerCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAccStatValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxStatValueOneTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxStatValueOneTime2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMinStatValueOneTime2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
