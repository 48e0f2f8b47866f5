/*
 * Serializes and deserializes the match list reply: the result prompt, a one-byte match count and
 * that many MatchDetailInfo entries, which unpack reads back in the order pack writes them. Its
 * BASEVERSION is 24, so both methods refuse cut versions below that.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Match list reply.
/// </summary>
public class CSResGetMatchInfoPara
{
	public PromptInfo stResultInfo;
	public byte bMatchNum;
	public MatchDetailInfo[] astMatchDetailInfo;	//[O/C](referto bMatchNum)

	public CSResGetMatchInfoPara()
	{
		stResultInfo = new PromptInfo();
		// All MAX_MATCH_NUM slots are created here so unpack can fill them in place. After a read,
		// entries past bMatchNum are left as they were.
		astMatchDetailInfo = new MatchDetailInfo[ProtocolMacros.MAX_MATCH_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_MATCH_NUM; i++) { astMatchDetailInfo[i] = new MatchDetailInfo(); }
	}

	public static readonly uint BASEVERSION = 24;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			// For example, cutVer 10 stays 10 after this step and then fails with
			// TDR_ERR_CUTVER_TOO_SMALL, while cutVer 0 becomes 136 and passes.
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bMatchNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_MATCH_NUM < bMatchNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bMatchNum; i++)
		{
			iRet = astMatchDetailInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bMatchNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above MAX_MATCH_NUM would run the loop past the end of astMatchDetailInfo, so it
		// is refused before any entry is read.
		if (ProtocolMacros.MAX_MATCH_NUM < bMatchNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bMatchNum; i++)
		{
			iRet = astMatchDetailInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
