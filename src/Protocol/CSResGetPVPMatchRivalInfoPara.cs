/*
 * Serializes the response with a rival's match info. It writes a result PromptInfo, a match
 * DataVersion, the rival's visible info and a money-use array, followed by a second DataVersion
 * from version 53 on. The cut version is clamped to at most 55 and must be at least 42. The
 * clamped value is passed to each nested struct, so each can apply its own version gates. pack and
 * unpack keep the same field order and return the first error code any step gives.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class CSResGetPVPMatchRivalInfoPara
	{
		public static readonly uint BASEVERSION = 42;
		/// <summary>
		/// CURRVERSION is 55, higher than the version that gates stReqVersion, so versions 53 to 55
		/// all include it.
		/// </summary>
		public static readonly uint CURRVERSION = 55;
		public static readonly uint VERSION_stReqVersion = 53;
		public PromptInfo stResultInfo;
		public DataVersion stMatchVersion;
		public PlayerVisibleBaseInfoForPVPMatch stRivalInfo;
		public MoneyUseInfoArray stMoneyUseInfoArray;
		public DataVersion stReqVersion;
		/// <summary>
		/// All five nested objects are allocated so that pack and unpack never meet a null member.
		/// </summary>
		public CSResGetPVPMatchRivalInfoPara()
		{
			stResultInfo = new PromptInfo();
			stMatchVersion = new DataVersion();
			stRivalInfo = new PlayerVisibleBaseInfoForPVPMatch();
			stMoneyUseInfoArray = new MoneyUseInfoArray();
			stReqVersion = new DataVersion();
		}
		public TdrError.ErrorType construct()
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			return iRet;
		}
		public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
		{
			TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
			// For example, a cutVer of 0 or 70 becomes 55, 54 stays 54, and 30 is refused just
			// below.
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// The four leading structs are written unconditionally and in this fixed order.
			iRet = stResultInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = stMatchVersion.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = stRivalInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = stMoneyUseInfoArray.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// At cut versions 42 to 52 the encoding ends after the money-use array.
			if (VERSION_stReqVersion <= cutVer)
			{
				iRet = stReqVersion.pack(ref destBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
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
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// The reads mirror pack exactly, and each nested unpack gets the clamped version.
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = stMatchVersion.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = stRivalInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			iRet = stMoneyUseInfoArray.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// stReqVersion is present only when the clamped version is 53 or more, matching the
			// writer's gate.
			if (VERSION_stReqVersion <= cutVer)
			{
				iRet = stReqVersion.unpack(ref srcBuf, cutVer);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
			}
			else
			{
				// For older data, construct is called on stReqVersion instead of reading it, and
				// its result is returned.
				iRet = stReqVersion.construct();
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
			}
			return iRet;
		}
	}
}
