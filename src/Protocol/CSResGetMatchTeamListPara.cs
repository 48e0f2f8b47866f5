/*
 * Serializes and deserializes the star race team list reply: the result prompt, a one-byte team
 * count and that many STMatchClientTeamRankItem entries. Entries are packed and unpacked by
 * ascending index, so index 0 on the wire stays index 0 after unpack, which keeps the order the
 * sender put them in.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Star race team list reply: the teams in rank order, first place first.
/// </summary>
public class CSResGetMatchTeamListPara
{
	public PromptInfo stResultInfo;
	/// <summary>
	/// This count is bounded by MAX_MATCH_TEAM_NUM, the same bound used for teams in the star race
	/// info reply. A value above it fails both pack and unpack.
	/// </summary>
	public byte bTeamNum;
	public STMatchClientTeamRankItem[] astTeamList;	//[O/C](referto bTeamNum)

	public CSResGetMatchTeamListPara()
	{
		stResultInfo = new PromptInfo();
		// The slots are allocated once, so unpack fills existing objects. Entries beyond bTeamNum
		// are not cleared.
		astTeamList = new STMatchClientTeamRankItem[ProtocolMacros.MAX_MATCH_TEAM_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_MATCH_TEAM_NUM; i++) { astTeamList[i] = new STMatchClientTeamRankItem(); }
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

		iRet = destBuf.writeUInt8(bTeamNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_MATCH_TEAM_NUM < bTeamNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bTeamNum; i++)
		{
			iRet = astTeamList[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bTeamNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This check stops a count above MAX_MATCH_TEAM_NUM before astTeamList[i] is indexed out
		// of range.
		if (ProtocolMacros.MAX_MATCH_TEAM_NUM < bTeamNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bTeamNum; i++)
		{
			iRet = astTeamList[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
