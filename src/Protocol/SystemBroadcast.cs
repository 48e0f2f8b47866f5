/*
 * Encodes a broadcast as two single bytes followed by a length-prefixed, zero-terminated text held
 * in a fixed 2048-byte array. pack measures the text up to its first 0, reserves the 4-byte size,
 * writes the text and terminator, then fills in the size afterwards. unpack checks that size
 * against the remaining buffer, the array and the terminator.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A system broadcast: kind, how many times to loop and the text.
/// </summary>
public class SystemBroadcast
{
	public byte bBroadCastType;
	public byte bLoopNum;
	public byte[] szContent;	//[2048]

	public SystemBroadcast()
	{
		szContent = new byte[2048];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bBroadCastType = 0;
		bLoopNum = 0;
		// Only the first byte is zeroed, which makes the text empty for cstrlen while the rest of
		// the array keeps its old bytes.
		szContent[0] = 0;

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

		iRet = destBuf.writeUInt8(bBroadCastType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLoopNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szContent: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szContent);
		// A length of 2048 or more would leave no room for the terminator in the 2048-byte array,
		// so at most 2047 characters are sent.
		if (iStrLen >= 2048) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szContent, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size is measured from after the reserved 4 bytes, so "hi" yields 3: two characters
		// plus the 0.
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

		iRet = srcBuf.readUInt8(ref bBroadCastType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLoopNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szContent.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szContent, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Rejects text whose last byte is not 0 or that has an earlier 0. For example, with uSize
		// 4 and the bytes 'a', 'b', 0, 0, cstrlen is 2, and 2 plus 1 does not equal 4.
		if (0 != szContent[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szContent) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
