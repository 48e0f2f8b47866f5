/*
 * Two-step league panel: rebuilding always returns to step 1, entering the league swaps to step 2,
 * and starting the league switches the garage view to the GARAGE state.
 */
using UnityEngine;

public class MenuLeague : MenuComponent<MenuLeague>
{
	#region properties
	public GameObject m_Step1;
	public GameObject m_Step2;
	
	#endregion
	
	#region functions

	public override void RebuildWidget()
	{
		m_Step1.active = true;
		m_Step1.SetActiveRecursively(true);
		m_Step2.SetActiveRecursively(false);
	}
	
	void OnEnterLeague()
	{
		m_Step2.active = true;
		m_Step2.SetActiveRecursively(true);
		m_Step1.SetActiveRecursively(false);
	}
	
	void OnStartLeague()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
	}
	#endregion
}
