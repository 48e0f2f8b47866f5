/*
 * Serializes a full match description: an id, three length-prefixed strings held in fixed byte
 * arrays, a run of numeric fields, a nested MatchCondition and a one-byte count of MatchAwardInfo
 * ranks. pack and unpack visit the fields in the same order and pass the same normalized cutVer
 * down to the nested types. For each string, pack back-fills the size prefix once the text is
 * written, and unpack checks that prefix against the bytes left, the array size and the text's
 * terminator. Any failed step returns its TdrError at once.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One match (prix): times, rules, texts and awards.
/// </summary>
public class MatchInfo
{
	public uint dwID;
	/// <summary>
	/// Holds a 0-terminated byte string. With 36 bytes, at most 35 characters fit before the
	/// terminator.
	/// </summary>
	public byte[] szName;	//[36]
	public byte[] szDesc;	//[1024]
	public byte[] szConditionDesc;	//[512]
	public uint dwIconID;
	public byte bGamePlay;
	public uint dwBeginTime;
	public uint dwEndTime;
	public uint dwTotalPlayerNum;
	public byte bMaxPlayerNum;
	public short nRemainGameNum;
	public MatchCondition stMatchCondition;
	public byte bAwardRankNum;
	/// <summary>
	/// Only the first bAwardRankNum of the 10 ranks go on the wire.
	/// </summary>
	public MatchAwardInfo[] astMatchAwardInfo;	//[10] referto bAwardRankNum

	public MatchInfo()
	{
		szName = new byte[36];
		szDesc = new byte[1024];
		szConditionDesc = new byte[512];
		stMatchCondition = new MatchCondition();
		astMatchAwardInfo = new MatchAwardInfo[10];
		for (int i = 0; i < 10; i++) { astMatchAwardInfo[i] = new MatchAwardInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwID = 0;
		// Only the first byte is cleared, which makes each string empty for cstrlen. The bytes
		// after it keep their old contents but are not packed.
		szName[0] = 0;
		szDesc[0] = 0;
		szConditionDesc[0] = 0;
		dwIconID = 0;
		bGamePlay = 0;
		dwBeginTime = 0;
		dwEndTime = 0;
		dwTotalPlayerNum = 0;
		bMaxPlayerNum = 0;
		nRemainGameNum = 0;
		iRet = stMatchCondition.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bAwardRankNum = 0;
		for (int i = 0; i < astMatchAwardInfo.Length; i++)
		{
			iRet = astMatchAwardInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		// iSizePos marks where the size prefix goes and iStrBegin where the text starts. Both are
		// reused for each of the three strings.
		int iSizePos = 0, iStrBegin = 0, iStrLen = 0;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szName: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		// cstrlen counts the bytes before the first 0. A length of 36 or more leaves no room for
		// the terminator, so the string is refused.
		iStrLen = TdrTypeUtil.cstrlen(szName);
		if (iStrLen >= 36) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The prefix is filled in after the text is written. The size is the bytes used since
		// iStrBegin, so "abc" gives 3 characters plus the 0, written as 4 at iSizePos.
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szDesc);
		// These are the same steps as for szName, limited to 1023 characters by the 1024-byte
		// array.
		if (iStrLen >= 1024) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szDesc, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szConditionDesc);
		if (iStrLen >= 512) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szConditionDesc, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwIconID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bGamePlay);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTotalPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bMaxPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// nRemainGameNum is the only signed field here and goes out as a 16-bit signed value.
		iRet = destBuf.writeInt16(nRemainGameNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stMatchCondition.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAwardRankNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The rank count byte is already in the buffer when a count above 10 is refused.
		if (10 < bAwardRankNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAwardRankNum; i++)
		{
			iRet = astMatchAwardInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		// uSize is reused as the size prefix for all three strings.
		uint uSize = 0;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The checks run in this order: the prefix must not exceed the bytes left in the buffer,
		// must fit the 36-byte array, and must be at least 1 so the terminator has a place.
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte read must be 0 and no earlier 0 may appear. With uSize 4, "abc" plus 0
		// passes (3 + 1 = 4), while 'a', 0, 'c', 0 gives cstrlen 1 and fails.
		if (0 != szName[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szName) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)uSize > szDesc.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szDesc, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// These are the same checks as for szName, but against the 1024-byte description array.
		if (0 != szDesc[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szDesc) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Here the limit is the 512-byte condition text array.
		if ((int)uSize > szConditionDesc.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szConditionDesc, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szConditionDesc[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szConditionDesc) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt32(ref dwIconID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bGamePlay);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTotalPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bMaxPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt16(ref nRemainGameNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The nested condition reads its own fields and car id list with the same cutVer before
		// the award count is read.
		iRet = stMatchCondition.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bAwardRankNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This is checked before the loop, so a count above 10 stops the read before any rank is
		// touched. Slots past the count keep their old data.
		if (10 < bAwardRankNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAwardRankNum; i++)
		{
			iRet = astMatchAwardInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
