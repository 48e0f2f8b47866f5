/*
 * Writes and reads a batch mail-delete request through TDR buffers in a fixed order: one type
 * byte, a two-byte count, then one mail version record per counted mail. pack and unpack normalize
 * the cut version the same way and return the first error any step reports. The array is filled at
 * construction, so unpack overwrites existing records in place.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Batch mail delete: mail type, a uint16 count, then that many mail versions (at most
/// MAX_PLAYER_MAIL_NUM).
/// </summary>
public class CSReqDeleteMailBatchPara
{
	public byte bType;
	public ushort wNum;
	/// <summary>
	/// Always MAX_PLAYER_MAIL_NUM long; only the first wNum entries go on the wire.
	/// </summary>
	public DataVersion[] astMailVersion;

	public CSReqDeleteMailBatchPara()
	{
		astMailVersion = new DataVersion[ProtocolMacros.MAX_PLAYER_MAIL_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_PLAYER_MAIL_NUM; i++) { astMailVersion[i] = new DataVersion(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or above 136 selects the current layout, so 0 and 200 both become
		// 136, while 100 is kept and passed to each record.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_PLAYER_MAIL_NUM < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astMailVersion[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Checked before the loop indexes the array, so a received count above the capacity
		// returns an error; entries past wNum keep their old contents.
		if (ProtocolMacros.MAX_PLAYER_MAIL_NUM < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astMailVersion[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
