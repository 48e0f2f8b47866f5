/*
 * Drives the 3D garage scene: it picks which of the player's vehicles to display, spawns and
 * slides car models in a show room, and moves one camera between fixed poses. Awake builds the
 * room, camera marker objects and weapon controller. RebuildCarsID fills one ID list per vehicle
 * type, and NextCar walks the active list, swapping the displayed model and writing the choice
 * back to ssPlayerInfo.CurVehicleID. An upgrade animation runs as a timed chain from
 * ShowUpgradeEffcet through UpgradeEffcet and UpgradeEffcetMid to UpgradeEffcetDone. The IsMove
 * flag is shared by car slides and this chain, so neither starts while the other runs.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Protocol;

public class Garage : MonoBehaviour 
{
	/// <summary>
	/// Normal, RType and Transform match bVehicleType values 0, 1 and 2 in GetCarTypeByCarID;
	/// CarListTypeMax only sizes m_TotalCarsList.
	/// </summary>
	public enum CarListType
	{
		Normal = 0,
		RType,
		Transform,
		CarListTypeMax,
	};
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null outside the garage's lifetime.
	/// </summary>
	private static Garage m_Instance;
	public static Garage Instance
	{
		get{return m_Instance;}
	}
	/// <summary>
	/// Only m_CameraPos1 is a camera that moves; the other camera objects serve as target positions
	/// and rotations that it is tweened towards.
	/// </summary>
	public static GameObject m_CameraPos1;
	public static GameObject m_CameraPos1_Robot;
	public static GameObject m_CameraPos2;
	public static GameObject m_CameraPos2_Robot;
	public static GameObject m_CameraPos3;
	public static GameObject m_CameraPos_Share;
	public static GameObject m_SketchCamera;
	
	public GameObject m_ShowRoom;
	
	public float m_MoveDistance;
	
	[HideInInspector]
	public GameObject m_CurrentCar;
	private GameObject m_OldCar;
	/// <summary>
	/// Index into m_CurCarsTypeList; NextCar wraps it into range, but it keeps a stale value if
	/// RebuildCarsID does not find the current vehicle.
	/// </summary>
	public int m_CurrentIndex = -1;
	public uint m_CurrentSelectedCarID;
	/// <summary>
	/// Last index and list type whose vehicle had vehicle info, which RestoreAlreadyHasCar returns
	/// to.
	/// </summary>
	protected int ValidCarIndex = -1;
	protected CarListType enmValidCarType; 
	//展示车的ID列表
	
	public List<uint>[] m_TotalCarsList = new List<uint>[(int)CarListType.CarListTypeMax];
	
	public bool m_HaveThisCar;
	public bool m_HaveClassB;
	public int m_MaxCarClass;
	public bool m_bRobotCar;
	
	/// <summary>
	/// List selected by enmCurCarListType; every index-based lookup in this class goes through it.
	/// </summary>
	public List<uint> m_CurCarsTypeList
	{
		get{return m_TotalCarsList[(int)enmCurCarListType];}
	}
	
	Vector3 m_OriginRoomPos = new Vector3(0,0,0);
	
	/// <summary>
	/// Starting pose of m_CameraPos1, captured in Awake, which SHOP mode and Camera1Noise return to
	/// for non-robot cars.
	/// </summary>
	private Vector3 m_OrigCameraPosition;
	private Quaternion m_OrigCameraRotation;
	private float m_OrigFOV;
	private GameObject m_ShowRoomRoot;
	private GameObject m_Room;
	
	/// <summary>
	/// Runs before any other method here, so the lists, room and cameras exist before Refresh or
	/// NextCar are called.
	/// </summary>
	public void Awake()
	{
		m_Instance = this;
		
		//清除教学标记
		ssGame.bTutorial = false;
		
		ssPlayerInfo.RecoverNotInGameVehicleAndRacerID();
		
		for(int i = 0; i < (int)CarListType.CarListTypeMax; i++)
		{
			m_TotalCarsList[i] = new List<uint>();
		}
		//新建一个对象存放Room和CarAngle脚本
		m_ShowRoomRoot = new GameObject("ShowRoomRoot");
		m_ShowRoomRoot.transform.parent = this.transform;
		
		m_CameraPos1 = Instantiate(Resources.Load("UI/Normal/GarageCamera1")) as GameObject;
		m_CameraPos1.transform.parent = this.transform;
		
		m_CameraPos1_Robot = Instantiate(Resources.Load("UI/Normal/GarageCamera1_Robot")) as GameObject;
		m_CameraPos1_Robot.transform.parent = this.transform;
		
		
		
		m_CameraPos2 = Instantiate(Resources.Load("UI/Normal/GarageCamera2")) as GameObject;
		m_CameraPos2.transform.parent = this.transform;
		
		m_CameraPos2_Robot = Instantiate(Resources.Load("UI/Normal/GarageCamera2_Robot")) as GameObject;
		m_CameraPos2_Robot.transform.parent = this.transform;
		
		
		
		m_CameraPos3 = Instantiate(Resources.Load("UI/Normal/GarageCamera3")) as GameObject;
		m_CameraPos3.transform.parent = this.transform;
		
		m_CameraPos_Share = Instantiate(Resources.Load("UI/Normal/GarageCamera_Share")) as GameObject;
		m_CameraPos_Share.transform.parent = this.transform;

		m_SketchCamera = Instantiate(Resources.Load("UI/Normal/GarageCameraSketch")) as GameObject;
		m_SketchCamera.transform.parent = this.transform;
		m_SketchCamera.active = false;
		
		// Captured before any tween moves m_CameraPos1, so this is the prefab's own pose.
		m_OrigCameraPosition = m_CameraPos1.transform.position;
		m_OrigCameraRotation = m_CameraPos1.transform.rotation;
		m_OrigFOV = m_CameraPos1.camera.fieldOfView;
		
		CarAngle carAngle = m_ShowRoomRoot.AddComponent<CarAngle>();
		
		// The room becomes the only child of m_ShowRoomRoot, which EnableTouchRot relies on when
		// it uses GetChild(0); its CarRot is linked to the root's CarAngle.
		m_Room = Instantiate(m_ShowRoom) as GameObject;
		carAngle.m_CarRot = m_Room.AddComponent<CarRot>();
		
		m_Room.transform.parent = m_ShowRoomRoot.transform;
		m_Room.transform.localPosition = m_OriginRoomPos;
		m_Room.transform.localRotation = Quaternion.identity;
		
		// Needs a child named "UpGrade" on the room prefab; it stays hidden until UpgradeEffcet
		// shows it.
		m_UpgradeEffect = m_Room.transform.Find( "UpGrade" ).gameObject;
		m_UpgradeEffect.SetActiveRecursively( false );
		weaponController= new WeaponController( this.gameObject );
		m_CurrentSelectedHasCarID = ssPlayerInfo.CurVehicleID;
	}
	
	/// <summary>
	/// Clears the static camera references and Instance so a later scene does not reach destroyed
	/// objects.
	/// </summary>
	void OnDestroy()
	{
		if( weaponController != null )
		{
			weaponController.DestroyAllWeapon();
		}
		weaponController = null;
		m_CameraPos1 = null;
		m_CameraPos2 = null;
		m_CameraPos3 = null;
		m_CameraPos_Share = null;
		m_Instance = null;
	}
	
	
	

	
	/// <summary>
	/// Looks up the prefab for the vehicle ID at Index in the active list, not in m_TotalCarsList
	/// as a whole.
	/// </summary>
	GameObject GetShowCarPrefab(int Index)
	{
		return ssPlayerProfile.Instance.GetVehiclePrefab(m_CurCarsTypeList[Index], false);
	}
	
	public int ShowCarCount
	{
		get{return m_CurCarsTypeList.Count;}
	}
	
	/// <summary>
	/// Linear search of the active list only; an ID that is in another type's list returns -1.
	/// </summary>
	public int GetCarIndex(uint id)
	{
		for(int i = 0 ; i < ShowCarCount; i++)
		{
			if (m_CurCarsTypeList[i] == id)
			{
				return i;
			}
		}
		return -1;
	}

	//刷新车辆列表
	void RebuildCarsID()
	{
		// Lists are emptied first, so each rebuild reflects only the current profile data.
		for(int i = 0; i < (int)CarListType.CarListTypeMax; i++)
		{
			m_TotalCarsList[i].Clear();
		}
		m_HaveClassB = false;
		m_MaxCarClass = 0;
		
		bool bHaveOnShelfVeh = false;
		bool bHaveCurrentVeh	= false;
		bool bMyVehicle = false;
		ssPlayerProfile localPlayer = ssPlayerProfile.Instance; 
		// A vehicle is listed when the player's m_ThingData holds it and it either has vehicle
		// info or is an on-shelf commodity for this platform with no info from the true query.
		foreach (uint cardId in ssPlayerProfile.Instance.m_VehicleData.Keys)
		{
			SSRes.Commodity tmpCommodity = localPlayer.GetCommodity(cardId);
			bHaveOnShelfVeh = (tmpCommodity != null) && ssVehicleData.QueryVehicleInfo(cardId, true) == null
					&& !ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[cardId], SSRes.SaleTagType.ESTT_OFF_SHELF)
					&& ssUtil.CanShowThisPlatForm(tmpCommodity.dwSaleTag);
			bHaveCurrentVeh = ssVehicleData.QueryVehicleInfo(cardId, false) != null;
			bMyVehicle = ssPlayerProfile.Instance.m_ThingData.ContainsKey(cardId);
			
			if ((bHaveOnShelfVeh||bHaveCurrentVeh)&&bMyVehicle)
			{
				CarListType carType = GetCarTypeByCarID(cardId);
				m_TotalCarsList[(int)carType].Add(cardId);
			}
			
			// The highest chRate is taken only over vehicles with vehicle info, e.g. rates 2 and 5
			// give m_MaxCarClass 5.
			if (bHaveCurrentVeh)
			{
				sbyte CarClass = ssPlayerProfile.Instance.m_VehicleData[cardId].chRate;
				if (CarClass > m_MaxCarClass)
				{
					m_MaxCarClass = CarClass;
				}
			}
		}
	
		//Resetear el tipo de auto
		enmCurCarListType = GetCarTypeByCarID(ssPlayerInfo.CurVehicleID);
		// Points the index at the player's current vehicle inside its own type list; if it is
		// absent, the index is left unchanged.
		for(int i = 0; i < m_CurCarsTypeList.Count; i++)
		{
			if (m_CurCarsTypeList[i] == ssPlayerInfo.CurVehicleID)
			{
				m_CurrentIndex = i;
				m_CurrentSelectedCarID = m_CurCarsTypeList[m_CurrentIndex];
				break;
			}
		}
	}
	
	/// <summary>
	/// Reads m_VehicleData with the indexer, so an ID missing from that dictionary throws
	/// KeyNotFoundException instead of falling back to Normal.
	/// </summary>
	public CarListType GetCarTypeByCarID(uint uCarID)
	{
		CarListType type = CarListType.Normal; 
		if (ssPlayerProfile.Instance.m_VehicleData[uCarID].bVehicleType
			== 1)                                                           //uint32 of.bVehicleType:     //0车辆类型 1赛车 2变形车
		{
			type = CarListType.RType;
		}
		else if (ssPlayerProfile.Instance.m_VehicleData[uCarID].bVehicleType
			== 2)
		{
			type = CarListType.Transform;
		}
		else
		{
			type = CarListType.Normal;
		}
		return	type;
	}
	
	//当车从别处返回garage时刷新车，显示当前车
	public void Refresh()
	{
		// Order matters: the lists must be rebuilt before NextCar(0) reads them, and the camera is
		// refreshed after m_bRobotCar has been updated for the new car.
		RebuildCarsID();
		NextCar(0);
		RefreshCamera();
	}
	
	
	public CarListType enmCurCarListType;
	
	//过滤车辆的显示类型，默认显示当前车型的未拥有车辆
	public void FilterByType(CarListType CarType)
	{
		// Does nothing when the type is already active or its list is empty, so the active list
		// never becomes empty through this call.
		if (CarType != enmCurCarListType && m_TotalCarsList[(int)CarType].Count > 0)
		{
			enmCurCarListType = CarType;
			// With no car that has vehicle info, this returns Count, and NextCar(0) wraps it to 0;
			// e.g. Count 3 gives 3, then (3%3+3)%3 = 0.
			m_CurrentIndex = _GetMyNextCarInList(CarType); //这个索引对应的车辆ID会被视为当前选中车辆
			
			NextCar(0);
			RefreshCamera();
			if( MenuComponent<MenuTopNav>.HasInstance)
				MenuComponent<MenuTopNav>.Instance.PlayEffect();
		}
	}
	
	/// <summary>
	/// Returns the index of the first car in the type's list that has vehicle info, or the list's
	/// Count if there is none.
	/// </summary>
	private int _GetMyNextCarInList(CarListType CarType)
	{
		int Index = 0;
		while (Index < m_TotalCarsList[(int)CarType].Count)
		{
			uint id = m_TotalCarsList[(int)CarType][Index];
			
			if (ssVehicleData.QueryVehicleInfo(id, false) != null)
			{
				break;
			}
			Index ++;
		}
		
		return Index;
	
	}
	/// <summary>
	/// True while a slide or the upgrade chain is running; SetMoveFlag or UpgradeEffcetDone sets it
	/// back to false.
	/// </summary>
	bool IsMove = false;
	/// <summary>
	/// Ignored while IsMove is set; it rebuilds the lists and switches the UI to GARAGE before the
	/// delayed UpgradeEffcet runs 0.3 s later.
	/// </summary>
	public void ShowUpgradeEffcet()
	{
		if (IsMove)
		{
			return;
		}
		IsMove = true;
		RebuildCarsID();
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
		Invoke("UpgradeEffcet",0.3f);
		m_CurrentSelectedHasCarID = ssPlayerInfo.CurVehicleID;
	}
	
	/// <summary>
	/// Records the current index as valid and keeps the displayed model as m_OldCar, which
	/// UpgradeEffcetMid reads and then destroys.
	/// </summary>
	public void UpgradeEffcet()
	{
		ValidCarIndex = m_CurrentIndex;
		m_OldCar = m_CurrentCar;
		
		TweenUpgradeCar tween = m_OldCar.transform.Find( "Mesh" ).gameObject.GetComponent<TweenUpgradeCar>();
		if( tween != null )
			NGUITools.Destroy( tween );
			
		// Any TweenUpgradeCar left on the mesh is destroyed first, so only the new tween drives
		// it.
		TweenUpgradeCar.Begin( m_OldCar.transform.Find( "Mesh" ).gameObject, 1.0f, 0.0f, 0.5f );	
		// The new model is swapped in one second later, at UpgradeEffcetMid.
		CoroutineManager.Invoke( this, "UpgradeEffcetMid", 1.0f);		
		m_UpgradeEffect.SetActiveRecursively( true );
		m_UpgradeEffect.SendMessage("Play");
		
		// The share screen opens 1.8 s after the effect starts, when share logic is allowed.
		if( ssPlayerInfo.Instance.CanOpenShareLogic() )
			Invoke( "GoToShareCar", 1.8f );
	}
	
	private void GoToShareCar()
	{
		MenuComponent<MenuViewCar>.Instance.OnShareCar();
	}
	
	public static void ShowHideVehicle(bool bVisible)
	{
		if (Instance != null)
		if (Instance.m_CurrentCar)
		{
			Instance.m_CurrentCar.SetActiveRecursively(bVisible);
		}
	}
	
	Material[] m_CurrentCarMats;
	Material[] m_CurrentCarChildMats;
		
	/// <summary>
	/// Spawns the new model at the room origin and, for the duration of the tween, gives its main
	/// mesh the old car's materials and its CarUpgrade child the ShowCarMat materials; the real
	/// materials are stored in m_CurrentCarMats and m_CurrentCarChildMats.
	/// </summary>
	void UpgradeEffcetMid()
	{		
		GameObject newCar = Instantiate( GetShowCarPrefab( m_CurrentIndex ) ) as GameObject;
		newCar.transform.parent = m_Room.transform;
		newCar.transform.localPosition = Vector3.zero;
		newCar.transform.localRotation = Quaternion.identity;
		m_CurrentCar = newCar;
		
		Transform downGradCar = m_CurrentCar.transform.Find("Mesh/CarUpgrade");
		Transform upgradecar = m_CurrentCar.transform.Find("Mesh");
		if( downGradCar != null )
		{
			MeshRenderer render = downGradCar.GetComponent<MeshRenderer>();
			
			ShowCarMat config = downGradCar.GetComponent<ShowCarMat>();
			// The original child materials are saved before they are replaced, so
			// UpgradeEffcetDone can put them back.
			m_CurrentCarChildMats = render.materials;
			if( config != null )
			{
				render.materials = config.mats;				
			}
			
			TweenUpgradeCar tween = downGradCar.GetComponent<TweenUpgradeCar>();
			if( tween != null )
				NGUITools.Destroy( tween );
				
			TweenUpgradeCar.Begin( downGradCar.gameObject, 1.0f, 0.5f, 1.0f );
		}

	
		Transform downGradOld = m_OldCar.transform.Find( "Mesh" );		
		MeshRenderer oldRender = downGradOld.GetComponent<MeshRenderer>();		
		MeshRenderer newRender = upgradecar.GetComponent<MeshRenderer>();
		// Needs "Mesh" on both models and a MeshRenderer on each.
		m_CurrentCarMats = newRender.materials;
		
		newRender.materials = oldRender.materials;	
		
		TweenUpgradeCar carTween = upgradecar.GetComponent<TweenUpgradeCar>();
		if( carTween != null )
			NGUITools.Destroy( carTween );
        TweenUpgradeCar.Begin( upgradecar.gameObject, 1.0f, 0.5f, 1.0f );	
		
		// UpgradeEffcetDone restores the materials one second later and ends the chain.
		CoroutineManager.Invoke( this, "UpgradeEffcetDone", 1.0f);
		
		if( m_OldCar != null )
		{
			UnityEngine.Object.Destroy( m_OldCar );
			m_OldCar = null;
		}
	}
	
	/// <summary>
	/// Clears IsMove and puts back the materials saved in UpgradeEffcetMid, which ends the lock
	/// taken by ShowUpgradeEffcet.
	/// </summary>
	void UpgradeEffcetDone()
	{
		IsMove = false;
		
		GameObject newCar = m_CurrentCar.transform.Find( "Mesh" ).gameObject;
		MeshRenderer render = newCar.GetComponent<MeshRenderer>();
		render.materials = m_CurrentCarMats;
		
		
		Transform downGradCar = m_CurrentCar.transform.Find("Mesh/CarUpgrade");
		if( downGradCar != null )
		{
			// The child renderer is reached as the first child of "Mesh", which gets back
			// m_CurrentCarChildMats.
			MeshRenderer render1 = m_CurrentCar.transform.Find("Mesh").GetChild(0).gameObject.GetComponent<MeshRenderer>();			
			render1.materials =  m_CurrentCarChildMats;
		}
	}
	
	public void HideCar()
	{
		// A culling mask of 1 renders layer 0 only.
		m_CameraPos1.camera.cullingMask = 1;
	}
	
	public void ShowCar()
	{
		// 513 = 1 + 512, so layer 9 is rendered along with layer 0.
		m_CameraPos1.camera.cullingMask = 513;
	}
	
	/// <summary>
	/// Replaces the displayed model at once with no slide, using the player's own prefab if
	/// m_ThingData holds the ID and the default show car otherwise.
	/// </summary>
	public void ShowSketchCar( uint id )
	{
		m_CameraPos1.camera.cullingMask = 1;
		m_SketchCamera.active = true;
		Destroy(m_CurrentCar);
		GameObject curCar = null;

		if( ssPlayerProfile.Instance.m_ThingData.ContainsKey( id ) )
		{	
			curCar = Instantiate(ssPlayerProfile.Instance.GetVehiclePrefab(id, false) ) as GameObject;
		}
		else
		{
			curCar = Instantiate(Resources.Load("Player/Show/DefaultCar")) as GameObject;	
		}
		curCar.transform.parent = m_Room.transform;
		curCar.transform.localPosition = Vector3.zero;
		curCar.transform.localRotation = Quaternion.identity;
		m_CurrentCar = curCar;
	}
	
	/// <summary>
	/// Restores the mask and rebuilds the model from the active list, which discards the sketch
	/// model.
	/// </summary>
	public void HideSketchCar()
	{
		m_CameraPos1.camera.cullingMask = 513;
		m_SketchCamera.active = false;
		NextCar(0);
	}
	
	void OnEnable()
	{
		if(null != m_SketchCamera)
			m_SketchCamera.active = false;
	}
	
	public void SelectCar(int CarIndex)
	{
		// The difference becomes the slide direction and distance; e.g. index 1 to 4 gives dir 3.
		int Dir = CarIndex - m_CurrentIndex;
		NextCar(Dir);
	}
	public uint m_CurrentSelectedHasCarID;
	//切换车辆
	public void NextCar(int dir)
	{
		// dir 0 rebuilds the model in place: both models are destroyed right away, and because
		// m_CurrentCar is null, m_OldCar ends up null and nothing slides out.
		if (0 == dir)
		{
			Destroy(m_CurrentCar);
			m_CurrentCar = null;
			
			if( m_OldCar != null )
			{
				Destroy( m_OldCar );
				m_OldCar = null;
			}
			
			MenuComponent<MenuTopNav>.Refresh();
		}
		else
		{
			// A non-zero step is refused while a slide or upgrade is running; SetMoveFlag releases
			// the lock after 0.55 s, just after the 0.5 s tweens.
			if (IsMove) return;
			IsMove = true;
			CoroutineManager.Invoke( this, "SetMoveFlag", 0.55f);
		}
		
		m_OldCar = m_CurrentCar;
		
		m_CurrentIndex += dir;
		// Wraps in both directions; e.g. index 0, dir -1, count 5 gives (-1%5+5)%5 = 4. The active
		// list must not be empty, since its count is the divisor.
		m_CurrentIndex = (m_CurrentIndex%ShowCarCount + ShowCarCount)%ShowCarCount;
		m_CurrentSelectedCarID = m_CurCarsTypeList[m_CurrentIndex];
		
		
		m_HaveThisCar = false;
		
		// Only a car with vehicle info updates the owned selection that RestoreAlreadyHasCar and
		// m_CurrentSelectedHasCarID rely on.
		if (ssVehicleData.QueryVehicleInfo(m_CurrentSelectedCarID, false) != null)
		{
			ValidCarIndex = m_CurrentIndex;
			enmValidCarType = enmCurCarListType;
			m_HaveThisCar = true;
			m_CurrentSelectedHasCarID = m_CurrentSelectedCarID;
		}
		
		//找到Y轴无旋转的CameraPost1右边基准向量
		Vector3 Right = m_CameraPos1.transform.right;
		// Flattening keeps the slide horizontal even when the camera is tilted.
		Right.y = 0;
		
		GameObject newCar = Instantiate(GetShowCarPrefab(m_CurrentIndex)) as GameObject;
		newCar.transform.parent = m_Room.transform;
		// The new model starts on the opposite side of the step, dir times m_MoveDistance away,
		// and is then tweened to the centre.
		newCar.transform.localPosition = -dir*Right.normalized*m_MoveDistance;
		newCar.transform.localRotation = Quaternion.identity;
		m_CurrentCar = newCar;
		
		// In GM_DF mode on the RELAY or SHOP screen, the player's current weapon is put into slot
		// 0, but only if the car has both sockets.
		if ( ssPlayerInfo.m_RaceMode == GameMode.GM_DF )
		{
			if ( ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY || ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP )
			{
				Transform weaponSocket = newCar.transform.FindChild( "weaponSocket" );
				Transform weaponShowSocket = null;
				Transform carGrand = newCar.transform.FindChild( "Mesh" );
				if ( carGrand )
				{
					weaponShowSocket = carGrand.FindChild( "weaponShowSocket" );
				}
				WeaponInfo weaponInfo = ssWeaponInfo.QueryWeaponInfo( ssPlayerInfo.CurWeaponID );
				if ( null != weaponSocket && null != weaponShowSocket && null != weaponInfo )
				{
					weaponController.DestroyWeapon( 0 );
					weaponController.AddWeapon( 0, weaponInfo.dwID, (uint)weaponInfo.bLevel, weaponSocket, weaponShowSocket );
					weaponController.ShowWeapon( 0 );
				}
			}
		}
		m_bRobotCar = false;
		
		// A Transform_Garage component marks a robot car, which makes the camera code use the
		// _Robot markers.
		if ( newCar.GetComponent<Transform_Garage>() )
		{
			m_bRobotCar = true;
		}
		
		ssPlayerInfo.CurVehicleID = m_CurCarsTypeList[m_CurrentIndex];
	
		// The outgoing model slides out to the side the step points to; SetMoveFlag destroys it
		// afterwards.
		if( m_OldCar != null )
		{
			TweenPosition ps = TweenPosition.Begin(m_OldCar, 0.5f,dir*Right.normalized*m_MoveDistance);
			ps.method = UITweener.Method.EaseIn;
		}
		
		TweenPosition p2 = TweenPosition.Begin(m_CurrentCar, 0.5f, Vector3.zero);
		p2.method = UITweener.Method.EaseOut;
		MenuComponent<MenuGarage>.Refresh();
		MenuComponent<MenuQuickStart>.Refresh();
		
		if (MenuComponent<MenuTopNav>.HasInstance)
		{
			MenuComponent<MenuTopNav>.Instance.RefreshCarTypeSelect();
		}
	}
	
	/// <summary>
	/// Ends a slide: it releases the lock, removes the car that slid out and refreshes the menus.
	/// </summary>
	void SetMoveFlag()
	{
		IsMove = false;
		if( m_OldCar != null )
		{
			Destroy( m_OldCar );
			m_OldCar = null;
		}
		MenuComponent<MenuTopNav>.Refresh();
		if( ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
			MenuComponent<MenuGarage>.Instance.RefreshCountPoint();
	}
	
	public enum CameraType
	{
		SHOP = 0,
		GARAGE,
		VIEW,
		ShareCar
	};

	CameraType m_lastType;
	
	/// <summary>
	/// Returns true only for a change from ShareCar to VIEW, which is tweened over 0.35 s; any
	/// other pair falls back to DefaultCamTypeMove.
	/// </summary>
	bool SpecTwoCamTypeMove(CameraType newType, CameraType lastType)
	{				
		bool bProcessed = false;		
		TweenPosition tp1 = null;
		TweenRotation tp2 = null;
		TweenFOV tp3 = null;
		
		if ( newType == CameraType.VIEW && lastType == CameraType.ShareCar)
		{
			tp1 = TweenPosition.Begin(m_CameraPos1, 0.35f, m_CameraPos2.transform.position);
            tp2 = TweenRotation.Begin(m_CameraPos1, 0.35f, m_CameraPos3.transform.rotation);
            tp3 = TweenFOV.Begin(m_CameraPos1, 0.35f, 38);
			bProcessed = true;
		}
	
		if ( tp1 != null && tp2 != null && tp3 != null )
		{
			tp1.method = UITweener.Method.EaseIn;
			tp2.method = UITweener.Method.EaseIn;
			tp3.method = UITweener.Method.EaseIn;
		}			
		return bProcessed;
	}
	
	
	/// <summary>
	/// Outside CAR_VIEW and GARAGE, a selected car with no vehicle info is swapped back for the
	/// last valid type and index.
	/// </summary>
	public void RestoreAlreadyHasCar()
	{
		if ( (Instance.ShowCarCount > 0) &&
			ViewGarage.m_CurrentUIState != ViewGarage.UIState.CAR_VIEW &&
			ViewGarage.m_CurrentUIState != ViewGarage.UIState.GARAGE &&
			0 <= m_CurrentIndex && m_CurrentIndex < m_CurCarsTypeList.Count &&
			ssVehicleData.QueryVehicleInfo(m_CurCarsTypeList[m_CurrentIndex], false) == null)
			{
				enmCurCarListType = enmValidCarType;
				m_CurrentIndex = ValidCarIndex;
				m_CurrentSelectedCarID = m_CurCarsTypeList[m_CurrentIndex];
				NextCar(0);
			}
	}
	
	/// <summary>
	/// Each case assigns all three tweens before the easing is set; a robot car uses the _Robot
	/// markers.
	/// </summary>
	private void DefaultCamTypeMove(CameraType type)
	{		
		//Default
		TweenPosition tp1 = null;
		TweenRotation tp2 = null;
		TweenFOV tp3 = null;
		switch(type)
		{
		case CameraType.SHOP:
			if( m_bRobotCar )
			{
				tp1 = TweenPosition.Begin(m_CameraPos1, 0.2f, m_CameraPos1_Robot.transform.position);
				tp2 = TweenRotation.Begin(m_CameraPos1, 0.2f, m_CameraPos1_Robot.transform.rotation);
                tp3 = TweenFOV.Begin(m_CameraPos1, 0.2f, m_OrigFOV);
			}
			else
			{
				tp1 = TweenPosition.Begin(m_CameraPos1, 0.2f, m_OrigCameraPosition);
	            tp2 = TweenRotation.Begin(m_CameraPos1, 0.2f, m_OrigCameraRotation);
	            tp3 = TweenFOV.Begin(m_CameraPos1, 0.2f, m_OrigFOV);
			}
			
			// SHOP and GARAGE/ShareCar chain into an endless drift loop when the position tween
			// ends; VIEW sets no loop.
			tp1.onFinished = Camera1Noise;
			break;
		case CameraType.GARAGE:
        case CameraType.ShareCar:
			if( m_bRobotCar )
			{
				tp1 = TweenPosition.Begin(m_CameraPos1, 0.2f, m_CameraPos2_Robot.transform.position);
	            tp2 = TweenRotation.Begin(m_CameraPos1, 0.2f, m_CameraPos2_Robot.transform.rotation);
			}
			else
			{
				tp1 = TweenPosition.Begin(m_CameraPos1, 0.2f, m_CameraPos2.transform.position);
	            tp2 = TweenRotation.Begin(m_CameraPos1, 0.2f, m_CameraPos2.transform.rotation);
			}
			
			tp3 = TweenFOV.Begin(m_CameraPos1, 0.2f, 38);
			tp1.onFinished = Camera2Noise;
			// The room is also tweened back to its origin for these two types.
			TweenPosition.Begin(m_Room, 0.2f, ssUtil.ZeroVect);
			break;
		case CameraType.VIEW:
			if( m_bRobotCar )
			{
				tp1 = TweenPosition.Begin(m_CameraPos1, 0.2f, m_CameraPos2_Robot.transform.position);
            	tp2 = TweenRotation.Begin(m_CameraPos1, 0.15f, m_CameraPos3.transform.rotation);
			}
			else
			{
				tp1 = TweenPosition.Begin(m_CameraPos1, 0.2f, m_CameraPos2.transform.position);
            	tp2 = TweenRotation.Begin(m_CameraPos1, 0.15f, m_CameraPos3.transform.rotation);
			}
            tp3 = TweenFOV.Begin(m_CameraPos1, 0.5f, 38);
			break;
		}
		
		tp1.method = UITweener.Method.EaseIn;
		tp2.method = UITweener.Method.EaseIn;
		tp3.method = UITweener.Method.EaseIn;
	}
	
	/// <summary>
	/// Each call tweens the camera for 8 s to a random point up to 0.5 units along its forward axis
	/// from the SHOP pose, and sets itself to run again when that tween finishes.
	/// </summary>
	void Camera1Noise(UITweener tween)
	{
		Transform CameraTransform = m_CameraPos1.transform;
        Vector3 Noise = CameraTransform.forward * UnityEngine.Random.Range(-0.5f, 0.5f);
		Vector3 Orig = m_OrigCameraPosition;
		
		if( m_bRobotCar )
		{
			Orig = m_CameraPos1_Robot.transform.position;
		}
		
        TweenPosition tp1 = TweenPosition.Begin(m_CameraPos1, 8, Noise + Orig);
        tp1.onFinished = Camera1Noise;
	}
	
	/// <summary>
	/// Same loop as Camera1Noise, but up to 0.25 units along the camera's right axis around the
	/// GARAGE pose.
	/// </summary>
	void Camera2Noise(UITweener tween)
	{
		Transform CameraTransform = m_CameraPos1.transform;
        Vector3 Noise = CameraTransform.right * UnityEngine.Random.Range(-0.25f, 0.25f);
		
		Vector3 Orig = m_CameraPos2.transform.position;

		
		if( m_bRobotCar )
		{
			Orig = m_CameraPos2_Robot.transform.position;
		}
		
        TweenPosition tp1 = TweenPosition.Begin(m_CameraPos1, 8, Noise + Orig);
        tp1.onFinished = Camera2Noise;
	}
	/// <summary>
	/// m_lastType is stored after the move so the next call can detect the ShareCar-to-VIEW pair.
	/// </summary>
	public void MoveCamera(CameraType type)
	{
		if ( !SpecTwoCamTypeMove( type, m_lastType ) )
		{	
			DefaultCamTypeMove( type );
		}
		
		m_lastType = type;
	}
	
	public void RefreshCamera()
	{
		MoveCamera(m_lastType);
	}
	
	public void GarageInView()
	{
		m_ShowRoomRoot.SendMessage("InView");
	}
	
	public void GarageOutView()
	{
		m_ShowRoomRoot.SendMessage("OutView");
	}
	
	/// <summary>
	/// Sends the message to both the root with CarAngle and the room with CarRot.
	/// </summary>
	public void EnableTouchRot( bool bEnable )
	{
		if( bEnable )
		{
			m_ShowRoomRoot.SendMessage("EnableCarRot");
			m_ShowRoomRoot.transform.GetChild(0).SendMessage("EnableCarRot");			
		}
		else
		{
			m_ShowRoomRoot.SendMessage("DisableCarRot");
			m_ShowRoomRoot.transform.GetChild(0).SendMessage("DisableCarRot");
		}
	}
	
	private WeaponController weaponController;
	private GameObject m_UpgradeEffect;
	
	/// <summary>
	/// Removes every weapon model the controller has attached; used for weapons mounted by NextCar.
	/// </summary>
	public void DestroyWeaponOnCar()
	{
		if ( weaponController != null )
		{
			weaponController.DestroyAllWeapon();
		}
	}
}
