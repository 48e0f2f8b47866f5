/*
 * Holds one dialogue line as a part ID, a one-byte direction and three zero-terminated byte
 * strings of 32, 20 and 256 bytes, and converts it to and from a TDR buffer. pack writes iPartID,
 * bDirection, the name, the head ID and the content in that order, and unpack must read them in
 * the same order. A packed line runs from 20 bytes, with all strings empty, to 325 bytes, with
 * each string at its longest (31, 19 and 255 characters).
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// One line of a dialogue part: side (LEFT/RIGHT), speaker, head sprite and text.
/// </summary>
public class Talks : tsf4g_csharp_interface
{
	public int iPartID;
	public byte bDirection;
	public byte[] szNPCName;	//[32]
	public byte[] szHeadID;	//[20]
	public byte[] szContent;	//[256]

	/// <summary>
	/// These array sizes are tied to the literals 32, 20 and 256 in pack; unpack checks against
	/// these lengths directly.
	/// </summary>
	public Talks()
	{
		szNPCName = new byte[32];
		szHeadID = new byte[20];
		szContent = new byte[256];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		iPartID = 0;
		bDirection = 0;
		System.Array.Clear(szNPCName, 0, szNPCName.Length);
		System.Array.Clear(szHeadID, 0, szHeadID.Length);
		System.Array.Clear(szContent, 0, szContent.Length);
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

		iRet = destBuf.writeInt32(iPartID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bDirection is packed as one unsigned byte and is written as it stands, with no check on
		// its value.
		iRet = destBuf.writeUInt8(bDirection);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szNPCName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szNPCName = TdrTypeUtil.cstrlen(szNPCName);
		// A length of 32 or more fails here, after the 4-byte slot has been reserved but before
		// any characters are written.
		if (32 <= iLen_szNPCName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szNPCName, iLen_szNPCName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szNPCName + 1), iSizePos_szNPCName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szHeadID = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szHeadID = TdrTypeUtil.cstrlen(szHeadID);
		// The head ID field is 20 bytes, so at most 19 characters pass; a 19-character ID packs as
		// the size 20 followed by 20 bytes.
		if (20 <= iLen_szHeadID) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szHeadID, iLen_szHeadID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szHeadID + 1), iSizePos_szHeadID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szContent = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szContent = TdrTypeUtil.cstrlen(szContent);
		if (256 <= iLen_szContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szContent, iLen_szContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Back-fills the content size into the slot reserved above; for 255 characters, the value
		// written is 256.
		iRet = destBuf.writeUInt32((uint)(iLen_szContent + 1), iSizePos_szContent);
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

		iRet = srcBuf.readInt32(ref iPartID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The fixed-width fields come first, so an error up to this point leaves all three strings
		// as they were.
		iRet = srcBuf.readUInt8(ref bDirection);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szNPCName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szNPCName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Checking the declared size against what is left and against szNPCName before reading
		// keeps a size of, say, 40 from being read into the 32-byte array.
		if ((int)iSize_szNPCName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szNPCName > szNPCName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szNPCName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szNPCName, (int)iSize_szNPCName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szNPCName[iSize_szNPCName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// Together, the two checks require exactly one 0, at the end: a size of 5 with 'a', 'b',
		// 0, 'c', 0 passes the first check, but cstrlen gives 2, and 3 ≠ 5 fails.
		if (TdrTypeUtil.cstrlen(szNPCName) + 1 != (int)iSize_szNPCName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szHeadID = 0;
		iRet = srcBuf.readUInt32(ref iSize_szHeadID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szHeadID > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szHeadID > szHeadID.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szHeadID) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szHeadID, (int)iSize_szHeadID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szHeadID[iSize_szHeadID - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szHeadID) + 1 != (int)iSize_szHeadID) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szContent = 0;
		iRet = srcBuf.readUInt32(ref iSize_szContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szContent > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Content may be up to 256 bytes including the 0, which matches the pack limit of 255
		// characters.
		if ((int)iSize_szContent > szContent.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szContent, (int)iSize_szContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szContent[iSize_szContent - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szContent) + 1 != (int)iSize_szContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
