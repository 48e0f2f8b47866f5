/*
 * Runs the lottery wheel menu. The static OnLotteryBtnClick checks the cached lottery config,
 * resets the selection to tab 0 and records an optional target currency. RebuildWidget then either
 * jumps to the first open wheel that charges that currency, or rebuilds the tabs, award list, draw
 * buttons and currency bar for the selected wheel. A draw click checks affordability and sends a
 * request. Each result goes through ShowResAwardItems, which starts the flip display or queues the
 * result if one is already showing, and OnEndShowResult replays queued results. The DrawWith
 * setter picks the current draw-button set, which SwitchLotteryPanelState and _FillDrawItems then
 * rely on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;

/// <summary>
/// 转盘菜单
/// </summary>
public class MenuLottery : MenuComponent<MenuLottery>
{
    /// <summary>
    /// Sent by OkUpdate as the config version when asking for fresh lottery info.
    /// </summary>
    public static uint ms_iLotteryVer = 0; // 转盘配置信息版本号

    public UnityEngine.GameObject m_objsUp;
    public UnityEngine.GameObject m_objsMid;
    public UnityEngine.GameObject m_objsDown;
    /// <summary>
    /// Draw buttons used when the wheel costs gold or trophy. Slot i pairs with astDrawInfo[i] and
    /// m_VIP[i].
    /// </summary>
    public UnityEngine.GameObject[] m_objDrawBtns;
    /// <summary>
    /// One discount badge per draw slot. The before-draw state shows them all, then _FillDrawItems
    /// hides any whose slot has no VIP discount.
    /// </summary>
    public UnityEngine.GameObject[] m_VIP;
    public UnityEngine.GameObject m_objDrawAgainBtn; // 再抽一次

    // 使用点券抽奖所需按钮集合
    public UnityEngine.GameObject[] m_objDrawWithPointBtns;
    // 使用点券抽奖按钮上的标签
    public UILabel m_labelDrawWithPoint;

    /// <summary>
    /// Assigned only in the DrawWith setter. SwitchLotteryPanelState and _FillDrawItems index into
    /// it, so RebuildWidget sets DrawWith before calling either of them.
    /// </summary>
    private UnityEngine.GameObject[] currentDrawBtns = null;

    public UnityEngine.GameObject m_objLab_BeforeDraw; // 抽奖前可见的标签
    public UnityEngine.GameObject m_objDrawEff; // 抽奖时特效
    public UnityEngine.GameObject m_objForbidMoveItems; // 禁止拖动奖励列表

    // [转盘菜单重要改造]
    public UILabel m_labCost;
    public UnityEngine.GameObject m_GoldIcon;
    public UnityEngine.GameObject m_TrophyIcon;
    public UnityEngine.GameObject m_PointIcon;
    private CurrencyType m_DrawWith = CurrencyType.ECT_None;


    /// <summary>
    /// Tab configs indexed like astLotteryInfo. RebuildWidget reads entries 0 to 2 and the selected
    /// index.
    /// </summary>
    public TypeBtnCfg[] m_typeBtnCfg;

    /// <summary>
    /// One-shot request to open the wheel that charges this currency. GotoTargetDrawType reads it
    /// and resets it to ECT_None.
    /// </summary>
    public static CurrencyType sTargetDrawType = CurrencyType.ECT_None;
        /// <summary>
    /// [转盘菜单重要改造]判断跳转菜单进入是否是要显示某个转盘的方法
    /// </summary>
    public static void OnLotteryBtnClick(CurrencyType targetDrawType = CurrencyType.ECT_None)
    {
        // Without cached lottery info the click does nothing.
        CSResGetLotteryInfoPara ssLotteryInfo = ssLotteryData.m_ValidLotteryInfoPara;
        if (ssLotteryInfo == null)
        {
            return;
        }

        if (ssLotteryInfo.bIsOpen > 0)
        {
            // Records the current garage state as the menu's origin before switching to the
            // lottery state.
            MenuComponentBase.MenuGo_SetFrom(ViewGarage.m_CurrentUIState);
            ms_iSelLotteryInfoIndex = 0; // 初始选中标签0
            sTargetDrawType = targetDrawType;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.LOTTERY);
        }
        else
        {
            // A closed lottery shows a popup and leaves the UI state unchanged.
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, Localization.instance.Get("Lottery_NotOpen"));
        }
    }

    /// <summary>
    /// Index into astLotteryInfo and m_typeBtnCfg. It is reset to 0 on each open and changed only
    /// through OnLotteryType.
    /// </summary>
    public static int ms_iSelLotteryInfoIndex; // 当前转盘选择标签

    /// <summary>
    /// 转盘主菜单停留状态
    /// </summary>
    public enum ELotteryPanelState
    {
        ELS_BeforeDraw = 1,
        ELS_AfterDraw = 2
    }

    /// <summary>
    /// 设置菜单停留状态
    /// </summary>
    /// <param name="lotteryPanelState"></param>
    public void SwitchLotteryPanelState(ELotteryPanelState lotteryPanelState)
    {
        // Before-draw shows the draw buttons, VIP badges and the pre-draw label and hides the
        // draw-again button. After-draw does the reverse.
        switch (lotteryPanelState)
        {
            case ELotteryPanelState.ELS_BeforeDraw:
                for (int i = 0; i < currentDrawBtns.Length; i++)
                {
                    currentDrawBtns[i].SetActiveRecursively(true);
                }

                for ( int i=0;i<m_VIP.Length;i++)
                {
                    m_VIP[i].SetActiveRecursively(true);
                }

                m_objLab_BeforeDraw.SetActiveRecursively(true);
                // With false, both after-draw labels are hidden regardless of m_iLastDrawIndex.
                _ShowLab_AfterDraw(false);

                m_objDrawAgainBtn.SetActiveRecursively(false);
                break;
            case ELotteryPanelState.ELS_AfterDraw:
                for (int i = 0; i < currentDrawBtns.Length; i++)
                {
                    currentDrawBtns[i].SetActiveRecursively(false);
                }

                for (int i = 0; i < m_VIP.Length; i++)
                {
                    m_VIP[i].SetActiveRecursively(false);
                }
                
                m_objLab_BeforeDraw.SetActiveRecursively(false);
                // Which after-draw label appears depends on the slot of the last successful draw
                // request.
                _ShowLab_AfterDraw(true);

                m_objDrawAgainBtn.SetActiveRecursively(true);
                break;
        }
    }

    /// <summary>
    /// 开启或关闭自动抽奖特效
    /// </summary>
    /// <param name="bPlay"></param>
    public void PlayDrawEff(bool bPlay)
    {
        // Activating the effect object plays it; deactivating stops it.
        if (bPlay)
        {
            m_objDrawEff.SetActiveRecursively(true);
        }
        else
        {
            m_objDrawEff.SetActiveRecursively(false);
        }

    }

    /// <summary>
    /// 禁止拖动列表中的奖励
    /// </summary>
    /// <param name="bForbid"></param>
    public void ForbidMoveItems(bool bForbid)
    {
        // While this object is active it blocks dragging of the award list.
        if (bForbid)
        {
            m_objForbidMoveItems.SetActiveRecursively(true);
        }
        else
        {
            m_objForbidMoveItems.SetActiveRecursively(false);
        }

    }

    /// <summary>
    /// Award item objects keyed by display slot, matching their object names. The whole map goes to
    /// LotteryFlipProc and is destroyed and cleared before each refill.
    /// </summary>
    private System.Collections.Generic.Dictionary<int, UnityEngine.GameObject> m_LotteryList = new System.Collections.Generic.Dictionary<int, UnityEngine.GameObject>();

    /// <summary>
    /// ECT_None (-1) means no cost was found. The others follow the cost check order: gold, trophy,
    /// luck point.
    /// </summary>
    public enum CurrencyType
    {
        ECT_None = -1,
        ECT_Gold = 0,
        ECT_Trophy,
        ECT_Point,
        ECT_Count
    }

    /// <summary>
    /// 铜币、银币、点券
    /// </summary>
    private CurrencyType DrawWith
    {
        get { return m_DrawWith; }
        set {
            m_DrawWith = value;

            // Both button sets are hidden first so only the chosen set is visible. With ECT_None
            // both stay hidden and currentDrawBtns becomes null.
            SetGoDisplayStateInArray(m_objDrawBtns, false);
            SetGoDisplayStateInArray(m_objDrawWithPointBtns, false);

            switch (m_DrawWith)
            {
                case CurrencyType.ECT_Gold:
                case CurrencyType.ECT_Trophy:
                    currentDrawBtns = m_objDrawBtns;
                    break;
                case CurrencyType.ECT_Point:
                    currentDrawBtns = m_objDrawWithPointBtns;
                    break;
                default:
                    currentDrawBtns = null;
                    break;
            }

            SetGoDisplayStateInArray(currentDrawBtns, true);
        }
    }

    /// <summary>
    /// Draw results that arrive while an earlier result is still being displayed, replayed in
    /// arrival order.
    /// </summary>
    private Queue<Protocol.CSResDrawLotteryPara> drawResultQueue = new Queue<Protocol.CSResDrawLotteryPara>();
    /// <summary>
    /// True from OnStartShowResult until OnEndShowResult finds no queued result left.
    /// </summary>
    private BoolCrypto isShowingDrawResult = new BoolCrypto(false);

    /// <summary>
    /// 刷新货币栏图标
    /// </summary>
    public void RefreshCurrencyIcon()
    {
        // All three icons are hidden, then the one matching DrawWith is shown with the player's
        // balance. For ECT_None the label keeps its old text.
        m_GoldIcon.SetActiveRecursively(false);
        m_TrophyIcon.SetActiveRecursively(false);
        m_PointIcon.SetActiveRecursively(false);
        switch (DrawWith)
        {
            case CurrencyType.ECT_Gold:
                m_labCost.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
                m_GoldIcon.SetActiveRecursively(true);
                break;
            case CurrencyType.ECT_Trophy:
                m_labCost.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
                m_TrophyIcon.SetActiveRecursively(true);
                break;
            case CurrencyType.ECT_Point:
                m_labCost.text = ssUtil.FmtNum(ssPlayerInfo.Point);
                m_PointIcon.SetActiveRecursively(true);
                break;
        }
    }

    /// <summary>
    /// 填充奖励物品
    /// </summary>
    /// <param name="lotteryInfo"></param>
    private void _FillAwardItems(LotteryInfo lotteryInfo)
    {
        // The award grid is looked up by child path under the middle section on every fill.
        UnityEngine.GameObject testUIGrid = m_objsMid.transform.FindChild("UIPanel_Clip").FindChild("UIGrid").gameObject;
        // Creates bDisplayAwardNum items from the prefab. Each is named and keyed by its slot, so
        // slot 3 becomes object "3" and m_LotteryList[3].
        for (int i = 0; i < lotteryInfo.bDisplayAwardNum; i++)
        {
            UnityEngine.GameObject testItem = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("UI/Normal/ItemLottery")));
            testItem.transform.parent = testUIGrid.transform;
            testItem.transform.localScale = UnityEngine.Vector3.one;
            testItem.transform.localPosition = UnityEngine.Vector3.zero;
            testItem.name = i.ToString();
            // Assigning by index overwrites the old entry without destroying it, so callers
            // destroy and clear the map before filling.
            m_LotteryList[i] = testItem;
            AwardInfo awardInfo = lotteryInfo.astDisplayAwardInfo[i];
            ItemLotteryData lotteryData = testItem.GetComponent<ItemLotteryData>();
            lotteryData.FillAwardItem(awardInfo);
        }
        // Lays out the grid once, after all new children are attached.
        testUIGrid.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// 填充抽奖物品
    /// </summary>
    /// <param name="lotteryInfo"></param>
    private void _FillDrawItems(LotteryInfo lotteryInfo)
    {
        // Every badge starts hidden. Only slots with a positive discount are shown again below.
        for (int j = 0; j < m_VIP.Length; j++)
        {
            UnityEngine.GameObject vip = m_VIP[j];
            if (vip)
            {
                vip.SetActiveRecursively(false);
            }
        }

        // Each draw option i writes to currentDrawBtns[i] and m_VIP[i], so both arrays need at
        // least bDrawInfoNum entries.
        for (int i = 0; i < lotteryInfo.bDrawInfoNum; i++)
        {
            LotteryDrawInfo drawInfo = lotteryInfo.astDrawInfo[i];
            UnityEngine.GameObject testDrawBtn = currentDrawBtns[i];
            UnityEngine.GameObject vip = m_VIP[i];
            testDrawBtn.transform.FindChild("Label_LotteryCount").GetComponent<UILabel>().text = string.Format(Localization.instance.Get("Lottery_DrawNum"), drawInfo.bDrawNum);
            uint resCost = 0;
            string spriteName = string.Empty;
            float discountCost = 0f;
            // A draw option is classified by its first nonzero cost, checked in the order gold,
            // trophy, luck point. GetDrawType and _IsMoneyOK use the same order.
            if (drawInfo.dwConsumeGold > 0)
            {
                resCost = drawInfo.dwConsumeGold;
                spriteName = "Gold";

                // The discounted price is cost times m_VipDiscount / 1000. A gold cost of 200 with
                // a discount value of 800 shows 160.
                discountCost = drawInfo.dwConsumeGold * ssVipData.m_VipDiscount / 1000.0f;
            }
            else if (drawInfo.dwConsumeTrophy > 0)
            {
                resCost = drawInfo.dwConsumeTrophy;
                spriteName = "FriendBounsDiamond1";
                // The trophy discount is truncated to a whole number: 15 with a discount value of
                // 900 gives 13.5, stored as 13.
                discountCost = (uint)(drawInfo.dwConsumeTrophy * ssVipData.m_VipDiscount / 1000.0f);
            }
            else if (drawInfo.dwConsumeLuckPoint > 0)
            {
                resCost = drawInfo.dwConsumeLuckPoint;
                spriteName = string.Empty;
                // Luck point draws keep a discount of 0, so they never get a VIP badge.
                discountCost = 0f;
            }
            else
            {
                ssLogger.LogError("此次飞车夺宝没有消耗！");

                resCost = 0;
                spriteName = string.Empty;
                discountCost = 0;
            }

            // The badge appears only when the player has a VIP level, the lottery's VIP discount
            // flag is on, and the computed discount is above zero.
            if (ssVipData.m_VipLevel > 0 && ssLotteryData.m_IsVipDisCount && discountCost > 0)
            {
                vip.transform.Find("Label").GetComponent<UILabel>().text = discountCost.ToString("F0");
                vip.SetActiveRecursively(true);


            }

            // The button always shows the full cost; the discounted price appears only on the
            // badge.
            testDrawBtn.transform.FindChild("Label_Cost").GetComponent<UILabel>().text = ssUtil.FmtNum(resCost);
            // For luck point draws the sprite name is empty, so the button keeps its existing
            // icon.
            if (spriteName != string.Empty)
            {
                testDrawBtn.transform.FindChild("CostIcon").GetComponent<UISprite>().spriteName = spriteName;
            }
        }
    }

    public override void RebuildWidget()
    {
        // A redirect has already rebuilt the menu through OnLotteryType with the new tab.
        // Returning here avoids a second rebuild. The nested call sees sTargetDrawType already
        // cleared, so it does not redirect again.
        if (GotoTargetDrawType()) { return; }

        CSResGetLotteryInfoPara ssLotteryInfo = ssLotteryData.m_ValidLotteryInfoPara;
        int tabIndex = ms_iSelLotteryInfoIndex;
        // Only the first draw option of the selected wheel decides the currency for the buttons
        // and the currency bar.
        LotteryInfo curLotteryInfo = ssLotteryInfo.astLotteryInfo[tabIndex];
        LotteryDrawInfo drawInfo = curLotteryInfo.astDrawInfo[0];
        DrawWith = GetDrawType(drawInfo);
        ForbidMoveItems(false);
        // Clears any input block, drag block or draw effect left over from a previous draw.
        m_objForbidInput.SetActiveRecursively(false);
        PlayDrawEff(false);
        // Runs after DrawWith is set, because it toggles the buttons in currentDrawBtns.
        SwitchLotteryPanelState(ELotteryPanelState.ELS_BeforeDraw);

        // 销毁原UI物品容器
        foreach (var obj in m_LotteryList.Values)
        {
            // Each item is detached before Destroy, which Unity defers to the end of the frame, so
            // the grid refill does not lay out dying items.
            obj.transform.parent = null;
            UnityEngine.GameObject.Destroy(obj);
        }
        m_LotteryList.Clear();
        // 填充标签名称
        for (int i = 0; i < 3; i++)
        {
            // Handles exactly three tabs, so astLotteryInfo and m_typeBtnCfg each need at least
            // three entries.
            TypeBtnCfg tempCfg = m_typeBtnCfg[i];

            LotteryInfo tempLotteryInfo = ssLotteryInfo.astLotteryInfo[i];
            if (tempLotteryInfo.bIsOpen > 0)
            {
                // The wheel title is stored as UTF-8 bytes in the config and converted to a string
                // here.
                tempCfg.m_lab.text = StringUtility.UTF8BytesToString(ref tempLotteryInfo.szTitle);
                tempCfg.m_lab.color = new UnityEngine.Color(255.0f / 255, 237.0f / 255, 128.0f / 255);
            }
            else
            {
                tempCfg.m_lab.text = Localization.instance.Get("Lottery_TypeNotOpen");
                tempCfg.m_lab.color = new UnityEngine.Color(162.0f / 255, 162.0f / 255, 162.0f / 255);
            }

            // Every tab label ends the loop gray, with no gradient and its background hidden. The
            // selected tab is restyled after the loop.
            tempCfg.m_lab.color = new UnityEngine.Color(162.0f / 255, 162.0f / 255, 162.0f / 255, 1.0f);
            tempCfg.m_lab.BeGradient = UIWidget.E_Check.No;
            // 切换转盘标签显示
            tempCfg.m_objTypeBkPic.active = false;

        }
        // The selected tab gets a white secondary color, a yellow main color, a gradient and its
        // background picture.
        m_typeBtnCfg[tabIndex].m_lab.color01 = UnityEngine.Color.white;
        m_typeBtnCfg[tabIndex].m_lab.color = new UnityEngine.Color(255.0f / 255, 237.0f / 255, 128.0f / 255, 1.0f);
        m_typeBtnCfg[tabIndex].m_lab.BeGradient = UIWidget.E_Check.Yes;
        // 切换转盘标签显示
        m_typeBtnCfg[tabIndex].m_objTypeBkPic.active = true;

        _FillAwardItems(curLotteryInfo);

        // Passing -1 is not above the threshold of 5, so the drag hint is hidden.
        CheckDragTips(-1);

        // Runs after SwitchLotteryPanelState has shown every badge, so this pass decides which
        // badges stay visible.
        _FillDrawItems(curLotteryInfo);

        // Resets the clipped list panel to its start position for the new item list.
        base.GetComponent<ClipPanelInitPos>().SetClipPanelInit();

        // 铜币数值信息栏
        RefreshCurrencyIcon();

        //点券获取
        FillGetPointData();
    }

    /// <summary>
    /// 检测是否显示滑动提示
    /// </summary>
    public void CheckDragTips(int iShowAwardNum)
    {
        // The hint shows only when more than five awards are displayed.
        if (iShowAwardNum > 5)
        {
            m_DragTips.SetActiveRecursively(true);
        }
        else
        {
            m_DragTips.SetActiveRecursively(false);
        }
    }
    
    public void OnStartShowResult(CSResDrawLotteryPara resDrawLotteryPara)
    {
        // Blocks input and marks a display in progress before LotteryFlipProc starts revealing the
        // result over the current award items.
        m_objForbidInput.SetActiveRecursively(true);
        isShowingDrawResult.Value = true;
        SimpMonoSingleton<LotteryFlipProc>.Instance.StartShowResItems(m_LotteryList, resDrawLotteryPara);
    }

    /// <summary>
    /// 飞车夺宝抽奖后的通知
    /// </summary>
    public void OnEndShowResult()
    {
        // 显示贝壳数
        RefreshCurrencyIcon();

        // Null entries are skipped. The first real result is replayed after a delay, and the early
        // return keeps input blocked and the flag set until that replay ends.
        while (drawResultQueue.Count > 0)
        {
            CSResDrawLotteryPara p = drawResultQueue.Dequeue();
            if (null != p)
            {
                CoroutineManager.StartCoroutine(DelayShowResult(p), "DelayShowResult");
                return;
            }
        }

        // No more results are pending, so input is unblocked and new results can start a display
        // immediately.
        m_objForbidInput.SetActiveRecursively(false);
        isShowingDrawResult.Value = false;
    }

    /// <summary>
    /// 飞车夺宝抽奖后，显示上一次运行轨迹图
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator DelayShowResult(CSResDrawLotteryPara para)
    {
        yield return 1.5f;

        // 销毁原UI物品容器
        foreach (var obj in m_LotteryList.Values)
        {
            obj.transform.parent = null;
            UnityEngine.GameObject.Destroy(obj);
        }
        m_LotteryList.Clear();

        // Refills the award list from the currently selected wheel, so each queued result is
        // revealed over fresh items.
        CSResGetLotteryInfoPara ssLotteryInfo = ssLotteryData.m_ValidLotteryInfoPara;
        int iLotteryInfoIndex = ms_iSelLotteryInfoIndex;
        LotteryInfo needShowLotteryInfo = ssLotteryInfo.astLotteryInfo[iLotteryInfoIndex];

        _FillAwardItems(needShowLotteryInfo);

        // This restarts the display cycle. It ends at OnEndShowResult, which either replays the
        // next queued result or unblocks input.
        OnStartShowResult(para);
    }

    /// <summary>
    /// 抽奖飞车夺宝直接显示上一次物品列表
    /// </summary>
    public void ShowResAwardItems(CSResDrawLotteryPara resDrawLotteryPara)
    {
        // Results that arrive while the component is disabled are dropped, not queued.
        if (enabled)
        {
            if (!isShowingDrawResult.Value)
            {
                OnStartShowResult(resDrawLotteryPara);
            }
            else
            {
                drawResultQueue.Enqueue(resDrawLotteryPara);
            }
        }
    }

    /// <summary>
    /// 再抽一次转盘
    /// </summary>
    private void OnDrawAgain()
    {
        // A full rebuild puts the menu back in the before-draw state for the same tab.
        RebuildWidget();
    }

    /// <summary>
    /// 选择转盘标签
    /// </summary>
    private void OnLotteryType(int iLotteryInfoIndex)
    {
        CSResGetLotteryInfoPara ssLotteryInfo = ssLotteryData.m_ValidLotteryInfoPara;
        LotteryInfo newLotteryInfo = ssLotteryInfo.astLotteryInfo[iLotteryInfoIndex];

        // Clicking a closed tab does nothing: the selection and the widgets stay as they are.
        if (newLotteryInfo.bIsOpen == 0)
        {
            return;
        }

  
        ms_iSelLotteryInfoIndex = iLotteryInfoIndex;
        RebuildWidget();
    }
    /// <summary>
    /// 选择转盘0
    /// </summary>
    private void OnLotteryType0()
    {
        OnLotteryType(0);
    }

    private void OnLotteryType1()
    {
        OnLotteryType(1);
    }

    private void OnLotteryType2()
    {
        OnLotteryType(2);
    }

    /// <summary>
    /// Uses the same cost priority as _FillDrawItems. The VIP discount is applied before truncating
    /// to int: a gold cost of 1000 with a discount value of 850 checks 850. A draw with no cost
    /// counts as affordable.
    /// </summary>
    private bool _IsMoneyOK(LotteryDrawInfo thisDrawInfo)
    {
        if (thisDrawInfo.dwConsumeGold > 0)
        {
            if (ssVipData.m_VipLevel > 0 && ssLotteryData.m_IsVipDisCount)
            {
                return ssItemData.CanAffordCost(ENMPAYTYPE.EPT_PAY_GOLD, (int)(thisDrawInfo.dwConsumeGold * ssVipData.m_VipDiscount / 1000.0f));
            }

            return ssItemData.CanAffordCost(ENMPAYTYPE.EPT_PAY_GOLD, (int)(thisDrawInfo.dwConsumeGold));
        }
        else if (thisDrawInfo.dwConsumeTrophy > 0)
        {
            if (ssVipData.m_VipLevel > 0 && ssLotteryData.m_IsVipDisCount)
            {
                return ssItemData.CanAffordCost(ENMPAYTYPE.EPT_PAY_TROPHY, (int)(thisDrawInfo.dwConsumeTrophy * ssVipData.m_VipDiscount / 1000.0f));
            }

            return ssItemData.CanAffordCost(ENMPAYTYPE.EPT_PAY_TROPHY, (int)(thisDrawInfo.dwConsumeTrophy));
        }
        else if (thisDrawInfo.dwConsumeLuckPoint > 0)
        {
            // Luck point costs are checked at full price; no VIP discount applies.
            return ssItemData.CanAffordPointCost((int)thisDrawInfo.dwConsumeLuckPoint);
        }

        return true;
    }

    /// <summary>
    /// Slots 0 and 1 share the first label and slot 2 uses the second. Any other index, such as the
    /// initial -1, leaves both hidden.
    /// </summary>
    private void _ShowLab_AfterDraw(bool bShow)
    {
        m_objLab_AfterDraw0.SetActiveRecursively(false);
        m_objLab_AfterDraw1.SetActiveRecursively(false);

        if (bShow)
        {
            if (m_iLastDrawIndex == 0 || m_iLastDrawIndex == 1)
            {
                m_objLab_AfterDraw0.SetActiveRecursively(true);
            }
            else if(m_iLastDrawIndex == 2)
            {
                m_objLab_AfterDraw1.SetActiveRecursively(true);
            }
        }
    }

    /// <summary>
    /// Stays at -1 until the first draw request, and changes only when the request is actually
    /// sent.
    /// </summary>
    private int m_iLastDrawIndex = -1;

    // 铜币飞车夺宝
    private void OnDrawClick(int iDrawIndex)
    {
        // iDrawIndex selects a draw option of the selected wheel. The request carries the wheel's
        // bType together with that option.
        CSResGetLotteryInfoPara ssLotteryInfo = ssLotteryData.m_ValidLotteryInfoPara;
        LotteryInfo curLotteryInfo = ssLotteryInfo.astLotteryInfo[ms_iSelLotteryInfoIndex];
        LotteryDrawInfo thisDrawInfo = curLotteryInfo.astDrawInfo[iDrawIndex];

        bool bIsMoneyOK = _IsMoneyOK(thisDrawInfo);

        // When the player cannot pay, no request is sent and m_iLastDrawIndex keeps its old value.
        if (bIsMoneyOK)
        {
            ssLotteryData.RequestDrawLottery(curLotteryInfo.bType, thisDrawInfo);

            // Saved for _ShowLab_AfterDraw, which reads it when the panel switches to the
            // after-draw state.
            m_iLastDrawIndex = iDrawIndex;
        }
    }

    private void OnDrawClick0()
    {
        OnDrawClick(0);
    }

    private void OnDrawClick1()
    {
        OnDrawClick(1);
    }

    private void OnDrawClick2()
    {
        OnDrawClick(2);
    }

    /// <summary>
    /// 向跑马灯播送消息
    /// </summary>
    /// <param name="iLoop">循环次数</param>
    /// <param name="strMsg">跑马灯播送字符串</param>
    public void PushBroadcastMsg(int iLoop, string strMsg)
    {
        // Forwards the message and loop count to the shared marquee singleton.
        SimpMonoSingleton<LotteryBroadcast>.Instance.PushMsg(iLoop, strMsg);
    }

    /// <summary>
    /// 跑马灯清空
    /// </summary>
    public void ClearBroadcastMsg()
    {
        SimpMonoSingleton<LotteryBroadcast>.Instance.ClearMsg();
    }

    public void OkUpdate()
    {
        // Asks for the lottery info, passing the stored config version.
        ssLotteryData.RequestGetLotteryInfo(ms_iLotteryVer);
    }
    #region [使用点券抽奖]

    /// <summary>
    /// 填充点券获取按钮描述标签文字
    /// </summary>
    private void FillGetPointData()
    {
        if (m_labelDrawWithPoint)
        {
            // The localization key is built from the class name, giving "MenuLottery_GetPoint".
            // The label is optional and skipped when unassigned.
            m_labelDrawWithPoint.text = Localization.instance.Get(typeof(MenuLottery).ToString() + "_GetPoint");
        }
    }

    #endregion

    #region[获取点券按钮点击方法]
    private void OnClickGetPointBtn()
    {
        MenuGetPoint.GotoGetPointMenu();
    }

    #endregion

    /// <summary>
    /// 设置数组对象列表激活状态
    /// </summary>
    /// <param name="_targetArray"> 转盘物品数组</param>
    /// <param name="_display"> 状态</param>
    private void SetGoDisplayStateInArray(UnityEngine.GameObject[] _targetArray, bool _display)
    {
        // Tolerates a null array and null entries, which lets the DrawWith setter pass a null
        // currentDrawBtns.
        if (null != _targetArray)
        {
            for (int i = 0, length = _targetArray.Length; i < length; i++)
            {
                if (null != _targetArray[i])
                {
                    _targetArray[i].SetActiveRecursively(_display);
                }
            }
        }
    }

    public UnityEngine.GameObject m_DragTips; // 滑动列表提示
    /// <summary>
    /// [转盘菜单重要改造]检测是否有转盘使用目标货种消费，有则直接打开
    /// </summary>
    private bool GotoTargetDrawType()
    {
        // The target is read and cleared at once, so a redirect is attempted at most once per
        // request even if no wheel matches.
        CurrencyType gotoTargetDrawType = sTargetDrawType;
        sTargetDrawType = CurrencyType.ECT_None;

        if (gotoTargetDrawType != CurrencyType.ECT_None)
        {
            CSResGetLotteryInfoPara ssLotteryInfo = ssLotteryData.m_ValidLotteryInfoPara;
            if (ssLotteryInfo != null)
            {
                for (int i = 0, lenght = ssLotteryInfo.astLotteryInfo.Length; i < lenght; i++)
                {
                    LotteryInfo curLotteryInfo = ssLotteryInfo.astLotteryInfo[i];
                    LotteryDrawInfo tempDrawInfo = curLotteryInfo.astDrawInfo[0];

                    // Only the first draw option of each wheel decides its currency; the first
                    // matching open wheel wins. Closed wheels are skipped, since OnLotteryType
                    // returns early on them without rebuilding.
                    if (curLotteryInfo.bIsOpen > 0 && gotoTargetDrawType == GetDrawType(tempDrawInfo))
                    {
                        gotoTargetDrawType = CurrencyType.ECT_None;
                        OnLotteryType(i);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// [转盘菜单重要改造]获取转盘货币消费类型
    /// </summary>
    /// <param name="_drawInfo"></param>
    /// <returns></returns>
    private CurrencyType GetDrawType(LotteryDrawInfo _drawInfo)
    {
        // A null draw option, or one with all three costs at zero, logs an error and returns
        // ECT_None.
        if (_drawInfo != null)
        {
            if (_drawInfo.dwConsumeGold > 0)
            {
                return CurrencyType.ECT_Gold;
            }
            else if (_drawInfo.dwConsumeTrophy > 0)
            {
                return CurrencyType.ECT_Trophy;
            }
            else if (_drawInfo.dwConsumeLuckPoint > 0)
            {
                return CurrencyType.ECT_Point;
            }
        }

        ssLogger.LogError("抽奖无消耗！！");

        return CurrencyType.ECT_None;
    }

    /// <summary>
    /// Full-screen blocker that is active while a draw result is being displayed.
    /// </summary>
    public UnityEngine.GameObject m_objForbidInput;
    /// <summary>
    /// Shown after a draw from slot 0 or 1.
    /// </summary>
    public UnityEngine.GameObject m_objLab_AfterDraw0; // 点击抽奖者银币
    /// <summary>
    /// Shown after a draw from slot 2.
    /// </summary>
    public UnityEngine.GameObject m_objLab_AfterDraw1; // 点击点券抽奖

    /// <summary>
    /// 转盘标签按钮配置
    /// </summary>
    [System.Serializable]
    public class TypeBtnCfg
    {
        /// <summary>
        /// Background picture, shown only for the selected tab.
        /// </summary>
        public UnityEngine.GameObject m_objTypeBkPic;
        /// <summary>
        /// Tab title label, colored yellow with a gradient when selected and gray otherwise.
        /// </summary>
        public UILabel m_lab;
        public string m_strSpriteOn;
        public string m_strSpriteOff;
    }
}
