/*
 * Fills the level detail panel for ssLevelData.m_SelectedLevelID. The panel has four difficulty
 * buttons (common and one to three stars), plus the name, description, energy cost, up to three
 * goals and up to six award slots of the chosen difficulty. m_RateIndex picks the difficulty: it
 * starts at the first unpassed one, and the star handlers change it and call the inherited
 * Refresh. RebuildWidget redraws the button states, marks the selected button and reads the level
 * config. It also records the shown difficulty's star value in ssLevelData.m_SelectedRateID, and
 * OnChallenge asks ssGameData to start the game.
 */
using UnityEngine;
using Protocol;

public class MenuLevelInfo : MenuComponent<MenuLevelInfo>
{
	#region properties
	public UILabel m_LabelLevelID;
	public UILabel m_LabelLevelName;
	public GameObject m_ButtonCommon;
	public GameObject m_ButtonOneStar;
	public GameObject m_ButtonTwoStar;
	public GameObject m_ButtonThreeStar;
	public UILabel m_EnergyConsume;
	public GameObject m_Award;
	public UILabel m_LabelLevelDesc;
	public GameObject m_target;
	
	/// <summary>
	/// Index into the level's rate configs, from 0 for common to 3 for three stars; it also picks
	/// which button is marked selected.
	/// </summary>
	byte m_RateIndex;
	#endregion
	
	protected override void BeforeVisible()
	{
		base.BeforeVisible();
		//更新this.m_RateIndex
		byte passedRateIndex = ssLevelData.GetRateRecord(ssLevelData.m_SelectedLevelID);										
		// The record counts passed difficulties, so it is also the index of the first unpassed
		// one: a record of 2 selects the two-star button. A full record of 4 has no next
		// difficulty, so index 3, three stars, is used.
		if(passedRateIndex >=4 )						
		{
			this.m_RateIndex = (byte)(passedRateIndex - 1);		
		}
		else
		{
			this.m_RateIndex = passedRateIndex;
		}
		
	}
	/// <summary>
	/// Same mapping as BeforeVisible, done when the component wakes.
	/// </summary>
	void Awake()
	{
		byte passedRateIndex = ssLevelData.GetRateRecord(ssLevelData.m_SelectedLevelID);										
		if(passedRateIndex >=4 )						
		{
			this.m_RateIndex = (byte)(passedRateIndex - 1);		
		}
		else
		{
			this.m_RateIndex = passedRateIndex;
		}
	}
	/// <summary>
	/// RefreshStarButtons runs before RefreshSelectedState on purpose. Every button gets a pass,
	/// unpass or lock state there, each of which hides its Select child, so the old selection is
	/// cleared before the new one is marked.
	/// </summary>
	public override void RebuildWidget()
	{
		// 刷新当前选定的Level和Rate
		// 标准赛
		m_LabelLevelID.text = string.Format(Localization.instance.Get("LevelInfo_LevelID"), ssLevelData.m_SelectedLevelID + 1);
		// 刷新各个Rate的显示状态
		RefreshStarButtons();

		// 刷新里程碑信息
		SingleStationCfg levelCfg = ssLevelData.GetLevelCfg(ssLevelData.m_SelectedLevelID);
		if (levelCfg != null)
		{
			m_LabelLevelName.text = string.Format(Localization.instance.Get("LevelInfo_LevelName"), ssLevelData.m_SelectedLevelID + 1, StringUtility.UTF8BytesToString(ref levelCfg.szTitle));
			m_LabelLevelDesc.text = StringUtility.UTF8BytesToString(ref levelCfg.szDesc);
			// An index at or past bRateNum leaves the energy, goals, awards and m_SelectedRateID
			// as they were.
			if (m_RateIndex >= 0 && m_RateIndex < levelCfg.bRateNum)
			{
				SingleRateCfg rateCfg = levelCfg.astRateCfgs[m_RateIndex];
				// 刷新体力消耗信息
				m_EnergyConsume.text = rateCfg.wEnergyCost.ToString();
				// 刷新目标信息
				RefreshGoals(rateCfg);
				
				// Stores the star value from the config, not m_RateIndex itself.
				ssLevelData.m_SelectedRateID = rateCfg.bRateStar;
				
				// 刷新奖励信息
				RefreshLevelAward(rateCfg);
			}
		}
		// 刷新当前Star按钮显示
		RefreshSelectedState();
	}
	
