using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The settings of a station rule, selected by SingleRateCfg.bLogicType (ENMSTATIONLOGICTYPE).
/// </summary>
public class LogicCfgUnion
{
	public LogicGetGem stLogicGetGem;	//selector ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM
	public LogicFastBurn stLogicFastBurn;	//selector ENMSTATIONLOGICTYPE.ESLT_FASTBURN_MILAGE
	public LogicCPSpeed stLogicCPSpeed;	//selector ENMSTATIONLOGICTYPE.ESLT_CPSPEED_MILAGE
	public LogicNitro stLogicNitro;	//selector ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Creates the member that the selector names if it is not there yet and returns it; null for a
	/// selector that names no member.
	/// </summary>
	public object select(long selector)
	{
		// The other members keep whatever they hold; calling again returns the same object.
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM) == selector) { if (null == stLogicGetGem) { stLogicGetGem = new LogicGetGem(); } return stLogicGetGem; }
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_FASTBURN_MILAGE) == selector) { if (null == stLogicFastBurn) { stLogicFastBurn = new LogicFastBurn(); } return stLogicFastBurn; }
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_CPSPEED_MILAGE) == selector) { if (null == stLogicCPSpeed) { stLogicCPSpeed = new LogicCPSpeed(); } return stLogicCPSpeed; }
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO) == selector) { if (null == stLogicNitro) { stLogicNitro = new LogicNitro(); } return stLogicNitro; }
		return null;
	}

	public TdrError.ErrorType construct(long selector)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// A selector naming no member creates nothing and still returns TDR_NO_ERROR.
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM) == selector) { iRet = ((LogicGetGem)select(selector)).construct(); }
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_FASTBURN_MILAGE) == selector) { iRet = ((LogicFastBurn)select(selector)).construct(); }
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_CPSPEED_MILAGE) == selector) { iRet = ((LogicCPSpeed)select(selector)).construct(); }
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO) == selector) { iRet = ((LogicNitro)select(selector)).construct(); }

		return iRet;
	}

	/// <summary>
	/// The selector itself is not written; unpack must get the same value, or the bytes are read as
	/// another member.
	/// </summary>
	public TdrError.ErrorType pack(long selector, ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		// The normalized cutVer is passed on to the member unchanged.
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM) == selector)
		{
			// select creates the member if it was never set, so it packs with its default field
			// values.
			iRet = ((LogicGetGem)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(ENMSTATIONLOGICTYPE.ESLT_FASTBURN_MILAGE) == selector)
		{
			iRet = ((LogicFastBurn)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(ENMSTATIONLOGICTYPE.ESLT_CPSPEED_MILAGE) == selector)
		{
			iRet = ((LogicCPSpeed)select(selector)).pack(ref destBuf, cutVer);
		}
		else if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO) == selector)
		{
			iRet = ((LogicNitro)select(selector)).pack(ref destBuf, cutVer);
		}

		return iRet;
	}

	/// <summary>
	/// An unknown selector reads nothing and returns success, leaving the read position unchanged.
	/// </summary>
	public TdrError.ErrorType unpack(long selector, ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Only the member that the selector names goes on the wire; a selector naming none writes nothing.
		if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITTIME_GEM) == selector)
		{
			// Reading fills the member select returns, creating it if needed; the other members
			// are left as they were.
			iRet = ((LogicGetGem)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(ENMSTATIONLOGICTYPE.ESLT_FASTBURN_MILAGE) == selector)
		{
			iRet = ((LogicFastBurn)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(ENMSTATIONLOGICTYPE.ESLT_CPSPEED_MILAGE) == selector)
		{
			iRet = ((LogicCPSpeed)select(selector)).unpack(ref srcBuf, cutVer);
		}
		else if ((long)(ENMSTATIONLOGICTYPE.ESLT_LIMITMILAGE_NITRO) == selector)
		{
			iRet = ((LogicNitro)select(selector)).unpack(ref srcBuf, cutVer);
		}

		return iRet;
	}
}
}
