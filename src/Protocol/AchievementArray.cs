/*
 * Holds up to 100 AchievementInfo entries, with wNum saying how many are in use, and moves them
 * through the TDR buffers. construct zeroes the count and resets every slot. pack and unpack first
 * treat a cutVer of 0, or one above CURRVERSION, as CURRVERSION and reject anything below
 * BASEVERSION. They then write or read the uint16 count followed by exactly wNum entries, stopping
 * at the first error.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Counted list of achievements.
/// </summary>
public class AchievementArray
{
	public ushort wNum;
	/// <summary>
	/// All 100 slots are created by the constructor, but only the first wNum are packed or filled
	/// by unpack.
	/// </summary>
	public AchievementInfo[] astInfo;	//[100] referto wNum

	public AchievementArray()
	{
		astInfo = new AchievementInfo[100];
		for (int i = 0; i < 100; i++) { astInfo[i] = new AchievementInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wNum = 0;
		for (int i = 0; i < astInfo.Length; i++)
		{
			iRet = astInfo[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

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

		iRet = destBuf.writeUInt16(wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is already in destBuf when this check fails, so wNum 101 returns the error
		// after the two count bytes were written.
		if (100 < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astInfo[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt16(ref wNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is checked before any entry is read, so a received count above 100 never
		// indexes past astInfo.
		if (100 < wNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wNum; i++)
		{
			iRet = astInfo[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
