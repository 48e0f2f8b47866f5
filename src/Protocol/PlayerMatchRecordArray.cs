/*
 * Wraps up to 8 PlayerMatchRecord entries with a one-byte count, bNum, writing or reading the
 * count first and then exactly bNum records through each record's own pack or unpack. The 8
 * records are created up front and reused, so unpack overwrites their fields in place.
 */
using tsf4g_tdr_csharp;
namespace Protocol{
public class PlayerMatchRecordArray
{
	public byte bNum = 0;
	public PlayerMatchRecord[] astMatchRecord = new PlayerMatchRecord[8];
	public static readonly uint BASEVERSION = 23;
	public static readonly uint CURRVERSION = 23;

	public PlayerMatchRecordArray()
	{
		for (int i = 0; i < 8; i++)
			astMatchRecord[i] = new PlayerMatchRecord();
	}

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

		return ret;
	}

	public TdrError.ErrorType pack( ref TdrWriteBuf destBuf, uint cutVer )
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

		if(0 == cutVer || CURRVERSION < cutVer)
			cutVer = CURRVERSION;

		if(BASEVERSION > cutVer)
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = destBuf.writeUInt8(bNum);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		// bNum is a byte and can hold up to 255; any value over 8 returns
		// TDR_ERR_REFER_SURPASS_COUNT.
		if(8 < bNum)
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;

		for (int i1 = 0; i1 < bNum; ++i1)
		{
			// The normalized cutVer is passed down, so a caller's 0 reaches each record as 23.
			ret = astMatchRecord[i1].pack( ref destBuf, cutVer );
			if (ret != TdrError.ErrorType.TDR_NO_ERROR)
				return ret;
		}


		return ret;
	}

	public TdrError.ErrorType unpack( ref TdrReadBuf srcBuf, uint cutVer )
	{
		TdrError.ErrorType ret = TdrError.ErrorType.TDR_NO_ERROR;

		if(0 == cutVer || CURRVERSION < cutVer)
			cutVer = CURRVERSION;

		if(BASEVERSION > cutVer)
			return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;

		ret = srcBuf.readUInt8( ref bNum );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		if(8 < bNum)
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;

		// A bNum of 0 reads no records and leaves every slot unchanged.
		for (int i1 = 0; i1 < bNum; ++i1)
		{
			ret = astMatchRecord[i1].unpack( ref srcBuf, cutVer );
			if (ret != TdrError.ErrorType.TDR_NO_ERROR)
				return ret;
		}

		return ret;
	}
}
}
