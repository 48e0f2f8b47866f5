/*
 * Shows the details of the prix match selected in ssPrixData and lets the player join it.
 * RebuildWidget destroys the previous award items and flag. It then fills the labels, the
 * join-button cost and colour, the match flag and up to three award entries from the selected
 * MatchInfo, and calls RefreshTime right away. Update calls RefreshTime about once a second to
 * keep the state label and countdown current. OnJoinPrix checks the same begin and end times and
 * the entry toll before asking ssPrixData to join.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPrixDetail : MenuComponent<MenuPrixDetail>
{
	public GameObject m_Content;

	public UIAtlas m_AtlasCar;
	public UIAtlas m_AtlasRacer;
	public UIAtlas m_AtlasThing;
	public UIGrid m_AwardGrid;
	GameObject m_MatchFlag = null;
	List<GameObject> m_ItemList = new List<GameObject>();
	
	/// <summary>
	/// Seconds left until the next RefreshTime call. It starts at 1, and RefreshTime sets it back
	/// to 1 each time, so the refresh repeats roughly every second.
	/// </summary>
	float m_RefreshTime = 1.0f;
	void Update()
	{
		m_RefreshTime -= Time.deltaTime;
		if(m_RefreshTime < 0)
		{
			RefreshTime();
		}
	}
	
	/// <summary>
	/// Picks one of three states by comparing server time with the match times. After dwEndTime the
	/// match is over; after dwBeginTime it is open, with a countdown to the end; otherwise it is
	/// waiting, with a countdown to the start. Example: begin 1000, end 5000, now 1200 gives the
	/// open state and GetTimeDesc(3800).
	/// </summary>
	public void RefreshTime()
	{
		m_RefreshTime = 1.0f;
		Protocol.MatchInfo sMatch = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
		UILabel LabelRemain = m_Content.transform.Find("Label3").GetComponent<UILabel>();
		UILabel LabelCountdown = m_Content.transform.Find("RemainTime").GetComponent<UILabel>();
		UILabel LabelState1 = m_Content.transform.Find("State1/Label").GetComponent<UILabel>();
		UISprite Background1 = m_Content.transform.Find("State1/BG").GetComponent<UISprite>();
		if(ssUtil.GetCurrentServerTime() > sMatch.dwEndTime)
		{
			LabelState1.text = Localization.instance.Get("PrixOver");
			Background1.spriteName = "PrixOffBG";
			LabelCountdown.text = Localization.instance.Get("PrixOver");
			LabelRemain.text = Localization.instance.Get("PrixRemainTime");
		}
		else if(ssUtil.GetCurrentServerTime() > sMatch.dwBeginTime)
		{
			LabelState1.text = Localization.instance.Get("PrixIsOpen");
			Background1.spriteName = "PrixOnBG";
			LabelCountdown.text = ssUtil.GetTimeDesc((int)((long)sMatch.dwEndTime - ssUtil.GetCurrentServerTime()));
			LabelRemain.text = Localization.instance.Get("PrixRemainTime");
		}
		else
		{
			LabelCountdown.text = ssUtil.GetTimeDesc((int)((long)sMatch.dwBeginTime - ssUtil.GetCurrentServerTime()));
			LabelState1.text = Localization.instance.Get("PrixIsWait");
			Background1.spriteName = "PrixOffBG";
			LabelRemain.text = Localization.instance.Get("PrixAwayStart");
		}
	}
	
	public override void RebuildWidget()
	{
		// Each old item is unparented before Destroy, because Unity destroys objects only at the
		// end of the frame; otherwise m_AwardGrid.Reposition below would still lay out the dying
		// items.
		foreach(GameObject go in m_ItemList)
		{
			if(go) go.transform.parent = null;
			GameObject.Destroy(go);
		}
		m_ItemList.Clear();
		
		if(m_MatchFlag!=null) 
			GameObject.Destroy(m_MatchFlag);
		
		if(ssPrixData.m_CurrentSelectedMatchID!=0)
		{
			Protocol.MatchInfo sMatch = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
			Protocol.MatchCondition sCondition = sMatch.stMatchCondition;
			UILabel LabelDetail = m_Content.transform.Find("Detail").GetComponent<UILabel>();
			UILabel LabelName = m_Content.transform.Find("Name").GetComponent<UILabel>();
			UILabel LabelMode = m_Content.transform.Find("MatchMode").GetComponent<UILabel>();
			UILabel LabelTrophy = m_Content.transform.Find("Pass").GetComponent<UILabel>();
			UILabel LabelCondition = m_Content.transform.Find("Condition").GetComponent<UILabel>();
			UILabel LabelCost = m_Content.transform.Find("ButtonJoin/Cost").GetComponent<UILabel>();
			GameObject CostIconGold = m_Content.transform.Find("ButtonJoin/Gold").gameObject;
			GameObject CostIconDiam = m_Content.transform.Find("ButtonJoin/Diamond").gameObject;
			UISprite ButtonBG = m_Content.transform.Find("ButtonJoin/Background").GetComponent<UISprite>();
			BoxCollider ButtonCollider = m_Content.transform.Find("ButtonJoin").GetComponent<BoxCollider>();
			
			LabelDetail.text = StringUtility.UTF8BytesToString(ref sMatch.szDesc);
			LabelName.text = StringUtility.UTF8BytesToString(ref sMatch.szName);
			LabelMode.text = Localization.instance.Get("GamePlay"+sMatch.bGamePlay.ToString());
			RefreshTime();
			
			// The join button is yellow only while server time lies strictly between begin and
			// end. OnJoinPrix repeats this check when pressed, so the colour is only a hint.
			if(ssUtil.GetCurrentServerTime() > sMatch.dwBeginTime 
				&& ssUtil.GetCurrentServerTime() < sMatch.dwEndTime)
			{
				ButtonBG.spriteName = "ButtonCommonYellow";
			}
			else
			{
				ButtonBG.spriteName = "ButtonCommonGrey";
			}
			
			// A nonzero gold toll takes precedence; only when it is zero is the trophy toll shown,
			// with the diamond icon. Example: gold 0 and trophy 50 shows 50 next to the diamond.
			if(sCondition.dwGoldToll != 0)
			{
				LabelCost.text = ssUtil.FmtNum(sCondition.dwGoldToll);
				CostIconGold.active = true;
				CostIconDiam.active = false;
			}
			else
			{
				LabelCost.text = ssUtil.FmtNum(sCondition.dwTrophyToll);
				CostIconGold.active = false;
				CostIconDiam.active = true;
			}
			
			if(sCondition.dwGoldToll != 0)
			{
				LabelTrophy.text = ssUtil.FmtNum(sCondition.dwGoldToll) + " "+ Localization.instance.Get("Thing_Name_10000001");
			}
			else
			{
				LabelTrophy.text = ssUtil.FmtNum(sCondition.dwTrophyToll) + " "+ Localization.instance.Get("Thing_Name_10000004");
			}
			
			LabelCondition.text = StringUtility.UTF8BytesToString(ref sMatch.szConditionDesc);

			// The flag prefab is chosen by dwIconID, so icon 2 loads UI/Prix/PrixFlag2. It is kept
			// in m_MatchFlag so the next rebuild can destroy it.
			m_MatchFlag= (GameObject)Instantiate(Resources.Load("UI/Prix/PrixFlag"+sMatch.dwIconID.ToString()));
			m_MatchFlag.transform.parent = m_Content.transform.Find("FlagRoot");
			m_MatchFlag.transform.localPosition = Vector3.zero;
			m_MatchFlag.transform.localScale = Vector3.one;	
			
			// At most three ranks get an award item, and only the first AwardInfo of each rank is
			// shown. A match with five award ranks still shows ranks 1 to 3.
			int count = sMatch.bAwardRankNum;
			count = count > 3 ? 3 : count;
			for(int i=0; i<count; ++i)
			{
				Protocol.MatchAwardInfo sAward = sMatch.astMatchAwardInfo[i];
				Protocol.AwardInfo aocInfo = sAward.astAwardInfo[0];
				GameObject obj = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrixAward")); 
				obj.name = i.ToString();
				obj.transform.parent = m_AwardGrid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_ItemList.Add(obj);
				
				
				UISprite SpriteIcon = obj.transform.Find("Thing").GetComponent<UISprite>();
				UISprite CarClass = obj.transform.Find("Class").GetComponent<UISprite>();
				UILabel LabelExprieTime = obj.transform.Find("ExprieTime").GetComponent<UILabel>();
				UILabel LabelNum = obj.transform.Find("Num").GetComponent<UILabel>();
				UISprite SpriteRank = obj.transform.Find("Rank").GetComponent<UISprite>();
				
				CarClass.gameObject.active = false;
				SpriteRank.spriteName = "PrixRank" + (i+1).ToString();
				SpriteRank.MakePixelPerfect();
				//奖励类型
				Protocol.ENMAWARDCONTENTTYPE emAward;
				SSRes.THINGTYPE thingClass = SSRes.THINGTYPE.TT_VIRTUAL;
				int itemId;
				// GetAwardTypeAndCount returns the sprite name or null; when it is null the icon
				// keeps its prefab sprite. itemId comes back as the amount shown later as x plus
				// the number.
				string AtlasString = ssUtil.GetAwardTypeAndCount(aocInfo, out itemId, out emAward, out thingClass);
				if(AtlasString != null)
				{
					// Virtual and item things use the thing atlas at 60%, racers the racer atlas
					// at 80%, and vehicles and weapons the car atlas at pixel-perfect size.
					// Non-item awards use the thing atlas at 60%. The factor is applied after
					// MakePixelPerfect, so it multiplies the pixel-perfect size.
					switch(emAward)
					{
					case Protocol.ENMAWARDCONTENTTYPE.EACT_ITEM:
						switch(thingClass)
						{
						case SSRes.THINGTYPE.TT_VIRTUAL:
							SpriteIcon.atlas = m_AtlasThing;
							SpriteIcon.spriteName = AtlasString;
							SpriteIcon.MakePixelPerfect();
							SpriteIcon.transform.localScale = Vector3.Scale(new Vector3(0.6f,0.6f,1), SpriteIcon.transform.localScale);
							break;
						case SSRes.THINGTYPE.TT_ITEM:
							SpriteIcon.atlas = m_AtlasThing;
							SpriteIcon.spriteName = AtlasString;
							SpriteIcon.MakePixelPerfect();
							SpriteIcon.transform.localScale = Vector3.Scale(new Vector3(0.6f,0.6f,1), SpriteIcon.transform.localScale);
							break;
						case SSRes.THINGTYPE.TT_RACER:
							SpriteIcon.atlas = m_AtlasRacer;
							SpriteIcon.spriteName = AtlasString;
							SpriteIcon.MakePixelPerfect();
							SpriteIcon.transform.localScale = Vector3.Scale(new Vector3(0.8f,0.8f,1), SpriteIcon.transform.localScale);
							break;
						case SSRes.THINGTYPE.TT_VEHICLE:
							SpriteIcon.atlas = m_AtlasCar;
							SpriteIcon.spriteName = AtlasString;
							SpriteIcon.MakePixelPerfect();
							break;
						case SSRes.THINGTYPE.TT_PLAYER_WEAPON:
							SpriteIcon.atlas = m_AtlasCar;
							SpriteIcon.spriteName = AtlasString;
							SpriteIcon.MakePixelPerfect();
							break;
						}
						break;
					default:
						SpriteIcon.atlas = m_AtlasThing;
						SpriteIcon.spriteName = AtlasString;
						SpriteIcon.MakePixelPerfect();
						SpriteIcon.transform.localScale = Vector3.Scale(new Vector3(0.6f,0.6f,1), SpriteIcon.transform.localScale);
						break;
						
					}
					
				}
				// Items whose bItemType is 3 show a duration instead of a quantity: an iItemValue
				// of -1 reads as forever, and any other value goes through GetTimeDesc. All other
				// awards hide the duration and show the quantity only when it is above zero.
				if(aocInfo.stContent.stItemValue!= null && aocInfo.stContent.stItemValue.bItemType == 3)
				{
					LabelNum.gameObject.SetActiveRecursively(false);
					if(aocInfo.stContent.stItemValue.iItemValue == -1)
					{
						LabelExprieTime.text = Localization.instance.Get("forever");
					}
					else
					{
						LabelExprieTime.text = ssUtil.GetTimeDesc(aocInfo.stContent.stItemValue.iItemValue);
					}
				}
				else
				{
					LabelExprieTime.gameObject.SetActiveRecursively(false);
					if(itemId > 0)
					{
						LabelNum.text = "x" + ssUtil.FmtNum(itemId);
					}
				}
			}
		}
		
		m_AwardGrid.Reposition();
	}
	
	/// <summary>
	/// A finished match, or one not yet started, shows a popup and stops. An open match then needs
	/// the player's gold, or trophies when the gold toll is zero, to reach the toll. Example: a
	/// gold toll of 500 with 300 gold shows the condition error, while 500 gold sends the join
	/// request with the match's dwID.
	/// </summary>
	void OnJoinPrix()
	{
		Protocol.MatchInfo sMatch = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
		Protocol.MatchCondition sCondition = sMatch.stMatchCondition;
		if(ssUtil.GetCurrentServerTime() > sMatch.dwEndTime)
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PrixJoinOverWarning"));
			return;
		}
		else if(ssUtil.GetCurrentServerTime() > sMatch.dwBeginTime)
		{
		}
		else
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PrixJoinAwayWarning"), 
				ssUtil.GetTimeDesc((int)((long)sMatch.dwBeginTime - ssUtil.GetCurrentServerTime())));
			return;
		}
		
		bool bCondtion = false;
		if(sCondition.dwGoldToll != 0)
		{
			if(ssPlayerInfo.Gold < sCondition.dwGoldToll)
			{
				bCondtion = true;
			}
		}
		else
		{
			if(ssPlayerInfo.Trophy < sCondition.dwTrophyToll)
			{
				bCondtion = true;
			}
		}
		
		if(bCondtion)
		{
			MenuPopUp.Create(MenuPopUp.eStyle.Done, Localization.instance.Get("PirxConditionError"));
			return;
		}
		else
		{
			ssPrixData.RequestReqJoinMatch(ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo.dwID);
		}
	}
}
