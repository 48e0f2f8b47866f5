/*
 * Carries one award as a one-byte kind followed by the AwardContent member that kind selects, and
 * moves it to and from TDR buffers. The kind is handled before the content in both directions,
 * because AwardContent needs it to choose what to write or read.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One award: its kind (ENMAWARDCONTENTTYPE) and the content that kind selects.
/// </summary>
public class AwardInfo
{
	public byte bContentType;
	public AwardContent stContent;	//select by bContentType

	public AwardInfo()
	{
		// Created here so construct, pack and unpack can use stContent without a null check.
		stContent = new AwardContent();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		bContentType = 0;
		// Resets only the member that kind 0 selects, if any; other members keep their values.
		iRet = stContent.construct(bContentType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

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

		iRet = destBuf.writeUInt8(bContentType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stContent.pack(bContentType, ref destBuf, cutVer);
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

		// The kind must be read first: it chooses which member the following bytes fill.
		iRet = srcBuf.readUInt8(ref bContentType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = stContent.unpack(bContentType, ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
