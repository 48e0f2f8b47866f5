/*
 * Holds one store product and moves it between memory and a Tdr byte buffer. The two text fields
 * live in fixed byte arrays made by the constructor. pack writes each one as a size-prefixed,
 * 0-ended string, and unpack checks every size before copying bytes in; the two signed 32-bit
 * amounts follow the strings. construct zeroes the arrays in place rather than replacing them,
 * which keeps the capacities that unpack reads through GetLength.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A store product: its product id, description, the money it gives and its price.
/// </summary>
public class IapProductData : tsf4g_csharp_interface
{
	public byte[] szProductName;	//[64]
	public byte[] szProductDescription;	//[256]
	public int iMoney;
	public int iPrice;

	/// <summary>
	/// The array sizes set here are the capacities unpack enforces, while pack checks against the
	/// literals 64 and 256, so the two agree only while these sizes match those literals.
	/// </summary>
	public IapProductData()
	{
		szProductName = new byte[64];
		szProductDescription = new byte[256];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		System.Array.Clear(szProductName, 0, szProductName.Length);
		System.Array.Clear(szProductDescription, 0, szProductDescription.Length);
		iMoney = 0;
		iPrice = 0;
		return iRet;
	}
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0, or one above CURRVERSION, becomes CURRVERSION, which is 1; with
		// BASEVERSION also 1, the check below then passes.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szProductName = destBuf.getUsedSize();
		// The size slot is skipped here and filled in by the offset write once the length is
		// known, so these 4 bytes are already reserved if the length check then fails.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szProductName = TdrTypeUtil.cstrlen(szProductName);
		// At most 63 characters fit, which leaves room for the 0: length 63 gives a stored size of
		// 64, and length 64 returns TDR_ERR_STR_LEN_TOO_BIG.
		if (64 <= iLen_szProductName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szProductName, iLen_szProductName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szProductName + 1), iSizePos_szProductName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szProductDescription = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szProductDescription = TdrTypeUtil.cstrlen(szProductDescription);
		if (256 <= iLen_szProductDescription) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szProductDescription, iLen_szProductDescription);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szProductDescription + 1), iSizePos_szProductDescription);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The amounts come after both strings, so their offsets depend on the string lengths and
		// can only be reached by reading the strings first.
		iRet = destBuf.writeInt32(iMoney);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iPrice);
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
		uint iSize_szProductName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szProductName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The checks run in this order: enough bytes are left, the size fits the array, and the
		// size covers at least the 0 itself; a size of 0 fails with TDR_ERR_STR_LEN_TOO_SMALL.
		if ((int)iSize_szProductName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szProductName > szProductName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szProductName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szProductName, (int)iSize_szProductName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szProductName[iSize_szProductName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// An earlier 0 is rejected too: the bytes G, o, 0, d, 0 with size 5 end on 0, but their
		// text length is 2, and 2 + 1 is not 5.
		if (TdrTypeUtil.cstrlen(szProductName) + 1 != (int)iSize_szProductName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szProductDescription = 0;
		iRet = srcBuf.readUInt32(ref iSize_szProductDescription);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szProductDescription > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szProductDescription > szProductDescription.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szProductDescription) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szProductDescription, (int)iSize_szProductDescription);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szProductDescription[iSize_szProductDescription - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szProductDescription) + 1 != (int)iSize_szProductDescription) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readInt32(ref iMoney);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
