/*
 * Serializes the start-game request field by field, with two counted uint arrays and a run of
 * trailing fields that appear only when the normalized cutVer reaches their VERSION_ constant.
 * Pack skips a gated field entirely below its version, and unpack then reads nothing for it and
 * sets it to 0, so both sides must use the same cutVer to agree on the byte layout.
 * dwDFModeEventVersion sits between gated fields but has no gate, so it is always present. Every
 * call stops at the first non-success code from the buffer.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Start game request. Fields tied to later features follow their messages' versions: match 24,
/// PVP match 42, friend relay 71, stations 110.
/// </summary>
public class CSReqStartGamePara
{
	public uint dwClientTime;
	public byte bVipLevel;
	public uint dwVehicleID;
	public uint dwRacerID;
	public ushort wSequence;
	public byte bGameMode;
	public byte bWeaponNum;
	/// <summary>
	/// Fixed-size array of MAX_WEAPON_NUM_ONE_GAME entries; only the first bWeaponNum are sent or
	/// filled.
	/// </summary>
	public uint[] WeaponIDArray;
	public byte bUseItemNum;
	/// <summary>
	/// Sized MAX_START_GAME_USE_ITEM_NUM; bUseItemNum chooses how many leading entries are
	/// serialized.
	/// </summary>
	public uint[] UseItemID;
	public uint dwChallengeFriendUID;
	public uint dwMatchID;
	public uint dwPVPMatchID;
	public uint dwFriendIDofRelay;
	public uint dwDFModeEventVersion;
	public ushort wStartStationID;
	public byte bStartRateID;
	public uint dwStationCfgVersion;
	public uint dwStationBaseFormationVersion;
	public uint dwStationFormationVersion;

	public CSReqStartGamePara()
	{
		// Both arrays are allocated once here at their maximum size and reused by every pack and
		// unpack.
		WeaponIDArray = new uint[ProtocolMacros.MAX_WEAPON_NUM_ONE_GAME];
		UseItemID = new uint[ProtocolMacros.MAX_START_GAME_USE_ITEM_NUM];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// Minimum cutVer at which each field below is on the wire; the five station fields share 110,
	/// so they appear or vanish together.
	/// </summary>
	public static readonly uint VERSION_dwMatchID = 24;
	public static readonly uint VERSION_dwPVPMatchID = 42;
	public static readonly uint VERSION_dwFriendIDofRelay = 71;
	public static readonly uint VERSION_wStartStationID = 110;
	public static readonly uint VERSION_bStartRateID = 110;
	public static readonly uint VERSION_dwStationCfgVersion = 110;
	public static readonly uint VERSION_dwStationBaseFormationVersion = 110;
	public static readonly uint VERSION_dwStationFormationVersion = 110;

	/// <summary>
	/// Does nothing beyond returning TDR_NO_ERROR; all fields keep their current values.
	/// </summary>
	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 136 becomes 136, which includes every gated field; a cutVer of
		// 50, for example, is kept and drives the gates below.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwClientTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wSequence);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bGameMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bWeaponNum is a byte, so it can be set as high as 255, but the check below limits it to
		// the array size.
		iRet = destBuf.writeUInt8(bWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is written before the bound check, so a bWeaponNum above the maximum
		// returns TDR_ERR_REFER_SURPASS_COUNT with that byte already in destBuf.
		if (ProtocolMacros.MAX_WEAPON_NUM_ONE_GAME < bWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// For bWeaponNum 3 this writes WeaponIDArray[0] to [2]; slots past the count are not sent,
		// and a count of zero writes no entries.
		for (int i = 0; i < bWeaponNum; i++)
		{
			iRet = destBuf.writeUInt32(WeaponIDArray[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bUseItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Same rule as the weapon list, checked against MAX_START_GAME_USE_ITEM_NUM.
		if (ProtocolMacros.MAX_START_GAME_USE_ITEM_NUM < bUseItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bUseItemNum; i++)
		{
			iRet = destBuf.writeUInt32(UseItemID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwChallengeFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// With cutVer 50, dwMatchID (24) and dwPVPMatchID (42) are written, dwFriendIDofRelay (71)
		// and all station fields (110) are skipped, and dwDFModeEventVersion still goes out
		// between them.
		if (VERSION_dwMatchID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwPVPMatchID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwPVPMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwFriendIDofRelay <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwFriendIDofRelay);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Ungated, so it is written at every cutVer, after whichever of the three ID fields above
		// were included.
		iRet = destBuf.writeUInt32(dwDFModeEventVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (VERSION_wStartStationID <= cutVer)
		{
			iRet = destBuf.writeUInt16(wStartStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_bStartRateID <= cutVer)
		{
			iRet = destBuf.writeUInt8(bStartRateID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwStationCfgVersion <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwStationCfgVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwStationBaseFormationVersion <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwStationBaseFormationVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwStationFormationVersion <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwStationFormationVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
	/// <summary>
	/// Must be called with the cutVer the sender packed with. A message packed at 42 but read at
	/// 136 would take dwDFModeEventVersion's bytes as dwFriendIDofRelay.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwClientTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wSequence);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bGameMode);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bWeaponNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Rejecting an oversized count here keeps the loop below from indexing past WeaponIDArray.
		if (ProtocolMacros.MAX_WEAPON_NUM_ONE_GAME < bWeaponNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Entries at or beyond bWeaponNum keep whatever they held before this call; they are not
		// cleared.
		for (int i = 0; i < bWeaponNum; i++)
		{
			iRet = srcBuf.readUInt32(ref WeaponIDArray[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bUseItemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Same guard for UseItemID, against MAX_START_GAME_USE_ITEM_NUM.
		if (ProtocolMacros.MAX_START_GAME_USE_ITEM_NUM < bUseItemNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bUseItemNum; i++)
		{
			iRet = srcBuf.readUInt32(ref UseItemID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwChallengeFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// For a cutVer below 24 nothing is read for dwMatchID and it is zeroed, so a value from an
		// earlier unpack on this object cannot survive.
		if (VERSION_dwMatchID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwMatchID = 0;
		}

		if (VERSION_dwPVPMatchID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwPVPMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwPVPMatchID = 0;
		}

		if (VERSION_dwFriendIDofRelay <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwFriendIDofRelay);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwFriendIDofRelay = 0;
		}

		// Read unconditionally, mirroring pack; its position in the stream depends on which of the
		// three ID fields above were present.
		iRet = srcBuf.readUInt32(ref dwDFModeEventVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The five station fields are read only at cutVer 110 or above; for anything lower each is
		// zeroed and no bytes are consumed.
		if (VERSION_wStartStationID <= cutVer)
		{
			iRet = srcBuf.readUInt16(ref wStartStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			wStartStationID = 0;
		}

		if (VERSION_bStartRateID <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bStartRateID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			bStartRateID = 0;
		}

		if (VERSION_dwStationCfgVersion <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwStationCfgVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwStationCfgVersion = 0;
		}

		if (VERSION_dwStationBaseFormationVersion <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwStationBaseFormationVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwStationBaseFormationVersion = 0;
		}

		if (VERSION_dwStationFormationVersion <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwStationFormationVersion);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwStationFormationVersion = 0;
		}

		// Success here means every field the normalized cutVer includes was read.
		return iRet;
	}
}
}
