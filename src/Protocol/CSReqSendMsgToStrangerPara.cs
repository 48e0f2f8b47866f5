/*
 * Converts a message to a stranger, written as a uint32 target uid followed by a length-prefixed,
 * zero-terminated text. pack reserves the four-byte size slot, writes the characters and a zero,
 * then fills in the size. unpack reads the size and checks it against the bytes left, the array
 * length and a minimum of one. It then reads that many bytes and verifies the terminator.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Message to a stranger: the target uid and the text.
/// </summary>
public class CSReqSendMsgToStrangerPara
{
	public uint dwDstUID;
	/// <summary>
	/// Allocated at MAX_STRINGER_MSG_LEN bytes including the terminator, so at most
	/// MAX_STRINGER_MSG_LEN - 1 characters are sent.
	/// </summary>
	public byte[] szMsg;

	public CSReqSendMsgToStrangerPara()
	{
		szMsg = new byte[ProtocolMacros.MAX_STRINGER_MSG_LEN];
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

		iRet = destBuf.writeUInt32(dwDstUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szMsg = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: "hi" gives cstrlen 2, writes 'h','i',0 and fills in size 3, so the whole record
		// is 4 + 4 + 3 = 11 bytes.
		int iLen_szMsg = TdrTypeUtil.cstrlen(szMsg);
		if (iLen_szMsg >= ProtocolMacros.MAX_STRINGER_MSG_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szMsg, iLen_szMsg);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szMsg + 1), iSizePos_szMsg);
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

		iRet = srcBuf.readUInt32(ref dwDstUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		uint dwSize_szMsg = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szMsg);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The left-size check runs first, so a truncated buffer reports TDR_ERR_SHORT_BUF_FOR_READ
		// even when the size is also too large. A size of 0 is refused before szMsg[dwSize_szMsg -
		// 1] could index with a wrapped value.
		if (dwSize_szMsg > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szMsg > (uint)szMsg.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szMsg) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szMsg, (int)dwSize_szMsg);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szMsg[dwSize_szMsg - 1] || TdrTypeUtil.cstrlen(szMsg) + 1 != (int)dwSize_szMsg) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
