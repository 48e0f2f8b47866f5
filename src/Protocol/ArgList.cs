/*
 * Moves up to 10 Arg entries through the TDR buffers behind a uint8 count: the count first, then
 * exactly bNum arguments in slot order. construct resets the count and every slot. pack and unpack
 * treat a cutVer of 0 or above CURRVERSION as CURRVERSION, reject it below BASEVERSION, and stop
 * at the first entry that fails.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Counted list of prompt arguments.
/// </summary>
public class ArgList
{
	public byte bNum;
	/// <summary>
	/// All 10 Arg objects exist from construction, and bNum marks how many of them are meaningful.
	/// </summary>
	public Arg[] astArgs;	//[10] referto bNum

	public ArgList()
	{
		astArgs = new Arg[10];
		for (int i = 0; i < 10; i++) { astArgs[i] = new Arg(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bNum = 0;
		for (int i = 0; i < astArgs.Length; i++)
		{
			iRet = astArgs[i].construct();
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

		iRet = destBuf.writeUInt8(bNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Counts 11 to 255 fit in the byte but not in the array, so they fail here after the count
		// byte is already written.
		if (10 < bNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bNum; i++)
		{
			iRet = astArgs[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is checked before any entry is read, so a bad count from the input never
		// indexes past astArgs.
		if (10 < bNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bNum; i++)
		{
			iRet = astArgs[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
