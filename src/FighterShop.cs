/*
 * Builds and maintains the fighter item shop grid from the player's commodity data. Init destroys
 * earlier entries and instantiates one prefab entry for each commodity whose thing data has chType
 * 3. Each entry is named by its position, so TransIDByName can map it back to its item ID through
 * m_ItemIDIndexList. RebuildWidget calls Init, then sets each entry's buy labels, checkbox, expiry
 * timer and VIP offer. Buttons and checkboxes in the grid report to this component, which sends
 * gold purchase requests, highlights the selected entry and plays its +1 animation, while checkbox
 * states are kept in the static m_Checked and in PlayerPrefs.
 */
using System.Collections.Generic;
using SSRes;
using UnityEngine;

public class FighterShop : MenuComponent<FighterShop>
{

	/// <summary>
	/// Grid holding the random-purchase entry plus every entry Init creates; Init parents them all
	/// here and repositions it.
	/// </summary>
	public GameObject m_Grid1;
	/// <summary>
	/// Count label per item ID, filled by Init and read by RefreshNumAlpha; Init never clears it,
	/// so an ID seen again overwrites its earlier label.
	/// </summary>
	Dictionary<uint, UILabel> m_ItemNumLabelList = new Dictionary<uint, UILabel>();
	/// <summary>
	/// Entries created by the last Init, destroyed and rebuilt on every Init call.
	/// </summary>
	List<GameObject> m_List = new List<GameObject>();

	/// <summary>
	/// Item IDs in creation order; an entry's name is its index in this list, which is how
	/// TransIDByName recovers the ID.
	/// </summary>
	List<uint> m_ItemIDIndexList = new List<uint>();

    /// <summary>
    /// Static, so checkbox states are shared by all instances; mirrored in PlayerPrefs under
    /// "UseItem" plus the ID, with 1 meaning checked.
    /// </summary>
    public static Dictionary<uint, bool> m_Checked = new Dictionary<uint, bool>();


    /// <summary>
    /// Applied on top of the pixel-perfect icon size: 160/260 is about 0.615, so a 260-unit-wide
    /// sprite ends up about 160 wide.
    /// </summary>
    public static float GetShopIconScale()
    {
        return 160.0f/260.0f;
    }

