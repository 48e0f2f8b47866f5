/*
 * Carries one piece of a larger message: a uint32 sequence id, one byte each for piece count and
 * piece index, a uint32 byte length, then exactly that many raw bytes. A 100-byte piece therefore
 * takes 4 + 1 + 1 + 4 + 100 = 110 bytes. Count and index are copied without any check against each
 * other.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One piece of a message too big for one packet: sequence id, piece count and index, then a
/// uint32 length and that many bytes (at most MAX_MSG_SEGMENT_SIZE).
/// </summary>
public class CSNtyMsgSegmentPara
{
	public uint dwSequenceID;
	public byte bTotalNum;
	public byte bCurIdx;
	public uint dwDataLen;
	public byte[] szData;

	public CSNtyMsgSegmentPara()
	{
		// The buffer is sized for the largest piece; dwDataLen says how much of it is meaningful.
		szData = new byte[ProtocolMacros.MAX_MSG_SEGMENT_SIZE];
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

		iRet = destBuf.writeUInt32(dwSequenceID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bTotalNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bCurIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDataLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The length has already been written when this check runs. A length over
		// MAX_MSG_SEGMENT_SIZE returns before any data byte is written, and the check also keeps
		// the int cast below in range.
		if (ProtocolMacros.MAX_MSG_SEGMENT_SIZE < dwDataLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// dwDataLen is the count passed here, so the length written above and the number of bytes
		// handed over always agree.
		iRet = destBuf.writeCString(szData, (int)dwDataLen);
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

		iRet = srcBuf.readUInt32(ref dwSequenceID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bTotalNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCurIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDataLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Rejecting an oversized length before the read keeps readCString within the szData array,
		// which the constructor sizes to MAX_MSG_SEGMENT_SIZE.
		if (ProtocolMacros.MAX_MSG_SEGMENT_SIZE < dwDataLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		iRet = srcBuf.readCString(ref szData, (int)dwDataLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
