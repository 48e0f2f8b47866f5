/*
 * Lists the player's prix match records from MenuPlayerInfo.m_PlayerInfo, under the current medal
 * class and honour value. RebuildWidget destroys the previous rows and hides the tips object when
 * at least one record exists. It then instantiates one ItemHonor row per record, showing the name,
 * best score, podium counts and a flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPrixHonor : MenuComponent<MenuPrixHonor>
{
	public UIGrid m_Grid;
	public UISprite m_MedalClass;
	public UILabel m_HonorNum;//当前荣誉值
	
	public GameObject m_Tips;
	List<GameObject> m_ItemList = new List<GameObject>();
	public override void RebuildWidget()
	{
		m_MedalClass.spriteName = "Medal_Class" + MenuPlayerInfo.m_PlayerInfo.bMatchHonorTitleID.ToString();
		m_HonorNum.text = ssUtil.FmtNum(MenuPlayerInfo.m_PlayerInfo.dwMatchHonor);
		// Old rows are unparented before Destroy, which takes effect only at frame end, so
		// m_Grid.Reposition does not lay them out.
		foreach(GameObject go in m_ItemList)
		{
			if(go) go.transform.parent = null;
			GameObject.Destroy(go);
		}
		m_ItemList.Clear();
		
		Protocol.PlayerMatchRecordArray sMatchRecordArray = MenuPlayerInfo.m_PlayerInfo.stPlayerMatchRecordArray;
		if(sMatchRecordArray.bNum>0)
		{
			m_Tips.SetActiveRecursively(false);
		}
		for(int i=0; i<sMatchRecordArray.bNum; ++i)
		{
			GameObject obj = (GameObject)Instantiate(Resources.Load("UI/Prix/ItemHonor")); 
			obj.name = i.ToString();
			obj.transform.parent = m_Grid.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = Vector3.zero;
			// Set the UIButtonMessage.target to this Window.
			UIButtonMessage[] buttonMessages = obj.GetComponentsInChildren<UIButtonMessage>();
			// Points the row's button messages at this menu so clicks on a row are handled here.
			foreach(UIButtonMessage bm in buttonMessages) bm.target = gameObject;
			m_ItemList.Add(obj);
			//赛车名称
			UILabel LabelName = obj.transform.Find("Name").GetComponent<UILabel>();
			//冠军数
            UILabel LabelRank1 = obj.transform.Find("Crown/0").GetComponent<UILabel>();
			//亚军数
            UILabel LabelRank2 = obj.transform.Find("Crown/1").GetComponent<UILabel>();
			//季军数
            UILabel LabelRank3 = obj.transform.Find("Crown/2").GetComponent<UILabel>();
            //赛事记录
            UILabel LabelHis1 = obj.transform.Find("His1").GetComponent<UILabel>();
			
			Protocol.PlayerMatchRecord sMatch = sMatchRecordArray.astMatchRecord[i];
			LabelName.text = Localization.instance.Get("MatchName_"+sMatch.dwMatchID.ToString());
			LabelHis1.text = string.Format(Localization.instance.Get("PrixHonerBestScore"),ssUtil.FmtNum(sMatch.dwBestScore));
			LabelRank1.text = sMatch.dwRank1Count.ToString();
			LabelRank2.text = sMatch.dwRank2Count.ToString();
			LabelRank3.text = sMatch.dwRank3Count.ToString();
			// The flag comes from the last decimal digit of dwMatchID: digits 1 to 3 are used
			// directly, and anything else falls back to flag 100. Example: match 2013 gives
			// PrixFlag3, match 2015 gives PrixFlag100. The flag is a child of the row and is
			// destroyed with it.
			uint iconid = sMatch.dwMatchID % 10;
			if(iconid == 0 || iconid>3)
			{
				iconid = 100;
			}
			GameObject MatchFlag = (GameObject)Instantiate(Resources.Load("UI/Prix/PrixFlag"+iconid.ToString()));
			MatchFlag.transform.parent = obj.transform.Find("FlagRoot");
			MatchFlag.transform.localPosition = Vector3.zero;
			MatchFlag.transform.localScale = Vector3.one;	
		}
		m_Grid.Reposition();
	}
}
