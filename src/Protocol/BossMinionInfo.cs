/*
 * Moves three unsigned hit and damage counters to and from TDR buffers as three uint32 values, 12
 * bytes in all, in field order. construct zeroes all three; pack and unpack keep the same order so
 * one record's bytes line up with the next.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Boss minion hits on the player: count, total damage and smallest damage.
/// </summary>
public class BossMinionInfo
{
	public uint dwPlayerHittedNum;
	public uint dwPlayerTotalDamage;
	/// <summary>
	/// Stored as sent; nothing here keeps it below dwPlayerTotalDamage or sets it on a first hit.
	/// </summary>
	public uint dwMinPerPlayerDamage;

	public BossMinionInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwPlayerHittedNum = 0;
		dwPlayerTotalDamage = 0;
		dwMinPerPlayerDamage = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or above 136 is taken as 136; the layout does not depend on it.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwPlayerHittedNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPlayerTotalDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMinPerPlayerDamage);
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

		// The first failed read returns its error; fields read before it keep their new values.
		iRet = srcBuf.readUInt32(ref dwPlayerHittedNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPlayerTotalDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMinPerPlayerDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
