/*
 * Serializes a request body that holds a single placeholder byte: pack writes it and unpack reads
 * it back, each after the same version clamp.
 */
namespace Protocol
{
public class CSReqGetVehicleActivityInfoPara 
{
	public static readonly uint BASEVERSION = 7;
	public static readonly uint CURRVERSION = 7;
	public tsf4g_tdr_csharp.TdrError.ErrorType construct() 
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}
	public tsf4g_tdr_csharp.TdrError.ErrorType pack(			ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		// A cutVer of 0, or one above CURRVERSION, falls back to CURRVERSION. Both constants are
		// 7, so every accepted cutVer becomes 7 and anything below 7 is rejected.
		if (0 == cutVer || CURRVERSION < cutVer) 
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
		ret = destBuf.writeUInt8(bDummyData);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
		return ret;
	}
	public tsf4g_tdr_csharp.TdrError.ErrorType unpack(ref tsf4g_tdr_csharp.TdrReadBuf srcBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		if (0 == cutVer || CURRVERSION < cutVer) 
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}

		ret = srcBuf.readUInt8(ref bDummyData);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
		return ret;
	}
	/// <summary>
	/// This is the only field on the wire, so exactly one byte is written or read.
	/// </summary>
	public byte 	bDummyData;
}
}
