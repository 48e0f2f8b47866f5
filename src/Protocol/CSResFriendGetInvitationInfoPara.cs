/*
 * Holds the reply that lists invitation award entries and converts it to and from the TDR wire
 * format: the result prompt, a count byte, then that many FriendInvitationAwardInfo records. The
 * array has a fixed capacity of 10, which is used both to allocate it and to bound the count in
 * pack and unpack.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Invitation info reply: one entry per invitation award.
/// </summary>
public class CSResFriendGetInvitationInfoPara
{
	public PromptInfo stResultInfo;
	public byte bInfoNum;
	public FriendInvitationAwardInfo[] astFriendInvitationAwardInfo;	//[O/C](referto bInfoNum)

	public CSResFriendGetInvitationInfoPara()
	{
		stResultInfo = new PromptInfo();
		// Ten slots are allocated and filled so the unpack loop can call into each one directly;
		// the literal 10 here must match the bound checks below.
		astFriendInvitationAwardInfo = new FriendInvitationAwardInfo[10];
		for (int i = 0; i < 10; i++) { astFriendInvitationAwardInfo[i] = new FriendInvitationAwardInfo(); }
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

		iRet = destBuf.writeUInt8(bInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A bInfoNum of 11 or more fails with TDR_ERR_REFER_SURPASS_COUNT after the count byte is
		// written; a count of 0 writes no entries and succeeds.
		if (10 < bInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bInfoNum; i++)
		{
			iRet = astFriendInvitationAwardInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (10 < bInfoNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Each entry is unpacked into an existing slot; with bInfoNum 4, slots 0 to 3 are
		// refreshed and slots 4 to 9 are not read.
		for (int i = 0; i < bInfoNum; i++)
		{
			iRet = astFriendInvitationAwardInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
