/*
 * Holds the reply to a lottery draw and converts it to and from the TDR wire format. The layout is
 * the result prompt, an award count byte, that many AwardInfo records, and then four 32-bit
 * values: gold, consumed trophy, current trophy and luck points. Because the balances follow a
 * variable-length list, a reader must consume every award before it reaches them, so unpack walks
 * the same count that pack wrote.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Lottery draw reply: the awards drawn and the balances after the draw.
/// </summary>
public class CSResDrawLotteryPara
{
	public PromptInfo stResultInfo;
	public byte bAwardNum;
	public AwardInfo[] astAwardInfo;	//[O/C](referto bAwardNum)
	public uint dwCurGold;
	public uint dwConsumeTrophy;
	public uint dwCurTrophy;
	public uint dwCurLuckPoint;

	public CSResDrawLotteryPara()
	{
		stResultInfo = new PromptInfo();
		// The array is sized to MAX_DRAW_LOTTERY_AWARD_NUM and filled with empty records;
		// bAwardNum, not the array length, says how many are meaningful.
		astAwardInfo = new AwardInfo[ProtocolMacros.MAX_DRAW_LOTTERY_AWARD_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_DRAW_LOTTERY_AWARD_NUM; i++) { astAwardInfo[i] = new AwardInfo(); }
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

		iRet = destBuf.writeUInt8(bAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Rejects a count above the array size with TDR_ERR_REFER_SURPASS_COUNT; the count byte is
		// already written, but no awards or balances follow.
		if (ProtocolMacros.MAX_DRAW_LOTTERY_AWARD_NUM < bAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAwardNum; i++)
		{
			iRet = astAwardInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// These four fields are written after the awards, so with bAwardNum 3 they come after the
		// third AwardInfo record.
		iRet = destBuf.writeUInt32(dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumeTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurLuckPoint);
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

		iRet = srcBuf.readUInt8(ref bAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// On read, the same bound keeps an incoming count larger than the array from indexing past
		// astAwardInfo.
		if (ProtocolMacros.MAX_DRAW_LOTTERY_AWARD_NUM < bAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAwardNum; i++)
		{
			iRet = astAwardInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumeTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
