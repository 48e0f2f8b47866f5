/*
 * Rebuilds the medal list from the achievements in MenuPlayerInfo.m_PlayerInfo, turning each shown
 * achievement into an ItemAchievement row under m_Grid with sprites picked from its ID and level
 * and a short value label. Clicking a row hands it to MenuAchievementInfo, and closing returns the
 * garage to the player-info state.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;

public class MenuMedal : MenuComponent<MenuMedal>{
	
	private const string ACHIEVEMENT_TITLE_KEYPREFIX = "AchievementTitle_";
	
	public UIGrid m_Grid;
	
	public GameObject m_ShareFirend;
	public GameObject m_ShareTimeline;

	/**
	 * @brief Refresh Medals List
	 */
	public override void RebuildWidget(){
		PlayerVisibleBaseInfo playerInfo = MenuPlayerInfo.m_PlayerInfo;
		// With no player info loaded, nothing is cleared or rebuilt.
		if (playerInfo == null) return;
		
		m_ShareFirend.SetActiveRecursively(false);
		m_ShareTimeline.SetActiveRecursively(false);

		foreach(Transform trans in m_Grid.transform) {		
			Destroy(trans.gameObject);	
		}// Clear
		// Destroy only takes effect at the end of the frame, so the children are also detached at
		// once, and the Reposition below sees only the new rows.
		m_Grid.transform.DetachChildren();

		for (ushort i = 0; i < playerInfo.stAchievementArray.wNum; ++i){
			AchievementInfo achInfo = playerInfo.stAchievementArray.astInfo[i];
			int displayPriority = ssPlayerProfile.Instance.GetAchievement(achInfo.wID).iDisplayPriority;
			// A negative display priority hides the achievement from the list.
			if (displayPriority < 0) continue;
			
			GameObject go = Instantiate(Resources.Load("UI/Normal/ItemAchievement0")) as GameObject;
			go.name = displayPriority.ToString();
			Transform newItem = go.transform;
			newItem.parent = m_Grid.transform;
			newItem.localScale = Vector3.one;
			newItem.localPosition = Vector3.zero;
			
			UISymmetricSprite sIcon = newItem.FindChild("Scale/Icon").GetComponent<UISymmetricSprite>();
			UISymmetricSprite sBg = newItem.FindChild("Scale/BG").GetComponent<UISymmetricSprite>();
			UISprite sTitle = newItem.FindChild("Scale/Name").GetComponent<UISprite>();
			GameObject mask = newItem.FindChild("Scale/Mask").gameObject;
			
			// Level 0 still uses the level-1 art but keeps the mask active. For example, ID 7 at
			// level 2 gives AchievementBG2, AchievementTitle7_2 and Achievement7_2, with the mask
			// hidden.
			if(achInfo.bLevel>0){
				mask.SetActiveRecursively(false);
				sBg.spriteName = "AchievementBG"+achInfo.bLevel.ToString();
				sTitle.spriteName = "AchievementTitle"+achInfo.wID.ToString()+"_"+achInfo.bLevel.ToString();
			}
			else{
				sBg.spriteName = "AchievementBG1";
				sTitle.spriteName = "AchievementTitle"+achInfo.wID.ToString()+"_1";
			}
			sTitle.MakePixelPerfect();
			sBg.MakeSizePerfect();
			
			if(achInfo.bLevel>0){
				sIcon.spriteName = "Achievement"+achInfo.wID.ToString()+"_"+achInfo.bLevel.ToString();
			}else{
				sIcon.spriteName = "Achievement"+achInfo.wID.ToString()+"_1";	
			}
			// Icons whose atlas sprite is wider than 70 turn m_Symmetric off; narrower ones turn
			// it on.
			if(sIcon.sprite.outer.width > 70)
				sIcon.m_Symmetric = false;
			else
				sIcon.m_Symmetric = true;
			sIcon.MakeSizePerfect();
			
			// A million or more shows one decimal and M (2,340,000 gives 2.3M), a thousand or more
			// shows the value divided by 1000 with K, and smaller values show as they are.
			if (achInfo.dwValue >= 1000000)
			{
				newItem.FindChild("Value").GetComponent<UILabel>().text = (achInfo.dwValue / 1000000f).ToString("F1") + "M";
			}
			else if (achInfo.dwValue >= 1000)
			{
				newItem.FindChild("Value").GetComponent<UILabel>().text = (achInfo.dwValue / 1000).ToString() + "K";
			}
			else
			{
				newItem.FindChild("Value").GetComponent<UILabel>().text = achInfo.dwValue.ToString();
			}

			ItemAchievement item = newItem.GetComponent<ItemAchievement>();
			item.ID = achInfo.wID;
			item.Level = achInfo.bLevel;
			item.Value = achInfo.dwValue;
		}// for loop
		
		m_Grid.Reposition();
		// Runs after all rows exist so that every new row's buttons send their messages to this
		// menu.
		UIButtonMessage[] messages = m_Grid.GetComponentsInChildren<UIButtonMessage>();
		foreach (UIButtonMessage msg in messages)
		{
			msg.target = gameObject;
		}
	}
	
	protected override void AfterVisible(){
		Garage.Instance.HideCar();
	}
	
	protected override void AfterInvisible(){
	}
	
	void OnClose()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.PLAYER_INFO);
	}
	
	void OnSelectAchievement(GameObject sender){
		MenuAchievementInfo acInfoMenu = MenuAchievementInfo.Instance;
		// The clicked row itself is passed before the info menu is made visible.
		acInfoMenu.Achievement = sender;
		acInfoMenu.Visable(true);
	}
	
	void OnShareFirend()
	{
	}
	
	void OnShareTimeline()
	{
	}
}
