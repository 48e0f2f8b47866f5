/*
 * Serializes and deserializes the star race info reply. pack writes the result prompt, three
 * uint32 times, a uint16 team id, a one-byte share flag, five length-prefixed zero-terminated
 * texts, a team count and that many STClientTeamInfo entries, and unpack reads the same sequence
 * back. The texts live in fixed-size byte arrays, so pack measures each one with cstrlen and
 * back-patches its size prefix. unpack checks that each incoming size fits both the remaining
 * buffer and the array and agrees with where the terminator sits. Any non-success code from the
 * buffer or from a nested struct is returned at once.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Star race info reply: the race's times in server seconds, the player's team (0 for none),
/// whether today's share is done, the race's texts and its teams.
/// </summary>
public class CSResGetMatchBaseInfoPara
{
	public PromptInfo stResultInfo;
	public uint dwBeginTime;
	public uint dwEndTime;
	public uint dwCloseTime;
	public ushort wMyTeamID;
	public byte bHasSharedToday;
	/// <summary>
	/// Each text field is a zero-terminated byte buffer rather than a string. Its array length from
	/// ProtocolMacros is both its capacity and the limit checked by pack and unpack.
	/// </summary>
	public byte[] szMenuStarSelectDesc;
	public byte[] szMenuStarSelectTime;
	public byte[] szStarNoteContent;
	public byte[] szMenuStarEndDesc;
	public byte[] szMenuStarHttpDesc;
	public byte bTeamNum;
	public STClientTeamInfo[] astTeamInfo;	//[O/C](referto bTeamNum)

	public CSResGetMatchBaseInfoPara()
	{
		stResultInfo = new PromptInfo();
		// These lengths include the terminating zero. pack refuses text as long as the whole
		// array, so the longest text it sends is one byte shorter than the array.
		szMenuStarSelectDesc = new byte[ProtocolMacros.MAX_MENUSTARDESC_LEN];
		szMenuStarSelectTime = new byte[ProtocolMacros.MAX_MENUSTARTIME_LEN];
		szStarNoteContent = new byte[ProtocolMacros.MAX_STARNOTECONTENT_LEN];
		szMenuStarEndDesc = new byte[ProtocolMacros.MAX_MENUSTARENDDESC_LEN];
		szMenuStarHttpDesc = new byte[ProtocolMacros.MAX_MENUSTAR_HTTPDESC_LEN];
		// All team slots exist up front, so unpack writes into existing objects and only the first
		// bTeamNum of them are current afterwards.
		astTeamInfo = new STClientTeamInfo[ProtocolMacros.MAX_MATCH_TEAM_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_MATCH_TEAM_NUM; i++) { astTeamInfo[i] = new STClientTeamInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// As in the other replies, a cut version of 0 or above 136 becomes 136. The result is
		// handed to PromptInfo and to each team entry.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The three times are written in begin, end, close order, each as a uint32, and unpack
		// reads them in that same order.
		iRet = destBuf.writeUInt32(dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCloseTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMyTeamID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHasSharedToday);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// uint32 size (characters + terminating zero), the characters, then the zero.
		int iSizePos_szMenuStarSelectDesc = destBuf.getUsedSize();
		// The current write offset is saved before four bytes are reserved, so the size can be
		// filled in once the text length is known.
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// cstrlen counts bytes up to the first zero. For example, a buffer holding a, b, c then
		// zero gives 3, the size field becomes 4, and four bytes follow it: a, b, c and 0.
		int iLen_szMenuStarSelectDesc = TdrTypeUtil.cstrlen(szMenuStarSelectDesc);
		// Rejecting a length equal to the array size keeps the sent size, length plus one, within
		// the array, so unpack on the other side accepts it.
		if (iLen_szMenuStarSelectDesc >= ProtocolMacros.MAX_MENUSTARDESC_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szMenuStarSelectDesc, iLen_szMenuStarSelectDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// This write goes into the slot reserved above rather than at the end, so the text and its
		// zero stay right after their size field.
		iRet = destBuf.writeUInt32((uint)(iLen_szMenuStarSelectDesc + 1), iSizePos_szMenuStarSelectDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The select time text uses the same reserve, measure, write and patch sequence. Each text
		// is finished before the next size slot is reserved, so their offsets never overlap.
		int iSizePos_szMenuStarSelectTime = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szMenuStarSelectTime = TdrTypeUtil.cstrlen(szMenuStarSelectTime);
		if (iLen_szMenuStarSelectTime >= ProtocolMacros.MAX_MENUSTARTIME_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szMenuStarSelectTime, iLen_szMenuStarSelectTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szMenuStarSelectTime + 1), iSizePos_szMenuStarSelectTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The same sequence is repeated for the note content, the end text and the HTTP text, each
		// checked against its own ProtocolMacros length.
		int iSizePos_szStarNoteContent = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szStarNoteContent = TdrTypeUtil.cstrlen(szStarNoteContent);
		if (iLen_szStarNoteContent >= ProtocolMacros.MAX_STARNOTECONTENT_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szStarNoteContent, iLen_szStarNoteContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szStarNoteContent + 1), iSizePos_szStarNoteContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szMenuStarEndDesc = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szMenuStarEndDesc = TdrTypeUtil.cstrlen(szMenuStarEndDesc);
		if (iLen_szMenuStarEndDesc >= ProtocolMacros.MAX_MENUSTARENDDESC_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szMenuStarEndDesc, iLen_szMenuStarEndDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szMenuStarEndDesc + 1), iSizePos_szMenuStarEndDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		int iSizePos_szMenuStarHttpDesc = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szMenuStarHttpDesc = TdrTypeUtil.cstrlen(szMenuStarHttpDesc);
		if (iLen_szMenuStarHttpDesc >= ProtocolMacros.MAX_MENUSTAR_HTTPDESC_LEN) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szMenuStarHttpDesc, iLen_szMenuStarHttpDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szMenuStarHttpDesc + 1), iSizePos_szMenuStarHttpDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The team count comes after all five texts, so a reader must consume every text before
		// reaching it.
		iRet = destBuf.writeUInt8(bTeamNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The bound is checked before the loop so that no index past astTeamInfo is touched.
		if (ProtocolMacros.MAX_MATCH_TEAM_NUM < bTeamNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bTeamNum; i++)
		{
			iRet = astTeamInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCloseTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wMyTeamID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bHasSharedToday);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// For each text, unpack checks in order that the size fits in the unread bytes, fits in
		// the existing array, and is at least 1 for the terminator. Only then are that many bytes
		// copied.
		uint dwSize_szMenuStarSelectDesc = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szMenuStarSelectDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Comparing against getLeftSize first returns TDR_ERR_SHORT_BUF_FOR_READ for a truncated
		// message before any bytes are copied.
		if (dwSize_szMenuStarSelectDesc > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// The array keeps its constructor size, so a larger size is refused rather than grown
		// into.
		if (dwSize_szMenuStarSelectDesc > (uint)szMenuStarSelectDesc.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 is refused here because the check below reads index size minus 1, which
		// would wrap for an unsigned 0.
		if (1 > dwSize_szMenuStarSelectDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szMenuStarSelectDesc, (int)dwSize_szMenuStarSelectDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Both conditions must hold: the last copied byte is zero and no earlier zero exists. For
		// example, size 4 with bytes a, b, 0, 0 gives cstrlen 2, and 2 + 1 is not 4, so the result
		// is TDR_ERR_STR_LEN_CONFLICT.
		if (0 != szMenuStarSelectDesc[dwSize_szMenuStarSelectDesc - 1] || TdrTypeUtil.cstrlen(szMenuStarSelectDesc) + 1 != (int)dwSize_szMenuStarSelectDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// The select time, note, end and HTTP texts follow, each with the same four checks against
		// its own array.
		uint dwSize_szMenuStarSelectTime = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szMenuStarSelectTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szMenuStarSelectTime > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szMenuStarSelectTime > (uint)szMenuStarSelectTime.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szMenuStarSelectTime) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szMenuStarSelectTime, (int)dwSize_szMenuStarSelectTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szMenuStarSelectTime[dwSize_szMenuStarSelectTime - 1] || TdrTypeUtil.cstrlen(szMenuStarSelectTime) + 1 != (int)dwSize_szMenuStarSelectTime) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szStarNoteContent = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szStarNoteContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szStarNoteContent > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szStarNoteContent > (uint)szStarNoteContent.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szStarNoteContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szStarNoteContent, (int)dwSize_szStarNoteContent);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szStarNoteContent[dwSize_szStarNoteContent - 1] || TdrTypeUtil.cstrlen(szStarNoteContent) + 1 != (int)dwSize_szStarNoteContent) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szMenuStarEndDesc = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szMenuStarEndDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szMenuStarEndDesc > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szMenuStarEndDesc > (uint)szMenuStarEndDesc.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szMenuStarEndDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szMenuStarEndDesc, (int)dwSize_szMenuStarEndDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szMenuStarEndDesc[dwSize_szMenuStarEndDesc - 1] || TdrTypeUtil.cstrlen(szMenuStarEndDesc) + 1 != (int)dwSize_szMenuStarEndDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint dwSize_szMenuStarHttpDesc = 0;
		iRet = srcBuf.readUInt32(ref dwSize_szMenuStarHttpDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (dwSize_szMenuStarHttpDesc > (uint)srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if (dwSize_szMenuStarHttpDesc > (uint)szMenuStarHttpDesc.Length) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > dwSize_szMenuStarHttpDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szMenuStarHttpDesc, (int)dwSize_szMenuStarHttpDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szMenuStarHttpDesc[dwSize_szMenuStarHttpDesc - 1] || TdrTypeUtil.cstrlen(szMenuStarHttpDesc) + 1 != (int)dwSize_szMenuStarHttpDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		iRet = srcBuf.readUInt8(ref bTeamNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This guards astTeamInfo indexing. On success only the first bTeamNum entries are fresh,
		// and later ones keep earlier data.
		if (ProtocolMacros.MAX_MATCH_TEAM_NUM < bTeamNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bTeamNum; i++)
		{
			iRet = astTeamInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
