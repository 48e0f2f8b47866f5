/*
 * Moves an offer record made of four zero-terminated byte strings, followed by an int32, a uint8
 * and a uint32, through the TDR buffers. pack writes each string as a uint32 size, then the
 * characters, then a terminating zero, and fills in the size afterwards in space reserved before
 * the characters. unpack reads the size, checks it against the bytes left and the array length,
 * copies the bytes, and then requires that the only zero is the last one. Both stop at the first
 * error, so a failed call can leave the buffer or the fields partly written.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The activity offer of CSResGetFloatingLayerADPara: texts, pay channel, saved value and the
/// activity page.
/// </summary>
public class ActivityQualifyInfo
{
	/// <summary>
	/// Each string field is a fixed-size byte array holding a zero-terminated string. Its length
	/// bounds both what pack accepts and what unpack may store.
	/// </summary>
	public byte[] szTitle;
	public byte[] szContend;
	public byte[] szDiscountType;
	public byte[] szDiscountURL;
	public int iNeedShowActPage;
	public byte bPayChannel;
	public uint dwSaveValue;

	public ActivityQualifyInfo()
	{
		// The three text fields share one capacity and the URL has its own. The arrays are created
		// once here, and unpack reads into these same arrays.
		szTitle = new byte[ProtocolMacros.MAX_ACTIVITY_QUALIFY_STRING_LEN];
		szContend = new byte[ProtocolMacros.MAX_ACTIVITY_QUALIFY_STRING_LEN];
		szDiscountType = new byte[ProtocolMacros.MAX_ACTIVITY_QUALIFY_STRING_LEN];
		szDiscountURL = new byte[ProtocolMacros.MAX_URL_LEN];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Unlike the other records, construct leaves every field untouched and only reports success.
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
		int iSizePos_szTitle = destBuf.getUsedSize();
		// Four bytes are held back for the size, which is only known after the characters are
		// written. iSizePos_szTitle remembers where those bytes sit.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// cstrlen counts the bytes before the first zero. A new byte array starts all zero, so an
		// unset title has length 0 and packs as size 1, holding just the terminator.
		int iLen_szTitle = TdrTypeUtil.cstrlen(szTitle);
		// Rejecting a length equal to the capacity keeps the characters plus the terminator within
		// the array length that unpack accepts.
		if (iLen_szTitle >= ProtocolMacros.MAX_ACTIVITY_QUALIFY_STRING_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szTitle, iLen_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size written here is the characters plus one. For example, a 5-character title
		// stores 6, which covers the characters and the zero.
		iRet = destBuf.writeUInt32((uint)(iLen_szTitle + 1), iSizePos_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szContend = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szContend = TdrTypeUtil.cstrlen(szContend);
		if (iLen_szContend >= ProtocolMacros.MAX_ACTIVITY_QUALIFY_STRING_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szContend, iLen_szContend);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szContend + 1), iSizePos_szContend);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szDiscountType = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szDiscountType = TdrTypeUtil.cstrlen(szDiscountType);
		if (iLen_szDiscountType >= ProtocolMacros.MAX_ACTIVITY_QUALIFY_STRING_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szDiscountType, iLen_szDiscountType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szDiscountType + 1), iSizePos_szDiscountType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szDiscountURL = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szDiscountURL = TdrTypeUtil.cstrlen(szDiscountURL);
		// The URL alone is bounded by MAX_URL_LEN, which matches the size of its array.
		if (iLen_szDiscountURL >= ProtocolMacros.MAX_URL_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szDiscountURL, iLen_szDiscountURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szDiscountURL + 1), iSizePos_szDiscountURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// These fixed-size fields come after all four strings, so where they sit depends on the
		// string lengths.
		iRet = destBuf.writeInt32(iNeedShowActPage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPayChannel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSaveValue);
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

		// Strings are read in the order pack wrote them: title, content, discount type, URL.
		uint dwSize_szTitle = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// A size larger than what remains unread rejects a truncated message before any bytes are
		// copied.
		if (dwSize_szTitle > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// The size includes the terminator, so it may equal the array length but must not exceed
		// it.
		if (dwSize_szTitle > (uint)szTitle.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 cannot hold even the terminator. This check also keeps dwSize_szTitle - 1 in
		// the terminator test from wrapping around.
		if (1 > dwSize_szTitle) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szTitle, (int)dwSize_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szTitle[dwSize_szTitle - 1] || TdrTypeUtil.cstrlen(szTitle) + 1 != (int)dwSize_szTitle) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szContend = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szContend);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szContend > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szContend > (uint)szContend.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szContend) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szContend, (int)dwSize_szContend);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szContend[dwSize_szContend - 1] || TdrTypeUtil.cstrlen(szContend) + 1 != (int)dwSize_szContend) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szDiscountType = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szDiscountType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szDiscountType > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szDiscountType > (uint)szDiscountType.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szDiscountType) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szDiscountType, (int)dwSize_szDiscountType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szDiscountType[dwSize_szDiscountType - 1] || TdrTypeUtil.cstrlen(szDiscountType) + 1 != (int)dwSize_szDiscountType) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szDiscountURL = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szDiscountURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szDiscountURL > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// The URL is checked against its own array, which is sized by MAX_URL_LEN rather than by
		// the text capacity.
		if (dwSize_szDiscountURL > (uint)szDiscountURL.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szDiscountURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szDiscountURL, (int)dwSize_szDiscountURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szDiscountURL[dwSize_szDiscountURL - 1] || TdrTypeUtil.cstrlen(szDiscountURL) + 1 != (int)dwSize_szDiscountURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// These are read in the order pack wrote them: int32, uint8, uint32.
		iRet = srcBuf.readInt32(ref iNeedShowActPage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPayChannel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSaveValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
