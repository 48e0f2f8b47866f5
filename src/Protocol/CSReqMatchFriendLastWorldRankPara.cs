/*
 * Converts a friends' last-world-rank request to and from TDR buffers. pack writes the timestamp,
 * the 16-bit count and then exactly that many uids, and unpack reads them back in the same order.
 * No field is gated on cutVer, so any accepted version gives the same layout.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Friends' last world rank request: timestamp, a uint16 count, then that many uids (at most
/// MAX_FRIEND_NUM).
/// </summary>
public class CSReqMatchFriendLastWorldRankPara
{
	public uint dwTimestamp;
	public ushort wFriendNum;
	/// <summary>
	/// Holds MAX_FRIEND_NUM slots, but only the first wFriendNum are sent; unpack leaves later
	/// slots holding whatever they held before.
	/// </summary>
	public uint[] FriendUID;

	public CSReqMatchFriendLastWorldRankPara()
	{
		FriendUID = new uint[ProtocolMacros.MAX_FRIEND_NUM];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above CURRVERSION means current: 0 or 200 becomes 136, while 50 stays
		// 50.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwTimestamp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This bound is checked after the count is written, so on this error destBuf already holds
		// the timestamp and count; it also keeps FriendUID[i] inside the array.
		if (ProtocolMacros.MAX_FRIEND_NUM < wFriendNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wFriendNum; i++)
		{
			iRet = destBuf.writeUInt32(FriendUID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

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

		iRet = srcBuf.readUInt32(ref dwTimestamp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above MAX_FRIEND_NUM read from the buffer is rejected before any uid is read, so
		// the loop never indexes past the array.
		if (ProtocolMacros.MAX_FRIEND_NUM < wFriendNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wFriendNum; i++)
		{
			iRet = srcBuf.readUInt32(ref FriendUID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
