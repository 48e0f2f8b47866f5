/*
 * Holds four unsigned 32-bit figures (a count, a total, a minimum and a maximum) and copies them
 * to and from a TDR buffer in that fixed order. construct zeroes all four. Pack and unpack must
 * list the fields identically, or every value after a mismatch is misread.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Per-stage energy uses of one kind (ConsumePowerEventID): count, total, smallest and largest.
/// </summary>
public class ConsumePowerEventCount
{
	public uint dwConsumePowerEventNum;
	public uint dwConsumePowerValue;
	public uint dwConsumePowerMinValue;
	public uint dwConsumePowerMaxValue;

	public ConsumePowerEventCount()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwConsumePowerEventNum = 0;
		dwConsumePowerValue = 0;
		dwConsumePowerMinValue = 0;
		dwConsumePowerMaxValue = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// cutVer is clamped to CURRVERSION when it is 0 or too large. All four fields are written
		// for any accepted cutVer, so cutVer does not change the layout here.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwConsumePowerEventNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumePowerValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumePowerMinValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumePowerMaxValue);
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

		// Each read that fails stops unpack and returns its error. Fields read earlier keep their
		// new values, and later ones keep their old ones.
		iRet = srcBuf.readUInt32(ref dwConsumePowerEventNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumePowerValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumePowerMinValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumePowerMaxValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
