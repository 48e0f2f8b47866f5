/*
 * Carries the start-game reply: a PromptInfo, the mode byte, a 32-bit tire count, a counted list
 * of item changes and a StartGameData block. The list goes on the wire as a one-byte count
 * followed by that many GameItemChangeInfo entries, each packed or unpacked with the caller's
 * cutVer; the constructor preallocates every slot so unpack can fill existing objects in place.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Start game reply: the mode, tires left, item count changes and the start data.
/// </summary>
public class CSResStartGamePara
{
	public PromptInfo stResultInfo;
	public byte bGameMode;
	public uint dwCurTireNum;
	public byte bChangedGameItemNum;
	public GameItemChangeInfo[] astGameItemChangeInfo;	//[O/C](referto bChangedGameItemNum)
	public StartGameData stStartGameData;

	public CSResStartGamePara()
	{
		stResultInfo = new PromptInfo();
		// All MAX_START_GAME_USE_ITEM_NUM slots exist from the start, since unpack writes into
		// astGameItemChangeInfo[i] instead of creating entries.
		astGameItemChangeInfo = new GameItemChangeInfo[ProtocolMacros.MAX_START_GAME_USE_ITEM_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_START_GAME_USE_ITEM_NUM; i++) { astGameItemChangeInfo[i] = new GameItemChangeInfo(); }
		stStartGameData = new StartGameData();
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

		iRet = destBuf.writeUInt8(bGameMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurTireNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is written before it is checked, so an oversize bChangedGameItemNum yields
		// TDR_ERR_REFER_SURPASS_COUNT after writeUInt8 has already been called for it and before
		// any entry or stStartGameData is packed.
		iRet = destBuf.writeUInt8(bChangedGameItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_START_GAME_USE_ITEM_NUM < bChangedGameItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Only the first bChangedGameItemNum entries are sent; a count of 0 skips straight to
		// stStartGameData.
		for (int i = 0; i < bChangedGameItemNum; i++)
		{
			iRet = astGameItemChangeInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = stStartGameData.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bGameMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurTireNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bChangedGameItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Rejecting a count above the maximum here keeps i inside the preallocated array; slots
		// past the received count keep their contents from any earlier unpack.
		if (ProtocolMacros.MAX_START_GAME_USE_ITEM_NUM < bChangedGameItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bChangedGameItemNum; i++)
		{
			iRet = astGameItemChangeInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = stStartGameData.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
