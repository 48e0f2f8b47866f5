/*
 * Serializes a record of five unsigned 32-bit values: pack writes them to a TdrWriteBuf and unpack
 * reads them from a TdrReadBuf in the same order, which is dwMatchID, the three rank counts, then
 * dwBestScore. Each method first resolves the cut version, then returns at the first buffer error.
 * The layout has no optional fields, so both methods must be changed together when a field is
 * added or reordered.
 */
using tsf4g_tdr_csharp;
namespace Protocol{
public class PlayerMatchRecord
{
	public uint dwMatchID;
	public uint dwRank1Count;
	public uint dwRank2Count;
	public uint dwRank3Count;
	public uint dwBestScore;
	public static readonly uint BASEVERSION = 23;
	public static readonly uint CURRVERSION = 23;

	/// <summary>
	/// The constructor leaves every field at 0; construct does no work and reports success.
	/// </summary>
	public PlayerMatchRecord()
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

		// A cutVer of 0, or any value above 23, falls back to 23; because BASEVERSION equals
		// CURRVERSION, only 23 passes the check below.
		if(0 == cutVer || CURRVERSION < cutVer)
			cutVer = CURRVERSION;

		if(BASEVERSION > cutVer)
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt32(dwMatchID);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = destBuf.writeUInt32(dwRank1Count);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = destBuf.writeUInt32(dwRank2Count);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = destBuf.writeUInt32(dwRank3Count);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = destBuf.writeUInt32(dwBestScore);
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

		ret = srcBuf.readUInt32( ref dwMatchID );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = srcBuf.readUInt32( ref dwRank1Count );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = srcBuf.readUInt32( ref dwRank2Count );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = srcBuf.readUInt32( ref dwRank3Count );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		ret = srcBuf.readUInt32( ref dwBestScore );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		return ret;
	}
}
}
