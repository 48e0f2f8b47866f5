/*
 * Fills one mail row from a MailInfo. Awake saves the prefab portrait so Init can restore it
 * before loading a friend's portrait. Init sets the sender, portrait, age text and message text.
 * It then reads only the first attachment and shows its icon plus either a count or an expiry
 * time. Init also records two flags from that attachment: m_GiftVersionError when no icon sprite
 * is found, and m_bEnergy with EnergyNum for one specific item in type 2 mails.
 */
using UnityEngine;
using Protocol;
using SSRes;

public class ItemMail : MonoBehaviour {
    public UIAtlas m_AtlasCar;                  //车图集
    public UIAtlas m_AtlasRacer;                //选手图集
    public UIAtlas m_AtlasThing;                //Thing图集
    public GameObject m_AwardRoot;              //奖励父窗口
    public GameObject m_TimeRoot;               //时间父窗口
    public UISprite m_Thing;                    //小图标
    public UISprite m_PointBG;                  //数量背景
    public UILabel m_ExprieTime;                //有效时间
    public UILabel m_Num;                       //数量
    public UILabel mailSender;                  //邮件发送者
    public UILabel sysMsgContent;               //系统消息内容
    public UILabel time;                        //时间
    public UITexture Portrait;                   //头像
    private Texture defaultPortrait;
    public Protocol.DataVersion mailVersion;         //版本号(时间)
    public Protocol.ENMMAILTYPE mailType;            //邮件类型
    public GameObject speedupPortrait;          //speedup头像
    public UISlicedSprite m_RedPointBG;        //数量红色背景图
    /// <summary>
    /// Cleared at the start of each Init and set when the first attachment gives no icon sprite.
    /// </summary>
    public bool m_GiftVersionError;
    public int EnergyNum { get; set; }
    [HideInInspector]
    public bool m_bEnergy;
    void Awake()
    {
        defaultPortrait = Portrait.mainTexture;
        m_bEnergy = false;
    }
    //邮件消息初始化
    public virtual void Init(MailInfo mail)
    {
        m_GiftVersionError = false;
        mailType = (Protocol.ENMMAILTYPE)mail.stContent.bType;
        mailVersion = mail.stHead.stVersion; 

        // Mails with sender UID 0 or content type 2 show the localized SpeedUpTeam sender and no
        // portrait; any other sender must be in ssFriendData.m_FriendList under that UID.
        if (mail.stHead.dwSrcUID == 0
            ||mail.stContent.bType == 2)
        {
            mailSender.text = Localization.instance.Get("SpeedUpTeam");
            Portrait.enabled = false;
        }
        else
        {
            // Restoring the default first keeps a reused row from showing the previous sender's
            // portrait until the new one arrives.
            Portrait.mainTexture = defaultPortrait;
            mailSender.text = StringUtility.UTF8BytesToString(ref ssFriendData.m_FriendList[mail.stHead.dwSrcUID].szName);
            ssNetTextureMgr.Instance.GetPortraitByID(mail.stHead.dwSrcUID, ref Portrait, false);
            speedupPortrait.SetActiveRecursively(false);
        }


        MailContent mailcontent = mail.stContent;
        int dayhour = 0;
        // The age text is computed from the version's major value, and this GameObject is renamed
        // to the dayhour value that the same call returns.
        time.text = ssUtil.GetTimeDescAgo(mail.stHead.stVersion.dwMajor, out dayhour); 
        base.name = dayhour.ToString();
        // System message text wins when present; otherwise energy mails get the energy text and
        // all others the heart text.
        if (null != sysMsgContent && null != mailcontent.stData.stSTSystemMsgInfo)
        {
            sysMsgContent.text = StringUtility.UTF8BytesToString(ref mailcontent.stData.stSTSystemMsgInfo.szContent);
        }
        else if (mailType == Protocol.ENMMAILTYPE.EMT_ENERGY)
        {
            sysMsgContent.text = Localization.instance.Get("MsgContent_Energy");
        }
        else
        {
            sysMsgContent.text = Localization.instance.Get("MsgContent_Heart");
        }

        // With no attachments, the award and time areas are hidden and nothing else is filled.
        if (mailcontent.bAttachAwardNum <= 0)
        {
            m_AwardRoot.SetActiveRecursively(false);
            m_TimeRoot.SetActiveRecursively(false);
            return;
        }
        else 
        {
            SSRes.THINGTYPE itemType;
            int itemCount;
            ENMAWARDCONTENTTYPE awardType;
            // Only the first attachment is read; any others are ignored for display.
            string iconSprite = ssUtil.GetAwardTypeAndCount(mail.stContent.astAttachAward[0], out itemCount, out awardType, out itemType);

            if (iconSprite != null)
            {
                switch (awardType)
                {
                    case Protocol.ENMAWARDCONTENTTYPE.EACT_ITEM:
                        // Item awards choose the atlas by thing type: virtual items and items at
                        // 0.6 scale, racers at 0.8, and vehicles and weapons on the car atlas at
                        // pixel size. Other item types keep the previous sprite.
                        switch (itemType)
                        {
                            case SSRes.THINGTYPE.TT_VIRTUAL:
                                m_Thing.atlas = m_AtlasThing;
                                m_Thing.spriteName = iconSprite;
                                m_Thing.MakePixelPerfect();
                                m_Thing.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f,1.0f), m_Thing.transform.localScale);
                                break;
                            case SSRes.THINGTYPE.TT_ITEM:
                                m_Thing.atlas = m_AtlasThing;
                                m_Thing.spriteName = iconSprite;
                                m_Thing.MakePixelPerfect();
                                m_Thing.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1.0f), m_Thing.transform.localScale);
                                break;
                            case SSRes.THINGTYPE.TT_RACER:
                                m_Thing.atlas = m_AtlasRacer;
                                m_Thing.spriteName = iconSprite;
                                m_Thing.MakePixelPerfect();
                                m_Thing.transform.localScale = Vector3.Scale(new Vector3(0.8f, 0.8f, 1.0f), m_Thing.transform.localScale);
                                break;
                            case SSRes.THINGTYPE.TT_VEHICLE:
                                m_Thing.atlas = m_AtlasCar;
                                m_Thing.spriteName = iconSprite;
                                m_Thing.MakePixelPerfect();
                                break;
                            case SSRes.THINGTYPE.TT_PLAYER_WEAPON:
                                m_Thing.atlas = m_AtlasCar;
                                m_Thing.spriteName = iconSprite;
                                m_Thing.MakePixelPerfect();
                                break;
                            default :
                                break;
                        }
                        break;
                    
                    
                    case Protocol.ENMAWARDCONTENTTYPE.EACT_EXP:
                    case Protocol.ENMAWARDCONTENTTYPE.EACT_GOLD:
                    case Protocol.ENMAWARDCONTENTTYPE.EACT_TIRE:
                    case Protocol.ENMAWARDCONTENTTYPE.EACT_TROPHY:
                    default:
                        // Non-item awards use the thing atlas; trophy and gold stay at pixel size,
                        // and all others are shrunk to 0.6.
                        m_Thing.atlas = m_AtlasThing;
                        m_Thing.spriteName = iconSprite;
                        m_Thing.MakePixelPerfect();
                        if (awardType == Protocol.ENMAWARDCONTENTTYPE.EACT_TROPHY || awardType == Protocol.ENMAWARDCONTENTTYPE.EACT_GOLD)
                        {
                            m_Thing.transform.localScale = Vector3.Scale(new Vector3(1, 1, 1), m_Thing.transform.localScale);
                        }
                        else
                        {
                            m_Thing.transform.localScale = Vector3.Scale(new Vector3(0.6f, 0.6f, 1.0f), m_Thing.transform.localScale);
                        }
                        break;
                }
            }
            else
            {
                m_GiftVersionError = true;
            }
            // Sets the energy flag and EnergyNum only for type 2 mails whose first attachment is
            // item 10000010.
            if (mail.stContent.bType == 2 && mail.stContent.astAttachAward[0].stContent.stItemValue != null && mail.stContent.astAttachAward[0].stContent.stItemValue.dwItemID == 10000010)
            {
                m_bEnergy = true;
                this.EnergyNum = itemCount;
            }
            // Type 2 mails whose attachment has bItemType 3 show an expiry instead of a count: -1
            // hides the background and stops, any other value shows its duration on a 90 by 40
            // background.
            if (mail.stContent.bType == 2 
                && mail.stContent.astAttachAward[0].stContent.stItemValue != null 
                && mail.stContent.astAttachAward[0].stContent.stItemValue.bItemType == 3)
            {
                if (mail.stContent.astAttachAward[0].stContent.stItemValue.iItemValue == -1)
                {
                    m_ExprieTime.text = string.Empty;
                    m_PointBG.gameObject.active = false;
                    return;
                }
                else
                {
                    m_ExprieTime.text = ssUtil.GetTimeDesc(mail.stContent.astAttachAward[0].stContent.stItemValue.iItemValue);
                    m_PointBG.transform.localScale = new Vector3(90, 40, 0);
                }
            }
            else if (itemCount > 0)
            {
                // The background width grows 10 per character from 30, e.g. "25" gives 50 by 40.
                m_Num.text = itemCount.ToString();
                m_PointBG.transform.localScale = new Vector3( 30 + m_Num.text.Length * 10, 40, 0);
            }
            else
            {
                // A zero count hides the count background.
                m_PointBG.gameObject.active = false;
                return;
            }
        }
    }
}
