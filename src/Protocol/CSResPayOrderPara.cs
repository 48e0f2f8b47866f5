/*
 * Serializes a payment-order response: a nested PromptInfo result, a 64-bit order ID, then two
 * length-prefixed, zero-terminated byte strings. pack reserves each string's 4-byte size slot,
 * writes the content and a zero, then patches the slot with the byte count. unpack reads the same
 * sequence and accepts a string only when its declared size fits the remaining buffer and the
 * array, and matches the first terminator.
 */
namespace Protocol
{
public class CSResPayOrderPara 
{
	/// <summary>
	/// The array sizes are the string capacities: up to 511 content bytes for szBuyUrl and 127 for
	/// szTrxPara, each plus one terminator.
	/// </summary>
	public CSResPayOrderPara()
	{
		stResultInfo = new PromptInfo();
		szBuyUrl = new byte[512];
		szTrxPara = new byte[128];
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
		// A cutVer of 0 or above CURRVERSION falls back to CURRVERSION. Both constants are 1, so
		// the nested PromptInfo always receives 1.
		if (0 == cutVer || CURRVERSION < cutVer) 
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
		ret = stResultInfo.pack(ref destBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	

		ret = destBuf.writeUInt64(ullOrderId);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// The size slot is reserved before the content because the size depends on how many bytes
		// are written next.
		int usedSzpos = destBuf.getUsedSize();
		ret = destBuf.reserve(4);
		if (ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return ret;
		}

		int buyUrlpos = destBuf.getUsedSize();
		// A length of 512 or more is rejected, so the terminator always fits the capacity that
		// unpack enforces.
		int buyUrlLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szBuyUrl);
		if (buyUrlLen >= 512)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}

		ret = destBuf.writeCString(szBuyUrl, buyUrlLen);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		ret = destBuf.writeUInt8((byte)0);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	
	
		// For example, 20 content bytes plus the zero give 21, which is written into the slot at
		// usedSzpos without moving the write position.
		int buyUrlSz = destBuf.getUsedSize() - buyUrlpos;
		ret = destBuf.writeUInt32((uint)(buyUrlSz), usedSzpos);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// The second string repeats the reserve, write and patch steps with its own slot and a
		// 128-byte limit.
		int UsedSzpos = destBuf.getUsedSize();
		ret = destBuf.reserve(4);
		if (ret != tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR)
		{
			return ret;
		}

		int trxParapos = destBuf.getUsedSize();
		int trxParaLen = tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTrxPara);
		if (trxParaLen >= 128)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}

		ret = destBuf.writeCString(szTrxPara, trxParaLen);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		ret = destBuf.writeUInt8((byte)0);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	
	
		int trxParaSz = destBuf.getUsedSize() - trxParapos;
		ret = destBuf.writeUInt32((uint)(trxParaSz), UsedSzpos);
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

		ret = stResultInfo.unpack(ref srcBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		ret = srcBuf.readUInt64(ref ullOrderId);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		uint buyUrlszUsed = 0;
		ret = srcBuf.readUInt32(ref buyUrlszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// The declared size must fit in the unread bytes, must not exceed the 512-byte array, and
		// must be at least 1 so that index size minus one exists.
		if ((int)buyUrlszUsed > srcBuf.getLeftSize()) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}

		if ((int)buyUrlszUsed > szBuyUrl.GetLength(0))
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > buyUrlszUsed)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		ret = srcBuf.readCString(ref szBuyUrl, (int)buyUrlszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		// The declared size must end on a zero, and that zero must be the first one. A size of 21
		// passes only when cstrlen returns 20.
		if (szBuyUrl[buyUrlszUsed - 1] != 0)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
	
		int buyUrlrealUsed = (int)tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szBuyUrl) + 1;
		if ((int)buyUrlszUsed != buyUrlrealUsed) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
	
		uint trxParaszUsed = 0;
		ret = srcBuf.readUInt32(ref trxParaszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		// The same checks apply to the second string against its 128-byte array.
		if ((int)trxParaszUsed > srcBuf.getLeftSize()) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ;
		}

		if ((int)trxParaszUsed > szTrxPara.GetLength(0))
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG;
		}
		if (1 > trxParaszUsed)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL;
		}

		ret = srcBuf.readCString(ref szTrxPara, (int)trxParaszUsed);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		if (szTrxPara[trxParaszUsed - 1] != 0)
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
	
		// Any zero before the last byte makes cstrlen plus one smaller than the declared size, and
		// the string is rejected.
		int trxPararealUsed = (int)tsf4g_tdr_csharp.TdrTypeUtil.cstrlen(szTrxPara) + 1;
		if ((int)trxParaszUsed != trxPararealUsed) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT;
		}
		return ret;
	}
	public PromptInfo stResultInfo;
	public ulong ullOrderId;
	public byte[]	szBuyUrl;
	public byte[]	szTrxPara;
}
}
