///////////////////////////////////////////////////
//  MenuLoginTotal 每日登陆奖励
///////////////////////////////////////////////////

using Protocol;
using SSRes;
using UnityEngine;

/// <summary>
/// 登陆有奖(日常)
/// </summary>
public class MenuLoginTotal : MenuComponent<MenuLoginTotal>
{
	/// <summary>
	/// One widget per day; each must have Background, Gold, money and Pickup children.
	/// </summary>
	public GameObject[] Award;
    public GameObject[] AwardMask;

    public UIAtlas m_AtlasCar;
    public UIAtlas m_AtlasRacer;
    public UIAtlas m_AtlasThing;

    private Protocol.CSResGetContinuedLoginAwardPara paraAward;

    /// <summary>
    /// Index of today's award; OnReceiveAward uses it to choose which award entry to grant locally.
    /// </summary>
    private int m_CurrentDay;

    public  override void RebuildWidget()
    {

    }

    private void SetAward( int index )
    {
        this.m_CurrentDay = index;
        int arrlen = Award.Length;
        // Only slots that have both a widget and a day entry are filled.
        for (int i = 0; i < Mathf.Min(arrlen, (int)paraAward.bDayNum); i++)
        {
            UISlicedSprite background = Award[i].transform.Find("Background").GetComponent<UISlicedSprite>();
            UISprite goldImage = Award[i].transform.Find("Gold").GetComponent<UISprite>();
            UILabel moneyLabel = Award[i].transform.Find("money").GetComponent<UILabel>();
            GameObject pickup = Award[i].transform.Find("Pickup").gameObject;

            // Past days keep whatever mask, pickup and background the prefab already has.
            if (i < index)
            {
            }
            else if (i == index)
            {
                // Today's slot loses its mask and pickup marker and gets the ShopBoard background.
                AwardMask[i].active = false;
                pickup.active = false;
                background.spriteName = "ShopBoard";
            }
            else
            {
                AwardMask[i].active = false;
                pickup.active = false;
            }

            ENMAWARDCONTENTTYPE awardType;
            THINGTYPE thingType;
            int count = 0;
            string name = ssUtil.GetAwardTypeAndCount(paraAward.astAwardInfo[i], out count, out awardType, out thingType);
            // Time-limited items show a duration instead of a count; a value of -1 shows the
            // localized "forever" text, and any other value is passed to GetExpireString.
            if (paraAward.astAwardInfo[i].stContent.stItemValue != null && paraAward.astAwardInfo[i].stContent.stItemValue.bItemType == (byte)ENMITEMTYPE.ITEMTYPE_TIME)
            {
                if (paraAward.astAwardInfo[i].stContent.stItemValue.iItemValue == -1)
                {
                    moneyLabel.text = Localization.instance.Get("forever");
                }
                else
                {
                    moneyLabel.text = ssUtil.GetExpireString(paraAward.astAwardInfo[i].stContent.stItemValue.iItemValue);
                }
            }
            else
            {
                // Every other award shows its count, for example "x" followed by the formatted
                // count.
                moneyLabel.text = "x" + ssUtil.FmtNum(count);
            }

            // When no name comes back, the icon keeps the sprite and atlas it already had.
            if (null != name)
            {
                switch (awardType)
                {
                    case ENMAWARDCONTENTTYPE.EACT_ITEM:     // 物品
                        // The atlas depends on the item's thing type, and the shrink after
                        // MakePixelPerfect is 0.9, 0.6 or 0.8. Vehicles and weapons use the car
                        // atlas at native size, and other thing types leave the icon unchanged.
                        switch (thingType)
                        {
                            case THINGTYPE.TT_VIRTUAL:
                                goldImage.atlas = m_AtlasThing;
                                goldImage.spriteName = name;
                                goldImage.MakePixelPerfect();
                                goldImage.transform.localScale = Vector3.Scale(new Vector3(0.9f, 0.9f, 1), goldImage.transform.localScale);
                                break;
                            case THINGTYPE.TT_ITEM:             // 道具(等级卡)
                                goldImage.atlas = m_AtlasThing;
                                goldImage.spriteName = name;
                                goldImage.MakePixelPerfect();
                                goldImage.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1), goldImage.transform.localScale);
                                break;
                            case THINGTYPE.TT_RACER:            // 改装件
                                goldImage.atlas = m_AtlasRacer;
                                goldImage.spriteName = name;
                                goldImage.MakePixelPerfect();
                                goldImage.transform.localScale = Vector3.Scale(new Vector3(0.8f, 0.8f, 1), goldImage.transform.localScale);
                                break;
                            case THINGTYPE.TT_VEHICLE:          // 座驾
                                goldImage.atlas = m_AtlasCar;
                                goldImage.spriteName = name;
                                goldImage.MakePixelPerfect();
                                break;
                            case THINGTYPE.TT_PLAYER_WEAPON:    // 座驾武器..
                                goldImage.atlas = m_AtlasCar;
                                goldImage.spriteName = name;
                                goldImage.MakePixelPerfect();
                                break;
                        }
                        break;
                    default:
                        goldImage.atlas = m_AtlasThing;
                        goldImage.spriteName = name;
                        goldImage.MakePixelPerfect();
                        // Non-item awards are capped at 90 units on the larger side while keeping
                        // the aspect ratio; for example a 120×80 sprite is scaled by 90/120 = 0.75
                        // to 90×60.
                        float maxSize = Mathf.Max(goldImage.transform.localScale.x, goldImage.transform.localScale.y);
                        if (maxSize > 90f)
                        {
                            goldImage.transform.localScale *= 90f / maxSize;
                        }
                        break;
                }
            }
        }
    }

    public void OnShowLoginAward( Protocol.CSResGetContinuedLoginAwardPara para )
    {
        Visable(true);
        // Must be stored before SetAward, which reads paraAward.
        paraAward = para;
        // The server's current index marks today's slot and becomes m_CurrentDay.
        SetAward(para.bCurAwardIdx);
    }

    void OnReceiveAward()
    {
		//发送领取奖励给服务器
        ssPlayerInfo.RequestGetConLoginAward();
        ssPlayerInfo.Instance.FinishCurrentTask();
        // Today's award is added locally from the cached response, without waiting for a reply to
        // the request above.
        ssMailData.AddAwardToMe(paraAward.astAwardInfo[m_CurrentDay]);
		MenuComponent<MenuTopNav>.Instance.ScrollMoney(ssPlayerInfo.Gold);

        // The panel is destroyed at once.
        Destroy(this.gameObject);
    }
}