	// 刷新关卡目标
	void RefreshGoals(SingleRateCfg rateCfg)
	{
		// Hides all three goal rows first, so a shorter goal list leaves no stale rows.
		for (int i = 1; i <= 3; i++)
		{
			string name = "Target" + i;
			m_target.transform.Find(name).gameObject.SetActiveRecursively(false);
		}
		string goals = StringUtility.UTF8BytesToString(ref rateCfg.szGoalDesc);
		// Example: "A;B;C;D" fills Target1 to Target3 with A, B and C and drops D. An empty string
		// still splits into one empty goal, so Target1 shows blank.
		string[] goalList = goals.Split(';');
		int index = 1;
		foreach (string goal in goalList)
		{
			if (index > 3)
			{
				break;
			}
			string name = "Target" + index;
			Transform trans = m_target.transform.Find(name);
			trans.gameObject.SetActiveRecursively(true);
			trans.Find("Target").GetComponent<UILabel>().text = goal;
			index++;
		}
	}
	
	// 刷新标准赛,难度赛一、难度赛二、难度赛三是否锁定,是否处于选中状态
	void RefreshStarButtons()
	{
		// All four buttons start disabled; each branch below enables the ones it shows.
		m_ButtonCommon.GetComponent<UIButton>().isEnabled = false;
		m_ButtonOneStar.GetComponent<UIButton>().isEnabled = false;
		m_ButtonTwoStar.GetComponent<UIButton>().isEnabled = false;
		m_ButtonThreeStar.GetComponent<UIButton>().isEnabled = false;
		
		byte rateRecord = ssLevelData.GetRateRecord(ssLevelData.m_SelectedLevelID);
		// With 4 every button is passed; with 3 the first three are passed and three stars is
		// enabled but unpassed. In general the difficulty after the passed ones is enabled but
		// unpassed, and the rest stay disabled and locked. Any value other than 1 to 4 lands in
		// the last branch.
		if (rateRecord == 4)
		{
			m_ButtonCommon.GetComponent<UIButton>().isEnabled = true;
			m_ButtonOneStar.GetComponent<UIButton>().isEnabled = true ;
			m_ButtonTwoStar.GetComponent<UIButton>().isEnabled = true;
			m_ButtonThreeStar.GetComponent<UIButton>().isEnabled = true;
			ShowPassState(m_ButtonCommon);
			ShowPassState(m_ButtonOneStar);
			ShowPassState(m_ButtonTwoStar);
			ShowPassState(m_ButtonThreeStar);
		}
		else if (rateRecord == 3)
		{
			m_ButtonCommon.GetComponent<UIButton>().isEnabled = true;
			m_ButtonOneStar.GetComponent<UIButton>().isEnabled = true ;
			m_ButtonTwoStar.GetComponent<UIButton>().isEnabled = true;
			ShowPassState(m_ButtonCommon);
			ShowPassState(m_ButtonOneStar);
			ShowPassState(m_ButtonTwoStar);			
			m_ButtonThreeStar.GetComponent<UIButton>().isEnabled = true;
			ShowUnPassState(m_ButtonThreeStar);
		}
		else if (rateRecord == 2)
		{
			m_ButtonCommon.GetComponent<UIButton>().isEnabled = true;
			m_ButtonOneStar.GetComponent<UIButton>().isEnabled = true ;
			ShowPassState(m_ButtonCommon);
			ShowPassState(m_ButtonOneStar);	
			m_ButtonTwoStar.GetComponent<UIButton>().isEnabled = true;
			ShowUnPassState(m_ButtonTwoStar);
			ShowLockState(m_ButtonThreeStar);
		}
		else if (rateRecord == 1)
		{
			m_ButtonCommon.GetComponent<UIButton>().isEnabled = true;
			ShowPassState(m_ButtonCommon);		
			m_ButtonOneStar.GetComponent<UIButton>().isEnabled = true ;
			ShowUnPassState(m_ButtonOneStar);
			ShowLockState(m_ButtonTwoStar);
			ShowLockState(m_ButtonThreeStar);
		}
		else
		{
			m_ButtonCommon.GetComponent<UIButton>().isEnabled = true;
			ShowUnPassState(m_ButtonCommon);
			ShowLockState(m_ButtonOneStar);
			ShowLockState(m_ButtonTwoStar);
			ShowLockState(m_ButtonThreeStar);
		}
	}
	
