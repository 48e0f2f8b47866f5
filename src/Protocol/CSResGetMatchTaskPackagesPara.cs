/*
 * Serializes and deserializes the star race task packages reply: the result prompt, a one-byte
 * task count and that many MatchTaskInfoForClient entries. pack and unpack share the field order,
 * normalize the cut version the same way and pass it to each nested entry. Either method returns
 * the first non-success code at once.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Star race task packages reply: the tasks of all package stages.
/// </summary>
public class CSResGetMatchTaskPackagesPara
{
	public PromptInfo stResultInfo;
	/// <summary>
	/// This count is limited to MAX_CLIENT_MATCH_TASK_NUM. pack and unpack both return
	/// TDR_ERR_REFER_SURPASS_COUNT above it.
	/// </summary>
	public byte bTaskNum;
	public MatchTaskInfoForClient[] astTaskList;	//[O/C](referto bTaskNum)

	public CSResGetMatchTaskPackagesPara()
	{
		stResultInfo = new PromptInfo();
		astTaskList = new MatchTaskInfoForClient[ProtocolMacros.MAX_CLIENT_MATCH_TASK_NUM];
		// Every task slot is created up front. unpack overwrites only the first bTeamNum-style
		// count of them, here bTaskNum, and leaves the rest unchanged.
		for (int i = 0; i < ProtocolMacros.MAX_CLIENT_MATCH_TASK_NUM; i++) { astTaskList[i] = new MatchTaskInfoForClient(); }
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

		iRet = destBuf.writeUInt8(bTaskNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_CLIENT_MATCH_TASK_NUM < bTaskNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bTaskNum; i++)
		{
			iRet = astTaskList[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bTaskNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This check runs before the loop, so an oversized count from the wire fails without
		// indexing past astTaskList.
		if (ProtocolMacros.MAX_CLIENT_MATCH_TASK_NUM < bTaskNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bTaskNum; i++)
		{
			iRet = astTaskList[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
