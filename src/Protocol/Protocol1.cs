/*
 * Converts game protocol records (match player lists, racer skill sets, friend challenge and
 * friend info) to and from TDR write and read buffers, with version cutting. Each pack or unpack
 * first normalizes cutVer: 0 or anything above CURRVERSION becomes CURRVERSION, and a value below
 * BASEVERSION is rejected. It then writes or reads fields in a fixed order and returns the first
 * error a buffer call or nested record reports. Nested records get the same cutVer, and each
 * clamps it again to its own range. Counted arrays put a one-byte count on the wire before their
 * elements, and each count is bounded by the array size the constructor preallocates.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Holds a counted list of up to 100 match player entries, laid out on the wire as one count byte
/// followed by that many entries.
/// </summary>
public class MatchPlayerInfoArray
{
	/// <summary>
	/// Number of leading astPlayerInfo slots in use. One byte on the wire, and pack and unpack
	/// reject any value above 100.
	/// </summary>
	public byte bPlayerNum;	//[O/M]<[0,100]>
	public PlayerVisibleBaseInfoForMatch[] astPlayerInfo;	//[O/C](referto bPlayerNum)

	/// <summary>
	/// Fills all 100 slots up front, so pack and unpack can index any slot up to the count without
	/// a null check. Unpack fills these existing objects in place.
	/// </summary>
	public MatchPlayerInfoArray()
	{
		astPlayerInfo = new PlayerVisibleBaseInfoForMatch[100];
		for (int i = 0; i < 100; i++) { astPlayerInfo[i] = new PlayerVisibleBaseInfoForMatch(); }
	}

	/// <summary>
	/// Together these set the accepted cut range. For example, cutVer 0 or 40 becomes 31, while 20
	/// fails with TDR_ERR_CUTVER_TOO_SMALL.
	/// </summary>
	public static readonly uint BASEVERSION = 24;
	public static readonly uint CURRVERSION = 31;
	/// <summary>
	/// Changes no field and reports success.
	/// </summary>
	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// 0 means "latest", and a request newer than this type knows is treated as the newest
		// layout it can produce.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// The count goes first so the reader knows how many entries follow.
		iRet = destBuf.writeUInt8(bPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// 100 is the array length. A byte can hold up to 255, so without this check the loop could
		// index past the array.
		if (100 < bPlayerNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		// Only the first bPlayerNum entries are written. Each gets the caller's cutVer and clamps
		// it itself.
		for (int i_astPlayerInfo = 0; i_astPlayerInfo < bPlayerNum; i_astPlayerInfo++)
		{
			iRet = astPlayerInfo[i_astPlayerInfo].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
	/// <summary>
	/// Reads in exactly the order pack writes. Changing the order or gating in one method without
	/// the other shifts every later field.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt8(ref bPlayerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Stops before the loop can index past the 100 slots. bPlayerNum still holds the rejected
		// value when this error returns.
		if (100 < bPlayerNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		// Slots past the new count are not touched, so they keep whatever an earlier unpack or
		// caller left in them.
		for (int i_astPlayerInfo = 0; i_astPlayerInfo < bPlayerNum; i_astPlayerInfo++)
		{
			iRet = astPlayerInfo[i_astPlayerInfo].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}

/// <summary>
/// Holds a match record that is always present, followed by a join flag. The player list follows on
/// the wire only when the flag is exactly 1.
/// </summary>
public class MatchDetailInfo
{
	public MatchInfo stMatchInfo;	//[M]
	public byte bHasJoinMatch;	//[M]
	public MatchPlayerInfoArray stPlayerInfoArray;	//[C](referto bHasJoinMatch)

	public MatchDetailInfo()
	{
		stMatchInfo = new MatchInfo();
		stPlayerInfoArray = new MatchPlayerInfoArray();
	}

	public static readonly uint BASEVERSION = 24;
	/// <summary>
	/// This is higher than MatchPlayerInfoArray's 31. For example, cutVer 34 is passed down
	/// unchanged and the array clamps it to 31.
	/// </summary>
	public static readonly uint CURRVERSION = 34;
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

		// The match info is written before the flag, so a reader gets it even when no player list
		// follows.
		iRet = stMatchInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bHasJoinMatch);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Only the value 1 adds the list. 0, 2 or any other value leaves the flag as the last
		// thing written.
		if (1 == bHasJoinMatch ) { iRet = stPlayerInfoArray.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; } }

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

		iRet = stMatchInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bHasJoinMatch);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// When the flag is not 1, stPlayerInfoArray keeps its previous contents, so bHasJoinMatch
		// has to be checked before the list is trusted.
		if (1 == bHasJoinMatch ) { iRet = stPlayerInfoArray.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; } }

		return iRet;
	}
}

/// <summary>
/// Holds one skill entry as ID, level and up to three signed parameters. The second and third
/// parameters exist on the wire only from version 112.
/// </summary>
public class RacerSkillInfo
{
	public byte bID;	//[M]
	public byte bLevel;	//[M]
	public int iPara1;	//[M]
	public int iPara2;	//[M]
	public int iPara3;	//[M]

	public RacerSkillInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 112;
	/// <summary>
	/// Both gates equal CURRVERSION. For example, cutVer 100 gives 1+1+4 = 6 bytes per entry and
	/// cutVer 112 gives 14 bytes.
	/// </summary>
	public static readonly uint VERSION_iPara2 = 112;
	public static readonly uint VERSION_iPara3 = 112;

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

		iRet = destBuf.writeUInt8(bID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Below 112 iPara2 is omitted entirely, so its value is lost for readers of older layouts.
		if (VERSION_iPara2 <= cutVer)
		{
			iRet = destBuf.writeInt32(iPara2);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_iPara3 <= cutVer)
		{
			iRet = destBuf.writeInt32(iPara3);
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

		iRet = srcBuf.readUInt8(ref bID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Reader and writer must use the same cutVer, or this read would consume bytes that belong
		// to the next record.
		if (VERSION_iPara2 <= cutVer)
		{
			iRet = srcBuf.readInt32(ref iPara2);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			iPara2 = 0;
		}

		if (VERSION_iPara3 <= cutVer)
		{
			iRet = srcBuf.readInt32(ref iPara3);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			iPara3 = 0;
		}

		return iRet;
	}
}

/// <summary>
/// Holds one skill entry of a second kind, a byte ID plus up to three unsigned parameters, and
/// exists only from version 76. At cutVer 76 to 111 an entry is 1+4 = 5 bytes, and at 112 it is 13
/// bytes.
/// </summary>
public class RacerDFSkillInfo
{
	public byte bID;	//[M]
	public uint dwPara1;	//[M]
	public uint dwPara2;	//[M]
	public uint dwPara3;	//[M]

	public RacerDFSkillInfo()
	{
	}

	public static readonly uint BASEVERSION = 76;
	public static readonly uint CURRVERSION = 112;
	public static readonly uint VERSION_dwPara2 = 112;
	public static readonly uint VERSION_dwPara3 = 112;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	/// <summary>
	/// A cutVer from 1 to 75 fails here. RacerInfo gates its whole list of these at 76, so it never
	/// passes such a value in.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt8(bID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (VERSION_dwPara2 <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwPara2);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_dwPara3 <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwPara3);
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

		iRet = srcBuf.readUInt8(ref bID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Below 112 the parameter is set to 0 rather than left stale, so an object reused across
		// unpacks holds no old value.
		if (VERSION_dwPara2 <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwPara2);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwPara2 = 0;
		}

		if (VERSION_dwPara3 <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwPara3);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwPara3 = 0;
		}

		return iRet;
	}
}

/// <summary>
/// Holds one racer: ID and level, then a counted list of up to 100 RacerSkillInfo entries, then,
/// from version 76, a counted list of up to 50 RacerDFSkillInfo entries.
/// </summary>
public class RacerInfo
{
	public uint dwID;	//[O/M]
	public byte bLevel;	//[O/M]
	public byte bSkillInfoNum;	//[O/M]<[0,100]>
	public RacerSkillInfo[] astRacerSkillInfo;	//[O/C](referto bSkillInfoNum)
	public byte bDFSkillInfoNum;	//[O/C](isver76)<[0,50]>
	public RacerDFSkillInfo[] astRacerDFSkillInfo;	//[O/C](referto bDFSkillInfoNum)

	/// <summary>
	/// Preallocates 150 element objects per racer, so pack and unpack never see a null slot below
	/// the bounds.
	/// </summary>
	public RacerInfo()
	{
		astRacerSkillInfo = new RacerSkillInfo[100];
		for (int i = 0; i < 100; i++) { astRacerSkillInfo[i] = new RacerSkillInfo(); }
		astRacerDFSkillInfo = new RacerDFSkillInfo[50];
		for (int i = 0; i < 50; i++) { astRacerDFSkillInfo[i] = new RacerDFSkillInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 112;
	/// <summary>
	/// Both gates are 76, so the count byte and its elements always appear or disappear together.
	/// </summary>
	public static readonly uint VERSION_bDFSkillInfoNum = 76;
	public static readonly uint VERSION_astRacerDFSkillInfo = 76;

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

		iRet = destBuf.writeUInt32(dwID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSkillInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The bound is 100 for the first list, while the second list below is bounded at 50. Each
		// matches its array length.
		if (100 < bSkillInfoNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		for (int i_astRacerSkillInfo = 0; i_astRacerSkillInfo < bSkillInfoNum; i_astRacerSkillInfo++)
		{
			iRet = astRacerSkillInfo[i_astRacerSkillInfo].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// At cutVer 1 to 75 neither the count nor any entry is written, so the racer ends right
		// after its skill list.
		if (VERSION_bDFSkillInfoNum <= cutVer)
		{
			iRet = destBuf.writeUInt8(bDFSkillInfoNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (VERSION_astRacerDFSkillInfo <= cutVer)
		{
			// Checked inside the gate, so a large count is ignored when the list is not written at
			// all.
			if (50 < bDFSkillInfoNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

			for (int i_astRacerDFSkillInfo = 0; i_astRacerDFSkillInfo < bDFSkillInfoNum; i_astRacerDFSkillInfo++)
			{
				iRet = astRacerDFSkillInfo[i_astRacerDFSkillInfo].pack(ref destBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
			}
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

		iRet = srcBuf.readUInt32(ref dwID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSkillInfoNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (100 < bSkillInfoNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		for (int i_astRacerSkillInfo = 0; i_astRacerSkillInfo < bSkillInfoNum; i_astRacerSkillInfo++)
		{
			iRet = astRacerSkillInfo[i_astRacerSkillInfo].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// The count is read only when present. Otherwise it is forced to 0 so the element step
		// below has nothing to do.
		if (VERSION_bDFSkillInfoNum <= cutVer)
		{
			iRet = srcBuf.readUInt8(ref bDFSkillInfoNum);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			bDFSkillInfoNum = 0;
		}

		if (VERSION_astRacerDFSkillInfo <= cutVer)
		{
			// Rejects counts above the 50 preallocated slots before the loop indexes them.
			if (50 < bDFSkillInfoNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

			for (int i_astRacerDFSkillInfo = 0; i_astRacerDFSkillInfo < bDFSkillInfoNum; i_astRacerDFSkillInfo++)
			{
				iRet = astRacerDFSkillInfo[i_astRacerDFSkillInfo].unpack(ref srcBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
			}
		}
		else
		{
			// Set default data according to the meta
			if (50 < bDFSkillInfoNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

			// This branch runs only below 76. The count was set to 0 just above, so at, say,
			// cutVer 50 the loop makes zero calls to construct.
			for (int i_astRacerDFSkillInfo = 0; i_astRacerDFSkillInfo < bDFSkillInfoNum; i_astRacerDFSkillInfo++)
			{
				iRet = astRacerDFSkillInfo[i_astRacerDFSkillInfo].construct();
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
			}
		}

		return iRet;
	}
}

/// <summary>
/// Holds a racer ID with up to 50 RacerDFSkillInfo entries. The base version is 77, so every entry
/// receives a cutVer of at least 77, above the entry's own base of 76.
/// </summary>
public class RacerDFVisbleSkillInfo
{
	public uint dwRacerID;	//[O/M]
	/// <summary>
	/// Count of leading astRacerDFSkillInfo slots in use, limited to 50 by pack and unpack.
	/// </summary>
	public byte bSkillNum;	//[O/M]<[0,50]>
	public RacerDFSkillInfo[] astRacerDFSkillInfo;	//[O/C](referto bSkillNum)

	public RacerDFVisbleSkillInfo()
	{
		astRacerDFSkillInfo = new RacerDFSkillInfo[50];
		for (int i = 0; i < 50; i++) { astRacerDFSkillInfo[i] = new RacerDFSkillInfo(); }
	}

	public static readonly uint BASEVERSION = 77;
	public static readonly uint CURRVERSION = 112;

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

		iRet = destBuf.writeUInt32(dwRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSkillNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// 50 is the array length set in the constructor.
		if (50 < bSkillNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		for (int i_astRacerDFSkillInfo = 0; i_astRacerDFSkillInfo < bSkillNum; i_astRacerDFSkillInfo++)
		{
			iRet = astRacerDFSkillInfo[i_astRacerDFSkillInfo].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwRacerID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSkillNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (50 < bSkillNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		// Each entry reads 5 or 13 bytes depending on whether the cut version reaches 112.
		for (int i_astRacerDFSkillInfo = 0; i_astRacerDFSkillInfo < bSkillNum; i_astRacerDFSkillInfo++)
		{
			iRet = astRacerDFSkillInfo[i_astRacerDFSkillInfo].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}

/// <summary>
/// Holds a data version number, a client version record and a counted list of up to 10 per-racer
/// skill lists.
/// </summary>
public class RacerDFSkillArray
{
	public uint dwVersion;	//[O/M]
	public DataVersion stClientVersion;	//[O/M]
	public byte bRacerNum;	//[O/M]<[0,10]>
	public RacerDFVisbleSkillInfo[] astRacerDFVisbleSkillInfo;	//[O/C](referto bRacerNum)

	/// <summary>
	/// Builds 10 racer entries, each with 50 skill objects, so one instance holds 500
	/// RacerDFSkillInfo objects in all.
	/// </summary>
	public RacerDFSkillArray()
	{
		stClientVersion = new DataVersion();
		astRacerDFVisbleSkillInfo = new RacerDFVisbleSkillInfo[10];
		for (int i = 0; i < 10; i++) { astRacerDFVisbleSkillInfo[i] = new RacerDFVisbleSkillInfo(); }
	}

	public static readonly uint BASEVERSION = 77;
	public static readonly uint CURRVERSION = 112;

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

		// The wire order is dwVersion, then the client version record, then the racer count and
		// entries. Unpack depends on this order.
		iRet = destBuf.writeUInt32(dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClientVersion.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bRacerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A limit of 10, matching the array length, not the 100 or 50 used by other lists here.
		if (10 < bRacerNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		for (int i_astRacerDFVisbleSkillInfo = 0; i_astRacerDFVisbleSkillInfo < bRacerNum; i_astRacerDFVisbleSkillInfo++)
		{
			iRet = astRacerDFVisbleSkillInfo[i_astRacerDFVisbleSkillInfo].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt32(ref dwVersion);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stClientVersion.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bRacerNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count has already been stored when this fails, so bRacerNum may be above 10 after an
		// error return.
		if (10 < bRacerNum ) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }

		for (int i_astRacerDFVisbleSkillInfo = 0; i_astRacerDFVisbleSkillInfo < bRacerNum; i_astRacerDFVisbleSkillInfo++)
		{
			iRet = astRacerDFVisbleSkillInfo[i_astRacerDFVisbleSkillInfo].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}

/// <summary>
/// Holds friend challenge data: score, time and vehicle ID in every version, plus a racer ID from
/// version 5.
/// </summary>
public class FriendChallengeData
{
	public uint dwScore;	//[M]
	public uint dwTime;	//[M]
	public uint dwVehicleID;	//[M]
	public uint dwRacerID;	//[M](isver5)

	public FriendChallengeData()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 5;
	/// <summary>
	/// For example, cutVer 1 to 4 gives 12 bytes and cutVer 5 gives 16 bytes.
	/// </summary>
	public static readonly uint VERSION_dwRacerID = 5;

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

		iRet = destBuf.writeUInt32(dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Omitted below 5, so older layouts carry no racer.
		if (VERSION_dwRacerID <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwRacerID);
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

		iRet = srcBuf.readUInt32(ref dwScore);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Below 5 the racer ID is reset to 0, so an older record never reports a stale racer.
		if (VERSION_dwRacerID <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwRacerID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwRacerID = 0;
		}

		return iRet;
	}
}

/// <summary>
/// Holds one friend list row: a visible base info record, gift timer, fund status and gold, plus a
/// relay timer from version 83.
/// </summary>
public class ClientFriendInfo
{
	/// <summary>
	/// Packed first with the caller's cutVer, which this nested type clamps to its own range.
	/// </summary>
	public PlayerVisibleBaseInfoForFriendList stVisibleInfo;	//[M]
	public ushort wTimeToNextGift;	//[M]
	public byte bFriendFundStatus;	//[M]
	public uint dwFriendFundGoldNum;	//[M]
	public uint dwTimeToNextFriendRelay;	//[M](isver83)

	public ClientFriendInfo()
	{
		stVisibleInfo = new PlayerVisibleBaseInfoForFriendList();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 111;
	public static readonly uint VERSION_dwTimeToNextFriendRelay = 83;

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

		iRet = stVisibleInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The gift timer is two bytes, unlike the four-byte fields around it, so the wire offsets
		// after it depend on this width.
		iRet = destBuf.writeUInt16(wTimeToNextGift);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bFriendFundStatus);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFriendFundGoldNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// For example, cutVer 80 ends the record after dwFriendFundGoldNum, while 83 to 111
		// appends four more bytes.
		if (VERSION_dwTimeToNextFriendRelay <= cutVer)
		{
			iRet = destBuf.writeUInt32(dwTimeToNextFriendRelay);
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

		iRet = stVisibleInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wTimeToNextGift);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bFriendFundStatus);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFriendFundGoldNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Below 83 the timer is set to 0 instead of being read, so both sides must agree on
		// cutVer.
		if (VERSION_dwTimeToNextFriendRelay <= cutVer)
		{
			iRet = srcBuf.readUInt32(ref dwTimeToNextFriendRelay);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		else
		{
			// Set default data according to the meta
			dwTimeToNextFriendRelay = 0;
		}

		return iRet;
	}
}

}
