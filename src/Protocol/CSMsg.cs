/*
 * Moves one client/server message to and from TDR buffers: the head first, then the body slot
 * chosen by the head's wMsgID. Head-first order is needed both ways, because the body cannot be
 * written or read until the id is known.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One client/server message: the head, then the one body slot that the head's wMsgID selects.
/// </summary>
public class CSMsg
{
	public CSMsgHead stHead;
	public CSMsgPara stMsgPara;

	public CSMsg()
	{
		// Both parts are created here, so pack and unpack can use them without null checks.
		stHead = new CSMsgHead();
		stMsgPara = new CSMsgPara();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Only the head is reset; the body slots keep whatever they held.
	/// </summary>
	public TdrError.ErrorType construct() { return stHead.construct(); }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stHead.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stMsgPara.pack((long)stHead.wMsgID, ref destBuf, cutVer);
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

		iRet = stHead.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// wMsgID from the head just read decides which slot the remaining bytes fill.
		iRet = stMsgPara.unpack((long)stHead.wMsgID, ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
