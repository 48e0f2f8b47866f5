/*
 * Carries a result prompt, two counted lists that share the capacity MAX_FLAYERAD_NUM, and one
 * optional activity record. The wire layout is prompt, URL count, URLs, content count, contents,
 * activity count, and then the activity record only when that count is above 0. pack and unpack
 * follow this sequence step for step, so a field added to one must be added to the other at the
 * same position.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Floating layer reply: URLs, text contents and, when bActivityQualifyNum is above 0, one activity
/// offer.
/// </summary>
public class CSResGetFloatingLayerADPara
{
	public PromptInfo stResultInfo;
	public byte bURLNum;
	public FloatingLayerADURL[] astStURL;	//[O/C](referto bURLNum)
	public byte bContentNum;
	public FloatingLayerADContent[] astStContent;	//[O/C](referto bContentNum)
	public byte bActivityQualifyNum;
	/// <summary>
	/// Single record, not an array: any nonzero bActivityQualifyNum, whether 1 or 5, sends exactly
	/// one ActivityQualifyInfo.
	/// </summary>
	public ActivityQualifyInfo stActivityQualifyInfo;	//[C](0 < bActivityQualifyNum)

	public CSResGetFloatingLayerADPara()
	{
		stResultInfo = new PromptInfo();
		astStURL = new FloatingLayerADURL[ProtocolMacros.MAX_FLAYERAD_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_FLAYERAD_NUM; i++) { astStURL[i] = new FloatingLayerADURL(); }
		astStContent = new FloatingLayerADContent[ProtocolMacros.MAX_FLAYERAD_NUM];
		for (int i = 0; i < ProtocolMacros.MAX_FLAYERAD_NUM; i++) { astStContent[i] = new FloatingLayerADContent(); }
		// Allocated even when no activity is sent, so the field is not null after construction.
		stActivityQualifyInfo = new ActivityQualifyInfo();
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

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

		iRet = destBuf.writeUInt8(bURLNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Both lists are bounded by the same constant, and each is checked only after its count
		// byte has been written.
		if (ProtocolMacros.MAX_FLAYERAD_NUM < bURLNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bURLNum; i++)
		{
			iRet = astStURL[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bContentNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Example: bURLNum 2 and bContentNum 0 writes a URL count, two URL entries and a zero
		// count byte, then moves straight on to bActivityQualifyNum.
		if (ProtocolMacros.MAX_FLAYERAD_NUM < bContentNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bContentNum; i++)
		{
			iRet = astStContent[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeUInt8(bActivityQualifyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Unlike the two lists there is no upper bound here, because the count only switches the
		// one record on or off.
		if (0 < bActivityQualifyNum)
		{
			iRet = stActivityQualifyInfo.pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readUInt8(ref bURLNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_FLAYERAD_NUM < bURLNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bURLNum; i++)
		{
			iRet = astStURL[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Read only after all bURLNum URL entries have been consumed; a failure in any URL entry
		// returns before this point.
		iRet = srcBuf.readUInt8(ref bContentNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.MAX_FLAYERAD_NUM < bContentNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bContentNum; i++)
		{
			iRet = astStContent[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readUInt8(ref bActivityQualifyNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// When the count is 0, stActivityQualifyInfo is not read and keeps the values it had
		// before this call.
		if (0 < bActivityQualifyNum)
		{
			iRet = stActivityQualifyInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
