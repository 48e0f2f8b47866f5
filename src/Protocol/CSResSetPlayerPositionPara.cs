/*
 * Carries a reply made of a single PromptInfo result. Both pack and unpack normalize cutVer and
 * then delegate to stResultInfo with that same version, so this message's wire layout is exactly
 * the nested PromptInfo layout.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Position set reply.
/// </summary>
public class CSResSetPlayerPositionPara
{
	public PromptInfo stResultInfo;

	/// <summary>
	/// The constructor allocates stResultInfo so pack and unpack can call it without a null check.
	/// </summary>
	public CSResSetPlayerPositionPara()
	{
		stResultInfo = new PromptInfo();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0, or one such as 200, is replaced by CURRVERSION 136; since BASEVERSION is
		// 1, any value left after this passes the next check.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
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

		return iRet;
	}
}
}
