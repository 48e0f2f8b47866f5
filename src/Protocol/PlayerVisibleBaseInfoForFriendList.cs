/*
 * Holds one friend-list entry and converts it to and from a TDR byte buffer. pack writes the
 * fields in declaration order and unpack reads them back in the same order, so the two must change
 * together. Nested structures are packed and unpacked by their own methods with the same cutVer.
 * Two things decide which bytes are on the wire: the flag byte, which controls the last-week
 * block, and the cut version, which controls the station field. Build an instance with the
 * constructor first, because construct and pack index into the arrays it allocates.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// What the friend list shows of a friend.
/// </summary>
public class PlayerVisibleBaseInfoForFriendList
{
	public uint dwUID;
	/// <summary>
	/// Zero-terminated text. pack allows at most 127 characters before the 0, and unpack accepts a
	/// wire size of 1 to 128 bytes including the 0.
	/// </summary>
	public byte[] szName;	//[128]
	/// <summary>
	/// Zero-terminated like szName, with room for 511 characters plus the 0.
	/// </summary>
	public byte[] szPlayerPotraitURL;	//[512]
	public byte bGender;
	public byte bLanguage;
	public byte bVipLevel;
	public uint dwCurRacerID;
	public uint dwMaxSingleGameScoreThisWeek;
	public uint dwMaxSingleGameScoreLastWeek;
	public uint dwMaxSingleGameScoreVehicleThisWeek;
	/// <summary>
	/// Travels as exactly two raw bytes, with no size prefix and no terminator check, unlike the
	/// two text fields.
	/// </summary>
	public byte[] szPrivacyFlag;	//[2]
	public PlayerDailyReportData stYesPlayerDailyReportData;
	public DFModeVisibleInfo stThisWeekDFModeVisibleInfo;
	/// <summary>
	/// Only the value 1 puts stLastWeekDFModeVisibleInfo on the wire. Any other value writes just
	/// this byte.
	/// </summary>
	public byte bHasLastWeekDFModeVisibleInfo;
	public DFModeVisibleInfo stLastWeekDFModeVisibleInfo;	//present when bHasLastWeekDFModeVisibleInfo is 1
	public uint dwLatestUnlockedStationID;	//from version 110

	/// <summary>
	/// Allocates the fixed-size arrays and the three nested objects. The other methods use these
	/// without checking for null.
	/// </summary>
	public PlayerVisibleBaseInfoForFriendList()
	{
		szName = new byte[128];
		szPlayerPotraitURL = new byte[512];
		szPrivacyFlag = new byte[2];
		stYesPlayerDailyReportData = new PlayerDailyReportData();
		stThisWeekDFModeVisibleInfo = new DFModeVisibleInfo();
		stLastWeekDFModeVisibleInfo = new DFModeVisibleInfo();
	}

	/// <summary>
	/// cutVer bounds. A cutVer of 0 or anything above CURRVERSION becomes CURRVERSION, and a field
	/// tagged with a VERSION_ constant is packed only when cutVer reaches that value.
	/// </summary>
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	public static readonly uint VERSION_dwLatestUnlockedStationID = 110;

	/// <summary>
	/// Zeroes every field and resets each nested object through its own construct. It returns at
	/// the first nested error, so fields after that point keep their old values.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwUID = 0;
		// Only the first byte is zeroed, which is enough for cstrlen to see an empty string. The
		// remaining bytes keep their old contents.
		szName[0] = 0;
		szPlayerPotraitURL[0] = 0;
		bGender = 0;
		bLanguage = 0;
		bVipLevel = 0;
		dwCurRacerID = 0;
		dwMaxSingleGameScoreThisWeek = 0;
		dwMaxSingleGameScoreLastWeek = 0;
		dwMaxSingleGameScoreVehicleThisWeek = 0;
		// Cleared in full because these bytes are sent raw at a fixed length, so any stale byte
		// would go out on the wire.
		System.Array.Clear(szPrivacyFlag, 0, szPrivacyFlag.Length);
		iRet = stYesPlayerDailyReportData.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stThisWeekDFModeVisibleInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bHasLastWeekDFModeVisibleInfo = 0;
		iRet = stLastWeekDFModeVisibleInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		dwLatestUnlockedStationID = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		int iSizePos = 0, iStrBegin = 0, iStrLen = 0;

		// Example: a cutVer of 0 or 200 becomes 136, while 120 stays 120 and still includes the
		// station field.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szName: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		// The 4-byte size slot is reserved before the string is written, because the size is known
		// only afterwards. Its offset is kept in iSizePos for the back-fill.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szName);
		// Refusing 128 or more characters keeps the packed size, characters plus the 0, within the
		// 128 bytes unpack accepts. For example, a 3-character name packs as size 4, then three
		// bytes, then 0.
		if (iStrLen >= 128) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Back-fills the reserved slot with the number of bytes written since iStrBegin, which is
		// the characters plus the terminator.
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The portrait URL uses the same pattern of size, bytes and terminator as szName, with a
		// 512-byte limit.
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

		iRet = destBuf.writeUInt8(bLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreLastWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreVehicleThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeCString(szPrivacyFlag, 2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Passing cutVer down keeps the nested structures' versioned fields in line with this
		// record's layout.
		iRet = stYesPlayerDailyReportData.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stThisWeekDFModeVisibleInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHasLastWeekDFModeVisibleInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The test is for 1, not for nonzero, so a flag of 2 is sent but the block is not. unpack
		// applies the same test, so the two stay in step.
		if (1 == bHasLastWeekDFModeVisibleInfo)
		{
			iRet = stLastWeekDFModeVisibleInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Example: with cutVer 109 this 4-byte field is left out. The reader must then also unpack
		// with a cutVer below 110, or it would take the following 4 bytes as the station ID.
		if (VERSION_dwLatestUnlockedStationID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwLatestUnlockedStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	/// <summary>
	/// Reads the fields in the order pack writes them, overwriting this instance in place. It
	/// returns at the first error, and the fields read before that point have already been
	/// replaced.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		uint uSize = 0;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Before any string bytes are copied, the size must fit the remaining input, fit the
		// array, and count at least the terminator byte.
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// After reading, the last byte must be 0 and no earlier 0 may appear. For example, size 4
		// with bytes a, 0, b, 0 gives cstrlen 1, and 1 + 1 does not equal 4, so the data is
		// refused.
		if (0 != szName[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szName) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The same checks apply to the URL, bounded by its 512-byte array.
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szPlayerPotraitURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPlayerPotraitURL, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szPlayerPotraitURL[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szPlayerPotraitURL) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt8(ref bGender);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreLastWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreVehicleThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Reads exactly two bytes with no size prefix, matching pack.
		iRet = srcBuf.readCString(ref szPrivacyFlag, 2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stYesPlayerDailyReportData.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stThisWeekDFModeVisibleInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The flag is stored before it is tested, so it keeps whatever value arrived, including
		// values other than 0 and 1.
		iRet = srcBuf.readUInt8(ref bHasLastWeekDFModeVisibleInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (1 == bHasLastWeekDFModeVisibleInfo)
		{
			iRet = stLastWeekDFModeVisibleInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// This uses the same threshold as pack, because nothing in the data itself marks whether
		// the field is present.
		if (VERSION_dwLatestUnlockedStationID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwLatestUnlockedStationID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
