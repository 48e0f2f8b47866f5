/*
 * Serializes a language switch as the one-byte bLanguage followed by the 32-bit dwCfgVersion, and
 * unpack reads them back in that order. No field is version-gated, so every accepted cutVer yields
 * the same layout.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Language switch: the language (ENMLANGUAGE) and the version of its text config the client holds.
/// </summary>
public class CSReqSwitchLanguagePara
{
	public byte bLanguage;
	public uint dwCfgVersion;

	public CSReqSwitchLanguagePara()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Because 0 and values past 136 become 136 and BASEVERSION is 1, no cutVer fails the check
		// below.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// This write order defines the layout that unpack relies on.
		iRet = destBuf.writeUInt8(bLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCfgVersion);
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

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Fields are read in pack's order, byte first and then uint, stopping at the first error.
		iRet = srcBuf.readUInt8(ref bLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCfgVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
