/*
 * Holds a mail's head and moves it to and from a TDR byte buffer. construct resets it, pack writes
 * stVersion then dwSrcUID, and unpack reads them back in that same order. Each step returns a
 * TdrError code, and the first failing step ends the call.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A mail's version (its id) and sender.
/// </summary>
public class MailHead
{
	public DataVersion stVersion;
	public uint dwSrcUID;

	public MailHead()
	{
		stVersion = new DataVersion();
	}

	public static readonly uint BASEVERSION = 1;
	/// <summary>
	/// pack and unpack treat a cutVer of 0, or one above this value, as this value, so 0 and 200
	/// both become 136.
	/// </summary>
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		iRet = stVersion.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		dwSrcUID = 0;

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

		iRet = stVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSrcUID);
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

		iRet = stVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSrcUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
