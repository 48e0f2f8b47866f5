/*
 * Shows the ranking of the players in the selected prix match, together with the top three awards
 * and the time left. RebuildWidget clears the old rows and award items and builds up to three
 * award items. It copies the match's players into m_FriendListSort ordered by score, then creates
 * one row per player, plus a waiting placeholder when the match is not full. Update refreshes the
 * time label about once a second through RefreshTime. OnShowPlayerInfo looks up a clicked player
 * by the row's name, so row names must stay equal to their index in m_FriendListSort.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MenuPrixRank : MenuComponent<MenuPrixRank>
{
	public UIAtlas m_AtlasCar;
	public UIAtlas m_AtlasThing;
	public UIAtlas m_AtlasRacer;
	public UIDraggablePanel m_PlayerListPanel;
	public UIGrid m_Grid;
	public UIGrid m_AwardGrid;
	/// <summary>
	/// Rows keyed by player dwUID, plus the waiting placeholder under key 1000000, so RebuildWidget
	/// can destroy all of them.
	/// </summary>
	Dictionary<uint,GameObject> m_ItemList = new Dictionary<uint, GameObject>();
	List<GameObject> m_AwardList = new List<GameObject>();
	public UILabel m_RemainTime;
	
	//运行时好友排序
	public class FriendComparer : IComparer<Protocol.PlayerVisibleBaseInfoForMatch>
	{
		public FriendComparer()
		{
			
		}
		/// <summary>
		/// Orders by score from highest to lowest. Equal scores compare as 0, and since List.Sort
		/// is not stable, their order among each other is not fixed.
		/// </summary>
		public  int Compare(Protocol.PlayerVisibleBaseInfoForMatch A,Protocol.PlayerVisibleBaseInfoForMatch B)
		{
			if(A.dwScore > B.dwScore)
				return -1;
			else if(A.dwScore == B.dwScore)
				return 0;
			else 
				return 1;
			
		}
	}
	
	List<Protocol.PlayerVisibleBaseInfoForMatch> m_FriendListSort = new List<Protocol.PlayerVisibleBaseInfoForMatch>();
	/// <summary>
	/// Copies the bPlayerNum players of the currently selected match into m_FriendListSort and
	/// sorts them; the list is reused, so it is cleared first.
	/// </summary>
	void SortFriendList(uint matchID)
	{
		m_FriendListSort.Clear();
		for(int i=0; i<ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stPlayerInfoArray.bPlayerNum; ++i)
		{
			Protocol.PlayerVisibleBaseInfoForMatch player = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stPlayerInfoArray.astPlayerInfo[i];
			m_FriendListSort.Add(player);
		}
		//好友排序
		m_FriendListSort.Sort(new FriendComparer());
	}
	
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
	/// After the end it shows the over text; while open, the time left to the end; before the
	/// start, the full length of the match, end minus begin. Example: begin 1000, end 4600, not yet
	/// started shows the time for 3600.
	/// </summary>
	public void RefreshTime()
	{
		m_RefreshTime = 1.0f;
		Protocol.MatchInfo sMatch = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
		
		if(ssUtil.GetCurrentServerTime() > sMatch.dwEndTime)
		{
			m_RemainTime.text = Localization.instance.Get("PrixOver");
		}
		else if(ssUtil.GetCurrentServerTime() > sMatch.dwBeginTime)
		{
			m_RemainTime.text = ssUtil.GetTimeLeftString((int)((long)sMatch.dwEndTime - ssUtil.GetCurrentServerTime()));
		}
		else
		{
			m_RemainTime.text = ssUtil.GetTimeLeftString((int)(sMatch.dwEndTime - sMatch.dwBeginTime));
		}
	}
	

	public override void RebuildWidget()
	{
		foreach(KeyValuePair<uint,GameObject> kv in m_ItemList)
		{
			if(kv.Value) kv.Value.transform.parent = null;
			GameObject.Destroy(kv.Value);
		}
		m_ItemList.Clear();
		
		for(int i=0; i<m_AwardList.Count; ++i)
		{
			m_AwardList[i].transform.parent = null;
			GameObject.Destroy(m_AwardList[i]);
		}
		m_AwardList.Clear();
		
		// With no selected match (ID 0), only the old rows and awards are removed.
		if(ssPrixData.m_CurrentSelectedMatchID != 0)
		{
			Protocol.MatchInfo sMatch = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
		
			int count = sMatch.bAwardRankNum;
			count = count > 3 ? 3 : count;
			for(int i=0; i<count; ++i)
			{
				Protocol.MatchAwardInfo sAward = sMatch.astMatchAwardInfo[i];
				Protocol.AwardInfo aocInfo = sAward.astAwardInfo[0];
				GameObject obj = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrixAwardSmall")); 
				obj.name = i.ToString();
				obj.transform.parent = m_AwardGrid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				m_AwardList.Add(obj);
				
				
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
				string AtlasString = ssUtil.GetAwardTypeAndCount(aocInfo, out itemId, out emAward, out thingClass);
				if(AtlasString != null)
				{
					// Atlas and scale follow the award type as in the detail view, except there is
					// no weapon case here, so a weapon award keeps the prefab sprite.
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
					
				m_AwardGrid.Reposition();
			}
		
			//排序好友
			SortFriendList(ssPrixData.m_CurrentSelectedMatchID);
		
			// Players share a rank on equal scores, because myrank changes only when a score is
			// lower than the previous one. Example: scores 500, 500, 300 give ranks 1, 1, 3, since
			// the third row sets myrank to its index 2. score starts at 900000000 so that a first
			// row with a lower score becomes the first reference.
			int myrank = 0;
			uint score = 900000000;
			
			for(int i=0; i<m_FriendListSort.Count; ++i)
			{
				Protocol.PlayerVisibleBaseInfoForMatch player = m_FriendListSort[i];
				GameObject obj = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrixRank")); 
				obj.name = i.ToString();
				obj.transform.parent = m_Grid.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				// Set the UIButtonMessage.target to this Window.
				UIButtonMessage[] buttonMessages = obj.GetComponentsInChildren<UIButtonMessage>();
				// Points the row's button messages at this menu so the row's clicks are handled
				// here.
				foreach(UIButtonMessage bm in buttonMessages) bm.target = gameObject;
				m_ItemList[player.dwUID] = obj;
			
				UISprite car = obj.transform.Find("CarIcon").GetComponent<UISprite>();
				UISprite CarClass = obj.transform.Find("Class").GetComponent<UISprite>();
				UILabel LabelName = obj.transform.Find("Name").GetComponent<UILabel>();
				UILabel LabelScore = obj.transform.Find("Score").GetComponent<UILabel>();
				UILabel LabelScoreNon = obj.transform.Find("ScoreNon").GetComponent<UILabel>();
				
				//排名
				UILabel LabelRank = obj.transform.Find("Rank").GetComponent<UILabel>();
				UISprite SpriteRankMask = obj.transform.Find("RankMask").GetComponent<UISprite>();
				
				UITexture portrait = obj.transform.Find("Portrait").GetComponent<UITexture>();
				UISprite vip = obj.transform.Find("VIP").GetComponent<UISprite>();
				UISprite racer = obj.transform.Find("Racer").GetComponent<UISprite>();
				
				Transform flag = obj.transform.Find("Flag");
				UISprite ItemBG = obj.transform.Find("BG1").GetComponent<UISprite>();
				
				if(score > player.dwScore)
				{
					myrank = i;
					score = player.dwScore;
				}
				LabelRank.text = (myrank+1).ToString();
				// A zero score hides the rank number and crown, and ScoreNon replaces the score.
				// Ranks 1 to 3 with a score get the crown sprite FriendCrown0 to FriendCrown2.
				if(player.dwScore == 0)
				{
					LabelRank.gameObject.active = false;
					SpriteRankMask.gameObject.active = false;
				}
				else if(myrank<3)
				{
					SpriteRankMask.spriteName = "FriendCrown"+myrank.ToString();
					SpriteRankMask.MakePixelPerfect();
				}
				else
				{
					SpriteRankMask.gameObject.active = false;
				}
				vip.gameObject.active = false;
				LabelName.text = StringUtility.UTF8BytesToString(ref player.szName);
				if(player.dwScore == 0)
				{
					LabelScore.gameObject.active = false;
					LabelScoreNon.gameObject.active = true;
				}
				else
				{
					LabelScore.gameObject.active = true;
					LabelScore.text = ssUtil.FmtNum((int)player.dwScore);
					LabelScoreNon.gameObject.active = false;
				}
				
				// The class sprite is built from the car's rate in the local vehicle data, with R
				// or T inserted for the two special vehicle types; rate 2 on an R-shape car gives
				// FriendClassR2. A car missing from that data keeps the prefab's class sprite, and
				// no car at all hides it.
				if(player.dwCarID != 0)
				{
					car.spriteName = player.dwCarID.ToString();
					car.MakePixelPerfect();
					if(ssPlayerProfile.Instance.m_VehicleData.ContainsKey(player.dwCarID))
					{
						sbyte rate = ssPlayerProfile.Instance.m_VehicleData[player.dwCarID].chRate;
						Protocol.VEHICLE_TYPE type = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[player.dwCarID].bVehicleType;
						string CarClassSpriteName = "FriendClass"+rate.ToString();

						if(type == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
						{
							CarClassSpriteName = "FriendClassR"+rate.ToString();
						}						
						else if(type == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
						{
							CarClassSpriteName = "FriendClassT"+rate.ToString();
						}

						
						CarClass.spriteName = CarClassSpriteName;
					}
				}
				else
				{
					CarClass.gameObject.active = false;
				}
				ssNetTextureMgr.Instance.GetPortraitByUrl(StringUtility.UTF8BytesToString(ref player.szPlayerPotraitURL), player.dwUID, ref portrait, false);
				//////////////////////////RACER SETTING
				if(player.dwRacerID !=0)
				{
					racer.spriteName = "QuickRacer"+player.dwRacerID.ToString();
				}
				
				// All flags are switched off first, then one is turned on: titles 0 to 2 select
				// their own flag and background, and any higher title uses flag and background 3.
				flag.gameObject.SetActiveRecursively(false);
				if(player.bMatchHonorTitleID < 3)
				{
					flag.Find("Flag"+player.bMatchHonorTitleID.ToString()).gameObject.active = true;
					ItemBG.spriteName = "PrixRankItemBG"+player.bMatchHonorTitleID.ToString();
				}
				else
				{
					flag.Find("Flag3").gameObject.active = true;
					ItemBG.spriteName = "PrixRankItemBG3";
				}
				//////////////////////////
				
			}
			
			//Count <Expect
			if(ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stPlayerInfoArray.bPlayerNum < ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo.bMaxPlayerNum)
			{
				// When fewer players than bMaxPlayerNum have joined, a waiting text row is added
				// to the grid. It is stored under key 1000000 so the next rebuild removes it.
				GameObject objWaitingPlayer = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrixWaitText")); 
				objWaitingPlayer.name = "1000000";
				objWaitingPlayer.transform.parent = m_Grid.transform;
				objWaitingPlayer.transform.localPosition = Vector3.zero;
				objWaitingPlayer.GetComponent<UILabel>().MakePixelPerfect();
				m_ItemList[1000000] = objWaitingPlayer;
			}
			
			m_Grid.Reposition();
			
			// Scrolls the player list back to its start after the rows are replaced.
			m_PlayerListPanel.ResetPosition();
		}
	}
	
	void OnPrixAward()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_AWARD);
	}
	
	/// <summary>
	/// Parses the row name, which RebuildWidget sets to the row's index, to pick the player. It
	/// then opens the player info, passing PRIX_RANK as the state.
	/// </summary>
	void OnShowPlayerInfo(GameObject sender)
	{
		int rank = int.Parse(sender.name);
		Protocol.PlayerVisibleBaseInfoForMatch friend = m_FriendListSort[rank];
		MenuPlayerInfo.Instance.Open(friend.dwUID,ViewGarage.UIState.PRIX_RANK,1,true);
	}
}
