/*
 * Serializes a list of money entries as a one-byte count then that many MoneyUseInfo records,
 * taken from five slots the constructor creates. construct sets the count to 0 and resets all five
 * slots. pack and unpack loop only up to the count.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Money used and remaining, one entry per currency (ENMMONEYTYPE).
/// </summary>
public class MoneyUseInfoArray
{
	public byte bNum;
	/// <summary>
	/// Slots at or past bNum are skipped on write and left unchanged on read.
	/// </summary>
	public MoneyUseInfo[] astMoneyUseInfo;	//[5] referto bNum

	public MoneyUseInfoArray()
	{
		astMoneyUseInfo = new MoneyUseInfo[5];
		for (int i = 0; i < 5; i++) { astMoneyUseInfo[i] = new MoneyUseInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bNum = 0;
		for (int i = 0; i < astMoneyUseInfo.Length; i++)
		{
			iRet = astMoneyUseInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is written before this check, so a count of 6 fails with that byte
		// already in the buffer.
		if (5 < bNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bNum; i++)
		{
			iRet = astMoneyUseInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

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

		iRet = srcBuf.readUInt8(ref bNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This is rejected before any record is read, so a bad count cannot index past the five
		// slots. A count of 0 reads nothing more.
		if (5 < bNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bNum; i++)
		{
			iRet = astMoneyUseInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
