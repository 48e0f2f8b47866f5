/*
 * Bundles a player's list entry, a position record and a one-byte message count, and packs or
 * unpacks them in that order by delegating to the nested types' own methods with the same cutVer.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A nearby player: what the list shows, the distance, and messages left to send.
/// </summary>
public class LBSPlayerDetail
{
	public PlayerVisibleBaseInfoForLbsList stPlayerVisibleBaseInfoForLbsList;
	public LBSPlayerPos stLBSPlayerPos;
	/// <summary>
	/// Written as one unsigned byte, so it ranges from 0 to 255.
	/// </summary>
	public byte bRemainSendMsgNum;

	public LBSPlayerDetail()
	{
		// Both nested objects are created here, so construct, pack and unpack can call into them
		// without null checks.
		stPlayerVisibleBaseInfoForLbsList = new PlayerVisibleBaseInfoForLbsList();
		stLBSPlayerPos = new LBSPlayerPos();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// The nested records are reset first; the first nested error is returned at once and
		// leaves bRemainSendMsgNum unchanged.
		iRet = stPlayerVisibleBaseInfoForLbsList.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = stLBSPlayerPos.construct();
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		bRemainSendMsgNum = 0;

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

		// The cutVer handed down has already been adjusted, so the nested types see a value from 1
		// to CURRVERSION.
		iRet = stPlayerVisibleBaseInfoForLbsList.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stLBSPlayerPos.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte comes after both nested records, so unpack must read it last.
		iRet = destBuf.writeUInt8(bRemainSendMsgNum);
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

		iRet = stPlayerVisibleBaseInfoForLbsList.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stLBSPlayerPos.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRemainSendMsgNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
