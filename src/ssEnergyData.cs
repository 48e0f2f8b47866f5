using UnityEngine;
using Protocol;

/// <summary>
/// Client-side energy recharge clock, run like ssHeartData's: the local countdown only decides
/// when to ask the server to recharge; the server's answer holds the real energy.
/// </summary>
public class ssEnergyData
{
    /// <summary>
    /// Seconds until the next energy point; 0 or less while no countdown runs.
    /// </summary>
    public static float fNextChargeTime = 0;
    static float lastRealChargeTime = 0;
    static bool EnableRefillEnergyTiming = true;

    public static void StartRefillEnergyTiming()
    {
        EnableRefillEnergyTiming = true;
    }

    public static void StopRefillEnergyTiming()
    {
        EnableRefillEnergyTiming = false;
    }

    public static void RequestRefillEnergy()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_RECHARGE_ENERGY);
        Network.Instance.SendCSMsg(ref msg, ResponseRefillEnergy);
    }

    /// <summary>
    /// The reply holds the energy now and the seconds to the next point, from which the countdown
    /// runs again. A refused recharge changes neither; an expired countdown then waits for the
    /// next request.
    /// </summary>
    static void ResponseRefillEnergy(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResRechargeEnergyPara para = msg.stMsgPara.stResRechargeEnergyPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                ssPlayerInfo.Energy = (int)para.dwCurEnergy;
                fNextChargeTime = para.dwRemainRechargeTime;
            }
            if (MenuComponent<MenuLevelTopNav>.HasInstance)
            {
                MenuComponent<MenuLevelTopNav>.Refresh();
            }
        }
        else
        {
            // try it again after 10 seconds
            CoroutineManager.Invoke(typeof(ssEnergyData), "RequestRefillEnergy", 10);
            Network.Instance.DefaultErrorHandler(false);
        }
    }

    /// <summary>
    /// Meant to run every frame. Ticks only below full energy, while a countdown runs and timing is
    /// enabled, so one request goes out per expiry.
    /// </summary>
    public static void UpdateEnergyCount()
    {
        if (ssPlayerInfo.m_SelfPlayerBaseInfo != null &&
            ssPlayerInfo.Energy < ProtocolMacros.MAX_ENERGY_VALUE &&
            fNextChargeTime > 0 &&
            EnableRefillEnergyTiming
        )
        {
            // Wall-clock time after the first tick, so time spent paused still counts.
            float delta = (lastRealChargeTime <= 0) ? Time.deltaTime : Time.realtimeSinceStartup - lastRealChargeTime;
            lastRealChargeTime = Time.realtimeSinceStartup;

            fNextChargeTime -= delta;
            if (fNextChargeTime <= 0)
            {
                RequestRefillEnergy();
            }
        }
    }
}
