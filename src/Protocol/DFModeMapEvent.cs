/*
 * Holds one loop distance and up to 300 map block events, and moves them to and from TDR buffers.
 * construct zeroes both header fields and resets each preallocated element. pack and unpack handle
 * the two 32-bit header fields first, then only the first dwMapBlockNum elements, each with the
 * same normalized cutVer. A reader must therefore use the cutVer the writer used.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The DF mode map events in distance order, and where the map loops back to.
/// </summary>
public class DFModeMapEvent
{
	public uint dwBeginLoopDistance;
	public uint dwMapBlockNum;
	/// <summary>
	/// The array is sized at 300 by the constructor, but only the first dwMapBlockNum entries are
	/// valid or go on the wire.
	/// </summary>
	public MapBlockEvent[] astMapBlockEvent;	//[300] referto dwMapBlockNum

	public DFModeMapEvent()
	{
		// Each slot gets an object up front, so construct, pack and unpack can call into any index
		// below 300.
		astMapBlockEvent = new MapBlockEvent[300];
		for (int i = 0; i < 300; i++) { astMapBlockEvent[i] = new MapBlockEvent(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwBeginLoopDistance = 0;
		dwMapBlockNum = 0;
		for (int i = 0; i < astMapBlockEvent.Length; i++)
		{
			iRet = astMapBlockEvent[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A cutVer of 0 or above CURRVERSION selects the newest layout; for example, cutVer 500
		// packs as 136.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwBeginLoopDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMapBlockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is checked after it is already written; a count of 301 returns
		// TDR_ERR_REFER_SURPASS_COUNT, and the loop never runs.
		if (300 < dwMapBlockNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwMapBlockNum; i++)
		{
			iRet = astMapBlockEvent[i].pack(ref destBuf, cutVer);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwBeginLoopDistance);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMapBlockNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A count above 300 read from the stream is rejected before any element is read. Entries
		// past the count keep whatever values they held.
		if (300 < dwMapBlockNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < dwMapBlockNum; i++)
		{
			iRet = astMapBlockEvent[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
