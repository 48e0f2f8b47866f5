/*
 * Handles a car click by switching to normal start mode and opening the garage view.
 */
using UnityEngine;

public class MenuCarClick : MenuComponent<MenuCarClick>
{
	public override void RebuildWidget()
	{
	}

	private void OnClickCar()
	{
		ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
	}
}
