/*
 * Reads and writes one URL string through a TDR buffer. The string goes on the wire as a four-byte
 * size (characters plus terminator), the characters, and then a zero byte. pack and unpack both
 * clamp cutVer to the range from BASEVERSION to CURRVERSION. On the first failing step they return
 * its error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One floating layer URL (CSResGetFloatingLayerADPara.astStURL).
/// </summary>
public class FloatingLayerADURL
{
	public byte[] szStrURL;

	public FloatingLayerADURL()
	{
		// unpack reads into this same array, so its length caps the size it accepts.
		szStrURL = new byte[ProtocolMacros.MAX_URL_LEN];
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

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szStrURL = destBuf.getUsedSize();
		// The size slot is filled only after the characters and zero are written. Example: "ab"
		// gives size 3.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szStrURL = TdrTypeUtil.cstrlen(szStrURL);
		// A length equal to MAX_URL_LEN would leave no room for the zero.
		if (iLen_szStrURL >= ProtocolMacros.MAX_URL_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szStrURL, iLen_szStrURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szStrURL + 1), iSizePos_szStrURL);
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

		uint dwSize_szStrURL = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szStrURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size is checked against the bytes left and the array length before any characters
		// are read.
		if (dwSize_szStrURL > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szStrURL > (uint)szStrURL.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of zero is rejected, which keeps the terminator index below at zero or more.
		if (1 > dwSize_szStrURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szStrURL, (int)dwSize_szStrURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szStrURL[dwSize_szStrURL - 1] || TdrTypeUtil.cstrlen(szStrURL) + 1 != (int)dwSize_szStrURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
