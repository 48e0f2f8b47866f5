/*
 * Moves one weapon level between TDR buffers: three unsigned ids, two floats, a signed bullet
 * count, and four unsigned display and cost values. construct zeroes them. pack writes them in
 * declared order with the matching writeUInt32, writeFloat and writeInt32 calls, and unpack reads
 * them back the same way, each stopping at the first error.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A player weapon at one level: bullet look, damage, fire rate, bullets, shown values and the upgrade cost.
/// </summary>
public class FlightModeWeaponLevel : tsf4g_csharp_interface
{
	public uint dwWeaponID;
	public uint dwLevel;
	public uint dwBulletShowLevel;
	/// <summary>
	/// fDamage and fFireRate are floats, kept apart from the unsigned dwDisplayDamage and
	/// dwDisplayFireRate. Nothing in this class derives one from the other, so both must be set.
	/// </summary>
	public float fDamage;
	public float fFireRate;
	/// <summary>
	/// The bullet count is signed, so a negative value round-trips; no range is enforced here.
	/// </summary>
	public int iBulletNum;
	public uint dwDisplayDamage;
	public uint dwDisplayFireRate;
	/// <summary>
	/// Gold and diamond costs are separate unsigned fields; a zero in either is stored like any
	/// other value.
	/// </summary>
	public uint dwUpgradeGold;
	public uint dwUpgradeDiamond;

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwWeaponID = 0;
		dwLevel = 0;
		dwBulletShowLevel = 0;
		fDamage = 0;
		fFireRate = 0;
		iBulletNum = 0;
		dwDisplayDamage = 0;
		dwDisplayFireRate = 0;
		dwUpgradeGold = 0;
		dwUpgradeDiamond = 0;
		return iRet;
	}
	/// <summary>
	/// The clamp turns a cutVer of 0 or 7 into 1, and since every field is version 1, the full
	/// record is written.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBulletShowLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Floats go out through writeFloat and come back through readFloat; a change to double
		// would need both sides changed together.
		iRet = destBuf.writeFloat(fDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fFireRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iBulletNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDisplayDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDisplayFireRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUpgradeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUpgradeDiamond);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	/// <summary>
	/// Reads in pack's order; on a failed read, earlier fields already hold new values and later
	/// ones keep their old ones.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBulletShowLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fFireRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iBulletNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDisplayDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDisplayFireRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUpgradeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUpgradeDiamond);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
