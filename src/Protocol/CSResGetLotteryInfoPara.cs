/*
 * Serializes and deserializes the lottery info reply: the result prompt, a uint32 dwCurVersion,
 * the single bytes bNeedUpdate, bIsOpen, bIsVipDisCount and bLotteryInfoNum, then that many
 * LotteryInfo entries, in the same order for pack and unpack. Each step returns at once on a
 * non-success code, so a failed call leaves the buffer or the fields only partly written.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Lottery info reply: the config version and, when bNeedUpdate is set, the lotteries.
/// </summary>
public class CSResGetLotteryInfoPara
{
	public PromptInfo stResultInfo;
	public uint dwCurVersion;
	/// <summary>
	/// Neither pack nor unpack branches on this byte. bLotteryInfoNum alone decides how many
	/// entries are written or read, so a reply with no lotteries needs that count set to 0.
	/// </summary>
	public byte bNeedUpdate;
	public byte bIsOpen;
	public byte bIsVipDisCount;
	public byte bLotteryInfoNum;
	public LotteryInfo[] astLotteryInfo;	//[O/C](referto bLotteryInfoNum)

	public CSResGetLotteryInfoPara()
	{
		stResultInfo = new PromptInfo();
		// Slots are allocated up to MAX_LOTTERY_TYPE_NUM so unpack can fill existing objects.
		// Entries past bLotteryInfoNum keep stale values after a read.
		astLotteryInfo = new LotteryInfo[ProtocolMacros.MAX_LOTTERY_TYPE_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_LOTTERY_TYPE_NUM; i++) { astLotteryInfo[i] = new LotteryInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// The clamped cutVer is passed down to PromptInfo and to each LotteryInfo, so every nested
		// type packs against the same version.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bNeedUpdate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bIsVipDisCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLotteryInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This check runs after the count byte is written but before any entry, so an oversized
		// count fails before the loop could index past the array.
		if (ProtocolMacros.MAX_LOTTERY_TYPE_NUM < bLotteryInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bLotteryInfoNum; i++)
		{
			iRet = astLotteryInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwCurVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNeedUpdate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bIsVipDisCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLotteryInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This guard keeps the loop inside astLotteryInfo. A count read from the wire that is
		// larger than MAX_LOTTERY_TYPE_NUM is refused rather than partly read.
		if (ProtocolMacros.MAX_LOTTERY_TYPE_NUM < bLotteryInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bLotteryInfoNum; i++)
		{
			iRet = astLotteryInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
