/*
 * Serializes a relay bind request as a four-byte friend uid followed by two two-byte fields, mode
 * then relay time, for eight bytes in total. BASEVERSION is 71, so this layout is refused for
 * older cut versions. Both directions stop at the first buffer error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Bind a friend for a relay: friend uid, race mode and relay time.
/// </summary>
public class CSReqFriendRelayBindPara
{
	public uint dwFriendUID;
	public ushort wMode;
	public ushort wRelayTime;

	public CSReqFriendRelayBindPara()
	{
	}

	public static readonly uint BASEVERSION = 71;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// 0 or more than 136 becomes 136; a cut version of 70 then fails the next check with
		// TDR_ERR_CUTVER_TOO_SMALL, while 71 through 136 pass.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wRelayTime);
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

		iRet = srcBuf.readUInt32(ref dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Read order mirrors pack: uid, mode, relay time.
		iRet = srcBuf.readUInt16(ref wMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wRelayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
