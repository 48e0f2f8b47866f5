/*
 * Packs and unpacks four fixed-width fields in declaration order: 4 + 2 + 4 + 4 = 14 bytes per
 * record. unpack must read in the same order as pack, stopping at the first read that fails.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A player's DF mode record others can see.
/// </summary>
public class DFModeVisibleInfo
{
	public uint dwMainWeaponID;
	/// <summary>
	/// This field is written with writeUInt16, so only 0–65535 can travel.
	/// </summary>
	public ushort wMainWeaponLvl;
	public uint dwMainWeaponHighScore;
	public uint dwCarID;

	public DFModeVisibleInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Zeroes all four fields and cannot fail.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwMainWeaponID = 0;
		wMainWeaponLvl = 0;
		dwMainWeaponHighScore = 0;
		dwCarID = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// cutVer 0 or above 136 is treated as 136. The fields here carry no version gate, so every
		// accepted cutVer gives the same 14 bytes.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwMainWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMainWeaponLvl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMainWeaponHighScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCarID);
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

		iRet = srcBuf.readUInt32(ref dwMainWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The 16-bit read sits between two 32-bit reads, mirroring pack; swapping the order would
		// shift every later field.
		iRet = srcBuf.readUInt16(ref wMainWeaponLvl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMainWeaponHighScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCarID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
