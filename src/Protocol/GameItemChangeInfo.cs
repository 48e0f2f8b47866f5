/*
 * Serializes one item-count change as three uint32 values, dwItemID, dwCurNum and dwUsedNum, in
 * that fixed order, and unpack reads them back the same way. construct zeroes them. Both pack and
 * unpack treat a cut version of 0 or anything above 136 as 136. The first buffer error ends the
 * call and is returned.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// An item count changed by the start of a game: current and used counts.
/// </summary>
public class GameItemChangeInfo
{
	public uint dwItemID;
	public uint dwCurNum;
	public uint dwUsedNum;

	public GameItemChangeInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwItemID = 0;
		dwCurNum = 0;
		dwUsedNum = 0;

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

		// Three 4-byte fields make a 12-byte record. Nothing here checks that dwUsedNum and
		// dwCurNum agree with each other.
		iRet = destBuf.writeUInt32(dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwUsedNum);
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

		// Reads stop at the first error, so a short buffer can leave only dwItemID updated.
		iRet = srcBuf.readUInt32(ref dwItemID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwUsedNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
