/*
 * Carries an icon kind byte and a zero-terminated URL in a 2048-byte array. pack writes the kind
 * first and then the URL as a length-prefixed string, and unpack reads the same layout, checking
 * the length prefix against the buffer, the array size and the terminator before accepting it.
 * construct clears the kind and empties the URL by zeroing its first byte.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// An icon the server offers (ENMICONTYPE kind) and its address.
/// </summary>
public class STIconContent
{
	public byte bIconType;
	public byte[] szURL;	//[2048]

	public STIconContent()
	{
		szURL = new byte[2048];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bIconType = 0;
		// Only the first byte is cleared; later bytes keep old data, which cstrlen never reaches
		// because it stops at this 0.
		szURL[0] = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		int iSizePos = 0, iStrBegin = 0, iStrLen = 0;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bIconType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szURL: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size slot at iSizePos is filled in once the string is written; e.g. "abc" gives
		// cstrlen 3, writes 3 bytes plus the 0, so the slot gets 4.
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szURL);
		// At most 2047 characters fit, which leaves room for the terminator in the 2048-byte
		// array.
		if (iStrLen >= 2048) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szURL, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		uint uSize = 0;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt8(ref bIconType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szURL, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The prefix must count the terminator exactly: a prefix of 4 over "ab\0\0" fails, since
		// cstrlen gives 2 and 2 + 1 is not 4.
		if (0 != szURL[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szURL) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
