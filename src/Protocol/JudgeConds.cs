/*
 * Serializes up to six JudgeCond records behind a one-byte count. The constructor allocates all
 * six slots. construct sets the count to zero and resets every slot, while pack and unpack touch
 * only the first bCondNum. Each child gets the same normalized cut version, and the first error
 * from any child is returned.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Counted list of station conditions.
/// </summary>
public class JudgeConds
{
	public byte bCondNum;
	public JudgeCond[] astConds;	//[6] referto bCondNum

	public JudgeConds()
	{
		astConds = new JudgeCond[6];
		for (int i = 0; i < 6; i++) { astConds[i] = new JudgeCond(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bCondNum = 0;
		for (int i = 0; i < astConds.Length; i++)
		{
			iRet = astConds[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bCondNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is already written when a count above 6 is rejected. With 6 conditions,
		// the record is 1 + 6 × 6 = 37 bytes.
		if (6 < bCondNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bCondNum; i++)
		{
			iRet = astConds[i].pack(ref destBuf, cutVer);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt8(ref bCondNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count of 7 or more read from input is refused before any slot is touched. Slots past a
		// smaller count keep their old contents.
		if (6 < bCondNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bCondNum; i++)
		{
			iRet = astConds[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
