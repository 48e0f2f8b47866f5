/*
 * Moves a tagged value through the TDR buffers: a uint8 type byte followed by an ArgValue whose
 * layout is chosen by that byte. construct sets the type to 0 and rebuilds the value for type 0.
 * pack and unpack hand the same type to ArgValue, so the type byte is written before the value and
 * read before the value is decoded.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One prompt argument: its ARGDATATYPE and value.
/// </summary>
public class Arg
{
	public byte bType;
	public ArgValue stValue;	//select by bType

	public Arg()
	{
		stValue = new ArgValue();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bType = 0;
		iRet = stValue.construct(bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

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

		iRet = destBuf.writeUInt8(bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// ArgValue is packed according to bType, so bType and stValue must be changed together.
		iRet = stValue.pack(bType, ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The type byte just read decides how ArgValue decodes the bytes that follow.
		iRet = stValue.unpack(bType, ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
