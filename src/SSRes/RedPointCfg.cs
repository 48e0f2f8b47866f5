/*
 * Keeps a red dot entry as two fixed 64-byte zero-terminated byte strings and an int, and converts
 * it to and from a TDR buffer. The constructor sizes both arrays once; construct zeroes them in
 * place, and pack and unpack fill or read them, so all three rely on the arrays staying 64 bytes
 * long. Packed, an entry is the name, the parent name and iVersion in that order, between 14 bytes
 * (both strings empty) and 140 bytes (both 63 characters).
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A red dot: its name, its parent's name ("null" for a root) and the version that lights it.
/// </summary>
public class RedPointCfg : tsf4g_csharp_interface
{
	public byte[] szName;	//[64]
	public byte[] szParentName;	//[64]
	public int iVersion;

	/// <summary>
	/// pack tests string lengths against the literal 64, while unpack tests against the array
	/// length, so a size changed here must be changed in pack too.
	/// </summary>
	public RedPointCfg()
	{
		szName = new byte[64];
		szParentName = new byte[64];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		// Clears in place instead of allocating, so the arrays keep the 64-byte length that pack
		// and unpack expect.
		System.Array.Clear(szName, 0, szName.Length);
		System.Array.Clear(szParentName, 0, szParentName.Length);
		iVersion = 0;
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

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szName = destBuf.getUsedSize();
		// The position was taken before the 4 bytes are reserved, so it points at the reserved
		// slot, and the size is written there once the length is known.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szName = TdrTypeUtil.cstrlen(szName);
		// A length of 64 leaves no room for the 0 in the 64-byte field; the longest accepted name
		// is 63 characters, packed with a size of 64.
		if (64 <= iLen_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iLen_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: a name of "ab" writes 'a', 'b', 0 and then the value 3 into the slot reserved
		// before them, 7 bytes in all.
		iRet = destBuf.writeUInt32((uint)(iLen_szName + 1), iSizePos_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szParentName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szParentName = TdrTypeUtil.cstrlen(szParentName);
		if (64 <= iLen_szParentName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szParentName, iLen_szParentName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szParentName + 1), iSizePos_szParentName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iVersion);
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

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szName > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// Sizes run from 1 to 64. The earlier checks keep a size from reading past the data left
		// or past szName, and this one keeps the index size - 1 below from wrapping around.
		if (1 > iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szName[iSize_szName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// Rejects a 0 before the last byte: for a size of 4 with bytes 'a', 0, 0, 0, cstrlen gives
		// 1, and 1 + 1 = 2, not 4.
		if (TdrTypeUtil.cstrlen(szName) + 1 != (int)iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szParentName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szParentName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szParentName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szParentName > szParentName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szParentName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szParentName, (int)iSize_szParentName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szParentName[iSize_szParentName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szParentName) + 1 != (int)iSize_szParentName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readInt32(ref iVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
