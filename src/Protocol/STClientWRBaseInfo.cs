/*
 * Serializes seven fixed fields with no counts or optional parts: six unsigned 32-bit values
 * followed by one byte. construct zeroes them all, pack writes them in declaration order and
 * unpack reads them in that same order. Any change to the field list must therefore be made in
 * both methods.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// World ranking timing: server time, season start, update cycle and phase lengths.
/// </summary>
public class STClientWRBaseInfo
{
	public uint dwSvrTime;
	public uint dwBeginTime;
	public uint dwUpdateCycle;
	public uint dwPhase1Len;
	public uint dwPhase2Len;
	public uint dwPhase3Len;
	/// <summary>
	/// This is the only single-byte field, and it comes last in the layout, after the three phase
	/// lengths.
	/// </summary>
	public byte bPrioritized;

	public STClientWRBaseInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwSvrTime = 0;
		dwBeginTime = 0;
		dwUpdateCycle = 0;
		dwPhase1Len = 0;
		dwPhase2Len = 0;
		dwPhase3Len = 0;
		bPrioritized = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// 0 or any version above 136 is treated as 136. No field here depends on the version, so
		// cutVer only decides whether the call proceeds.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Each write returns at the first failure, leaving the later fields unwritten.
		iRet = destBuf.writeUInt32(dwSvrTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUpdateCycle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPhase1Len);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPhase2Len);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPhase3Len);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bPrioritized);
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

		// Reads in pack order. On a failed read, the fields before it are updated and those after
		// it keep their previous values.
		iRet = srcBuf.readUInt32(ref dwSvrTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUpdateCycle);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPhase1Len);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPhase2Len);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPhase3Len);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bPrioritized);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
