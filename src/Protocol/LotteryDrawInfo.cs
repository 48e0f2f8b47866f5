/*
 * Describes one draw option as a byte count and three unsigned 32-bit costs, moving them through a
 * TDR buffer in declaration order; construct zeroes all four fields.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One way to draw a lottery: how many draws and what it costs in gold, trophies and luck points.
/// </summary>
public class LotteryDrawInfo
{
	/// <summary>
	/// One byte on the wire, so the draw count is limited to 0 through 255.
	/// </summary>
	public byte bDrawNum;
	public uint dwConsumeGold;
	public uint dwConsumeTrophy;
	public uint dwConsumeLuckPoint;

	public LotteryDrawInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bDrawNum = 0;
		dwConsumeGold = 0;
		dwConsumeTrophy = 0;
		dwConsumeLuckPoint = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above 136 becomes 136; no field here is skipped for lower versions.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// The layout is one byte followed by three four-byte costs, 13 bytes in all; unpack reads
		// the same sequence.
		iRet = destBuf.writeUInt8(bDrawNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumeTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumeLuckPoint);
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

		// Each read overwrites its field in place, and a failure returns at once, so an error
		// midway leaves a mix of new and old values.
		iRet = srcBuf.readUInt8(ref bDrawNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumeTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumeLuckPoint);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
