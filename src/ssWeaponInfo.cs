/*
 * Static table of owned weapons keyed by weapon ID, each holding its level.
 */
using System.Collections.Generic;
using UnityEngine;
using SSRes;
using Protocol;

public class ssWeaponInfo
{
    public static Dictionary<uint, WeaponInfo> m_WeaponList = new Dictionary<uint, WeaponInfo>();

    /// <summary>
    /// Adds only unknown IDs; an existing weapon keeps its level, which only UpdateWeaponInfo
    /// changes.
    /// </summary>
    public static void AddWeaponInfo(uint weaponID, byte level)
    {
        if (QueryWeaponInfo(weaponID) == null)
        {
            m_WeaponList[weaponID] = new WeaponInfo();
            m_WeaponList[weaponID].dwID = weaponID;
            m_WeaponList[weaponID].bLevel = level;
        }
    }

    /// <summary>
    /// Unknown IDs are ignored rather than added.
    /// </summary>
    public static void UpdateWeaponInfo(uint weaponID, byte level)
    {
        if (m_WeaponList.ContainsKey(weaponID) )
        {
            m_WeaponList[weaponID].bLevel = level;
        }
    }

    public static WeaponInfo QueryWeaponInfo(uint weaponID)
    {
        if (m_WeaponList.ContainsKey(weaponID))
        {
            return m_WeaponList[weaponID];
        }

        return null;
    }
}
