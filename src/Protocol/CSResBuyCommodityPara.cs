/*
 * Serializes a commodity purchase reply as a nested PromptInfo, six 32-bit values, a counted list
 * of ItemValueInfo entries and three trailing fields that exist only from certain cut versions.
 * Unpack reads in pack's order, zeroes each gated field the normalized cutVer leaves out, and
 * bounds the item count so the pre-built array is never indexed past its end. Both sides must use
 * the same cutVer, since it alone decides whether the trailing fields occupy bytes.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Commodity purchase reply: the balances after the purchase and the items it added.
/// </summary>
public class CSResBuyCommodityPara
{
	public PromptInfo stResultInfo;
	public uint dwCommodityID;
	public uint dwRemainGold;
	public uint dwConsumedTrophy;
	public uint dwRemainTrophy;
	public uint dwRemainLuckPoint;
	public uint dwCurTire;
	/// <summary>
	/// Count of leading astItemDBInfo entries that go on the wire; a value above
	/// MAX_ITEM_NUM_PER_COMMODITY makes pack and unpack fail.
	/// </summary>
	public byte bUpdateItemNum;
	public ItemValueInfo[] astItemDBInfo;	//[O/C](referto bUpdateItemNum)
	public uint dwCurStationKey;
	public uint dwCurEnergy;
	public byte bRemainBuyEnergyNum;

	public CSResBuyCommodityPara()
	{
		stResultInfo = new PromptInfo();
		astItemDBInfo = new ItemValueInfo[ProtocolMacros.MAX_ITEM_NUM_PER_COMMODITY];
		// Every slot gets an instance up front, because unpack calls unpack on astItemDBInfo[i] in
		// place and would throw on a null entry.
		for (int i = 0; i < ProtocolMacros.MAX_ITEM_NUM_PER_COMMODITY; i++) { astItemDBInfo[i] = new ItemValueInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// For cutVer 115, only dwCurStationKey (110) is written and read; the two energy fields (118)
	/// are left out.
	/// </summary>
	public static readonly uint VERSION_dwCurStationKey = 110;
	public static readonly uint VERSION_dwCurEnergy = 118;
	public static readonly uint VERSION_bRemainBuyEnergyNum = 118;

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

		// PromptInfo leads the message, so unpack must consume it with the same cutVer before it
		// reads dwCommodityID.
		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCommodityID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRemainGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumedTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRemainTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRemainLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurTire);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bUpdateItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Checked after the count byte is written, so an oversized count returns
		// TDR_ERR_REFER_SURPASS_COUNT with that byte already in destBuf.
		if (ProtocolMacros.MAX_ITEM_NUM_PER_COMMODITY < bUpdateItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// For bUpdateItemNum 2, this packs astItemDBInfo[0] and [1] with the outer cutVer; later
		// slots are ignored.
		for (int i = 0; i < bUpdateItemNum; i++)
		{
			iRet = astItemDBInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// cutVer 0 becomes 136 and includes all three trailing fields; a cutVer of 100 includes
		// none of them.
		if (VERSION_dwCurStationKey <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwCurStationKey);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwCurEnergy <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwCurEnergy);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_bRemainBuyEnergyNum <= cutVer)
		{
			iRet = destBuf.writeUInt8(bRemainBuyEnergyNum);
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

		iRet = srcBuf.readUInt32(ref dwCommodityID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRemainGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumedTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRemainTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRemainLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurTire);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bUpdateItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Stops before the loop when the received count exceeds the array length the constructor
		// set.
		if (ProtocolMacros.MAX_ITEM_NUM_PER_COMMODITY < bUpdateItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Slots at or past bUpdateItemNum keep their previous contents; they are neither cleared
		// nor read.
		for (int i = 0; i < bUpdateItemNum; i++)
		{
			iRet = astItemDBInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Below 110 the station key is not read and is set to 0, so a value left by an earlier
		// unpack on this object does not persist.
		if (VERSION_dwCurStationKey <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwCurStationKey);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwCurStationKey = 0;
		}

		if (VERSION_dwCurEnergy <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwCurEnergy);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwCurEnergy = 0;
		}

		// At cutVer 115, this branch and the energy branch above both zero their fields without
		// consuming bytes.
		if (VERSION_bRemainBuyEnergyNum <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bRemainBuyEnergyNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			bRemainBuyEnergyNum = 0;
		}

		return iRet;
	}
}
}
