/*
 * Carries a result prompt followed by five fixed-width numbers, with no counts or optional parts.
 * Its wire size is therefore the prompt's size plus 4+2+1+1+2 = 10 bytes. pack writes and unpack
 * reads the fields in declaration order, and both reject cut versions below 73.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Relay info reply: base time, gold cost, time bonuses and interval.
/// </summary>
public class CSResGetFriendRelayInfoPara
{
	public PromptInfo stResultInfo;
	public uint dwRelayBaseTime;
	public ushort wRelayGoldConsume;
	public byte bRelayVipTimeBuff;
	public byte bRelaySpecialCarTimeBuff;
	public ushort wRelayInterval;

	public CSResGetFriendRelayInfoPara()
	{
		stResultInfo = new PromptInfo();
	}

	public static readonly uint BASEVERSION = 73;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// E.g. cutVer 72 stays 72 and fails the BASEVERSION 73 check below; 0 and 500 both
		// normalize to 136 and pass.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwRelayBaseTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Two bytes wide, so the gold cost ranges from 0 to 65535.
		iRet = destBuf.writeUInt16(wRelayGoldConsume);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The two bonus fields are single bytes, each limited to 0 to 255, and they sit between
		// the gold cost and the interval on the wire.
		iRet = destBuf.writeUInt8(bRelayVipTimeBuff);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRelaySpecialCarTimeBuff);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wRelayInterval);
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

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwRelayBaseTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wRelayGoldConsume);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRelayVipTimeBuff);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRelaySpecialCarTimeBuff);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Final read: the caller gets the status of this read, or the first failure earlier in the
		// sequence.
		iRet = srcBuf.readUInt16(ref wRelayInterval);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
