/*
 * Carries the match award reply: a PromptInfo, a DataVersion for the mail, and a counted list of
 * AwardInfo entries. On the wire the list is a one-byte count followed by that many entries; the
 * count is capped at MAX_MAIL_ATTACH_AWARD_NUM, the size of the preallocated array. Both methods
 * refuse a cutVer below 26.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Match award reply: the mail the award came in and the awards granted.
/// </summary>
public class CSResTakeMatchAwardPara
{
	public PromptInfo stResultInfo;
	public DataVersion stMailVersion;
	public byte bAttachAwardNum;
	public AwardInfo[] astAttachAward;	//[O/C](referto bAttachAwardNum)

	public CSResTakeMatchAwardPara()
	{
		stResultInfo = new PromptInfo();
		stMailVersion = new DataVersion();
		// Every slot is created up front because unpack fills astAttachAward[i] in place.
		astAttachAward = new AwardInfo[ProtocolMacros.MAX_MAIL_ATTACH_AWARD_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_MAIL_ATTACH_AWARD_NUM; i++) { astAttachAward[i] = new AwardInfo(); }
	}

	/// <summary>
	/// With BASEVERSION 26, a caller passing cutVer 25 gets TDR_ERR_CUTVER_TOO_SMALL from both pack
	/// and unpack, while 26 to 136 pass through unchanged.
	/// </summary>
	public static readonly uint BASEVERSION = 26;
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

		iRet = stMailVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAttachAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The check follows the count write, so an oversize count fails after writeUInt8 has been
		// called; a count of 0 packs no awards and ends the message.
		if (ProtocolMacros.MAX_MAIL_ATTACH_AWARD_NUM < bAttachAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAttachAwardNum; i++)
		{
			iRet = astAttachAward[i].pack(ref destBuf, cutVer);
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

		iRet = stMailVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bAttachAwardNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Bounding the received count before the loop keeps i inside astAttachAward; entries past
		// it keep older contents.
		if (ProtocolMacros.MAX_MAIL_ATTACH_AWARD_NUM < bAttachAwardNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bAttachAwardNum; i++)
		{
			iRet = astAttachAward[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
