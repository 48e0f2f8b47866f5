/*
 * Serializes one map event as four plain numbers with no nested types or counts: dwDistance,
 * dwEventID, wEventType and dwBossID, in that order for both pack and unpack. construct sets all
 * four to 0, and the empty constructor leaves them at the C# default, which is also 0.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One DF mode map event: where it starts, its id, kind and boss.
/// </summary>
public class MapBlockEvent
{
	public uint dwDistance;
	public uint dwEventID;
	public ushort wEventType;
	public uint dwBossID;

	public MapBlockEvent()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwDistance = 0;
		dwEventID = 0;
		wEventType = 0;
		dwBossID = 0;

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

		iRet = destBuf.writeUInt32(dwDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEventID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// wEventType is the only 16-bit field, so the read side must use readUInt16 at the same
		// spot or every later field shifts by two bytes.
		iRet = destBuf.writeUInt16(wEventType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBossID);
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

		// Fields are read straight into the members, so if a later read fails, the earlier members
		// already hold the new values.
		iRet = srcBuf.readUInt32(ref dwDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEventID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wEventType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBossID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
