/*
 * Shows one racer's level, description and current skill values on a power-up screen, previews
 * what the next level adds, and sends an upgrade request for that racer. SetRacerID must be called
 * before RebuildWidget. RebuildWidget looks up the racer's runtime info, or builds a default
 * level-1 racer with zero skill values if none exists, and passes it to _FillData. _FillData
 * writes the portal labels, fills the current-skill labels and bars through _SetCurSkillVals, and
 * fills the next-level rows through _SetNextStrAndVal and _SetNextStrAndValEx. The static
 * fromState records which garage state opened the screen, so OnBackHome can return there.
 */
using UnityEngine;
using System;
using Protocol;

public class MenuPowerUp : MenuComponent<MenuPowerUp> 
{
    /// <summary>
    /// Racer whose data is shown and whose skill upgrade is requested; it is set only through
    /// SetRacerID.
    /// </summary>
    UInt32 m_iRacerID;

    public GameObject m_objPortal;
    public GameObject m_objSkill;
    public GameObject m_objNextSkill;
    public GameObject m_objNextLevelTip;
    public GameObject m_objMaxLevelTip;


    /// <summary>
    /// Garage state that OnBackHome returns to. It is static so callers can set it through
    /// SetFromState before the menu is shown.
    /// </summary>
    static ViewGarage.UIState fromState = ViewGarage.UIState.STATE_NULL;

    public static void SetFromState(ViewGarage.UIState state)
    {
        fromState = state;
    }

    public void OnBackHome()
    {
        ViewGarage.Instance.SetUIState(fromState);
        // After returning, fromState is reset to HOME, so a later opening that skips SetFromState
        // goes back to the home state.
        fromState = ViewGarage.UIState.HOME;
    }

    public void OnUpgrade(GameObject sender)
    {
        // This only sends the request for the stored racer; the labels are not refreshed here.
        ssPlayerInfo.Instance.ReqUpgradeRacerSkill(this.m_iRacerID);
    }

    public void SetRacerID(UInt32 iRacerID)
    {
        this.m_iRacerID = iRacerID;
    }


    /// <summary>
    /// Writes a name and a value into the child NextSkill&lt;index&gt; of m_objNextSkill; _FillData
    /// uses indices 0 to 2.
    /// </summary>
    void _SetNextStrAndValEx(int iWidgetIndex, string strSkillName, string strSkillVal)
    {
        //被升级的技能
        Transform tfNextSkillGO = this.m_objNextSkill.transform.FindChild("NextSkill" + iWidgetIndex.ToString());
        tfNextSkillGO.FindChild("SkillName").GetComponent<UILabel>().text = strSkillName;
        tfNextSkillGO.FindChild("SkillVal").GetComponent<UILabel>().text = strSkillVal;
    }

    /// <summary>
    /// Shows the value a skill will have after the next level: the current iPara1 plus iNextAddVal,
    /// put through a localized pattern. With isSec the sum is divided by 1000, e.g. 2000 + 500
    /// shows 2.5. Skill types 5 and 6 are divided by 10, e.g. 120 + 30 shows 15. Any other type
    /// shows the raw sum.
    /// </summary>
    void _SetNextStrAndVal(int iCurUsedWidget, Protocol.RacerInfo thisRacerInfo, int iSkillType,
        int iNextAddVal, string strLocKeyDesc, bool isSec = false)
    {
        RacerSkillInfo thisSkill = thisRacerInfo.astRacerSkillInfo[iSkillType];

        if (isSec)
        {
            string PERCENT_FORMAT = "RacerLevel_SecDes";
            this._SetNextStrAndValEx(iCurUsedWidget,
                Localization.instance.Get(strLocKeyDesc),
                string.Format(Localization.instance.Get(PERCENT_FORMAT),
                (thisSkill.iPara1 + iNextAddVal) / 1000.0));
        }
        else
        {

            string PERCENT_FORMAT = "RacerLevel_PercentDes";
            int iCurVal = thisSkill.iPara1 + iNextAddVal;

            if (iSkillType == 5 || iSkillType == 6)
            {
                this._SetNextStrAndValEx(iCurUsedWidget,
                Localization.instance.Get(strLocKeyDesc),
                string.Format(Localization.instance.Get(PERCENT_FORMAT),
                iCurVal / 10.0));
            }
            else
            {
                this._SetNextStrAndValEx(iCurUsedWidget,
                Localization.instance.Get(strLocKeyDesc),
                string.Format(Localization.instance.Get(PERCENT_FORMAT),
                iCurVal));
            }

        }
        

    }

