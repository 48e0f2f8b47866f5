/*
 * Holds the part of a player's record that others can see, and moves it to and from the wire. pack
 * and unpack walk the members in one order: the id, two length-prefixed zero-terminated strings,
 * scalar stats and a fixed two-byte flag field. Three nested records follow, then four members
 * gated by version, three from 23 and one from 110. Each string goes out as a uint32 size covering
 * its characters plus the terminating 0, back-patched after the characters are written. unpack
 * checks that size against the buffer, the array and the terminator before keeping it. Both
 * methods return the first error met.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// What others can see of a player (the player's own full view).
/// </summary>
public class PlayerVisibleBaseInfo
{
	public PlayerID stID;
	/// <summary>
	/// Zero-terminated bytes in a 128-byte array. At most 127 characters fit, since pack needs room
	/// for the 0 and unpack refuses a size above 128.
	/// </summary>
	public byte[] szName;	//[128]
	/// <summary>
	/// Same layout as szName but with a 512-byte array, so at most 511 characters.
	/// </summary>
	public byte[] szPlayerPotraitURL;	//[512]
	public byte bGender;
	public byte bVipLevel;
	public ulong ullExp;
	public uint dwCurRacerID;
	public uint dwCurWeaponID;
	public uint dwSingleGameCount;
	public uint dwMaxSingleGameScore;
	public uint dwMaxSingleGameMileage;
	public uint dwMaxSingleGameScoreThisWeek;
	public uint dwMaxSingleGameScoreLastWeek;
	public uint dwMaxSingleGameScoreVehicleThisWeek;
	public uint dwWeekGoldCrownCount;
	public uint dwWeekSilverCrownCount;
	public uint dwWeekBronzeCrownCount;
	/// <summary>
	/// Two raw bytes, sent as they are with no size prefix or terminator.
	/// </summary>
	public byte[] szPrivacyFlag;	//[2]
	public AchievementArray stAchievementArray;
	public VehicleRefitArray stVehicleRefitDisplayInfo;
	public DFModeVisibleInfo stThisWeekDFModeVisibleInfo;
	/// <summary>
	/// The four members from here on go last on the wire and are skipped entirely when cutVer is
	/// older than their version.
	/// </summary>
	public PlayerMatchRecordArray stPlayerMatchRecordArray;	//from version 23
	public uint dwMatchHonor;	//from version 23
	public byte bMatchHonorTitleID;	//from version 23
	public uint dwLatestUnlockedStationID;	//from version 110

	/// <summary>
	/// Allocates the fixed-size arrays once. unpack reads into them, and their lengths set the
	/// limits it checks.
	/// </summary>
	public PlayerVisibleBaseInfo()
	{
		stID = new PlayerID();
		szName = new byte[128];
		szPlayerPotraitURL = new byte[512];
		szPrivacyFlag = new byte[2];
		stAchievementArray = new AchievementArray();
		stVehicleRefitDisplayInfo = new VehicleRefitArray();
		stThisWeekDFModeVisibleInfo = new DFModeVisibleInfo();
		stPlayerMatchRecordArray = new PlayerMatchRecordArray();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	public static readonly uint VERSION_stPlayerMatchRecordArray = 23;
	public static readonly uint VERSION_dwMatchHonor = 23;
	public static readonly uint VERSION_bMatchHonorTitleID = 23;
	public static readonly uint VERSION_dwLatestUnlockedStationID = 110;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		iRet = stID.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Only the first byte is cleared, which marks the name empty in the zero-terminated
		// encoding. pack then writes size 1 and a single 0.
		szName[0] = 0;
		szPlayerPotraitURL[0] = 0;
		bGender = 0;
		bVipLevel = 0;
		ullExp = 0;
		dwCurRacerID = 0;
		dwCurWeaponID = 0;
		dwSingleGameCount = 0;
		dwMaxSingleGameScore = 0;
		dwMaxSingleGameMileage = 0;
		dwMaxSingleGameScoreThisWeek = 0;
		dwMaxSingleGameScoreLastWeek = 0;
		dwMaxSingleGameScoreVehicleThisWeek = 0;
		dwWeekGoldCrownCount = 0;
		dwWeekSilverCrownCount = 0;
		dwWeekBronzeCrownCount = 0;
		// Unlike the strings, both flag bytes are cleared, because pack sends both bytes whatever
		// they hold.
		System.Array.Clear(szPrivacyFlag, 0, szPrivacyFlag.Length);
		iRet = stAchievementArray.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stVehicleRefitDisplayInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stThisWeekDFModeVisibleInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stPlayerMatchRecordArray.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		dwMatchHonor = 0;
		bMatchHonorTitleID = 0;
		dwLatestUnlockedStationID = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		int iSizePos = 0, iStrBegin = 0, iStrLen = 0;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stID.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szName: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		// Reserves the four size bytes while the length is still unknown. iSizePos marks them and
		// iStrBegin marks the first character, and the writeUInt32 at iSizePos below fills them in
		// once the string is out.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szName);
		// 127 characters is the most allowed, so characters plus terminator fit the 128 bytes that
		// unpack accepts.
		if (iStrLen >= 128) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size is the bytes written since iStrBegin. For the name abc that is 3 characters
		// plus the 0, so 4 goes into the reserved slot.
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Portrait string, using the same scheme as the name but with a 512-byte limit.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szPlayerPotraitURL);
		if (iStrLen >= 512) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szPlayerPotraitURL, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bGender);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Eight bytes; the only 64-bit value in the record.
		iRet = destBuf.writeUInt64(ullExp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSingleGameCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameMileage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreLastWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreVehicleThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWeekGoldCrownCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWeekSilverCrownCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWeekBronzeCrownCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Exactly two bytes with no prefix. unpack reads the same two bytes at the matching place.
		iRet = destBuf.writeCString(szPrivacyFlag, 2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stAchievementArray.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stVehicleRefitDisplayInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stThisWeekDFModeVisibleInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Example: cutVer 50 writes the match-record array, dwMatchHonor and bMatchHonorTitleID
		// but not dwLatestUnlockedStationID. cutVer 22 writes none of the four, and cutVer 0 means
		// 136 and writes all four.
		if (VERSION_stPlayerMatchRecordArray <= cutVer)
		{
			iRet = stPlayerMatchRecordArray.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwMatchHonor <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwMatchHonor);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_bMatchHonorTitleID <= cutVer)
		{
			iRet = destBuf.writeUInt8(bMatchHonorTitleID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwLatestUnlockedStationID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwLatestUnlockedStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		uint uSize = 0;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stID.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Size prefix of the name, counting the terminating 0.
		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Three guards run before reading. The size may not exceed the bytes left in srcBuf, may
		// not exceed the 128-byte array, and may not be 0, because even an empty name carries its
		// 0.
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte read must be 0, and cstrlen of the array must be exactly the size minus 1.
		// A size of 4 holding ab, 0, 0 gives cstrlen 2, and 2 + 1 is not 4, so it fails with
		// TDR_ERR_STR_LEN_CONFLICT.
		if (0 != szName[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szName) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// Portrait string, checked the same way against its 512-byte array.
		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szPlayerPotraitURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPlayerPotraitURL, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szPlayerPotraitURL[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szPlayerPotraitURL) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt8(ref bGender);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt64(ref ullExp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSingleGameCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameMileage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreLastWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreVehicleThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWeekGoldCrownCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWeekSilverCrownCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWeekBronzeCrownCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Fixed two bytes, matching writeCString(szPrivacyFlag, 2) in pack.
		iRet = srcBuf.readCString(ref szPrivacyFlag, 2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stAchievementArray.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stVehicleRefitDisplayInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stThisWeekDFModeVisibleInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// With cutVer under 23 none of the gated members is read, and each keeps its earlier
		// value, so reader and writer must use the same cutVer.
		if (VERSION_stPlayerMatchRecordArray <= cutVer)
		{
			iRet = stPlayerMatchRecordArray.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwMatchHonor <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwMatchHonor);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_bMatchHonorTitleID <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bMatchHonorTitleID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Read only from version 110 and last in the record, so a cutVer below 110 stops before
		// these four bytes.
		if (VERSION_dwLatestUnlockedStationID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwLatestUnlockedStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
