/*
 * Serialises a counted list: one byte gives how many leading entries of the preallocated
 * astClientTaskInfo array follow. pack and unpack walk only that many entries, each handled by the
 * ClientTaskInfo pack or unpack with the same cut version. Counts above
 * MAX_PLAYER_TASK_IN_LIST_NUM are rejected in both directions.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Task list request: a count byte, then the tasks the client knows (at most
/// MAX_PLAYER_TASK_IN_LIST_NUM).
/// </summary>
public class CSReqGetTaskListPara
{
	/// <summary>
	/// Number of valid leading entries in astClientTaskInfo; it must not exceed
	/// MAX_PLAYER_TASK_IN_LIST_NUM for pack or unpack to succeed.
	/// </summary>
	public byte bClientTaskInfoNum;
	public ClientTaskInfo[] astClientTaskInfo;

	public CSReqGetTaskListPara()
	{
		// Every slot is filled here, so the loops never meet a null entry for any count up to the
		// maximum.
		astClientTaskInfo = new ClientTaskInfo[ProtocolMacros.MAX_PLAYER_TASK_IN_LIST_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_PLAYER_TASK_IN_LIST_NUM; i++) { astClientTaskInfo[i] = new ClientTaskInfo(); }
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

		iRet = destBuf.writeUInt8(bClientTaskInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is already in destBuf when this check returns
		// TDR_ERR_REFER_SURPASS_COUNT.
		if (ProtocolMacros.MAX_PLAYER_TASK_IN_LIST_NUM < bClientTaskInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Example: a count of 2 packs entries 0 and 1 only; entries from index 2 on stay out of
		// the message whatever they hold.
		for (int i = 0; i < bClientTaskInfoNum; i++)
		{
			iRet = astClientTaskInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bClientTaskInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bClientTaskInfoNum already holds the value read from the buffer when this rejects it;
		// entries at or beyond the count keep whatever they held before.
		if (ProtocolMacros.MAX_PLAYER_TASK_IN_LIST_NUM < bClientTaskInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bClientTaskInfoNum; i++)
		{
			// Each entry reads into the existing object, so the count must be trusted only after
			// this loop finishes without error.
			iRet = astClientTaskInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
