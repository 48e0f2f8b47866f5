/*
 * Moves a vehicle id and up to 10 VehicleSkill entries through the TDR buffers: a uint32 id, a
 * uint8 count, then exactly bSkillNum skills. construct zeroes the id and the count and resets all
 * 10 slots. pack and unpack treat a cutVer of 0 or above CURRVERSION as CURRVERSION, reject it
 * below BASEVERSION, and pass it on to each skill.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The skills one vehicle has (in an activity or by default).
/// </summary>
public class ActivityVehicleSkillInfo
{
	public uint dwVehicleID;
	public byte bSkillNum;
	/// <summary>
	/// The constructor fills all 10 slots so unpack can read into them without allocating. Slots
	/// past bSkillNum are neither packed nor cleared by unpack.
	/// </summary>
	public VehicleSkill[] astSkill;	//[10] referto bSkillNum

	public ActivityVehicleSkillInfo()
	{
		astSkill = new VehicleSkill[10];
		for (int i = 0; i < 10; i++) { astSkill[i] = new VehicleSkill(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwVehicleID = 0;
		bSkillNum = 0;
		for (int i = 0; i < astSkill.Length; i++)
		{
			iRet = astSkill[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bSkillNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bSkillNum is a byte, so values 11 to 255 can occur. They are rejected here, after the
		// count byte has already been written.
		if (10 < bSkillNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bSkillNum; i++)
		{
			iRet = astSkill[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bSkillNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is rejected before the loop, so astSkill[i] is never indexed at 10 or above.
		if (10 < bSkillNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bSkillNum; i++)
		{
			iRet = astSkill[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
