/*
 * Holds one invitation award record and converts it to and from the TDR wire form. construct
 * zeroes all four fields. pack writes them as uint8, uint16, uint32 and uint8 in declaration
 * order, and unpack reads them back in that same order, so the two must be changed together. Each
 * method returns the first error code from the buffer.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// An award for inviting friends: id, friends needed, trophies and state.
/// </summary>
public class FriendInvitationAwardInfo
{
	public byte bAwardID;
	public ushort wTgtFriendNum;
	public uint dwAwardTrophyNum;
	public byte bAwardStatus;

	public FriendInvitationAwardInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bAwardID = 0;
		wTgtFriendNum = 0;
		dwAwardTrophyNum = 0;
		bAwardStatus = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cut version of 0, or one above 136, is clamped to 136 before any field is written.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// The record takes 1 + 2 + 4 + 1 = 8 bytes. Their types limit wTgtFriendNum to 65535 and
		// bAwardStatus to 255.
		iRet = destBuf.writeUInt8(bAwardID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wTgtFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAwardTrophyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAwardStatus);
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

		// A short buffer stops the read partway, leaving earlier fields updated and later ones
		// unchanged.
		iRet = srcBuf.readUInt8(ref bAwardID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wTgtFriendNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAwardTrophyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bAwardStatus);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
