///////////////////////////////////////////////////
//  MenuLoginTask 登陆任务
///////////////////////////////////////////////////

using Protocol;
using UnityEngine;

/// <summary>
/// 登陆有奖(每日)
/// </summary>
public class MenuLoginTask : MenuComponent<MenuLoginTask>
{
	public DailyAwardItem[] Award;
	public UIButton receiveBtn;
    public GameObject m_FlyAnim;
    /// <summary>
    /// Shown only for red-VIP players by OnShowLoginAward.
    /// </summary>
    public GameObject m_RedVipTitle;   // 红钻登陆任务.. 标题，和平时有所不同
    public GameObject m_TitleText;
    public GameObject m_BottomNormal;  // 普通或红钻的窗口底部 ..
    public GameObject m_BottomVIP;     // VIP的窗口底部 ..
    /// <summary>
    /// Filled by OnShowLoginAward. SetAward and OnReceiveAward read it without null checks, so
    /// OnShowLoginAward must run before either of them.
    /// </summary>
    private Protocol.CSResGetAccLoginTaskInfoPara paraAward;
    public override void RebuildWidget()
    {
        // Always shows the normal bottom; nothing here enables the VIP bottom.
        m_BottomVIP.SetActiveRecursively(false);
        m_BottomNormal.SetActiveRecursively(true);
    }

	/** 设置奖品相关信息 */
	private void SetAward()
	{
		int arrlen = Award.Length;

		// 状态设置( 已领取，今日领取可领取，以后未领取 )
		DailyAwardStatus status = DailyAwardStatus.EDAS_ACCEPTED;
		// Walks from the last slot that has both a widget and a day entry down to slot 0. For
		// example, with 7 slots, bDayNum 5 and bCurAwardIdx 2, slots 0–1 become accepted, slot 2
		// becomes today's award, slots 3–4 become waiting, and slots 5–6 are left unchanged.
		for ( int i = Mathf.Min( arrlen, (int)paraAward.bDayNum ) - 1; i >= 0; --i )
		{
			if ( i < (int)paraAward.bCurAwardIdx )
			{
				status = DailyAwardStatus.EDAS_ACCEPTED;
			}
			else if ( i == (int)paraAward.bCurAwardIdx )
			{
				status = DailyAwardStatus.EDAS_TODAY_ACCEPT;
			}
			else
			{
				status = DailyAwardStatus.EDAS_WAIT_ACCEPTED;
			}
			Award[i].SetAwardStatus( status, paraAward.astDayAward[i] );
		}
		
	}
    public void OnShowLoginAward( Protocol.CSResGetAccLoginTaskInfoPara para )
    {		
		Visable( true );
		
		// 预先保存一次，避免领取时重新请求
		paraAward = para;		
        if (ssVipData.IsRedVip())
        {
            m_RedVipTitle.SetActiveRecursively(true);
            // The title sits 50 units further left when the red-VIP title is shown than when it is
            // hidden.
            m_TitleText.transform.localPosition = new Vector3( -52f, 267f, -3f );
            int num = paraAward.bQQVipGlodAward;
            // The gold amount from the response fills the localized format string.
            string showStr = string.Format(Localization.instance.Get("RedVip_LoginTaskTit"), num);
            m_RedVipTitle.transform.FindChild("showStr").GetComponent<UILabel>().text = showStr;
        }
        else
        {
            m_RedVipTitle.SetActiveRecursively(false);
            m_TitleText.transform.localPosition = new Vector3(-2f, 267f, -3f );
        }
		SetAward();
	}

	/** 点击领取 */
	void OnReceiveAward()
	{
		//发送领取奖励给服务器
        ssPlayerInfo.Instance.FinishCurrentTask();

		ENMAWARDCONTENTTYPE type = (ENMAWARDCONTENTTYPE)paraAward.stAward.bContentType;
		switch( type )
		{
		case ENMAWARDCONTENTTYPE.EACT_TIRE:
			// The response carries the new total, so the local value is replaced rather than
			// increased; the same holds for gold and exp.
			ssPlayerInfo.Tire = (int)paraAward.dwCurTotalValue;
			MenuComponent<MenuTopNav>.Refresh();
			break;
		case ENMAWARDCONTENTTYPE.EACT_GOLD:
			ssPlayerInfo.Gold = (int)paraAward.dwCurTotalValue;
			MenuComponent<MenuTopNav>.Instance.ScrollMoney(ssPlayerInfo.Gold);
			break;
		case ENMAWARDCONTENTTYPE.EACT_EXP:
			ssPlayerInfo.Exp = paraAward.dwCurTotalValue;
			break;
		// Trophy awards change no local state here.
		case ENMAWARDCONTENTTYPE.EACT_TROPHY:
			break;
		case ENMAWARDCONTENTTYPE.EACT_ITEM:
			//此处是添加道具 ..
			ssMailData.AddAwardToMe(paraAward.stAward);
			break;
		}
		
		// Destruction is delayed by 0.2 seconds, and the button is disabled in the meantime so the
		// handler can't be clicked again.
		ssUtil.SafeDestroy(gameObject, 0.2f);
		receiveBtn.isEnabled = false;
	}
}
