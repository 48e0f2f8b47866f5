/*
 * Carries one share entry as an int ID and eight fixed-size zero-terminated byte strings, and
 * converts it to and from a TDR buffer. The constructor sizes the arrays (256, 256, 128, 128, 128,
 * 32, 32 and 32 bytes), construct zeroes them in place, and pack and unpack walk the ID and then
 * the strings in declaration order. pack and unpack must keep the same order and limits, since
 * nothing in the packed data names a field. A packed entry runs from 44 bytes, with all strings
 * empty, to 1028 bytes, with each string at its longest.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// The texts, links and type flags of one share (by ENMOPENPLATTIPSTYPE).
/// </summary>
public class ShareDataConfig : tsf4g_csharp_interface
{
	public int iID;
	public byte[] szTitle;	//[256]
	public byte[] szContent;	//[256]
	public byte[] szQQURL;	//[128]
	public byte[] szWXURL;	//[128]
	public byte[] szPictureURL;	//[128]
	public byte[] szPictureName;	//[32]
	public byte[] szZoneTypeFlag;	//[32]
	public byte[] szFriendTypeFlag;	//[32]

	/// <summary>
	/// pack tests each string against a literal equal to the size set here, while unpack tests
	/// against the array length itself; a size changed here alone puts the two out of step.
	/// </summary>
	public ShareDataConfig()
	{
		szTitle = new byte[256];
		szContent = new byte[256];
		szQQURL = new byte[128];
		szWXURL = new byte[128];
		szPictureURL = new byte[128];
		szPictureName = new byte[32];
		szZoneTypeFlag = new byte[32];
		szFriendTypeFlag = new byte[32];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		iID = 0;
		// Every array is cleared, not reallocated, so an entry reused after construct keeps its
		// 256-, 128- and 32-byte buffers.
		System.Array.Clear(szTitle, 0, szTitle.Length);
		System.Array.Clear(szContent, 0, szContent.Length);
		System.Array.Clear(szQQURL, 0, szQQURL.Length);
		System.Array.Clear(szWXURL, 0, szWXURL.Length);
		System.Array.Clear(szPictureURL, 0, szPictureURL.Length);
		System.Array.Clear(szPictureName, 0, szPictureName.Length);
		System.Array.Clear(szZoneTypeFlag, 0, szZoneTypeFlag.Length);
		System.Array.Clear(szFriendTypeFlag, 0, szFriendTypeFlag.Length);
		return iRet;
	}
	/// <summary>
	/// Builds the packed form field by field; this call writes nothing ahead of iID, so the ID is
	/// at the start of the entry's bytes.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 means the current version, and any value larger than CURRVERSION is
		// lowered to it; with both constants at 1, the result is always 1 and the TOO_SMALL check
		// below does not trigger.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// iID goes first as a signed 32-bit value; unpack also reads it first, before any string.
		iRet = destBuf.writeInt32(iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szTitle = destBuf.getUsedSize();
		// The size slot is reserved before the length is known. The back-fill at the end of the
		// block writes into the position taken just above, so these two calls must stay in this
		// order.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szTitle = TdrTypeUtil.cstrlen(szTitle);
		// A title may hold at most 255 characters; a length of 256 leaves no byte for the 0 and
		// returns STR_LEN_TOO_BIG.
		if (256 <= iLen_szTitle) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szTitle, iLen_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The terminator is written on its own because writeCString is given the length without
		// the 0.
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: a 10-character title writes 10 bytes and the 0, then the value 11 into its
		// slot, 15 bytes for the field in all.
		iRet = destBuf.writeUInt32((uint)(iLen_szTitle + 1), iSizePos_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Content follows the same steps (reserve, measure, write, terminate, back-fill) with its
		// own limit of 256; each string block takes its own size position.
		int iSizePos_szContent = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szContent = TdrTypeUtil.cstrlen(szContent);
		if (256 <= iLen_szContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szContent, iLen_szContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szContent + 1), iSizePos_szContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szQQURL = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szQQURL = TdrTypeUtil.cstrlen(szQQURL);
		// The three URL fields share the 128-byte limit: 127 characters at most, packed with a
		// size of 128.
		if (128 <= iLen_szQQURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szQQURL, iLen_szQQURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szQQURL + 1), iSizePos_szQQURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szWXURL = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szWXURL = TdrTypeUtil.cstrlen(szWXURL);
		if (128 <= iLen_szWXURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szWXURL, iLen_szWXURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szWXURL + 1), iSizePos_szWXURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szPictureURL = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szPictureURL = TdrTypeUtil.cstrlen(szPictureURL);
		if (128 <= iLen_szPictureURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szPictureURL, iLen_szPictureURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szPictureURL + 1), iSizePos_szPictureURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szPictureName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szPictureName = TdrTypeUtil.cstrlen(szPictureName);
		// The picture name and both flag strings are 32-byte fields, so 31 characters is the
		// longest that packs.
		if (32 <= iLen_szPictureName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szPictureName, iLen_szPictureName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szPictureName + 1), iSizePos_szPictureName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szZoneTypeFlag = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szZoneTypeFlag = TdrTypeUtil.cstrlen(szZoneTypeFlag);
		if (32 <= iLen_szZoneTypeFlag) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szZoneTypeFlag, iLen_szZoneTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szZoneTypeFlag + 1), iSizePos_szZoneTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szFriendTypeFlag = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szFriendTypeFlag = TdrTypeUtil.cstrlen(szFriendTypeFlag);
		if (32 <= iLen_szFriendTypeFlag) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szFriendTypeFlag, iLen_szFriendTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last back-fill. An error from any step above returns its code at once, and the
		// string blocks after that step are not written.
		iRet = destBuf.writeUInt32((uint)(iLen_szFriendTypeFlag + 1), iSizePos_szFriendTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	/// <summary>
	/// Reads in place: when a check fails partway, iID and the strings before the failing one
	/// already hold the new data, while the rest keep their previous contents.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readInt32(ref iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szTitle = 0;
		// Each string's size is read first, and a wrong size shifts every field after it; the
		// checks below reject a size that is out of range before any bytes are copied into
		// szTitle.
		iRet = srcBuf.readUInt32(ref iSize_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// A size beyond the bytes left fails as SHORT_BUF_FOR_READ before it is compared with the
		// 256-byte title array.
		if ((int)iSize_szTitle > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szTitle > szTitle.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 is refused because even an empty string carries its 0. This check also keeps
		// the unsigned index iSize_szTitle - 1 below from wrapping.
		if (1 > iSize_szTitle) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szTitle, (int)iSize_szTitle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The byte at size - 1 must be the 0, and the next check requires that no 0 comes earlier:
		// a size of 3 with 'h', 'i', 0 gives cstrlen 2, and 2 + 1 = 3 passes.
		if (0 != szTitle[iSize_szTitle - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szTitle) + 1 != (int)iSize_szTitle) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szContent = 0;
		iRet = srcBuf.readUInt32(ref iSize_szContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szContent > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szContent > szContent.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szContent, (int)iSize_szContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szContent[iSize_szContent - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szContent) + 1 != (int)iSize_szContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szQQURL = 0;
		iRet = srcBuf.readUInt32(ref iSize_szQQURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szQQURL > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// URL sizes run from 1 to 128; a size of 129 fails here as STR_LEN_TOO_BIG even when the
		// buffer has enough bytes left.
		if ((int)iSize_szQQURL > szQQURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szQQURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szQQURL, (int)iSize_szQQURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szQQURL[iSize_szQQURL - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szQQURL) + 1 != (int)iSize_szQQURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szWXURL = 0;
		iRet = srcBuf.readUInt32(ref iSize_szWXURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szWXURL > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szWXURL > szWXURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szWXURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szWXURL, (int)iSize_szWXURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szWXURL[iSize_szWXURL - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szWXURL) + 1 != (int)iSize_szWXURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szPictureURL = 0;
		iRet = srcBuf.readUInt32(ref iSize_szPictureURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szPictureURL > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szPictureURL > szPictureURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szPictureURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPictureURL, (int)iSize_szPictureURL);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szPictureURL[iSize_szPictureURL - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szPictureURL) + 1 != (int)iSize_szPictureURL) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szPictureName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szPictureName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szPictureName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// For the 32-byte fields, the accepted sizes are 1 to 32.
		if ((int)iSize_szPictureName > szPictureName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szPictureName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPictureName, (int)iSize_szPictureName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szPictureName[iSize_szPictureName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szPictureName) + 1 != (int)iSize_szPictureName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szZoneTypeFlag = 0;
		iRet = srcBuf.readUInt32(ref iSize_szZoneTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The zone and friend flag strings go through the same checks; their contents are kept as
		// bytes and not interpreted here.
		if ((int)iSize_szZoneTypeFlag > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szZoneTypeFlag > szZoneTypeFlag.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szZoneTypeFlag) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szZoneTypeFlag, (int)iSize_szZoneTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szZoneTypeFlag[iSize_szZoneTypeFlag - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szZoneTypeFlag) + 1 != (int)iSize_szZoneTypeFlag) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szFriendTypeFlag = 0;
		iRet = srcBuf.readUInt32(ref iSize_szFriendTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szFriendTypeFlag > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szFriendTypeFlag > szFriendTypeFlag.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szFriendTypeFlag) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szFriendTypeFlag, (int)iSize_szFriendTypeFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szFriendTypeFlag[iSize_szFriendTypeFlag - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// This is the last field checked. Bytes left in the buffer after it are not an error here;
		// they are simply not read.
		if (TdrTypeUtil.cstrlen(szFriendTypeFlag) + 1 != (int)iSize_szFriendTypeFlag) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
