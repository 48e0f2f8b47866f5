/*
 * Serializes a counted list of up to 100 32-bit values followed by three 16-bit counters. The
 * layout is the count byte, bParamNum values, then wPickGemNum, wDropGemNum and wDropN2ONum. pack
 * and unpack walk it in that same order and return on the first error code that is not
 * TDR_NO_ERROR.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Station mode figures of a race: one value per ENMCONDPARAMTYPE, and gems and nitro lost.
/// </summary>
public class StationStatData
{
	public byte bParamNum;
	/// <summary>
	/// Only the first bParamNum entries are sent. For example, with bParamNum 3 the code writes
	/// three uint values (12 bytes) and ignores indices 3 to 99.
	/// </summary>
	public uint[] StationParam;	//[100] referto bParamNum
	public ushort wPickGemNum;
	public ushort wDropGemNum;
	public ushort wDropN2ONum;

	public StationStatData()
	{
		StationParam = new uint[100];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bParamNum = 0;
		// Clears all 100 slots, not just the counted ones, so values from an earlier unpack do not
		// linger.
		System.Array.Clear(StationParam, 0, StationParam.Length);
		wPickGemNum = 0;
		wDropGemNum = 0;
		wDropN2ONum = 0;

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

		iRet = destBuf.writeUInt8(bParamNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte can reach 255, so any value above 100 is refused here, and by then the
		// count byte is already in the buffer.
		if (100 < bParamNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bParamNum; i++)
		{
			iRet = destBuf.writeUInt32(StationParam[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt16(wPickGemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wDropGemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wDropN2ONum);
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

		iRet = srcBuf.readUInt8(ref bParamNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (100 < bParamNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Slots at and after bParamNum keep what they held before this call.
		for (int i = 0; i < bParamNum; i++)
		{
			iRet = srcBuf.readUInt32(ref StationParam[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt16(ref wPickGemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wDropGemNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wDropN2ONum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
