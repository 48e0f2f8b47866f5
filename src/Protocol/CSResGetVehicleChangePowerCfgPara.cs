/*
 * Encodes a result prompt, a bNeedUpdate byte and a VehicleChangePowerArray, always in that order.
 * Unlike the flagged fields in other messages, the array is packed and unpacked whatever
 * bNeedUpdate holds, so the flag is only data for the caller. BASEVERSION is 23, so cut versions
 * from 1 to 22 are refused.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Vehicle power config reply; the table is copied into the client's cache when bNeedUpdate is set.
/// </summary>
public class CSResGetVehicleChangePowerCfgPara
{
	public PromptInfo stResultInfo;
	public byte bNeedUpdate;
	public VehicleChangePowerArray stVehicleChangePowerArray;

	public CSResGetVehicleChangePowerCfgPara()
	{
		stResultInfo = new PromptInfo();
		stVehicleChangePowerArray = new VehicleChangePowerArray();
	}

	public static readonly uint BASEVERSION = 23;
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

		iRet = destBuf.writeUInt8(bNeedUpdate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// No condition on bNeedUpdate guards this call, so with bNeedUpdate 0 the array is still
		// written in full.
		iRet = stVehicleChangePowerArray.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bNeedUpdate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The array is also read unconditionally, so the decoder expects the array bytes even when
		// bNeedUpdate is 0.
		iRet = stVehicleChangePowerArray.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
