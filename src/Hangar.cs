/*
 * Runs the 3D car showroom as a singleton behaviour that keeps one car instance in a room and
 * slides cars in and out as the selection changes. RebuildCarsID fills m_TotalCarsList from the
 * player profile and points m_CurrentIndex at the current vehicle. NextCar then wraps the index,
 * spawns the prefab and tweens the old and new cars. While a slide runs, IsMove blocks further
 * moves until SetMoveFlag clears it. The upgrade effect is a timed chain (ShowUpgradeEffcet,
 * UpgradeEffcet, UpgradeEffcetMid, UpgradeEffcetDone) that swaps materials between the old and new
 * meshes and restores them at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SSRes;

public class Hangar : MonoBehaviour
{
    public enum CameraType
    {
        SHOP = 0,
        GARAGE,
        VIEW,
        ShareCar,
    }

    public enum CarListType
    {
        Normal = 0,
        RType,
        Transform,

        CarListTypeMax,
    }

    /// <summary>
    /// Position in m_TotalCarsList of the displayed car. It may be -1 or out of range until NextCar
    /// wraps it.
    /// </summary>
    public int m_CurrentIndex = -1;
    /// <summary>
    /// Index of the last car NextCar found owned, or of the car being upgraded. It stays -1 until
    /// one of these runs, and RestoreAlreadyHasCar falls back to it.
    /// </summary>
    protected int ValidCarIndex = -1;
    /// <summary>
    /// Cycle order of displayable car IDs, following the key order of the profile's vehicle
    /// dictionary. Only RebuildCarsID refills it.
    /// </summary>
    public List<uint> m_TotalCarsList = new List<uint>();
    //摄像机
    public static GameObject m_CameraPos1;

    //车展示区域
    public GameObject m_ShowRoom;

    //滑动的距离
    public float m_MoveDistance;

    //车子
    private GameObject m_CurrentCar;
    private GameObject m_OldCar;
    public uint m_CurrentSelectedCarID;
    
    public bool m_HaveThisCar;
    public bool m_HaveClassB;
    public Int32 m_MaxCarClass;
    public bool m_bRobotCar;
    
    private GameObject m_ShowRoomRoot;
    private GameObject m_Room;
    private GameObject m_UpgradeEffect;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the first Awake and after
    /// destruction.
    /// </summary>
    private static Hangar m_Instance = null;

    public static Hangar Instance
    {
        get
        {
            return m_Instance;
        }
    }

    /// <summary>
    /// The room clone must have a child named "UpGrade". The whole hangar is then deactivated, so
    /// it starts hidden until something activates it.
    /// </summary>
    public void Awake()
    {
        m_Instance = this;
        m_CameraPos1 = Instantiate(Resources.Load("UI/Fighter/HangarCamera1")) as GameObject;
        m_CameraPos1.transform.parent = transform;

        m_ShowRoomRoot = gameObject;
        m_Room = Instantiate(m_ShowRoom) as GameObject;
        m_Room.transform.parent = m_ShowRoomRoot.transform;
        m_Room.transform.localRotation = Quaternion.identity;
        m_UpgradeEffect = m_Room.transform.Find("UpGrade").gameObject;
        m_UpgradeEffect.SetActiveRecursively(false);
        gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// Clearing the statics lets ShowHideVehicle and other Instance callers see null instead of a
    /// destroyed object.
    /// </summary>
    void OnDestroy()
    {
        m_CameraPos1 = null;
        m_Instance = null;
    }
    private GameObject GetShowCarPrefab(int Index)
    {
        // Index must lie inside m_TotalCarsList; there is no bounds check here.
        return ssPlayerProfile.Instance.GetVehiclePrefab(m_TotalCarsList[Index], false);
    }

    public int ShowCarCount
    {
        get { return m_TotalCarsList.Count; }
    }
    /// <summary>
    /// Linear search that returns the first match, or -1 when the ID is not listed.
    /// </summary>
    public int GetCarIndex(uint id)
    {
        for (int i = 0; i < ShowCarCount; ++i)
        {
            if (m_TotalCarsList[i] == id)
                return i;
        }
        return -1;
    }

    private void RebuildCarsID()
    {
        m_TotalCarsList.Clear();
        m_HaveClassB = false;

        m_MaxCarClass = 0;
        bool onSell = false;
        bool hasThis = false;
        bool hasThing = false;

        ssPlayerProfile playerProfile = ssPlayerProfile.Instance;
        // A car is listed when it is on sale or owned, and only if m_ThingData also holds its ID.
        foreach (UInt32 id in ssPlayerProfile.Instance.m_VehicleData.Keys)
        {
            SSRes.Commodity commodity = playerProfile.GetCommodity(id);
            onSell = commodity != null
                  && ssVehicleData.QueryVehicleInfo(id, true) == null
                  && !ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_OFF_SHELF)
                  && ssUtil.CanShowThisPlatForm(commodity.dwSaleTag);
            hasThis = ssVehicleData.QueryVehicleInfo(id, false) != null;
            hasThing = ssPlayerProfile.Instance.m_ThingData.ContainsKey(id);

            if (onSell || hasThis)
            {
                if (hasThing)
                    m_TotalCarsList.Add(id);
            }

            // m_MaxCarClass ends as the highest chRate among owned cars. It stays 0 when nothing
            // is owned or every rate is zero or below.
            if (hasThis)
            {
                SByte rate = ssPlayerProfile.Instance.m_VehicleData[id].chRate;
                if (rate > m_MaxCarClass)
                    m_MaxCarClass = rate;
            }
        }

        // If the current vehicle is not listed, m_CurrentIndex keeps its old value even if the
        // list shrank. NextCar's wrap then maps it back in range, e.g. old index 7 with 5 cars
        // gives 2.
        for (int i = 0; i < m_TotalCarsList.Count; i++)
        {
            if ((UInt32)m_TotalCarsList[i] == ssPlayerInfo.CurVehicleID)
            {
                m_CurrentIndex = i;
                m_CurrentSelectedCarID = m_TotalCarsList[m_CurrentIndex];
                break;
            }
        }
    }

    /// <summary>
    /// bVehicleType 1 maps to RType, 2 to Transform, anything else to Normal. The ID must be a key
    /// of m_VehicleData, or the dictionary lookup throws.
    /// </summary>
    public Hangar.CarListType GetCarTypeByCarID(uint uCarID)
    {
        Hangar.CarListType hT = Hangar.CarListType.Normal;
        if (ssPlayerProfile.Instance.m_VehicleData[uCarID].bVehicleType == 1)
        {
            hT = Hangar.CarListType.RType;
        }
        else if (ssPlayerProfile.Instance.m_VehicleData[uCarID].bVehicleType == 2)
        {
            hT = Hangar.CarListType.Transform;
        }
        else
        {
            hT = Hangar.CarListType.Normal;
        }
        return hT;
    }

    /// <summary>
    /// Rebuilding first makes NextCar(0) read the fresh list and respawn the car at the room
    /// centre. The list must not be empty, since NextCar wraps the index modulo ShowCarCount.
    /// </summary>
    public void Refresh()
    {
        RebuildCarsID();
        NextCar(0);
        RefreshCamera();
    }

    /// <summary>
    /// Takes the IsMove lock so no swipe can start during the effect; UpgradeEffcetDone releases
    /// it. The rebuilt list supplies the prefab that UpgradeEffcetMid spawns 0.3 seconds later.
    /// </summary>
    public void ShowUpgradeEffcet()
    {
        if (IsMove)
            return;

        IsMove = true;
        RebuildCarsID();
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        Invoke("UpgradeEffcet", 0.3f);
    }

    /// <summary>
    /// Timeline from this call: the old mesh tween starts now, the new car appears at +1.0 s, and
    /// sharing opens at +1.8 s when allowed. Any running TweenUpgradeCar is removed first so two
    /// tweens never drive the same mesh.
    /// </summary>
    public void UpgradeEffcet()
    {
        ValidCarIndex = m_CurrentIndex;
        m_OldCar = m_CurrentCar;
        
        //旧车缩放
        TweenUpgradeCar tuc = m_OldCar.transform.Find("Mesh").gameObject.GetComponent<TweenUpgradeCar>();
        if (tuc != null)
        {
            NGUITools.Destroy(tuc);
        }
        TweenUpgradeCar.Begin(m_OldCar.transform.Find("Mesh").gameObject, 1, 0, 0.5f);
        CoroutineManager.Invoke( this, "UpgradeEffcetMid", 1.0f );

        //特效
        m_UpgradeEffect.SetActiveRecursively(true);
        m_UpgradeEffect.SendMessage("Play");
            
        if( ssPlayerInfo.Instance.CanOpenShareLogic() )
        {
            Invoke("GoToShareCar", 1.8f);
        }
    }

    private void GoToShareCar()
    {
        MenuComponent<MenuViewCar>.Instance.OnShareCar();
    }

    /// <summary>
    /// Does nothing when no hangar exists or the car object is missing or destroyed.
    /// </summary>
    public static void ShowHideVehicle(bool bVisible)
    {
        if (null != Hangar.Instance && Hangar.Instance.m_CurrentCar)
        {
            Hangar.Instance.m_CurrentCar.SetActiveRecursively(bVisible);
        }
    }

    /// <summary>
    /// The new car is placed at the room centre. Its body temporarily wears the old car's skin
    /// materials, and its first child wears the ShowCarMat set. The original arrays are saved for
    /// UpgradeEffcetDone. Both cars need a "Mesh" child, since meshGo and meshTrans are
    /// dereferenced without checks further down.
    /// </summary>
    void UpgradeEffcetMid()
    {
        GameObject car = Instantiate(GetShowCarPrefab(m_CurrentIndex)) as GameObject;
        car.transform.parent = m_Room.transform;
        car.transform.localPosition = Vector3.zero;
        car.transform.localRotation = Quaternion.identity;
        m_CurrentCar = car;

        Transform meshGo = m_CurrentCar.transform.Find("Mesh");
        //开合
        if (meshGo && 0 < meshGo.childCount)
        {
            Transform trans = meshGo.GetChild(0);
            if (trans)
            {
                MeshRenderer mr = trans.GetComponent<MeshRenderer>();
                m_CurrentCarChildMats = mr.materials;
                ShowCarMat scm = trans.GetComponent<ShowCarMat>();
                if (scm != null)
                {
                    mr.materials = scm.mats;
                }

                TweenUpgradeCar fTween = trans.GetComponent<TweenUpgradeCar>();
                if (fTween != null)
                {
                    NGUITools.Destroy(fTween);
                }
                TweenUpgradeCar.Begin(trans.gameObject, 1, 0.5f, 1);
            }
        }

        //车身缩放
        Transform meshTrans = m_OldCar.transform.Find("Mesh");
        MeshRenderer skin = meshTrans.gameObject.GetComponent<MeshRenderer>();
        MeshRenderer meshsource = (MeshRenderer)meshGo.gameObject.GetComponent<MeshRenderer>();
        m_CurrentCarMats = meshsource.materials;
        
        meshsource.materials = skin.materials;
        TweenUpgradeCar tuc = meshGo.gameObject.GetComponent<TweenUpgradeCar>();
        if (tuc != null)
        {
            NGUITools.Destroy(tuc);
        }
        TweenUpgradeCar.Begin(meshGo.gameObject, 1, 0.5f, 1);

        CoroutineManager.Invoke(this, "UpgradeEffcetDone", 1.0f);

        // The old car is destroyed only after its materials were copied onto the new mesh.
        if (m_OldCar != null)
        {
            Destroy(m_OldCar);
            m_OldCar = null;
        }
    }

    /// <summary>
    /// Saved in UpgradeEffcetMid and put back in UpgradeEffcetDone. The child array is only
    /// refreshed when the new Mesh has a child.
    /// </summary>
    Material[] m_CurrentCarMats = null;
    Material[] m_CurrentCarChildMats = null;
    /// <summary>
    /// Ends the upgrade lock and undoes the material swap, one second after the new car appeared.
    /// </summary>
    void UpgradeEffcetDone()
    {
        IsMove = false;
        MeshRenderer mr = m_CurrentCar.transform.Find("Mesh").gameObject.GetComponent<MeshRenderer>();
        mr.materials = m_CurrentCarMats;
        if (m_CurrentCar.transform.Find("Mesh").childCount > 0)
        {
            MeshRenderer mr1 = m_CurrentCar.transform.Find("Mesh").GetChild(0).gameObject.GetComponent<MeshRenderer>();
            mr1.materials = m_CurrentCarChildMats;
        }
    }

    /// <summary>
    /// HideCar and ShowSketchCar set one culling mask, while ShowCar and HideSketchCar restore the
    /// other.
    /// </summary>
    public void HideCar()
    {
        m_CameraPos1.camera.cullingMask = 1;
    }

    public void ShowCar()
    {
        m_CameraPos1.camera.cullingMask = 513;
    }

    /// <summary>
    /// Replaces the shown car without touching m_CurrentIndex. It falls back to the DefaultCar
    /// resource when m_ThingData lacks the ID, so HideSketchCar's NextCar(0) brings the listed car
    /// back.
    /// </summary>
    public void ShowSketchCar(uint id)
    {
        m_CameraPos1.camera.cullingMask = 1;
        Destroy(m_CurrentCar);
        GameObject car = null;
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(id))
        {
            car = Instantiate(ssPlayerProfile.Instance.GetVehiclePrefab(id, false)) as GameObject;
        }
        else
        {
            car = Instantiate(Resources.Load("Player/Show/DefaultCar")) as GameObject;
        }
        car.transform.parent = m_Room.transform;
        car.transform.localPosition = Vector3.zero;
        car.transform.localRotation = Quaternion.identity;
        m_CurrentCar = car;
    }

    public void HideSketchCar()
    {
        m_CameraPos1.camera.cullingMask = 513;
        NextCar(0);
    }

    public void RestoreAlreadyHasCar()
    {
        // Checks Garage's count but indexes this list. Nothing is restored while no owned car has
        // been shown yet (ValidCarIndex is -1).
        if (Garage.Instance.ShowCarCount > 0 && 0 <= m_CurrentIndex && m_CurrentIndex < m_TotalCarsList.Count)
        {
            //判断当前车辆是否拥有
            if (0 <= ValidCarIndex && ssVehicleData.QueryVehicleInfo(m_TotalCarsList[m_CurrentIndex], false) == null)
            {
                m_CurrentIndex = ValidCarIndex;
                m_CurrentSelectedCarID = m_TotalCarsList[m_CurrentIndex];
                NextCar(0);
            }
        }
    }

    /// <summary>
    /// Turns an absolute index into a relative step, so the car slides in from the side. For
    /// example, current 2 and target 5 give dir 3. Selecting the current index gives 0, which
    /// respawns it in place.
    /// </summary>
    public void SelectCar(int CarIndex)
    {
        NextCar(CarIndex - m_CurrentIndex);
    }

    public void NextCar(int dir)
    {
        // A step of 0 is a hard reset: both cars are destroyed immediately and the IsMove lock is
        // ignored.
        if( dir == 0 )
        {
            Destroy(m_CurrentCar);
            m_CurrentCar = null;
            if (m_OldCar != null)
            {
                Destroy(m_OldCar);
                m_OldCar = null;
            }
            MenuComponent<MenuTopNav>.Refresh();
        }
        else
        {
            if (IsMove)
                return;

            IsMove = true;
            // 0.55 seconds outlasts the 0.5 second slide tweens, so SetMoveFlag destroys the old
            // car only after it has moved out.
            CoroutineManager.Invoke(this, "SetMoveFlag", 0.55f);
        }

        // After a zero step this is null, so no slide-out tween starts.
        m_OldCar = m_CurrentCar;
        m_CurrentIndex += dir;
        // Double modulo keeps the index non-negative. For example, with 5 cars, -1 becomes (-1 +
        // 5) % 5 = 4, and 6 becomes 1.
        m_CurrentIndex = (m_CurrentIndex % ShowCarCount + ShowCarCount )% ShowCarCount;
        m_CurrentSelectedCarID = m_TotalCarsList[m_CurrentIndex];

        m_HaveThisCar = false;
        if (ssVehicleData.QueryVehicleInfo((UInt32)m_CurrentSelectedCarID, false) != null)
        {
            ValidCarIndex = m_CurrentIndex;
            m_HaveThisCar = true;
        }

        // Camera right is flattened onto the floor plane, so cars slide horizontally whatever the
        // camera pitch.
        Vector3 pos = m_CameraPos1.transform.right;
        pos.y = 0;

        GameObject car = Instantiate(GetShowCarPrefab(m_CurrentIndex)) as GameObject;
        car.transform.parent = m_Room.transform;
        // With dir 1, the new car starts at -m_MoveDistance along flattened right and eases to
        // zero, while the old car eases to +m_MoveDistance. Larger steps start proportionally
        // farther away.
        car.transform.localPosition = -dir * pos.normalized * m_MoveDistance;
        car.transform.localRotation = Quaternion.identity;
        m_CurrentCar = car;

        m_bRobotCar = false;
        Transform_Garage tg = car.GetComponent<Transform_Garage>();
        if (tg)
        {
            m_bRobotCar = true;
        }

        // Writes the selection back to CurVehicleID, which RebuildCarsID reads to find the current
        // index again.
        ssPlayerInfo.CurVehicleID = m_TotalCarsList[m_CurrentIndex];

        if (m_OldCar != null)
        {
            TweenPosition tp = TweenPosition.Begin(m_OldCar, 0.5f, dir * pos.normalized * m_MoveDistance);
            tp.method = UITweener.Method.EaseIn;
        }
        
        TweenPosition tp2 = TweenPosition.Begin(m_CurrentCar, 0.5f, Vector3.zero);
        tp2.method = UITweener.Method.EaseOut;

        MenuComponent<MenuGarage>.Refresh();
        MenuComponent<MenuQuickStart>.Refresh();
        if (MenuComponent<MenuTopNav>.HasInstance)
        {
            MenuComponent<MenuTopNav>.Instance.RefreshCarTypeSelect();
        }
    }

    bool IsMove = false;//标示是否在移动，移动时将不能移动下一辆
    /// <summary>
    /// Releases the move lock and removes the slid-out car; the garage count point is only
    /// refreshed while the garage UI state is active.
    /// </summary>
    private void SetMoveFlag()
    {
        IsMove = false;
        if (m_OldCar != null)
        {
            Destroy(m_OldCar);
            m_OldCar = null;
        }
        MenuComponent<MenuTopNav>.Refresh();

        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
        {
            MenuComponent<MenuGarage>.Instance.RefreshCountPoint();
        }
    }

    public void RefreshCamera()
    {
    }
}
