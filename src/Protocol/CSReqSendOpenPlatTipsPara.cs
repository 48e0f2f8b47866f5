/*
 * Converts an open-platform tip, in this order: a uint16 tip id, a uint32 friend uid, a uint8
 * broadcast flag, the friend name as a length-prefixed zero-terminated string, a uint8 language,
 * and uint32 car and weapon ids. unpack reads the fields back in the same order. For the name,
 * pack reserves a four-byte size and fills it in afterwards, and unpack checks the size, bounds
 * and terminator. No field is gated on cutVer beyond the shared BASEVERSION 1 check.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Open platform tip: tip type (ENMOPENPLATTIPSTYPE), friend, broadcast flag, friend name and
/// language, and the car or weapon shown off.
/// </summary>
public class CSReqSendOpenPlatTipsPara
{
	public ushort wID;
	public uint dwFriendUID;
	public byte bIsBroadcast;
	/// <summary>
	/// Sized MAX_PLAYER_NAME_LEN including the terminator, so a name holds at most one fewer
	/// character than that.
	/// </summary>
	public byte[] szFriendName;
	public byte bFriendLanguage;
	public uint dwCarID;
	public uint dwWeaponID;

	public CSReqSendOpenPlatTipsPara()
	{
		szFriendName = new byte[ProtocolMacros.MAX_PLAYER_NAME_LEN];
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

		iRet = destBuf.writeUInt16(wID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bIsBroadcast);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szFriendName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: an empty name gives cstrlen 0, one zero byte and size 1, so with the fixed
		// fields the record is 2 + 4 + 1 + 5 + 1 + 4 + 4 = 21 bytes.
		int iLen_szFriendName = TdrTypeUtil.cstrlen(szFriendName);
		if (iLen_szFriendName >= ProtocolMacros.MAX_PLAYER_NAME_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szFriendName, iLen_szFriendName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szFriendName + 1), iSizePos_szFriendName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The language byte follows the name's terminator, so its offset moves with the name
		// length; only the name's size prefix tells a reader where it starts.
		iRet = destBuf.writeUInt8(bFriendLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCarID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWeaponID);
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

		iRet = srcBuf.readUInt16(ref wID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bIsBroadcast);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		uint dwSize_szFriendName = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szFriendName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// A size above szFriendName.Length is refused, which matches the largest size pack can
		// produce: MAX_PLAYER_NAME_LEN - 1 characters plus the zero.
		if (dwSize_szFriendName > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szFriendName > (uint)szFriendName.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szFriendName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szFriendName, (int)dwSize_szFriendName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szFriendName[dwSize_szFriendName - 1] || TdrTypeUtil.cstrlen(szFriendName) + 1 != (int)dwSize_szFriendName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// Reached only after the name passed the terminator check, so a malformed name stops
		// unpacking before the language, car and weapon fields change.
		iRet = srcBuf.readUInt8(ref bFriendLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCarID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
