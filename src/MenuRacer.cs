/*
 * Builds and refreshes a scrolling grid of racer cards in the garage menu, one per racer from the
 * profile's priority list, plus a trailing default card. Init creates the card objects and keys
 * them by racer id; RebuildWidget then sets each card's buttons, prices, badges and level bar from
 * ownership, sale tags, discounts and VIP data. Button handlers read the racer id back from the
 * clicked button's parent object name, so card names must stay numeric ids. Buying goes through a
 * yes/no popup that calls back into BuyRacer, and navigation switches ViewGarage states.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuRacer : MenuComponent<MenuRacer>
{
	#region Widget
	public GameObject m_Grid;
	#endregion

	#region Variable
	/// <summary>
	/// The state OnBackHome returns to; it is reset to HOME after each use, so a later back press
	/// defaults there.
	/// </summary>
	private static ViewGarage.UIState fromState = ViewGarage.UIState.HOME;
	
	private GameObject MoreRacer;
	
	/// <summary>
	/// Racer cards keyed by racer id; the default card is held in MoreRacer instead, so
	/// SetSelectState and RebuildWidget never touch it.
	/// </summary>
	private Dictionary<int, GameObject> m_RacerItemList = new Dictionary<int, GameObject>();
	/// <summary>
	/// Set by OnBuyRacer and read by BuyRacer once the popup is confirmed.
	/// </summary>
	private uint m_BuyRacerID;
	#endregion
	
	#region MonoBehaviors
	void Awake()
	{
		Init();
	}
	#endregion
	
	#region Callback
	
	/// <summary>
	/// Safe to call again: cards from an earlier run are destroyed and the dictionary cleared
	/// before the grid is rebuilt.
	/// </summary>
	public void Init()
	{
		foreach(KeyValuePair<int, GameObject> itemRacer in m_RacerItemList)
		{
			NGUITools.Destroy(itemRacer.Value);
		}
		m_RacerItemList.Clear();
		
		if(MoreRacer != null)
		{
			NGUITools.Destroy(MoreRacer);
		}
		
		var res = Resources.Load("UI/Normal/ItemRacer");
		ssPlayerProfile profile = ssPlayerProfile.Instance;
		List<ssPlayerProfile.RacerPriority> list = profile.m_RacerPriority;
		// A racer gets a card when its commodity exists, is listed in m_ThingData, is not off
		// shelf and may show on this platform, or when the player holds it with m_ValidTime -1, so
		// owned racers appear even if no longer sold.
		foreach(var racer in list)
		{
			SSRes.Commodity comodatity = profile.GetCommodity((uint)racer.id);
			if((comodatity != null && ssGame.Instance.m_PlayerProfile.m_ThingData.ContainsKey((uint)racer.id) && !ssUtil.CompareSaileTag(comodatity.dwSaleTag,SSRes.SaleTagType.ESTT_OFF_SHELF)&&
				ssUtil.CanShowThisPlatForm(comodatity.dwSaleTag))
				||(ssPlayerInfo.m_RacerList.ContainsKey((uint)racer.id)&&ssPlayerInfo.m_RacerList[(uint)racer.id].m_ValidTime == -1) )
			{
				GameObject itemRacer = (GameObject)Instantiate(res);
				itemRacer.transform.parent = m_Grid.transform;
				itemRacer.transform.localScale = Vector3.one;
				itemRacer.transform.localPosition = Vector3.zero;
				// The name is the racer id; handlers parse it back with uint.Parse, so it must
				// stay a plain number.
				itemRacer.name = racer.id.ToString();
				UILabel label = (UILabel)itemRacer.transform.FindChild("RoleName").gameObject.GetComponent<UILabel>();
				label.text = ssUtil.GetRacerName(racer.id);
                label = (UILabel)itemRacer.transform.FindChild("DetailLabel").gameObject.GetComponent<UILabel>();
                label.text = ssUtil.GetCommodityDesc(racer.id);
				itemRacer.transform.FindChild("Icon").gameObject.GetComponent<UISprite>().spriteName = racer.id.ToString();
				m_RacerItemList[racer.id] = itemRacer;
			}
		}

		// The default card is always added last, after the racer cards, and is named with a
		// numeric string like the others.
		MoreRacer = (GameObject)Instantiate(Resources.Load("UI/Normal/ItemRacerDefault"));
		MoreRacer.transform.parent = m_Grid.transform;
		MoreRacer.transform.localScale = Vector3.one;
		MoreRacer.transform.localPosition = Vector3.zero;
		MoreRacer.name = "100000";
		// Reposition lays out the grid after all children are parented; the loop after it points
		// every button in the grid, default card included, at this component so its On* handlers
		// receive the clicks.
		m_Grid.GetComponent<UIGrid>().Reposition();
		UIButtonMessage[] itemButtons = m_Grid.GetComponentsInChildren<UIButtonMessage>();
		foreach(UIButtonMessage itemButton in itemButtons)
		{
			itemButton.target = gameObject;
		}
	}
	
	/// <summary>
	/// The button sits directly under its card, so the parent name is the racer id.
	/// </summary>
	void OnBuyRacer(GameObject sender)
	{
		m_BuyRacerID = uint.Parse(sender.transform.parent.name);
		
		// The popup is handed this object and the name BuyRacer; the purchase itself waits for
		// that callback.
		MenuPopUp.Create(MenuPopUp.eStyle.YesNo, gameObject, "BuyRacer",
                      string.Empty, Localization.instance.Get("BuyRacer"));
	}
	
	void BuyRacer()
	{
		// Pay type follows the gold price: a price of 0 means the racer is bought with trophies,
		// any other value with gold.
		Protocol.ENMPAYTYPE type = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
		int price = ssGame.Instance.m_PlayerProfile.m_CommodityData[m_BuyRacerID].iGoldPrice;
		if(price == 0)
		{
			type = Protocol.ENMPAYTYPE.EPT_PAY_TROPHY;
		}
		else
		{
			type = Protocol.ENMPAYTYPE.EPT_PAY_GOLD;
		}

		// VIP-exclusive racers need a VIP level above 0; otherwise a popup offers OpenVipPanel and
		// no purchase is sent.
		if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[m_BuyRacerID], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
		{
			if(ssVipData.m_VipLevel > 0)
			{
				// Affordability is checked first, so RequestBuyCommodity is only sent when the
				// player can pay one unit.
				if (ssItemData.CanAffordCommodity(m_BuyRacerID, type, 1))
				{
					ssItemData.RequestBuyCommodity(m_BuyRacerID, type, null);
				}
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.YesNo, OpenVipPanel, null, Localization.instance.Get("BuyRacerVipOnly"));
			}
		}
		else
		{
			if (ssItemData.CanAffordCommodity(m_BuyRacerID, type, 1))
			{
				ssItemData.RequestBuyCommodity(m_BuyRacerID, type, null);
			}
		}
	}

	void OpenVipPanel()
	{
		// Records GARAGE as the origin so the VIP screen knows where it was opened from.
		MenuBuyVIP.m_From = ViewGarage.UIState.GARAGE;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
	}
	
	void OnSelect(GameObject sender)
	{
		uint id = uint.Parse(sender.transform.parent.name);

		// Only switches for racers the player has info for and that are not already current: the
		// old card is cleared, the new one highlighted, then CurRacerID updated.
		if(ssPlayerInfo.Instance.QueryRacerInfo(id) != null&&id != ssPlayerInfo.CurRacerID)
		{
			SetSelectState(ssPlayerInfo.CurRacerID, false);
			SetSelectState(id, true);
			ssPlayerInfo.CurRacerID = id;
		}
	}

	void SetSelectState(uint id, bool selected)
	{
		// Ids without a card, such as a current racer that is not in the grid, are ignored.
		if(!m_RacerItemList.ContainsKey((int)id))
		{
			return ;
		}
		GameObject itemRacer = m_RacerItemList[(int)id];
		UISlicedSprite BG = (UISlicedSprite)itemRacer.transform.FindChild("BG").gameObject.GetComponent<UISlicedSprite>();
		UISlicedSprite BGTop = (UISlicedSprite)itemRacer.transform.FindChild("BGTop").gameObject.GetComponent<UISlicedSprite>();
		
		if(selected)
		{
			// Same highlight look RebuildWidget applies to the current racer; the level marker
			// shifts left by 38 while the mask shows.
			BG.spriteName = "RacerBottomBG2";
			BGTop.spriteName = "TaskTopBG2";
			itemRacer.transform.FindChild("SelectedMask").gameObject.active = true;
			itemRacer.transform.FindChild("MaxLv").localPosition = new Vector3(-38f, 0f, 0f);
		}
		else
		{
			BG.spriteName = "RacerBottomBG1";
			BGTop.spriteName = "TaskTopBG1";
			itemRacer.transform.FindChild("SelectedMask").gameObject.active = false;
			itemRacer.transform.FindChild("MaxLv").localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	void OnUpgrade(GameObject sender)
	{
		uint id = uint.Parse(sender.transform.parent.name);
		// Remembers the current garage state so the power-up screen can return to it; the racer id
		// is set before switching so the screen opens on that racer.
		MenuPowerUp.SetFromState(ViewGarage.m_CurrentUIState);

		MenuComponent<MenuPowerUp>.Instance.SetRacerID(id);
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.POWERUP);
	}
	
	void OnBackHome()
	{
		ViewGarage.Instance.SetUIState(fromState);
		fromState = ViewGarage.UIState.HOME;
	}

	void OnBuyVIP()
	{
		MenuBuyVIP.m_From = ViewGarage.UIState.RACER;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
	}
	#endregion

	#region Utility
	public override void RebuildWidget()
	{
		// Every optional child is switched off first, then the branches below turn on only what
		// applies, so stale state from a previous rebuild never lingers.
		foreach(GameObject itemRacer in m_RacerItemList.Values)
		{
			uint id = uint.Parse(itemRacer.name);
			UISlicedSprite BG = (UISlicedSprite)itemRacer.transform.FindChild("BG").gameObject.GetComponent<UISlicedSprite>();
			UISlicedSprite BGTop = (UISlicedSprite)itemRacer.transform.FindChild("BGTop").gameObject.GetComponent<UISlicedSprite>();
			GameObject buyObj = itemRacer.transform.FindChild("ButtonBuyRacer").gameObject;
			buyObj.SetActiveRecursively(false);
			
			GameObject discount = itemRacer.transform.FindChild("Discount").gameObject;
			discount.SetActiveRecursively(false);
			
			GameObject upgrade = itemRacer.transform.FindChild("ButtonUpgrade").gameObject;
			upgrade.SetActiveRecursively(false);
			
			GameObject dataSpec = itemRacer.transform.FindChild("DataSpec").gameObject;
			dataSpec.SetActiveRecursively(false);
			
			UILabel label = (UILabel)itemRacer.transform.FindChild("ButtonBuyRacer/BuyLabel").gameObject.GetComponent<UILabel>();
			GameObject vipCamera = itemRacer.transform.FindChild("VIP").gameObject;
			vipCamera.SetActiveRecursively(false);
			
			GameObject exclusiveCars = itemRacer.transform.FindChild("VIP2").gameObject;
			exclusiveCars.SetActiveRecursively(false);
			
			GameObject gold = itemRacer.transform.FindChild("ButtonBuyRacer/Gold").gameObject;
            GameObject trophy = itemRacer.transform.FindChild("ButtonBuyRacer/Trophy").gameObject;
			
			GameObject effect = itemRacer.transform.FindChild("Effect").gameObject;
			effect.SetActiveRecursively(false);
			itemRacer.transform.FindChild("SelectedMask").gameObject.active = false;
			itemRacer.transform.FindChild("MaxLv").localPosition = Vector3.zero;
			int iMaxLevel = ssGame.Instance.m_PlayerProfile.GetRacerMaxLevel(id);
			UILabel levelLabel = (UILabel)itemRacer.transform.FindChild("MaxLv/MaxLevel").gameObject.GetComponent<UILabel>();
			// Shows one less than the racer's max level, matching the level-1 value _SetLvAndBar
			// displays.
			levelLabel.text = string.Format(Localization.instance.Get("MenuRacer_MaxLv"), iMaxLevel-1);

			SSRes.Commodity comodatity = ssPlayerProfile.Instance.GetCommodity(id);
			GameObject weiSpec = itemRacer.transform.FindChild("WeiSpec").gameObject;
			weiSpec.SetActiveRecursively(comodatity != null && ssUtil.CompareSaileTag(comodatity.dwSaleTag,SSRes.SaleTagType.ESTT_WX_EXCLUSIVE));
			// An entry with m_ValidTime -1 takes the owned branch with an upgrade button and real
			// level; any other case shows buy controls.
			if(ssPlayerInfo.m_RacerList.ContainsKey(id) && ssPlayerInfo.m_RacerList[id].m_ValidTime == -1)
			{
				upgrade.SetActiveRecursively(true);
				
				if(ssPlayerInfo.CurRacerID == id)
				{
					BG.spriteName = "RacerBottomBG2";
					BGTop.spriteName = "TaskTopBG2";
					itemRacer.transform.FindChild("SelectedMask").gameObject.active = true;
					itemRacer.transform.FindChild("MaxLv").localPosition = new Vector3(-38f, 0f, 0f);
				}
				else
				{
					BG.spriteName = "RacerBottomBG1";
					BGTop.spriteName = "TaskTopBG1";
				}
				
				Protocol.RacerInfo info = ssPlayerInfo.Instance.GetRacerRTInfo(id);
				int level = 1;
				if(info != null)
				{
					level = info.bLevel;
				}
				_SetLvAndBar(itemRacer, level, iMaxLevel);
			}
			else
			{
				if(ssPlayerInfo.CurRacerID == id)
				{
					BG.spriteName = "RacerBottomBG2";
					BGTop.spriteName = "TaskTopBG2";
					itemRacer.transform.FindChild("SelectedMask").gameObject.active = true;
					itemRacer.transform.FindChild("MaxLv").localPosition = new Vector3(-38f, 0f, 0f);
				}
				else
				{
					BG.spriteName = "RacerBottomBG1";
					BGTop.spriteName = "TaskTopBG1";
				}
				// A time-limited entry shows remaining time and shrinks the buy collider to the
				// button; with no entry the collider grows to 210 by 400, raised by 178, covering
				// most of the card.
				if(ssPlayerInfo.m_RacerList.ContainsKey(id))
				{
					dataSpec.SetActiveRecursively(true);
					UILabel timeLabel = (UILabel)dataSpec.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
					timeLabel.text = ssUtil.GetRestTime(ssPlayerInfo.m_RacerList[id].m_ObtainTime, ssPlayerInfo.m_RacerList[id].m_ValidTime);
					BoxCollider collider = (BoxCollider)buyObj.GetComponent<UnityEngine.BoxCollider>();
					collider.center = new Vector3(0f, 0f, -1f);
					collider.size = new Vector3(160, 56, 0);
				}
				else
				{
					BoxCollider collider = (BoxCollider)buyObj.GetComponent<UnityEngine.BoxCollider>();
					collider.center = new Vector3(0f, 178f, -1f);
					collider.size = new Vector3(210, 400, 0);
				}
				
				// A VIP-discount tag shows the VIP price badge only to players above VIP level 0;
				// a VIP-exclusive tag shows its own badge instead.
				if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_VIP_DISCOUNT))
				{
					if( ssVipData.m_VipLevel > 0)
						vipCamera.SetActiveRecursively(true);
				}
				else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[id], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
				{
					exclusiveCars.SetActiveRecursively(true);
				}
				buyObj.SetActiveRecursively(true);
				if(ssItemData.m_DiscountItemList.ContainsKey(id))
				{
                    GameObject object1 = (GameObject)discount.transform.FindChild("Count").gameObject;
                    object1.GetComponent<UILabel>().text = ssItemData.GetDiscountString(id);
					discount.SetActiveRecursively(true);
				}
                int goldPrice = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iGoldPrice;
                int trophy1 = ssGame.Instance.m_PlayerProfile.m_CommodityData[id].iTrophyPrice;
				// Trophy price is used when the gold price is 0, matching the pay type BuyRacer
				// picks.
				int rawPrice = goldPrice ==0 ? trophy1: goldPrice;
				if(ssItemData.m_DiscountItemList.ContainsKey(id))
				{
					// bCutoffRate is a percentage: a raw price of 500 at rate 80 becomes 400,
					// truncated by the int cast.
					rawPrice = (int)(rawPrice * ssItemData.m_DiscountItemList[id].bCutoffRate / 100.0f);
				}
				
                // m_VipDiscount is scaled by 1000: 400 at 900 gives 360, shown rounded in the VIP
                // badge while the buy label keeps rawPrice.
                float adjustedPrice = rawPrice * ssVipData.m_VipDiscount / 1000.0f;
                // Hides the currency icon not in use, so only gold or only trophy shows beside the
                // price.
                if (goldPrice == 0)
                {
                    gold.active = false;
                }
                else
                {
                    trophy.active = false;
                }
                label.text = ssUtil.FmtNum(rawPrice);
				
				(vipCamera.transform.Find("Label").GetComponent<UILabel>()).text = adjustedPrice.ToString("F0");
				
				int iCurLevel = 0;
				// Passing 0 marks the racer unowned, which hides the upgrade button in
				// _SetLvAndBar.
				_SetLvAndBar(itemRacer, iCurLevel, iMaxLevel);
			}
		}
		m_Grid.GetComponent<UIGrid>().Reposition();
	}

	private void _SetLvAndBar(GameObject objRacer, int iCurLevel, int iMaxLevel)
	{
		GameObject itemRacer = objRacer;
		int level = iCurLevel;
		// A level of 0 is drawn as 1 so the bar is never empty; iCurLevel keeps the original value
		// for the check at the end.
		if(0 == level)
		{
			level = 1;
		}
		
		// Bar fill is level over max: level 3 of 10 gives 0.3.
		itemRacer.transform.Find("RacerLvBar").GetComponent<UIFilledSprite>().fillAmount = (float)level/(float)iMaxLevel;
		UILabel levelLabel = (UILabel)itemRacer.transform.FindChild("LevelStr").GetComponent<UILabel>();
		UILabel levelValue = (UILabel)itemRacer.transform.FindChild("Level").GetComponent<UILabel>();
		UILabel iMaxLevel2 = (UILabel)itemRacer.transform.FindChild("LevelMax").GetComponent<UILabel>();
		GameObject go = itemRacer.transform.FindChild("ButtonUpgrade").gameObject;
		GameObject btnSelect = go.transform.Find("SelectLabel").gameObject;
		GameObject btnView = go.transform.Find("ViewLabel").gameObject;
		// At max level the max label and the view label show; below it the level number shows as
		// level-1 with the select label, so level 3 reads 2.
		if(level >= iMaxLevel)
		{
			iMaxLevel2.gameObject.SetActiveRecursively(true);
			levelValue.gameObject.SetActiveRecursively(false);
			levelLabel.gameObject.SetActiveRecursively(false);
			btnView.SetActiveRecursively(true);
			btnSelect.SetActiveRecursively(false);
		}
		else
		{
			iMaxLevel2.gameObject.SetActiveRecursively(false);
			levelValue.gameObject.SetActiveRecursively(true);
			levelLabel.gameObject.SetActiveRecursively(true);
			levelValue.text = (level-1).ToString();
			btnView.SetActiveRecursively(false);
			btnSelect.SetActiveRecursively(true);
		}
		// Unowned racers, passed in with level 0, lose the upgrade button entirely.
		if(iCurLevel == 0)
		{
			go.SetActiveRecursively(false);
		}
	}
	#endregion
}
