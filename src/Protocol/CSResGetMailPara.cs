/*
 * Serializes and deserializes the mail list reply: the result prompt, a type byte, a nested
 * DataVersion, a uint16 mail count and that many MailInfo entries, with unpack reading exactly
 * what pack writes. Both methods normalize the cut version, hand it to every nested struct and
 * stop at the first error code.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Mail list reply: the mails of one type and that type's current version.
/// </summary>
public class CSResGetMailPara
{
	public PromptInfo stResultInfo;
	public byte bType;
	public DataVersion stCurVersion;
	/// <summary>
	/// A ushort can hold up to 65535, but pack and unpack both reject any value above
	/// MAX_PLAYER_MAIL_NUM with TDR_ERR_REFER_SURPASS_COUNT.
	/// </summary>
	public ushort wNum;
	public MailInfo[] astMailInfo;	//[O/C](referto wNum)

	public CSResGetMailPara()
	{
		stResultInfo = new PromptInfo();
		stCurVersion = new DataVersion();
		// Pre-filling the array lets unpack reuse the objects. After a read only the first wNum
		// mails are current.
		astMailInfo = new MailInfo[ProtocolMacros.MAX_PLAYER_MAIL_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_PLAYER_MAIL_NUM; i++) { astMailInfo[i] = new MailInfo(); }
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

		iRet = destBuf.writeUInt8(bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The version struct sits between the type byte and the count, so unpack must read it in
		// the same position. Otherwise the count would be taken from the wrong bytes.
		iRet = stCurVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_PLAYER_MAIL_NUM < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astMailInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stCurVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This guards the loop index. A count beyond the array size would otherwise throw on
		// astMailInfo[i].
		if (ProtocolMacros.MAX_PLAYER_MAIL_NUM < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astMailInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
