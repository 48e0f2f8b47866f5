/*
 * Serializes one friend challenge result with the TDR buffers: a one-byte win flag, then the two
 * FriendChallengeData records, mine first and then the friend's. The constructor allocates both
 * records, so construct, pack and unpack can call into them without null checks. pack and unpack
 * walk the fields in the same order, pass the normalized cut version down to each record, and stop
 * at the first code that is not TDR_NO_ERROR.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The outcome of a friend challenge: who won and both sides' data.
/// </summary>
public class FriendChallengeResultInfo
{
	public byte bWin;
	public FriendChallengeData stMyInfo;
	public FriendChallengeData stFriendInfo;

	public FriendChallengeResultInfo()
	{
		stMyInfo = new FriendChallengeData();
		stFriendInfo = new FriendChallengeData();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bWin = 0;
		iRet = stMyInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stFriendInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0, or one above CURRVERSION, is treated as CURRVERSION. For example, 0
		// and 200 both become 136, while 50 is kept.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bWin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stMyInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stFriendInfo.pack(ref destBuf, cutVer);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt8(ref bWin);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// On failure, the fields read so far keep their new values and the rest keep their old
		// ones, so the object can be left half updated.
		iRet = stMyInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stFriendInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
