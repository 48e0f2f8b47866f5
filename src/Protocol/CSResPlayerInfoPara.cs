/*
 * Player info reply serialised as a fixed sequence that pack and unpack mirror: stPlayerBaseInfo,
 * a uint16 item count and its entries, a byte racer count and its entries, a byte VIP free item
 * count and that many uint32 IDs, the int32 iVipDiscount and uint32 dwVipEndTime, and finally a
 * byte weapon count and its entries. The weapon count and list appear only when the normalised cut
 * version is at least 75, so older peers exchange the same layout without that tail. Any error
 * stops at the failing field.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Player info reply: base info, items, racers, VIP data and, from version 75, weapons.
/// </summary>
public class CSResPlayerInfoPara
{
	public PlayerBaseInfo stPlayerBaseInfo;
	public ushort wItemNum;
	public ItemValueInfo[] astItemInfo;	//[O/C](referto wItemNum)
	public byte bRacerInfoNum;
	public RacerInfo[] astRacerInfo;	//[O/C](referto bRacerInfoNum)
	public byte bVipFreeItemNum;
	public uint[] VipFreeItemID;	//[O/C](referto bVipFreeItemNum)
	public int iVipDiscount;
	public uint dwVipEndTime;
	public byte bWeaponInfoNum;
	public WeaponInfo[] astWeaponInfo;	//[O/C](referto bWeaponInfoNum)

	public CSResPlayerInfoPara()
	{
		stPlayerBaseInfo = new PlayerBaseInfo();
		// Each array is allocated at its maximum size and, for object entries, filled with
		// instances, so unpack can decode straight into them; the count fields decide how many are
		// used.
		astItemInfo = new ItemValueInfo[ProtocolMacros.MAX_THING_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_THING_NUM; i++) { astItemInfo[i] = new ItemValueInfo(); }
		astRacerInfo = new RacerInfo[ProtocolMacros.MAX_RACER_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_RACER_NUM; i++) { astRacerInfo[i] = new RacerInfo(); }
		VipFreeItemID = new uint[ProtocolMacros.MAX_VIP_FREE_ITEM_NUM];
		astWeaponInfo = new WeaponInfo[ProtocolMacros.MAX_WEAPON_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_WEAPON_NUM; i++) { astWeaponInfo[i] = new WeaponInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// Fields added at version 75: a cutVer of 74 or lower leaves them out of the stream.
	/// </summary>
	public static readonly uint VERSION_bWeaponInfoNum = 75;
	public static readonly uint VERSION_astWeaponInfo = 75;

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

		iRet = stPlayerBaseInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A wItemNum above MAX_THING_NUM returns TDR_ERR_REFER_SURPASS_COUNT instead of indexing
		// past astItemInfo; 0 writes no entries.
		if (ProtocolMacros.MAX_THING_NUM < wItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wItemNum; i++)
		{
			iRet = astItemInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bRacerInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_RACER_NUM < bRacerInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bRacerInfoNum; i++)
		{
			iRet = astRacerInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bVipFreeItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// VIP free item IDs are plain uint32 values, not nested structures, so each is written
		// directly.
		if (ProtocolMacros.MAX_VIP_FREE_ITEM_NUM < bVipFreeItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bVipFreeItemNum; i++)
		{
			iRet = destBuf.writeUInt32(VipFreeItemID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeInt32(iVipDiscount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwVipEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Example: cutVer 0 is clamped to 136, which is at least 75, so the weapon count is
		// written; with cutVer 74 both weapon blocks are skipped and the output ends after
		// dwVipEndTime.
		if (VERSION_bWeaponInfoNum <= cutVer)
		{
			iRet = destBuf.writeUInt8(bWeaponInfoNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_astWeaponInfo <= cutVer)
		{
			// This bound check sits inside the version test, so with cutVer below 75 the weapon
			// count is neither checked nor sent.
			if (ProtocolMacros.MAX_WEAPON_NUM < bWeaponInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
			for (int i = 0; i < bWeaponInfoNum; i++)
			{
				iRet = astWeaponInfo[i].pack(ref destBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
			}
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

		iRet = stPlayerBaseInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_THING_NUM < wItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wItemNum; i++)
		{
			iRet = astItemInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bRacerInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_RACER_NUM < bRacerInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bRacerInfoNum; i++)
		{
			iRet = astRacerInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bVipFreeItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above MAX_VIP_FREE_ITEM_NUM fails before reading IDs into VipFreeItemID, which
		// has only that many slots.
		if (ProtocolMacros.MAX_VIP_FREE_ITEM_NUM < bVipFreeItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bVipFreeItemNum; i++)
		{
			iRet = srcBuf.readUInt32(ref VipFreeItemID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readInt32(ref iVipDiscount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwVipEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// When the peer's version predates the weapon fields, bWeaponInfoNum is reset to 0 so a
		// value left from an earlier unpack on the same object is not taken as a live count.
		if (VERSION_bWeaponInfoNum <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bWeaponInfoNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			bWeaponInfoNum = 0;
		}

		// Both weapon conditions use the same version, 75, so the count and the list are read
		// together or not at all.
		if (VERSION_astWeaponInfo <= cutVer)
		{
			if (ProtocolMacros.MAX_WEAPON_NUM < bWeaponInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
			for (int i = 0; i < bWeaponInfoNum; i++)
			{
				iRet = astWeaponInfo[i].unpack(ref srcBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
			}
		}

		return iRet;
	}
}
}
