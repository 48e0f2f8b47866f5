/*
 * Wraps a TaskInfo with an optional TaskDescInfo marked by a flag byte. The state is always
 * written first, then the flag, then the description only when the flag is 1. unpack reads in the
 * same order, so a reader consumes exactly what the writer produced for the same flag.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A task's state and, when the client lacks it, its description.
/// </summary>
public class TaskInfoForClient
{
	public TaskInfo stTaskInfo;
	public byte bHasDescInfo;
	public TaskDescInfo stDescInfo;	//present when bHasDescInfo is 1

	public TaskInfoForClient()
	{
		stTaskInfo = new TaskInfo();
		// The description object exists even when it is absent from the stream, so callers can
		// fill it before setting the flag.
		stDescInfo = new TaskDescInfo();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		iRet = stTaskInfo.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bHasDescInfo = 0;
		iRet = stDescInfo.construct();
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

		iRet = stTaskInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHasDescInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Only a flag of exactly 1 sends the description. A flag of 2 is written as 2 but followed
		// by nothing, and the reader then skips the description too.
		if (1 == bHasDescInfo)
		{
			iRet = stDescInfo.pack(ref destBuf, cutVer);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stTaskInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bHasDescInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// When the flag is not 1, stDescInfo keeps whatever an earlier unpack or construct left in
		// it.
		if (1 == bHasDescInfo)
		{
			iRet = stDescInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
