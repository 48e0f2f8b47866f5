/*
 * Serializes and deserializes the icon info reply with the TDR buffer classes. pack writes the
 * result prompt, a one-byte count and that many icon contents, and unpack reads them back in the
 * same order into this object's fields. Both methods clamp the cut version first and return the
 * first non-success code they meet.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Icon info reply: one content per icon type.
/// </summary>
public class CSResGetIconInfoPara
{
	public PromptInfo stResultInfo;
	public byte bContentNum;
	public STIconContent[] astIconContent;	//[O/C](referto bContentNum)

	public CSResGetIconInfoPara()
	{
		stResultInfo = new PromptInfo();
		// Every slot is created up front, so unpack fills existing objects in place. After a read
		// only the first bContentNum entries are current, and later slots keep whatever they held
		// before.
		astIconContent = new STIconContent[ProtocolMacros.MAX_ICON_CONTENT_TYPES];
		for (int i = 0; i < ProtocolMacros.MAX_ICON_CONTENT_TYPES; i++) { astIconContent[i] = new STIconContent(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0 or one above CURRVERSION means the newest layout. For example, 0 and
		// 200 both become 136.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bContentNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_ICON_CONTENT_TYPES < bContentNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bContentNum; i++)
		{
			iRet = astIconContent[i].pack(ref destBuf, cutVer);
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

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bContentNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Without this check, a count above the array length would index past astIconContent in
		// the loop below.
		if (ProtocolMacros.MAX_ICON_CONTENT_TYPES < bContentNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bContentNum; i++)
		{
			iRet = astIconContent[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
