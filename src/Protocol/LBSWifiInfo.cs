/*
 * Holds a MAC address as a zero-terminated byte string plus a signed signal value. The string is
 * written as a length-prefixed C string, followed by the four-byte iRssi, and is read back with
 * checks that the length prefix and the terminator agree.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One wifi network the device sees.
/// </summary>
public class LBSWifiInfo
{
	/// <summary>
	/// Has room for SS_MAX_MACADDR_LEN bytes including the terminating 0, so at most
	/// SS_MAX_MACADDR_LEN - 1 characters can be packed.
	/// </summary>
	public byte[] szMac;	//[SS_MAX_MACADDR_LEN]
	public int iRssi;

	public LBSWifiInfo()
	{
		szMac = new byte[ProtocolMacros.SS_MAX_MACADDR_LEN];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Only the first byte is cleared, which makes the string empty because its length is
		// counted up to the first 0.
		szMac[0] = 0;
		iRssi = 0;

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

		// szMac: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szMac);
		if (iStrLen >= ProtocolMacros.SS_MAX_MACADDR_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szMac, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: for the characters 'a','b' the size is 3 (two characters and the 0), written
		// into the four bytes reserved at iSizePos, so the field takes 7 bytes in all.
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRssi);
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

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szMac.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// The size must fit both the bytes left and the array, and must be at least 1 so that
		// there is room for the terminator.
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szMac, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Rejects a size that disagrees with the bytes: with uSize 3, 'a','b',0 passes, but
		// 'a',0,0 fails because the earlier 0 makes cstrlen 1.
		if (0 != szMac[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szMac) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readInt32(ref iRssi);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
