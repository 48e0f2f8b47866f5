/*
 * Encodes a result prompt, a 32-bit task id, an award count byte and that many AwardInfo entries,
 * and decodes them in the same order. The array is sized to MAX_TASK_AWARD_NUM at construction and
 * reused, so the count alone decides how many entries are live. Both directions stop at the first
 * nested error and return it.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Task award reply: the task and its awards.
/// </summary>
public class CSResGetTaskAwardPara
{
	public PromptInfo stResultInfo;
	public uint dwTaskID;
	public byte bAwardNum;
	public AwardInfo[] astAwardInfo;	//[O/C](referto bAwardNum)

	public CSResGetTaskAwardPara()
	{
		stResultInfo = new PromptInfo();
		astAwardInfo = new AwardInfo[ProtocolMacros.MAX_TASK_AWARD_NUM];
		// Pre-creating every entry lets unpack fill slots in place. After a reply with bAwardNum
		// 2, slots 2 and up still hold data from any earlier unpack.
		for (int i = 0; i < ProtocolMacros.MAX_TASK_AWARD_NUM; i++) { astAwardInfo[i] = new AwardInfo(); }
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

		iRet = destBuf.writeUInt32(dwTaskID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above MAX_TASK_AWARD_NUM is refused after the count byte is already in the
		// buffer. A count of 0 writes no awards.
		if (ProtocolMacros.MAX_TASK_AWARD_NUM < bAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAwardNum; i++)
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

		iRet = srcBuf.readUInt32(ref dwTaskID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The check runs before any entry is read, so an over-large count from the wire never
		// indexes past the array.
		if (ProtocolMacros.MAX_TASK_AWARD_NUM < bAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAwardNum; i++)
		{
			iRet = astAwardInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
