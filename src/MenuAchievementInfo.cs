/*
 * Fills the achievement detail popup from the ItemAchievement on the Achievement object, which
 * must be set before RebuildWidget runs. The level picks the description prefix, the number shown
 * in it, the background sprite and the icon sprite. Level 0 borrows the level-1 background and
 * icon.
 */
using UnityEngine;

public class MenuAchievementInfo : MenuComponent<MenuAchievementInfo>
{
    [HideInInspector]
    public GameObject Achievement;
    public UILabel m_Desc;
    public UILabel m_Title;
    public UISymmetricSprite m_IconBG;
    public UISymmetricSprite m_Icon;

    readonly string[] DescPrefix =
    {
        "AchievementDesc_None_",
        "AchievementDesc_Bronze_",
        "AchievementDesc_Silver_",
        "AchievementDesc_Gold_"
    };

    public override void RebuildWidget()
    {
        ItemAchievement item = Achievement.GetComponent<ItemAchievement>();
        SSRes.AchievementCfg cfg = ssPlayerProfile.Instance.GetAchievement(item.ID);
        // Indexed by level, so the number shown is the next goal: level 0 shows the bronze
        // threshold, level 1 (bronze) shows the silver threshold, and level 3 (gold) shows the
        // item's own value. A level above 3 is out of range for both arrays.
        uint[] thread = {cfg.dwBronceThreshold, cfg.dwSilverThreshold, cfg.dwGoldThreshold, item.Value};

        m_Desc.text = string.Format(Localization.instance.Get(DescPrefix[(int)item.Level] + item.ID), ssUtil.FmtNum(thread[(int)item.Level]));
        m_Title.text = Localization.instance.Get("AchievementTitle_" + item.ID.ToString());

        if (item.Level > 0)
        {
            m_IconBG.spriteName = "AchievementBG" + item.Level.ToString();
        }
        else
        {
            m_IconBG.spriteName = "AchievementBG1";
        }

        m_IconBG.MakeSizePerfect();

        m_Icon.spriteName = "Achievement" + item.ID.ToString();
        if (item.Level > 0)
        {
            m_Icon.spriteName = "Achievement" + item.ID.ToString() + "_" + item.Level.ToString();
        }
        else
        {
            m_Icon.spriteName = "Achievement" + item.ID.ToString() + "_1";
        }

        // Icons wider than 70 pixels in the atlas are drawn as they are; narrower ones are drawn
        // symmetric.
        if (m_Icon.sprite.outer.width > 70)
        {
            m_Icon.m_Symmetric = false;
        }
        else
        {
            m_Icon.m_Symmetric = true;
        }
        
        m_Icon.MakeSizePerfect();
    }

    void OnClose()
    {
        Visable(false);
    }
}
