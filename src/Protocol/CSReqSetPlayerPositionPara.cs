/*
 * Serializes a position request as longitude, then latitude, then the nested SSPositionInfo, and
 * unpack reads them in exactly that order, so pack and unpack must be changed together. A failure
 * at any step returns its error at once, leaving whatever was already written or read in place.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Set own position request: the GPS position in millionths of a degree and the cells and wifi
/// networks the device sees.
/// </summary>
public class CSReqSetPlayerPositionPara
{
	public int iLongitude;
	public int iLatitude;
	/// <summary>
	/// Created in the constructor so pack and unpack can call into it without a null check.
	/// </summary>
	public SSPositionInfo stPositionInfo;

	public CSReqSetPlayerPositionPara()
	{
		stPositionInfo = new SSPositionInfo();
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

		iRet = destBuf.writeInt32(iLongitude);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iLatitude);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The nested struct receives the already normalized cutVer, so a caller passing 0 makes it
		// serialize at 136 too.
		iRet = stPositionInfo.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readInt32(ref iLongitude);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iLatitude);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Reads into the existing stPositionInfo instance rather than a new one.
		iRet = stPositionInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
