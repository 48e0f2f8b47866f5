/*
 * Carries a start station id, a start rate id and a nested SingleStationGameCfg, and serializes
 * them in that fixed order: two bytes, one byte, then the config's own encoding. construct zeroes
 * both ids and delegates to the config, while pack and unpack follow the same sequence and stop at
 * the first error code.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The station and rate a station game starts at, with its config.
/// </summary>
public class StationStartParam
{
	public ushort wStartStationID;
	public byte bStartRateID;
	public SingleStationGameCfg stSingleStationCfg;

	public StationStartParam()
	{
		// The config object is created once here, and construct, pack and unpack all reuse it in
		// place rather than replacing it.
		stSingleStationCfg = new SingleStationGameCfg();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wStartStationID = 0;
		bStartRateID = 0;
		iRet = stSingleStationCfg.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt16(wStartStationID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bStartRateID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stSingleStationCfg.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt16(ref wStartStationID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bStartRateID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The clamped cutVer is handed down, so the nested config is decoded under the same
		// version as this record.
		iRet = stSingleStationCfg.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
