/*
 * Moves one boss mecha's settings to and from TDR buffers as thirteen 4-byte values in field
 * order: three unsigned, seven signed, then three unsigned, 52 bytes in all. pack and unpack must
 * walk the fields in the same order with the same signedness; construct zeroes every field before
 * an object is reused.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One DF mode boss mecha as the server sets it up.
/// </summary>
public class BossMechaInfo
{
	public uint dwMechaID;
	public uint dwMechaHP;
	public uint dwHitDamage;
	/// <summary>
	/// The seven int fields go out with writeInt32 and come back with readInt32, so negative values
	/// survive the round trip.
	/// </summary>
	public int iScore;
	public int iSpeed;
	public int iAcceleration;
	public int iWeapon;
	public int iShootTime;
	public int iShootStateTime;
	public int iMaxDelayTime;
	public uint dwDropItemID;
	public uint dwDropItemNumber;
	/// <summary>
	/// Stored as a raw uint32; nothing here scales or bounds it.
	/// </summary>
	public uint dwDropItemProbability;

	/// <summary>
	/// Fields start at 0 from the runtime; construct resets them for a reused object.
	/// </summary>
	public BossMechaInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwMechaID = 0;
		dwMechaHP = 0;
		dwHitDamage = 0;
		iScore = 0;
		iSpeed = 0;
		iAcceleration = 0;
		iWeapon = 0;
		iShootTime = 0;
		iShootStateTime = 0;
		iMaxDelayTime = 0;
		dwDropItemID = 0;
		dwDropItemNumber = 0;
		dwDropItemProbability = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or above 136 is taken as 136; no field here depends on it.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwMechaID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMechaHP);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwHitDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// From iScore to iMaxDelayTime the values are signed; unpack must read them back with
		// readInt32 in the same order.
		iRet = destBuf.writeInt32(iScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iAcceleration);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iWeapon);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iShootTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iShootStateTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iMaxDelayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The three drop fields close the record, at byte offsets 40, 44 and 48.
		iRet = destBuf.writeUInt32(dwDropItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDropItemNumber);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDropItemProbability);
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

		// Each read overwrites its field in place; on the first failed read the method returns
		// that error, leaving earlier fields with their new values and later ones unchanged.
		iRet = srcBuf.readUInt32(ref dwMechaID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMechaHP);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwHitDamage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iAcceleration);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iWeapon);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iShootTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iShootStateTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iMaxDelayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDropItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDropItemNumber);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// After this read the source has moved 52 bytes past where the record began.
		iRet = srcBuf.readUInt32(ref dwDropItemProbability);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
