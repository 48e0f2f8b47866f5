/*
 * Start menu in the hall that offers the fighter, racing and level modes and hides any mode whose
 * client close tag is set. While it is shown with the fighter option visible, it also hides the
 * garage's current car.
 */
using UnityEngine;

public class MenuStartInHall : MenuComponent<MenuStartInHall> {
	public GameObject m_ModeFighter;
	public GameObject m_ModeRacing;
	public GameObject m_ModeLevel;
	
	public override void RebuildWidget ()
	{
		if(ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_MODE_DISPLAY)){
			m_ModeFighter.SetActiveRecursively(false);
		}
		if(ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_STATION_MODE_DISPLAY)){
			m_ModeLevel.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// The fighter and racing modes set the race mode, move to the garage and save the mode number
	/// under "GameMode"; the level mode goes to level selection instead.
	/// </summary>
	void OnFrighterMode()
	{
		ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
		ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_DF;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
		
		PlayerPrefs.SetInt("GameMode", (int)ssPlayerInfo.m_RaceMode);
	}
	
	void OnRacingMode()
	{
		ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
		ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
		
		PlayerPrefs.SetInt("GameMode", (int)ssPlayerInfo.m_RaceMode);
	}
	
	void OnLevelMode()
	{
		ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
		ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_STATION;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.SELECT_LEVEL);
	}
	
	protected override void AfterVisible ()
	{
		base.AfterVisible ();
		// Checks m_ModeFighter.active, so if RebuildWidget hid the fighter option the car stays
		// visible; AfterInvisible always shows it again.
		if(m_ModeFighter.active && Garage.Instance.m_CurrentCar != null)
		{
			Garage.Instance.m_CurrentCar.SetActiveRecursively(false);
		}
		
	}
	
	protected override void AfterInvisible ()
	{
		base.AfterInvisible ();
		if(Garage.Instance.m_CurrentCar != null)
		{
			Garage.Instance.m_CurrentCar.SetActiveRecursively(true);
		}
	}
}
