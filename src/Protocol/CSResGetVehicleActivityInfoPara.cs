/*
 * Serializes a response made of a nested PromptInfo result, a one-byte count, and that many
 * VehicleSkillActivityInfo entries taken from a fixed 16-slot array. Both methods clamp cutVer
 * once and pass the clamped value to every nested pack or unpack, so all children use the same
 * effective version.
 */
namespace Protocol
{
public class CSResGetVehicleActivityInfoPara 
{
	/// <summary>
	/// All 16 slots are allocated up front, so unpack fills existing entries in place. Only the
	/// first bActivityNum entries are ever serialized.
	/// </summary>
	public CSResGetVehicleActivityInfoPara()
	{
		stResultInfo = new PromptInfo();
		astActivityInfo = new VehicleSkillActivityInfo[16];
		for (int i = 0; i < 16; i++) 
		{
			astActivityInfo[i] = new VehicleSkillActivityInfo();
		}
	}
	public static readonly uint BASEVERSION = 7;
	/// <summary>
	/// A cutVer of 0 or above 114 becomes 114, and values below 7 are rejected. For example, cutVer
	/// 50 passes through unchanged to the nested calls.
	/// </summary>
	public static readonly uint CURRVERSION = 114;
	public tsf4g_tdr_csharp.TdrError.ErrorType construct() 
	{
		tsf4g_tdr_csharp.TdrError.ErrorType	ret = tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR;
		return ret;
	}
	public tsf4g_tdr_csharp.TdrError.ErrorType pack(			ref tsf4g_tdr_csharp.TdrWriteBuf destBuf, uint cutVer)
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
		
		ret = stResultInfo.pack(ref destBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	

		// The count goes out ahead of the entries so the reader knows how many follow. A value
		// above 16 stops packing with TDR_ERR_REFER_SURPASS_COUNT.
		ret = destBuf.writeUInt8(bActivityNum);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
		if (16 < bActivityNum) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i = 0; i < bActivityNum; i++) 
		{
			ret = astActivityInfo[i].pack(ref destBuf, cutVer);
			if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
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

		ret = stResultInfo.unpack(ref srcBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		ret = srcBuf.readUInt8(ref bActivityNum);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
		// A count above 16 is rejected before the loop indexes the 16-slot array.
		if (16 < bActivityNum) 
		{
			return tsf4g_tdr_csharp.TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT;
		}
		for (int i = 0; i < bActivityNum; i++) 
		{
			ret = astActivityInfo[i].unpack(ref srcBuf, cutVer);
			if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
			{
				return ret;
			}
		}
		return ret;
	}
	public PromptInfo stResultInfo;
	public byte 	bActivityNum;
	public VehicleSkillActivityInfo[] 	astActivityInfo;
}
}
