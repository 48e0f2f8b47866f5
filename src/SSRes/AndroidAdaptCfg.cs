/*
 * Holds one device-model string from a config table and converts it to and from its wire form: a
 * uint32 size, the characters and a terminating 0. It is a tsf4g_csharp_interface with a
 * parameterless constructor, so ResourceManager.GetTDRData can load it. GetTDRData constructs each
 * row before unpacking it and drops all rows if any step fails.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A device model (matched as a lower-case substring of the phone model) that needs adapted settings.
/// </summary>
public class AndroidAdaptCfg : tsf4g_csharp_interface
{
	public byte[] szModel;	//[256]

	public AndroidAdaptCfg()
	{
		// Allocated once here; construct, pack and unpack all use this 256-byte array without a
		// null check.
		szModel = new byte[256];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		// Clears all 256 bytes, so no bytes from a previous value remain.
		System.Array.Clear(szModel, 0, szModel.Length);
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

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szModel = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szModel = TdrTypeUtil.cstrlen(szModel);
		// At most 255 characters, leaving room for the 0 within the 256-byte array.
		if (256 <= iLen_szModel) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szModel, iLen_szModel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// Writes the size back into the reserved hole. For "abc" that is 3 characters plus the 0,
		// so 4.
		iRet = destBuf.writeUInt32((uint)(iLen_szModel + 1), iSizePos_szModel);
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

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szModel = 0;
		iRet = srcBuf.readUInt32(ref iSize_szModel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// A size of 0 fails, as does one over 256 or over the bytes still unread. For example, 300
		// is rejected as a short buffer or as too big before any character is read.
		if ((int)iSize_szModel > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		if ((int)iSize_szModel > szModel.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szModel) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szModel, (int)iSize_szModel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szModel[iSize_szModel - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		// Together with the check above, a size of 4 over "abc" and a 0 passes, while a size of 4
		// over "abcd" fails.
		if (TdrTypeUtil.cstrlen(szModel) + 1 != (int)iSize_szModel) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		return iRet;
	}
}
}
