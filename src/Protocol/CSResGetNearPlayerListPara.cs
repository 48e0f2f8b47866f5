/*
 * Holds a result prompt, a player count and up to SS_MAX_LBS_PLAYER_LIST_NUM player details, and
 * moves them to and from a TDR buffer. pack and unpack walk the same field order: result info, one
 * count byte, then that many entries. The two methods must therefore change together. Both first
 * settle the cut version and stop at the first step that reports an error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Nearby player list reply: the players near the position last set.
/// </summary>
public class CSResGetNearPlayerListPara
{
	public PromptInfo stResultInfo;
	public byte bPlayerNum;
	public LBSPlayerDetail[] astPlayerList;	//[O/C](referto bPlayerNum)

	public CSResGetNearPlayerListPara()
	{
		stResultInfo = new PromptInfo();
		// Every slot is filled up front so unpack can read into existing entries. Slots past
		// bPlayerNum keep whatever they last held and are neither sent nor cleared.
		astPlayerList = new LBSPlayerDetail[ProtocolMacros.SS_MAX_LBS_PLAYER_LIST_NUM];
		for (int i = 0; i < ProtocolMacros.SS_MAX_LBS_PLAYER_LIST_NUM; i++) { astPlayerList[i] = new LBSPlayerDetail(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or above CURRVERSION means current, so 0 and 200 both become 136. Any
		// value from 1 to 136 passes through unchanged to the nested pack calls.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte has already been written when this check runs. A count of 0 writes no
		// entries.
		if (ProtocolMacros.SS_MAX_LBS_PLAYER_LIST_NUM < bPlayerNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPlayerNum; i++)
		{
			iRet = astPlayerList[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.SS_MAX_LBS_PLAYER_LIST_NUM < bPlayerNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bPlayerNum; i++)
		{
			iRet = astPlayerList[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
