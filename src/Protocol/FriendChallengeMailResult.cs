/*
 * Serializes a mail's DataVersion followed by its FriendChallengeResultInfo. construct, pack and
 * unpack visit the two in that same order. On the first error they stop and return it. cutVer is
 * clamped first and passed to both members.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A friend challenge result with the version of its mail.
/// </summary>
public class FriendChallengeMailResult
{
	public DataVersion stMailVersion;
	public FriendChallengeResultInfo stResultInfo;

	public FriendChallengeMailResult()
	{
		// Both members are created here, so the methods below never find them null.
		stMailVersion = new DataVersion();
		stResultInfo = new FriendChallengeResultInfo();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		iRet = stMailVersion.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stResultInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		// A cutVer below BASEVERSION fails before anything is written.
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stMailVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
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

		// The read order must match the pack order, version first.
		iRet = stMailVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
