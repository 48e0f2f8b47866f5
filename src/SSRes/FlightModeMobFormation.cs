/*
 * Moves one formation line between TDR buffers as eight unsigned 32-bit values: group, formation,
 * line, then five column values. construct zeroes them, and pack and unpack write and read them in
 * declared order, each stopping at the first error. A record is therefore 32 bytes.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// One line of a mob formation: the group, formation and line (1-based) and what stands in each of the five columns.
/// </summary>
public class FlightModeMobFormation : tsf4g_csharp_interface
{
	public uint dwFormationGroup;
	public uint dwFormationId;
	/// <summary>
	/// Nothing here enforces the 1-based numbering of dwLine, so a 0 round-trips unchanged.
	/// </summary>
	public uint dwLine;
	/// <summary>
	/// Columns are five named fields rather than an array, so each is written and read by its own
	/// call. A sixth column would need a new field plus matching lines in construct, pack and
	/// unpack.
	/// </summary>
	public uint dwColumn1;
	public uint dwColumn2;
	public uint dwColumn3;
	public uint dwColumn4;
	public uint dwColumn5;

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwFormationGroup = 0;
		dwFormationId = 0;
		dwLine = 0;
		dwColumn1 = 0;
		dwColumn2 = 0;
		dwColumn3 = 0;
		dwColumn4 = 0;
		dwColumn5 = 0;
		return iRet;
	}
	/// <summary>
	/// On error, the buffer already holds the fields written before the failing one, and the caller
	/// gets only that error code.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwFormationGroup);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFormationId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLine);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwColumn1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwColumn2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwColumn3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwColumn4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwColumn5);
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

		iRet = srcBuf.readUInt32(ref dwFormationGroup);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFormationId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLine);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwColumn1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwColumn2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwColumn3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwColumn4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwColumn5);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
