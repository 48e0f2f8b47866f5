/*
 * Carries the racer skill upgrade reply: a PromptInfo, a nested RacerInfo and a 32-bit gold
 * amount. pack and unpack process them in that order and pass the normalized cutVer into both
 * nested structs, so their layouts follow the same version.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Racer skill upgrade reply: the racer after the upgrade and the gold left.
/// </summary>
public class CSResUpgradeRacerSkillPara
{
	public PromptInfo stResultInfo;
	public RacerInfo stRacerInfo;
	public uint dwCurGold;

	/// <summary>
	/// Both nested objects are created here since pack and unpack call them directly.
	/// </summary>
	public CSResUpgradeRacerSkillPara()
	{
		stResultInfo = new PromptInfo();
		stRacerInfo = new RacerInfo();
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

		// stRacerInfo sits between the result and dwCurGold, so any change to its layout shifts
		// where dwCurGold lands.
		iRet = stRacerInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// cutVer 0 or above 136 is clamped to 136; no value survives to fail the BASEVERSION 1
		// check.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stRacerInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
