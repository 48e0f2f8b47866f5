/*
 * Plays the card-flip sequence that reveals a lottery draw: XCPlayLotteryItemsEff runs as one
 * coroutine and calls the helper methods in a fixed order, and each helper starts NGUI tweens on
 * every card in lotteryList. Cards are first squashed edge-on, turned to their backs and gathered
 * at a point beside m_vecCenterPos. They are held there while the draw effect plays, then either
 * returned to the positions saved by AllGoto or lined up around the centre, and finally flipped
 * again to show the awards. The flag m_bFlipInOver is the only handshake between the tween
 * callbacks and the coroutine. While the component exists it is registered as the singleton
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 抽奖怪相应的一个翻牌动作的控制脚本
// 可以替代直接的Lerp，其实就是一个LerpGo-LerpComeBack，用一个协程完成
// 之所以用单件，除了静态函数没有别的原因

public class LotteryFlipProc : SimpMonoSingleton< LotteryFlipProc >
{
    void Awake()
    {
        // Registers this component as the instance returned by LotteryFlipProc.Instance; OnDestroy
        // clears it so the static reference does not outlive the object.
        SetStPointer(this);
    }

    void OnDestroy()
    {
        SetStPointer(null);
    }

    // 用单件是为了相应界面的一个ide中可预设的动作触发功能，实际使用中应该调用推荐版本的一个静态函数直接触发
    // 效果数值都一样，可以在这个prefab上预设的
    public void StartShowResItems(Dictionary<int, GameObject> lotteryList, Protocol.CSResDrawLotteryPara resDrawLotteryPara)
    {
        // The whole sequence runs as a coroutine on this component, so destroying or deactivating
        // its GameObject stops the reveal partway.
        StartCoroutine(XCPlayLotteryItemsEff(lotteryList, resDrawLotteryPara));
    }

    // 翻牌动画结束后往下进行的消息处理回调函数
    private void OnFlipInFinished(UITweener tween)
    {
        // Set by whichever card's scale tween finishes first; the coroutine polls this flag and
        // resets it before the next flip.
        m_bFlipInOver = true;
    }

    // 第一次翻牌动画
    // lotteryList - 当前不同类型抽奖怪的objectGame对象
    void FlipCardsIn(Dictionary<int, GameObject> lotteryList)
    {
        foreach( GameObject lottery in lotteryList.Values )
        {
            // Scaling x to 0 over 0.1s turns the card edge-on, the midpoint of the flip, where its
            // face can be swapped before it opens again.
            TweenScale tweenScale = TweenScale.Begin(lottery, 0.1f, new Vector3(0f, 1f, 1f));
            tweenScale.onFinished = OnFlipInFinished;
        }
    }

    // 翻过去之后设置翻到背面，然后翻回来
    // lotteryList - 当前不同类型抽奖怪的objectGame对象
    void FlipCardsOut_Back(Dictionary<int, GameObject> lotteryList)
    {
        foreach (GameObject lottery in lotteryList.Values)
        {
            ItemLotteryData data = lottery.GetComponent<ItemLotteryData>();
            // The back is shown while the card is edge-on, and then x is scaled back to 1 so the
            // card opens showing its back.
            data.ShowItemBack();
            TweenScale.Begin(lottery, 0.1f, new Vector3(1f, 1f, 1f));
        }
    }

    // 翻过去之后设置显示结果，然后翻回来
    // lotteryList - 当前不同类型抽奖怪的objectGame对象
    // resDrawLotteryPara - 这局抽到的内容
    void FlipCardsOut_ShowResult(Dictionary<int, GameObject> lotteryList, Protocol.CSResDrawLotteryPara resDrawLotteryPara)
    {
        int iIndex = 0;
        int iLotteryNum = resDrawLotteryPara.bAwardNum;
        foreach (GameObject o in lotteryList.Values)
        {
            // Awards are matched to cards by their position in the order Values yields them: with
            // bAwardNum 2, the first two cards show astAwardInfo[0] and [1], and every later card
            // is deactivated.
            if (iIndex < iLotteryNum)
            {
                Protocol.AwardInfo awardInfo = resDrawLotteryPara.astAwardInfo[iIndex];
                ItemLotteryData data = o.GetComponent<ItemLotteryData>();
                data.ShowItemFront();
                data.FillAwardResultItem(awardInfo);
                TweenScale.Begin(o, 0.1f, new Vector3(1f, 1f, 1f));
            }
            else
            {
                o.SetActiveRecursively(false);
            }
            iIndex++;
        }
    }

    void AllGoto(Dictionary<int, GameObject> lotteryList, Vector3 willGoPos)
    {
        foreach (GameObject lottery in lotteryList.Values)
        {
            ItemLotteryData data = lottery.GetComponent<ItemLotteryData>();
            // The current position is stored on the card before it moves so AllGoBack can return
            // it there, which means AllGoto must run first.
            data.m_storedPos = lottery.transform.localPosition;
            // Every card tweens to the same point over 0.3s, so they end up stacked.
            TweenPosition tweenPos = TweenPosition.Begin(lottery, 0.3f, willGoPos);
            tweenPos.method = UITweener.Method.EaseInOut;
        }
    }
    void AllGoBack(Dictionary<int, GameObject> lotteryList)
    {
        foreach (GameObject lottery in lotteryList.Values)
        {
            ItemLotteryData data = lottery.GetComponent<ItemLotteryData>();
            Vector3 goBackPos = data.m_storedPos;
            TweenPosition tweenPos = TweenPosition.Begin(lottery, 0.3f, goBackPos);
            tweenPos.method = UITweener.Method.EaseInOut;
        }
    }

    /// <summary>
    /// [1] 回归抽奖版面中央
    /// </summary>
    /// <param name="lotteryList"></param>
    /// <param name="iResultNum"></param>
    void AllGoAroundCenter(Dictionary<int, GameObject> lotteryList, int iResultNum)
    {
        int iIndex = 0;
        Vector3 willGoPos = m_vecCenterPos;
        // Shifts the start left by half the row width. Example: centre x 0, width 100 and 3
        // results give a start of -150 and targets of -150, -50 and 50; cards at index 3 or later
        // are not moved.
        willGoPos.x -= ( m_fLotteryWidth*iResultNum*0.5f);
        foreach (GameObject lottery in lotteryList.Values)
        {
            if ( iIndex < iResultNum)
            {
                Vector3 newTargetPos = willGoPos;
                newTargetPos.x += ( m_fLotteryWidth*iIndex);

                TweenPosition tweenPos = TweenPosition.Begin(lottery, 0.3f, newTargetPos);
                tweenPos.method = UITweener.Method.EaseInOut;
            }
            iIndex++;
        }
    }

    void HideRearNoUse(Dictionary<int, GameObject> lotteryList, Protocol.CSResDrawLotteryPara resDrawLotteryPara)
    {
        int iIndex = 0;
        int iLotteryNum = resDrawLotteryPara.bAwardNum;
        foreach (GameObject o in lotteryList.Values)
        {
            if (iIndex < iLotteryNum)
            {
                iIndex++;
                continue;
            }
            // Cards past the first bAwardNum in enumeration order are deactivated, and the earlier
            // ones are left as they are.
            o.SetActiveRecursively(false);
            iIndex++;
        }
    }

    private bool m_bFlipInOver = false;

    public int m_iFixPosAwardNum = 5;

    /// <summary>
    /// [1] 用于回归抽奖版面中央之用的
    /// </summary>
    public Vector3 m_vecCenterPos;
    public float m_fLotteryWidth;
    public GameObject m_objClipPanel;

    /// <summary>抽奖协程</summary>
    IEnumerator XCPlayLotteryItemsEff(Dictionary<int, GameObject> lotteryList, Protocol.CSResDrawLotteryPara resDrawLotteryPara)
    {
        // init
        ClipPanelInitPos inst = this.GetComponent<ClipPanelInitPos>();
        // Requires a ClipPanelInitPos component on the same GameObject.
        inst.SetClipPanelInit();

        MenuComponent<MenuLottery>.Instance.CheckDragTips(-1);

        FlipCardsIn(lotteryList);
        // If lotteryList is empty, no tween exists to set the flag, so this loop keeps waiting.
        while (!m_bFlipInOver)
        {
            yield return 0;
        }
        m_bFlipInOver = false;

        FlipCardsOut_Back(lotteryList);
        yield return new WaitForSeconds(0.2f);

        Vector3 willGoPos = m_vecCenterPos;
        // Gathers all cards at a point half a card width left of the centre.
        willGoPos.x -= m_fLotteryWidth * 0.5f;
        AllGoto( lotteryList, willGoPos );

        int iLotteryResultNum = resDrawLotteryPara.bAwardNum;
        // When there are more awards than cards, a popup is shown and the coroutine then yields
        // every frame, so no step below it runs.
        if( iLotteryResultNum > lotteryList.Count)
        {
            MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, "Error:iLotteryResultNum > lotteryList.Count");
            while (true)
            {
                yield return 0;
            }
        }

        // This 0.2s wait ends before the 0.3s gather tween does, which leaves 0.1s in which the
        // tween and the draw effect run together.
        yield return new WaitForSeconds(0.2f);

        // 出奖的特效播放更上面的移动到位需要有一个重合时段
        MenuComponent<MenuLottery>.Instance.PlayDrawEff(true);
        yield return new WaitForSeconds(1.2f);
        MenuComponent<MenuLottery>.Instance.PlayDrawEff(false);

        HideRearNoUse(lotteryList, resDrawLotteryPara);

        // 这里可以配置阈值：超过4个奖励，则开始回归中央
        if (resDrawLotteryPara.bAwardNum >= m_iFixPosAwardNum)
        {
            AllGoBack(lotteryList);
            MenuComponent<MenuLottery>.Instance.ForbidMoveItems(false);
        }
        else
        {
            // in this proc, will second flip here
            AllGoAroundCenter(lotteryList, resDrawLotteryPara.bAwardNum);
            MenuComponent<MenuLottery>.Instance.ForbidMoveItems(true);
        }
        yield return new WaitForSeconds(0.5f); // coz TweenProc, need wait a while then FlipCardsIn(lotteryList);

        MenuComponent<MenuLottery>.Instance.SwitchLotteryPanelState(MenuLottery.ELotteryPanelState.ELS_AfterDraw);

        // The second flip reveals the results and uses the same flag handshake as the first.
        FlipCardsIn(lotteryList);
        while (!m_bFlipInOver)
        {
            yield return 0;
        }
        m_bFlipInOver = false;

        FlipCardsOut_ShowResult(lotteryList, resDrawLotteryPara);

        // Drag tips are refreshed with the award count here, after being given -1 when the
        // sequence started.
        MenuComponent<MenuLottery>.Instance.CheckDragTips(resDrawLotteryPara.bAwardNum);

        MenuComponent<MenuLottery>.Instance.OnEndShowResult();
    }
}
