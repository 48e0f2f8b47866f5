/*
 * Serializes three optional parts, each preceded by a one-byte flag. A flag of 0 means only that
 * byte is written or read, and any other value means the part follows it. The parts are base info,
 * a board page and the player's entry, in that order. All three objects are created in the
 * constructor, so unpack can decode into them whichever flags arrive.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// World ranking data: base info, a board page and the player's own entry, each present when its
/// flag is not 0.
/// </summary>
public class STClientWRData
{
	public byte bFlag0;
	public STClientWRBaseInfo stBaseInfo;	//[C](0 != bFlag0)
	public byte bFlag1;
	public STClientWRBoard stBoard;	//[C](0 != bFlag1)
	public byte bFlag2;
	/// <summary>
	/// This entry is on the wire only when bFlag2 is not 0.
	/// </summary>
	public WRankItem stMe;	//[C](0 != bFlag2)

	public STClientWRData()
	{
		stBaseInfo = new STClientWRBaseInfo();
		stBoard = new STClientWRBoard();
		stMe = new WRankItem();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bFlag0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Any non-zero flag sends the part, not only 1. For flags 1, 0 and 2 the stream is 1, the
		// base info, 0, 2 and then the player's entry.
		if (0 != bFlag0)
		{
			iRet = stBaseInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bFlag1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (0 != bFlag1)
		{
			iRet = stBoard.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bFlag2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (0 != bFlag2)
		{
			iRet = stMe.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt8(ref bFlag0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// When bFlag0 is 0 nothing more is read for this part, so stBaseInfo keeps whatever it
		// held from an earlier call.
		if (0 != bFlag0)
		{
			iRet = stBaseInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bFlag1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (0 != bFlag1)
		{
			iRet = stBoard.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bFlag2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (0 != bFlag2)
		{
			// stMe is the last part. A failure here leaves the first two parts already decoded.
			iRet = stMe.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
