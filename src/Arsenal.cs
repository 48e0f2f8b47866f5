/*
 * Builds and drives the arsenal show room. Init runs once: it loads a share camera and a show-room
 * prefab under this object, finds the bullet attach point and two cameras in the scene, and
 * creates two WeaponController instances. One controller sits on the attach point and fires a
 * preview of the selected weapon. The other mounts that weapon on the displayed car. Refresh
 * rebuilds the owned-weapon ID list and then steps to the selected weapon, which re-equips both
 * controllers, respawns the car and refreshes the arsenal menus. Init must run before Refresh,
 * because the ID list and the controllers are created there.
 */
using UnityEngine;
using System.Collections.Generic;using System.Text;

public class Arsenal : MonoBehaviour
{
	/// <summary>
	/// Static singleton, set in Awake and cleared in OnDestroy, so Instance is null before Awake
	/// and after destruction.
	/// </summary>
	private static Arsenal m_Instance;

    public float m_MoveDistance;
    
    private GameObject m_BulletAttachPoint;
    private GameObject m_BulletCamera;
    private GameObject m_WeaponCamera;

    /// <summary>
    /// ID of the weapon being shown. Init seeds it from ssPlayerInfo.CurWeaponID and NextWeapon
    /// updates it.
    /// </summary>
    public uint m_SelectedWeaponID ;
	/// <summary>
	/// Created in Init and kept inactive until SetWeaponShowCameraActive(true) swaps it in.
	/// </summary>
	public static GameObject m_WeaponShareCamera;
    private GameObject m_ShowRoomRoot;
    private GameObject m_Room;

    /// <summary>
    /// Lives on the bullet attach point; its slot 0 holds the preview weapon that Update fires each
    /// frame.
    /// </summary>
    private WeaponController BulletController;

    /// <summary>
    /// Owned weapon IDs, filled by RebuildWeaponsID; null until Init runs.
    /// </summary>
    public List<uint> m_weaponIDList;

	/// <summary>
	/// Position of m_SelectedWeaponID in m_weaponIDList. If it is still -1 when NextWeapon(0) runs
	/// with 4 weapons, (-1 % 4 + 4) % 4 gives 3, so the last weapon is shown.
	/// </summary>
	public int m_CurrentIndex = -1;

	public static Arsenal Instance
	{
		get { return m_Instance;}
	}

    public int WeaponCount
    {
        get { return m_weaponIDList.Count; }
    }

    private GameObject m_CurrentCar;

    public void Awake()
    {
        m_Instance = this;
		// Resetting the flag lets Init build the show room exactly once for this instance.
		m_bInit = false;
        m_EquipCarID = 0;
    }

    private WeaponController weaponController;

    public uint m_EquipCarID;

	private bool m_bInit;
    public void Init()
    {
        if (!m_bInit)
        {
            m_bInit = true;
            m_WeaponShareCamera = Instantiate(Resources.Load("UI/Normal/WeaponShareCamera")) as GameObject;
            m_WeaponShareCamera.transform.parent = transform;

            m_ShowRoomRoot = new GameObject("ShowRoomRoot");
            m_ShowRoomRoot.transform.parent = transform;
            // The WeaponCarAngle on the root is handed the CarRot added to the room, which links
            // the two components.
            WeaponCarAngle weaponCarAngleController = m_ShowRoomRoot.AddComponent<WeaponCarAngle>();

            m_Room = Instantiate(Resources.Load("UI/Normal/ShowRoomArsenal")) as GameObject;
            weaponCarAngleController.m_CarRot = m_Room.AddComponent<CarRot>();
            m_Room.transform.parent = m_ShowRoomRoot.transform;
            m_Room.transform.localRotation = Quaternion.identity;
            // GameObject.Find only returns active objects with a matching name, or null; later
            // calls use these references without checks.
            m_BulletAttachPoint = GameObject.Find("BulletAttachPoint");
            m_BulletCamera = GameObject.Find("BulletCamera");
            m_WeaponCamera = GameObject.Find("ArsenalWeaponCamera");

            CreateWeaponController();

            m_weaponIDList = new List<uint>();
            m_weaponIDList.Clear();

			m_WeaponShareCamera.SetActiveRecursively(false);

            //sound load
            ssAudioManager.Instance.LoadSoundEffectSync("LocalConfig/HallEffectSoundList");
            // The selected weapon starts as the player's current weapon, so RebuildWeaponsID can
            // find its index.
            m_SelectedWeaponID = ssPlayerInfo.CurWeaponID;
        }
    }

