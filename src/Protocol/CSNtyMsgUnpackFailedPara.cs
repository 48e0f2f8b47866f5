/*
 * Reports a failed unpack with three parts in fixed order: a PromptInfo, a DataVersion, then a
 * length-prefixed, zero-terminated URL. The nested parts pack and unpack themselves with the same
 * clamped cutVer. For the string, pack reserves the size slot first and fills it in after the
 * bytes are written. unpack checks the declared size against the remaining input, the array and
 * the actual terminator before accepting it.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Sent when the server cannot unpack a message: the reason, and the Android client version and
/// download address to upgrade to.
/// </summary>
public class CSNtyMsgUnpackFailedPara
{
	public PromptInfo stResultInfo;
	public DataVersion stClientVersion_Android;
	public byte[] szDownloadURL_Android;

	public CSNtyMsgUnpackFailedPara()
	{
		stResultInfo = new PromptInfo();
		stClientVersion_Android = new DataVersion();
		// The URL array holds at most MAX_URL_LEN bytes, terminator included.
		szDownloadURL_Android = new byte[ProtocolMacros.MAX_URL_LEN];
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

		iRet = stClientVersion_Android.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szDownloadURL_Android = destBuf.getUsedSize();
		// The position is saved before reserve(4) so that the real size can be written back there
		// once the string length is known.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szDownloadURL_Android = TdrTypeUtil.cstrlen(szDownloadURL_Android);
		// The length must stay below MAX_URL_LEN so that the characters plus the terminator fit
		// the array size that unpack accepts.
		if (iLen_szDownloadURL_Android >= ProtocolMacros.MAX_URL_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szDownloadURL_Android, iLen_szDownloadURL_Android);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// For "abc" the length is 3, the bytes written are a, b, c and 0, and 4 is written back
		// into the reserved slot, making 8 bytes in all.
		iRet = destBuf.writeUInt32((uint)(iLen_szDownloadURL_Android + 1), iSizePos_szDownloadURL_Android);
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

		iRet = stClientVersion_Android.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		uint dwSize_szDownloadURL_Android = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szDownloadURL_Android);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// These three checks run before anything is read into szDownloadURL_Android. The size must
		// fit both the unread input and the array, and it must be at least 1 so the index dwSize -
		// 1 below cannot wrap.
		if (dwSize_szDownloadURL_Android > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szDownloadURL_Android > (uint)szDownloadURL_Android.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szDownloadURL_Android) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		// For a size of 4 with bytes a, b, 0, 0, the last byte is zero, but the length before the
		// first zero is 2. Since 2 + 1 != 4, the check below returns TDR_ERR_STR_LEN_CONFLICT.
		iRet = srcBuf.readCString(ref szDownloadURL_Android, (int)dwSize_szDownloadURL_Android);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szDownloadURL_Android[dwSize_szDownloadURL_Android - 1] || TdrTypeUtil.cstrlen(szDownloadURL_Android) + 1 != (int)dwSize_szDownloadURL_Android) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
