/*
 * Serializes an upgrade response: a nested PromptInfo result, two nested VehicleIDInfo records,
 * then four 32-bit amounts. pack writes and unpack reads the same sequence, and each nested call
 * receives the already-clamped cutVer. The first error from any step is returned at once, so a
 * failed unpack can leave this object partly filled.
 */
namespace Protocol
{
public class CSResUpgradeVehiclePara 
{
	/// <summary>
	/// All three nested objects are allocated up front, so the nested pack and unpack calls always
	/// have an instance to work on.
	/// </summary>
	public CSResUpgradeVehiclePara()
	{
		stResultInfo = new PromptInfo();
		stOldVehicleID = new VehicleIDInfo();
		stNewVehicleID = new VehicleIDInfo();
	}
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
		// A cutVer of 0 or above CURRVERSION falls back to CURRVERSION. With both constants at 1,
		// any other value is rejected.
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

		// The two VehicleIDInfo records share one type, so only their position tells them apart.
		// The first is the old record and the second is the new one, and unpack must keep that
		// order.
		ret = stOldVehicleID.pack(ref destBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	

		ret = stNewVehicleID.pack(ref destBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}	

		// The four amounts are 4 bytes each, 16 bytes after the nested records, in the order
		// consumed gold, current gold, consumed trophy, current trophy.
		ret = destBuf.writeUInt32(dwConsumedGold);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = destBuf.writeUInt32(dwCurGold);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = destBuf.writeUInt32(dwConsumedTrophy);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = destBuf.writeUInt32(dwCurTrophy);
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

		ret = stResultInfo.unpack(ref srcBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		// These reads mirror the pack order exactly. Reading the new record before the old would
		// swap their contents without raising any error.
		ret = stOldVehicleID.unpack(ref srcBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		ret = stNewVehicleID.unpack(ref srcBuf, cutVer);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
	
		// If any of these reads fails, the amounts after it keep their values from before the
		// call.
		ret = srcBuf.readUInt32(ref dwConsumedGold);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = srcBuf.readUInt32(ref dwCurGold);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = srcBuf.readUInt32(ref dwConsumedTrophy);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}

		ret = srcBuf.readUInt32(ref dwCurTrophy);
		if (tsf4g_tdr_csharp.TdrError.ErrorType.TDR_NO_ERROR != ret)
		{
			return ret;
		}
		return ret;
	}
	public PromptInfo stResultInfo;
	public VehicleIDInfo stOldVehicleID;
	public VehicleIDInfo stNewVehicleID;
	public uint 	dwConsumedGold;
	public uint 	dwCurGold;
	public uint 	dwConsumedTrophy;
	public uint 	dwCurTrophy;
}
}
