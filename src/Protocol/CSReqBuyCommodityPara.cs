/*
 * Carries a purchase request as five fixed-width fields, written and read in the same order.
 * Commodity id and list version are uint32, pay type and VIP level are one byte each, and the
 * count is uint16, so the body is always 4 + 4 + 1 + 1 + 2 = 12 bytes. No field is range-checked
 * here: a wBuyNum of 0, or a pay type outside ENMPAYTYPE, passes through unchanged.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Buy request: commodity id, the commodity list version the price came from, pay type (ENMPAYTYPE),
/// VIP level and count.
/// </summary>
public class CSReqBuyCommodityPara
{
	public uint dwCommodityID;
	public uint dwCommodityListVersion;
	public byte bPayType;
	public byte bVipLevel;
	/// <summary>
	/// uint16, so counts from 0 to 65535 fit.
	/// </summary>
	public ushort wBuyNum;

	public CSReqBuyCommodityPara()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 136 is read as 136, and BASEVERSION 1 means no clamped value is
		// rejected.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwCommodityID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCommodityListVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPayType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wBuyNum);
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

		// Reads must follow the write order in pack exactly; swapping two fields would shift every
		// value after them.
		iRet = srcBuf.readUInt32(ref dwCommodityID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCommodityListVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPayType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wBuyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