    protected void CreateWeaponController()
    {
        // The bullet controller is created once, and only if the attach point was found. The car
        // weapon controller is replaced on every call.
        if (BulletController == null && m_BulletAttachPoint)
        {
            BulletController = new WeaponController(m_BulletAttachPoint);
        }
        weaponController = new WeaponController(gameObject);
    }

    void OnDestroy()
    {
		// Clears the static instance and destroys the weapons held by both controllers before
		// dropping them.
		m_WeaponCamera = null;
		m_BulletCamera = null;
		m_Instance = null;
		
        if (BulletController != null)
        {
            BulletController.DestroyAllWeapon();
        }
        if (weaponController != null)
        {
            weaponController.DestroyAllWeapon();
        }

        BulletController = null;
        weaponController = null;

        if (m_weaponIDList != null)
        {
            m_weaponIDList.Clear();
        }
        m_weaponIDList = null;
        m_EquipCarID = 0;
    }

    public void Refresh(bool bRefreshMenuArsenal = true)
    {
        // The list must be rebuilt before NextWeapon indexes it. A direction of 0 re-equips the
        // current selection without moving.
        RebuildWeaponsID();

        NextWeapon(0, bRefreshMenuArsenal);
    }
    public void RebuildWeaponsID()
    {
        m_weaponIDList.Clear();

        foreach (SSRes.Commodity item in ssPlayerProfile.Instance.m_CommodityData.Values)
        {
            SSRes.Thing thing = ssPlayerProfile.Instance.GetThing((uint)item.iID);
            // Only commodities whose Thing has chType 6 are listed, in the dictionary's
            // enumeration order.
            if (null != thing && thing.chType == 6)
            {
                m_weaponIDList.Add((uint)item.iID);
            }
        }
            
        // If the selected ID is missing from the list, m_CurrentIndex keeps its previous value.
        for (int i = 0; i < m_weaponIDList.Count; i ++ )
        {
            if (m_weaponIDList[i] == m_SelectedWeaponID)
            {
                m_CurrentIndex = i;
                break;
            }
        }
    }

    public void NextWeapon(int dir, bool refreshMenuArsenal = true)
    {
        m_CurrentIndex += dir;
        // Wraps the index into [0, WeaponCount), including negatives. With 5 weapons, index 0 and
        // dir -1 gives (-1 % 5 + 5) % 5 = 4. The list must not be empty here.
        m_CurrentIndex = (m_CurrentIndex % WeaponCount + WeaponCount) % WeaponCount;
        m_SelectedWeaponID = m_weaponIDList[m_CurrentIndex];

        // The player's current weapon changes only for IDs known to ssWeaponInfo; the preview
        // switches in either case.
        if (ssWeaponInfo.m_WeaponList.ContainsKey(m_SelectedWeaponID))
        {
            ssPlayerInfo.CurWeaponID = m_SelectedWeaponID;
        }

        EquipBullet();

        EquipCarAndWeapon();

        // The menus are refreshed after equipping so they read the new selection. The MenuArsenal
        // refresh can be skipped by the caller.
        MenuComponent<MenuArsenalTopNav>.Refresh();

		if(refreshMenuArsenal)
        {
        	MenuComponent<MenuArsenal>.Refresh();
		}
        MenuComponent<MenuQuickStart>.Refresh();
    }

    void Update()
    {
        // After Init, the preview bullet weapon, if one exists, is fired every frame.
        if ( m_bInit && BulletController != null )
        {
            BulletController.LaunchWeapon(0);
        }
    }

