/*
 * Holds one vehicle's refit record (id, rate, refit level, a 4-byte component level array, power
 * level and a 32-bit start value) and moves it through a TDR buffer in declaration order. The
 * constructor allocates the 4-byte array once, and construct zeroes the scalars and clears that
 * array in place. VehicleRefitArray keeps up to 50 of these and packs or unpacks them one after
 * another.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One vehicle's refit state: rate, refit level, part levels and power level.
/// </summary>
public class VehicleRefit
{
	public uint dwVehicleID;
	public byte bRate;
	public byte bRefitLevel;
	/// <summary>
	/// Fixed at 4 bytes. pack and unpack pass 4 as the size to the CString calls, so that size and
	/// this allocation must change together.
	/// </summary>
	public byte[] szComponentLevel;	//[4]
	public byte bPowerLvl;
	public uint dwPowerStartTime;

	public VehicleRefit()
	{
		szComponentLevel = new byte[4];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwVehicleID = 0;
		bRate = 0;
		bRefitLevel = 0;
		System.Array.Clear(szComponentLevel, 0, szComponentLevel.Length);
		bPowerLvl = 0;
		dwPowerStartTime = 0;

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

		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRefitLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The byte array goes through writeCString with size 4 rather than through per-byte
		// writeUInt8 calls.
		iRet = destBuf.writeCString(szComponentLevel, 4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPowerLvl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPowerStartTime);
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

		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRefitLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Reads by ref into the array with the same size of 4 that pack uses.
		iRet = srcBuf.readCString(ref szComponentLevel, 4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPowerLvl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPowerStartTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
