using UnityEngine;

/// <summary>
/// The first-login tutorial's route, on the MenuTutorialStart prefab. Once StartRout has run, it
/// puts on the track what the current state of TutStartStateMgr waits for: the car (or truck) a
/// CarDist state watches, m_fGenDist ahead in the lane the player is heading for, and the gas run
/// GasDet watches. It ends when the script has run through.
/// </summary>
public class TutorRoutineProc : MonoBehaviour
{
	private static TutorRoutineProc ms_instance = null;

	public static TutorRoutineProc Instance
	{
		get { return ms_instance; }
	}

	/// <summary>
	/// Beyond the distances at which CarDist fires (22, the truck 35), so the player drives up to
	/// each car.
	/// </summary>
	public float m_fGenDist = 80.0f;

	private bool m_bRouting = false;
	private int m_iNormalCarNum = 0;
	private bool m_bTruckGen = false;

	void Awake()
	{
		ms_instance = this;
	}

	void OnDestroy()
	{
		if( ms_instance == this )
		{
			ms_instance = null;
		}
	}

	public void StartRout()
	{
		m_bRouting = true;
	}

	/// <summary>
	/// The pause menu may open while the route runs.
	/// </summary>
	public bool CanUIPause()
	{
		return m_bRouting;
	}

	void Update()
	{
		if( !m_bRouting || !MenuToturialStart.HasInstance )
		{
			return;
		}

		MenuToturialStart tutMain = MenuToturialStart.Instance;
		int iLane = (ssPlayerVehicle.Instance).TargetSubTrack;

		switch( (TutStartStateMgr.NewTutState)tutMain.m_tutStartStateMgr.CurState )
		{
		case TutStartStateMgr.NewTutState.NTS_NearCar0:
			_GenNormalCar(tutMain, 0, iLane);
			break;

		case TutStartStateMgr.NewTutState.NTS_NearCar1:
			_GenNormalCar(tutMain, 1, iLane);
			break;

		case TutStartStateMgr.NewTutState.NTS_NearCar2:
			_GenNormalCar(tutMain, 2, iLane);
			break;

		case TutStartStateMgr.NewTutState.NTS_NearCar3:
			_GenNormalCar(tutMain, 3, iLane);
			break;

		case TutStartStateMgr.NewTutState.NTS_NearTruck:
			if( !m_bTruckGen )
			{
				m_bTruckGen = true;
				tutMain.GenTruck(m_fGenDist, iLane);
			}
			break;

		case TutStartStateMgr.NewTutState.NTS_Gas:
			if( !tutMain.CanStartConsumeGas() )
			{
				tutMain.ShowAndStartConsumeGas();
			}
			break;

		case TutStartStateMgr.NewTutState.NTS_Count:
			m_bRouting = false;
			break;
		}
	}

	/// <summary>
	/// GenNormalCar fills the car slots in call order, so car iCar is made only as the iCar-th call.
	/// </summary>
	private void _GenNormalCar(MenuToturialStart tutMain, int iCar, int iLane)
	{
		if( m_iNormalCarNum == iCar )
		{
			m_iNormalCarNum++;
			tutMain.GenNormalCar(m_fGenDist, iLane);
		}
	}
}
