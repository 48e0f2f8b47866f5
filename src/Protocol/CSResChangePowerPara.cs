/*
 * Holds the reply to a vehicle power change and converts it to and from the TDR wire format. pack
 * writes the result prompt, the vehicle ID, two one-byte fields for mode and power level, and then
 * four 32-bit values for start time and balances; unpack reads the same sequence back, so the two
 * orders must change together. Unlike most replies here, BASEVERSION is 23, so lower cut versions
 * are refused.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Vehicle power change reply: the vehicle's new power level and start time, and the balances.
/// </summary>
public class CSResChangePowerPara
{
	public PromptInfo stResultInfo;
	public uint dwVehicleID;
	public byte bChangePowerMode;
	public byte bPowerLevel;
	public uint dwPowerStartTime;
	public uint dwCurGold;
	public uint dwConsumedTrophy;
	public uint dwCurTrophy;

	public CSResChangePowerPara()
	{
		stResultInfo = new PromptInfo();
	}

	/// <summary>
	/// Cut versions 1 through 22 fail the base check with TDR_ERR_CUTVER_TOO_SMALL before anything
	/// is written or read; 0 still works because it is first raised to CURRVERSION.
	/// </summary>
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

		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Two one-byte fields sit between the 32-bit vehicle ID and the start time; a reader that
		// took them as 32-bit would misplace every field that follows.
		iRet = destBuf.writeUInt8(bChangePowerMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPowerLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPowerStartTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumedTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurTrophy);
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

		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Each read fills its field in place, so when a read fails, the fields after it are not
		// read and keep their previous values.
		iRet = srcBuf.readUInt8(ref bChangePowerMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPowerLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPowerStartTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumedTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
