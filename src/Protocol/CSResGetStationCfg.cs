/*
 * Encodes a result prompt, an update flag byte and, only when that byte equals 1, a StationArray.
 * pack and unpack test the same condition, so the flag decides whether the array bytes exist on
 * the wire at all. BASEVERSION is 110, so a low cut version is rejected here, unlike in most
 * messages.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Station config reply; the station array follows only when bHasUpdate is 1.
/// </summary>
public class CSResGetStationCfg
{
	public PromptInfo stResultInfo;
	public byte bHasUpdate;
	public StationArray stStationArray;	//[C](1 == bHasUpdate)

	public CSResGetStationCfg()
	{
		stResultInfo = new PromptInfo();
		stStationArray = new StationArray();
	}

	public static readonly uint BASEVERSION = 110;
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

		// With BASEVERSION 110, a cut version of 50 returns TDR_ERR_CUTVER_TOO_SMALL before
		// anything is written. A cut version of 0 becomes 136 and passes.
		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHasUpdate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Only the exact value 1 sends the array. A flag of 2, or any other non-zero byte, is
		// written but no array follows it.
		if (1 == bHasUpdate)
		{
			iRet = stStationArray.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bHasUpdate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (1 == bHasUpdate)
		{
			iRet = stStationArray.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
