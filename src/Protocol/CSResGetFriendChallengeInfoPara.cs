/*
 * Carries a result prompt and a list of friend challenge entries counted by a 16-bit wNum, with
 * capacity MAX_FRIEND_NUM. The constructor allocates every slot up front. pack writes prompt,
 * count and the first wNum entries, and unpack refills those same slots in order.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Friend challenge list reply.
/// </summary>
public class CSResGetFriendChallengeInfoPara
{
	public PromptInfo stResultInfo;
	public ushort wNum;
	public STFriendChallengeInfo[] astChallengeInfo;	//[O/C](referto wNum)

	public CSResGetFriendChallengeInfoPara()
	{
		stResultInfo = new PromptInfo();
		astChallengeInfo = new STFriendChallengeInfo[ProtocolMacros.MAX_FRIEND_NUM];
		// All MAX_FRIEND_NUM entries are created here, so building one reply allocates the full
		// capacity even when wNum ends up small.
		for (int i = 0; i < ProtocolMacros.MAX_FRIEND_NUM; i++) { astChallengeInfo[i] = new STFriendChallengeInfo(); }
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

		// The count here is 16 bits, unlike the byte counts in the other list replies, so this
		// wire field is two bytes.
		iRet = destBuf.writeUInt16(wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_FRIEND_NUM < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astChallengeInfo[i].pack(ref destBuf, cutVer);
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

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// wNum can be as large as 65535 off the wire; anything above MAX_FRIEND_NUM is refused
		// before the loop indexes astChallengeInfo.
		if (ProtocolMacros.MAX_FRIEND_NUM < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astChallengeInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
