/*
 * Counts down the tire refill timer and asks the server for a refill when it runs out.
 * UpdateHeartCount is called repeatedly. It only counts while the player's base info is loaded,
 * Tire is below MaxHeartCount, time remains and timing is enabled. When the countdown reaches zero
 * it calls RequestRefillTire. ResponseRefillTire replaces the tire count and both timers with the
 * server's values and refreshes the open menus, or schedules a retry.
 */
using UnityEngine;
using Protocol;

public class ssHeartData
{
    public const int MaxHeartCount = 5;
    /// <summary>
    /// Real time of the last counted tick. Zero means no tick has been counted yet, so the first
    /// tick falls back to Time.deltaTime.
    /// </summary>
    public static float lastRealTireTime = 0;

    // in seconds
    public static float RefillTime = 600;
    public static float NextRefillTireTime = 600;
    public static bool EnableRefillTireTiming = true;
    public static void StartRefillTireTiming()
    {
        EnableRefillTireTiming = true;
    }
    public static void StopRefillTireTiming()
    {
        EnableRefillTireTiming = false;
    }

    private static void ResponseRefillTire(CSMsgResult result, CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            CSResRefillTirePara para = msg.stMsgPara.stResRefillTirePara;
            ssPlayerInfo.Tire = (int)para.dwNewTireNum;
            // The server's remaining time replaces the local countdown, so any drift built up in
            // UpdateHeartCount is discarded here.
            NextRefillTireTime = para.dwRemainRefillTime;
            RefillTime = para.dwRefillTime;

            if (MenuComponent<MenuTopNav>.HasInstance)
            {
                MenuComponent<MenuTopNav>.Refresh();
            }
            if (MenuComponent<MenuQuickStart>.HasInstance)
            {
                MenuComponent<MenuQuickStart>.Refresh();
            }
        }
        else
        {
            // try it again after 10 seconds
			CoroutineManager.Invoke(typeof(ssHeartData), "RequestRefillTire", 10);
            // The retry is looked up by its name string, so the string must keep matching
            // RequestRefillTire.
            Network.Instance.DefaultErrorHandler(false);
        }
    }
    public static void RequestRefillTire()
    {
        CSMsg msg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_REQ_REFILL_TIRE);
        CSReqRefillTirePara para = msg.stMsgPara.stReqRefillTirePara;
        para.dwCurTireNum = (uint)(ssPlayerInfo.Tire + 1);
        Network.Instance.SendCSMsg(ref msg, ResponseRefillTire);
    }

    public static void UpdateHeartCount()
    {
        if (ssPlayerInfo.m_SelfPlayerBaseInfo != null &&
            ssPlayerInfo.Tire < MaxHeartCount &&
            NextRefillTireTime > 0 && 
            EnableRefillTireTiming
        )
        {
            float delta = 0;
            if (lastRealTireTime <= 0)
            {
                // first time
                delta = Time.deltaTime;
            }
            else
            {
                // realtimeSinceStartup is not scaled by Time.timeScale, so the countdown follows
                // wall-clock time. For example, last 100.0 and now 100.5 give a delta of 0.5.
                delta = Time.realtimeSinceStartup - lastRealTireTime;
            }
            lastRealTireTime = Time.realtimeSinceStartup;

            NextRefillTireTime -= delta;

            if (NextRefillTireTime <= 0)
            {
                RequestRefillTire();
            }
        }
    }
}
