/*
 * Drives the garage panel for the car at Garage.Instance.m_CurrentIndex. RebuildWidget resets
 * every button, badge and prompt, then turns parts back on depending on whether the car is owned,
 * its sale tags, its enhance or refit level and the current ViewGarage state. It also fills the
 * page dots and the stat bars. The buy and upgrade buttons open confirmation popups; their
 * callbacks (BuyCar, Upgrade) work out the price or currency again and send the request. IsPayGold
 * and IsUpgradePayGold decide gold versus trophy for every price shown. isShowPayGoldPrompt2 is
 * computed during RebuildWidget but only applied 0.3 s later by DelayRefreshFun, together with the
 * badge, weekly special and skill list.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;


public class MenuGarage : MenuComponent<MenuGarage>
{
	/// <summary>
	/// Parent for the dots, the dot mask and the selectable second row built in RefreshCountPoint;
	/// hidden in the MODI, Refitting and VCHANGE_POWER states.
	/// </summary>
	public GameObject m_CountPoint;
	public GameObject m_CarLock;
	/// <summary>
	/// Receives a "Play" message in UnlockCar; ShowCarLock and AfterVisible deactivate it.
	/// </summary>
	public GameObject m_CarLockAnim;
	public GameObject m_CarVipFlag;
	public GameObject m_BuyCarVIP;
	/// <summary>
	/// Return-back price widget for unowned cars; the "2" version is filled by
	/// ShowCarBuyInfoForPeriod for owned period cars.
	/// </summary>
	public GameObject m_RetBackGold;
	public GameObject m_RetBackGold2;
	/// <summary>
	/// Buy widgets without a "2" suffix are chosen in ShowCarLock for unowned cars; the "2" widgets
	/// are used by ShowCarBuyInfoForPeriod for owned period cars.
	/// </summary>
	public GameObject m_ButtonBuyCar;
	public GameObject m_ButtonBuyOff;
	public GameObject m_ButtonBuyLottery;
	public GameObject m_ButtonBuyLottery2;
	public GameObject m_ButtonBuyCar2;
	public GameObject m_BuyCarVIP2;
	public GameObject m_ButtonModi;
	public GameObject m_ButtonUpgrade;
	public GameObject m_ButtonUpgradeMax;
	public GameObject m_ButtonUpgradeClose;
	public GameObject m_ButtonChangePower;
	public GameObject m_ButtonChangePowerClose;
	/// <summary>
	/// Bars 1 to 4 show acceleration, max speed, gas consumption (all indexed by enhance level) and
	/// mass (fixed), per _ShowNormalCarInfo.
	/// </summary>
	public UIFilledSprite m_Progress1;
	public UIFilledSprite m_Progress2;
	public UIFilledSprite m_Progress3;
	public UIFilledSprite m_Progress4;
	/// <summary>
	/// Preview bars with indexes 0 to 2, matching m_Progress1 to m_Progress3; ShowModiInc toggles
	/// them, and they show the next enhance level only while MenuModi is active.
	/// </summary>
	public UIFilledSprite[] m_ProgressInc;
	public UILabel m_BuyCost;
	public UISprite m_BuyFlagGold;
	public UISprite m_BuyFlagTrophy;
	public UILabel m_BuyCost2;
	public UISprite m_BuyFlagGold2;
	public UISprite m_BuyFlagTrophy2;
	public UILabel m_UpgradeCost;
	public UISprite m_UpgradeFlagGold;
	public UISprite m_UpgradeFlagTrophy;
	public UISprite m_Logo;
	/// <summary>
	/// Its child "Label" receives prompt text in RebuildWidget; its visibility comes from
	/// isShowPayGoldPrompt2 and is applied only in DelayRefreshFun.
	/// </summary>
	public GameObject m_PayGoldPrompt2;
	/// <summary>
	/// Bounced by the tween started in Awake; its child "Tips" sprite is renamed to the next
	/// vehicle id when an upgrade is offered.
	/// </summary>
	public GameObject m_UpgradeTips;
	public GameObject m_UpgradeTips2;

	public AudioClip m_AudioRefit;

	public UILabel m_labExtrScoreCof;// 额外奖杯倍数
	public GameObject m_objExtrScore;// 额外奖杯-Root
	public GameObject m_WeekSpecialCar;
	public UILabel m_WeekSpecialCarDisc;

	public UISprite m_CofIcon;

	public GameObject m_VehicleSkillUIRoot;
	/// <summary>
	/// Cloned once per vehicle skill in DelayRefreshFun and parented under m_VehicleSkillUIRoot.
	/// </summary>
	public GameObject vehicleSkillTemplate;

	public GameObject m_objNormalCarShow;					//显示普通车改装信息的界面
	public GameObject m_objRCarShow;			//显示R车改装等级信息的界面

	/// <summary>
	/// Both lists hold one object per shown car; entry i belongs to
	/// Garage.Instance.m_CurCarsTypeList[i]. They are destroyed and rebuilt together only when the
	/// car count changes.
	/// </summary>
	List<GameObject> m_CountPointList = new List<GameObject>();
	List<GameObject> m_CountPointNewList = new List<GameObject>();
	/// <summary>
	/// Created once in Awake and moved onto the current car's dot on each RefreshCountPoint.
	/// </summary>
	private GameObject m_CountPointMask;
	/// <summary>
	/// Car id recorded by UnlockCar; GoToShareCar only acts if this is still the current vehicle
	/// when it fires.
	/// </summary>
	uint m_iNeedShareCar = 0;

	/// <summary>
	/// Cleared at the start of RebuildWidget and set by its purchase and upgrade branches. It also
	/// blocks the upgrade arrow (m_UpgradeTips2) later in the same rebuild.
	/// </summary>
	bool isShowPayGoldPrompt2 = false;//是否显示“不允许花费金币购买”提示

	public UILabel m_ChangePowerProg; //换动力按钮上进度显示

	//扣钱购车类型处理
	private TrophyToGoldBuyProc m_TrophyToGoldBuyProc = new TrophyToGoldBuyProc();


	/// <summary>
	/// Runs through Invoke from DelayRefresh. It applies the prompt flag left by the last
	/// RebuildWidget, then rebuilds the extra-trophy badge, the weekly special banner and the skill
	/// list for the current car.
	/// </summary>
	void DelayRefreshFun()
	{
		m_PayGoldPrompt2.SetActiveRecursively(isShowPayGoldPrompt2);

		List<uint> curVehicleList = Garage.Instance.m_CurCarsTypeList;
		uint iVId = curVehicleList[Garage.Instance.m_CurrentIndex];
		if (curVehicleList.Count > 0)
		{
			// chRate of zero or below hides the extra-trophy badge entirely.
			sbyte cRate = ssGame.Instance.m_PlayerProfile.m_VehicleData[iVId].chRate;
			if (cRate <= 0)
			{
				m_objExtrScore.SetActiveRecursively(false);
			}
			else
			{
				//额外奖杯
                m_objExtrScore.SetActiveRecursively(true);
				// If cRate matches none of the three rate values, the badge stays visible with the
				// icon unchanged and 4 in the text.
				int cof = 4;

                if (cRate == (int)N_VEHICLE_RATE_TYPE.NVRT_X2)
				{
					m_CofIcon.spriteName = "GarageBuffIcon3";
					cof = 4;
				}
				else if (cRate == (int)N_VEHICLE_RATE_TYPE.NVRT_X3)
				{
					m_CofIcon.spriteName = "GarageBuffIcon2";
					cof = 10;
				}
				else if (cRate == (int)N_VEHICLE_RATE_TYPE.NVRT_X4)
				{
					m_CofIcon.spriteName = "GarageBuffIcon";
					cof = 15;
				}
				// For example, NVRT_X3 selects GarageBuffIcon2 and formats 10 into the
				// MenuGarage_ExtrScore text; X2 gives 4 and X4 gives 15.
				m_labExtrScoreCof.text = string.Format(Localization.instance.Get("MenuGarage_ExtrScore"), cof);	
			}
		}
		//每周特卖
		m_WeekSpecialCar.SetActiveRecursively(false);
		ssVehicleActivityData.VehicleActivityInfo activity = ssVehicleActivityData.GetVehicleActivityInfo(iVId);
        if (activity != null)
        {
            // Remaining time is the activity end minus the current server time. Only a positive
            // value shows the banner, and the value is cast to int for GetTimeDesc.
            long dwLeftTime = (long)activity.m_EndTime - ssUtil.GetCurrentServerTime();
            if (dwLeftTime > 0)
            {
                m_WeekSpecialCar.SetActiveRecursively(true);
                uint id = activity.m_SkillID[0];
                // Only the first skill id and first parameter of the activity are shown, through
                // the localization key "VehicleSkill" plus the id.
                m_WeekSpecialCarDisc.text = string.Format(Localization.instance.Get("VehicleSkill" + id), activity.m_SkillPara[0], ssUtil.GetTimeDesc((int)dwLeftTime));
            }
        }
		//特权
		m_VehicleSkillUIRoot.SetActiveRecursively(false);
		Protocol.ActivityVehicleSkillInfo astVehicleSkillInfo = ssPlayerProfile.GetVehicleSkillInfo(iVId);
		if (astVehicleSkillInfo != null)
		{
			m_VehicleSkillUIRoot.SetActiveRecursively(true);
			// Each child is detached before Destroy because Unity defers destruction to the end of
			// the frame. A child left attached would keep childCount above zero and the loop would
			// never end.
			while (m_VehicleSkillUIRoot.transform.childCount > 0)
			{
				Transform child = m_VehicleSkillUIRoot.transform.GetChild(0);
				child.parent = null;
				GameObject.Destroy(child.gameObject);
			}
			
			GameObject prefabSkillItem = (GameObject)Resources.Load("ItemVehicleSkill") as GameObject;
			Vector3 vCreatePos = ssUtil.ZeroVect;

			//名词类型是车才有 移动
			if (m_WeekSpecialCar.active == true)
			{
				// When the weekly banner is showing, the first skill item starts one 44-unit row
				// lower so it sits below the banner.
				vCreatePos.y += 44f;
			}
			// R-shape cars leave the skill root active but empty.
			if (ssGame.Instance.m_PlayerProfile.m_VehicleData[iVId].bVehicleType == (byte)VEHICLE_TYPE.VET_RSHAPE_CAR)
			{
				//如果是R车,则不现实车辆性能描述
			}
			else
			{
				// Items stack 44 units apart. For example, with the banner showing and three
				// skills, they land at y = 44, 88 and 132.
				for (int i = 0; i < astVehicleSkillInfo.bSkillNum; ++i)
				{
					GameObject goNewSkillItem = GameObject.Instantiate(vehicleSkillTemplate) as GameObject;
					goNewSkillItem.transform.parent = m_VehicleSkillUIRoot.transform;
					goNewSkillItem.transform.localScale = ssUtil.OneVect;
					goNewSkillItem.transform.localPosition = vCreatePos;
					goNewSkillItem.GetComponent<ItemVehicleSkill>().Init(astVehicleSkillInfo.astSkill[i]);
					vCreatePos.y += 44f;
				}
			}		
			Resources.UnloadAsset(prefabSkillItem);
		}
	}


	//由于注册GarageUIAssets的过程可能比较长
	//当GarageUIAssets还没注册完成时
	//如果马上刷新界面
	//会有资源找不到的问题
	//所以用Invoke提前一点时间多刷一次界面
	public void DelayRefresh()
	{
		// Invoke looks the method up by its string name, so renaming DelayRefreshFun silently
		// stops the delayed refresh. Each call schedules its own run.
		Invoke("DelayRefreshFun", 0.3f);
	}

	void OnModi()
	{
		SwitchModi();
	}

	/// <summary>
	/// Toggles between the garage and the car editing view. For the Normal car list it uses
	/// MenuModi and the MODI state; for other lists it uses MenuRefitting and the Refitting state.
	/// If that menu is already active, it returns to GARAGE instead.
	/// </summary>
	public void SwitchModi()
	{
        if (Garage.Instance.enmCurCarListType == Garage.CarListType.Normal)
        {
            if (MenuComponent<MenuModi>.HasInstance && MenuComponent<MenuModi>.Instance.gameObject.active)
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
            }
            else
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.MODI);
            }
        }
        else
        {
            if (MenuComponent<MenuRefitting>.HasInstance && MenuComponent<MenuRefitting>.Instance.gameObject.active)
			{
				ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
			}
			else
			{
				ViewGarage.Instance.SetUIState(ViewGarage.UIState.Refitting);
			}
        }
	}

	void OnBuyLottery()
	{
		MenuLottery.OnLotteryBtnClick(MenuLottery.CurrencyType.ECT_None);
	}

	/// <summary>
	/// A return-back tag wins over everything: it gives false even if one of the five percentage
	/// discount tags is also set. Otherwise any one of those five tags gives true.
	/// </summary>
	bool IsNormalDiscount()
	{
		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_RETURN_BACK))
			return false;
		if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_EIGHT_FIVE_DISCOUNT)
			|| ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_EIGHT_DISCOUNT)
			|| ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_SEVEN_DISCOUNT)
			|| ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_SIX_DISCOUNT)
			|| ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_FIVE_DISCOUNT))
			return true;
		return false;
	}

	/// <summary>
	/// Needs both the VIP discount tag and a non-zero VIP level.
	/// </summary>
	bool IsVipDiscount()
	{
		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_VIP_DISCOUNT) && ssVipData.m_VipLevel != 0)
			return true;
		return false;
	}

	/// <summary>
	/// Returns the multiplier that callers apply as pay * discount to get the displayed or charged
	/// price.
	/// </summary>
	float GetDiscount()
	{
		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		return ssUtil.GetCommodityDiscount(ssPlayerProfile.Instance.m_CommodityData[vid]);
	}

	/// <summary>
	/// Builds the confirmation popup. The price starts from the gold or trophy price chosen by
	/// IsPayGold. It is then cut by the discount-list rate, truncated to int, and multiplied by
	/// GetDiscount. For example, 1000 gold with bCutoffRate 80 becomes 800, and a 0.8 multiplier
	/// shows 640. The commodity is looked up by native id, but the discount list is keyed by the
	/// type-list id.
	/// </summary>
	void OnBuyCar()
	{
		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		SSRes.Commodity item = ssPlayerProfile.Instance.GetCommodity(vid);
		List<uint> curVehicleList = Garage.Instance.m_CurCarsTypeList;
		uint cid = curVehicleList[Garage.Instance.m_CurrentIndex];
		bool bPayGold = IsPayGold();
		int pay = bPayGold ? item.iGoldPrice : item.iTrophyPrice;

		if(ssItemData.m_DiscountItemList.ContainsKey(cid))
		{
			pay = (int)(pay * ssItemData.m_DiscountItemList[cid].bCutoffRate / 100.0f);
		}
		float dis = GetDiscount();
		float fDisPay = pay * dis;
		string str = bPayGold ? "Gold" : "Trophy";

		if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
		{
			if (ssVipData.m_VipLevel > 0)
			{
				// A VIP-exclusive car gets the normal confirm only for VIP players. Others get a
				// YesNo prompt whose confirm opens the VIP purchase panel.
				MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, new MenuPopUp.DelegateOKCancelCallBack(BuyCar), null, string.Format(Localization.instance.Get("ConfirmCostGoldBuyThisCar"),ssUtil.FmtNum((int)fDisPay),Localization.instance.Get(str)));
			}
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.YesNo, new MenuPopUp.DelegateOKCancelCallBack(OpenVipPanel), null, Localization.instance.Get("BuyCarVipOnly"));
			}
		}
		else
		{
			MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, new MenuPopUp.DelegateOKCancelCallBack(BuyCar), null, string.Format(Localization.instance.Get("ConfirmCostGoldBuyThisCar"),ssUtil.FmtNum((int)fDisPay),Localization.instance.Get(str)));
		}
	}
	
	/// <summary>
	/// The popup callback takes no arguments, so the price is derived again from the current
	/// selection exactly as in OnBuyCar. The purchase request is only sent when CanAffordCost
	/// accepts that amount, and it is sent for ssPlayerInfo.CurVehicleID.
	/// </summary>
	void BuyCar()
	{
		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		SSRes.Commodity item = ssPlayerProfile.Instance.GetCommodity(vid);
		List<uint> curVehicleList = Garage.Instance.m_CurCarsTypeList;
		uint cid = curVehicleList[Garage.Instance.m_CurrentIndex];
		bool bPayGold = IsPayGold();
		int pay = bPayGold ? item.iGoldPrice : item.iTrophyPrice;

		if (ssItemData.m_DiscountItemList.ContainsKey(cid))
		{
			pay = (int)(pay * ssItemData.m_DiscountItemList[cid].bCutoffRate / 100.0f);
		}
		float dis = GetDiscount();
		float fDisPay = pay * dis;
		ENMPAYTYPE eType = bPayGold ? ENMPAYTYPE.EPT_PAY_GOLD : ENMPAYTYPE.EPT_PAY_TROPHY;
		if (ssItemData.CanAffordCost(eType, (int)fDisPay))
		{
			ssItemData.RequestBuyCommodity(ssPlayerInfo.CurVehicleID, eType, null);
		}
	}

	/// <summary>
	/// Marks GARAGE as the state to come back to before switching to BUYVIP.
	/// </summary>
	void OpenVipPanel()
	{
		MenuBuyVIP.m_From = ViewGarage.UIState.GARAGE;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
	}

	void OnBuyVIP()
	{
		MenuBuyVIP.m_From = ViewGarage.UIState.GARAGE;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.BUYVIP);
	}

	/// <summary>
	/// Activates the whole menu and plays the unlock animation. If sharing is allowed, it records
	/// the current car and schedules GoToShareCar 1.3 s later.
	/// </summary>
	public void UnlockCar()
	{
		gameObject.SetActiveRecursively(true);
		m_CarLockAnim.SendMessage("Play");
		if(ssPlayerInfo.Instance.CanOpenShareLogic())
		{
			m_iNeedShareCar = ssPlayerInfo.CurVehicleID;
			Invoke("GoToShareCar",1.3f);
		}
	}

	/// <summary>
	/// Skips sharing if the player has moved to another car during the delay.
	/// </summary>
	void GoToShareCar()
	{
		if(ssPlayerInfo.CurVehicleID == m_iNeedShareCar)
		{
			MenuViewCar.Instance.OnShareCar();
		}
	}

	/// <summary>
	/// The price defaults to the trophy upgrade cost and switches to the gold cost when
	/// IsUpgradePayGold is true. Upgrade repeats that currency choice when the popup is confirmed.
	/// </summary>
	void OnUpgrade()
	{
		ssPlayerProfile profile = ssPlayerProfile.Instance;
		SSRes.VehicleParam param = profile.GetVehicleParam(ssPlayerInfo.CurVehicleID);
		int pay = param.iUpgradeTrophy;
		string str = "Trophy";
		if(IsUpgradePayGold())
		{
			str = "Gold";
			pay = param.iUpgradeGold;
		}

		MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, new MenuPopUp.DelegateOKCancelCallBack(Upgrade), null, string.Format(Localization.instance.Get("ConfirmCostGoldUpgradeThisCar"),ssUtil.FmtNum(pay),Localization.instance.Get(str)));
	}

	void OnChangePower()
	{
		MenuVChangePower.OnEntryBtnClick();
	}

	void Upgrade()
	{
		ENMPAYTYPE eType;
		if(IsUpgradePayGold())
		{
			eType = ENMPAYTYPE.EPT_PAY_GOLD;
		}
		else
		{
			eType = ENMPAYTYPE.EPT_PAY_TROPHY;
		}

		bool retWarning = false;
		ssVehicleData.RequestUpgradeVehicle(ref retWarning, ssPlayerInfo.CurVehicleID, eType);
	}

	public void UpgradeDone()
	{
		NGUITools.PlaySound(m_AudioRefit);
	}

	/// <summary>
	/// Sets up the objects that later refreshes rely on. The dot mask is scaled to its sprite's
	/// outer size, the upgrade arrow ping-pongs 10 units up over 0.2 s, and the preview bars start
	/// hidden.
	/// </summary>
	void Awake()
	{
		//暗背景
		m_CountPointMask = GameObject.Instantiate(Resources.Load("UI/Normal/CountPointMask")) as GameObject;
		m_CountPointMask.transform.parent = m_CountPoint.transform;
		UISprite maskSprite = m_CountPointMask.GetComponent<UISprite>();
		m_CountPointMask.transform.localScale = new Vector3(maskSprite.sprite.outer.width, maskSprite.sprite.outer.height, 1);


		//箭头抖动
		Vector3 v = new Vector3(m_UpgradeTips.transform.localPosition.x, m_UpgradeTips.transform.localPosition.y + 10.0f, m_UpgradeTips.transform.localPosition.z);
		TweenPosition tp = TweenPosition.Begin(m_UpgradeTips, 0.2f, v);
		tp.style = UITweener.Style.PingPong;

		ShowModiInc(false);
	}

	/// <summary>
	/// Second-row dots are named with their car id in RefreshCountPoint and send their click here;
	/// the id is parsed back from the name. Names that don't parse are ignored.
	/// </summary>
	void OnSelectNew(GameObject sender)
	{
		uint carID = 0;
		if (uint.TryParse(sender.name, out carID))
		{
			if (MenuArrow.HasInstance)
				MenuArrow.Instance.OnSelectCar(carID);
		}
	}

	/// <summary>
	/// ShowCarCount must not exceed m_CurCarsTypeList.Count and must exceed m_CurrentIndex, because
	/// both lists are indexed with these values below.
	/// </summary>
	public void RefreshCountPoint()
	{
		int iCountPoint = Garage.Instance.ShowCarCount;
		if (m_CountPointList.Count != iCountPoint)
		{
			foreach (GameObject go in m_CountPointList)
			{
				GameObject.Destroy(go);
			}
			m_CountPointList.Clear();
			foreach (GameObject go in m_CountPointNewList)
			{
				GameObject.Destroy(go);
			}
			m_CountPointNewList.Clear();

			// Dots are spaced by Four units, starting at -(count / 2 * Four) with integer
			// division. For example, 5 cars sit at x = -40, -20, 0, 20, 40; 4 cars sit at -40,
			// -20, 0, 20.
			int Four = 20;
			int once = -(iCountPoint / 2 * Four);
			for (int i = 0; i < iCountPoint; i++)
			{
				{
					GameObject countPoint = GameObject.Instantiate(Resources.Load("UI/Normal/CountPoint")) as GameObject;
					countPoint.transform.parent = m_CountPoint.transform;
					countPoint.transform.localPosition = new Vector3(once + Four * i, 0, 0);
					UISprite countSprite = countPoint.GetComponent<UISprite>();
					countPoint.transform.localScale = new Vector3(countSprite.sprite.outer.width, countSprite.sprite.outer.height, 1);
					m_CountPointList.Add(countPoint);
				}
				{
					// The second row sits 50 units below the first. Each dot is named with its car
					// id, gets a vehicle RedPoint, and routes its button message to this menu.
					GameObject countPoint = GameObject.Instantiate(Resources.Load("UI/Normal/CountPointNew")) as GameObject;
					countPoint.transform.parent = m_CountPoint.transform;
					countPoint.transform.localPosition = new Vector3(once + Four * i, -50f, 0);
					countPoint.transform.localScale = Vector3.one;
					UISprite countSprite = countPoint.GetComponentInChildren<UISprite>();
					countSprite.MakePixelPerfect();
					m_CountPointNewList.Add(countPoint);

					countPoint.name = Garage.Instance.m_CurCarsTypeList[i].ToString();
					RedPoint rp = countPoint.AddComponent<RedPoint>();
					rp.IsVehicle = true;

					UIButtonMessage btnMSG = countPoint.GetComponent<UIButtonMessage>();
					if (btnMSG)
					{
						btnMSG.target = this.gameObject;
					}
				}
			}
		}

		// Dots are recoloured on every call, even when nothing was rebuilt: grey when the car is
		// not in m_VehicleList, white when it is.
		for (int i = 0; i < iCountPoint; i++)
		{
			UISprite countSprite = m_CountPointList[i].GetComponent<UISprite>();
            if (!ssVehicleData.m_VehicleList.ContainsKey(Garage.Instance.m_CurCarsTypeList[i]))
			{
				countSprite.color = Color.gray;
			}
			else
			{
				countSprite.color = Color.white;
			}
		}
		// Moves the mask onto the current dot and touches the red point keyed by the current car
		// id.
		m_CountPointMask.transform.localPosition = m_CountPointList[Garage.Instance.m_CurrentIndex].transform.localPosition;
        RedPoint.Touch(Garage.Instance.m_CurCarsTypeList[Garage.Instance.m_CurrentIndex].ToString(), true);
	}

	private void ShowModiInc(bool bShow)
	{
		for (int i = 0, imax = m_ProgressInc.Length; i < imax; ++i)
		{
			m_ProgressInc[i].gameObject.SetActiveRecursively(bShow);
		}
	}

	/// <summary>
	/// Gold is chosen when the player level reaches a non-zero gold level limit, or when the
	/// achievement level is met, or when the trophy price is 0, checked in that order. For example,
	/// a limit of 10 at level 12 gives gold. TrophyToGoldBuyProc can still change the result
	/// through ref. An id missing from m_CommodityData gives false.
	/// </summary>
	public bool IsPayGold()
	{
		uint id = Garage.Instance.m_CurrentSelectedCarID;
		if(!ssPlayerProfile.Instance.m_CommodityData.ContainsKey(id))
		{
			return false;
		}
		SSRes.Commodity item = ssPlayerProfile.Instance.m_CommodityData[id];

		bool bPayGold = false;
		if(item.iGoldLevelLimit != 0 && (int)ssPlayerInfo.Level >= item.iGoldLevelLimit)
		{
			bPayGold = true;
		}
		else if(item.iGoldAchievementLevel != -1 && ssAchievementData.m_AchievementList[(uint)item.iGoldAchievementID].bLevel >= item.iGoldAchievementLevel)
		{
			bPayGold = true;
		}
		else if(item.iTrophyPrice == 0)
		{
			bPayGold = true;
		}
		m_TrophyToGoldBuyProc.IsGoldBuy(id, ref bPayGold);

		return bPayGold;
	}


	/// <summary>
	/// Same rules as IsPayGold, read from VehicleParam instead of the commodity, with a zero
	/// iUpgradeTrophy counting as the gold case. A missing id gives false.
	/// </summary>
	public bool IsUpgradePayGold()
	{
		uint id = Garage.Instance.m_CurrentSelectedCarID;
		if(!ssPlayerProfile.Instance.m_VehicleData.ContainsKey(id))
		{
			return false;
		}
		SSRes.VehicleParam item = ssPlayerProfile.Instance.m_VehicleData[id];

		bool bPayGold = false;
		if(item.iGoldLevelLimit != 0 && (int)ssPlayerInfo.Level >= item.iGoldLevelLimit)
		{
			bPayGold = true;
		}
		else if(item.iGoldAchievementLevel != -1 && ssAchievementData.m_AchievementList[(uint)item.iGoldAchievementID].bLevel >= item.iGoldAchievementLevel)
		{
			bPayGold = true;
		}
		else if(item.iUpgradeTrophy == 0)
		{
			bPayGold = true;
		}
		m_TrophyToGoldBuyProc.IsGoldBuy(id, ref bPayGold);

		return bPayGold;
	}

	/// <summary>
	/// Maps levels 0 to 3 to the achievement's default, bronze, silver and gold values; any other
	/// level returns 0.
	/// </summary>
	uint GetAchievementLevelValue(uint id,int level)
	{
		uint ret = 0;
		switch(level)
		{
			case 0:
				ret = ssPlayerProfile.Instance.GetAchievement(id).dwDefaultValue;
				break;
			case 1:
				ret = ssPlayerProfile.Instance.GetAchievement(id).dwBronceThreshold;
				break;
			case 2:
				ret = ssPlayerProfile.Instance.GetAchievement(id).dwSilverThreshold;
				break;
			case 3:
				ret = ssPlayerProfile.Instance.GetAchievement(id).dwGoldThreshold;
				break;
		}

		return ret;
	}

	/// <summary>
	/// RefreshCountPoint must run before the dot colouring below, since it builds the list being
	/// indexed.
	/// </summary>
	public override void RebuildWidget()
	{
        // With no cars listed, it returns before any reset, so the widgets keep their last state.
        if (Garage.Instance.m_CurCarsTypeList.Count == 0)
            return;

		m_CarVipFlag.SetActiveRecursively(false);

		m_objExtrScore.SetActiveRecursively(false);
		m_WeekSpecialCar.SetActiveRecursively(false);
		m_VehicleSkillUIRoot.SetActiveRecursively(false);
		m_PayGoldPrompt2.SetActiveRecursively(false);
		isShowPayGoldPrompt2 = false;

		// Outside the GARAGE state, no delayed refresh is scheduled, so the badge, banner, skill
		// list and gold prompt stay hidden after the reset above.
		if(ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
		{
			DelayRefresh();
		}


		RefreshCountPoint();

		List<uint> curVehicleList = Garage.Instance.m_CurCarsTypeList;

		m_UpgradeTips.SetActiveRecursively(false);
		m_UpgradeTips2.SetActiveRecursively(false);
		m_ButtonModi.SetActiveRecursively(false);
		m_ButtonUpgrade.SetActiveRecursively(false);
		m_ButtonUpgradeMax.SetActiveRecursively(false);
		m_ButtonUpgradeClose.SetActiveRecursively(false);
		m_ButtonChangePower.SetActiveRecursively(false);
		m_ButtonChangePowerClose.SetActiveRecursively(false);
		m_ButtonBuyCar2.SetActiveRecursively(false);

		UILabel lPromptLabel = m_PayGoldPrompt2.transform.FindChild("Label").GetComponent<UILabel>();

		// These stay 0 for unowned cars, so the stat bars show level-0 values.
		int L1 = 0, L2 = 0, L3 = 0;
		ssVehicleInfo vehicleInfo;
		// Set to false in the unowned branch, so it reaches _ShowNormalCarInfo as true only for
		// owned cars.
		bool bVehicleNotExists = true;
		uint iVehicleID = curVehicleList[Garage.Instance.m_CurrentIndex];

		SSRes.VehicleParam vehicleParam = ssPlayerProfile.Instance.GetVehicleParam(iVehicleID);
        if (vehicleParam == null)
        {
            ssLogger.LogWarning("Vehicle " + iVehicleID + " Do Not Exist!!!");
            return;
        }

		// The logo shows only when the first byte of szLogo is non-zero and the view is not an
		// editing state.
		if (vehicleParam.szLogo[0] != 0 && ViewGarage.m_CurrentUIState != ViewGarage.UIState.MODI
			&& ViewGarage.m_CurrentUIState != ViewGarage.UIState.Refitting
			&& ViewGarage.m_CurrentUIState != ViewGarage.UIState.VCHANGE_POWER)
		{
			m_Logo.gameObject.SetActiveRecursively(true);
			m_Logo.spriteName = StringUtility.UTF8BytesToString(ref vehicleParam.szLogo);

			m_Logo.MakePixelPerfect();
			m_Logo.MakeSizePerfect();
		}
		else
		{
			m_Logo.gameObject.SetActiveRecursively(false);
		}

        if (!ssVehicleData.m_VehicleList.ContainsKey(iVehicleID))
		{
			SSRes.Commodity item = ssPlayerProfile.Instance.m_CommodityData[iVehicleID];
			bool bPayGold = IsPayGold();
			ShowCarLock(bPayGold);

			// ShowCarLock hides the "Discount" badge as its last step, so this has to run after it
			// to show the discount-list label.
			if(m_ButtonBuyCar.active && ssItemData.m_DiscountItemList.ContainsKey(iVehicleID))
			{
				GameObject goDiscount = m_ButtonBuyCar.transform.FindChild("Discount").gameObject;
				goDiscount.SetActiveRecursively(true);
				goDiscount.transform.FindChild("Count").gameObject.GetComponent<UILabel>().text = ssItemData.GetDiscountString(iVehicleID);
			}

			uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
			// If both return-back amounts are positive, the trophy amount is the text that
			// remains, because it is written last.
			if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_RETURN_BACK))
			{
				m_RetBackGold.SetActiveRecursively(true);
				UILabel retbackPrice = m_RetBackGold.transform.Find("Label").GetComponent<UILabel>();
				if (item.iRetBackGold > 0)
				{
					retbackPrice.text = ssUtil.FmtNum(item.iRetBackGold);
					m_RetBackGold.transform.Find("Diamond").gameObject.active = false;
				}
				if (item.iRetBackTrophy > 0)
				{
					retbackPrice.text = ssUtil.FmtNum(item.iRetBackTrophy);
					m_RetBackGold.transform.Find("Gold").gameObject.active = false;
				}
			}

			// Same price derivation as OnBuyCar. m_BuyCost gets the price after the discount-list
			// cut only, while the m_BuyCarVIP label gets the price after the multiplier as well.
			int pay = bPayGold ? item.iGoldPrice : item.iTrophyPrice;
			if(ssItemData.m_DiscountItemList.ContainsKey(iVehicleID))
			{
				pay = (int)(pay * ssItemData.m_DiscountItemList[iVehicleID].bCutoffRate / 100.0f);
			}
			float dis = GetDiscount();
			float fDisPay = pay * dis;
			if (IsVipDiscount() || IsNormalDiscount())
			{
				m_BuyCarVIP.SetActiveRecursively(true);
			}

			GameObject disIcon = m_BuyCarVIP.transform.Find("Dis").gameObject;
			GameObject vipIcon = m_BuyCarVIP.transform.Find("Vip").gameObject;

			if (!IsNormalDiscount())
			{
				disIcon.active = false;
			}

			if (!IsVipDiscount())
			{
				vipIcon.active = false;
			}


			m_BuyCost.text = ssUtil.FmtNum(pay);
			m_BuyCarVIP.transform.Find("Label").GetComponent<UILabel>().text = ssUtil.FmtNum((int)fDisPay);

			// For trophy purchases, the prompt explains the gold condition. The level limit takes
			// precedence over the achievement, and TrophyToGoldBuyProc may then rewrite the text
			// and the flag.
			if (!bPayGold)
			{
				if (item.iGoldLevelLimit != 0)
				{
					lPromptLabel.text = string.Format(Localization.instance.Get("LevelUnLock"), item.iGoldLevelLimit, ssPlayerInfo.Level);
					isShowPayGoldPrompt2 = true;
				}
				else if (item.iGoldAchievementLevel != -1)
				{
					lPromptLabel.text = string.Format(Localization.instance.Get("AchievementTitle_" + item.iGoldAchievementID + "_Unlock"), ssUtil.FmtNum(GetAchievementLevelValue((uint)item.iGoldAchievementID, item.iGoldAchievementLevel)), ssUtil.FmtNum(ssAchievementData.m_AchievementList[(uint)item.iGoldAchievementID].dwValue));
					isShowPayGoldPrompt2 = true;	
				}

				m_TrophyToGoldBuyProc.GoldPromptProc(iVehicleID , lPromptLabel , ref isShowPayGoldPrompt2);
			}
			
			m_CountPointList[Garage.Instance.m_CurrentIndex].GetComponent<UISprite>().color = Color.gray;
			bVehicleNotExists = false;
		}
		else
		{
			HideCarLock();
			bool isPeriodCarNoTime = false;

			// Any EIDBT_PERIOD item with a positive m_ValidTime shows its remaining time in the
			// prompt. It also hides the modify and upgrade paths for this rebuild and shows the
			// re-purchase widgets.
			if (ssVehicleData.m_VehicleList[iVehicleID].m_ItemType == ItemDBType.EIDBT_PERIOD
				&& ssVehicleData.m_VehicleList[iVehicleID].m_ValidTime > 0)
			{
				//有购买时间限制但是时间到了,车辆加锁
				isShowPayGoldPrompt2 = true;
				lPromptLabel.text = ssUtil.GetRestTime(ssVehicleData.m_VehicleList[iVehicleID].m_ObtainTime, ssVehicleData.m_VehicleList[iVehicleID].m_ValidTime);
				isPeriodCarNoTime = true;
				ShowCarBuyInfoForPeriod(iVehicleID);
			}

			m_CountPointList[Garage.Instance.m_CurrentIndex].GetComponent<UISprite>().color = Color.white;
			vehicleInfo = ssVehicleData.m_VehicleList[iVehicleID];
            L1 = vehicleInfo.EnhanceLvl[0].Value;
            L2 = vehicleInfo.EnhanceLvl[1].Value;
            L3 = vehicleInfo.EnhanceLvl[2].Value;

            // Normal cars count as fully enhanced only when all three enhance levels equal 4.
            bool bIsFullEnhanceLevel = (L1 == 4 && L2 == 4 && L3 == 4);

			// 判断是不是R车一键满改
			VEHICLE_TYPE vehicleType = (VEHICLE_TYPE)vehicleParam.bVehicleType;
			// R-shape and transformer cars use their refit level against the configured max
			// instead.
			if (vehicleType == VEHICLE_TYPE.VET_RSHAPE_CAR || vehicleType == VEHICLE_TYPE.VET_TRANSFOMER)
			{
				uint maxLevel = ssGame.Instance.m_PlayerProfile.GetRCarMaxLevel(iVehicleID);
				uint curLevel = vehicleInfo.bRefitLevel;
				bIsFullEnhanceLevel = (curLevel >= maxLevel);
			}

			// chRate == 2 marks the car as convertible. In MODI, a convertible car that is not
			// fully enhanced shows the closed change-power button.
			bool bIsConvertible = (vehicleParam.chRate == 2);
			if( ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI &&
				bIsConvertible &&
				!bIsFullEnhanceLevel)
			{
				m_ButtonChangePowerClose.SetActiveRecursively(true);
			}

			if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI
				|| ViewGarage.m_CurrentUIState == ViewGarage.UIState.Refitting
				|| ViewGarage.m_CurrentUIState == ViewGarage.UIState.VCHANGE_POWER)
			{
				m_CountPoint.SetActiveRecursively(false);
			}
			else
			{
				m_CountPoint.SetActiveRecursively(true);

				if (!bIsFullEnhanceLevel && !isPeriodCarNoTime)
				{
					m_ButtonModi.SetActiveRecursively(true);
				}

				// The next level is the lowest of the three; for example, 2, 1 and 3 give 1. The
				// arrow appears only if EnhanceGold has that index, no gold prompt is pending, the
				// car isn't full, and EnhanceGold[1] is at most Gold or at most Trophy * 80.
				int nextLevel = Mathf.Min(Mathf.Min(L1, L2), L3);//L1,L2,L3中最小的
				//nextLevel means the next level
				if (nextLevel < vehicleParam.EnhanceGold.Length && !isShowPayGoldPrompt2 && !bIsFullEnhanceLevel)//never Reach Max Level
				{
					if (vehicleParam.EnhanceGold[nextLevel] <= ssPlayerInfo.Gold || vehicleParam.EnhanceGold[nextLevel] <= ssPlayerInfo.Trophy * 80)
					{
						m_UpgradeTips2.SetActiveRecursively(true);
					}
				}
			}
			
			// A fully enhanced, non-period car either offers change power (convertible, in MODI),
			// the modify button (convertible, elsewhere), or the upgrade button. The upgrade
			// button becomes closed or max once the upgrade is done.
			if (bIsFullEnhanceLevel && !isPeriodCarNoTime)
			{
				if (bIsConvertible)
				{
					if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI)
					{
						if (vehicleParam.bIsOpenChangePower > 0)
						{
							m_ButtonChangePower.SetActiveRecursively(true);
							SetChangePowerBtnStr(iVehicleID);
						}
						else
						{
							m_ButtonChangePowerClose.SetActiveRecursively(true);
						}
					}
					else
					{
						m_ButtonModi.SetActiveRecursively(true);
					}
				}
				else if (ssVehicleInfo.IsUpgradeDone(vehicleInfo.ID))
				{
					//check limit
					if (!ssPlayerProfile.Instance.m_VehicleData.ContainsKey(vehicleInfo.ID + 1))
					{
						m_ButtonUpgradeMax.SetActiveRecursively(true);
					}
					else
					{
						m_ButtonUpgradeClose.SetActiveRecursively(true);
					}
					m_ButtonUpgrade.SetActiveRecursively(false);
				}
				else
				{
					//show
					m_ButtonUpgrade.active = true;
                    m_ButtonUpgrade.SetActiveRecursively(true);
					bool bPayGold = IsUpgradePayGold();
					if(bPayGold)
					{
						m_UpgradeCost.text = ssUtil.FmtNum(vehicleParam.iUpgradeGold);
						m_UpgradeFlagGold.gameObject.active = true;
						m_UpgradeFlagTrophy.gameObject.active = false;
					}
					else
					{
						m_UpgradeCost.text = ssUtil.FmtNum(vehicleParam.iUpgradeTrophy);
						m_UpgradeFlagGold.gameObject.active = false;
						m_UpgradeFlagTrophy.gameObject.active = true;

						if(vehicleParam.iGoldLevelLimit != 0)
						{
							lPromptLabel.text = string.Format(Localization.instance.Get("LevelUnLock"),vehicleParam.iGoldLevelLimit,ssPlayerInfo.Level);
							isShowPayGoldPrompt2 = true;
						}
						else if(vehicleParam.iGoldAchievementLevel != -1)
						{
							lPromptLabel.text = string.Format(Localization.instance.Get("AchievementTitle_" + vehicleParam.iGoldAchievementID + "_Unlock"),ssUtil.FmtNum(GetAchievementLevelValue((uint)vehicleParam.iGoldAchievementID,vehicleParam.iGoldAchievementLevel)),ssUtil.FmtNum(ssAchievementData.m_AchievementList[(uint)vehicleParam.iGoldAchievementID].dwValue));
							isShowPayGoldPrompt2 = true;
						}
					}
					// The tip sprite is named after the next vehicle id, iVehicleID + 1.
					m_UpgradeTips.SetActiveRecursively(true);
					m_UpgradeTips.transform.FindChild("Tips").gameObject.GetComponent<UISprite>().spriteName = (iVehicleID + 1).ToString();
					m_UpgradeTips.transform.FindChild("Tips").gameObject.GetComponent<UISprite>().MakePixelPerfect();
				}
			}
			else
			{
				m_ButtonUpgrade.SetActiveRecursively(false);
			}
		}

        // Only the Normal list shows the stat bars; every other list type shows the R-car level
        // panel.
        if (Garage.Instance.enmCurCarListType == Garage.CarListType.Normal)
        {
			m_objNormalCarShow.SetActiveRecursively(true);
			m_objRCarShow.SetActiveRecursively(false);
			_ShowNormalCarInfo(vehicleParam, bVehicleNotExists, L1, L2, L3);
        }
		else
		{
			m_objNormalCarShow.SetActiveRecursively(false);
			m_objRCarShow.SetActiveRecursively(true);
			_ShowRCarInfo(iVehicleID);
		}

		// Applied last, so the change-power view always hides the modify button and upgrade arrow,
		// whatever the branches above set.
		if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.VCHANGE_POWER)
		{
			m_ButtonModi.SetActiveRecursively(false);
			m_UpgradeTips2.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Skill name and description come from the level-0 config. An owned car shows "Lv.cur/max"
	/// with fill cur/max (for example, 3 of 5 gives "Lv.3/5" and 0.6). At or above max, it shows
	/// "Lv.Max". An unowned car gets the max-level tip instead.
	/// </summary>
	void _ShowRCarInfo(uint dwCarId)
	{
		uint maxLevel = ssGame.Instance.m_PlayerProfile.GetRCarMaxLevel(dwCarId);

		SSRes.RCarLevelCfg tRCarLevel = ssGame.Instance.m_PlayerProfile.GetRCarLevelInfo(dwCarId, 0);
        if (tRCarLevel != null)
        {
			string sSkillName = StringUtility.UTF8BytesToString( ref tRCarLevel.szSkillName );
			string sSkillDes = StringUtility.UTF8BytesToString( ref tRCarLevel.szSkillDes );
			m_objRCarShow.transform.FindChild("SkillInfo").GetComponent<UILabel>().text = sSkillDes;
			m_objRCarShow.transform.FindChild("SkillName").GetComponent<UILabel>().text = sSkillName;
        }

		Transform objShowLevel = m_objRCarShow.transform.FindChild("LevelInfo");
		Transform objMax = m_objRCarShow.transform.FindChild("LevelMax");

		ssVehicleInfo vehicleInfo = ssVehicleData.QueryVehicleInfo( dwCarId , false );
		if (vehicleInfo != null)
		{
			uint curLevel = vehicleInfo.bRefitLevel;
			objShowLevel.gameObject.SetActiveRecursively(true);
			objMax.gameObject.SetActiveRecursively(false);

			string labLevel = "Lv.";
			if (curLevel < maxLevel)
			{
				labLevel += curLevel.ToString() + "/" + maxLevel.ToString();
			}
			else
			{
				labLevel += "Max";
			}
			objShowLevel.FindChild("Level").GetComponent<UILabel>().text = labLevel;
			objShowLevel.FindChild("BarFilled").GetComponent<UIFilledSprite>().fillAmount = (float)curLevel / (float)maxLevel;
			
		}
		else
		{
			objShowLevel.gameObject.SetActiveRecursively(false);
			objMax.gameObject.SetActiveRecursively(true);

			string sShow = string.Format(Localization.instance.Get("HasNoSpeCarMaxLevelTip"), maxLevel);
			objMax.FindChild("Label").GetComponent<UILabel>().text = sShow;
		}

	}

	/// <summary>
	/// Each bar only tweens when its target differs from the current fill by more than 0.005, and
	/// flag records which bars did. A bar value of 60 becomes a fill of 0.6. The level arrays are
	/// read at L and L + 1 with L up to 4, so they need indexes 0 to 4.
	/// </summary>
	void _ShowNormalCarInfo(SSRes.VehicleParam vehicleParam, bool bShowNextLevelInfo, int L1, int L2, int L3)
	{
		bool[] flag = new bool[3] {false, false, false };
		if (Mathf.Abs(m_Progress1.fillAmount - vehicleParam.AccelCoefBar[L1] / 100.0f) > 0.005f)
		{
			TweenFillAmount.Begin(m_Progress1.gameObject, 0.3f, vehicleParam.AccelCoefBar[L1] / 100.0f);
			flag[0] = true;
		}
		if (Mathf.Abs(m_Progress2.fillAmount - vehicleParam.MaxSpeedBar[L2] / 100.0f) > 0.005f)
		{
			TweenFillAmount.Begin(m_Progress2.gameObject, 0.3f, vehicleParam.MaxSpeedBar[L2] / 100.0f);
			flag[1] = true;
		}
		if (Mathf.Abs(m_Progress3.fillAmount - vehicleParam.GasConsumSpeedBar[L3] / 100.0f) > 0.005f)
		{
			TweenFillAmount.Begin(m_Progress3.gameObject, 0.3f, vehicleParam.GasConsumSpeedBar[L3] / 100.0f);
			flag[2] = true;
		}
		if (Mathf.Abs(m_Progress4.fillAmount - vehicleParam.fMassBar / 100.0f) > 0.005f)
		{
			TweenFillAmount.Begin(m_Progress4.gameObject, 0.3f, vehicleParam.fMassBar / 100.0f);
		}

		// Preview bars first snap to the current level. In the modify view they then move to level
		// L + 1: with a tween if the main bar tweened, otherwise directly. Levels already at 4
		// keep the current value.
		if (bShowNextLevelInfo)
		{
			m_ProgressInc[0].fillAmount = vehicleParam.AccelCoefBar[L1] / 100.0f;
			m_ProgressInc[1].fillAmount = vehicleParam.MaxSpeedBar[L2] / 100.0f;
			m_ProgressInc[2].fillAmount = vehicleParam.GasConsumSpeedBar[L3] / 100.0f;
		}
		if (MenuComponent<MenuModi>.HasInstance && MenuComponent<MenuModi>.Instance.gameObject.active && bShowNextLevelInfo)
		{
			ShowModiInc(true);

			if (L1 < 4)
			{
				if (flag[0])
				{
					TweenFillAmount.Begin(m_ProgressInc[0].gameObject, 0.3f, vehicleParam.AccelCoefBar[L1 + 1] / 100.0f);
				}
				else
				{
					m_ProgressInc[0].fillAmount = vehicleParam.AccelCoefBar[L1 + 1] / 100.0f;
				}
			}
			if (L2 < 4)
			{
				if (flag[1])
				{
					TweenFillAmount.Begin(m_ProgressInc[1].gameObject, 0.3f, vehicleParam.MaxSpeedBar[L2 + 1] / 100.0f);
				}
				else
				{
					m_ProgressInc[1].fillAmount = vehicleParam.MaxSpeedBar[L2 + 1] / 100.0f;
				}
			}
			if (L3 < 4)
			{
				if (flag[2])
				{
					TweenFillAmount.Begin(m_ProgressInc[2].gameObject, 0.3f, vehicleParam.GasConsumSpeedBar[L3 + 1] / 100.0f);
				}
				else
				{
					m_ProgressInc[2].fillAmount = vehicleParam.GasConsumSpeedBar[L3 + 1] / 100.0f;
				}
			}
		}
		else
		{
			ShowModiInc(false);
		}
	}

	/// <summary>
	/// Shows the re-purchase widgets for an owned period car; cid keys the discount list. Unlike
	/// m_BuyCost, m_BuyCost2 shows the final price after the multiplier. A not-for-sale car only
	/// gets the lottery button, and only if the lottery tag is set.
	/// </summary>
	void ShowCarBuyInfoForPeriod(uint cid)
	{
		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		if (!ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_NOT_FOR_SALE))
		{
			m_ButtonBuyCar2.SetActiveRecursively(true);

			SSRes.Commodity item = ssPlayerProfile.Instance.m_CommodityData[vid];
			if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_RETURN_BACK))
			{
				m_RetBackGold2.SetActiveRecursively(true);
				UILabel retbackPrice = m_RetBackGold2.transform.Find("Label").GetComponent<UILabel>();
				if (item.iRetBackGold > 0)
				{
					retbackPrice.text = ssUtil.FmtNum(item.iRetBackGold);
					m_RetBackGold2.transform.Find("Diamond").gameObject.active = false;
				}
				if (item.iRetBackTrophy > 0)
				{
					retbackPrice.text = ssUtil.FmtNum(item.iRetBackTrophy);
					m_RetBackGold2.transform.Find("Gold").gameObject.active = false;
				}
			}

			bool bPayGold = IsPayGold();
			int pay = bPayGold ? item.iGoldPrice : item.iTrophyPrice;
			if (ssItemData.m_DiscountItemList.ContainsKey(cid))
			{
				pay = (int)(pay * ssItemData.m_DiscountItemList[cid].bCutoffRate / 100.0f);
			}

			float dis = GetDiscount();
			float fDisPay = pay * dis;
			if (IsVipDiscount() || IsNormalDiscount())
			{
				m_BuyCarVIP2.SetActiveRecursively(true);
			}

			GameObject disIcon = m_BuyCarVIP2.transform.Find("Dis").gameObject;
			GameObject vipIcon = m_BuyCarVIP2.transform.Find("Vip").gameObject;

			if (!IsNormalDiscount())
			{
				disIcon.active = false;
			}

			if (!IsVipDiscount())
			{
				vipIcon.active = false;
			}
			m_BuyCost2.text = ssUtil.FmtNum((int)fDisPay);
			if(bPayGold)
			{
				m_BuyFlagGold2.gameObject.active = true;
				m_BuyFlagTrophy2.gameObject.active = false;
			}
			else
			{
				m_BuyFlagGold2.gameObject.active = false;
				m_BuyFlagTrophy2.gameObject.active = true;
			}
		}
		else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_DRAWLOTTERY))
		{
			m_ButtonBuyLottery2.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Hides every purchase widget, then picks one set by sale tags, checked in order. Not for sale
	/// plus lottery gives the lottery button alone. Lottery alone gives buy plus lottery2. Not for
	/// sale gives buy off. VIP discount for a VIP player gives the VIP badge plus buy. VIP
	/// exclusive gives the VIP flag plus buy. Anything else gives buy.
	/// </summary>
	void ShowCarLock(bool bPayGold)
	{
		m_CarLock.SetActiveRecursively(true);
		m_CarLockAnim.SetActiveRecursively(false);
		m_RetBackGold.SetActiveRecursively(false);
		m_RetBackGold2.SetActiveRecursively(false);
		m_BuyCarVIP.SetActiveRecursively(false);
		m_ButtonBuyCar.SetActiveRecursively(false);
		m_ButtonBuyOff.SetActiveRecursively(false);
		m_ButtonBuyLottery.SetActiveRecursively(false);
		m_ButtonBuyLottery2.SetActiveRecursively(false);
		m_ButtonBuyCar2.SetActiveRecursively(false);
		m_BuyCarVIP2.SetActiveRecursively(false);
		m_ButtonModi.SetActiveRecursively(false);
		m_ButtonUpgrade.SetActiveRecursively(false);


		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_NOT_FOR_SALE)
			&& ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_DRAWLOTTERY))
		{
			m_ButtonBuyLottery.SetActiveRecursively(true);
		}
		else if (!ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_NOT_FOR_SALE)
			&& ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_DRAWLOTTERY))
		{
			m_ButtonBuyCar.SetActiveRecursively(true);
			m_ButtonBuyLottery2.SetActiveRecursively(true);
		}
		else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_NOT_FOR_SALE))
		{
			m_ButtonBuyOff.SetActiveRecursively(true);
		}
		else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_VIP_DISCOUNT) && ssVipData.m_VipLevel > 0)
		{
			m_BuyCarVIP.SetActiveRecursively(true);
			m_ButtonBuyCar.SetActiveRecursively(true);
		}
		else if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
		{
			m_CarVipFlag.SetActiveRecursively(true);
			m_ButtonBuyCar.SetActiveRecursively(true);
		}
		else
		{
			m_ButtonBuyCar.SetActiveRecursively(true);
		}

		// Currency flags are set only when the buy button is shown; the "Discount" child is hidden
		// in every case.
		if (m_ButtonBuyCar.active)
		{
			if(!bPayGold)
			{
				m_BuyFlagGold.gameObject.active = false;
				m_BuyFlagTrophy.gameObject.active = true;
			}
			else
			{
				m_BuyFlagGold.gameObject.active = true;
				m_BuyFlagTrophy.gameObject.active = false;
			}
		}

		GameObject goDiscount = m_ButtonBuyCar.transform.FindChild("Discount").gameObject;
		goDiscount.SetActiveRecursively(false);
	}

	/// <summary>
	/// Hides all purchase widgets for an owned car, but still shows the VIP flag for VIP-exclusive
	/// cars.
	/// </summary>
	void HideCarLock()
	{
		m_CarLock.SetActiveRecursively(false);
		m_RetBackGold.SetActiveRecursively(false);
		m_RetBackGold2.SetActiveRecursively(false);
		m_BuyCarVIP.SetActiveRecursively(false);
		m_ButtonBuyCar.SetActiveRecursively(false);
		m_ButtonBuyOff.SetActiveRecursively(false);
		m_ButtonBuyLottery.SetActiveRecursively(false);
		m_ButtonBuyLottery2.SetActiveRecursively(false);
		m_ButtonBuyCar2.SetActiveRecursively(false);
		m_BuyCarVIP2.SetActiveRecursively(false);
		uint vid = ssVehicleInfo.GetNativeID(Garage.Instance.m_CurrentSelectedCarID);
		if (ssUtil.CompareSaileTag(ssPlayerProfile.Instance.m_CommodityData[vid], SSRes.SaleTagType.ESTT_VIP_EXCLUSIVE))
		{
			m_CarVipFlag.SetActiveRecursively(true);
		}
	}

	/// <summary>
	/// Keeps the unlock animation hidden each time the menu becomes visible; UnlockCar turns it
	/// back on.
	/// </summary>
	protected override void AfterVisible()
	{
		m_CarLockAnim.SetActiveRecursively(false);
	}

	protected override void AfterInvisible()
	{

	}

	/// <summary>
	/// Switches the garage view to the SHOP state.
	/// </summary>
	void OnQuickStart()
	{
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.SHOP);
	}

    /// <summary>
    /// Shows power progress as a whole-number percent. For example, bPowerLvl 3 of bChangePowerLvl
    /// 4 formats "75" into VChangePower_BtnStr. The car must be in m_VehicleList.
    /// </summary>
    void SetChangePowerBtnStr(uint carId)
    {
        ssVehicleInfo info = ssVehicleData.m_VehicleList[carId];
        SSRes.VehicleParam LocalParam = ssPlayerProfile.Instance.GetVehicleParam(carId);
        m_ChangePowerProg.text = string.Format(Localization.instance.Get("VChangePower_BtnStr"), ((float)info.bPowerLvl / LocalParam.bChangePowerLvl * 100.0f).ToString("F0"));
    }
}
