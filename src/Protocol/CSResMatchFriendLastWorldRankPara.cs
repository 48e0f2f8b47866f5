/*
 * Friends' last world rank reply, serialised in a fixed order that pack and unpack mirror: the
 * nested stResultInfo, the uint32 dwTimestamp, the uint16 count wFriendNum, then that many
 * FriendWRData entries. Each step returns the first error at once, leaving the buffer partly
 * written or the fields partly filled.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Friends' last world rank reply, for the snapshot dwTimestamp.
/// </summary>
public class CSResMatchFriendLastWorldRankPara
{
	public PromptInfo stResultInfo;
	public uint dwTimestamp;
	public ushort wFriendNum;
	public FriendWRData[] astFriendWRData;	//[O/C](referto wFriendNum)

	public CSResMatchFriendLastWorldRankPara()
	{
		stResultInfo = new PromptInfo();
		// The array is filled to its full MAX_FRIEND_NUM capacity up front so unpack can decode
		// into existing entries; only the first wFriendNum are sent or read.
		astFriendWRData = new FriendWRData[ProtocolMacros.MAX_FRIEND_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_FRIEND_NUM; i++) { astFriendWRData[i] = new FriendWRData(); }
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

		iRet = destBuf.writeUInt32(dwTimestamp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Counts above the array capacity are rejected before the loop would index past it; a
		// count of 0 sends no entries.
		if (ProtocolMacros.MAX_FRIEND_NUM < wFriendNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wFriendNum; i++)
		{
			iRet = astFriendWRData[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwTimestamp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A received count larger than MAX_FRIEND_NUM fails with TDR_ERR_REFER_SURPASS_COUNT
		// instead of reading entries into slots that do not exist; wFriendNum already holds that
		// value when it returns.
		if (ProtocolMacros.MAX_FRIEND_NUM < wFriendNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wFriendNum; i++)
		{
			iRet = astFriendWRData[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
