/*
 * Encodes and decodes a friend list delta. The layout is a result prompt and new data version, an
 * increment flag, three counted sections for added, updated and deleted friends, then summary,
 * rank and fund fields. Added and updated entries are full ClientFriendInfo records, while
 * deletions are bare 32-bit ids. wDFLastWeekRank exists only from cut version 76 on, so pack and
 * unpack must be given the same cutVer or every later field shifts by two bytes.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Friend list reply: entries added, updated and deleted since stCurVersion (or the whole list when
/// bByIncrement is 0), and the fund and rank data.
/// </summary>
public class CSResGetFriendListPara
{
	public PromptInfo stResultInfo;
	public DataVersion stNewVersion;
	public byte bByIncrement;
	public ushort wAddNum;
	public ClientFriendInfo[] astAddInfo;	//[O/C](referto wAddNum)
	public ushort wUpdateNum;
	public ClientFriendInfo[] astUpdateInfo;	//[O/C](referto wUpdateNum)
	public ushort wDelNum;
	/// <summary>
	/// Holds raw ids, not records, so each deletion costs four bytes on the wire.
	/// </summary>
	public uint[] DelUID;	//[O/C](referto wDelNum)
	public uint dwTimeToClear;
	public byte bNeedWeekSummary;
	public ushort wLastWeekRank;
	public ushort wDFLastWeekRank;
	public ushort wRemainFriendFundNum;
	public ushort wMaxFriendFundNum;
	public uint dwMinFriendFundScore;

	public CSResGetFriendListPara()
	{
		stResultInfo = new PromptInfo();
		stNewVersion = new DataVersion();
		astAddInfo = new ClientFriendInfo[ProtocolMacros.MAX_FRIEND_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_FRIEND_NUM; i++) { astAddInfo[i] = new ClientFriendInfo(); }
		astUpdateInfo = new ClientFriendInfo[ProtocolMacros.MAX_FRIEND_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_FRIEND_NUM; i++) { astUpdateInfo[i] = new ClientFriendInfo(); }
		// The id array needs no per-slot allocation since uint is a value type; the record arrays
		// above do.
		DelUID = new uint[ProtocolMacros.MAX_FRIEND_NUM];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;
	/// <summary>
	/// Field-level version gate: wDFLastWeekRank is written and read only when the normalized
	/// cutVer is at least 76.
	/// </summary>
	public static readonly uint VERSION_wDFLastWeekRank = 76;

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

		iRet = stNewVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bByIncrement is carried as data only; neither method changes which sections are sent
		// based on it.
		iRet = destBuf.writeUInt8(bByIncrement);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wAddNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// All three sections share the bound MAX_FRIEND_NUM, each checked on its own, so their
		// combined total can reach three times that bound.
		if (ProtocolMacros.MAX_FRIEND_NUM < wAddNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wAddNum; i++)
		{
			iRet = astAddInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// A zero wUpdateNum still writes its two-byte count, so every reply contains all three
		// counts even when a section is empty.
		iRet = destBuf.writeUInt16(wUpdateNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_FRIEND_NUM < wUpdateNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wUpdateNum; i++)
		{
			iRet = astUpdateInfo[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt16(wDelNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_FRIEND_NUM < wDelNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Deletions are written with writeUInt32 directly instead of a nested pack call, because
		// the elements are plain ids.
		for (int i = 0; i < wDelNum; i++)
		{
			iRet = destBuf.writeUInt32(DelUID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt32(dwTimeToClear);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bNeedWeekSummary);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wLastWeekRank);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Example: cutVer 75 skips these two bytes, so wRemainFriendFundNum follows wLastWeekRank
		// directly; cutVer 0 becomes 136 and includes them.
		if (VERSION_wDFLastWeekRank <= cutVer)
		{
			iRet = destBuf.writeUInt16(wDFLastWeekRank);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt16(wRemainFriendFundNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wMaxFriendFundNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMinFriendFundScore);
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

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stNewVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bByIncrement);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wAddNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Sections are read strictly in add, update, delete order. A failure inside the added
		// entries leaves wUpdateNum and wDelNum holding their previous values.
		if (ProtocolMacros.MAX_FRIEND_NUM < wAddNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wAddNum; i++)
		{
			iRet = astAddInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt16(ref wUpdateNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_FRIEND_NUM < wUpdateNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wUpdateNum; i++)
		{
			iRet = astUpdateInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt16(ref wDelNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_FRIEND_NUM < wDelNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wDelNum; i++)
		{
			// Each id is read straight into its array slot via ref, so slots at or past wDelNum
			// keep old ids.
			iRet = srcBuf.readUInt32(ref DelUID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt32(ref dwTimeToClear);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bNeedWeekSummary);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wLastWeekRank);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Must mirror the gate in pack exactly, because reading two bytes the sender did not write
		// would misalign every field after it. When the field is skipped it is reset to 0, so no
		// rank survives from an earlier decode.
		if (VERSION_wDFLastWeekRank <= cutVer)
		{
			iRet = srcBuf.readUInt16(ref wDFLastWeekRank);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			wDFLastWeekRank = 0;
		}

		iRet = srcBuf.readUInt16(ref wRemainFriendFundNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wMaxFriendFundNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This is the last field of the layout; unpack does not check that srcBuf is fully
		// consumed after it.
		iRet = srcBuf.readUInt32(ref dwMinFriendFundScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
