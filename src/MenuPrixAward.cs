/*
 * Lists the award for each rank of the match selected in ssPrixData.m_CurrentSelectedMatchID, with
 * one text item per awarded rank under m_Grid. RebuildWidget destroys the previous items each time
 * and builds nothing new while no match is selected.
 */
using UnityEngine;
using System.Collections.Generic;
using Protocol;

public class MenuPrixAward : MenuComponent<MenuPrixAward>
{
    public UIGrid m_Grid;

   
    private List<GameObject> m_ItemList = new List<GameObject>();

    
    public override void RebuildWidget()
    {
        foreach (GameObject itemInList in m_ItemList)
        {
            if (itemInList)
                itemInList.transform.parent = null;

            GameObject.Destroy(itemInList);
        }
        m_ItemList.Clear();

        // An ID of 0 means no match is selected; the old items have still been cleared above.
        if (ssPrixData.m_CurrentSelectedMatchID != 0)  
        {
            MatchInfo thisMatch = ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].stMatchInfo;
            for (int i = 0; i < thisMatch.bAwardRankNum; i++)
            {
                MatchAwardInfo thisMatchAward = thisMatch.astMatchAwardInfo[i];

                // Items are named by their zero-based rank index.
                GameObject PrefabItem = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemPrixAwardText"));
                PrefabItem.name = i.ToString();

                PrefabItem.transform.parent = m_Grid.transform;
                PrefabItem.transform.localScale = Vector3.one;
                PrefabItem.transform.localPosition = Vector3.zero;

                m_ItemList.Add(PrefabItem);

                UILabel goContent = PrefabItem.transform.Find("Label").GetComponent<UILabel>();
                UISprite goRank = PrefabItem.transform.Find("Rank").GetComponent<UISprite>();
                UILabel goText = PrefabItem.transform.Find("RankText").GetComponent<UILabel>();

                string strAward = string.Empty;
                // Awards are joined on one line, separated by spaces. Type 3 items show a
                // duration, or the forever text for -1; every other award shows its count.
                for (int j = 0; j < thisMatchAward.bAwardNum; j++)
                {
                    AwardInfo thisAward = thisMatchAward.astAwardInfo[j];
                    int iCount = 0;
                    string strAwardName = ssUtil.GetAwardNameAndCount(thisAward, out iCount);

                    if (thisAward.stContent.stItemValue != null && thisAward.stContent.stItemValue.bItemType == 3)
                    {
                        if (thisAward.stContent.stItemValue.iItemValue == -1)
                        {
                            strAward += strAwardName + "(" + Localization.instance.Get("forever") + ")   ";
                        }
                        else
                        {
                            strAward += strAwardName + "(" + ssUtil.GetTimeDesc(thisAward.stContent.stItemValue.iItemValue) + ")   ";
                        }
                    }
                    else
                    {
                        strAward += strAwardName + "  x" + iCount.ToString() + "    ";
                    }
                }

                goContent.text = strAward;

                
                // The first three ranks use sprites PrixRankA0 to PrixRankA2 and hide the text.
                // Later ranks hide the sprite and show the one-based rank, e.g. index 3 shows 4.
                if (i < 3)
                {
                    goRank.spriteName = "PrixRankA" + i.ToString();

                    goText.gameObject.active = false;
                }
                else
                {
                    goRank.gameObject.active = false;
                    goText.text = string.Format(Localization.instance.Get("PrixAwardRank"), (i + 1).ToString());
                }
            }


            m_Grid.Reposition();
        }
    }
     
    void OnPrixAward()
    {
    }                


}
