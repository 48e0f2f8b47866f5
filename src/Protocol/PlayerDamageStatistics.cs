/*
 * Records damage for one weapon as a 10-byte record: a uint16 weapon id, then a uint32 damage
 * value and a uint32 static value. pack and unpack use that order with no version gates and return
 * at the first failing call.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Damage dealt by one player weapon: weapon id, damage total and hit count.
/// </summary>
public class PlayerDamageStatistics
{
	/// <summary>
	/// Only two bytes on the wire, unlike the four-byte values after it, so the reader must use
	/// readUInt16 here.
	/// </summary>
	public ushort wWeaponID;
	public uint dwDamageValue;
	public uint dwStaticValue;

	public PlayerDamageStatistics()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wWeaponID = 0;
		dwDamageValue = 0;
		dwStaticValue = 0;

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

		iRet = destBuf.writeUInt16(wWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDamageValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwStaticValue);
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

		// Reads back in pack's order: 2 bytes, then 4, then 4.
		iRet = srcBuf.readUInt16(ref wWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDamageValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwStaticValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
