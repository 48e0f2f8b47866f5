/*
 * Holds one achievement row from a config table and implements tsf4g_csharp_interface. That lets
 * ResourceManager.GetTDRData create it with new, call construct, and then unpack it with cutVer 0.
 * On the wire the row is a uint16 id, an int32 priority and four uint32 values, 22 bytes in
 * declaration order. pack and unpack must keep that order, and both stop at the first buffer
 * error.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// One achievement: its id, display priority, the start value and the bronze, silver and gold thresholds.
/// </summary>
public class AchievementCfg : tsf4g_csharp_interface
{
	public ushort wID;
	public int iDisplayPriority;
	public uint dwDefaultValue;
	/// <summary>
	/// The thresholds are stored as given; nothing here checks that bronze, silver and gold come in
	/// rising order.
	/// </summary>
	public uint dwBronceThreshold;
	public uint dwSilverThreshold;
	public uint dwGoldThreshold;

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		wID = 0;
		iDisplayPriority = 0;
		dwDefaultValue = 0;
		dwBronceThreshold = 0;
		dwSilverThreshold = 0;
		dwGoldThreshold = 0;
		return iRet;
	}
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0, as GetTDRData passes, or any value above CURRVERSION becomes 1, the only
		// version.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt16(wID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iDisplayPriority);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDefaultValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBronceThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSilverThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwGoldThreshold);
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

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// wID is read as 2 bytes, so ids above 65535 cannot appear in the table.
		iRet = srcBuf.readUInt16(ref wID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A signed read, so a negative display priority is kept as it is.
		iRet = srcBuf.readInt32(ref iDisplayPriority);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDefaultValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBronceThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSilverThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGoldThreshold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
