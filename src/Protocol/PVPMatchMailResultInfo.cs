/*
 * Holds a finished match's outcome: the player's score, the rival's score and the rival's record.
 * pack and unpack both use the order uint32 own score, uint32 rival score, rival record. They stop
 * at the first error, leaving the buffer part-written or the fields part-filled. There are no
 * version-gated members, so cutVer is only clamped and passed down to the rival record.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A PVP match mail with the outcome: both scores and the rival.
/// </summary>
public class PVPMatchMailResultInfo
{
	public uint dwMyScore;
	public uint dwRivalScore;
	public PlayerVisibleBaseInfoForPVPMatch stRivalInfo;

	public PVPMatchMailResultInfo()
	{
		stRivalInfo = new PlayerVisibleBaseInfoForPVPMatch();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwMyScore = 0;
		dwRivalScore = 0;
		iRet = stRivalInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 136 is treated as 136, the newest layout.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwMyScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRivalScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stRivalInfo.pack(ref destBuf, cutVer);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwMyScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRivalScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This must stay third, because pack writes the rival record after both scores.
		iRet = stRivalInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
