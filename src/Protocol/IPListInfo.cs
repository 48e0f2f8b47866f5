/*
 * Serializes a counted list of IPAddrInfo entries: a one-byte count bIPNum, then that many
 * entries, each packed or unpacked with the same cut version. The constructor fills all
 * MAX_WORLD_NUM slots, so the loops can index any slot below the limit without allocating.
 * construct changes nothing, so bIPNum and the entries keep their values.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A server address list of the login reply.
/// </summary>
public class IPListInfo
{
	public byte bIPNum;
	public IPAddrInfo[] astIPAddr;	//[O/C](referto bIPNum)

	public IPListInfo()
	{
		astIPAddr = new IPAddrInfo[ProtocolMacros.MAX_WORLD_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_WORLD_NUM; i++) { astIPAddr[i] = new IPAddrInfo(); }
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

		iRet = destBuf.writeUInt8(bIPNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is written before this check, so a count above MAX_WORLD_NUM leaves that
		// byte in the buffer when the error is returned.
		if (ProtocolMacros.MAX_WORLD_NUM < bIPNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bIPNum; i++)
		{
			iRet = astIPAddr[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bIPNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Slots at or past the new bIPNum are not touched and keep whatever an earlier unpack left
		// there.
		if (ProtocolMacros.MAX_WORLD_NUM < bIPNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bIPNum; i++)
		{
			iRet = astIPAddr[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
