/*
 * Reads and writes one announcement made of three zero-terminated byte strings (title, content,
 * URL) through a TDR buffer, always in that order. pack writes each string as a four-byte size
 * slot, its characters and a zero byte, then fills the slot with the count of characters plus one.
 * unpack reads the same layout back into the same arrays. Before checking each string's
 * terminator, unpack tests the size against the bytes left and against the array's length. Both
 * methods first clamp cutVer to the range from BASEVERSION to CURRVERSION. On the first failing
 * step they return its error; strings handled before it stay written or overwritten.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One floating layer announcement (CSResGetFloatingLayerADPara.astStContent): title, text and an
/// optional link.
/// </summary>
public class FloatingLayerADContent
{
	/// <summary>
	/// pack takes the bytes before the first zero and accepts at most the array length minus one of
	/// them, so the terminator still fits.
	/// </summary>
	public byte[] szTitle;
	public byte[] szStrContent;
	public byte[] szURL;

	/// <summary>
	/// unpack reads into these same arrays, so their lengths are also the largest sizes it accepts.
	/// </summary>
	public FloatingLayerADContent()
	{
		szTitle = new byte[ProtocolMacros.MAX_FLAYERAD_TITLE_LEN];
		szStrContent = new byte[ProtocolMacros.MAX_FLAYERAD_CONTENT_LEN];
		szURL = new byte[ProtocolMacros.MAX_URL_LEN];
	}

	/// <summary>
	/// The cutVer range; no field here depends on the version beyond the range check.
	/// </summary>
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
		int iSizePos_szTitle = destBuf.getUsedSize();
		// The slot's position is saved before reserving, so the size can be written back once the
		// length is known. Example: title "Hi" gives size 3, then 'H', 'i', 0, seven bytes in all.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szTitle = TdrTypeUtil.cstrlen(szTitle);
		// Rejecting a length equal to the maximum keeps length plus one within the array, which
		// matches the size limit that unpack applies.
		if (iLen_szTitle >= ProtocolMacros.MAX_FLAYERAD_TITLE_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szTitle, iLen_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Writes at the saved position, not at the end of the buffer.
		iRet = destBuf.writeUInt32((uint)(iLen_szTitle + 1), iSizePos_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szStrContent = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szStrContent = TdrTypeUtil.cstrlen(szStrContent);
		if (iLen_szStrContent >= ProtocolMacros.MAX_FLAYERAD_CONTENT_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szStrContent, iLen_szStrContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szStrContent + 1), iSizePos_szStrContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szURL = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szURL = TdrTypeUtil.cstrlen(szURL);
		if (iLen_szURL >= ProtocolMacros.MAX_URL_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szURL, iLen_szURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szURL + 1), iSizePos_szURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Every failure has already returned, so this is TDR_NO_ERROR.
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

		uint dwSize_szTitle = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Checking against the bytes left first makes a bad size fail as a short buffer rather
		// than reading past the data.
		if (dwSize_szTitle > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// The size counts the terminator, so a size equal to the array length is accepted.
		if (dwSize_szTitle > (uint)szTitle.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A zero size leaves no room for the terminator and would make the index below fall before
		// the array.
		if (1 > dwSize_szTitle) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szTitle, (int)dwSize_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szTitle[dwSize_szTitle - 1] || TdrTypeUtil.cstrlen(szTitle) + 1 != (int)dwSize_szTitle) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// Same checks as for the title, against the content array.
		uint dwSize_szStrContent = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szStrContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szStrContent > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szStrContent > (uint)szStrContent.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szStrContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szStrContent, (int)dwSize_szStrContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szStrContent[dwSize_szStrContent - 1] || TdrTypeUtil.cstrlen(szStrContent) + 1 != (int)dwSize_szStrContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// Same checks again, against the URL array.
		uint dwSize_szURL = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szURL > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szURL > (uint)szURL.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szURL, (int)dwSize_szURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szURL[dwSize_szURL - 1] || TdrTypeUtil.cstrlen(szURL) + 1 != (int)dwSize_szURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
