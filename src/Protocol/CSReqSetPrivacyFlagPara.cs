/*
 * Writes a one-byte count and then that many bytes of szPrivacyFlag through writeCString; unpack
 * mirrors it, reading the count first and using it as the length for readCString. The count is
 * capped at MAX_PLAYER_PRIVACY_FLAG_SIZE in both directions, which matches the array size the
 * constructor allocates.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Privacy flag request: a length byte, then that many flag bytes (at most
/// MAX_PLAYER_PRIVACY_FLAG_SIZE).
/// </summary>
public class CSReqSetPrivacyFlagPara
{
	/// <summary>
	/// Number of meaningful bytes in szPrivacyFlag; a value above the array length makes both pack
	/// and unpack fail.
	/// </summary>
	public byte bPrivacyFlagLen;
	public byte[] szPrivacyFlag;

	public CSReqSetPrivacyFlagPara()
	{
		szPrivacyFlag = new byte[ProtocolMacros.MAX_PLAYER_PRIVACY_FLAG_SIZE];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bPrivacyFlagLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The bound check comes after the length byte is written, so a count above the maximum
		// returns TDR_ERR_REFER_SURPASS_COUNT with that byte already in destBuf.
		if (ProtocolMacros.MAX_PLAYER_PRIVACY_FLAG_SIZE < bPrivacyFlagLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		iRet = destBuf.writeCString(szPrivacyFlag, (int)bPrivacyFlagLen);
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

		iRet = srcBuf.readUInt8(ref bPrivacyFlagLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A received count above the maximum stops here, before readCString runs with a length
		// larger than szPrivacyFlag.
		if (ProtocolMacros.MAX_PLAYER_PRIVACY_FLAG_SIZE < bPrivacyFlagLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		iRet = srcBuf.readCString(ref szPrivacyFlag, (int)bPrivacyFlagLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