    void Awake()
    {
        // The random-purchase entry is created once here; each Init reparents it into the grid.
        objRandomItem = GetComponent<ItemShopRandomProc>().CreateRandomItem();
        // Restores saved checkbox states for any IDs already in the index list.
        for (int i = 0; i < m_ItemIDIndexList.Count; i++)
        {
            if (PlayerPrefs.HasKey("UseItem" + m_ItemIDIndexList[i].ToString()))
            {
                m_Checked[m_ItemIDIndexList[i]] = PlayerPrefs.GetInt("UseItem" + m_ItemIDIndexList[i].ToString()) == 1 ? true : false;
            }
        }
    }
    public void Init()
    {

		// The random entry is deactivated while it is reparented and reset to unit scale and zero
		// position, then reactivated, so the grid lays it out with the other entries on
		// Reposition.
		if (objRandomItem != null) objRandomItem.SetActiveRecursively(false);
		objRandomItem.transform.parent = m_Grid1.transform;
		objRandomItem.transform.localScale = Vector3.one;
		objRandomItem.transform.localPosition = Vector3.zero;
		objRandomItem.SetActiveRecursively(true);

		// Old entries are destroyed before the list and ID index are cleared, so names and indices
		// restart at 0.
		foreach(GameObject obj in m_List)
        {
			NGUITools.Destroy(obj);

        }
		m_List.Clear();

		m_ItemIDIndexList.Clear();
		fristItem = null;

		// i counts only the entries actually created, not skipped commodities, so it stays aligned
		// with m_ItemIDIndexList.
		int i = 0;
		foreach (Commodity com in ssGame.Instance.m_PlayerProfile.m_CommodityData.Values)
		{
            uint ID = (uint)com.iID;

			Thing info;
			if (ssGame.Instance.m_PlayerProfile.m_ThingData.TryGetValue (ID, out info))
			{
				// Only things with chType 3 get an entry; commodities with no matching thing data
				// are skipped as well.
				if (info.chType == 3)
				{


					GameObject obj = Instantiate(Resources.Load("UI/Normal/ItemShop2")) as GameObject;
					if (fristItem == null)
					{
						fristItem = obj;
					}
					// The name is this entry's index into m_ItemIDIndexList; RebuildWidget and
					// OnBuy pass it to TransIDByName.
					obj.name = i.ToString();
					obj.transform.parent = m_Grid1.transform;
					obj.transform.localScale = Vector3.one;
					obj.transform.localPosition = Vector3.zero;

					UICheckbox checkbox = obj.GetComponentInChildren<UICheckbox>();
					checkbox.eventReceiver = gameObject;

					Transform tID = obj.transform.FindChild("ItemID");
					if (tID != null)
					{
						tID.name = ID.ToString();
						tID.GetComponent<RedPoint>().Update();
					}

					UILabel labelnum = obj.transform.FindChild("Num").gameObject.GetComponent<UILabel>();
					m_ItemNumLabelList[ID] = labelnum;
					if (ssItemData.m_ItemList.ContainsKey(ID))
					{
						labelnum.text = ssItemData.m_ItemList[ID].Count.ToString();
					}

					Transform icon = obj.transform.FindChild("Icon");
					// The sprite is "Big" plus the ID; MakePixelPerfect sizes the icon to that
					// sprite before the shop scale shrinks it.
					icon.gameObject.GetComponent<UISprite>().spriteName = "Big"+ID.ToString();
					icon.gameObject.GetComponent<UISprite>().MakePixelPerfect();

                    icon.localScale *= GetShopIconScale();

					obj.transform.FindChild("Detail").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_CommodityData[(uint)com.iID].szDesc);
					// A gold price of 0 means the item is priced in trophies and shown with the
					// diamond icon; otherwise the gold price and gold icon are shown.
					if (ssGame.Instance.m_PlayerProfile.m_CommodityData[ID].iGoldPrice == 0)
					{
						obj.transform.FindChild("TypeIcon").GetComponent<UISprite>().spriteName = "FriendBounsDiamond1";
						obj.transform.FindChild("Cost").GetComponent<UILabel>().text = ssGame.Instance.m_PlayerProfile.m_CommodityData[ID].iTrophyPrice.ToString();
					}
					else
					{
						obj.transform.FindChild("TypeIcon").GetComponent<UISprite>().spriteName = "Gold";
						obj.transform.FindChild("Cost").GetComponent<UILabel>().text = ssGame.Instance.m_PlayerProfile.m_CommodityData[ID].iGoldPrice.ToString();
					}

                    GameObject o = obj.transform.Find("Checkbox").gameObject;
                    // Only bDBType 3 items keep their checkbox.
                    if (info.bDBType != 3)
                    {
                        o.SetActiveRecursively(false);
                    }

					m_ItemIDIndexList.Add(ID);
					if (PlayerPrefs.HasKey("UseItem" + ID.ToString()))
					{
						m_Checked[ID] = PlayerPrefs.GetInt("UseItem" + ID.ToString()) == 1;
					}


					i++;
					m_List.Add(obj);

				}
			}
		}
		// Reposition runs after every child is parented, so the grid lays out the final set.
		m_Grid1.GetComponent<UIGrid> ().Reposition ();
		