    private GameObject GetShowCarPrefab()
    {
        return ssPlayerProfile.Instance.GetVehiclePrefab( ssPlayerInfo.CurVehicleID ,false);
    }

    public void UpdateWeapon(uint weaponID, byte level)
    {
        // Applies the level to the preview weapon in slot 0 of the bullet controller.
        BulletController.SetWeaponLevel(0, (uint)level);
    }
    
    /*以下是showRoom的功能*/

    public void SetWeaponShowCameraActive(bool state)
    {
        // Exactly one of the two setups is active: the arsenal bullet and weapon cameras, or the
        // share camera.
        if (state)
        {
            m_BulletCamera.SetActiveRecursively(false);
            m_WeaponCamera.SetActiveRecursively(false);
            m_WeaponShareCamera.SetActiveRecursively(true);
        }
        else
        {
            m_BulletCamera.SetActiveRecursively(true);
            m_WeaponCamera.SetActiveRecursively(true);
            m_WeaponShareCamera.SetActiveRecursively(false);
        }
    }

    public void ArsenalInView()
    {
        // SendMessage reaches the components on the show-room root, such as the WeaponCarAngle
        // added in Init.
        m_ShowRoomRoot.SendMessage("InView");
    }

    public void ArsenalOutView()
    {
        m_ShowRoomRoot.SendMessage("OutView");
    }

    private void EquipBullet()
    {
        BulletController.DestroyWeapon(0);

        // The preview uses the player's level capped at the flight-mode maximum, or that maximum
        // when no info exists. For example, level 3 with maximum 5 gives 3, and level 7 gives 5.
        uint maxWeaponLevelInFlightMode = ssPlayerProfile.Instance.GetFlightModeWeaponMaxLevel(m_SelectedWeaponID);
        Protocol.WeaponInfo pInfo = ssWeaponInfo.QueryWeaponInfo(m_SelectedWeaponID);

        if (pInfo != null && pInfo.bLevel < maxWeaponLevelInFlightMode)
        {
            BulletController.AddWeapon(0, m_SelectedWeaponID, (uint)pInfo.bLevel, m_BulletAttachPoint.transform,null);
            BulletController.SetLauncherUIMode(0, true);
            BulletController.ShowWeapon(0);
        }
        else
        {
            BulletController.AddWeapon(0, m_SelectedWeaponID, maxWeaponLevelInFlightMode, m_BulletAttachPoint.transform, null);
            BulletController.SetLauncherUIMode(0, true);
            BulletController.ShowWeapon(0);
        }
    }
    
    /// <summary>
    /// Replaces the displayed car with the current vehicle. The weapon is remounted only when both
    /// sockets are found; otherwise weaponController is left untouched.
    /// </summary>
    private void EquipCarAndWeapon()
    {
        //remove the old car
        if (null != m_CurrentCar)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old car lingers for the
            // rest of this frame.
            Destroy(m_CurrentCar);
            m_CurrentCar = null;
        }
        
        //add the new car
        GameObject obj = GameObject.Instantiate(GetShowCarPrefab()) as GameObject;
        obj.transform.parent = m_Room.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;

        m_EquipCarID = ssPlayerInfo.CurVehicleID;
        m_CurrentCar = obj;

        Transform t = obj.transform.FindChild("weaponSocket");
        Transform t2 = null;
        Transform temp = obj.transform.FindChild("Mesh");
        if (temp)
        {
            t2 = temp.FindChild("weaponShowSocket");
        }
        if (null != t && null != t2)
        {
            weaponController.DestroyWeapon(0);

            Protocol.WeaponInfo pInfo = ssWeaponInfo.QueryWeaponInfo(m_SelectedWeaponID);

            if (pInfo != null)
            {
				weaponController.AddWeapon(0, pInfo.dwID, (uint)pInfo.bLevel, t, t2);
            }
            else
            {
                // Without weapon info, the selected ID is mounted at level 1.
                weaponController.AddWeapon(0, (uint)m_SelectedWeaponID, 1, t, t2);
            }
            weaponController.ShowWeapon(0);
        }

    }
}
