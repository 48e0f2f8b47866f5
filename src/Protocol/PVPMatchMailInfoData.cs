using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The body of a PVP match mail, selected by PVPMatchMailInfo.bType (0 own result, 2 outcome).
/// </summary>
public class PVPMatchMailInfoData
{
	public PVPMatchMailMyResultInfo stMyResultInfo;	//selector 0
	public PVPMatchMailResultInfo stMatchResultInfo;	//selector 2

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Creates the member that the selector names if it is not there yet and returns it; null for a
	/// selector that names no member.
	/// </summary>
	public object select(long selector)
	{
		if ((long)(0) == selector) { if (null == stMyResultInfo) { stMyResultInfo = new PVPMatchMailMyResultInfo(); } return stMyResultInfo; }
		if ((long)(2) == selector) { if (null == stMatchResultInfo) { stMatchResultInfo = new PVPMatchMailResultInfo(); } return stMatchResultInfo; }
		return null;
	}

	public TdrError.ErrorType construct(long selector)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if ((long)(0) == selector) { iRet = ((PVPMatchMailMyResultInfo)select(selector)).construct(); }
		if ((long)(2) == selector) { iRet = ((PVPMatchMailResultInfo)select(selector)).construct(); }

		return iRet;
	}

	public TdrError.ErrorType pack(long selector, ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(0) == selector)
		{
			iRet = ((PVPMatchMailMyResultInfo)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(2) == selector)
		{
			iRet = ((PVPMatchMailResultInfo)select(selector)).pack(ref destBuf, cutVer);
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(long selector, ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(0) == selector)
		{
			iRet = ((PVPMatchMailMyResultInfo)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(2) == selector)
		{
			iRet = ((PVPMatchMailResultInfo)select(selector)).unpack(ref srcBuf, cutVer);
		}

		return iRet;
	}
}
}
