/*
 * Moves a team record made of a 16-bit id and two fixed-size byte buffers that hold 0-terminated
 * strings. pack writes each string as a 32-bit length slot, then the characters and a closing 0,
 * and fills in the slot afterwards. unpack reads the length first and checks it against the bytes
 * left, the array size and the terminator before accepting the text. construct empties both
 * strings by putting 0 in their first byte only.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A star race team as the client shows it: its id, name and star picture.
/// </summary>
public class STClientTeamInfo
{
	public ushort wTeamID;
	public byte[] szName;	//[64]
	public byte[] szPotraitURL;	//[512]

	public STClientTeamInfo()
	{
		szName = new byte[64];
		szPotraitURL = new byte[512];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wTeamID = 0;
		// Only the first byte is cleared. Later bytes keep their old content, which the length
		// checks skip because they stop at the first 0.
		szName[0] = 0;
		szPotraitURL[0] = 0;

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

		iRet = destBuf.writeUInt16(wTeamID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szName: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// iStrBegin marks where the characters start, so the size written later covers the
		// characters and the 0 but not the reserved slot. For example, the name "abc" gives a size
		// of 4.
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szName);
		// A string that fills all 64 bytes leaves no room for the terminator, so lengths of 64 or
		// more are rejected and 63 characters is the longest name.
		if (iStrLen >= 64) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Writes the size back into the four bytes reserved at iSizePos, once the data length is
		// known.
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The portrait URL uses the same size-slot layout, with a 511-character limit from its
		// 512-byte buffer.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szPotraitURL);
		if (iStrLen >= 512) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szPotraitURL, iStrLen);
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

		iRet = srcBuf.readUInt16(ref wTeamID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The declared size must fit both in the bytes left to read and in the 64-byte array, and
		// it must be at least 1 to hold the terminator.
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte read must be 0, and it must also be the first 0. For a size of 4 the bytes
		// must be three non-zero characters and then 0, so "a", 0, "b", 0 fails with
		// TDR_ERR_STR_LEN_CONFLICT.
		if (0 != szName[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szName) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szPotraitURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPotraitURL, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szPotraitURL[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szPotraitURL) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
