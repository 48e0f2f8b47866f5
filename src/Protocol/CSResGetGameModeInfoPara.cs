/*
 * Carries a result prompt and up to MAX_GAMEMODE_NUM game mode entries, with bGameModeNum choosing
 * how many are sent. pack writes prompt, count, then that many entries, and unpack mirrors it into
 * the constructor's preallocated array. Cut versions below 28 are rejected before any bytes move.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Game mode reply: the modes open now.
/// </summary>
public class CSResGetGameModeInfoPara
{
	public PromptInfo stResultInfo;
	public byte bGameModeNum;
	public STGameModeArray[] astGameModeArray;	//[O/C](referto bGameModeNum)

	public CSResGetGameModeInfoPara()
	{
		stResultInfo = new PromptInfo();
		astGameModeArray = new STGameModeArray[ProtocolMacros.MAX_GAMEMODE_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_GAMEMODE_NUM; i++) { astGameModeArray[i] = new STGameModeArray(); }
	}

	public static readonly uint BASEVERSION = 28;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// With BASEVERSION 28, cutVer 20 returns TDR_ERR_CUTVER_TOO_SMALL, while 0 becomes 136 and
		// passes.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bGameModeNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The bound check follows the count write, so a count above capacity leaves that count
		// byte in destBuf before the error returns.
		if (ProtocolMacros.MAX_GAMEMODE_NUM < bGameModeNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bGameModeNum; i++)
		{
			iRet = astGameModeArray[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bGameModeNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Rejects counts over capacity before indexing astGameModeArray; entries past the new
		// count keep data from any earlier decode.
		if (ProtocolMacros.MAX_GAMEMODE_NUM < bGameModeNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bGameModeNum; i++)
		{
			iRet = astGameModeArray[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Returns the last status, which is success when every entry has been decoded.
		return iRet;
	}
}
}
