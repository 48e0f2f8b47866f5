/*
 * A Thing row is reset, packed into a TDR buffer and unpacked from one. pack writes iID, chType,
 * bDBType, then szName as a size-prefixed string, and unpack reads them back in the same order, so
 * the two must change together. Each method stops at the first error that a buffer call or a check
 * returns, and unpack leaves fields read before that point already overwritten.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// Anything the player can own: its id, type (THINGTYPE), storage type (DBTypeNum) and name.
/// </summary>
public class Thing : tsf4g_csharp_interface
{
	public int iID;
	public sbyte chType;
	public byte bDBType;
	/// <summary>
	/// Zero-terminated; the 16 slots allow at most 15 bytes plus the 0.
	/// </summary>
	public byte[] szName;	//[16]

	public Thing()
	{
		szName = new byte[16];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	/// <summary>
	/// Clears szName in place, so it relies on the 16-byte array the constructor allocated.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		iID = 0;
		chType = 0;
		bDBType = 0;
		System.Array.Clear(szName, 0, szName.Length);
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

		iRet = destBuf.writeInt32(iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt8(chType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bDBType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szName = TdrTypeUtil.cstrlen(szName);
		// The reader accepts a size of at most 16, so 15 bytes plus the 0 is the longest name; a
		// length of 16 or more fails before any character is written.
		if (16 <= iLen_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iLen_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szName + 1), iSizePos_szName);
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

		iRet = srcBuf.readInt32(ref iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt8(ref chType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bDBType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szName > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 is refused here, before szName[iSize_szName - 1] below would index out of
		// range.
		if (1 > iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// A size of 4 with bytes a, 0, b, 0 passes this test, but cstrlen gives 1, and 1 + 1 != 4
		// fails the next one.
		if (0 != szName[iSize_szName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szName) + 1 != (int)iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
