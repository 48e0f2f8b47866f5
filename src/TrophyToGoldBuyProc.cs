/*
 * Asks a list of gold-buy rules about a car and acts on the first rule that applies; the
 * constructor adds GameCountUnlock as the only rule.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class TrophyToGoldBuyProc
{
    List<TrophyToGoldBuy.BaseProc> m_Trophy2GoldBuyProcs = new List<TrophyToGoldBuy.BaseProc>();

    public TrophyToGoldBuyProc()
    {
        m_Trophy2GoldBuyProcs.Add(new TrophyToGoldBuy.GameCountUnlock());
    }

    public void IsGoldBuy(uint carID, ref bool bGoldBuy)
    {
        int iSize = m_Trophy2GoldBuyProcs.Count;
        for (int i = 0; i < iSize; i++)
        {
            TrophyToGoldBuy.BaseProc baseProc = m_Trophy2GoldBuyProcs[i];

            bool isGoldBuy = baseProc.ConditionOK(carID);

            if (isGoldBuy)
            {
                // bGoldBuy is only ever set to true, so the caller must initialise it; the first
                // rule that passes ends the search.
                bGoldBuy = true;
                break;
            }
        }
    }

    public void GoldPromptProc(uint carID, UILabel payGoldPrompt, ref bool bIsShowPayGoldPrompt)
    {
        int iSize = m_Trophy2GoldBuyProcs.Count;
        for (int i = 0; i < iSize; i++)
        {
            TrophyToGoldBuy.BaseProc baseProc = m_Trophy2GoldBuyProcs[i];

            bool bNeed = baseProc.NeedTrophyNotify(carID);

            if (bNeed)
            {
                // The first rule that needs a notice writes its text to the label and sets the
                // flag; if no rule does, both are left unchanged.
                payGoldPrompt.text = baseProc.GetPrompTxt(carID);
                bIsShowPayGoldPrompt = true;
                break;
            }
        }
    }
}
