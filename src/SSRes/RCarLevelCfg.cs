/*
 * Holds one car level row and moves it between memory and a Tdr byte buffer. The thirteen numeric
 * fields go first as a fixed 46-byte block of unsigned 32-bit values, single bytes and floats. The
 * three skill texts follow, each as a uint32 size, its characters and a 0. pack and unpack walk
 * all sixteen fields in the same order, and unpack checks each string size against the bytes left
 * and against the array made by the constructor.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A racing car at one refit level (levels run 0..N with no gap): cost, shown stats, bonuses and its special skill.
/// </summary>
public class RCarLevelCfg : tsf4g_csharp_interface
{
	public uint dwCarID;
	/// <summary>
	/// One unsigned byte, so levels run from 0 to 255.
	/// </summary>
	public byte bLevel;
	public uint dwUpgrateGold;
	public uint dwUpgrateTrophy;
	public float fSpeedShow;
	public float fAcclerateShow;
	public float fGasShow;
	public float fWeightShow;
	public float fChangeRoadSpeedShow;
	public uint dwExtraGoldRatio;
	public uint dwMilegeExtraScore;
	/// <summary>
	/// Also a single byte, so skill ids above 255 cannot be stored.
	/// </summary>
	public byte bSkillID;
	public uint dwSkillPara1;
	public byte[] szSkillName;	//[32]
	public byte[] szSkillDes;	//[256]
	public byte[] szSkillUnit;	//[16]

	/// <summary>
	/// The 32, 256 and 16 byte sizes set here are the limits unpack reads through GetLength(0),
	/// while pack repeats them as literals, so both must change together.
	/// </summary>
	public RCarLevelCfg()
	{
		szSkillName = new byte[32];
		szSkillDes = new byte[256];
		szSkillUnit = new byte[16];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		dwCarID = 0;
		bLevel = 0;
		dwUpgrateGold = 0;
		dwUpgrateTrophy = 0;
		fSpeedShow = 0;
		fAcclerateShow = 0;
		fGasShow = 0;
		fWeightShow = 0;
		fChangeRoadSpeedShow = 0;
		dwExtraGoldRatio = 0;
		dwMilegeExtraScore = 0;
		bSkillID = 0;
		dwSkillPara1 = 0;
		System.Array.Clear(szSkillName, 0, szSkillName.Length);
		System.Array.Clear(szSkillDes, 0, szSkillDes.Length);
		System.Array.Clear(szSkillUnit, 0, szSkillUnit.Length);
		return iRet;
	}
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0, or one above CURRVERSION, becomes CURRVERSION, which is 1; with
		// BASEVERSION also 1, the check below then passes.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Numeric fields are written in declaration order with no range checks; the two single
		// bytes keep the block at 46 bytes, since no padding is written.
		iRet = destBuf.writeUInt32(dwCarID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUpgrateGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUpgrateTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fSpeedShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fAcclerateShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fGasShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fWeightShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fChangeRoadSpeedShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwExtraGoldRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMilegeExtraScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSkillID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSkillPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szSkillName = destBuf.getUsedSize();
		// The size slot is skipped here and filled in later, so these 4 bytes are already reserved
		// if the length check below fails.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szSkillName = TdrTypeUtil.cstrlen(szSkillName);
		// Length 31 is the largest name that passes and is stored as size 32; length 32 returns
		// TDR_ERR_STR_LEN_TOO_BIG.
		if (32 <= iLen_szSkillName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szSkillName, iLen_szSkillName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size is written back at the offset saved before reserve, so it lands in front of the
		// characters it counts.
		iRet = destBuf.writeUInt32((uint)(iLen_szSkillName + 1), iSizePos_szSkillName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szSkillDes = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szSkillDes = TdrTypeUtil.cstrlen(szSkillDes);
		// The same rule applies at 256, so the description can have up to 255 characters.
		if (256 <= iLen_szSkillDes) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szSkillDes, iLen_szSkillDes);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szSkillDes + 1), iSizePos_szSkillDes);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szSkillUnit = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szSkillUnit = TdrTypeUtil.cstrlen(szSkillUnit);
		// Up to 15 characters are allowed; for example, a 3-character unit is stored as size 4 and
		// takes 8 bytes with its prefix.
		if (16 <= iLen_szSkillUnit) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szSkillUnit, iLen_szSkillUnit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szSkillUnit + 1), iSizePos_szSkillUnit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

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

		// Reads follow the writes in pack byte for byte; on a failed read, the fields already read
		// keep their new values and the rest keep what they held.
		iRet = srcBuf.readUInt32(ref dwCarID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUpgrateGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUpgrateTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fSpeedShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fAcclerateShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fGasShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fWeightShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fChangeRoadSpeedShow);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwExtraGoldRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMilegeExtraScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSkillID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSkillPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szSkillName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szSkillName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The checks run in this order: enough bytes are left, the size fits the array, and the
		// size covers at least the 0; a size of 0 fails with TDR_ERR_STR_LEN_TOO_SMALL.
		if ((int)iSize_szSkillName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szSkillName > szSkillName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szSkillName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szSkillName, (int)iSize_szSkillName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szSkillName[iSize_szSkillName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// An earlier 0 is rejected too: the bytes G, o, 0, d, 0 with size 5 end on 0, but their
		// text length is 2, and 2 + 1 is not 5.
		if (TdrTypeUtil.cstrlen(szSkillName) + 1 != (int)iSize_szSkillName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szSkillDes = 0;
		iRet = srcBuf.readUInt32(ref iSize_szSkillDes);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szSkillDes > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Sizes from 1 to 256 are accepted for the description.
		if ((int)iSize_szSkillDes > szSkillDes.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szSkillDes) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szSkillDes, (int)iSize_szSkillDes);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szSkillDes[iSize_szSkillDes - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szSkillDes) + 1 != (int)iSize_szSkillDes) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szSkillUnit = 0;
		iRet = srcBuf.readUInt32(ref iSize_szSkillUnit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szSkillUnit > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Sizes from 1 to 16 are accepted for the unit; 17 returns TDR_ERR_STR_LEN_TOO_BIG.
		if ((int)iSize_szSkillUnit > szSkillUnit.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szSkillUnit) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szSkillUnit, (int)iSize_szSkillUnit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szSkillUnit[iSize_szSkillUnit - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// Passing this last check means the whole record, 46 fixed bytes plus three prefixed
		// strings, has been read.
		if (TdrTypeUtil.cstrlen(szSkillUnit) + 1 != (int)iSize_szSkillUnit) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
