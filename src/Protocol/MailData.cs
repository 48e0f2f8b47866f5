using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The body of a mail, selected by MailContent.bType (ENMMAILTYPE).
/// </summary>
public class MailData
{
	public STSystemMsgInfo stSTSystemMsgInfo;	//selector ENMMAILTYPE.EMT_SYSTEM_MSG
	public STStrangerMsgInfo stSTStrangerMsgInfo;	//selector ENMMAILTYPE.EMT_STRANGER_MSG
	/// <summary>
	/// This selector must differ from EMT_SYSTEM_MSG and EMT_STRANGER_MSG, or pack and unpack take
	/// the earlier branch and never reach this member.
	/// </summary>
	public MatchResultInfo stMatchResultInfo;	//selector ProtocolMacros.EMT_MATCH_RESULT
	public PVPMatchMailInfo stPVPMatchMailInfo;	//selector ENMMAILTYPE.EMT_PVP_MATCH_INFO

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Creates the member that the selector names if it is not there yet and returns it; null for a
	/// selector that names no member.
	/// </summary>
	public object select(long selector)
	{
		// Only the named member is created; members from earlier selections are kept.
		if ((long)(ENMMAILTYPE.EMT_SYSTEM_MSG) == selector) { if (null == stSTSystemMsgInfo) { stSTSystemMsgInfo = new STSystemMsgInfo(); } return stSTSystemMsgInfo; }
		if ((long)(ENMMAILTYPE.EMT_STRANGER_MSG) == selector) { if (null == stSTStrangerMsgInfo) { stSTStrangerMsgInfo = new STStrangerMsgInfo(); } return stSTStrangerMsgInfo; }
		if ((long)(ProtocolMacros.EMT_MATCH_RESULT) == selector) { if (null == stMatchResultInfo) { stMatchResultInfo = new MatchResultInfo(); } return stMatchResultInfo; }
		if ((long)(ENMMAILTYPE.EMT_PVP_MATCH_INFO) == selector) { if (null == stPVPMatchMailInfo) { stPVPMatchMailInfo = new PVPMatchMailInfo(); } return stPVPMatchMailInfo; }
		return null;
	}

	public TdrError.ErrorType construct(long selector)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// These are separate checks; an unknown selector resets nothing and returns TDR_NO_ERROR.
		if ((long)(ENMMAILTYPE.EMT_SYSTEM_MSG) == selector) { iRet = ((STSystemMsgInfo)select(selector)).construct(); }
		if ((long)(ENMMAILTYPE.EMT_STRANGER_MSG) == selector) { iRet = ((STStrangerMsgInfo)select(selector)).construct(); }
		if ((long)(ProtocolMacros.EMT_MATCH_RESULT) == selector) { iRet = ((MatchResultInfo)select(selector)).construct(); }
		if ((long)(ENMMAILTYPE.EMT_PVP_MATCH_INFO) == selector) { iRet = ((PVPMatchMailInfo)select(selector)).construct(); }

		return iRet;
	}

	/// <summary>
	/// The selector is not written here; MailContent writes bType before calling this, and unpack
	/// must get that same value.
	/// </summary>
	public TdrError.ErrorType pack(long selector, ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ENMMAILTYPE.EMT_SYSTEM_MSG) == selector)
		{
			// A member never set is created by select and packed with its default field values.
			iRet = ((STSystemMsgInfo)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(ENMMAILTYPE.EMT_STRANGER_MSG) == selector)
		{
			iRet = ((STStrangerMsgInfo)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(ProtocolMacros.EMT_MATCH_RESULT) == selector)
		{
			iRet = ((MatchResultInfo)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(ENMMAILTYPE.EMT_PVP_MATCH_INFO) == selector)
		{
			iRet = ((PVPMatchMailInfo)select(selector)).pack(ref destBuf, cutVer);
		}

		return iRet;
	}

	/// <summary>
	/// An unknown selector reads nothing and returns success, so the next field is read from the
	/// same position.
	/// </summary>
	public TdrError.ErrorType unpack(long selector, ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ENMMAILTYPE.EMT_SYSTEM_MSG) == selector)
		{
			// Reading fills the member select returns, creating it if needed; other members keep
			// what they held.
			iRet = ((STSystemMsgInfo)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(ENMMAILTYPE.EMT_STRANGER_MSG) == selector)
		{
			iRet = ((STStrangerMsgInfo)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(ProtocolMacros.EMT_MATCH_RESULT) == selector)
		{
			iRet = ((MatchResultInfo)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(ENMMAILTYPE.EMT_PVP_MATCH_INFO) == selector)
		{
			iRet = ((PVPMatchMailInfo)select(selector)).unpack(ref srcBuf, cutVer);
		}

		return iRet;
	}
}
}
