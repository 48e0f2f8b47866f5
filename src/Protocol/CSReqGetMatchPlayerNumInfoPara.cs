/*
 * Packs and unpacks a request whose only content is the byte bDummy. A successful encoding is
 * therefore one byte long. Its version window is a single value, 53.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class CSReqGetMatchPlayerNumInfoPara
	{
		/// <summary>
		/// Base and current version are equal, so after clamping only a cutVer of 0 or at least 53
		/// is accepted.
		/// </summary>
		public static readonly uint BASEVERSION = 53;
		public static readonly uint CURRVERSION = 53;
		/// <summary>
		/// The only field on the wire, written and read as an unsigned 8-bit value.
		/// </summary>
		public byte bDummy;
		public CSReqGetMatchPlayerNumInfoPara()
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
			// A cutVer from 1 to 52 fails here with TDR_ERR_CUTVER_TOO_SMALL, before any byte is
			// touched.
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt8(bDummy);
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
			// unpack reads straight into the field through ref.
			iRet = srcBuf.readUInt8(ref bDummy);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			return iRet;
		}
	}
}