		// Every button message in the grid, including the random entry's, is retargeted so its
		// messages reach this component's handlers.
		UIButtonMessage[] bs = m_Grid1.GetComponentsInChildren<UIButtonMessage> ();
		foreach (UIButtonMessage b in bs) 
		{
			b.target = gameObject;
		}



    }

    public void OnBuyRandItemOK()
    {
        GetComponent<ItemShopRandomProc>().OnBuyOK();
    }


    /// <summary>
    /// Shows the first-overbuy tip once; after that the PlayerPrefs flag stays at 1 and the popup
    /// is skipped.
    /// </summary>
    public void Check1stOverBuyRandom()
    {
        int isNotify1stOverBuyRandom = PlayerPrefs.GetInt("iHasNotify1stOverBuy", 0);
        if (isNotify1stOverBuyRandom == 0)
        {
            string strTip = string.Format(Localization.instance.Get("MenuShop_1stOverBuyRandomTip"));
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, strTip);
            PlayerPrefs.SetInt("iHasNotify1stOverBuy", 1);
        }
    }

	GameObject m_SelectedItem = null;
    GameObject fristItem = null;
    GameObject objRandomItem = null;

	protected override void AfterVisible()
	{


	}

	void RefreshNumAlpha()
	{
		// Every label is first reset to "0" at 0.4 alpha, so items the player doesn't own look
		// empty. IDs in ssItemData.m_ItemList without a label here are skipped.
		foreach (UILabel label in m_ItemNumLabelList.Values)
		{
			label.text = "0";
			label.alpha = 0.4f;
		}
		foreach (ssItemInfo info in ssItemData.m_ItemList.Values)
		{
			if (!m_ItemNumLabelList.ContainsKey(info.ID))
			{
				continue;
			}
			m_ItemNumLabelList[info.ID].text = info.Count.ToString();
			if (info.Count == 0)
			{
				m_ItemNumLabelList[info.ID].alpha = 0.4f;
			}
			else
			{
				m_ItemNumLabelList[info.ID].alpha = 1f;
			}
		}
	}

	/// <summary>
	/// Rebuilds the entries through Init, then sets each entry's labels, checkbox, timer and VIP
	/// display from the current item and VIP data.
	/// </summary>
	public override void RebuildWidget()
	{
		Init ();

		foreach (GameObject obj in m_List)
		{
			uint ID = TransIDByName(obj.name);
            Thing info = null;
            ssGame.Instance.m_PlayerProfile.m_ThingData.TryGetValue(ID, out info);

			GameObject btnBuy = obj.transform.FindChild("ButtonBuy").gameObject;
            GameObject vip = obj.transform.FindChild("VIP").gameObject;

            GameObject vipOffer = obj.transform.FindChild("VIPOffer").gameObject;
            GameObject vipOfferLabel = obj.transform.FindChild("VIPOffer/Label").gameObject;


			// Passing true includes inactive children, since Init may have deactivated the
			// checkbox.
			UICheckbox check = obj.GetComponentsInChildren<UICheckbox>(true)[0];
			UILabel labeltime = obj.transform.Find("ButtonBuy/Time").GetComponent<UILabel>();
			UILabel labelbuy = obj.transform.Find("ButtonBuy/Buy").GetComponent<UILabel>();
			UILabel labelbuy2 = obj.transform.Find("ButtonBuy/Buy2").GetComponent<UILabel>();
			UILabel labelnum = obj.transform.Find("Num").GetComponent<UILabel>();
			GameObject newImage = obj.transform.Find("RedPoint").gameObject;

			// By default the Buy2 label is shown; only owned bDBType 3 items switch to Buy.
			labelbuy.gameObject.active = false;
			labelbuy2.gameObject.active = true;


			if (info.bDBType != 3)
			{
				check.gameObject.SetActiveRecursively(false);
				labeltime.gameObject.active = false;
				
				if (ssItemData.m_ItemList.ContainsKey(ID))
				{
					labelnum.text = ssItemData.m_ItemList[ID].Count.ToString();
				}
			}
			else
			{
				// For bDBType 3 items the count and red point are hidden; the checkbox and timer
				// come back only when the owned count is above 0.
				labelnum.gameObject.active = false;
				newImage.gameObject.active = false;
				check.gameObject.SetActiveRecursively(false);
				labeltime.gameObject.active = false;
				if (ssItemData.m_ItemList.ContainsKey(ID))
				{
					int obtainCount = ssItemData.m_ItemList[ID].Count;
					uint time = ssItemData.m_ItemList[ID].m_ObtainTime;

					if (obtainCount == 0)
					{
						labeltime.gameObject.active = false;
						labelbuy.gameObject.active = false;
						labelbuy2.gameObject.active = true;
					}
					else
					{
						labelbuy.gameObject.active = true;
						labelbuy2.gameObject.active = false;

						check.gameObject.SetActiveRecursively(true);
                        if (m_Checked.ContainsKey(ID))
                        {
                            check.isChecked = m_Checked[ID];
                        }

						labeltime.gameObject.active = true;
                        // Remaining seconds are the count plus the obtain time minus server time:
                        // count 3600, obtained at 1000, server time 2000 gives 2600.
                        labeltime.text = ssUtil.GetExpireStringEx((int)(obtainCount + time - ssUtil.GetCurrentServerTime()));
       
					}
				}
			}

            // VIP players see listed free items with no buy button or offer; other items hide the
            // VIP badge and show a discount only when the commodity carries the VIP discount tag.
            if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(TransIDByName(obj.name)))
            {
                btnBuy.SetActiveRecursively(false);
                vipOffer.SetActiveRecursively(false);
            }
            else
            {
                vip.SetActiveRecursively(false);
                if (ssVipData.m_VipLevel > 0 && ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[TransIDByName(obj.name)], SaleTagType.ESTT_VIP_DISCOUNT))
                {
                    vipOffer.SetActiveRecursively(true);
                    // The discount is per mille: a gold price of 200 with m_VipDiscount 800 shows
                    // 160.
                    vipOfferLabel.GetComponent<UILabel>().text = (ssPlayerProfile.Instance.m_CommodityData[TransIDByName(obj.name)].iGoldPrice * ssVipData.m_VipDiscount / 1e3F).ToString();
                }
                else
                {
                    vipOffer.SetActiveRecursively(false);
                }
            }


		}
	}

	void OnBuyOk()
	{
		ssLogger.LogError ("Test");
	}

    void OnExit()
    {
        ReleaseObject();
    }

	/// <summary>
	/// Only one entry is highlighted at a time: the previous one has its effect hidden, its BG1
	/// sprite restored and its icon tween stopped before the new one is lit up, and then Refresh is
	/// called.
	/// </summary>
	public void SelectItem(GameObject obj)
	{
		if (m_SelectedItem != null)
		{
			m_SelectedItem.transform.FindChild("Effect").gameObject.SetActiveRecursively(false);
			m_SelectedItem.transform.FindChild("BG").gameObject.GetComponent<UISprite>().spriteName = "ShopItemBG1";
			Transform icon = m_SelectedItem.transform.FindChild("Icon");
			icon.GetComponent<TweenPosition>().enabled = false;
		}
		m_SelectedItem = obj;
		m_SelectedItem.transform.FindChild("Effect").gameObject.SetActiveRecursively(true);
		m_SelectedItem.transform.FindChild("Effect").gameObject.SendMessage("Play");
		m_SelectedItem.transform.FindChild("BG").gameObject.GetComponent<UISprite>().spriteName = "ShopItemBG2";

		Transform icon2 = obj.transform.FindChild("Icon");
		icon2.GetComponent<TweenPosition>().enabled = true;

		Refresh ();
	}


	/// <summary>
	/// The sender is the buy button, so its parent is the entry whose name gives the ID; that entry
	/// becomes m_SelectedItem for ShowAddOneAnim. The request is only sent when one unit is
	/// affordable with gold.
	/// </summary>
	void OnBuy(GameObject sender)
	{
		if (sender != null)
        {
			m_SelectedItem = sender.transform.parent.gameObject;
			if (ssItemData.CanAffordCommodity (TransIDByName(sender.transform.parent.name), Protocol.ENMPAYTYPE.EPT_PAY_GOLD, 1))
			{
				ssItemData.RequestBuyCommodity (TransIDByName(sender.transform.parent.name), Protocol.ENMPAYTYPE.EPT_PAY_GOLD);
			}
        }
	}

	/// <summary>
	/// Restarts the +1 sprite at (-210, 40), fully opaque, fading to 0 while rising 25 units over
	/// 0.8 seconds.
	/// </summary>
	public void ShowAddOneAnim()
	{
		if (m_SelectedItem != null)
		{
			GameObject o = m_SelectedItem.transform.FindChild("AddOne").gameObject;
			o.transform.localPosition = new Vector3(-210f, 40f,  0f);
			o.GetComponent<UISprite>().alpha = 1f;
			TweenAlpha.Begin(o, 0.8f, 0f);
			TweenPosition.Begin(o, 0.8f, new Vector3(o.transform.localPosition.x, o.transform.localPosition.y + 25f, o.transform.localPosition.z));
		}
	}





    void OnBackHome()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
    }

    /// <summary>
    /// Every checkbox event is stored under ID 41, both in m_Checked and in PlayerPrefs.
    /// </summary>
    void OnCheckItem(bool mChecked)
    {
        m_Checked[41u] = mChecked;
        PlayerPrefs.SetInt("UseItem41", mChecked ? 1 : 0);
    }

	/// <summary>
	/// Throws if the name is not an integer or if its index falls outside the list built by the
	/// last Init.
	/// </summary>
	public uint TransIDByName(string name)
	{
		return m_ItemIDIndexList[int.Parse(name)];
	}

	/// <summary>
	/// A purchase of item 41 switches its checkbox state on and saves it; other IDs are ignored.
	/// </summary>
	public void NotifyBuyItem(uint id)
	{
		if (id == 41u)
		{
			m_Checked[41u] = true;
			PlayerPrefs.SetInt("UseItem41", 1);
		}
	}

}
