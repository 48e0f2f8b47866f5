using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// What an award gives, selected by AwardInfo.bContentType (ENMAWARDCONTENTTYPE).
/// </summary>
public class AwardContent
{
	public uint dwTireNum;	//selector ENMAWARDCONTENTTYPE.EACT_TIRE
	public uint dwGoldNum;	//selector ENMAWARDCONTENTTYPE.EACT_GOLD
	public ItemValueInfo stItemValue;	//selector ENMAWARDCONTENTTYPE.EACT_ITEM
	public uint dwExpNum;	//selector ENMAWARDCONTENTTYPE.EACT_EXP
	public uint dwTrophyNum;	//selector ENMAWARDCONTENTTYPE.EACT_TROPHY

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Creates the member that the selector names if it is not there yet and returns it; null for a
	/// selector that names no member.
	/// </summary>
	public object select(long selector)
	{
		if ((long)(ENMAWARDCONTENTTYPE.EACT_TIRE) == selector) { return dwTireNum; }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_GOLD) == selector) { return dwGoldNum; }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_ITEM) == selector) { if (null == stItemValue) { stItemValue = new ItemValueInfo(); } return stItemValue; }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_EXP) == selector) { return dwExpNum; }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_TROPHY) == selector) { return dwTrophyNum; }
		return null;
	}

	public TdrError.ErrorType construct(long selector)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if ((long)(ENMAWARDCONTENTTYPE.EACT_TIRE) == selector) { dwTireNum = 0; }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_GOLD) == selector) { dwGoldNum = 0; }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_ITEM) == selector) { iRet = ((ItemValueInfo)select(selector)).construct(); }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_EXP) == selector) { dwExpNum = 0; }
		if ((long)(ENMAWARDCONTENTTYPE.EACT_TROPHY) == selector) { dwTrophyNum = 0; }

		return iRet;
	}

	public TdrError.ErrorType pack(long selector, ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ENMAWARDCONTENTTYPE.EACT_TIRE) == selector)
		{
			iRet = destBuf.writeUInt32(dwTireNum);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_GOLD) == selector)
		{
			iRet = destBuf.writeUInt32(dwGoldNum);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_ITEM) == selector)
		{
			iRet = ((ItemValueInfo)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_EXP) == selector)
		{
			iRet = destBuf.writeUInt32(dwExpNum);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_TROPHY) == selector)
		{
			iRet = destBuf.writeUInt32(dwTrophyNum);
		}

		return iRet;
	}

	public TdrError.ErrorType unpack(long selector, ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ENMAWARDCONTENTTYPE.EACT_TIRE) == selector)
		{
			iRet = srcBuf.readUInt32(ref dwTireNum);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_GOLD) == selector)
		{
			iRet = srcBuf.readUInt32(ref dwGoldNum);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_ITEM) == selector)
		{
			iRet = ((ItemValueInfo)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_EXP) == selector)
		{
			iRet = srcBuf.readUInt32(ref dwExpNum);
		}
		else if ((long)(ENMAWARDCONTENTTYPE.EACT_TROPHY) == selector)
		{
			iRet = srcBuf.readUInt32(ref dwTrophyNum);
		}

		return iRet;
	}
}
}
