/*
 * Serializes one gas-gain event as dwEventID, dwGameTime and wAddOilValue, in that order, through
 * the TDR read and write buffers. construct zeroes all three. pack and unpack clamp the cut
 * version to 136 when it is 0 or larger, and return the first buffer error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One gas gain during a race: its source (ENMGAMEADDGASEVENTTYPE), when, and how much.
/// </summary>
public class GameAddGasEvent
{
	public uint dwEventID;
	public uint dwGameTime;
	public ushort wAddOilValue;

	public GameAddGasEvent()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwEventID = 0;
		dwGameTime = 0;
		wAddOilValue = 0;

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

		// The record is 4 + 4 + 2 = 10 bytes.
		iRet = destBuf.writeUInt32(dwEventID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwGameTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The gain is a ushort written as 16 bits, so one event carries at most 65535.
		iRet = destBuf.writeUInt16(wAddOilValue);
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

		// A failed read returns at once, and fields after the failure keep their previous values.
		iRet = srcBuf.readUInt32(ref dwEventID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGameTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wAddOilValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
