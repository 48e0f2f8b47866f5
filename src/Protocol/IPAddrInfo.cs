/*
 * Serializes one zero-terminated byte string held in a fixed array of MAX_IP_ADDR_ARRAY_LEN bytes.
 * pack writes a 4-byte size slot, the characters and a terminating zero, then goes back and fills
 * the slot with the byte count. unpack reads that size, checks it against the remaining input and
 * the array, reads the bytes and verifies the terminator. construct leaves the array as it is.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One server address of IPListInfo.
/// </summary>
public class IPAddrInfo
{
	public byte[] szIPAddr;

	public IPAddrInfo()
	{
		szIPAddr = new byte[ProtocolMacros.MAX_IP_ADDR_ARRAY_LEN];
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

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szIPAddr = destBuf.getUsedSize();
		// The size is not known yet, so 4 bytes are reserved here and filled in once the string is
		// written.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szIPAddr = TdrTypeUtil.cstrlen(szIPAddr);
		// A length equal to or above the array size is refused. For a 7-character string, the slot
		// later gets 8 and the record takes 4 + 8 = 12 bytes.
		if (iLen_szIPAddr >= ProtocolMacros.MAX_IP_ADDR_ARRAY_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szIPAddr, iLen_szIPAddr);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szIPAddr + 1), iSizePos_szIPAddr);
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

		uint dwSize_szIPAddr = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szIPAddr);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szIPAddr > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szIPAddr > (uint)szIPAddr.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 is refused because a stored string always has at least its terminator.
		if (1 > dwSize_szIPAddr) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		// For example, a size of 8 whose bytes hold a zero at index 3 gives cstrlen 3, and 3 + 1
		// != 8 fails the check below.
		iRet = srcBuf.readCString(ref szIPAddr, (int)dwSize_szIPAddr);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szIPAddr[dwSize_szIPAddr - 1] || TdrTypeUtil.cstrlen(szIPAddr) + 1 != (int)dwSize_szIPAddr) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
