/*
 * Converts a MOL payment order holding customer id, channel id, product id, product description
 * and buy quantity. The three text fields are zero-terminated byte arrays sent as length-prefixed
 * strings. pack reserves a four-byte size slot for each string, writes the characters and a zero,
 * then fills in the size. unpack reads the size, bounds-checks it, reads that many bytes and
 * verifies the terminator.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// MOL order request: customer id, channel, product id and description, quantity.
/// </summary>
public class CSReqPayMOLOrderPara
{
	/// <summary>
	/// Each string array is allocated at its MAX_MOL_*_LEN size, which includes the terminator, so
	/// at most that size minus one characters can be packed.
	/// </summary>
	public byte[] szCustomerId;
	public int iChannelId;
	public byte[] szProductId;
	public byte[] szProductDesc;
	public int iBuyQuantity;

	public CSReqPayMOLOrderPara()
	{
		szCustomerId = new byte[ProtocolMacros.MAX_MOL_CUSTOMERID_LEN];
		szProductId = new byte[ProtocolMacros.MAX_MOL_PRODUCTID_LEN];
		szProductDesc = new byte[ProtocolMacros.MAX_MOL_PRODUCTDESC_LEN];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szCustomerId = destBuf.getUsedSize();
		// The position saved just above lets the size be written once the length is known.
		// Example: customer id "AB" gives cstrlen 2, bytes 'A','B',0, and a size of 3 filled into
		// the reserved slot.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szCustomerId = TdrTypeUtil.cstrlen(szCustomerId);
		// A length of MAX_MOL_CUSTOMERID_LEN or more is refused after the four-byte slot has been
		// reserved, so that slot stays in destBuf unfilled on this error.
		if (iLen_szCustomerId >= ProtocolMacros.MAX_MOL_CUSTOMERID_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szCustomerId, iLen_szCustomerId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// writeUInt32 with a position overwrites the reserved slot instead of appending; the +1
		// counts the terminator written just above.
		iRet = destBuf.writeUInt32((uint)(iLen_szCustomerId + 1), iSizePos_szCustomerId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iChannelId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szProductId = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szProductId = TdrTypeUtil.cstrlen(szProductId);
		if (iLen_szProductId >= ProtocolMacros.MAX_MOL_PRODUCTID_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szProductId, iLen_szProductId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szProductId + 1), iSizePos_szProductId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szProductDesc = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szProductDesc = TdrTypeUtil.cstrlen(szProductDesc);
		if (iLen_szProductDesc >= ProtocolMacros.MAX_MOL_PRODUCTDESC_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szProductDesc, iLen_szProductDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szProductDesc + 1), iSizePos_szProductDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iBuyQuantity);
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

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		uint dwSize_szCustomerId = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szCustomerId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Checks run in this order: enough bytes left in srcBuf, fits the array, then at least one
		// byte. A size of 0 is refused before the terminator index dwSize - 1 could wrap around.
		if (dwSize_szCustomerId > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szCustomerId > (uint)szCustomerId.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szCustomerId) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		// readCString copies exactly dwSize bytes, terminator included. Example: size 3 with bytes
		// 'A','B',0 passes the check below; 'A',0,0 fails because cstrlen gives 1 and 1 + 1 is not
		// 3.
		iRet = srcBuf.readCString(ref szCustomerId, (int)dwSize_szCustomerId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szCustomerId[dwSize_szCustomerId - 1] || TdrTypeUtil.cstrlen(szCustomerId) + 1 != (int)dwSize_szCustomerId) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// The channel id sits between the customer id and the product id in the buffer, so its
		// read must stay between those two string blocks.
		iRet = srcBuf.readInt32(ref iChannelId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		uint dwSize_szProductId = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szProductId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szProductId > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// The largest size pack can emit is MAX_MOL_PRODUCTID_LEN (limit minus one characters plus
		// the zero), which equals the array length checked here, so anything pack produces passes.
		if (dwSize_szProductId > (uint)szProductId.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szProductId) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szProductId, (int)dwSize_szProductId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szProductId[dwSize_szProductId - 1] || TdrTypeUtil.cstrlen(szProductId) + 1 != (int)dwSize_szProductId) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szProductDesc = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szProductDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szProductDesc > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szProductDesc > (uint)szProductDesc.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szProductDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szProductDesc, (int)dwSize_szProductDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szProductDesc[dwSize_szProductDesc - 1] || TdrTypeUtil.cstrlen(szProductDesc) + 1 != (int)dwSize_szProductDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// iBuyQuantity is a signed int32 read as is; no range is enforced here.
		iRet = srcBuf.readInt32(ref iBuyQuantity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
