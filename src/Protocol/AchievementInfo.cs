/*
 * Moves one achievement record through the TDR buffers as a uint16 id, a uint8 level and a uint32
 * value, in the same order for pack and unpack. construct zeroes all three fields. Both directions
 * treat a cutVer of 0 or above CURRVERSION as CURRVERSION and refuse anything under BASEVERSION.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One achievement: its id, level reached and value.
/// </summary>
public class AchievementInfo
{
	public ushort wID;
	public byte bLevel;
	public uint dwValue;

	public AchievementInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wID = 0;
		bLevel = 0;
		dwValue = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Here cutVer only gates against BASEVERSION; every field is written whatever its value.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt16(wID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwValue);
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

		// Reads must mirror the pack order exactly. A failed read returns at once and leaves the
		// later fields with their earlier values.
		iRet = srcBuf.readUInt16(ref wID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
