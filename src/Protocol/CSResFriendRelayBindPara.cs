/*
 * Holds the reply to a relay bind and converts it to and from the TDR wire format, with some
 * fields depending on the cut version. From version 71 the layout is the result prompt, the friend
 * UID and the time to the next bind; from version 76 a one-byte bHasDFCar flag follows, and the
 * DFModeVisibleInfo record follows that only when the flag is 1. unpack mirrors these conditions
 * and fills defaults for fields the version lacks.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Relay bind reply: the bound friend, the time to the next bind and, from version 76, the friend's
/// DF car when there is one.
/// </summary>
public class CSResFriendRelayBindPara
{
	public PromptInfo stResultInfo;
	public uint dwFriendUID;
	public uint dwTimeToNextBind;
	public byte bHasDFCar;
	public DFModeVisibleInfo stDFModeVisibleInfo;	//[C](1 == bHasDFCar)

	public CSResFriendRelayBindPara()
	{
		stResultInfo = new PromptInfo();
		stDFModeVisibleInfo = new DFModeVisibleInfo();
	}

	/// <summary>
	/// Cut versions 1 to 70 are refused by the base check, and versions 71 to 75 get the shorter
	/// layout without the DF fields.
	/// </summary>
	public static readonly uint BASEVERSION = 71;
	public static readonly uint CURRVERSION = 136;
	public static readonly uint VERSION_bHasDFCar = 76;
	public static readonly uint VERSION_stDFModeVisibleInfo = 76;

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

		iRet = destBuf.writeUInt32(dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTimeToNextBind);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (VERSION_bHasDFCar <= cutVer)
		{
			iRet = destBuf.writeUInt8(bHasDFCar);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_stDFModeVisibleInfo <= cutVer)
		{
			// Only the value 1 adds the record; any other flag value, such as 2, writes the flag
			// but no record.
			if (1 == bHasDFCar)
			{
				iRet = stDFModeVisibleInfo.pack(ref destBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
			}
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

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTimeToNextBind);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (VERSION_bHasDFCar <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bHasDFCar);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			bHasDFCar = 0;
		}

		if (VERSION_stDFModeVisibleInfo <= cutVer)
		{
			// When the flag is not 1, stDFModeVisibleInfo is not read and keeps whatever it held
			// before.
			if (1 == bHasDFCar)
			{
				iRet = stDFModeVisibleInfo.unpack(ref srcBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
			}
		}
		else
		{
			// For a cut version below 76 the record is reset through construct, and any error it
			// reports is returned.
			iRet = stDFModeVisibleInfo.construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
