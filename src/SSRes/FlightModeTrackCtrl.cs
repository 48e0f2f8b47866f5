/*
 * Moves one track-form point between TDR buffers as three unsigned 32-bit values: form id,
 * distance and chance bound. construct zeroes them, and pack and unpack write and read them in
 * that order, stopping at the first error. A record is therefore 12 bytes.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// One point of a flight-mode track form (forms are 1-based, grouped in rising order): distance and the form's chance bound.
/// </summary>
public class FlightModeTrackCtrl : tsf4g_csharp_interface
{
	/// <summary>
	/// Nothing here checks the grouping or rising order of dwFormID; records are stored as given.
	/// </summary>
	public uint dwFormID;
	public uint dwDistance;
	/// <summary>
	/// The bound is unsigned and unchecked; no scale is enforced in this class.
	/// </summary>
	public uint dwProbability;

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwFormID = 0;
		dwDistance = 0;
		dwProbability = 0;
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

		iRet = destBuf.writeUInt32(dwFormID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwProbability);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	/// <summary>
	/// Reads the three values in pack's order; reordering one side alone would swap fields on the
	/// way back.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwFormID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwProbability);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
