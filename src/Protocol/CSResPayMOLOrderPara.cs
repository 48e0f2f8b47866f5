/*
 * MOL payment order reply made of stResultInfo and a zero-terminated byte string szPaymentUrl.
 * Pack writes the string after a uint32 length prefix that is back-filled once the bytes are
 * written; unpack reads that prefix, validates it against the remaining input and the field
 * capacity, then reads the bytes and checks the terminator.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// MOL payment order reply: the payment page URL.
/// </summary>
public class CSResPayMOLOrderPara
{
	public PromptInfo stResultInfo;
	public byte[] szPaymentUrl;

	public CSResPayMOLOrderPara()
	{
		stResultInfo = new PromptInfo();
		// The fixed capacity of MAX_MOL_PAYMENTURL_LEN bytes includes the terminating zero and
		// bounds both what pack accepts and what unpack may read.
		szPaymentUrl = new byte[ProtocolMacros.MAX_MOL_PAYMENTURL_LEN];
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

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szPaymentUrl = destBuf.getUsedSize();
		// Four bytes are skipped now and filled at iSizePos_szPaymentUrl once the length is known.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szPaymentUrl = TdrTypeUtil.cstrlen(szPaymentUrl);
		// The length is counted up to the first zero and must be at most capacity minus one so the
		// terminator fits; with an 8-byte field a 7-character URL passes and an 8-character one
		// fails.
		if (iLen_szPaymentUrl >= ProtocolMacros.MAX_MOL_PAYMENTURL_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szPaymentUrl, iLen_szPaymentUrl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szPaymentUrl + 1), iSizePos_szPaymentUrl);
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

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		uint dwSize_szPaymentUrl = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szPaymentUrl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Checks run in order: bytes available, then capacity, then a minimum of 1 for the
		// terminator; a size of 0 passes the first two and is rejected by the third before any
		// string byte is read.
		if (dwSize_szPaymentUrl > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szPaymentUrl > (uint)szPaymentUrl.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szPaymentUrl) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPaymentUrl, (int)dwSize_szPaymentUrl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szPaymentUrl[dwSize_szPaymentUrl - 1] || TdrTypeUtil.cstrlen(szPaymentUrl) + 1 != (int)dwSize_szPaymentUrl) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
