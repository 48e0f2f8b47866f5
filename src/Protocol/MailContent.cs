/*
 * Serializes a mail as its kind byte, then a count-prefixed list of up to five attached awards,
 * then the body whose member is chosen by that same kind. Pack and unpack both pass bType to
 * MailData, so the kind must be written and read before the body for unpack to know which member
 * to fill.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A mail's kind (ENMMAILTYPE), attached awards and body.
/// </summary>
public class MailContent
{
	public byte bType;
	public byte bAttachAwardNum;
	public AwardInfo[] astAttachAward;	//[5] referto bAttachAwardNum
	/// <summary>
	/// Holds a member for each mail kind, but only the member that bType names is constructed,
	/// packed or unpacked.
	/// </summary>
	public MailData stData;	//select by bType

	public MailContent()
	{
		astAttachAward = new AwardInfo[5];
		for (int i = 0; i < 5; i++) { astAttachAward[i] = new AwardInfo(); }
		stData = new MailData();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bType = 0;
		bAttachAwardNum = 0;
		for (int i = 0; i < astAttachAward.Length; i++)
		{
			iRet = astAttachAward[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		// Runs after bType has been reset to 0, so only a member selected by kind 0 is reset; a
		// kind that names no member leaves the body untouched.
		iRet = stData.construct(bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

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

		iRet = destBuf.writeUInt8(bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAttachAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// As with the other arrays, the count byte has already been written when a count above 5
		// is refused.
		if (5 < bAttachAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAttachAwardNum; i++)
		{
			iRet = astAttachAward[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// A bType that names no body member writes nothing here, so such a mail ends right after
		// its awards.
		iRet = stData.pack(bType, ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bAttachAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (5 < bAttachAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAttachAwardNum; i++)
		{
			iRet = astAttachAward[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Because bType was read above, the body can be read into the matching member, which is
		// created on demand if it is not there yet.
		iRet = stData.unpack(bType, ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
