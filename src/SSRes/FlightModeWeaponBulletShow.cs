/*
 * Moves one bullet-show row between TDR buffers: two unsigned 32-bit ids, then szPrefab as a
 * size-prefixed, zero-terminated string. The constructor gives szPrefab its 64 bytes, and
 * construct clears them. pack fills a reserved size slot once the string's length is known. unpack
 * accepts the size only when it agrees with the bytes read.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// The bullet prefab a weapon shows at a bullet-show level.
/// </summary>
public class FlightModeWeaponBulletShow : tsf4g_csharp_interface
{
	public uint dwWeaponID;
	public uint dwBulletShowLevel;
	/// <summary>
	/// At most 63 characters fit, since pack needs one of the 64 bytes for the terminating 0.
	/// </summary>
	public byte[] szPrefab;	//[64]

	public FlightModeWeaponBulletShow()
	{
		szPrefab = new byte[64];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwWeaponID = 0;
		dwBulletShowLevel = 0;
		System.Array.Clear(szPrefab, 0, szPrefab.Length);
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

		iRet = destBuf.writeUInt32(dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBulletShowLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szPrefab = destBuf.getUsedSize();
		// Reserves the size slot before the text, since the size is filled in afterwards at the
		// position saved above.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szPrefab = TdrTypeUtil.cstrlen(szPrefab);
		// A prefab of 64 or more bytes before its 0 is refused, so there is always room for the
		// terminator; for example, 63 characters pack with a size of 64.
		if (64 <= iLen_szPrefab) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szPrefab, iLen_szPrefab);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// For "ab", this writes size 3, after the bytes a, b and 0, so the string part takes 7
		// bytes.
		iRet = destBuf.writeUInt32((uint)(iLen_szPrefab + 1), iSizePos_szPrefab);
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

		iRet = srcBuf.readUInt32(ref dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBulletShowLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szPrefab = 0;
		iRet = srcBuf.readUInt32(ref iSize_szPrefab);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szPrefab > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Refuses any size beyond the 64-byte array before reading, so readCString is not asked
		// for more than szPrefab holds.
		if ((int)iSize_szPrefab > szPrefab.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szPrefab) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPrefab, (int)iSize_szPrefab);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szPrefab[iSize_szPrefab - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// Catches an earlier 0 inside the string. Size 3 with the bytes a, 0, 0 passes the check
		// above, but its length is 1, and 1 + 1 is not 3.
		if (TdrTypeUtil.cstrlen(szPrefab) + 1 != (int)iSize_szPrefab) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
