/*
 * Carries one zero-terminated domain string in a fixed byte buffer. On the wire it is a 32-bit
 * size, which counts the terminator, followed by the bytes and the zero. pack measures the string
 * and back-fills the size; unpack checks the size against the bytes left, the buffer length and
 * the terminator's place.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One server domain of DomainListInfo.
/// </summary>
public class DomainInfo
{
	/// <summary>
	/// The buffer is MAX_WORLD_DOMAIN_URL_LENGTH bytes. The string must be shorter than that so the
	/// terminator still fits.
	/// </summary>
	public byte[] szDomain;

	public DomainInfo()
	{
		szDomain = new byte[ProtocolMacros.MAX_WORLD_DOMAIN_URL_LENGTH];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// construct changes no field, so szDomain keeps its current bytes.
	/// </summary>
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

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szDomain = destBuf.getUsedSize();
		// Four bytes are held at iSizePos_szDomain because the size is only known after the string
		// is measured.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szDomain = TdrTypeUtil.cstrlen(szDomain);
		// The longest accepted string has MAX_WORLD_DOMAIN_URL_LENGTH - 1 characters; one that
		// fills the whole buffer fails.
		if (iLen_szDomain >= ProtocolMacros.MAX_WORLD_DOMAIN_URL_LENGTH) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szDomain, iLen_szDomain);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size is written back into the reserved slot. For "abc" the size is 4, and the record
		// is 4 + 3 + 1 = 8 bytes.
		iRet = destBuf.writeUInt32((uint)(iLen_szDomain + 1), iSizePos_szDomain);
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

		uint dwSize_szDomain = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szDomain);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// A size larger than the unread bytes fails before anything is copied into szDomain.
		if (dwSize_szDomain > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szDomain > (uint)szDomain.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 is rejected, since even an empty string carries its terminator and packs
		// with size 1.
		if (1 > dwSize_szDomain) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		// Only dwSize_szDomain bytes are copied; later bytes in szDomain keep earlier contents.
		iRet = srcBuf.readCString(ref szDomain, (int)dwSize_szDomain);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szDomain[dwSize_szDomain - 1] || TdrTypeUtil.cstrlen(szDomain) + 1 != (int)dwSize_szDomain) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
