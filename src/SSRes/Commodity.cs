/*
 * Holds one shop row from a config table and converts it to and from its wire form. pack writes,
 * in declaration order, the id, two strings that each carry a size and a trailing 0, the prices
 * and tag ints, five nested PackedItem entries, and seven int32 refund and rule values. unpack
 * reads the same order and stops on the first error. The constructor must allocate the string
 * arrays and the five PackedItem objects, because construct, pack and unpack use them without null
 * checks. ResourceManager.GetTDRData relies on new() followed by construct.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// One shop commodity: its id (the id of the thing it sells), texts, prices, sale tags (bits of SaleTagType),
/// list visibility (bits of ItemVisibleTag), the things it packs, the return-back amounts and the gold-price unlock rules
/// (a level limit of 0 or an achievement level of -1 turns a rule off).
/// </summary>
public class Commodity : tsf4g_csharp_interface
{
	public int iID;
	/// <summary>
	/// A 16-byte buffer; pack allows at most 15 characters before the 0.
	/// </summary>
	public byte[] szName;	//[16]
	/// <summary>
	/// A 255-byte buffer, so at most 254 characters plus the 0.
	/// </summary>
	public byte[] szDesc;	//[255]
	public int iGoldPrice;
	public int iTrophyPrice;
	public uint dwSaleTag;
	public int iItemListVisibleTag;
	/// <summary>
	/// Always exactly five entries on the wire, whether used or not. The count 5 is fixed in the
	/// constructor, construct, pack and unpack, so changing it means changing all four.
	/// </summary>
	public PackedItem[] astItems;	//[5]
	public int iRetBackGold;
	public int iRetBackTrophy;
	public int iRetBackLuckPoint;
	public int iGoldLevelLimit;
	public int iGoldAchievementID;
	public int iGoldAchievementLevel;
	public int iGoldGameFinishNumLimit;

	public Commodity()
	{
		szName = new byte[16];
		szDesc = new byte[255];
		astItems = new PackedItem[5];
		// Each slot needs its own object, since construct, pack and unpack call methods on every
		// one.
		for (int i = 0; i < 5; i++) { astItems[i] = new PackedItem(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		iID = 0;
		System.Array.Clear(szName, 0, szName.Length);
		System.Array.Clear(szDesc, 0, szDesc.Length);
		iGoldPrice = 0;
		iTrophyPrice = 0;
		dwSaleTag = 0;
		iItemListVisibleTag = 0;
		// A failing nested construct returns at once, leaving the later fields with their previous
		// values.
		for (int i = 0; i < 5; i++) { iRet = astItems[i].construct(); if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; } }
		iRetBackGold = 0;
		iRetBackTrophy = 0;
		iRetBackLuckPoint = 0;
		iGoldLevelLimit = 0;
		iGoldAchievementID = 0;
		// With iGoldLevelLimit at 0 and this at -1, a freshly constructed row has both of those
		// gold-price rules off.
		iGoldAchievementLevel = -1;
		iGoldGameFinishNumLimit = 0;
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

		// The field order here must match unpack exactly; nothing on the wire names the fields.
		iRet = destBuf.writeInt32(iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szName = destBuf.getUsedSize();
		// A hole for the name size, filled after the characters. For example, "Car" writes 3 bytes
		// and the 0, then size 4 at iSizePos_szName, 8 bytes in all.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szName = TdrTypeUtil.cstrlen(szName);
		if (16 <= iLen_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iLen_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szName + 1), iSizePos_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szDesc = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szDesc = TdrTypeUtil.cstrlen(szDesc);
		// Checked against the array length of 255, so the size written, at most 255, passes the
		// length check in unpack.
		if (255 <= iLen_szDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szDesc, iLen_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szDesc + 1), iSizePos_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSaleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iItemListVisibleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Each PackedItem writes itself at the current position with the cutVer already normalized
		// above.
		for (int i_astItems = 0; i_astItems < 5; i_astItems++)
		{
			iRet = astItems[i_astItems].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// The seven int32 values that follow have no size prefix, so they take 28 bytes after the
		// last item.
		iRet = destBuf.writeInt32(iRetBackGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRetBackTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRetBackLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iGoldGameFinishNumLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	/// <summary>
	/// A failure part-way leaves the fields read so far overwritten and the rest as they were;
	/// GetTDRData then returns no rows at all.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readInt32(ref iID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// For example, a size of 17 fails before any character is read, either as a short buffer
		// or as too big for the 16-byte array; a size of 0 fails as too small.
		if ((int)iSize_szName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szName > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// For example, a size of 4 over "Car" and a 0 passes, while a size of 4 over "Cars" fails
		// here because its last byte is not 0.
		if (0 != szName[iSize_szName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szName) + 1 != (int)iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szDesc = 0;
		iRet = srcBuf.readUInt32(ref iSize_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szDesc > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szDesc > szDesc.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szDesc, (int)iSize_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szDesc[iSize_szDesc - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szDesc) + 1 != (int)iSize_szDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readInt32(ref iGoldPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iTrophyPrice);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSaleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iItemListVisibleTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Reads all five entries in order, with the same cutVer, as pack wrote them.
		for (int i_astItems = 0; i_astItems < 5; i_astItems++)
		{
			iRet = astItems[i_astItems].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readInt32(ref iRetBackGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRetBackTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRetBackLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A signed read, so the -1 that turns off the achievement rule comes back unchanged.
		iRet = srcBuf.readInt32(ref iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iGoldGameFinishNumLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
