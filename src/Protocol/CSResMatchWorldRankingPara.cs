/*
 * World ranking reply serialised as stResultInfo, a single byte bIsOpen, then the nested stWRData;
 * unpack reads in exactly the order pack writes, so reordering either side breaks decoding. The
 * same normalised cutVer is handed to both nested types.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// World ranking reply: whether the ranking is open, and its data.
/// </summary>
public class CSResMatchWorldRankingPara
{
	public PromptInfo stResultInfo;
	/// <summary>
	/// Sent as one raw byte via writeUInt8; the code attaches no meaning to particular values.
	/// </summary>
	public byte bIsOpen;
	public STClientWRData stWRData;

	public CSResMatchWorldRankingPara()
	{
		stResultInfo = new PromptInfo();
		// Both nested objects are allocated here because pack and unpack call into them without
		// null checks.
		stWRData = new STClientWRData();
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

		iRet = destBuf.writeUInt8(bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// stWRData comes last; a failure inside it returns its error after stResultInfo and
		// bIsOpen are already in the buffer.
		iRet = stWRData.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stWRData.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
