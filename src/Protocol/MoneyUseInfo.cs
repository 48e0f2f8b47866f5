/*
 * Serializes one money entry as two uint32 values, dwUseValue then dwRemainValue, in that order
 * for both pack and unpack. construct zeroes both.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Money of one currency a request used, and what remains.
/// </summary>
public class MoneyUseInfo
{
	public uint dwUseValue;
	public uint dwRemainValue;

	public MoneyUseInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	/// <summary>
	/// pack and unpack treat a cutVer of 0 or above 136 as 136. The layout here does not change
	/// with it.
	/// </summary>
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwUseValue = 0;
		dwRemainValue = 0;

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

		// There is no range check, so any uint value from 0 through 4294967295 is written.
		iRet = destBuf.writeUInt32(dwUseValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRemainValue);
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

		// A failure reading dwRemainValue leaves dwUseValue already replaced by the new value.
		iRet = srcBuf.readUInt32(ref dwUseValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRemainValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
