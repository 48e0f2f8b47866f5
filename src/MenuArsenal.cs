/*
 * Drives the weapon arsenal screen. RebuildWidget reads the weapon selected in Arsenal and fills
 * one of two panels. Owned weapons get current stats, upgrade gains and an enhance price; unowned
 * ones get a purchase route and level-1 stats. Button handlers send upgrade or purchase requests,
 * and their response callbacks update the player's currencies and weapon data before calling
 * Refresh on this and related menus. A row of page dots with a moving mask marks the selected
 * index, and a drag gesture (OnStart, then OnEnd) pages through weapons or opens the weapon view.
 */
using System.Collections.Generic;
using UnityEngine;
using Protocol;
using SSRes;

public class MenuArsenal : MenuComponent<MenuArsenal>
{
    // HasWeapon.
    public UILabel m_WeaponDesc;
    /// <summary>
    /// Root of the panel shown when the selected weapon is owned; it holds the LevelUp,
    /// ButtonEnhance and MaxLevel children that are looked up by name.
    /// </summary>
    public GameObject m_HasWeapon;
    /// <summary>
    /// Root of the panel shown when the selected weapon has no WeaponInfo, meaning it is not owned.
    /// </summary>
    public GameObject m_NotHasWeapon;
    public UILabel m_LabelHarm1;
    public UILabel m_LabelSpeed1;
    public UILabel m_LabelHarmIncreased;
    public UILabel m_LabelSpeedIncreased;
    public UIFilledSprite m_FilledSpriteHarm1;
    public UIFilledSprite m_FilledSpriteSpeed1;
    public UISlicedSprite m_SlicedSpriteHarm1;
    public UISlicedSprite m_SlicedSpriteSpeed1;
    public UILabel m_Money4Enhance;

    // NotHasWeapon.
    public UILabel m_LabelHarm2;
    public UILabel m_LabelSpeed2;
    public UIFilledSprite m_FilledSpriteHarm2;
    public UIFilledSprite m_FilledSpriteSpeed2;
    public UISlicedSprite m_SlicedSpriteHarm2;
    public UISlicedSprite m_SlicedSpriteSpeed2;
    public UILabel m_Money4Buy;

    public UISprite m_ButtonEnhanceBgGold;
    public UISprite m_ButtonEnhanceBgTrophy;

    public UISprite m_ButtonBuyBgGold;
    public UISprite m_ButtonBuyBgTrophy;

    public GameObject m_MainWeaponAnchorPointLB;
    public GameObject m_MainWeaponAnchorPointRT;
    public GameObject m_MaxLevelAnchorPointLB;
    public GameObject m_MaxLevelAnchorPointRT;

    public GameObject m_ButtonBuyLottery;
    public GameObject m_ButtonBuyOff;
    public GameObject m_ButtonBuyWeapon;

    public GameObject m_ButtonBoss;

    /// <summary>
    /// Background behind the page dots; RefreshCountPoint sets its x scale to weaponCount * 20 +
    /// 50.
    /// </summary>
    public GameObject m_PointContainer;
    /// <summary>
    /// Parent for the generated page dots and the mask.
    /// </summary>
    public GameObject m_CountPoint;
    public UILabel m_WeaponLevelTip;
    public GameObject m_CurrentBulletInfo; 

    /// <summary>
    /// Highlight placed on the dot of the current weapon index; it is created once in Awake.
    /// </summary>
    private GameObject m_CountPointMask;
    /// <summary>
    /// Page dots, one per weapon, rebuilt only when the weapon count changes.
    /// </summary>
    private List<GameObject> m_CountPointList = new List<GameObject>();

    /// <summary>
    /// Currency picked for the enhance price in RebuildWidget and reused by OnUpdateWeaponLevel and
    /// SendUpgradeWeaponMsg; it keeps its earlier value when neither upgrade price is positive.
    /// </summary>
    private ENMPAYTYPE m_payTypeEnhance;

    /// <summary>
    /// Currency picked for the purchase price in RebuildWidget and used by OnBuyWeapon; it keeps
    /// its earlier value when neither price is positive.
    /// </summary>
    private ENMPAYTYPE m_payTypeBuy;

    /// <summary>
    /// Forces Arsenal.Refresh on the first rebuild. After that, a rebuild refreshes only when the
    /// equipped car no longer matches the current vehicle.
    /// </summary>
    private bool m_NeedRefresh = true;

