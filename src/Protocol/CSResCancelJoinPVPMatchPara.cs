/*
 * Serializes the response to a cancel-join request: a PromptInfo result, then a DataVersion from
 * version 53 on. The normalised cut version is passed down to PromptInfo and DataVersion, so they
 * can apply their own version gates. pack and unpack walk the fields in one shared order and stop
 * at the first error code returned by a nested call.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class CSResCancelJoinPVPMatchPara
	{
		public static readonly uint BASEVERSION = 42;
		public static readonly uint CURRVERSION = 53;
		public static readonly uint VERSION_stReqVersion = 53;
		public PromptInfo stResultInfo;
		public DataVersion stReqVersion;
		/// <summary>
		/// Both nested objects are created here, because pack and unpack dereference them without a
		/// null check.
		/// </summary>
		public CSResCancelJoinPVPMatchPara()
		{
			stResultInfo = new PromptInfo();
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
			if (0 == cutVer || CURRVERSION < cutVer)
			{
				cutVer = CURRVERSION;
			}
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			// The result info is written first at every accepted version; its byte size depends on
			// PromptInfo's own pack.
			iRet = stResultInfo.pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// Cut versions 42 to 52 stop after the result info, with no DataVersion.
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
			// The nested unpack receives the already-clamped version, not the caller's raw value.
			iRet = stResultInfo.unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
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
				// Data older than 53 has no DataVersion, so construct is run on the existing
				// object.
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