	// 刷新当前选中按钮
	void RefreshSelectedState()
	{
		// Only turns the chosen button's Select child on; an index above 3 marks nothing.
		if (m_RateIndex == 0)
		{
			ShowSelectState(m_ButtonCommon);
		}
		else if (m_RateIndex == 1)
		{
			ShowSelectState(m_ButtonOneStar);
		}
		else if (m_RateIndex == 2)
		{
			ShowSelectState(m_ButtonTwoStar);
		}
		else if (m_RateIndex == 3)
		{
			ShowSelectState(m_ButtonThreeStar);
		}
	}
	
	// 刷新关卡奖励
	void RefreshLevelAward(SingleRateCfg rateCfg)
	{
		// Six fixed slots, Award1 to Award6, are hidden here; RefreshAwardItem turns back on only
		// the slots it fills.
		for (int i = 1; i <= 6; i++)
		{
			string name = "Award" + i;
			m_Award.transform.Find(name).gameObject.SetActiveRecursively(false);
		}
		
		// 首次奖励
		for (int iFirstReach = 0; iFirstReach < rateCfg.stFirstReachAwards.bAwardNum; iFirstReach++)
		{
			// First-reach awards fill the slots from Award1. Their Taken mark shows once this
			// difficulty's star is passed on the selected level.
			string name = "Award" + (iFirstReach + 1);
			Transform trans = m_Award.transform.Find(name);
			AwardInfo awardInfo = rateCfg.stFirstReachAwards.astAwards[iFirstReach];
			trans.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("LevelInfo_FirstReach");
			RefreshAwardItem(awardInfo, trans);
			
			// Set after RefreshAwardItem, which hides Taken, so this setting is the one that
			// sticks.
			if (ssLevelData.IsRateRecordPassed(ssLevelData.m_SelectedLevelID, rateCfg.bRateStar))
			{
				trans.Find("Taken").gameObject.SetActiveRecursively(true);
			}
			else
			{
				trans.Find("Taken").gameObject.SetActiveRecursively(false);
			}
		}
		
		// 通关奖励
		for (int iNormal = rateCfg.stFirstReachAwards.bAwardNum, iOri = 0; iNormal < 6 && iOri < rateCfg.stClearAwards.bAwardNum; iNormal++, iOri++)
		{
			// Clear awards continue after the first-reach ones and stop at slot 6. With 2
			// first-reach and 5 clear awards, slots 3 to 6 hold clear awards 0 to 3 and the fifth
			// is not shown.
			string name = "Award" + (iNormal + 1);
			Transform trans = m_Award.transform.Find(name);
			AwardInfo awardInfo = rateCfg.stClearAwards.astAwards[iOri];
			trans.Find("Label").GetComponent<UILabel>().text = Localization.instance.Get("LevelInfo_Drop");
			RefreshAwardItem(awardInfo, trans);
			trans.Find("Taken").gameObject.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Shows the slot and hides its Taken mark, then sets its icon from the texture name ssUtil
	/// returns and its count label from the award content.
	/// </summary>
	void RefreshAwardItem(AwardInfo awardInfo, Transform trans)
	{
		trans.gameObject.SetActiveRecursively(true);
		trans.Find("Taken").gameObject.SetActiveRecursively(false);
		ENMAWARDCONTENTTYPE type;
		SSRes.THINGTYPE thingetype;
		int awardItemType;
		string texName = ssUtil.GetAwardTypeAndCount(awardInfo, out awardItemType, out type, out thingetype);
		#region setup icon
		UISprite awardSprite = trans.Find("AwardBG").GetComponent<UISprite>();
		// A null name leaves the slot's previous sprite. Items set an icon only for the virtual or
		// item thing types, gold and trophy always do, and other types get none.
		if (texName != null)
		{
			switch(type)
			{
			case ENMAWARDCONTENTTYPE.EACT_ITEM:
				switch(thingetype)
				{
				case SSRes.THINGTYPE.TT_VIRTUAL:
					awardSprite.spriteName = texName;
					awardSprite.MakePixelPerfect();
					// MakePixelPerfect resets the sprite to its native pixel size, which is then
					// shrunk to 60 percent in x and y.
					awardSprite.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f), awardSprite.transform.localScale);
					break;
				case SSRes.THINGTYPE.TT_ITEM :
					awardSprite.spriteName = texName;
					awardSprite.MakePixelPerfect();
					awardSprite.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f), awardSprite.transform.localScale);
				break;
				}
				break;
			case ENMAWARDCONTENTTYPE.EACT_GOLD:
			case ENMAWARDCONTENTTYPE.EACT_TROPHY:
				awardSprite.spriteName = texName;
				awardSprite.MakePixelPerfect();
				awardSprite.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1f), awardSprite.transform.localScale);
				break;
			}	
		}
		#endregion		
		// 刷新奖励数量
		switch ((ENMAWARDCONTENTTYPE)awardInfo.bContentType)
		{
		// The count switch reads the award's own bContentType, not the type returned above. Tires
		// get a count even though no icon branch handles them, and other types leave the label
		// untouched.
		case ENMAWARDCONTENTTYPE.EACT_TIRE:
			trans.Find("LabelAward").GetComponent<UILabel>().text = awardInfo.stContent.dwTireNum.ToString();
			break;
		case ENMAWARDCONTENTTYPE.EACT_GOLD:
			trans.Find("LabelAward").GetComponent<UILabel>().text = awardInfo.stContent.dwGoldNum.ToString();
			break;
		case ENMAWARDCONTENTTYPE.EACT_ITEM:
			trans.Find("LabelAward").GetComponent<UILabel>().text = awardInfo.stContent.stItemValue.iItemValue.ToString();
			break;
		case ENMAWARDCONTENTTYPE.EACT_TROPHY:
			trans.Find("LabelAward").GetComponent<UILabel>().text = awardInfo.stContent.dwTrophyNum.ToString();
			break;
		default:
			break;
		}
	}

	#region widgets callback
	
	void OnChallenge()
	{
		ssGameData.RequestStartGame();
	}

	void OnCommon()
	{
		// Picking a difficulty only changes the index; the refresh redraws the whole panel from
		// it.
		m_RateIndex = 0;
		MenuLevelInfo.Refresh();
	}

	void OnOneStar()
	{
		m_RateIndex = 1;
		MenuLevelInfo.Refresh();
	}

	void OnTwoStar()
	{
		m_RateIndex = 2;
		MenuLevelInfo.Refresh();
	}

	void OnThreeStar()
	{
		m_RateIndex = 3;
		MenuLevelInfo.Refresh();
	}
	
	#endregion
	
	#region 
	// 显示基础按钮状态，将该节点的子节点除了要显示的其他都隐藏
	void ShowUnPassState(GameObject obj)
	{
		obj.transform.Find("UnPass").gameObject.SetActiveRecursively(true);
		obj.transform.Find("Lock").gameObject.SetActiveRecursively(false);
		obj.transform.Find("Select").gameObject.SetActiveRecursively(false);
		obj.transform.Find("Pass").gameObject.SetActiveRecursively(false);
	}
	
	void ShowLockState(GameObject obj)
	{
		obj.transform.Find("Lock").gameObject.SetActiveRecursively(true);
		obj.transform.Find("UnPass").gameObject.SetActiveRecursively(false);
		obj.transform.Find("Select").gameObject.SetActiveRecursively(false);
		obj.transform.Find("Pass").gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Unlike the other state helpers, this adds the Select child on top of the state already shown
	/// and hides nothing.
	/// </summary>
	void ShowSelectState(GameObject obj)
	{
		obj.transform.Find("Select").gameObject.SetActiveRecursively(true);
	}
	
	void ShowPassState(GameObject obj)
	{
		obj.transform.Find("Pass").gameObject.SetActiveRecursively(true);
		obj.transform.Find("Select").gameObject.SetActiveRecursively(false);
		obj.transform.Find("Lock").gameObject.SetActiveRecursively(false);
		obj.transform.Find("UnPass").gameObject.SetActiveRecursively(false);
	}
	#endregion
}
