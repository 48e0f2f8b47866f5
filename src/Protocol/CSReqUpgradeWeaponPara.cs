/*
 * Serializes a weapon upgrade request as dwWeaponID, the one-byte bPayType and dwWeaponLvlVersion,
 * and unpack reads the same three in the same order. Both methods refuse any normalized cutVer
 * below 75.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Weapon upgrade request: weapon, pay type and the weapon level config version.
/// </summary>
public class CSReqUpgradeWeaponPara
{
	public uint dwWeaponID;
	public byte bPayType;
	public uint dwWeaponLvlVersion;

	public CSReqUpgradeWeaponPara()
	{
	}

	/// <summary>
	/// A cutVer of 74 fails with TDR_ERR_CUTVER_TOO_SMALL; 75, 136 and 0 (treated as 136) pass.
	/// </summary>
	public static readonly uint BASEVERSION = 75;
	public static readonly uint CURRVERSION = 136;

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

		iRet = destBuf.writeUInt32(dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The field widths differ, at 32, 8 and 32 bits, so pack and unpack must use matching
		// write and read calls for each field or every later field shifts.
		iRet = destBuf.writeUInt8(bPayType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWeaponLvlVersion);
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

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Returns at the first failing read, leaving dwWeaponLvlVersion unread.
		iRet = srcBuf.readUInt8(ref bPayType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWeaponLvlVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
