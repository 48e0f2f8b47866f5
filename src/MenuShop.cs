/*
 * Builds and refreshes the item shop grid. Init destroys the previous rows, may place a
 * random-item entry, then walks the commodity table and creates one row per matching item through
 * AddShopItem. Each row's GameObject name is its creation index, and m_ItemIDIndexList holds the
 * item ID at that same index, so TransIDByName can turn a row back into an ID; rows and list must
 * always be rebuilt together. RebuildWidget runs Init and then sets each row's buy button, timer,
 * discount and VIP visuals. Checkbox choices are kept in PlayerPrefs under "UseItem" plus the item
 * ID and mirrored in the static m_Checked.
 */
using UnityEngine;
using System.Collections.Generic;



public class MenuShop : MenuComponent<MenuShop>
{
	/// <summary>
	/// Parent of every shop row and of the random-item entry; its UIGrid lays them out.
	/// </summary>
	public GameObject m_Grid1;
    private GameObject m_SelectedItem;

    /// <summary>
    /// Row objects in creation order; Init destroys and clears them before building new ones.
    /// </summary>
    private List<GameObject> m_List = new List<GameObject>();
    /// <summary>
    /// Item ID for each row, where the row named "i" owns entry i; TransIDByName relies on this
    /// alignment.
    /// </summary>
    private List<uint> m_ItemIDIndexList = new List<uint>();

    /// <summary>
    /// Static, so saved checkbox states are shared by every instance and outlive the shop object;
    /// keyed by item ID.
    /// </summary>
    public static Dictionary<uint, bool> m_Checked = new Dictionary<uint, bool>();

    public static float GetShopIconScale()
    {
        // About 0.615; applied after MakePixelPerfect, so icons end up at roughly 61.5% of their
        // native sprite size.
        return 0.8f / 1.3f;
    }

    /// <summary>
    /// First row created by the current Init; reset to null before each rebuild.
    /// </summary>
    private GameObject fristItem;

    private GameObject objRandomItem;
    public void Init()
    {
        

        // The previous random-item entry is detached from the grid and hidden, so it is no longer
        // one of the grid's children when the new layout is built.
        if (objRandomItem != null)
        {
            objRandomItem.transform.parent = null;
            objRandomItem.SetActiveRecursively(false);
        }
        // A fresh random-item entry is made only when the start mode is not Prix and the race mode
        // is not GM_DF.
        if (ssGameData.m_StartGameMode != ssGameData.StartGameMode.Prix && ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_DF)
        {
            objRandomItem = this.GetComponent<ItemShopRandomProc>().CreateRandomItem();
            objRandomItem.transform.parent = m_Grid1.transform;
            objRandomItem.transform.localScale = Vector3.one;
            objRandomItem.transform.localPosition = Vector3.zero;
            objRandomItem.SetActiveRecursively(true);
            UIPanel panel = objRandomItem.GetComponent<UIPanel>();
            // Removing its own UIPanel lets its widgets be drawn by an enclosing panel instead.
            Destroy(panel);
        }
        foreach (var obj in m_List)
        {
            NGUITools.Destroy(obj);
        }
        m_List.Clear();
        m_ItemIDIndexList.Clear();
        this.fristItem = null;
        // Row counter passed by ref, so AddShopItem both names the row with it and advances it; it
        // always equals the row's index in m_ItemIDIndexList.
        int i = 0;
        // In GM_DF mode the two resurrection commodities are skipped and the DF visibility tag is
        // required; other modes require the formal tag. Both branches also need thing data of type
        // ETT_ITEM and no off-shelf tag.
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
        {
            foreach (var info in ssGame.Instance.m_PlayerProfile.m_CommodityData.Values)
            {
                uint itemID = (uint)info.iID;
                if (itemID == (uint)SSRes.em_Commodity_ID.EC_RESURRECTION_OTHER ||
                      itemID == (uint)SSRes.em_Commodity_ID.EC_RESURRECTION_SELF)
                {
                    continue;
                }

                SSRes.Thing thing = null;

                if (ssGame.Instance.m_PlayerProfile.m_ThingData.TryGetValue(itemID, out thing)
                    && (thing.chType == (byte)SSRes.ENM_ThingType.ETT_ITEM)
                    && ssUtil.CompareItemVisibleTag(info.iItemListVisibleTag, SSRes.ItemVisibleTag.EIVT_DF)
                    && !ssUtil.CompareSaileTag(info, SSRes.SaleTagType.ESTT_OFF_SHELF))
                {
                    AddShopItem(itemID, thing, ref i);
                }
            }
        }
        else
        {
            foreach (var info in ssGame.Instance.m_PlayerProfile.m_CommodityData.Values)
            {
                uint itemID = (uint)info.iID;
                SSRes.Thing thing = null;
                if (ssGame.Instance.m_PlayerProfile.m_ThingData.TryGetValue(itemID, out thing)
                    && (thing.chType == (byte)SSRes.ENM_ThingType.ETT_ITEM)
                    && ssUtil.CompareItemVisibleTag(info.iItemListVisibleTag, SSRes.ItemVisibleTag.EIVT_FORMAL)
                    && !ssUtil.CompareSaileTag(info, SSRes.SaleTagType.ESTT_OFF_SHELF))
                {
                    AddShopItem(itemID, thing, ref i);
                }
            }
        }
        // Reposition runs after every row is parented. Then every UIButtonMessage under the grid,
        // including the random entry's, is pointed at this object so its handlers here receive the
        // clicks.
        m_Grid1.GetComponent<UIGrid>().Reposition();
        var buttonMsgs = m_Grid1.GetComponentsInChildren<UIButtonMessage>();
        foreach (var buttonMsg in buttonMsgs)
        {
            buttonMsg.target = this.gameObject;
        }
    }

