/*
 * Moves a pair of uint32 values, a combo count and an energy amount, through the TDR buffers,
 * always in that order. construct sets both to 0. pack and unpack treat a cutVer of 0 or above
 * CURRVERSION as CURRVERSION and return TDR_ERR_CUTVER_TOO_SMALL below BASEVERSION.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Energy given once a combo reaches a count.
/// </summary>
public class AddPowerComboCfg
{
	public uint dwComboNum;
	public uint dwPowerValue;

	public AddPowerComboCfg()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwComboNum = 0;
		dwPowerValue = 0;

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

		iRet = destBuf.writeUInt32(dwComboNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPowerValue);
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

		// If the second read fails, dwComboNum already holds the new value while dwPowerValue
		// keeps its old one.
		iRet = srcBuf.readUInt32(ref dwComboNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPowerValue);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