    /// <summary>
    /// Puts a skill's current iPara1 into the label objValName and sets the fill of objProgName/Bar
    /// to iPara1 over the racer's level maximum for that skill, e.g. 300 of 1200 fills a quarter.
    /// With isSec the label shows iPara1 divided by 1000; otherwise it shows the raw value.
    /// </summary>
    void _SetCurSkillVals(Protocol.RacerInfo thisRacerInfo, Protocol.ENMRACERSKILLTYPE skillType,string objValName,string objProgName,bool isSec = false)
    {

        int iLevelMaxVal = ssGame.Instance.m_PlayerProfile.CalcRacerLevelMaxVal(thisRacerInfo.dwID, (int)skillType);
        Protocol.RacerSkillInfo thisSkillInfo = thisRacerInfo.astRacerSkillInfo[(int)skillType];

        string PERCENT_FORMAT;
        if (isSec == true)
        {
            PERCENT_FORMAT = "RacerLevel_SecDes";
            this.m_objSkill.transform.FindChild(objValName).GetComponent<UILabel>().text = string.Format(Localization.instance.Get(PERCENT_FORMAT), thisSkillInfo.iPara1 / 1000.0);
        }
        else
        {
            PERCENT_FORMAT = "RacerLevel_PercentDes";
            this.m_objSkill.transform.FindChild(objValName).GetComponent<UILabel>().text = string.Format(Localization.instance.Get(PERCENT_FORMAT), thisSkillInfo.iPara1);
        }

      
        this.m_objSkill.transform.FindChild(objProgName).FindChild("Bar").GetComponent<UIFilledSprite>().fillAmount = ((float)thisSkillInfo.iPara1 / (float)iLevelMaxVal);       
    
    }

    void _FillData(Protocol.RacerInfo thisRacerInfo)
    {
        //Portal的信息
        m_objPortal.transform.FindChild("LvVal").GetComponent<UILabel>().text = (thisRacerInfo.bLevel - 1).ToString();
        String szName = ssUtil.GetRacerName((int)thisRacerInfo.dwID);
        m_objPortal.transform.FindChild("NameStr").GetComponent<UILabel>().text = szName;
        m_objPortal.transform.FindChild("PortalPic").GetComponent<UISprite>().spriteName = thisRacerInfo.dwID.ToString();

        // The description defaults to the commodity text. In GM_DF mode it is replaced only when
        // the racer has exactly one DF skill.
        String szShowStr = ssUtil.GetCommodityDesc((int)thisRacerInfo.dwID);
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF)
        {
            byte bCnt = 0;
            Protocol.RacerDFSkillInfo[] astDFSkillInfo = ssRacerInfo.GetDFRacerSkill(thisRacerInfo.dwID, ref bCnt);
            if (bCnt == 1)
            {
                szShowStr = ssRacerInfo.GetDFRacerSkillDesc(astDFSkillInfo[0]);
            }
        }

        
        m_objPortal.transform.FindChild("ShowStr").GetComponent<UILabel>().text = szShowStr;

