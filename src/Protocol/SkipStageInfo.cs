/*
 * Holds six plain numeric fields about skipped stages: a count, a track index byte, an extra gas
 * ratio, starting gold and score, and a ushort show time. construct zeroes them. pack and unpack
 * move them in declaration order with fixed widths (uint32, uint8, uint32, uint32, uint32,
 * uint16), so the two methods must stay in step if a field is added.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Stages skipped at the start of a game and what the skip gives.
/// </summary>
public class SkipStageInfo
{
	public uint dwSkipStageNum;
	public byte bTrackIdx;
	public uint dwExtraGasRatio;
	public uint dwInitGold;
	public uint dwInitScore;
	public ushort wShowTime;

	public SkipStageInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwSkipStageNum = 0;
		bTrackIdx = 0;
		dwExtraGasRatio = 0;
		dwInitGold = 0;
		dwInitScore = 0;
		wShowTime = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or beyond 136 becomes 136; no field here is tied to a later version, so
		// the layout is the same for every accepted cutVer.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwSkipStageNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bTrackIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwExtraGasRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwInitGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwInitScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wShowTime);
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

		// Fields are read one at a time, so on a failed read the earlier fields already hold new
		// values and the later ones keep their old ones.
		iRet = srcBuf.readUInt32(ref dwSkipStageNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bTrackIdx);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwExtraGasRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwInitGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwInitScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wShowTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
