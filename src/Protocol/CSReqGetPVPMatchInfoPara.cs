/*
 * Serializes a request made of one byte, bDummyData, with a version window of exactly 42.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class CSReqGetPVPMatchInfoPara
	{
		/// <summary>
		/// Both version bounds are 42, so 0 and every value of 42 or more map to 42, and 1 to 41
		/// are refused.
		/// </summary>
		public static readonly uint BASEVERSION = 42;
		public static readonly uint CURRVERSION = 42;
		/// <summary>
		/// The single byte that forms the whole encoded request.
		/// </summary>
		public byte bDummyData;
		public CSReqGetPVPMatchInfoPara()
		{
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
			// Only cut versions below 42 can reach this error, because larger values were clamped
			// just above.
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bDummyData);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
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
			// Reading fails with the buffer's error code if the byte cannot be read, and that code
			// is returned as is.
			iRet = srcBuf.readUInt8(ref bDummyData);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			return iRet;
		}
	}
}
