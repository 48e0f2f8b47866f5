/*
 * Describes a lottery as two flag bytes, a length-prefixed title string and two count-prefixed
 * arrays, one of awards and one of draw options. Both arrays are allocated at full size in the
 * constructor and reused. The count bytes bDisplayAwardNum and bDrawInfoNum say how many leading
 * entries pack writes and unpack fills, and each count is checked against its array size before
 * the loop runs.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One lottery: kind, whether open, title, the awards it shows and its draw options.
/// </summary>
public class LotteryInfo
{
	public byte bType;
	public byte bIsOpen;
	/// <summary>
	/// Holds 64 bytes including the terminating 0, so a packed title has at most 63 characters.
	/// </summary>
	public byte[] szTitle;	//[64]
	public byte bDisplayAwardNum;
	/// <summary>
	/// Only the first bDisplayAwardNum entries travel; the remaining entries are neither packed nor
	/// changed by unpack.
	/// </summary>
	public AwardInfo[] astDisplayAwardInfo;	//[20] referto bDisplayAwardNum
	public byte bDrawInfoNum;
	public LotteryDrawInfo[] astDrawInfo;	//[3] referto bDrawInfoNum

	public LotteryInfo()
	{
		szTitle = new byte[64];
		astDisplayAwardInfo = new AwardInfo[20];
		// Every slot gets an object up front, so pack and unpack can index any entry below the
		// count without a null check.
		for (int i = 0; i < 20; i++) { astDisplayAwardInfo[i] = new AwardInfo(); }
		astDrawInfo = new LotteryDrawInfo[3];
		for (int i = 0; i < 3; i++) { astDrawInfo[i] = new LotteryDrawInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bType = 0;
		bIsOpen = 0;
		szTitle[0] = 0;
		bDisplayAwardNum = 0;
		// Resets all 20 award slots and, below, all 3 draw slots, not only the counted ones, and
		// stops at the first element that reports an error.
		for (int i = 0; i < astDisplayAwardInfo.Length; i++)
		{
			iRet = astDisplayAwardInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		bDrawInfoNum = 0;
		for (int i = 0; i < astDrawInfo.Length; i++)
		{
			iRet = astDrawInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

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

		iRet = destBuf.writeUInt8(bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szTitle: a uint32 size (the characters plus the terminating 0), the characters, then the 0.
		iSizePos = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iStrBegin = destBuf.getUsedSize();
		iStrLen = TdrTypeUtil.cstrlen(szTitle);
		// A length of 64 or more is refused, so that the terminator still fits within the 64-byte
		// array.
		if (iStrLen >= 64) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szTitle, iStrLen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Example: the title 'H','i' writes size 3 followed by 'H','i',0, so the field occupies 7
		// bytes.
		iRet = destBuf.writeUInt32((uint)(destBuf.getUsedSize() - iStrBegin), iSizePos);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bDisplayAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte has already been written when this check fails, so a count above 20 is
		// left in the buffer when the error returns.
		if (20 < bDisplayAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDisplayAwardNum; i++)
		{
			iRet = astDisplayAwardInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bDrawInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The same rule holds for draw options: at most 3, with the count byte written ahead of
		// the check.
		if (3 < bDrawInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDrawInfoNum; i++)
		{
			iRet = astDrawInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)uSize > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// The size must fit both the bytes left and the 64-byte array, and must be at least 1 for
		// the terminator, so a size of 0 is refused.
		if ((int)uSize > szTitle.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > uSize) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szTitle, (int)uSize);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szTitle[uSize - 1] || (int)uSize != TdrTypeUtil.cstrlen(szTitle) + 1) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt8(ref bDisplayAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A received count over 20 is refused before any element is read, so the fixed array is
		// never indexed past its end.
		if (20 < bDisplayAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDisplayAwardNum; i++)
		{
			iRet = astDisplayAwardInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bDrawInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (3 < bDrawInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDrawInfoNum; i++)
		{
			iRet = astDrawInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
