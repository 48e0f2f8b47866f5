/*
 * Tire gift reply serialised as stResultInfo, the uint32 dwFriendUID, the uint16 wTimeToNextGift,
 * the byte bCanShareTips and the zero-terminated szFriendOpenID. Pack and unpack walk these in the
 * same order; the string is the only variable-length part, written with a back-filled uint32 size
 * that counts the terminator, and unpack validates that size before and after reading the bytes.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Tire gift reply: the friend, the gift cooldown and whether to offer a share.
/// </summary>
public class CSResSendFriendTireGiftPara
{
	public PromptInfo stResultInfo;
	public uint dwFriendUID;
	public ushort wTimeToNextGift;
	public byte bCanShareTips;
	public byte[] szFriendOpenID;

	public CSResSendFriendTireGiftPara()
	{
		stResultInfo = new PromptInfo();
		// The OpenID buffer holds SS_MAX_OPENID_LEN bytes including the terminator; this capacity
		// bounds both pack and unpack.
		szFriendOpenID = new byte[ProtocolMacros.SS_MAX_OPENID_LEN];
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

		iRet = destBuf.writeUInt32(dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wTimeToNextGift);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bCanShareTips);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szFriendOpenID = destBuf.getUsedSize();
		// The 4 bytes reserved at the recorded position are later overwritten with the string's
		// size.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szFriendOpenID = TdrTypeUtil.cstrlen(szFriendOpenID);
		// An empty string is allowed: length 0 writes size 1 and a single zero byte. The upper
		// bound keeps room for the terminator within SS_MAX_OPENID_LEN.
		if (iLen_szFriendOpenID >= ProtocolMacros.SS_MAX_OPENID_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szFriendOpenID, iLen_szFriendOpenID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: a 12-character OpenID gives size 13, followed by 12 bytes and a zero, 17 bytes
		// in all for the field.
		iRet = destBuf.writeUInt32((uint)(iLen_szFriendOpenID + 1), iSizePos_szFriendOpenID);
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

		iRet = srcBuf.readUInt32(ref dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wTimeToNextGift);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCanShareTips);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		uint dwSize_szFriendOpenID = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szFriendOpenID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size is checked against the bytes left in srcBuf before anything is copied, so a
		// claimed length past the end of input fails with TDR_ERR_SHORT_BUF_FOR_READ.
		if (dwSize_szFriendOpenID > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szFriendOpenID > (uint)szFriendOpenID.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 cannot hold even the terminator, so it is refused; this also keeps the
		// unsigned dwSize_szFriendOpenID - 1 index below from wrapping.
		if (1 > dwSize_szFriendOpenID) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szFriendOpenID, (int)dwSize_szFriendOpenID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szFriendOpenID[dwSize_szFriendOpenID - 1] || TdrTypeUtil.cstrlen(szFriendOpenID) + 1 != (int)dwSize_szFriendOpenID) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
