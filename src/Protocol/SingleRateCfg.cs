/*
 * Describes one rated round: star and logic type bytes, a union of logic settings chosen by
 * bLogicType, a formation, an NPC car level and an energy cost, win and end condition sets, two
 * award lists and a goal text of up to 127 characters. Each method visits the fields in the same
 * order, and nested structs are constructed, packed or unpacked through their own methods with the
 * same cutVer. The union needs its selector passed in, so bLogicType is always handled just before
 * stLogicDetail. Any failure returns at once and leaves later fields untouched.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One rate (round) of a station: its rule, conditions and awards.
/// </summary>
public class SingleRateCfg
{
	public byte bRateStar;
	public byte bLogicType;
	/// <summary>
	/// This field is packed and unpacked by passing bLogicType, so the selector must be set before
	/// pack and is read before unpack.
	/// </summary>
	public LogicCfgUnion stLogicDetail;	//select by bLogicType
	public uint dwFormationID;
	public byte bNPCCarLevel;
	public ushort wEnergyCost;
	public JudgeConds stWinConds;
	public JudgeConds stEndConds;
	public StationAwardArray stFirstReachAwards;
	public StationAwardArray stClearAwards;
	public byte[] szGoalDesc;	//[128]

	public SingleRateCfg()
	{
		stLogicDetail = new LogicCfgUnion();
		stWinConds = new JudgeConds();
		stEndConds = new JudgeConds();
		stFirstReachAwards = new StationAwardArray();
		stClearAwards = new StationAwardArray();
		szGoalDesc = new byte[128];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bRateStar = 0;
		bLogicType = 0;
		// The union is reset for selector 0, the value just assigned to bLogicType.
		iRet = stLogicDetail.construct(bLogicType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		dwFormationID = 0;
		bNPCCarLevel = 0;
		wEnergyCost = 0;
		iRet = stWinConds.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stEndConds.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stFirstReachAwards.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stClearAwards.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Only the first byte is zeroed, which empties the goal text.
		szGoalDesc[0] = 0;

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

		iRet = destBuf.writeUInt8(bRateStar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The selector goes on the wire ahead of the union, so unpack can read it before decoding
		// stLogicDetail.
		iRet = destBuf.writeUInt8(bLogicType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stLogicDetail.pack(bLogicType, ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFormationID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bNPCCarLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wEnergyCost);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The two condition sets and the two award lists follow in a fixed order: win, end,
		// first-reach, clear. unpack reads them in that same order.
		iRet = stWinConds.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stEndConds.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stFirstReachAwards.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClearAwards.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szGoalDesc: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		// Four bytes are held for the size and later overwritten at iSizePos with the text length
		// plus one; e.g. a 10-character goal gives 11.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szGoalDesc);
		// The goal array holds 128 bytes, so 127 characters is the most that still leaves room for
		// the 0.
		if (iStrLen >= 128) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szGoalDesc, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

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

		iRet = srcBuf.readUInt8(ref bRateStar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLogicType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Uses the bLogicType just read from srcBuf, so the union is decoded as the member the
		// writer chose.
		iRet = stLogicDetail.unpack(bLogicType, ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFormationID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNPCCarLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wEnergyCost);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stWinConds.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stEndConds.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stFirstReachAwards.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClearAwards.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The size prefix must fit both in the unread bytes and in the 128-byte array, and must be
		// at least 1; e.g. a prefix of 129 fails with TDR_ERR_STR_LEN_TOO_BIG.
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szGoalDesc.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szGoalDesc, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Rejects a text whose last counted byte is not 0 or that holds an earlier 0.
		if (0 != szGoalDesc[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szGoalDesc) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
