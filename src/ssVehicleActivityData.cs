/*
 * Caches the server's vehicle skill activities and answers which activity, if any, currently
 * applies to a vehicle. RequestVehicleActivity sends the request and shows a loading menu.
 * ResponseVehicleActivity releases that menu, calls FinishCurrentTask, and on success replaces
 * m_Activitys with the returned entries; on error the cache is left unchanged.
 * GetVehicleActivityInfo then reads that cache.
 */
using System.Collections.Generic;

public class ssVehicleActivityData
{
    public class VehicleActivityInfo
	{
		public uint m_BeginTime;
		public uint m_EndTime;
		public List<uint> m_SkillID = new List<uint>();
		public List<int> m_SkillPara = new List<int>();
	}
	
	public static List<Protocol.VehicleSkillActivityInfo> m_Activitys = new List<Protocol.VehicleSkillActivityInfo>();
	/// <summary>
	/// Maps ID to its native vehicle ID and returns the first cached activity running now that
	/// lists that vehicle, copying its time range and each skill's ID and first parameter;
	/// otherwise it returns null. Running means strictly after the begin time and strictly before
	/// the end time.
	/// </summary>
	public static VehicleActivityInfo GetVehicleActivityInfo(uint ID)
	{
		uint vehicleNativeid = ssVehicleInfo.GetNativeID(ID);
		
		for(int i=0; i<m_Activitys.Count; i++)
		{
			Protocol.VehicleSkillActivityInfo activity = m_Activitys[i];
			for(int k=0; k<activity.bVehicleNum; k++)
			{
				Protocol.ActivityVehicleSkillInfo vehicle = activity.astActivityVehicleSkillInfo[k];
				bool isActiviting = activity.dwBeginDateTime < ssUtil.GetCurrentServerTime() && activity.dwEndDateTime > ssUtil.GetCurrentServerTime();
				if(vehicle.dwVehicleID == vehicleNativeid && isActiviting)
				{
					VehicleActivityInfo val = new VehicleActivityInfo();
					val.m_BeginTime = activity.dwBeginDateTime;
					val.m_EndTime = activity.dwEndDateTime;
					
					for(int j=0; j<vehicle.bSkillNum; j++)
					{
						val.m_SkillID.Add((uint)vehicle.astSkill[j].wID);
						val.m_SkillPara.Add(vehicle.astSkill[j].iPara1);
					}
					
					return val;
				}
			}
		}
		return null;
	}
	
	public static void RequestVehicleActivity()
	{
		Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_VEHICLE_REQ_ACTIVITY_INFO);
		Protocol.CSReqGetVehicleActivityInfoPara param = msg.stMsgPara.stReqGetVehicleActivityInfoPara;
		Network.Instance.SendCSMsg(ref msg, new CSMsgDelegate(ResponseVehicleActivity));
		MenuLoading.Create(string.Empty);
	}
	
	public static void ResponseVehicleActivity(CSMsgResult result, Protocol.CSMsg msg)
	{
		MenuLoading.ReleaseObject();
		ssPlayerInfo.Instance.FinishCurrentTask();
		if (result == CSMsgResult.NoError)
		{
			m_Activitys.Clear();
			Protocol.CSResGetVehicleActivityInfoPara param = msg.stMsgPara.stResGetVehicleActivityInfoPara;
			for(int i=0; i<param.bActivityNum; i++)
			{
				m_Activitys.Add(param.astActivityInfo[i]);
			}
		}
	}
}
