/*
 * Holds one cell's five signed 32-bit fields and moves them in and out of a TDR buffer: construct
 * zeroes them, pack writes them in declaration order, and unpack reads them back in that same
 * order, so a change to one method must be mirrored in the other.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One mobile cell the device sees.
/// </summary>
public class LBSCellInfo
{
	/// <summary>
	/// Wire order is iMcc, iMnc, iLac, iCellId, iRssi, four bytes each, so a packed cell takes 20
	/// bytes.
	/// </summary>
	public int iMcc;
	public int iMnc;
	public int iLac;
	public int iCellId;
	public int iRssi;

	public LBSCellInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		iMcc = 0;
		iMnc = 0;
		iLac = 0;
		iCellId = 0;
		iRssi = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above CURRVERSION becomes CURRVERSION: 0 and 200 both turn into 136,
		// while 50 stays 50; no field here depends on the version.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Each write returns at the first error, so the fields after the failing one are not
		// written.
		iRet = destBuf.writeInt32(iMcc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iMnc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iLac);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iCellId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iRssi);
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

		// Reads fill the fields in place and stop at the first error, so the fields after the
		// failing one are not read.
		iRet = srcBuf.readInt32(ref iMcc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iMnc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iLac);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iCellId);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iRssi);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
