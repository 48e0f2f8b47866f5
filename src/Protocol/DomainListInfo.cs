/*
 * Packs a one-byte domain count followed by that many DomainInfo records, each with the caller's
 * normalized cutVer. unpack reads the count, bounds it by MAX_WORLD_DOMAIN_NUM, then fills the
 * preallocated slots in order.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The server domain list of the login reply.
/// </summary>
public class DomainListInfo
{
	public byte bDomainNum;
	public DomainInfo[] astDomain;	//[O/C](referto bDomainNum)

	public DomainListInfo()
	{
		// Every slot is filled at construction, so the loops can call pack or unpack on any index
		// below the count.
		astDomain = new DomainInfo[ProtocolMacros.MAX_WORLD_DOMAIN_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_WORLD_DOMAIN_NUM; i++) { astDomain[i] = new DomainInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// construct changes no field, so bDomainNum and each DomainInfo keep their values.
	/// </summary>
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

		// The count is one byte, so at most 255 would fit, but the check below caps it at
		// MAX_WORLD_DOMAIN_NUM.
		iRet = destBuf.writeUInt8(bDomainNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is already in destBuf when this check fails; no domain is packed in that case.
		if (ProtocolMacros.MAX_WORLD_DOMAIN_NUM < bDomainNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDomainNum; i++)
		{
			iRet = astDomain[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bDomainNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count read from the stream above the array size fails before any domain is read. Slots
		// past the count keep their old strings.
		if (ProtocolMacros.MAX_WORLD_DOMAIN_NUM < bDomainNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bDomainNum; i++)
		{
			iRet = astDomain[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
