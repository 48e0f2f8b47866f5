/*
 * Moves four uint32 counters through the TDR buffers: an event count, a total, and the smallest
 * and largest single gain. pack and unpack share the same order, and construct zeroes all four. No
 * relation among them is checked in either direction, such as the minimum not exceeding the
 * maximum or the total matching the count.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Per-stage energy gains of one kind (AddPowerEventID): count, total, smallest and largest.
/// </summary>
public class AddPowerEventCount
{
	public uint dwAddPowerEventNum;
	public uint dwAddPowerValue;
	public uint dwAddPowerMinValue;
	public uint dwAddPowerMaxValue;

	public AddPowerEventCount()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwAddPowerEventNum = 0;
		dwAddPowerValue = 0;
		dwAddPowerMinValue = 0;
		dwAddPowerMaxValue = 0;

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

		// The field order here is the byte layout. The reader expects event count, total, minimum,
		// maximum, so both methods must change together.
		iRet = destBuf.writeUInt32(dwAddPowerEventNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAddPowerValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAddPowerMinValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAddPowerMaxValue);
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

		// Each read returns at the first failure, leaving the remaining counters as they were.
		iRet = srcBuf.readUInt32(ref dwAddPowerEventNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAddPowerValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAddPowerMinValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAddPowerMaxValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
