/*
 * Frames one PVP match mail as a one-byte kind followed by a body whose layout that kind selects.
 * pack writes bType and then hands the same bType to stInfo as its selector. unpack reads bType
 * first and uses the value just read to choose which body to read, so the byte must come before
 * the body. Kinds 0 and 2 carry a body; any other kind carries none.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A PVP match mail: its kind and body.
/// </summary>
public class PVPMatchMailInfo
{
	public byte bType;
	public PVPMatchMailInfoData stInfo;	//select by bType

	public PVPMatchMailInfo()
	{
		stInfo = new PVPMatchMailInfoData();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Kind 0 makes construct build and reset an empty own-result body.
		bType = 0;
		iRet = stInfo.construct(bType);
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

		iRet = stInfo.pack(bType, ref destBuf, cutVer);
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

		iRet = stInfo.unpack(bType, ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
