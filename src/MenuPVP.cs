/*
 * Lists PVP challenges with friends as rows in a grid and routes row button clicks. RebuildWidget
 * destroys the previous rows, then creates one row from the ItemPVP2 prefab per entry in
 * ssPvpData.m_FriendChallengeList whose friend is still in the friend dictionary, naming the row
 * with that entry's index. bInfoType 0, 1 and any other value pick three layouts: a sent
 * challenge, a received one and a result. OnResult parses the clicked button's parent name back
 * into that index, then either accepts a received challenge or requests deletion of a result.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuPVP : MenuComponent<MenuPVP>
{
    /// <summary>
    /// Rows created by the last rebuild, kept so the next rebuild can destroy them before adding
    /// new ones.
    /// </summary>
    private List<GameObject> m_ItemList = new List<GameObject>();
    public UIGrid m_Grid;

    private GameObject removeItem;

    public override void RebuildWidget()
    {
        foreach (GameObject self in m_ItemList)
        {
            NGUITools.Destroy(self);
        }

        m_ItemList.Clear();
        // Loaded once per rebuild and instantiated for every shown entry.
        GameObject res = Resources.Load("UI/Normal/ItemPVP2") as GameObject;

        GameObject item = null;
        for (int i = 0; i < ssPvpData.m_FriendChallengeList.Count; i++)
        {
            Protocol.STFriendChallengeInfo data = ssPvpData.m_FriendChallengeList[i];

            uint friendUID = data.dwFriendUID;
            // Entries whose friend is missing from the friend dictionary get no row, so row names
            // may skip numbers. With entries 0, 1 and 2 and friend 1 gone, the rows are named 0
            // and 2.
            if (!ssFriendData.m_FriendList.ContainsKey(friendUID))
            {
                continue;
            }

            Protocol.PlayerVisibleBaseInfoForFriendList friend_info = ssFriendData.m_FriendList[friendUID];

            item = Instantiate(res) as GameObject;
            // The name is the index into m_FriendChallengeList, which OnResult parses back. Clicks
            // resolve to the right entry only while the list keeps the order it had at this
            // rebuild.
            item.name = (i).ToString();
            // Parenting under the grid and resetting scale and position lets m_Grid.Reposition lay
            // the rows out afterwards.
            item.transform.parent = this.m_Grid.transform;
            item.transform.localScale = Vector3.one;
            item.transform.localPosition = Vector3.zero;

            GameObject btnPVP = item.transform.FindChild("ButtonPVP").gameObject;
            GameObject vs = item.transform.FindChild("VS").gameObject;

            UITexture leftTexture = item.transform.FindChild("Left/Portrait").gameObject.GetComponent<UITexture>();
            UITexture rightTexture = item.transform.FindChild("Right/Portrait").gameObject.GetComponent<UITexture>();

            UILabel leftName = item.transform.FindChild("Left/Name").gameObject.GetComponent<UILabel>();
            UILabel rightName = item.transform.FindChild("Right/Name").gameObject.GetComponent<UILabel>();

            UILabel leftScore = item.transform.FindChild("Left/Score").gameObject.GetComponent<UILabel>();
            UILabel rightScore = item.transform.FindChild("Right/Score").gameObject.GetComponent<UILabel>();
            UILabel nonscore = item.transform.FindChild("Right/NonScore").gameObject.GetComponent<UILabel>();

            UISprite leftCombat = item.transform.FindChild("Left/CarIcon").GetComponent<UISprite>();
            UISprite rightCombat = item.transform.FindChild("Right/CarIcon").GetComponent<UISprite>();

            UISprite leftBack = item.transform.FindChild("Left/CarClass").GetComponent<UISprite>();
            UISprite rightBack = item.transform.FindChild("Right/CarClass").GetComponent<UISprite>();

            UISprite genderLeft = item.transform.FindChild("Left/Sex").GetComponent<UISprite>();
            UISprite genderRight = item.transform.FindChild("Right/Sex").GetComponent<UISprite>();

            // bInfoType 0 is a challenge the player sent. The player is on the left with their
            // score, and the friend's score is replaced by the PVPSelf text. The PVP button is
            // hidden, so this row takes no clicks.
            if (data.bInfoType == 0)
            {
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref leftTexture, false);
                ssNetTextureMgr.Instance.GetPortraitByID(friendUID, ref rightTexture, false);

                leftScore.text = ssUtil.FmtNum(data.stData.stMyData.dwScore);
                rightScore.gameObject.SetActiveRecursively(false);
                nonscore.text = Localization.instance.Get("PVPSelf");

                leftName.text = ssPlayerInfo.NickName;
                rightName.text = StringUtility.UTF8BytesToString(ref friend_info.szName);

                Protocol.GENDER gender = ssPlayerInfo.Gender;
                // Any gender value other than male or female shows the unknown icon. The same
                // mapping repeats for each side in every layout.
                if (gender == Protocol.GENDER.MALE)
                    genderLeft.spriteName = "IconMale";
                else if (gender == Protocol.GENDER.FEMALE)
                    genderLeft.spriteName = "IconFemale";
                else
                    genderLeft.spriteName = "IconUnknown";

                gender = (Protocol.GENDER)friend_info.bGender;
                if (gender == Protocol.GENDER.MALE)
                    genderRight.spriteName = "IconMale";
                else if (gender == Protocol.GENDER.FEMALE)
                    genderRight.spriteName = "IconFemale";
                else
                    genderRight.spriteName = "IconUnknown";

                // vehicle texture
                uint id = data.stData.stMyData.dwVehicleID;
                // The vehicle id doubles as the sprite name and is set only for ids found in
                // m_ThingData. MakePixelPerfect then sizes the sprite to its native pixels.
                if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(id))
                {
                    leftCombat.spriteName = id.ToString();
                    leftCombat.MakePixelPerfect();
                }

                // The class background changes only when the id is in m_VehicleData; otherwise
                // the prefab's default sprite stays.
                if (ssGame.Instance.m_PlayerProfile.m_VehicleData.ContainsKey(id))
                {
                    sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[id].chRate;
                    Protocol.VEHICLE_TYPE vehType = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[id].bVehicleType;
                    // Rate and vehicle type pick the background. Rate 3 gives FriendClass3, or
                    // FriendClassR3 for an R-shape car and FriendClassT3 for a transformer.
                    string backName = "FriendClass" + rate.ToString();
                    if (vehType == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
                    {
                        backName = "FriendClassR" + rate.ToString();
                    }
                    else if (vehType == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
                    {
                        backName = "FriendClassT" + rate.ToString();
                    }

                    leftBack.spriteName = backName;
                }
                // Only one vehicle id is read here, so the right class background is hidden and
                // the right car icon keeps its prefab sprite.
                rightBack.gameObject.SetActiveRecursively(false);
                btnPVP.SetActiveRecursively(false);
            }
            else if (data.bInfoType == 1)
            {
                // bInfoType 1 is a challenge a friend sent. The sides swap: the friend and their
                // score are on the left and the player is on the right. The PVP button stays
                // active, and OnResult uses it to accept the challenge.
                ssNetTextureMgr.Instance.GetPortraitByID(friendUID, ref leftTexture, false);
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref rightTexture, false);

                leftScore.text = ssUtil.FmtNum(data.stData.stFriendData.dwScore);
                rightScore.gameObject.SetActiveRecursively(false);

                leftName.text = StringUtility.UTF8BytesToString(ref friend_info.szName);
                rightName.text = ssPlayerInfo.NickName;

                Protocol.GENDER gender = (Protocol.GENDER)friend_info.bGender;
                if (gender == Protocol.GENDER.MALE)
                    genderLeft.spriteName = "IconMale";
                else if (gender == Protocol.GENDER.FEMALE)
                    genderLeft.spriteName = "IconFemale";
                else
                    genderLeft.spriteName = "IconUnknown";

                gender = ssPlayerInfo.Gender;
                if (gender == Protocol.GENDER.MALE)
                    genderRight.spriteName = "IconMale";
                else if (gender == Protocol.GENDER.FEMALE)
                    genderRight.spriteName = "IconFemale";
                else
                    genderRight.spriteName = "IconUnknown";

                // vehicle texture
                uint id = data.stData.stFriendData.dwVehicleID;
                if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(id))
                {
                    leftCombat.spriteName = id.ToString();
                    leftCombat.MakePixelPerfect();
                }

                if (ssGame.Instance.m_PlayerProfile.m_VehicleData.ContainsKey(id))
                {
                    sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[id].chRate;
                    Protocol.VEHICLE_TYPE vehType = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[id].bVehicleType;
                    string backName = "FriendClass" + rate.ToString();
                    if (vehType == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
                    {
                        backName = "FriendClassR" + rate.ToString();
                    }
                    else if (vehType == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
                    {
                        backName = "FriendClassT" + rate.ToString();
                    }

                    leftBack.spriteName = backName;
                }
                rightBack.gameObject.SetActiveRecursively(false);
                vs.SetActiveRecursively(false);
            }
            else
            {
                // set portrait
                ssNetTextureMgr.Instance.GetPortraitByID(ssPlayerInfo.ID, ref leftTexture, false);
                // Any other bInfoType gets the result layout, showing both portraits, scores and
                // vehicles, and the button reports the outcome. OnResult acts on these rows only
                // when bInfoType is 2.
                ssNetTextureMgr.Instance.GetPortraitByID(friendUID, ref rightTexture, false);

                // score
                leftScore.text = ssUtil.FmtNum(data.stData.stResult.stResultInfo.stMyInfo.dwScore);
                rightScore.text = ssUtil.FmtNum(data.stData.stResult.stResultInfo.stFriendInfo.dwScore);
                // With a real friend score on the right, the placeholder label is hidden.
                nonscore.gameObject.SetActiveRecursively(false);

                leftName.text = ssPlayerInfo.NickName;
                rightName.text = StringUtility.UTF8BytesToString(ref friend_info.szName);

                Protocol.GENDER gender = ssPlayerInfo.Gender;
                if (gender == Protocol.GENDER.MALE)
                    genderLeft.spriteName = "IconMale";
                else if (gender == Protocol.GENDER.FEMALE)
                    genderLeft.spriteName = "IconFemale";
                else
                    genderLeft.spriteName = "IconUnknown";

                gender = (Protocol.GENDER)friend_info.bGender;
                if (gender == Protocol.GENDER.MALE)
                    genderRight.spriteName = "IconMale";
                else if (gender == Protocol.GENDER.FEMALE)
                    genderRight.spriteName = "IconFemale";
                else
                    genderRight.spriteName = "IconUnknown";

                // vehicle texture
                {
                    // Each side's vehicle is resolved in its own block: the left one fills
                    // leftCombat and leftBack, and the right one fills rightCombat and rightBack.
                    uint id = data.stData.stResult.stResultInfo.stMyInfo.dwVehicleID;
                    if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(id))
                    {
                        leftCombat.spriteName = id.ToString();
                        leftCombat.MakePixelPerfect();
                    }

                    if (ssGame.Instance.m_PlayerProfile.m_VehicleData.ContainsKey(id))
                    {
                        sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[id].chRate;
                        Protocol.VEHICLE_TYPE vehType = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[id].bVehicleType;
                        string backName = "FriendClass" + rate.ToString();
                        if (vehType == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
                        {
                            backName = "FriendClassR" + rate.ToString();
                        }
                        else if (vehType == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
                        {
                            backName = "FriendClassT" + rate.ToString();
                        }

                        leftBack.spriteName = backName;
                    }
                }
                {
                    uint id = data.stData.stResult.stResultInfo.stFriendInfo.dwVehicleID;
                    if (ssPlayerProfile.Instance.m_ThingData.ContainsKey(id))
                    {
                        rightCombat.spriteName = id.ToString();
                        rightCombat.MakePixelPerfect();
                    }

                    if (ssGame.Instance.m_PlayerProfile.m_VehicleData.ContainsKey(id))
                    {
                        sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[id].chRate;
                        Protocol.VEHICLE_TYPE vehType = (Protocol.VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[id].bVehicleType;
                        string backName = "FriendClass" + rate.ToString();
                        if (vehType == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
                        {
                            backName = "FriendClassR" + rate.ToString();
                        }
                        else if (vehType == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
                        {
                            backName = "FriendClassT" + rate.ToString();
                        }

                        rightBack.spriteName = backName;
                    }
                }

                vs.SetActiveRecursively(false);

                // the winner / lose
                UISprite bg = item.transform.FindChild("ButtonPVP/Background").GetComponent<UISprite>();
                UILabel label = item.transform.FindChild("ButtonPVP/Label").GetComponent<UILabel>();
                bg.spriteName = "ButtonCommonYellow";
                // Only bWin equal to 1 shows PVPWinner; any other value shows PVPLoser.
                if (data.stData.stResult.stResultInfo.bWin == 1)
                {
                    label.text = Localization.instance.Get("PVPWinner");
                }
                else
                {
                    label.text = Localization.instance.Get("PVPLoser");
                }
            }

            // Routes the row button's message to this component, so its handlers here receive the
            // clicked button as sender.
            btnPVP.GetComponent<UIButtonMessage>().target = this.gameObject;
            m_ItemList.Add(item);
        }

        // Repositioning once, after all rows are added, lays them out in the grid.
        m_Grid.Reposition();
    }

    void OnResult(GameObject sender)
    {
        // sender is the row button, so its parent is the row whose name holds the challenge index
        // set in RebuildWidget.
        Protocol.STFriendChallengeInfo item = ssPvpData.m_FriendChallengeList[int.Parse(sender.transform.parent.name)];

        if (item.bInfoType == 1)
        {
            uint friendUID = item.dwFriendUID;
            // The friend is looked up again by UID; it was in the dictionary when the row was
            // built. The info is passed with the taken-challenge mode, the start mode is reset to
            // Normal, and the garage switches to its GARAGE state.
            ssPvpData.SetPvpInfo(Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE, ssFriendData.m_FriendList[friendUID]);
            ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
        else if (item.bInfoType == 2)
        {
            // Deletion is only requested here with the parsed index; this handler leaves the rows
            // unchanged.
            ssPvpData.RequestDeleteChallengeInfo(int.Parse(sender.transform.parent.name));
        }
    }

    void OnPVP(GameObject sender)
    {
    }

    /// <summary>
    /// Detaches the row before Destroy, which takes effect only at the end of the frame, so the
    /// following Reposition no longer counts it. Setting the panel's drag scale to (0, 1, 0) keeps
    /// dragging on the vertical axis.
    /// </summary>
    void DelayRemoveItem()
    {
        removeItem.transform.parent = null;
        Destroy(removeItem);
        m_Grid.Reposition();

        m_Grid.transform.parent.gameObject.GetComponent<UIDraggablePanel>().scale = new Vector3(0f, 1f, 0f);
    }

    void OnClose()
    {
        // Returns the garage view to its HOME state.
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
    }
}
