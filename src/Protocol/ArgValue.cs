using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A prompt argument's value, selected by its ARGDATATYPE.
/// </summary>
public class ArgValue
{
	public uint dwUintValue;	//selector ARGDATATYPE.ADT_UINT
	public ArgStringValue stStringValue;	//selector ARGDATATYPE.ADT_STRING

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Creates the member that the selector names if it is not there yet and returns it; null for a
	/// selector that names no member.
	/// </summary>
	public object select(long selector)
	{
		if ((long)(ARGDATATYPE.ADT_UINT) == selector) { return dwUintValue; }
		if ((long)(ARGDATATYPE.ADT_STRING) == selector) { if (null == stStringValue) { stStringValue = new ArgStringValue(); } return stStringValue; }
		return null;
	}

	public TdrError.ErrorType construct(long selector)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if ((long)(ARGDATATYPE.ADT_UINT) == selector) { dwUintValue = 0; }
		if ((long)(ARGDATATYPE.ADT_STRING) == selector) { iRet = ((ArgStringValue)select(selector)).construct(); }

		return iRet;
	}

	public TdrError.ErrorType pack(long selector, ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ARGDATATYPE.ADT_UINT) == selector)
		{
			iRet = destBuf.writeUInt32(dwUintValue);
		}
		else if ((long)(ARGDATATYPE.ADT_STRING) == selector)
		{
			iRet = ((ArgStringValue)select(selector)).pack(ref destBuf, cutVer);
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(long selector, ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ARGDATATYPE.ADT_UINT) == selector)
		{
			iRet = srcBuf.readUInt32(ref dwUintValue);
		}
		else if ((long)(ARGDATATYPE.ADT_STRING) == selector)
		{
			iRet = ((ArgStringValue)select(selector)).unpack(ref srcBuf, cutVer);
		}

		return iRet;
	}
}
}
