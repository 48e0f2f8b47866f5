/*
 * Serializes three unsigned 32-bit values to and from TDR buffers in a fixed order, and unpack
 * mirrors pack so that what one writes the other reads back. Both methods first normalize the
 * requested cut version, then stop at the first failing write or read and return its error.
 */
using tsf4g_tdr_csharp;
namespace Protocol{
public class PlayerGoldBuyUnlockInfo
{
	public uint dwCommodityID;
	public uint dwGoldRefreshSingleGameVersion;
	public uint dwRefreshCurSingleGameNum;
	public static readonly uint BASEVERSION = 23;
	public static readonly uint CURRVERSION = 23;

	public PlayerGoldBuyUnlockInfo()
	{
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

		return ret;
	}

	public TdrError.ErrorType pack( ref TdrWriteBuf destBuf, uint cutVer )
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0, or one above CURRVERSION, means the current version; for example, 0 and
		// 30 both become 23.
		if(0 == cutVer || CURRVERSION < cutVer)
			cutVer = CURRVERSION;

		// Below BASEVERSION, for example 22, nothing is written and an error is returned.
		if(BASEVERSION > cutVer)
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt32(dwCommodityID);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = destBuf.writeUInt32(dwGoldRefreshSingleGameVersion);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = destBuf.writeUInt32(dwRefreshCurSingleGameNum);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		return ret;
	}

	public TdrError.ErrorType unpack( ref TdrReadBuf srcBuf, uint cutVer )
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

		if(0 == cutVer || CURRVERSION < cutVer)
			cutVer = CURRVERSION;

		if(BASEVERSION > cutVer)
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		// Fields are read in the same order that pack writes them; if a read fails, the later
		// fields keep their previous values.
		ret = srcBuf.readUInt32( ref dwCommodityID );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = srcBuf.readUInt32( ref dwGoldRefreshSingleGameVersion );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = srcBuf.readUInt32( ref dwRefreshCurSingleGameNum );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		return ret;
	}
}
}
