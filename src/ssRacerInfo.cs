/*
 * Wraps a racer ID in IntCrypto and provides static access to the DF-mode racer skill table cached
 * in ssPlayerProfile. RequestGetRacerDFSkillInfo sends the cached table's version, or zeros when
 * nothing is cached. The response saves the new table only when bNeedUpdate is 1. GetDFRacerSkill
 * and GetDFRacerSkillDesc read from that saved table.
 */
using System;
using UnityEngine;
using Protocol;

public class ssRacerInfo
{
	/// <summary>
	/// The ID is stored as an int, so the uint passed to the constructor is cast. Values above
	/// int.MaxValue come back negative from ID.
	/// </summary>
	private IntCrypto _ID = new IntCrypto();
    public uint m_ObtainTime = 0;
    public int m_ValidTime = 0;

	public ssRacerInfo(uint inID)
	{
		_ID.Value = (int)inID;
	}

    public int ID
    {
        get{ return _ID.Value; }
    }

    public static void RequestGetRacerDFSkillInfo()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_RACERINFO_REQ_GET_DFSKILL_INFO);
        CSReqGetDFModeRacerSkillPara para = msg.stMsgPara.stReqGetRacerDFSkillPara;
        // Zero versions are sent when no table is cached, so the server can decide from the
        // reported version whether to send data.
        para.dwVersion = 0;
        para.stClientVersion.dwMajor = 0;
        para.stClientVersion.dwMinor = 0;
        ssPlayerProfile profile = ssPlayerProfile.Instance;
        if (profile != null && profile.m_DFModeRacerSkillInfo != null)
        {
            para.dwVersion = profile.m_DFModeRacerSkillInfo.stRacerDFSkillArray.dwVersion;
            para.stClientVersion.dwMajor = profile.m_DFModeRacerSkillInfo.stRacerDFSkillArray.stClientVersion.dwMajor;
            para.stClientVersion.dwMinor = profile.m_DFModeRacerSkillInfo.stRacerDFSkillArray.stClientVersion.dwMinor;
        }

        Network.Instance.SendCSMsg(ref msg, ResponseGetRacerDFSkillInfo);
    }

    static void ResponseGetRacerDFSkillInfo(CSMsgResult result, CSMsg msg)
    {
        // Finishes the current task before checking the result. No loading overlay is used for
        // this request.
        ssPlayerInfo.Instance.FinishCurrentTask();

        if (result == CSMsgResult.NoError)
        {
            CSResGetDFModeRacerSkillPara para = msg.stMsgPara.stResGetRacerDFSkillPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                if (para.bNeedUpdate == 1)
                    ssPlayerProfile.Instance.SaveDFModeRacerSkillInfo(para);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    public static String GetDFRacerSkillDesc(RacerDFSkillInfo skill)
    {
        // The localization key is "DFRacerSkill_" followed by the skill's bID. Its format
        // placeholder receives dwPara1 divided by 10.
        return string.Format(Localization.instance.Get("DFRacerSkill_" + skill.bID.ToString()), skill.dwPara1/10);
    }

    public static RacerInfo CurRacerInfo { get; set; }

    public static CSResGetDFModeRacerSkillPara DFRacerSkillInfo { get { return ssPlayerProfile.Instance.m_DFModeRacerSkillInfo; } }

    /// <summary>
    /// Looks up the racer's entry among the first bRacerNum entries and returns its skill array.
    /// outSkillNum receives the entry's bSkillNum. When nothing is cached or the racer is not
    /// listed, outSkillNum is 0 and the result is null.
    /// </summary>
    public static RacerDFSkillInfo[] GetDFRacerSkill(uint id, ref byte outSkillNum)
    {
        if (DFRacerSkillInfo != null)
        {
            byte racerNum = DFRacerSkillInfo.stRacerDFSkillArray.bRacerNum;
            for (byte i = 0; i < racerNum; i++)
            {
                RacerDFVisbleSkillInfo visInfo = DFRacerSkillInfo.stRacerDFSkillArray.astRacerDFVisbleSkillInfo[i];
                if (visInfo.dwRacerID == id)
                {
                    outSkillNum = visInfo.bSkillNum;
                    return visInfo.astRacerDFSkillInfo;
                }
            }
        }
         
        outSkillNum = 0;
        return null;
    }

}
