/*
 * Serializes a special car refit request as three unsigned 32-bit values in the order dwVehicleID,
 * dwPaidGod, dwPaidTrophy, and unpack reads them back in the same order. Both methods require a
 * normalized cutVer of at least 27.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Special car refit request: vehicle and what is paid.
/// </summary>
public class CSReqSpecialCarRefitPara
{
	public uint dwVehicleID;
	public uint dwPaidGod;
	public uint dwPaidTrophy;

	public CSReqSpecialCarRefitPara()
	{
	}

	/// <summary>
	/// Messages handled with a cutVer from 1 to 26 are rejected with TDR_ERR_CUTVER_TOO_SMALL; 0
	/// maps to 136 and passes.
	/// </summary>
	public static readonly uint BASEVERSION = 27;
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

		// The write order must match unpack field for field, because unpack assigns values purely
		// by the order it reads them.
		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPaidGod);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPaidTrophy);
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

		// Reads straight into the public fields; an error partway leaves earlier fields updated
		// and later ones unchanged.
		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPaidGod);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPaidTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
