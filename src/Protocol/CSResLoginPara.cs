/*
 * Encodes the login reply field by field in a fixed order. The order is: result prompt, player id,
 * a length-prefixed zero-terminated server info string, five 32-bit values, a 64-bit server time,
 * IP and domain lists, a counted array of CDN file entries and an optional world IP list. pack and
 * unpack walk this order exactly, so any field change must be made to both. The string's size
 * prefix is reserved first and filled in after the bytes are written. Both methods return the
 * first error reported by a write, read or nested call.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Login reply: the player id, login flags, versions, server time, server lists and the config
/// files to update.
/// </summary>
public class CSResLoginPara
{
	public PromptInfo stResultInfo;
	public PlayerID stPlayerID;
	public byte[] szSvrInfo;
	public uint dwFlag;
	public uint dwLoginCount;
	public uint dwClientCloseTag;
	public uint dwLatestVersionMajor;
	public uint dwLatestVersionMinor;
	public ulong ullServerTime;
	public byte bNeedUpdateIPList;
	public IPListInfo stIPListInfo;
	public DomainListInfo stDomainListInfo;
	public byte bNeedUpdateCDNFileNum;
	public CDNFileInfo[] astCDNFileInfo;	//[O/C](referto bNeedUpdateCDNFileNum)
	public byte bHasLoginSpecifiedWorldInfo;
	public IPListInfo stLoginSpecifiedWorldInfo;	//[C](1 == bHasLoginSpecifiedWorldInfo)

	public CSResLoginPara()
	{
		stResultInfo = new PromptInfo();
		stPlayerID = new PlayerID();
		// MAX_SVR_INFO_LEN bounds both directions: pack needs room for the terminator, and unpack
		// refuses any size larger than this array.
		szSvrInfo = new byte[ProtocolMacros.MAX_SVR_INFO_LEN];
		stIPListInfo = new IPListInfo();
		stDomainListInfo = new DomainListInfo();
		astCDNFileInfo = new CDNFileInfo[ProtocolMacros.MAX_CDN_FILE_NUM];
		// All MAX_CDN_FILE_NUM entries are built here so unpack can fill them in place. Entries
		// beyond bNeedUpdateCDNFileNum keep their earlier contents.
		for (int i = 0; i < ProtocolMacros.MAX_CDN_FILE_NUM; i++) { astCDNFileInfo[i] = new CDNFileInfo(); }
		stLoginSpecifiedWorldInfo = new IPListInfo();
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

		iRet = stPlayerID.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szSvrInfo = destBuf.getUsedSize();
		// Four bytes are held at iSizePos_szSvrInfo for the size, which is known only after the
		// string is measured.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szSvrInfo = TdrTypeUtil.cstrlen(szSvrInfo);
		// A length equal to MAX_SVR_INFO_LEN is refused too, because its size of length plus one
		// would exceed the array that unpack reads into.
		if (iLen_szSvrInfo >= ProtocolMacros.MAX_SVR_INFO_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szSvrInfo, iLen_szSvrInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// For the string abc, iLen is 3 and the value 4 is stored at the reserved position. The
		// result is a 4-byte size, three characters and one zero: 8 bytes in all.
		iRet = destBuf.writeUInt32((uint)(iLen_szSvrInfo + 1), iSizePos_szSvrInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLoginCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwClientCloseTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLatestVersionMajor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLatestVersionMinor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// ullServerTime takes eight bytes, while the five 32-bit values before it take four each.
		iRet = destBuf.writeUInt64(ullServerTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bNeedUpdateIPList);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stIPListInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stDomainListInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bNeedUpdateCDNFileNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count byte is already written when this check can fail. A count of 0 writes only
		// that byte.
		if (ProtocolMacros.MAX_CDN_FILE_NUM < bNeedUpdateCDNFileNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bNeedUpdateCDNFileNum; i++)
		{
			iRet = astCDNFileInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bHasLoginSpecifiedWorldInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Only the exact value 1 adds the world list. Any other value writes just the flag byte.
		if (1 == bHasLoginSpecifiedWorldInfo)
		{
			iRet = stLoginSpecifiedWorldInfo.pack(ref destBuf, cutVer);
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

		iRet = stPlayerID.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The size is read into a local first so it can be checked against the remaining buffer,
		// the array capacity and a minimum of 1 before any characters are copied.
		uint dwSize_szSvrInfo = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szSvrInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szSvrInfo > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szSvrInfo > (uint)szSvrInfo.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 is refused because even an empty string carries its terminator, so the
		// smallest valid size is 1.
		if (1 > dwSize_szSvrInfo) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		// The read is given dwSize_szSvrInfo as its length, and the check after it compares that
		// size with the string found. For example, size 4 with the bytes a, b, 0, 0 fails, because
		// cstrlen gives 2 and 2 plus 1 is not 4.
		iRet = srcBuf.readCString(ref szSvrInfo, (int)dwSize_szSvrInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The last byte must be the terminator and no zero may come before it.
		if (0 != szSvrInfo[dwSize_szSvrInfo - 1] || TdrTypeUtil.cstrlen(szSvrInfo) + 1 != (int)dwSize_szSvrInfo) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt32(ref dwFlag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLoginCount);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwClientCloseTag);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLatestVersionMajor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLatestVersionMinor);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt64(ref ullServerTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNeedUpdateIPList);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stIPListInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stDomainListInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNeedUpdateCDNFileNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The bound is checked before the loop, so a count byte from the wire above
		// MAX_CDN_FILE_NUM cannot index past astCDNFileInfo.
		if (ProtocolMacros.MAX_CDN_FILE_NUM < bNeedUpdateCDNFileNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bNeedUpdateCDNFileNum; i++)
		{
			iRet = astCDNFileInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bHasLoginSpecifiedWorldInfo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This condition must match the one in pack exactly. A flag of 2 means no world list bytes
		// follow.
		if (1 == bHasLoginSpecifiedWorldInfo)
		{
			iRet = stLoginSpecifiedWorldInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
