/*
 * Holds a result prompt, two status bytes, a day count and a preallocated award array. pack and
 * unpack walk these fields in one fixed order, and only the first bDayNum array entries go on the
 * wire. Both methods reject cut versions below 48 before touching the buffer.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Continued login award reply: one award per day and today's index.
/// </summary>
public class CSResGetContinuedLoginAwardPara
{
	public PromptInfo stResultInfo;
	public byte bAlreadyTakenAwardToday;
	public byte bCurAwardIdx;
	public byte bDayNum;
	public AwardInfo[] astAwardInfo;	//[O/C](referto bDayNum)

	public CSResGetContinuedLoginAwardPara()
	{
		stResultInfo = new PromptInfo();
		astAwardInfo = new AwardInfo[ProtocolMacros.MAX_CONTINUED_LOGIN_DAY_NUM];
		// Every slot is filled at construction, so unpack can call astAwardInfo[i].unpack without
		// allocating. Slots past bDayNum keep whatever they held before.
		for (int i = 0; i < ProtocolMacros.MAX_CONTINUED_LOGIN_DAY_NUM; i++) { astAwardInfo[i] = new AwardInfo(); }
	}

	public static readonly uint BASEVERSION = 48;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// With BASEVERSION 48, a caller passing cutVer 40 gets TDR_ERR_CUTVER_TOO_SMALL, while 0
		// becomes 136 and passes.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAlreadyTakenAwardToday);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bCurAwardIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bDayNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is already written when this bound check runs. A bDayNum one above the
		// maximum is therefore written to destBuf and then rejected, with no entries after it.
		if (ProtocolMacros.MAX_CONTINUED_LOGIN_DAY_NUM < bDayNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDayNum; i++)
		{
			iRet = astAwardInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bAlreadyTakenAwardToday);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCurAwardIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bDayNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bDayNum has already been overwritten by the read before this check, so a rejected reply
		// leaves the oversized count in the object.
		if (ProtocolMacros.MAX_CONTINUED_LOGIN_DAY_NUM < bDayNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDayNum; i++)
		{
			iRet = astAwardInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