    /// <summary>
    /// Pointer position recorded by OnStart and compared against in OnEnd.
    /// </summary>
    Vector3 m_StartPos = Vector3.zero;
    /// <summary>
    /// Initialises Arsenal and hides every state-dependent panel and button, so that RebuildWidget
    /// alone decides what is visible.
    /// </summary>
    void Awake()
    {
        Arsenal.Instance.Init();

        m_HasWeapon.SetActiveRecursively(false);
        m_NotHasWeapon.SetActiveRecursively(false);

        m_ButtonEnhanceBgGold.gameObject.SetActiveRecursively(false);
        m_ButtonEnhanceBgTrophy.gameObject.SetActiveRecursively(false);

        m_ButtonBuyBgGold.gameObject.SetActiveRecursively(false);
        m_ButtonBuyBgTrophy.gameObject.SetActiveRecursively(false);

        m_ButtonBuyLottery.SetActiveRecursively(false);
        m_ButtonBuyOff.SetActiveRecursively(false);
        m_ButtonBuyWeapon.SetActiveRecursively(false);

        m_ButtonBoss.SetActiveRecursively(false);

        // The mask prefab is instantiated once, parented under the dot container and scaled to its
        // sprite's outer width and height, which in NGUI draws it at native pixel size; the dots
        // get the same treatment.
        m_CountPointMask = Instantiate(Resources.Load("UI/Normal/CountPointMask")) as GameObject;
        m_CountPointMask.transform.parent = m_CountPoint.transform;
        UISprite sprite = m_CountPointMask.GetComponent<UISprite>();
        m_CountPointMask.transform.localScale = new Vector3(sprite.sprite.outer.width, sprite.sprite.outer.height, 1f);
        m_NeedRefresh = true;
    }

