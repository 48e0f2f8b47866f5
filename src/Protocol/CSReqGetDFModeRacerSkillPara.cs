/*
 * Serializes a request made of a four-byte dwVersion followed by a nested client version record,
 * written and read in that order. BASEVERSION is 77, so cut versions 1 to 76 are rejected before
 * any byte moves. The nested record is created in the constructor and given the normalized cut
 * version.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// DF racer skill request: the version of the copy the client holds (0 for none).
/// </summary>
public class CSReqGetDFModeRacerSkillPara
{
	/// <summary>
	/// Packed as a plain four-byte unsigned value; this class does not interpret it.
	/// </summary>
	public uint dwVersion;
	public DataVersion stClientVersion;

	public CSReqGetDFModeRacerSkillPara()
	{
		stClientVersion = new DataVersion();
	}

	public static readonly uint BASEVERSION = 77;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// 0 or above 136 becomes 136; 76 then fails the check below and 77 passes.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClientVersion.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClientVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
