/*
 * Holds one item's use settings and moves them between memory and a Tdr byte buffer as a 9-byte
 * record: two signed 32-bit values, then a single byte. pack and unpack handle the fields in the
 * same order, and construct zeroes all three.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// How an item is used: its consume type (EICT_*) and whether it can be used before it is bought.
/// </summary>
public class ItemParam : tsf4g_csharp_interface
{
	public int iItemID;
	public int iConsumeType;
	/// <summary>
	/// Stored and sent as one unsigned byte, so any value from 0 to 255 passes through unchanged.
	/// </summary>
	public byte bCanUseBeforeBuy;

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		iItemID = 0;
		iConsumeType = 0;
		bCanUseBeforeBuy = 0;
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

		iRet = destBuf.writeInt32(iItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iConsumeType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bCanUseBeforeBuy);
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

		iRet = srcBuf.readInt32(ref iItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iConsumeType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCanUseBeforeBuy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
