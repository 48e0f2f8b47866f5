using UnityEngine;

/// <summary>
/// Closing page of the tutorial race; its button goes to the garage, the way the tutorial's last
/// panel does.
/// </summary>
public class MenuEndTutorial : MenuComponent<MenuEndTutorial>
{
	bool bPressedEnd = false;

	public override void RebuildWidget()
	{
	}

	/// <summary>
	/// Only a tutorial entered from the login (ms_iTutorialFrom 1) is marked as ended on return.
	/// </summary>
	void OnGoGarage()
	{
		if (bPressedEnd) return;
		bPressedEnd = true;

		ssGame.bTutorialEnd = ssGame.ms_iTutorialFrom == 1;
		ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
		ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
		ssAudioManager.Instance.UnLoadVoicesAndEffects();
		MenuLoading.Create(string.Empty);
		ssSceneLoader.LoadGarageScene();
	}
}
