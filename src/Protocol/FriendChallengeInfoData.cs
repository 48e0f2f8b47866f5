using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The body of a friend challenge info, selected by STFriendChallengeInfo.bInfoType
/// (FRIEND_CHALLENGE_INFO_TYPE).
/// </summary>
public class FriendChallengeInfoData
{
	public FriendChallengeData stMyData;	//selector FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE
	public FriendChallengeData stFriendData;	//selector FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED
	public FriendChallengeMailResult stResult;	//selector FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Creates the member that the selector names if it is not there yet and returns it; null for a
	/// selector that names no member.
	/// </summary>
	public object select(long selector)
	{
		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) == selector) { if (null == stMyData) { stMyData = new FriendChallengeData(); } return stMyData; }
		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) == selector) { if (null == stFriendData) { stFriendData = new FriendChallengeData(); } return stFriendData; }
		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) == selector) { if (null == stResult) { stResult = new FriendChallengeMailResult(); } return stResult; }
		return null;
	}

	public TdrError.ErrorType construct(long selector)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) == selector) { iRet = ((FriendChallengeData)select(selector)).construct(); }
		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) == selector) { iRet = ((FriendChallengeData)select(selector)).construct(); }
		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) == selector) { iRet = ((FriendChallengeMailResult)select(selector)).construct(); }

		return iRet;
	}

	public TdrError.ErrorType pack(long selector, ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) == selector)
		{
			iRet = ((FriendChallengeData)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) == selector)
		{
			iRet = ((FriendChallengeData)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) == selector)
		{
			iRet = ((FriendChallengeMailResult)select(selector)).pack(ref destBuf, cutVer);
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(long selector, ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGE) == selector)
		{
			iRet = ((FriendChallengeData)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED) == selector)
		{
			iRet = ((FriendChallengeData)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(FRIEND_CHALLENGE_INFO_TYPE.FCIT_RESULT) == selector)
		{
			iRet = ((FriendChallengeMailResult)select(selector)).unpack(ref srcBuf, cutVer);
		}

		return iRet;
	}
}
}
