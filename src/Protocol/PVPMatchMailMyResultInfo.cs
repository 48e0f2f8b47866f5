/*
 * Holds the player's own match result: a score, the rival's record and up to five win awards. pack
 * and unpack walk the same order: uint32 score, rival record, one-byte award count, then that many
 * awards. Both sides must keep that order. The award array always has five slots, filled by the
 * constructor, and the count decides how many of them go on the wire.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A PVP match mail about the player's own result: score, rival and the award a win gives.
/// </summary>
public class PVPMatchMailMyResultInfo
{
	public uint dwScore;
	public PlayerVisibleBaseInfoForPVPMatch stRivalInfo;
	public byte bWinAwardNum;
	/// <summary>
	/// Fixed at five entries. Only the first bWinAwardNum are packed or unpacked, and entries past
	/// the count keep whatever they held.
	/// </summary>
	public AwardInfo[] astWinAward;	//[5] referto bWinAwardNum

	public PVPMatchMailMyResultInfo()
	{
		stRivalInfo = new PlayerVisibleBaseInfoForPVPMatch();
		astWinAward = new AwardInfo[5];
		for (int i = 0; i < 5; i++) { astWinAward[i] = new AwardInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwScore = 0;
		iRet = stRivalInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bWinAwardNum = 0;
		for (int i = 0; i < astWinAward.Length; i++)
		{
			iRet = astWinAward[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stRivalInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bWinAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above 5 stops with TDR_ERR_REFER_SURPASS_COUNT after the count byte is already
		// in the buffer. A count of 2 writes entries 0 and 1 only.
		if (5 < bWinAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bWinAwardNum; i++)
		{
			iRet = astWinAward[i].pack(ref destBuf, cutVer);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stRivalInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bWinAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The same bound is applied to the count just read, before any entry is touched, so
		// indexing the five-slot array stays in range.
		if (5 < bWinAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bWinAwardNum; i++)
		{
			iRet = astWinAward[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