    public override void RebuildWidget()
    {
        // The garage's current car is hidden while the arsenal is shown.
        if (Garage.Instance.m_CurrentCar != null && Garage.Instance.m_CurrentCar.active)
        {
            Garage.Instance.m_CurrentCar.SetActiveRecursively(false);
        }

        // Nothing is rebuilt when no weapon is selected (ID 0 or less).
        if (Arsenal.Instance.m_SelectedWeaponID > 0)
        {
            if (m_NeedRefresh || Arsenal.Instance.m_EquipCarID != ssPlayerInfo.CurVehicleID)
            {
                Arsenal.Instance.Refresh(false);
                m_NeedRefresh = false;
            }
            
            // Dots are refreshed on every rebuild, so their colours and the mask follow ownership
            // and the current index.
            RefreshCountPoint();
            
            m_WeaponDesc.text = StringUtility.UTF8BytesToString(ref ssPlayerProfile.Instance.GetCommodity(Arsenal.Instance.m_SelectedWeaponID).szDesc);
            WeaponInfo weaponInfo = ssWeaponInfo.QueryWeaponInfo(Arsenal.Instance.m_SelectedWeaponID);
            // A WeaponInfo exists only for weapons in the player's list, so null selects the
            // purchase panel.
            if (weaponInfo != null)
            {
                m_NotHasWeapon.SetActiveRecursively(false);
                m_HasWeapon.SetActiveRecursively(true);
                // LevelUp stays hidden until PlayUpgradeEffect turns it on after a successful
                // upgrade.
                m_HasWeapon.transform.FindChild("LevelUp").gameObject.SetActiveRecursively(false);

                uint maxlevel = ssPlayerProfile.Instance.GetFlightModeWeaponMaxLevel(weaponInfo.dwID);
                FlightModeWeaponLevel fmweaponlevel = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(weaponInfo.dwID, weaponInfo.bLevel);
                m_LabelHarm1.text = string.Format("{0}", fmweaponlevel.dwDisplayDamage);
                m_LabelSpeed1.text = string.Format("{0}", fmweaponlevel.dwDisplayFireRate);
                m_CurrentBulletInfo.transform.FindChild("LabelHarm").GetComponent<UILabel>().text = string.Format("{0}", fmweaponlevel.dwDisplayDamage);
                m_CurrentBulletInfo.transform.FindChild("LabelSpeed").GetComponent<UILabel>().text = string.Format("{0}", fmweaponlevel.dwDisplayFireRate);
                
                // Gain labels start hidden and are shown below only when the next level raises the
                // value.
                m_LabelHarmIncreased.gameObject.active = false;
                m_LabelSpeedIncreased.gameObject.active = false;

                // ButtonEnhance and MaxLevel are both hidden first; the level check below reshows
                // exactly one of them.
                m_HasWeapon.transform.FindChild("ButtonEnhance").gameObject.SetActiveRecursively(false);
                m_HasWeapon.transform.FindChild("MaxLevel").gameObject.SetActiveRecursively(false);
                // The diamond price wins over gold, and diamonds are paid with the trophy pay
                // type. If both prices are zero, the label and pay type keep their earlier values.
                if (fmweaponlevel.dwUpgradeDiamond > 0)
                {
                    m_Money4Enhance.text = string.Format("{0}", fmweaponlevel.dwUpgradeDiamond);
                    m_payTypeEnhance = ENMPAYTYPE.EPT_PAY_TROPHY;
                }
                else if (fmweaponlevel.dwUpgradeGold > 0)
                {
                    m_Money4Enhance.text = string.Format("{0}", fmweaponlevel.dwUpgradeGold);
                    m_payTypeEnhance = ENMPAYTYPE.EPT_PAY_GOLD;
                }

                if (weaponInfo.bLevel < maxlevel)
                {
                    
                    m_WeaponLevelTip.text = Localization.instance.Get("Arsenal_Current_Level");
                    FlightModeWeaponLevel nextWeaponLevel = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(weaponInfo.dwID, weaponInfo.bLevel + 1u);
                    // Each gain is the next level's display value minus the current one; for
                    // example, damage 120 next and 100 now gives "+20".
                    uint DeltaHarm = nextWeaponLevel.dwDisplayDamage - fmweaponlevel.dwDisplayDamage;
                    uint DeltaSpeed = nextWeaponLevel.dwDisplayFireRate - fmweaponlevel.dwDisplayFireRate;

                    if (DeltaSpeed > 0)
                    {
                        m_LabelSpeedIncreased.gameObject.active = true;
                        m_LabelSpeedIncreased.text = string.Format("+{0}", DeltaSpeed);
                    }

                    if (DeltaHarm > 0)
                    {
                        m_LabelHarmIncreased.gameObject.active = true;
                        m_LabelHarmIncreased.text = string.Format("+{0}", DeltaHarm);
                    }
                    m_HasWeapon.transform.FindChild("ButtonEnhance").gameObject.SetActiveRecursively(true);
                    // Only the background of the other currency is hidden; the matching one is
                    // left as it was.
                    if (m_payTypeEnhance == ENMPAYTYPE.EPT_PAY_TROPHY)
                    {
                        m_ButtonEnhanceBgGold.gameObject.SetActiveRecursively(false);
                    }
                    else if (m_payTypeEnhance == ENMPAYTYPE.EPT_PAY_GOLD)
                    {
                        m_ButtonEnhanceBgTrophy.gameObject.SetActiveRecursively(false);
                    }
                }
                else
                {
                    // At max level, the MaxLevel marker stands in for the enhance button and the
                    // tip switches to the max-level text.
                    m_WeaponLevelTip.text = Localization.instance.Get("Arsenal_MAX_Level");
                    m_HasWeapon.transform.FindChild("MaxLevel").gameObject.SetActiveRecursively(true);
                }

                // Bar length comes from the max-level value and fill from current over max. With
                // max damage 1500 the bars are 1500*200/2000 = 150 wide, and current damage 600
                // fills 600/1500 = 0.4. Integer division truncates, so 1234 gives 123.
                FlightModeWeaponLevel maxWeaponLevel = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(weaponInfo.dwID, maxlevel);
                m_FilledSpriteHarm1.transform.localScale = new Vector3(maxWeaponLevel.dwDisplayDamage * 200 / 2000, 15, 1);
                m_SlicedSpriteHarm1.transform.localScale = new Vector3(maxWeaponLevel.dwDisplayDamage * 200 / 2000, 16, 1);

                // Fire rate uses divisor 500 instead; for example, a max rate of 300 gives
                // 300*200/500 = 120.
                m_FilledSpriteSpeed1.transform.localScale = new Vector3(maxWeaponLevel.dwDisplayFireRate * 200 / 500, 15, 1);
                m_SlicedSpriteSpeed1.transform.localScale = new Vector3(maxWeaponLevel.dwDisplayFireRate * 200 / 500, 16, 1);

                m_FilledSpriteHarm1.fillAmount = (float)fmweaponlevel.dwDisplayDamage / maxWeaponLevel.dwDisplayDamage;
                m_FilledSpriteSpeed1.fillAmount = (float)fmweaponlevel.dwDisplayFireRate / maxWeaponLevel.dwDisplayFireRate;

                Arsenal.Instance.UpdateWeapon(weaponInfo.dwID, weaponInfo.bLevel);
            }
            else
            {
                // For an unowned weapon, the owned panel is swapped out and every purchase button
                // and price background is reset, so that a single route can be picked below.
                m_WeaponLevelTip.text = Localization.instance.Get("Arsenal_MAX_Level");
                m_HasWeapon.SetActiveRecursively(false);
                m_NotHasWeapon.SetActiveRecursively(true);

                m_ButtonBuyLottery.SetActiveRecursively(false);
                m_ButtonBuyOff.SetActiveRecursively(false);
                m_ButtonBuyWeapon.SetActiveRecursively(false);

                m_ButtonBoss.SetActiveRecursively(false);

                m_ButtonBuyBgTrophy.gameObject.SetActiveRecursively(false);
                m_ButtonBuyBgGold.gameObject.SetActiveRecursively(false);

                // Sale tags are checked in the order lottery, not for sale, boss kill; only when
                // none match is the normal buy button shown with a price.
                if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[Arsenal.Instance.m_SelectedWeaponID], SaleTagType.ESTT_DRAWLOTTERY))
                {
                    m_ButtonBuyLottery.SetActiveRecursively(true);
                }
                else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[Arsenal.Instance.m_SelectedWeaponID], SaleTagType.ESTT_NOT_FOR_SALE))
                {
                    m_ButtonBuyOff.SetActiveRecursively(true);
                }
                else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[Arsenal.Instance.m_SelectedWeaponID], SaleTagType.ESTT_KILL_BOSS))
                {
                    m_ButtonBoss.SetActiveRecursively(true);
                }
                else
                {
                    m_ButtonBuyWeapon.SetActiveRecursively(true);

                    SSRes.Commodity commodity = ssPlayerProfile.Instance.GetCommodity(Arsenal.Instance.m_SelectedWeaponID);
                    // The trophy price is preferred over gold. With neither positive, no price
                    // background is shown and m_payTypeBuy keeps its earlier value.
                    if (commodity.iTrophyPrice > 0)
                    {
                        m_Money4Buy.text = string.Format("{0}", commodity.iTrophyPrice);
                        m_payTypeBuy = ENMPAYTYPE.EPT_PAY_TROPHY;
                        m_ButtonBuyBgTrophy.gameObject.SetActiveRecursively(true);
                        m_ButtonBuyBgGold.gameObject.SetActiveRecursively(false);
                    }
                    else if (commodity.iGoldPrice > 0)
                    {
                        m_Money4Buy.text = string.Format("{0}", commodity.iGoldPrice);
                        m_payTypeBuy = ENMPAYTYPE.EPT_PAY_GOLD;
                        m_ButtonBuyBgTrophy.gameObject.SetActiveRecursively(false);
                        m_ButtonBuyBgGold.gameObject.SetActiveRecursively(true);
                    }
                }

                // Unowned stats show level 1 against the max level, using the same bar scaling as
                // the owned panel.
                FlightModeWeaponLevel fmweaponlevelNext = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(Arsenal.Instance.m_SelectedWeaponID, 1);

                uint maxlevelNext =  ssPlayerProfile.Instance.GetFlightModeWeaponMaxLevel(Arsenal.Instance.m_SelectedWeaponID);

                FlightModeWeaponLevel maxWeaponLevelNext = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(Arsenal.Instance.m_SelectedWeaponID, maxlevelNext);
                m_FilledSpriteHarm2.transform.localScale = new Vector3(maxWeaponLevelNext.dwDisplayDamage * 200 / 2000, 15, 1);
                m_SlicedSpriteHarm2.transform.localScale = new Vector3(maxWeaponLevelNext.dwDisplayDamage * 200 / 2000, 16, 1);

                m_FilledSpriteSpeed2.transform.localScale = new Vector3(maxWeaponLevelNext.dwDisplayFireRate * 200 / 500, 15, 1);
                m_SlicedSpriteSpeed2.transform.localScale = new Vector3(maxWeaponLevelNext.dwDisplayFireRate * 200 / 500, 16, 1);

                m_LabelHarm2.text = string.Format("{0}", fmweaponlevelNext.dwDisplayDamage);
                m_LabelSpeed2.text = string.Format("{0}", fmweaponlevelNext.dwDisplayFireRate);

                m_FilledSpriteHarm2.fillAmount = (float)fmweaponlevelNext.dwDisplayDamage / maxWeaponLevelNext.dwDisplayDamage;
                m_FilledSpriteSpeed2.fillAmount = (float)fmweaponlevelNext.dwDisplayFireRate / maxWeaponLevelNext.dwDisplayFireRate;
            }
        }
    }
    /// <summary>
    /// Enhance button handler. At max level it only shows a tip. Otherwise it sends the upgrade
    /// when the player can afford the current level's price in the chosen currency; if they cannot,
    /// no request is sent from here.
    /// </summary>
    void OnUpdateWeaponLevel()
    {
        uint maxlevel = ssPlayerProfile.Instance.GetFlightModeWeaponMaxLevel(Arsenal.Instance.m_SelectedWeaponID);
        WeaponInfo weaponInfo = ssWeaponInfo.QueryWeaponInfo(Arsenal.Instance.m_SelectedWeaponID);
        if (weaponInfo.bLevel >= maxlevel)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("TipsFormat_5147"));
            return;
        }
        FlightModeWeaponLevel fmweaponlevel = ssPlayerProfile.Instance.GetFlightModeWeaponLevel(weaponInfo.dwID, weaponInfo.bLevel);
        if (m_payTypeEnhance == ENMPAYTYPE.EPT_PAY_GOLD && ssItemData.CanAffordCost(m_payTypeEnhance, (int)fmweaponlevel.dwUpgradeGold))
        {
            SendUpgradeWeaponMsg();
        }
        else if (m_payTypeEnhance == ENMPAYTYPE.EPT_PAY_TROPHY && ssItemData.CanAffordCost(m_payTypeEnhance, (int)fmweaponlevel.dwUpgradeDiamond))
        {
            SendUpgradeWeaponMsg();
        }
    }

    /// <summary>
    /// Builds the upgrade request for the selected weapon with the enhance pay type and the locally
    /// held version of the flight-mode weapon level data. It sends the request with
    /// ResponseUpdateWeaponLevel as the callback, then shows the loading overlay that the callback
    /// releases.
    /// </summary>
    void SendUpgradeWeaponMsg()
    {
        CSMsg sendMsg = ssProtocolUtility.BuildCSMsg(CSMSGIDS.CS_MSG_ITEM_REQ_UPGRADE_WEAPON);
        CSReqUpgradeWeaponPara para = sendMsg.stMsgPara.stReqUpgradeWeaponPara;
        para.dwWeaponID = Arsenal.Instance.m_SelectedWeaponID;
        para.bPayType = (byte)m_payTypeEnhance;
        para.dwWeaponLvlVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.FlightModeWeaponLevel);

        Network.Instance.SendCSMsg(ref sendMsg, ResponseUpdateWeaponLevel);

        MenuLoading.Create();
    }

    /// <summary>
    /// Releases the loading overlay first on every path. On success it stores the new level and
    /// overwrites a currency only when the server reports some of it consumed. It then refreshes
    /// both arsenal menus and plays the level-up effect; reaching max level moves the garage to the
    /// share-weapon state.
    /// </summary>
    void ResponseUpdateWeaponLevel(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResUpgradeWeaponPara para = msg.stMsgPara.stResUpgradeWeaponPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                ssWeaponInfo.UpdateWeaponInfo(para.dwWeaponID, para.bCurLevel);

                if (para.dwConsumedGold > 0)
                {
                    ssPlayerInfo.Gold = (int)para.dwCurGold;
                }
                if (para.dwConsumedTrophy > 0)
                {
                    ssPlayerInfo.Trophy = (int)para.dwCurTrophy;
                }
                MenuComponent<MenuArsenalTopNav>.Refresh();
                MenuComponent<MenuArsenal>.Refresh();
                PlayUpgradeEffect();
                if (para.bCurLevel >= ssPlayerProfile.Instance.GetFlightModeWeaponMaxLevel(Arsenal.Instance.m_SelectedWeaponID))
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHARE_WEAPON);
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
			// Error message
			string msgStr = string.Empty;
			// Transport failures map to localised texts; any other result leaves the popup text
			// empty.
			switch (result)
			{
			case CSMsgResult.MsgTimeOut:
				msgStr = Localization.instance.Get("MsgTimeOut");
				break;
			case CSMsgResult.NetworkError:
				msgStr = Localization.instance.Get("NetworkError");
				break;
			case CSMsgResult.InternalError:
				msgStr = Localization.instance.Get("InternalError");
				break;
			}
			MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, msgStr);
        }
    }
    
    /// <summary>
    /// Buy button handler: it requests one unit of the selected weapon only if it is affordable
    /// with m_payTypeBuy, and ResponseBuyWeapon handles the reply.
    /// </summary>
    void OnBuyWeapon()
    {
        if (ssItemData.CanAffordCommodity(Arsenal.Instance.m_SelectedWeaponID, m_payTypeBuy, 1))
        {
            ssItemData.RequestBuyCommodity(Arsenal.Instance.m_SelectedWeaponID, m_payTypeBuy, ResponseBuyWeapon);
        }
    }
    void ResponseBuyWeapon(CSMsgResult result, CSMsg msg)
    {
        MenuLoading.ReleaseObject();

        if (result == CSMsgResult.NoError)
        {
            CSResBuyCommodityPara para = msg.stMsgPara.stResBuyCommodityPara;
            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                // Each returned item record, up to bUpdateItemNum, is added to the local data.
                for (int i = 0; i < para.bUpdateItemNum; ++i)
                {
                    ssMailData.AddThing(para.astItemDBInfo[i], false);
                }

                // Gold, tire and luck point are always overwritten with the server's values;
                // trophy is overwritten only when some was consumed.
                ssPlayerInfo.Gold = (int)para.dwRemainGold;
                ssPlayerInfo.Tire = (int)para.dwCurTire;
                ssPlayerInfo.Point = (int)para.dwRemainLuckPoint;
                if (para.dwConsumedTrophy > 0)
                {
                    ssPlayerInfo.Trophy = (int)para.dwRemainTrophy;
                }
                MenuComponent<MenuArsenal>.Refresh();
				MenuComponent<MenuArsenalTopNav>.Refresh();
				MenuComponent<MenuQuickStart>.Refresh();
                // After the refreshes, the garage switches to the share-weapon state, as it does
                // when an upgrade reaches max level.
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHARE_WEAPON);
            }
            else if (para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_VIP_INVALID)
            {
                // A VIP-invalid error clears the local VIP level and end time before the tip is
                // shown.
                ssVipData.m_VipLevel = 0;
                ssVipData.m_VipEndTime = 0;
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
            else if (para.stResultInfo.wID == (ushort)ENMCLIENTERRORCODE.ERR_CLIENT_COMMODITY_LIST_UPDATED)
            {
                // An outdated commodity list goes to the vehicle data file-update check instead of
                // a popup.
                ssVehicleData.CheckVehicleParamFileUpdate(para.stResultInfo, ssPlayerProfile.NetTaskType.commodity, ENMCLIENTERRORCODE.ERR_CLIENT_COMMODITY_LIST_UPDATED);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(para.stResultInfo));
            }
        }
        else
        {
			// Error message
			string msgStr = string.Empty;
			// Uses the same result-to-text mapping as the upgrade response; unlisted results give
			// an empty message.
			switch (result)
			{
			case CSMsgResult.MsgTimeOut:
				msgStr = Localization.instance.Get("MsgTimeOut");
				break;
			case CSMsgResult.NetworkError:
				msgStr = Localization.instance.Get("NetworkError");
				break;
			case CSMsgResult.InternalError:
				msgStr = Localization.instance.Get("InternalError");
				break;
			}
			MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, msgStr);
        }
    }
    /// <summary>
    /// Steps the arsenal selection back one weapon; a left swipe in OnEnd also lands here.
    /// </summary>
    void OnLeft()
    {

        Arsenal.Instance.NextWeapon(-1, true);
    }
    /// <summary>
    /// Steps the arsenal selection forward one weapon; a right swipe in OnEnd also lands here.
    /// </summary>
    void OnRight()
    {

        Arsenal.Instance.NextWeapon(1, true);
    }

    /// <summary>
    /// Opens the lottery flow with no preset currency.
    /// </summary>
    void OnBuyLottery()
    {
        MenuLottery.OnLotteryBtnClick(MenuLottery.CurrencyType.ECT_None);
    }

    /// <summary>
    /// Rebuilds the dot row only when the weapon count changes, then recolours every dot and moves
    /// the mask to the current index.
    /// </summary>
    public void RefreshCountPoint()
    {
        int weaponCount = Arsenal.Instance.WeaponCount;

        if (m_CountPointList.Count != weaponCount)
        {
            foreach (GameObject point in m_CountPointList)
            {
                GameObject.Destroy(point);
            }
            m_CountPointList.Clear();

            int offsetX = 20;

            // Dots are spaced 20 apart starting at -(count/2)*20: 5 weapons give -40, -20, 0, 20,
            // 40, and 4 give -40 to 20. The container widens to count*20+50, which is 150 for 5.
            int pos = -((int)weaponCount / 2) * offsetX;
            for (int i = 0; i < weaponCount; i++)
            {

                GameObject countpoint = Instantiate(Resources.Load("UI/Normal/CountPoint")) as GameObject;
                countpoint.transform.parent = m_CountPoint.transform;
                countpoint.transform.localPosition = new Vector3(pos + offsetX * i, 0, 0);

                UISprite sprite = countpoint.GetComponent<UISprite>();
                countpoint.transform.localScale = new Vector3(sprite.sprite.outer.width, sprite.sprite.outer.height, 1f);

                m_CountPointList.Add(countpoint);
            }
            m_PointContainer.transform.localScale = new Vector3(weaponCount * 20 + 50, m_PointContainer.transform.localScale.y, m_PointContainer.transform.localScale.z);
        }
        for (int i = 0; i < weaponCount; ++i)
        {
            UISprite sprite = m_CountPointList[i].GetComponent<UISprite>();
            // Grey marks weapons missing from the player's weapon list and white marks owned ones;
            // m_weaponIDList is read in the same order as the dots.
            if (!ssWeaponInfo.m_WeaponList.ContainsKey(Arsenal.Instance.m_weaponIDList[i]))
            {
                sprite.color = Color.gray;
            }
            else
            {
                sprite.color = Color.white;
            }
        }
        // m_CurrentIndex must lie within the dot list, or this lookup throws.
        m_CountPointMask.transform.localPosition = m_CountPointList[Arsenal.Instance.m_CurrentIndex].transform.localPosition;
    }

    /// <summary>
    /// Shows the LevelUp group and fades its two sprites from full opacity to zero over one second.
    /// </summary>
    void PlayUpgradeEffect()
    {
        Transform levelup = m_HasWeapon.transform.FindChild("LevelUp");
        levelup.gameObject.SetActiveRecursively(true);
        levelup.FindChild("Sprite1").gameObject.GetComponent<UISprite>().alpha = 1.0f;
        levelup.FindChild("Sprite2").gameObject.GetComponent<UISprite>().alpha = 1.0f;
        TweenAlpha.Begin(levelup.FindChild("Sprite1").gameObject, 1.0f, 0f);
        TweenAlpha.Begin(levelup.FindChild("Sprite2").gameObject, 1.0f, 0f);
    }

    /// <summary>
    /// Drag start: remembers the pointer position for OnEnd.
    /// </summary>
    void OnStart()
    {
        m_StartPos = Input.mousePosition;
    }

    /// <summary>
    /// A move under 10 on both axes counts as a tap and opens the weapon view. A mostly horizontal
    /// move over 20 pages by direction: start (100,50) and end (160,60) give dx 60 &gt; dy 10 and
    /// &gt; 20, so OnRight runs. A move such as dx 15, dy 5 does nothing.
    /// </summary>
    void OnEnd()
    {
        Vector3 endPos = Input.mousePosition;
        float deltaX = Mathf.Abs(endPos.x - m_StartPos.x);
        float deltaY = Mathf.Abs(endPos.y - m_StartPos.y);
        if (deltaX < 10f && deltaY < 10f)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.WEAPON_VIEW);
        }
        else if (deltaX > deltaY && deltaX > 20f)
        {
            
            if (endPos.x > m_StartPos.x)
            {
                
                OnRight();
            }
            else
            {
                OnLeft();

            }
        }
    }
       
}
