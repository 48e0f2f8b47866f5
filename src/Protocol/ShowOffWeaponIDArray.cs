/*
 * Has the same shape as the car list but holds weapons: a ushort wWeaponNum and a 50-slot uint
 * array, of which only the first wWeaponNum entries are packed or unpacked. A count above 50 is an
 * error in both directions, and slots beyond the count are neither sent nor changed by unpack.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Counted list of weapons the player has shown off.
/// </summary>
public class ShowOffWeaponIDArray
{
	public ushort wWeaponNum;
	public uint[] WeaponID;	//[50] referto wWeaponNum

	public ShowOffWeaponIDArray()
	{
		WeaponID = new uint[50];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wWeaponNum = 0;
		// Clears every slot as well as the count, so after construct any slot above a later,
		// smaller count reads as 0.
		System.Array.Clear(WeaponID, 0, WeaponID.Length);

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

		iRet = destBuf.writeUInt16(wWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// For example, wWeaponNum 2 writes WeaponID[0] and WeaponID[1] after the count, while 51
		// returns TDR_ERR_REFER_SURPASS_COUNT.
		if (50 < wWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wWeaponNum; i++)
		{
			iRet = destBuf.writeUInt32(WeaponID[i]);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt16(ref wWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (50 < wWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wWeaponNum; i++)
		{
			iRet = srcBuf.readUInt32(ref WeaponID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
