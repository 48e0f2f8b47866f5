/*
 * Serializes a request of three fixed-width fields: a 32-bit vehicle ID, a one-byte refit type and
 * a 32-bit parameter version, 9 bytes in all. pack and unpack handle the fields in the same order,
 * and that order is the only thing that matches bytes to fields.
 */
namespace Protocol
{
public class CSReqRefitVehiclePara 
{
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	public tsf4g_tdr_csharp.TdrError.ErrorType construct() 
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}
	public tsf4g_tdr_csharp.TdrError.ErrorType pack(			ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		// A cutVer of 0 or above CURRVERSION falls back to CURRVERSION. Both constants are 1, so
		// no accepted value selects a different layout.
		if (0 == cutVer || CURRVERSION < cutVer) 
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL;
		}
		
		// Each write stops the method on its first error, so the buffer can hold a partial record
		// when an error is returned.
		ret = destBuf.writeUInt32(dwVehicleID);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = destBuf.writeUInt8(bRefitType);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = destBuf.writeUInt32(dwVehicleParamVersion);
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

		// Reading stops at the first failed field, so later fields keep whatever values they held
		// before the call.
		ret = srcBuf.readUInt32(ref dwVehicleID);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = srcBuf.readUInt8(ref bRefitType);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = srcBuf.readUInt32(ref dwVehicleParamVersion);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
		return ret;
	}
	/// <summary>
	/// The wire widths follow these types: 4, 1 and 4 bytes, in this declaration order.
	/// </summary>
	public uint 	dwVehicleID;
	public byte 	bRefitType;
	public uint 	dwVehicleParamVersion;
}
}
