/*
 * Encodes a result prompt and three 32-bit values (an item id, a signed parameter and a gold
 * amount) in a fixed order, and decodes them back in the same order. No field is optional or
 * counted, so every encoded reply carries the same three integers after the result info.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Random item purchase reply: the item got, its parameter and the gold left.
/// </summary>
public class CSResGetRandomItemPara
{
	public PromptInfo stResultInfo;
	public uint dwGetItemID;
	public int iPara1;
	public uint dwCurGold;

	public CSResGetRandomItemPara()
	{
		stResultInfo = new PromptInfo();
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

		iRet = destBuf.writeUInt32(dwGetItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// iPara1 is the only signed field here and goes through writeInt32, so negative values
		// keep their sign, while the id and the gold go through writeUInt32.
		iRet = destBuf.writeInt32(iPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurGold);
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

		// BASEVERSION is 1 and a 0 has already been turned into 136, so the version check above
		// cannot fail for this type.
		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGetItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
