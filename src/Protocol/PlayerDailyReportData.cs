/*
 * Holds one player's counters for a day as sixteen unsigned 32-bit values. pack writes them in
 * declaration order and unpack reads them back in that same order. The result is a fixed 64-byte
 * record with no size prefix and no version-gated fields. Both methods return the first error met,
 * and construct zeroes all sixteen.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One player's figures of a day.
/// </summary>
public class PlayerDailyReportData
{
	/// <summary>
	/// Field order here is the wire order, since pack and unpack list these sixteen fields in the
	/// same sequence. Reordering, adding or removing one shifts every later offset; for example,
	/// dwDefeatFriendCount sits at bytes 60 to 63.
	/// </summary>
	public uint dwHighestScore;
	public uint dwTotalMileageCount;
	public uint dwTotalPickGoldCount;
	public uint dwDestroyCarCount;
	public uint dwPassedCarCount;
	public uint dwContinueComboMaxNum;
	public uint dwDestroyedHelicopterCount;
	public uint dwFinlishTaskCount;
	public uint dwRefitVehicleCount;
	public uint dwUpgradeRacerCount;
	public uint dwSendHeartCount;
	public uint dwRecvHeartCount;
	public uint dwPKFriendCount;
	public uint dwBePKCount;
	public uint dwWinFriendCount;
	public uint dwDefeatFriendCount;

	/// <summary>
	/// Leaves every counter at the default of 0. construct sets the same values explicitly, so an
	/// existing object can be reused.
	/// </summary>
	public PlayerDailyReportData()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Resets an instance for reuse. Nothing here can fail, so it returns TDR_NO_ERROR.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwHighestScore = 0;
		dwTotalMileageCount = 0;
		dwTotalPickGoldCount = 0;
		dwDestroyCarCount = 0;
		dwPassedCarCount = 0;
		dwContinueComboMaxNum = 0;
		dwDestroyedHelicopterCount = 0;
		dwFinlishTaskCount = 0;
		dwRefitVehicleCount = 0;
		dwUpgradeRacerCount = 0;
		dwSendHeartCount = 0;
		dwRecvHeartCount = 0;
		dwPKFriendCount = 0;
		dwBePKCount = 0;
		dwWinFriendCount = 0;
		dwDefeatFriendCount = 0;

		return iRet;
	}

	/// <summary>
	/// Serialises the sixteen counters into destBuf at 4 bytes each. Any cutVer from 1 to 136 gives
	/// the same 64 bytes.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// cutVer only goes through the common clamp here, where 0 or above 136 becomes 136.
		// Nothing in this record depends on it.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Each write returns at the first failing call, so a short buffer can end up holding only
		// the leading counters.
		iRet = destBuf.writeUInt32(dwHighestScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalMileageCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalPickGoldCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDestroyCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPassedCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwContinueComboMaxNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDestroyedHelicopterCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFinlishTaskCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRefitVehicleCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUpgradeRacerCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSendHeartCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRecvHeartCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPKFriendCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBePKCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWinFriendCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDefeatFriendCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	/// <summary>
	/// Mirror of pack: reads the sixteen counters from srcBuf into this instance in the same order.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// On a read failure, the counters before the failing one already hold new values and the
		// rest keep their old ones.
		iRet = srcBuf.readUInt32(ref dwHighestScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalMileageCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalPickGoldCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDestroyCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPassedCarCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwContinueComboMaxNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDestroyedHelicopterCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFinlishTaskCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRefitVehicleCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUpgradeRacerCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSendHeartCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRecvHeartCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPKFriendCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBePKCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWinFriendCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Last field. A successful unpack has consumed exactly 64 bytes from srcBuf.
		iRet = srcBuf.readUInt32(ref dwDefeatFriendCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