    /// <summary>
    /// Instantiates one row prefab and fills in its name, count, icon, description, price and
    /// checkbox. It then records the ID and advances the counter.
    /// </summary>
    private void AddShopItem(uint itemID, SSRes.Thing thing, ref int i)
    {
        GameObject item = Instantiate(Resources.Load("UI/Normal/ItemShop2")) as GameObject;
        if (this.fristItem == null)
        {
            fristItem = item;
        }
        // Row name is the index, for example the third row is named "2", and TransIDByName("2")
        // returns m_ItemIDIndexList[2].
        item.name = i.ToString();
		item.transform.parent = m_Grid1.transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = Vector3.zero;
		UICheckbox mChkbox = item.GetComponentInChildren<UICheckbox>();
		mChkbox.eventReceiver = this.gameObject;
        Transform idTrans = item.transform.FindChild("ItemID");
        if (idTrans != null)
        {
            idTrans.name = itemID.ToString();
            idTrans.GetComponent<RedPoint>().Update();
        }

        UILabel label = item.transform.FindChild("Num").gameObject.GetComponent<UILabel>();

		// 刷新商品数量
		m_ItemNumLabelList[itemID] = label;
		// The count is written only when the player owns the item; otherwise the prefab's label
		// text stays.
		if (ssItemData.m_ItemList.ContainsKey(itemID))
		{
			label.text = ssItemData.m_ItemList[itemID].Count.ToString();
		}

        //刷新显示
        Transform icon = item.transform.FindChild("Icon");
        icon.gameObject.GetComponent<UISprite>().spriteName = "Big" + itemID.ToString();
        icon.gameObject.GetComponent<UISprite>().MakePixelPerfect();
        // The pixel-perfect size is multiplied by the shared shop scale.
        icon.localScale = icon.localScale * MenuShop.GetShopIconScale();

        item.transform.FindChild("Detail").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_CommodityData[itemID].szDesc);
        // 价格
        int price = 0;
        Transform tri = item.transform.FindChild("TypeIcon");
        // A gold price of 0 means the trophy price is shown with the diamond sprite. For example,
        // gold 0 and trophy 50 shows 50 with a diamond; any nonzero gold price shows gold instead.
        if (ssGame.Instance.m_PlayerProfile.m_CommodityData[itemID].iGoldPrice == 0)
        {
            price = ssGame.Instance.m_PlayerProfile.m_CommodityData[itemID].iTrophyPrice;
            tri.GetComponent<UISprite>().spriteName = "FriendBounsDiamond1";
        }
        else
        {
            price = ssGame.Instance.m_PlayerProfile.m_CommodityData[itemID].iGoldPrice;
            tri.GetComponent<UISprite>().spriteName = "Gold";
        }
        tri.GetComponent<UISprite>().MakePixelPerfect();
        // Halves the pixel-perfect width and height of the currency icon and keeps z.
        tri.localScale = Vector3.Scale(new Vector3(0.5f, 0.5f, 1f), tri.localScale);
        if (ssItemData.m_DiscountItemList.ContainsKey(itemID))
        {
            // bCutoffRate is a percentage and the result is truncated: 250 at rate 80 gives 200,
            // and 99 at rate 85 gives 84.15, shown as 84.
            price = (int)(price * ssItemData.m_DiscountItemList[itemID].bCutoffRate / 100.0f);
        }
        item.transform.FindChild("Cost").GetComponent<UILabel>().text = ssUtil.FmtNum(price);
        GameObject obj = item.transform.Find("Checkbox").gameObject;
        // The checkbox appears only for TypeItem things.
        if (thing.bDBType != (byte)SSRes.DBTypeNum.TypeItem)
        {
            obj.SetActiveRecursively(false);
        }
        // The ID is added while i still holds this row's index and before i++, which keeps name
        // and list position equal.
        m_ItemIDIndexList.Add(itemID);
        // A saved choice overrides m_Checked; with no saved key, any existing entry is left as is.
        if (PlayerPrefs.HasKey("UseItem" + itemID.ToString()))
        {
            m_Checked[itemID] = PlayerPrefs.GetInt("UseItem" + itemID.ToString()) == 1;
        }
		i++;
		m_List.Add(item);
    }
    /// <summary>
    /// Forwards the purchase confirmation for the random item to ItemShopRandomProc.
    /// </summary>
    public void OnBuyRandItemOK()
    {
        this.GetComponent<ItemShopRandomProc>().OnBuyOK();
    }
    private void Awake()
    {
        // Creates an initial random-item entry. Init later detaches it and makes another.
        this.objRandomItem = this.GetComponent<ItemShopRandomProc>().CreateRandomItem();
        for (int i = 0; i < m_ItemIDIndexList.Count; i ++)
        {
            if (PlayerPrefs.HasKey("UseItem" + m_ItemIDIndexList[i].ToString()))
            {
                m_Checked[m_ItemIDIndexList[i]] =  (PlayerPrefs.GetInt("UseItem" + m_ItemIDIndexList[i].ToString()) == 1) ? true : false;
            }
        }
    }

    public void Check1stOverBuyRandom()
    {
        // One-time tip: while the PlayerPrefs flag is 0, the popup is shown and the flag is set to
        // 1, so later calls do nothing.
        int num = PlayerPrefs.GetInt("iHasNotify1stOverBuy", 0);
        if (num == 0)        
        {
            //提示
            string strCfmMsg = string.Format(Localization.instance.Get("MenuShop_1stOverBuyRandomTip"));

            MenuPopUp.Create((MenuPopUp.eStyle.Done), null, string.Empty, string.Empty, strCfmMsg);
            PlayerPrefs.SetInt("iHasNotify1stOverBuy", 1);
        }
        
    }
    /// <summary>
    /// The random-item entry is refreshed each time the menu becomes visible.
    /// </summary>
    protected override void AfterVisible()
    {
        this.GetComponent<ItemShopRandomProc>().RefreshItem();
    }

	// 暂时不支持两种货币同时开启
	private Dictionary<uint, UILabel> m_ItemNumLabelList = new Dictionary<uint, UILabel>();

	/// <summary>
	/// Resets every stored count label to "0" at 0.4 alpha. It then writes the real count for each
	/// owned item, at full alpha if the count is nonzero.
	/// </summary>
	private void RefreshNumAlpha()
	{
		foreach (var label in m_ItemNumLabelList.Values)
		{
			label.text = "0";
			label.alpha = 0.4f;
		}

		foreach (var item in ssItemData.m_ItemList.Values)
		{
			m_ItemNumLabelList[item.ID].text = item.Count.ToString();
			if (item.Count == 0)
			{
				m_ItemNumLabelList[item.ID].alpha = 0.4f;
			}
			else
			{
				m_ItemNumLabelList[item.ID].alpha = 1f;
			}
		}
	}

    public override void RebuildWidget()
    {
		// Init runs first, so the loop below always works on freshly built rows.
		Init();
		foreach (var item in m_List)
		{
			uint itemID = TransIDByName(item.name);
            SSRes.Thing thing = null;
            ssGame.Instance.m_PlayerProfile.m_ThingData.TryGetValue(itemID, out thing);
            GameObject buttonBuy = item.transform.FindChild("ButtonBuy").gameObject;
            GameObject vip = item.transform.FindChild("VIP").gameObject;
            GameObject vipOffer = item.transform.FindChild("VIPOffer").gameObject;
            GameObject vipOfferLabel = item.transform.FindChild("VIPOffer/Label").gameObject;
            UICheckbox mChkbox = item.GetComponentsInChildren<UICheckbox>(true)[0];
            UILabel mRemainDateLD = item.transform.Find("ButtonBuy/Time").GetComponent<UILabel>();
            UILabel mBuyLD = item.transform.Find("ButtonBuy/Buy").GetComponent<UILabel>();
            UILabel mBuyColorLD = item.transform.Find("ButtonBuy/Buy2").GetComponent<UILabel>();
            UILabel mNumLD = item.transform.Find("Num").GetComponent<UILabel>();
            GameObject mRedPoint = item.transform.Find("RedPoint").gameObject;
            // Default look: the coloured buy label is shown and the plain one hidden; only an
            // owned TypeItem with a nonzero count switches them.
            mBuyLD.gameObject.active = false;
            mBuyColorLD.gameObject.active = true;
            //刷新是否有此道具的显示
            if (thing.bDBType != (byte)SSRes.DBTypeNum.TypeItem)
            {
                mChkbox.gameObject.SetActiveRecursively(false);
                mRemainDateLD.gameObject.active = false;
                if (ssItemData.m_ItemList.ContainsKey(itemID))
                {
                    mNumLD.text = ssItemData.m_ItemList[itemID].Count.ToString();
                } 
            }
            else
            {
                mNumLD.gameObject.active = false;
                mRedPoint.gameObject.active = false;
                mChkbox.gameObject.SetActiveRecursively(false);
                mRemainDateLD.gameObject.active = false;
                if (ssItemData.m_ItemList.ContainsKey(itemID))
                {
                    int nLeftHour = ssItemData.m_ItemList[itemID].Count;
                    uint nObtainTime = ssItemData.m_ItemList[itemID].m_ObtainTime;
                    if (nLeftHour == 0)
                    {
                        mRemainDateLD.gameObject.active = false;
                        mBuyLD.gameObject.active = false;
                        mBuyColorLD.gameObject.active = true;
                    }
                    else
                    {
                        mBuyLD.gameObject.active = true;
                        mBuyColorLD.gameObject.active = false;
                        mChkbox.gameObject.SetActiveRecursively(true);
                        if (m_Checked.ContainsKey(itemID))
                        {
                            mChkbox.isChecked = m_Checked[itemID];
                        }
                        mRemainDateLD.gameObject.active = true;
                        // Remaining time is count plus obtain time minus server time. For example,
                        // obtain time 1000, count 3600 and server time 2000 gives 2600.
                        mRemainDateLD.text = ssUtil.GetTimeLeftString((int)(nLeftHour + (long)nObtainTime - ssUtil.GetCurrentServerTime()));
                    }

                }
            }
            // The discount badge is hidden, then shown only for items in the discount list.
            GameObject obj = item.transform.FindChild("Discount").gameObject;
            obj.SetActiveRecursively(false);
            if (ssItemData.m_DiscountItemList.ContainsKey(itemID))
            {
                obj.SetActiveRecursively(true);
                obj.transform.FindChild("Count").gameObject.GetComponent<UILabel>().text = ssItemData.GetDiscountString(itemID);
            }
            // A VIP with this item free keeps the VIP badge and hides the buy button and VIP
            // offer. Otherwise the badge is hidden, and the offer shows price × m_VipDiscount /
            // 1000: gold 200 with discount 900 shows 180. The gold price is used when above 0,
            // else the trophy price.
            if (ssVipData.m_VipLevel > 0 && ssVipData.m_VipFreeItemID.Contains(TransIDByName(item.name)))
            {
                buttonBuy.SetActiveRecursively(false);
                vipOffer.SetActiveRecursively(false);
            }
            else
            {
                vip.SetActiveRecursively(false);
                if (ssVipData.m_VipLevel > 0 && ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[TransIDByName(item.name)], SSRes.SaleTagType.ESTT_VIP_DISCOUNT))
                {
                    vipOffer.SetActiveRecursively(true);
                    if (ssPlayerProfile.Instance.m_CommodityData[TransIDByName(item.name)].iGoldPrice > 0)
                    {
                        vipOfferLabel.GetComponent<UILabel>().text = ((ssPlayerProfile.Instance.m_CommodityData[TransIDByName(item.name)].iGoldPrice * ssVipData.m_VipDiscount) / 1000.0f).ToString();
                    }
                    else
                    {
                        vipOfferLabel.GetComponent<UILabel>().text = ((ssPlayerProfile.Instance.m_CommodityData[TransIDByName(item.name)].iTrophyPrice * ssVipData.m_VipDiscount) / 1000.0f).ToString();
                    }
                }
                else
                {
                    vipOffer.SetActiveRecursively(false);
                }
            }
		}
        
        // The random-item entry is refreshed after the rows are rebuilt.
        this.GetComponent<ItemShopRandomProc>().RefreshItem();
    }
	

    private void OnBuyOk() {
        ssLogger.LogError("Test");
    }

    private void OnExit()
    {
        // Leaving the shop releases this menu object.
        MenuShop.ReleaseObject();
    }

    // 记录选中的道具编号
    public void SelectItem(GameObject obj)
    {
        Transform icon;
        // The previous selection returns to its unselected look: effect hidden, background
        // ShopItemBG1 and icon tween stopped. The new row then gets the effect, ShopItemBG2 and a
        // running tween.
        if (null != m_SelectedItem)
        {
            m_SelectedItem.transform.FindChild("Effect").gameObject.SetActiveRecursively(false);
            m_SelectedItem.transform.FindChild("BG").gameObject.GetComponent<UISprite>().spriteName = "ShopItemBG1";
            icon = m_SelectedItem.transform.FindChild("Icon");
            icon.GetComponent<TweenPosition>().enabled = false;
        }
		m_SelectedItem = obj;
        m_SelectedItem.transform.FindChild("Effect").gameObject.SetActiveRecursively(true);
        m_SelectedItem.transform.FindChild("Effect").gameObject.SendMessage("Play");
        m_SelectedItem.transform.FindChild("BG").gameObject.GetComponent<UISprite>().spriteName = "ShopItemBG2";
        icon = obj.transform.FindChild("Icon");
        icon.GetComponent<TweenPosition>().enabled = true;
		Refresh();
    }

    // 购买选中的道具
    private void OnBuy(GameObject sender)
    {
        // 发送消息

        // 购买道具
        if (sender != null)
        {
			// The clicked button's parent row becomes the selection, so ShowAddOneAnim later
			// updates that row.
			m_SelectedItem = sender.transform.parent.gameObject;
			uint itemID = this.TransIDByName(sender.transform.parent.name);
			// Gold is tried first. Trophy is used only when the gold price is 0 or gold cannot
			// afford it, and when neither can pay, no request is sent.
			if (ssGame.Instance.m_PlayerProfile.m_CommodityData[itemID].iGoldPrice > 0 &&
				ssItemData.CanAffordCommodity(itemID, Protocol.ENMPAYTYPE.EPT_PAY_GOLD, 1))
			{
				ssItemData.RequestBuyCommodity(itemID, Protocol.ENMPAYTYPE.EPT_PAY_GOLD, null);
			}
			else if (ssGame.Instance.m_PlayerProfile.m_CommodityData[itemID].iTrophyPrice > 0 &&
				ssItemData.CanAffordCommodity(itemID, Protocol.ENMPAYTYPE.EPT_PAY_TROPHY, 1))
			{
				ssItemData.RequestBuyCommodity(itemID, Protocol.ENMPAYTYPE.EPT_PAY_TROPHY, null);
			}
        }
    }

    /// <summary>
    /// 特效表现
    /// </summary>
    public void ShowAddOneAnim()
    {
        if (m_SelectedItem != null)
        {
            // Expects the selected row's item to have an m_ItemList entry, because the count
            // lookups below use the indexer.
            uint index = this.TransIDByName(m_SelectedItem.name);
            
            SSRes.Thing thing = null;
            ssGame.Instance.m_PlayerProfile.m_ThingData.TryGetValue(index, out thing);
            if (thing.bDBType == (byte)SSRes.DBTypeNum.TypeItem)
            {
                int nLeftHour = ssItemData.m_ItemList[index].Count;
                uint nObtainTime = ssItemData.m_ItemList[index].m_ObtainTime;
                if (nLeftHour != 0)
                {
                    UILabel mRemainDateLD = m_SelectedItem.transform.Find("ButtonBuy/Time").GetComponent<UILabel>();
                    // For a TypeItem with a nonzero count, the timer is rewritten with the
                    // "Remain" prefix.
                    mRemainDateLD.text = Localization.instance.Get("Remain") + ssUtil.GetExpireStringEx((int)(nLeftHour + (long)nObtainTime - ssUtil.GetCurrentServerTime()));
                }
            }
        
            // 增加数量

            UILabel label = m_SelectedItem.transform.Find("Num").GetComponent<UILabel>();
            label.text = ssItemData.m_ItemList[TransIDByName(m_SelectedItem.name)].Count.ToString();

            // 表现动画
            GameObject add1 = m_SelectedItem.transform.FindChild("AddOne").gameObject;

            // The "+1" sprite restarts from a fixed spot at full alpha. Over 0.8 s it fades to 0
            // and rises 25 units.
            add1.transform.localPosition = new Vector3(-210, 40f, 0);
            add1.GetComponent<UISprite>().alpha = 1f;

            TweenAlpha.Begin(add1, 0.8f, 0.0f);
            TweenPosition.Begin(add1, 0.8f, new Vector3(add1.transform.localPosition.x, add1.transform.localPosition.y + 25, add1.transform.localPosition.z));
        }
    }

    // 返回
    private void OnBackHome()
    {
        // Returns the garage view to its GARAGE state.
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
    }

    private void OnCheckItem(bool mChecked)
    {
        // Writes the toggle under ID 41 in both m_Checked and the PlayerPrefs key "UseItem41", the
        // same key AddShopItem and Awake read back.
        m_Checked[41] = mChecked;
        PlayerPrefs.SetInt("UseItem41", mChecked ? 1 : 0);
    }

    // 转换道具的索引
    public uint TransIDByName(string name)
    {
        // Parses the row name as an index; a non-numeric name or an index past the list end
        // throws.
        return m_ItemIDIndexList[(int.Parse(name))];
    }

    // 转盘抽完道具购买过热时
    public void NotifyBuyItem(uint id)
    {
        // Only ID 41 reacts: it is marked checked, saved to PlayerPrefs and the view refreshed.
        if (id == 41)
        {
            m_Checked[41] = true;
            PlayerPrefs.SetInt("UseItem41", 1);
            Refresh();
        }
    }
}
