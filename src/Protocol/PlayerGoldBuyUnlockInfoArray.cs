/*
 * Holds a fixed pool of 100 PlayerGoldBuyUnlockInfo entries and a one-byte count of how many are
 * in use, and serializes the count followed by that many entries. Each entry is handled by its own
 * pack or unpack, which receives the already normalized cut version, so every entry uses the same
 * version.
 */
using tsf4g_tdr_csharp;
namespace Protocol{
public class PlayerGoldBuyUnlockInfoArray
{
	public byte bPlayerGoldBuyUnlockInfoLen = 0;
	/// <summary>
	/// The constructor fills all 100 slots, so unpack reads into existing objects without
	/// allocating; only the first bPlayerGoldBuyUnlockInfoLen entries are meaningful.
	/// </summary>
	public PlayerGoldBuyUnlockInfo[] astPlayerGoldBuyUnlockInfo = new PlayerGoldBuyUnlockInfo[100];
	public static readonly uint BASEVERSION = 23;
	public static readonly uint CURRVERSION = 23;

	public PlayerGoldBuyUnlockInfoArray()
	{
		for (int i = 0; i < 100; i++)
			astPlayerGoldBuyUnlockInfo[i] = new PlayerGoldBuyUnlockInfo();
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

		ret = destBuf.writeUInt8(bPlayerGoldBuyUnlockInfoLen);
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		// The count byte can hold up to 255, so any value above the 100 slots returns an error
		// instead of indexing past the array.
		if(100 < bPlayerGoldBuyUnlockInfoLen)
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;

		for (int i1 = 0; i1 < bPlayerGoldBuyUnlockInfoLen; ++i1)
		{
			ret = astPlayerGoldBuyUnlockInfo[i1].pack( ref destBuf, cutVer );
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

		ret = srcBuf.readUInt8( ref bPlayerGoldBuyUnlockInfoLen );
		if (ret != TdrError.ErrorType.TDR_NO_ERROR)		
			return ret;

		// This check runs before the loop, so a count of 101 from the buffer stops here and no
		// slot is read.
		if(100 < bPlayerGoldBuyUnlockInfoLen)
			return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;

		for (int i1 = 0; i1 < bPlayerGoldBuyUnlockInfoLen; ++i1)
		{
			ret = astPlayerGoldBuyUnlockInfo[i1].unpack( ref srcBuf, cutVer );
			if (ret != TdrError.ErrorType.TDR_NO_ERROR)
				return ret;
		}

		return ret;
	}
}
}