        //技能的信息
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_SUPER_JET_EXTRA_TIME, "DapenVal", "DapenProgres", true);
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_MAGNET_EXTRA_TIME, "CitieVal", "CitieProgres", true);
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_ENERGY_BOMB_BONUS_SCORE_RATIO, "ChongjiboVal", "ChongjiboProgres");
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_SHOOT_BONUS_SCORE_RATIO, "ShejiVal", "ShejiProgres");
        _SetCurSkillVals(thisRacerInfo, ENMRACERSKILLTYPE.ERST_INVISIBLE_EXTRA_TIME, "YinshenVal", "YinshenProgres", true);


        // Score and experience bonuses have no progress bar here. Their values are divided by 10
        // before formatting, e.g. 85 shows as 8.5.
        string PERCENT_FORMAT = "RacerLevel_PercentDes";
        RacerSkillInfo thisSkillInfoA = thisRacerInfo.astRacerSkillInfo[(int)ENMRACERSKILLTYPE.ERST_ADD_SCORE_BONUS_RATIO];
        this.m_objSkill.transform.FindChild("ScoreVal").GetComponent<UILabel>().text = string.Format(Localization.instance.Get(PERCENT_FORMAT), thisSkillInfoA.iPara1 / 10.0);

        PERCENT_FORMAT = "RacerLevel_PercentDes";
        RacerSkillInfo thisSkillInfoB = thisRacerInfo.astRacerSkillInfo[(int)ENMRACERSKILLTYPE.ERST_ADD_EXP_BONUS_RATIO];
        this.m_objSkill.transform.FindChild("ExpVal").GetComponent<UILabel>().text = string.Format(Localization.instance.Get(PERCENT_FORMAT), thisSkillInfoB.iPara1 / 10.0);
        //end 技能的信息


        SSRes.RacerLevel thisRacerLevelCfg = ssGame.Instance.m_PlayerProfile.GetRacerLevelInfo(thisRacerInfo.dwID, (byte)(thisRacerInfo.bLevel + 1));
        // A null config for level bLevel+1 means there is no next level. In that case all three
        // rows are cleared, then the first two show the score and experience labels with the MAX
        // text.
        if (thisRacerLevelCfg == null)
        {
            int iCurWidget = 0;
            this._SetNextStrAndValEx(iCurWidget++, string.Empty, string.Empty);
            this._SetNextStrAndValEx(iCurWidget++, string.Empty, string.Empty);
            this._SetNextStrAndValEx(iCurWidget++, string.Empty, string.Empty);

            //没有下一级，跳过UI
            iCurWidget = 0;
            this._SetNextStrAndValEx(iCurWidget++,
                Localization.instance.Get("RacerLevel_ScoreBonus"),
                Localization.instance.Get("RacerLevel_MAX"));

            this._SetNextStrAndValEx(iCurWidget++,
                Localization.instance.Get("RacerLevel_ExpBonus"),
                Localization.instance.Get("RacerLevel_MAX"));
        }
        else
        {

            // All three rows are cleared first so that rows left over from a previous racer or
            // level do not remain when fewer bonuses apply.
            int iCurWidget = 0;
            this._SetNextStrAndValEx(iCurWidget++, string.Empty, string.Empty);
            this._SetNextStrAndValEx(iCurWidget++, string.Empty, string.Empty);
            this._SetNextStrAndValEx(iCurWidget++, string.Empty, string.Empty);

            iCurWidget = 0;

            // Each bonus with a positive increase takes the next free row in this fixed order, so
            // which rows are used depends on how many increases are positive.
            if (thisRacerLevelCfg.iAddScoreBonusRatio > 0)
                this._SetNextStrAndVal(iCurWidget++, thisRacerInfo, (int)Protocol.ENMRACERSKILLTYPE.ERST_ADD_SCORE_BONUS_RATIO, thisRacerLevelCfg.iAddScoreBonusRatio, "RacerLevel_ScoreBonus");

            if (thisRacerLevelCfg.iAddExpBonusRatio > 0)
                this._SetNextStrAndVal(iCurWidget++, thisRacerInfo, (int)Protocol.ENMRACERSKILLTYPE.ERST_ADD_EXP_BONUS_RATIO, thisRacerLevelCfg.iAddExpBonusRatio, "RacerLevel_ExpBonus");

            if (thisRacerLevelCfg.iAddEnergyBombBonusScoreRatio > 0)
                this._SetNextStrAndVal(iCurWidget++, thisRacerInfo, (int)Protocol.ENMRACERSKILLTYPE.ERST_ENERGY_BOMB_BONUS_SCORE_RATIO, thisRacerLevelCfg.iAddEnergyBombBonusScoreRatio, "RacerLevel_BombBonusScore");

            if (thisRacerLevelCfg.iAddInvisibleExtraTime > 0)
                this._SetNextStrAndVal(iCurWidget++, thisRacerInfo, (int)Protocol.ENMRACERSKILLTYPE.ERST_INVISIBLE_EXTRA_TIME, thisRacerLevelCfg.iAddInvisibleExtraTime, "RacerLevel_InvisibleTime",true);

            if (thisRacerLevelCfg.iAddMagnetExtraTime > 0)
                this._SetNextStrAndVal(iCurWidget++, thisRacerInfo, (int)Protocol.ENMRACERSKILLTYPE.ERST_MAGNET_EXTRA_TIME, thisRacerLevelCfg.iAddMagnetExtraTime, "RacerLevel_MagnetTime", true);

            if (thisRacerLevelCfg.iAddShootBonusScoreRatio > 0)
                this._SetNextStrAndVal(iCurWidget++, thisRacerInfo, (int)Protocol.ENMRACERSKILLTYPE.ERST_SHOOT_BONUS_SCORE_RATIO, thisRacerLevelCfg.iAddShootBonusScoreRatio, "RacerLevel_ShootBonus");

            if (thisRacerLevelCfg.iAddSuperJetExtraTime > 0)
                this._SetNextStrAndVal(iCurWidget++, thisRacerInfo, (int)Protocol.ENMRACERSKILLTYPE.ERST_SUPER_JET_EXTRA_TIME, thisRacerLevelCfg.iAddSuperJetExtraTime, "RacerLevel_SuperJet",true);
        }
        //end获取下一等级的技能信息

       

        //是否处在最大等级
        if (thisRacerLevelCfg != null)
        {
            // When a next level exists, the next-level tip is shown and the upgrade button's label
            // gets dwUpgradeGold formatted by ssUtil.FmtNum.
            this.m_objNextLevelTip.SetActiveRecursively(true);
            this.m_objMaxLevelTip.SetActiveRecursively(false);

            //升级按钮以及相关信息
            uint iLvPrice = thisRacerLevelCfg.dwUpgradeGold;
            this.m_objNextSkill.transform.FindChild("ButtonUpgrade").FindChild("LabelVal").GetComponent<UILabel>().text = ssUtil.FmtNum(iLvPrice);    
        }
        else
        {
            // At the maximum level, the max tip replaces the next-level tip and the upgrade button
            // is hidden.
            this.m_objNextLevelTip.SetActiveRecursively(false);
            this.m_objMaxLevelTip.SetActiveRecursively(true);

            this.m_objNextSkill.transform.FindChild("ButtonUpgrade").gameObject.SetActiveRecursively(false);

        }


    }

    public override void RebuildWidget()
    {
        //获取当前车的信息
        Protocol.RacerInfo thisRacerInfo = ssPlayerInfo.Instance.GetRacerRTInfo(m_iRacerID);
        // Without runtime info, a default racer is shown at level 1, with every skill at level 1
        // and iPara1 0. All bars are then empty, and the next-level preview comes from the level-2
        // config.
        if (thisRacerInfo == null)
        {
            Protocol.RacerInfo szRacerInfo = new Protocol.RacerInfo();
            szRacerInfo.dwID = m_iRacerID;
            szRacerInfo.bLevel = 1;

            for (int i = 0; i < szRacerInfo.astRacerSkillInfo.Length; i++)
            {
                szRacerInfo.astRacerSkillInfo[i].bID = (byte)i;
                szRacerInfo.astRacerSkillInfo[i].bLevel = 1;
                szRacerInfo.astRacerSkillInfo[i].iPara1 = 0;
            }
            _FillData(szRacerInfo);
        }
        else
        {
            _FillData(thisRacerInfo); 
        }       

    }
}
