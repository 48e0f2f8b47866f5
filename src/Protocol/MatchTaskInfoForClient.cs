/*
 * Serializes a match task entry as two single bytes, bIsOpen and bPackageStage, followed by a
 * nested TaskInfo that handles its own layout. The same normalized cutVer is handed to TaskInfo.
 * construct resets both bytes before resetting the task.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One match task: whether it is open, its package stage and its state.
/// </summary>
public class MatchTaskInfoForClient
{
	public byte bIsOpen;
	public byte bPackageStage;
	/// <summary>
	/// Created once in the constructor; construct, pack and unpack all work on this same instance.
	/// </summary>
	public TaskInfo stTaskInfo;

	public MatchTaskInfoForClient()
	{
		stTaskInfo = new TaskInfo();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bIsOpen = 0;
		bPackageStage = 0;
		iRet = stTaskInfo.construct();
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

		// Both flags are written as raw bytes with no range check, so any value from 0 to 255 goes
		// out as it is.
		iRet = destBuf.writeUInt8(bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPackageStage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stTaskInfo.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bIsOpen);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPackageStage);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The task is read only after both bytes were read successfully, and its error, if any, is
		// passed back unchanged.
		iRet = stTaskInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
