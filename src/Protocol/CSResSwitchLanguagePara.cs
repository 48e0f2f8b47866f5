/*
 * Carries the language switch reply: a PromptInfo, two single bytes and a CDNFileInfo block,
 * packed and unpacked in that order, with the caller's normalized cutVer passed to both nested
 * structs.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Language switch reply: the language now set and the language config to fetch when bNeedUpdateCfg
/// is 1.
/// </summary>
public class CSResSwitchLanguagePara
{
	public PromptInfo stResultInfo;
	public byte bCurLanguage;
	public byte bNeedUpdateCfg;
	public CDNFileInfo stCDNFileInfo;

	public CSResSwitchLanguagePara()
	{
		stResultInfo = new PromptInfo();
		// stCDNFileInfo is always allocated and always serialized, whatever bNeedUpdateCfg holds;
		// nothing here skips it when the flag is 0.
		stCDNFileInfo = new CDNFileInfo();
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

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bCurLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bNeedUpdateCfg goes out as one raw byte; these methods do not check its value.
		iRet = destBuf.writeUInt8(bNeedUpdateCfg);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stCDNFileInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// cutVer 0 or any value above 136 becomes 136; BASEVERSION 1 means every normalized value
		// is accepted.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCurLanguage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNeedUpdateCfg);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A failure inside stCDNFileInfo.unpack is returned unchanged, after bCurLanguage and
		// bNeedUpdateCfg have already been overwritten.
		iRet = stCDNFileInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
