/*
 * Moves one map event between TDR buffers. construct zeroes it, pack writes the id, a one-byte
 * type, the distance and five mecha ids, and unpack reads them back in that order. Each call stops
 * at the first failing step and returns its error.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A flight-mode map event: id (ids run 1..N), type (3 is a boss), distance and the mechas (or boss) it brings.
/// </summary>
public class FlightModeEvent : tsf4g_csharp_interface
{
	public uint dwEventID;
	/// <summary>
	/// Stored and sent as a single byte, so the type holds 0 to 255.
	/// </summary>
	public byte bEvenType;
	public uint dwDistance;
	/// <summary>
	/// pack and unpack loop exactly five times. A replaced array of another length either throws
	/// there or has its extra entries skipped.
	/// </summary>
	public uint[] MechaID;	//[5]

	public FlightModeEvent()
	{
		MechaID = new uint[5];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwEventID = 0;
		bEvenType = 0;
		dwDistance = 0;
		System.Array.Clear(MechaID, 0, MechaID.Length);
		return iRet;
	}
	/// <summary>
	/// On success this writes 29 bytes: 4 for the id, 1 for the type, 4 for the distance and 20 for
	/// the five mecha ids.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwEventID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bEvenType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		for (int i_MechaID = 0; i_MechaID < 5; i_MechaID++)
		{
			iRet = destBuf.writeUInt32(MechaID[i_MechaID]);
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

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwEventID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bEvenType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		for (int i_MechaID = 0; i_MechaID < 5; i_MechaID++)
		{
			iRet = srcBuf.readUInt32(ref MechaID[i_MechaID]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
