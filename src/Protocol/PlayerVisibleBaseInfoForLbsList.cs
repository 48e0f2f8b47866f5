/*
 * Holds one nearby-list entry and converts it to and from a TDR byte buffer, with fields in
 * declaration order. The name and portrait URL travel as a uint32 size, the characters, and a
 * terminating 0. pack fills in each size after writing the string. unpack rejects a size that
 * overruns the input or the array, or that disagrees with the string's real length. No field
 * depends on cutVer beyond its normalisation, so every accepted cut version gives the same layout.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// What the nearby list shows of a player.
/// </summary>
public class PlayerVisibleBaseInfoForLbsList
{
	public uint dwUID;
	/// <summary>
	/// Zero-terminated. pack allows at most 127 characters, and unpack accepts a wire size of 1 to
	/// 128 bytes including the 0.
	/// </summary>
	public byte[] szName;	//[128]
	/// <summary>
	/// Zero-terminated, with room for 511 characters plus the 0.
	/// </summary>
	public byte[] szPlayerPotraitURL;	//[512]
	public byte bGender;
	public byte bVipLevel;
	public uint dwMaxSingleGameScoreThisWeek;
	public uint dwMaxSingleGameScoreVehicleThisWeek;

	/// <summary>
	/// Allocates the two arrays that construct, pack and unpack index into. The numeric fields
	/// start at zero by default.
	/// </summary>
	public PlayerVisibleBaseInfoForLbsList()
	{
		szName = new byte[128];
		szPlayerPotraitURL = new byte[512];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Zeroes the numbers and the first byte of each text array, leaving the rest of each array
	/// unchanged. With no nested objects it always returns TDR_NO_ERROR.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwUID = 0;
		szName[0] = 0;
		szPlayerPotraitURL[0] = 0;
		bGender = 0;
		bVipLevel = 0;
		dwMaxSingleGameScoreThisWeek = 0;
		dwMaxSingleGameScoreVehicleThisWeek = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		int iSizePos = 0, iStrBegin = 0, iStrLen = 0;

		// Example: a cutVer of 0 or 500 is treated as 136. Because nothing here is versioned, the
		// chosen value does not change the output.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szName: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		// Reserves the size slot before writing, so it can be filled in once the string's byte
		// count is known.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szName);
		// Refusing 128 or more characters keeps the packed size within the 128 bytes unpack
		// accepts. For example, a 5-character name packs as size 6: five bytes plus the 0.
		if (iStrLen >= 128) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Writes the count of bytes since iStrBegin into the reserved slot at iSizePos.
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The URL follows the same reserve, write, terminate and back-fill steps, with a 512-byte
		// limit.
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

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSingleGameScoreVehicleThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}

	/// <summary>
	/// Reads the same field order as pack, overwriting this instance. It returns at the first
	/// error, with earlier fields already replaced.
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
		// The size must fit the remaining input and the array, and count at least the terminator,
		// before any bytes are copied.
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Rejects a string whose last byte is not 0 or that has an earlier 0. For example, size 3
		// with bytes x, 0, 0 gives cstrlen 1, and 1 + 1 is not 3.
		if (0 != szName[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szName) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szPlayerPotraitURL.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szPlayerPotraitURL, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The same terminator and length agreement is required for the URL.
		if (0 != szPlayerPotraitURL[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szPlayerPotraitURL) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt8(ref bGender);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bVipLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSingleGameScoreVehicleThisWeek);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
