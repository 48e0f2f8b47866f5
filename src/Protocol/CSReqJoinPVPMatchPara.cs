/*
 * Converts a join-match request to and from a buffer. The request holds a match ID, plus a car ID
 * and a racer ID that were both added in version 52. The cut version is normalised to the range 42
 * to 52 before any field is handled. When unpack reads data older than 52, the two IDs it cannot
 * read are set to 0, so stale values do not survive.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
	public class CSReqJoinPVPMatchPara
	{
		public static readonly uint BASEVERSION = 42;
		/// <summary>
		/// CURRVERSION is 52 here, so a request for cut version 53 is lowered to 52.
		/// </summary>
		public static readonly uint CURRVERSION = 52;
		public static readonly uint VERSION_dwCarID = 52;
		public static readonly uint VERSION_dwRacerID = 52;
		public uint dwMatchID;
		public uint dwCarID;
		public uint dwRacerID;
		/// <summary>
		/// Every field is a plain uint, so nothing needs to be allocated.
		/// </summary>
		public CSReqJoinPVPMatchPara()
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
			if (BASEVERSION > cutVer)
			{
				return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
			}
			iRet = destBuf.writeUInt32(dwMatchID);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
			{
				return iRet;
			}
			// Example: cutVer 52 writes 12 bytes (match, car, racer), while cutVer 45 writes only
			// the 4-byte match ID.
			if (VERSION_dwCarID <= cutVer)
			{
				iRet = destBuf.writeUInt32(dwCarID);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
			}
			// This has its own gate equal to the car ID's, and is written after it; unpack keeps
			// the same order.
			if (VERSION_dwRacerID <= cutVer)
			{
				iRet = destBuf.writeUInt32(dwRacerID);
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
			if (VERSION_dwCarID <= cutVer)
			{
				iRet = srcBuf.readUInt32(ref dwCarID);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
			}
			else
			{
				// The older layout had no car ID, so the field is reset to 0 in place of a read.
				dwCarID = 0;
			}
			if (VERSION_dwRacerID <= cutVer)
			{
				iRet = srcBuf.readUInt32(ref dwRacerID);
				if (TdrError.ErrorType.TDR_NO_ERROR != iRet)
				{
					return iRet;
				}
			}
			else
			{
				// The racer ID is reset in the same way, so a reused object carries no earlier
				// value.
				dwRacerID = 0;
			}
			return iRet;
		}
	}
}
