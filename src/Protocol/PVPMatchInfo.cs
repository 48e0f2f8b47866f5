/*
 * Serializes one PVP match: the id, the bGamePlay byte, open and close times, gold and trophy
 * tolls, then a one-byte award count and that many AwardInfo records from a five-slot array. pack
 * and unpack walk the fields in the same order and hand the same normalized cutVer to each
 * AwardInfo. construct zeroes the numbers and resets all five award slots. The first failed step
 * ends either call with its error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One PVP match: id, open hours, tolls and awards.
/// </summary>
public class PVPMatchInfo
{
	public uint dwID;
	public byte bGamePlay;
	public uint dwOpenTime;
	public uint dwCloseTime;
	public uint dwGoldToll;
	public uint dwTrophyToll;
	public byte bAwardNum;
	/// <summary>
	/// Only the first bAwardNum slots are sent, and the rest keep whatever they held.
	/// </summary>
	public AwardInfo[] astAwardInfo;	//[5] referto bAwardNum

	public PVPMatchInfo()
	{
		astAwardInfo = new AwardInfo[5];
		for (int i = 0; i < 5; i++) { astAwardInfo[i] = new AwardInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwID = 0;
		bGamePlay = 0;
		dwOpenTime = 0;
		dwCloseTime = 0;
		dwGoldToll = 0;
		dwTrophyToll = 0;
		bAwardNum = 0;
		for (int i = 0; i < astAwardInfo.Length; i++)
		{
			iRet = astAwardInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 136 becomes 136, so a caller passing 0 gets the same layout as
		// one passing 136.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bGamePlay);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwOpenTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCloseTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwGoldToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTrophyToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// With a count of 7, the count byte is already out when this returns, and no award follows
		// it.
		if (5 < bAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Each field is read into the member directly, so a failure part way through leaves
		// earlier fields with new values and later ones with old values.
		iRet = srcBuf.readUInt32(ref dwID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bGamePlay);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwOpenTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCloseTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGoldToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTrophyToll);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Refusing counts above 5 here keeps the loop inside the five-slot array. With a count of
		// 2, only slots 0 and 1 are overwritten.
		if (5 < bAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAwardNum; i++)
		{
			iRet = astAwardInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
