/*
 * Converts a cheat report whose layout depends on cutVer. The match id and target uid are always
 * present, and five PVP fields, the last a nested DataVersion, are added only when cutVer is at
 * least 42. Below that version pack omits them and unpack fills them with zero or a new
 * DataVersion instead of reading, so both sides must use versions on the same side of 42 to stay
 * aligned. Versions below BASEVERSION 33 are refused.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Cheat report for a match entry; the PVP fields came with the PVP messages (version 42).
/// </summary>
public class CSReqReportMatchCheatPara
{
	public uint dwMatchID;
	public uint dwDstUID;
	public uint dwPVPMatchID;
	public uint dwPVPCarID;
	public uint dwPVPRacerID;
	public uint dwPVPScore;
	/// <summary>
	/// Created in the constructor so pack can call into it directly; unpack may replace it with a
	/// new instance.
	/// </summary>
	public DataVersion stPVPMatchVersion;

	public CSReqReportMatchCheatPara()
	{
		stPVPMatchVersion = new DataVersion();
	}

	public static readonly uint BASEVERSION = 33;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// All five PVP fields share version 42, so for any given cutVer they are either all present or
	/// all absent.
	/// </summary>
	public static readonly uint VERSION_dwPVPMatchID = 42;
	public static readonly uint VERSION_dwPVPCarID = 42;
	public static readonly uint VERSION_dwPVPRacerID = 42;
	public static readonly uint VERSION_dwPVPScore = 42;
	public static readonly uint VERSION_stPVPMatchVersion = 42;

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

		iRet = destBuf.writeUInt32(dwMatchID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDstUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Example: cutVer 40 writes only the first eight bytes; cutVer 0 becomes 136, and all
		// fields, including the DataVersion, follow.
		if (VERSION_dwPVPMatchID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwPVPMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwPVPCarID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwPVPCarID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwPVPRacerID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwPVPRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwPVPScore <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwPVPScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_stPVPMatchVersion <= cutVer)
		{
			// The same normalised cutVer is passed down, so DataVersion applies its own version
			// rules to the nested record.
			iRet = stPVPMatchVersion.pack(ref destBuf, cutVer);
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

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwMatchID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDstUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Below 42 nothing is read and the field is reset to 0, so a reused object does not keep a
		// PVP value from an earlier message.
		if (VERSION_dwPVPMatchID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwPVPMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwPVPMatchID = 0;
		}

		if (VERSION_dwPVPCarID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwPVPCarID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwPVPCarID = 0;
		}

		if (VERSION_dwPVPRacerID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwPVPRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwPVPRacerID = 0;
		}

		if (VERSION_dwPVPScore <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwPVPScore);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwPVPScore = 0;
		}

		// Below 42 the nested record is replaced with a new DataVersion rather than reset in
		// place.
		if (VERSION_stPVPMatchVersion <= cutVer)
		{
			iRet = stPVPMatchVersion.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			stPVPMatchVersion = new DataVersion();
		}

		return iRet;
	}
}
}
