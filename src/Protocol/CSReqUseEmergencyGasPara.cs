/*
 * Serializes an emergency gas request as dwCurMilage, dwCurScore and the 16-bit wSequence, and
 * unpack reads them back in the same order. No field is gated by version, and with BASEVERSION 1
 * every normalized cutVer is accepted.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Emergency gas request: mileage (metres x 1000), score and the race sequence.
/// </summary>
public class CSReqUseEmergencyGasPara
{
	public uint dwCurMilage;
	public uint dwCurScore;
	/// <summary>
	/// Unsigned 16-bit, so it holds 0 to 65535, and it uses writeUInt16 and readUInt16 rather than
	/// the 32-bit calls of the other two fields.
	/// </summary>
	public ushort wSequence;

	public CSReqUseEmergencyGasPara()
	{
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

		// Each write stops the method on its first error code, so later fields are not written
		// after a failure.
		iRet = destBuf.writeUInt32(dwCurMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wSequence);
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

		// Reads follow pack's order exactly.
		iRet = srcBuf.readUInt32(ref dwCurMilage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wSequence);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
