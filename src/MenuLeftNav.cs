/*
 * Left navigation bar whose handlers switch the garage view to home, quest, garage or racer and
 * then call the inherited Refresh. SetLeftNavButtonState highlights one button by its index.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuLeftNav : MenuComponent<MenuLeftNav>
{
	#region public properties
	public List<UISlicedSprite> m_LeftNavButton;
	public GameObject m_QuestCount;
	public GameObject m_ChallengeCount;
	#endregion
		
	#region public functions
	
	void Awake()
	{
	}
	
	public override void RebuildWidget()
	{
	}
	//index从0始
	public void SetLeftNavButtonState(int index = 100)
	{
		// Each sprite name comes from its object's name, e.g. "Nav1" becomes "Nav1_Normal", or
		// "Nav1_Hover" at the given index. The default 100, or any index outside the list, leaves
		// every button normal.
		for (int i = 0; i < m_LeftNavButton.Count; i++)
		{
				string name = m_LeftNavButton[i].name;
				m_LeftNavButton[i].spriteName = name + "_Normal";
				if(index == i)
				{
					m_LeftNavButton[i].spriteName = name + "_Hover";
				}
		}
	}
	
	#endregion
	
	#region Widgets Callback Registration
	/// <summary>
	/// Each handler switches the garage state first and refreshes after; OnNav5 does nothing.
	/// </summary>
	void OnNav1()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
		MenuLeftNav.Refresh();
	}
	
	void OnNav2()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.QUEST);
		MenuLeftNav.Refresh();
	}
	
	void OnNav3()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
		MenuLeftNav.Refresh();
	}
	
	void OnNav4()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.RACER);
		MenuLeftNav.Refresh();
	}
	
	void OnNav5()
	{
	}
	#endregion
}
