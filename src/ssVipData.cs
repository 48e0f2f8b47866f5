/*
 * Static VIP flags and values shared across the client, with one query on them.
 */
using System.Collections.Generic;
using UnityEngine;

public class ssVipData
{
	public static bool m_VipWo = false;
	public static bool m_VipQQ = false;
    public static uint m_VipLevel = 0;
    public static int m_VipDiscount = 0;
    public static List<uint> m_VipFreeItemID = new List<uint>();
    public static int m_VipEndTime = 0;
    public static uint m_VipFreeItemNum = 0;
    /// <summary>
    /// A set close tag for VIP display makes this false whatever m_VipQQ holds.
    /// </summary>
    public static bool IsRedVip()
    {
        bool result = ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_VIP_DISPLAY);
        if (result == true)
        {
            return false;
        }

        return m_VipQQ;
    }
}
