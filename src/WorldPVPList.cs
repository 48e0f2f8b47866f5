/*
 * Builds the world PVP history list from the cached result mails: each mail whose PVP match info
 * type is 0 becomes a newly instantiated row showing the rival's name, portrait, car icon and
 * class, the score and two award values. Rows are destroyed and recreated on every RebuildWidget,
 * and the tips object is hidden once at least one row exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldPVPList : MenuComponent<WorldPVPList>
{
    public UIGrid m_Grid = null;
    public UIPanel m_Panel = null;
    public GameObject m_Tips = null;

    List<GameObject> m_ItemList = new List<GameObject>();
    public override void RebuildWidget()
    {
        // 清除已有列表
        for (int i = 0; i < m_ItemList.Count; ++i )
        {
            // Detaching before the deferred Destroy keeps old rows out of the Reposition done
            // later in this call.
            m_ItemList[i].transform.parent = null;
            Destroy(m_ItemList[i]);
        }
        m_ItemList.Clear();

        foreach (var v in ssWorldPVPData.m_WorldPVPResultCache)
        {
            Protocol.MailInfo mailInfo = v.Value;
            // Only type 0 mails are listed here; WorldPVPRoom.ToWorldPVPList separately collects
            // type 2 mails.
            if (mailInfo.stContent.stData.stPVPMatchMailInfo.bType == 0)
            {
                Protocol.PVPMatchMailMyResultInfo matchInfo = mailInfo.stContent.stData.stPVPMatchMailInfo.stInfo.stMyResultInfo;
                // Packs dwMajor into the high 32 bits and dwMinor into the low 32; major 1 and
                // minor 5 give 4294967301, which becomes the row's name.
                ulong mailID = ((ulong)mailInfo.stHead.stVersion.dwMajor << 32 | mailInfo.stHead.stVersion.dwMinor);

                GameObject DisplayItem = Instantiate(Resources.Load("UI/PVP/ItemWorldPVPHis")) as GameObject;
                DisplayItem.name = mailID.ToString();
                DisplayItem.transform.parent = m_Grid.transform;
                DisplayItem.transform.localScale = Vector3.one;
                DisplayItem.transform.localPosition = Vector3.zero;

                // 监听所有UIButtonMessage按钮点击
                UIButtonMessage[] uiButtonMessageArray = DisplayItem.GetComponentsInChildren<UIButtonMessage>();
                // Sends every button click in the row to this component.
                foreach (UIButtonMessage uiButtonMessage in uiButtonMessageArray)
                {
                    uiButtonMessage.target = gameObject;
                }

                m_ItemList.Add(DisplayItem);

                UILabel nameLabel = DisplayItem.transform.Find("Name").GetComponent<UILabel>();
                UILabel scoreLabel = DisplayItem.transform.Find("Score").GetComponent<UILabel>();
                UILabel awardLabel = DisplayItem.transform.Find("Award").GetComponent<UILabel>();
                UILabel award2Label = DisplayItem.transform.Find("Award2").GetComponent<UILabel>();
                UISprite carIcon = DisplayItem.transform.Find("CarIcon").GetComponent<UISprite>();
                UISprite carClass = DisplayItem.transform.Find("Class").GetComponent<UISprite>();
                GameObject gold = DisplayItem.transform.Find("Gold").gameObject;
                GameObject diamond = DisplayItem.transform.Find("Diamond").gameObject;
                UITexture headIcon = DisplayItem.transform.Find("Portrait").GetComponent<UITexture>();

                ssNetTextureMgr.Instance.GetPortraitByID(matchInfo.stRivalInfo.dwUID, ref headIcon, true);

                nameLabel.text = StringUtility.UTF8BytesToString(ref matchInfo.stRivalInfo.szName);
                scoreLabel.text = ssUtil.FmtNum(matchInfo.dwScore);
                // The first win award supplies a count through GetAwardNameAndCount; the second
                // award's item value fills Award2.
                Protocol.AwardInfo awardInfo1 = matchInfo.astWinAward[0];
                int awardCount = 0;
                string itemName = ssUtil.GetAwardNameAndCount(awardInfo1, out awardCount);
                awardLabel.text = ssUtil.FmtNum(awardCount);
                award2Label.text = ssUtil.FmtNum(matchInfo.astWinAward[1].stContent.stItemValue.iItemValue);
                // Keeps the gold icon when the first award carries gold and the diamond icon
                // otherwise.
                if (awardInfo1.stContent.dwGoldNum > 0)
                {
                    diamond.active = false;
                }
                else
                {
                    gold.active = false;
                }

                // The class sprite is "FriendClass" plus the car's rate, with an R or T inserted
                // for the two vehicle types; rate 3 on VET_RSHAPE_CAR gives "FriendClassR3".
                carIcon.spriteName = matchInfo.stRivalInfo.dwCarID.ToString();
                carIcon.MakePixelPerfect();
                // Rate and type come from the local profile's vehicle data indexed by the rival's
                // car ID.
                sbyte carLevelNumber = ssGame.Instance.m_PlayerProfile.m_VehicleData[matchInfo.stRivalInfo.dwCarID].chRate;
                Protocol.VEHICLE_TYPE vehType = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[matchInfo.stRivalInfo.dwCarID].bVehicleType;
                string className = "FriendClass" + carLevelNumber;
                if (vehType == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
                {
                    className = "FriendClassR" + carLevelNumber;
                }
                else if (vehType == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
                {
                    className = "FriendClassT" + carLevelNumber;
                }
                carClass.spriteName = className;
            }            
        }

        m_Grid.Reposition();
        m_Panel.GetComponent<UIDraggablePanel>().ResetPosition();

        // The tips are only ever hidden here; with no rows they stay in whatever state they were
        // in.
        if (m_ItemList.Count > 0)
        {
            m_Tips.SetActiveRecursively(false);
        }
    }
}
