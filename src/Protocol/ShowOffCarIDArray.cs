/*
 * Keeps up to 50 car IDs with a ushort count saying how many are in use. pack writes the count and
 * then only the first wCarNum IDs. unpack reads the count, rejects anything over 50 and fills that
 * many slots, leaving later slots untouched.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Counted list of cars the player has shown off.
/// </summary>
public class ShowOffCarIDArray
{
	public ushort wCarNum;
	public uint[] CarID;	//[50] referto wCarNum

	public ShowOffCarIDArray()
	{
		CarID = new uint[50];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wCarNum = 0;
		// Zeroes all 50 slots, not only those below the old count.
		System.Array.Clear(CarID, 0, CarID.Length);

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

		iRet = destBuf.writeUInt16(wCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Bounds the loop to the 50-slot array; e.g. wCarNum 3 writes CarID[0] to CarID[2] and
		// ignores the rest.
		if (50 < wCarNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wCarNum; i++)
		{
			iRet = destBuf.writeUInt32(CarID[i]);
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

		iRet = srcBuf.readUInt16(ref wCarNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The check runs before any ID is read, so a count over 50 never indexes past CarID.
		if (50 < wCarNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wCarNum; i++)
		{
			iRet = srcBuf.readUInt32(ref CarID[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
