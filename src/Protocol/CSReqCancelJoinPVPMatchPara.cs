/*
 * Serializes a request to cancel joining a match, at a chosen cut version. The request holds a
 * match ID, plus a DataVersion that is present only from version 53 on. pack and unpack share one
 * version rule: 0 or anything above 53 means 53, and anything below 42 is rejected. Each then
 * processes the fields in the same fixed order and returns the first error code it meets.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class CSReqCancelJoinPVPMatchPara
	{
		public static readonly uint BASEVERSION = 42;
		public static readonly uint CURRVERSION = 53;
		public static readonly uint VERSION_stReqVersion = 53;
		public uint dwMatchID;
		public DataVersion stReqVersion;
		/// <summary>
		/// Allocates the nested DataVersion, which pack and unpack dereference directly.
		/// </summary>
		public CSReqCancelJoinPVPMatchPara()
		{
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
			// The match ID always comes first on the wire, before any version-gated field.
			iRet = destBuf.writeUInt32(dwMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// Worked case: cutVer 53 writes 4 bytes plus the DataVersion, while cutVer 42 writes
			// only the 4 bytes.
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
			iRet = srcBuf.readUInt32(ref dwMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// The same gate as in pack keeps the read position in step with what the writer
			// emitted.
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
				// If the data is older than 53, stReqVersion is not read and is only passed to
				// construct.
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
