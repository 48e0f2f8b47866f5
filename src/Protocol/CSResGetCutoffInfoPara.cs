/*
 * Carries a result prompt plus up to MAX_CUTOFF_INFO_NUM discount entries, with bNum choosing how
 * many are sent. pack writes prompt, count, then entries, and unpack reads them in the same order
 * into the array allocated by the constructor.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Discount info reply: one entry per discounted item.
/// </summary>
public class CSResGetCutoffInfoPara
{
	public PromptInfo stResultInfo;
	public byte bNum;
	/// <summary>
	/// Fixed capacity of MAX_CUTOFF_INFO_NUM; only indices below bNum carry data from the last
	/// unpack.
	/// </summary>
	public ItemCutoffInfo[] astItemCutoffInfo;	//[O/C](referto bNum)

	public CSResGetCutoffInfoPara()
	{
		stResultInfo = new PromptInfo();
		astItemCutoffInfo = new ItemCutoffInfo[ProtocolMacros.MAX_CUTOFF_INFO_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_CUTOFF_INFO_NUM; i++) { astItemCutoffInfo[i] = new ItemCutoffInfo(); }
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

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A bNum of 0 writes just the count byte and no entries. A count above the capacity fails
		// after the count has been written.
		if (ProtocolMacros.MAX_CUTOFF_INFO_NUM < bNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Entries are packed in index order, so the receiver's array positions match the sender's.
		for (int i = 0; i < bNum; i++)
		{
			iRet = astItemCutoffInfo[i].pack(ref destBuf, cutVer);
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

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Checked before indexing, so an oversized count from the wire returns
		// TDR_ERR_REFER_SURPASS_COUNT instead of running past the end of astItemCutoffInfo.
		if (ProtocolMacros.MAX_CUTOFF_INFO_NUM < bNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bNum; i++)
		{
			iRet = astItemCutoffInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
