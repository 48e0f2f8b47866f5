/*
 * Encodes a result prompt, a flag byte, an optional MatchDetailInfo and a MoneyUseInfoArray, and
 * decodes the same sequence. The match detail is present only when the flag is non-zero, while the
 * money array always follows. BASEVERSION is 26, so cut versions from 1 to 25 are refused.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Match join reply: the joined match when bHasMatchInfo is above 0, and the money used.
/// </summary>
public class CSResJoinMatchPara
{
	public PromptInfo stResultInfo;
	public byte bHasMatchInfo;
	public MatchDetailInfo stMatchDetailInfo;	//[C](0 < bHasMatchInfo)
	public MoneyUseInfoArray stMoneyUseInfoArray;

	public CSResJoinMatchPara()
	{
		stResultInfo = new PromptInfo();
		stMatchDetailInfo = new MatchDetailInfo();
		stMoneyUseInfoArray = new MoneyUseInfoArray();
	}

	public static readonly uint BASEVERSION = 26;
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

		iRet = destBuf.writeUInt8(bHasMatchInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Any non-zero flag sends the details, so 1 and 255 behave the same. With 0, the money
		// array follows the flag byte directly.
		if (0 < bHasMatchInfo)
		{
			iRet = stMatchDetailInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = stMoneyUseInfoArray.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bHasMatchInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// unpack must test the same condition as pack, or the money array would be read from the
		// detail bytes.
		if (0 < bHasMatchInfo)
		{
			iRet = stMatchDetailInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// The money array is read regardless of the flag, so it always ends the message.
		iRet = stMoneyUseInfoArray.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
