/*
 * Serializes a friend entry whose body is a union chosen by bInfoType. pack writes the 32-bit
 * friend id and the one-byte type, then lets stData write the member that type selects. unpack
 * reads the type first and passes it to stData, so the matching member is decoded. The type must
 * therefore be set before packing, and it is read before the body.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One friend challenge entry: the friend, its kind and body.
/// </summary>
public class STFriendChallengeInfo
{
	public uint dwFriendUID;
	public byte bInfoType;
	public FriendChallengeInfoData stData;	//select by bInfoType

	public STFriendChallengeInfo()
	{
		stData = new FriendChallengeInfoData();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwFriendUID = 0;
		bInfoType = 0;
		// The union is reset for type 0, the value just assigned, so after construct it has the
		// shape that type 0 selects.
		iRet = stData.construct(bInfoType);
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

		iRet = destBuf.writeUInt32(dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bInfoType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stData.pack(bInfoType, ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwFriendUID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bInfoType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bInfoType has just been read from the buffer, so the body is decoded by the received
		// type, not by any value set earlier.
		iRet = stData.unpack(bInfoType, ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
