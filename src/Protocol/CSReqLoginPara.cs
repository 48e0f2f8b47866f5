/*
 * Serialises the login body in a fixed order: a uint32 protocol version, a one-byte platform id,
 * then two length-prefixed, zero-terminated byte strings for the open id and the key. For each
 * string, pack reserves a four-byte size slot, writes the characters and a zero, then fills the
 * slot with the count. unpack reads the size back and checks it against the remaining buffer, the
 * target array and the terminator before accepting the string.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Login request: the protocol version the client speaks (ProtocolMacros.CLIENT_PROTOCOL_VERSION),
/// the platform (CPID_*) and the open platform account: open id and its key.
/// </summary>
public class CSReqLoginPara
{
	public uint dwProtocolVersion;
	public byte bPlatID;
	/// <summary>
	/// Holds a zero-terminated string. pack accepts at most SS_MAX_OPENID_LEN - 1 characters, so
	/// the string plus its terminator never exceeds the array length that unpack checks.
	/// </summary>
	public byte[] szOpenID;
	public byte[] szOpenKey;

	public CSReqLoginPara()
	{
		// New arrays start all zero, so an id left untouched packs as an empty string with size 1.
		szOpenID = new byte[ProtocolMacros.SS_MAX_OPENID_LEN];
		szOpenKey = new byte[ProtocolMacros.SS_MAX_OPENKEY_LEN];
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

		iRet = destBuf.writeUInt32(dwProtocolVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPlatID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szOpenID = destBuf.getUsedSize();
		// The size is known only after the string is written, so four bytes are held open here and
		// filled later at iSizePos_szOpenID.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: bytes a, b, c, 0 give length 3, so the message carries size 4, then a, b, c and
		// a zero byte, eight bytes in all.
		int iLen_szOpenID = TdrTypeUtil.cstrlen(szOpenID);
		// A length of SS_MAX_OPENID_LEN or more is refused, since with its terminator it would be
		// larger than the array the peer's unpack checks against.
		if (iLen_szOpenID >= ProtocolMacros.SS_MAX_OPENID_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szOpenID, iLen_szOpenID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Writes at the saved offset rather than at the end, filling the reserved bytes; the used
		// size stays past the terminator.
		iRet = destBuf.writeUInt32((uint)(iLen_szOpenID + 1), iSizePos_szOpenID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szOpenKey = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szOpenKey = TdrTypeUtil.cstrlen(szOpenKey);
		// Same rule as the open id: at most SS_MAX_OPENKEY_LEN - 1 characters, leaving room for
		// the terminator.
		if (iLen_szOpenKey >= ProtocolMacros.SS_MAX_OPENKEY_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szOpenKey, iLen_szOpenKey);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szOpenKey + 1), iSizePos_szOpenKey);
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

		// Fields are read in the order pack writes them, and each error returns at once, so fields
		// after a failure keep their earlier values.
		iRet = srcBuf.readUInt32(ref dwProtocolVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPlatID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		uint dwSize_szOpenID = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szOpenID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// These checks run before the read, so an oversized length gives an error instead of a
		// short or overflowing read. Rejecting 0 keeps dwSize_szOpenID - 1 below from wrapping
		// around.
		if (dwSize_szOpenID > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szOpenID > (uint)szOpenID.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szOpenID) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szOpenID, (int)dwSize_szOpenID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szOpenID[dwSize_szOpenID - 1] || TdrTypeUtil.cstrlen(szOpenID) + 1 != (int)dwSize_szOpenID) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szOpenKey = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szOpenKey);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Same three checks as for the open id, in the same order: remaining buffer, array length,
		// then at least one byte.
		if (dwSize_szOpenKey > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szOpenKey > (uint)szOpenKey.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szOpenKey) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		// Example: size 4 with bytes a, b, c, 0 passes; size 4 with a, 0, c, 0 fails the conflict
		// check, because cstrlen gives 1, not 3.
		iRet = srcBuf.readCString(ref szOpenKey, (int)dwSize_szOpenKey);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szOpenKey[dwSize_szOpenKey - 1] || TdrTypeUtil.cstrlen(szOpenKey) + 1 != (int)dwSize_szOpenKey) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
