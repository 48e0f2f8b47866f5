/*
 * Serializes a ranking page as two 32-bit header values, a 32-bit entry count and then that many
 * WRankItem records. The 30-entry array is allocated in full in the constructor. dwBoardLen tells
 * pack and unpack how many leading entries to visit, and construct resets the count along with
 * every slot.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One page of the world ranking board.
/// </summary>
public class STClientWRBoard
{
	public uint dwTimestamp;
	public uint dwMaxLimitIdx;
	public uint dwBoardLen;
	public WRankItem[] astBoard;	//[30] referto dwBoardLen

	public STClientWRBoard()
	{
		// The slots exist before unpack runs, so each received entry decodes into an existing
		// WRankItem.
		astBoard = new WRankItem[30];
		for (int i = 0; i < 30; i++) { astBoard[i] = new WRankItem(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwTimestamp = 0;
		dwMaxLimitIdx = 0;
		dwBoardLen = 0;
		for (int i = 0; i < astBoard.Length; i++)
		{
			iRet = astBoard[i].construct();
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

		iRet = destBuf.writeUInt32(dwTimestamp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxLimitIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBoardLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A length over 30 fails after the length itself has been written. For example, dwBoardLen
		// 5 sends entries 0 to 4 only.
		if (30 < dwBoardLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwBoardLen; i++)
		{
			iRet = astBoard[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwTimestamp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxLimitIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBoardLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The received length is bounded before any indexing. Entries from dwBoardLen to 29 keep
		// whatever they held before this call.
		if (30 < dwBoardLen) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwBoardLen; i++)
		{
			iRet = astBoard[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
