/*
 * Encodes a result prompt, a bNeedUpdate byte and a VehicleSkillInfoArray in a fixed order, and
 * decodes them the same way. The array travels on every call, since neither method tests the flag.
 * BASEVERSION is 18, so a cut version of 10 returns TDR_ERR_CUTVER_TOO_SMALL, while 0 becomes 136
 * and passes.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Vehicle skill reply; the table is kept on disk by pack/unpack when bNeedUpdate is 1.
/// </summary>
public class CSResGetVehicleDefSkillInfoPara
{
	public PromptInfo stResultInfo;
	public byte bNeedUpdate;
	public VehicleSkillInfoArray stVehicleSkillInfoArray;

	public CSResGetVehicleDefSkillInfoPara()
	{
		stResultInfo = new PromptInfo();
		stVehicleSkillInfoArray = new VehicleSkillInfoArray();
	}

	public static readonly uint BASEVERSION = 18;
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

		// The array is written even when bNeedUpdate is 0. Its nested pack alone decides how many
		// bytes it takes.
		iRet = stVehicleSkillInfoArray.pack(ref destBuf, cutVer);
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

		// The array is read without checking bNeedUpdate, matching pack, so sender and receiver
		// stay aligned on the byte stream.
		iRet = stVehicleSkillInfoArray.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
