/*
 * Carries four unsigned fields of mixed width and serializes them in declaration order: a 32-bit
 * speed-up, a 16-bit maximum speed, a 32-bit collision loss and a 16-bit collision speed loss;
 * construct zeroes all of them.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Settings of the nitro station rule.
/// </summary>
public class LogicNitro
{
	public uint dwNitroSpeedUp;
	/// <summary>
	/// Packed as two bytes, so it holds 0 to 65535.
	/// </summary>
	public ushort wMaxSpeed;
	public uint dwCollisionLose;
	/// <summary>
	/// Also two bytes wide, so the record takes 4 + 2 + 4 + 2 = 12 bytes.
	/// </summary>
	public ushort wCollisionLoseSpeed;

	public LogicNitro()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwNitroSpeedUp = 0;
		wMaxSpeed = 0;
		dwCollisionLose = 0;
		wCollisionLoseSpeed = 0;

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

		// The widths alternate, so a change of order or type here must be mirrored in unpack, or
		// every later field is read from the wrong offset.
		iRet = destBuf.writeUInt32(dwNitroSpeedUp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCollisionLose);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wCollisionLoseSpeed);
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

		// Reads stop at the first error and return it without reading the later fields.
		iRet = srcBuf.readUInt32(ref dwNitroSpeedUp);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCollisionLose);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wCollisionLoseSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
