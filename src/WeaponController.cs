using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The weapons of one owner (a vehicle, a mecha, a show room), one per slot. A weapon is the
/// prefab Weapon/Weapon_&lt;id&gt; with a LauncherBase, put on the slot's socket; slots without a
/// weapon are ignored by every call.
/// </summary>
public class WeaponController
{
    private const string WeaponResPath = "Weapon/Weapon_{0}";

    private GameObject mOwner = null;
    private List<LauncherBase> mWeapons = new List<LauncherBase>();

    public WeaponController(GameObject owner)
    {
        mOwner = owner;
    }

    public void AddWeapon(int index, Protocol.WeaponParam wParam, Transform socket, Transform showSocket)
    {
        if (wParam != null)
        {
            AddWeapon(index, wParam.dwWeaponID, wParam.dwLevel, socket, showSocket);
        }
    }

    /// <summary>
    /// The same weapon on the slot only changes its level; another one replaces it. Weapon id 0
    /// empties the slot.
    /// </summary>
    public void AddWeapon(int index, uint weaponID, uint level, Transform socket, Transform showSocket)
    {
        if (index < 0)
        {
            return;
        }
        LauncherBase old = GetWeapon(index);
        if (old != null && old.dwWeaponID == weaponID)
        {
            old.SetLevel(level);
            return;
        }
        DestroyWeapon(index);
        if (weaponID == 0 || socket == null)
        {
            return;
        }

        GameObject go = ssUtil.InstantiateResource(string.Format(WeaponResPath, weaponID), Vector3.zero, Quaternion.identity, Vector3.one, socket);
        LauncherBase launcher = (go != null) ? go.GetComponent<LauncherBase>() : null;
        if (launcher == null)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
            return;
        }
        while (mWeapons.Count <= index)
        {
            mWeapons.Add(null);
        }
        mWeapons[index] = launcher;
        launcher.Init(mOwner, weaponID, level, showSocket);
    }

    public LauncherBase GetWeapon(int index)
    {
        if (index >= 0 && index < mWeapons.Count && mWeapons[index] != null)
        {
            return mWeapons[index];
        }
        return null;
    }

    public void DestroyWeapon(int index)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            launcher.Release();
            Object.Destroy(launcher.gameObject);
        }
        if (index >= 0 && index < mWeapons.Count)
        {
            mWeapons[index] = null;
        }
    }

    public void DestroyAllWeapon()
    {
        for (int i = 0; i < mWeapons.Count; ++i)
        {
            DestroyWeapon(i);
        }
        mWeapons.Clear();
    }

    public void LaunchWeapon(int index)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            launcher.Launch();
        }
    }

    public void CeaseFireWeapon(int index)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            launcher.CeaseFire();
        }
    }

    public void ShowWeapon(int index)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            launcher.Show();
        }
    }

    public void HideWeapon(int index)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            launcher.Hide();
        }
    }

    public bool IsWeaponShowed(int index)
    {
        LauncherBase launcher = GetWeapon(index);
        return launcher != null && launcher.IsShowed;
    }

    public void SetWeaponLevel(int index, uint level)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            launcher.SetLevel(level);
        }
    }

    /// <summary>
    /// In UI mode (the arsenal's show room) bullets fly but do no damage.
    /// </summary>
    public void SetLauncherUIMode(int index, bool uiMode)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            launcher.UIMode = uiMode;
        }
    }

    /// <summary>
    /// Bullets fired from now on carry the owner's speed on top of their own.
    /// </summary>
    public void SetOwnerSpeed(Vector3 speed)
    {
        for (int i = 0; i < mWeapons.Count; ++i)
        {
            if (mWeapons[i] != null)
            {
                mWeapons[i].SetOwnerSpeed(speed);
            }
        }
    }

    /// <summary>
    /// Where the weapon shows its warning before it fires; the owner's position for an empty slot.
    /// </summary>
    public Vector3 GetWarningPos(int index)
    {
        LauncherBase launcher = GetWeapon(index);
        if (launcher != null)
        {
            return launcher.GetWarningPos();
        }
        return (mOwner != null) ? mOwner.transform.position : Vector3.zero;
    }
}
