/*
 * Serializes one condition as two single bytes, bParamType and bParamOp, followed by a uint32
 * threshold, 6 bytes in all. construct zeroes the three fields. pack and unpack keep the same
 * field order, treat a cut version of 0 or above 136 as 136, and stop at the first buffer error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One station condition: the parameter (ENMCONDPARAMTYPE), how it compares (ENMPARAMRELATYPE) and
/// the threshold.
/// </summary>
public class JudgeCond
{
	public byte bParamType;
	public byte bParamOp;
	public uint dwParamValue;

	public JudgeCond()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bParamType = 0;
		bParamOp = 0;
		dwParamValue = 0;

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

		// The type and operator bytes are written as given, and no check ties them to the
		// enumerations they refer to.
		iRet = destBuf.writeUInt8(bParamType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bParamOp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwParamValue);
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

		// JudgeConds unpacks these records back to back, so reading a field of the wrong width
		// here would shift every later condition.
		iRet = srcBuf.readUInt8(ref bParamType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bParamOp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwParamValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
