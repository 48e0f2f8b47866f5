/*
 * Serializes a payment-order request as three 32-bit integers followed by two length-prefixed,
 * zero-terminated byte strings. The stream carries no field tags, so unpack must read fields in
 * exactly the order pack writes them. For each string, pack reserves a 4-byte size slot first and
 * fills it in once the string and its terminator are written. unpack checks that size against the
 * unread bytes, the array capacity and the real terminator position before accepting the string.
 */
namespace Protocol
{
public class CSReqPayOrderPara 
{
	/// <summary>
	/// The 5-byte arrays set each string's capacity to at most 4 content bytes plus the terminating
	/// zero.
	/// </summary>
	public CSReqPayOrderPara()
	{
		szCountry = new byte[5];
		szCurrency = new byte[5];
	}
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public tsf4g_tdr_csharp.TdrError.ErrorType construct() 
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}
	public tsf4g_tdr_csharp.TdrError.ErrorType pack(			ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		// A cutVer of 0 or above CURRVERSION becomes CURRVERSION. With both constants at 1, the
		// only accepted value is 1.
		if (0 == cutVer || CURRVERSION < cutVer) 
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
		ret = destBuf.writeInt32(iChannelId);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = destBuf.writeInt32(iChannelPara);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = destBuf.writeInt32(iProductId);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// The position of the 4-byte size prefix is recorded and its space reserved now, because
		// the size is only known after the string is written.
		int usedSzpos = destBuf.getUsedSize();
		ret = destBuf.reserve(4);
		if (ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return ret;
		}

		int countrypos = destBuf.getUsedSize();
		// A length of 5 or more is rejected, which leaves room in the 5-byte array for the zero
		// written after the content.
		int countryLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szCountry);
		if (countryLen >= 5)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}

		ret = destBuf.writeCString(szCountry, countryLen);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		ret = destBuf.writeUInt8((byte)0);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	
	
		// The size counts content plus terminator. For example, a two-byte code gives 2 + 1 = 3,
		// and that value is written back into the reserved slot at usedSzpos.
		int countrySz = destBuf.getUsedSize() - countrypos;
		ret = destBuf.writeUInt32((uint)(countrySz), usedSzpos);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// The currency string repeats the reserve-then-patch sequence with its own slot position
		// and the same 5-byte limit.
		int UsedSzpos = destBuf.getUsedSize();
		ret = destBuf.reserve(4);
		if (ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return ret;
		}

		int currencypos = destBuf.getUsedSize();
		int currencyLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szCurrency);
		if (currencyLen >= 5)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}

		ret = destBuf.writeCString(szCurrency, currencyLen);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		ret = destBuf.writeUInt8((byte)0);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	
	
		int currencySz = destBuf.getUsedSize() - currencypos;
		ret = destBuf.writeUInt32((uint)(currencySz), UsedSzpos);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
		return ret;
	}
	public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) 
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		ret = srcBuf.readInt32(ref iChannelId);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = srcBuf.readInt32(ref iChannelPara);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = srcBuf.readInt32(ref iProductId);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		uint countryszUsed = 0;
		ret = srcBuf.readUInt32(ref countryszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// Three checks run before any string byte is read. The claimed size must fit in the unread
		// buffer, must not exceed the 5-byte array, and must be at least 1 so the index used below
		// is valid.
		if ((int)countryszUsed > srcBuf.getLeftSize()) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}

		if ((int)countryszUsed > szCountry.GetLength(0))
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > countryszUsed)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		ret = srcBuf.readCString(ref szCountry, (int)countryszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		// The last byte read must be the terminator.
		if (szCountry[countryszUsed - 1] != 0)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
	
		// The first zero must also sit at that last byte. Content of one byte, a zero, another
		// byte and a zero, with size 4, gives cstrlen 1, so 1 + 1 = 2 differs from 4 and the
		// string is rejected.
		int countryrealUsed = (int)tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szCountry) + 1;
		if ((int)countryszUsed != countryrealUsed) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
	
		uint currencyszUsed = 0;
		ret = srcBuf.readUInt32(ref currencyszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// The currency size goes through the same buffer, capacity and minimum checks against
		// szCurrency.
		if ((int)currencyszUsed > srcBuf.getLeftSize()) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}

		if ((int)currencyszUsed > szCurrency.GetLength(0))
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > currencyszUsed)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		ret = srcBuf.readCString(ref szCurrency, (int)currencyszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		if (szCurrency[currencyszUsed - 1] != 0)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
	
		// As with the country string, the declared size must equal the position of the first zero
		// plus one.
		int currencyrealUsed = (int)tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szCurrency) + 1;
		if ((int)currencyszUsed != currencyrealUsed) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		return ret;
	}
	public int iChannelId;
	public int iChannelPara;
	public int iProductId;
	public byte[]	szCountry;
	public byte[]	szCurrency;
}
}
