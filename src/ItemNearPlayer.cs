/*
 * Fills one row of a nearby-player list from an LBSPlayerDetail and opens that player's profile on
 * request. Init shows the weekly best score or a no-score label, the name, portrait, gender icon,
 * rounded distance, best car icon and class, and the VIP flag. It also keeps the UID and the
 * remaining message count. Awake has to run before Init, as it caches the prefab portrait that
 * Init restores before each request. OnOrderChange relabels the rank, and OnPlayerInfo passes the
 * UID and the count to MenuPlayerInfo; ReduceSendCount lowers that count but never below zero.
 */
using UnityEngine;
using Protocol;

public class ItemNearPlayer : MonoBehaviour {
    public 	GameObject								m_VipFlag;
    public 	UITexture 								portrait;
    Texture											defaultPortrait;
    public 	UILabel 								nameLabel;
    public 	UISprite								sex;
    public 	UILabel									score;
    public 	UILabel									noScore;
    public 	UILabel 								distance;
    public	UISprite								carIcon;
    public 	UILabel									rank;
    public	Color									FriendColor;
    public	UISprite 								m_BG;
    
    uint 											id;
    int                                             remainSendMsgCount;

    void Awake()
    {
        // Cached once so every Init can put the prefab image back before a new portrait arrives.
        defaultPortrait = portrait.mainTexture;
    }

    public void Init( LBSPlayerDetail item ) {
        id = item.stPlayerVisibleBaseInfoForLbsList.dwUID;
        if( item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek > 0 ) {
            score.enabled = true;
            noScore.enabled = false;
            score.text = ssUtil.FmtNum( item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek );
        } else {
            score.enabled = false;
            noScore.enabled = true;
        }
        nameLabel.text = StringUtility.UTF8BytesToString( ref item.stPlayerVisibleBaseInfoForLbsList.szName );
        string url = StringUtility.UTF8BytesToString(ref item.stPlayerVisibleBaseInfoForLbsList.szPlayerPotraitURL);
        portrait.mainTexture = defaultPortrait;
        // Hidden first so a reused row never keeps the marker from the previous player.
        transform.FindChild("Friend").gameObject.SetActiveRecursively( false );
        // The local player and friends get their portrait by ID; the local row gets BG1, a friend
        // row BG2 plus the Friend marker.
        if( ssFriendData.m_FriendList.ContainsKey(id) || id == ssPlayerInfo.ID ) {
            ssNetTextureMgr.Instance.GetPortraitByID(id, ref portrait, false);
            if( id == ssPlayerInfo.ID ) {
                m_BG.spriteName = "InsidePanelBG1";
            } else {
                m_BG.spriteName = "InsidePanelBG2";
                transform.FindChild("Friend").gameObject.SetActiveRecursively( true );
            }
        } else {
            ssNetTextureMgr.Instance.GetPortraitByUrl( url, item.stPlayerVisibleBaseInfoForLbsList.dwUID, ref portrait, false );
        }
        
        name = item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreThisWeek.ToString();
        if( item.stPlayerVisibleBaseInfoForLbsList.bGender == 1 ) {
            sex.spriteName = "IconMale";
        } else if( item.stPlayerVisibleBaseInfoForLbsList.bGender == 2 ) {
            sex.spriteName = "IconFemale";
        } else {
            sex.spriteName = "IconUnknown";
        }
        FillDistance( item.stLBSPlayerPos.iDistance );
        // With an unknown vehicle ID the icon keeps whatever sprite it already had.
        if( ssPlayerProfile.Instance.m_ThingData.ContainsKey( item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek ) ) {
            carIcon.spriteName = item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek.ToString();
            carIcon.MakePixelPerfect();
        }

        // Like the icon lookup above, the class sprite is set only for a vehicle ID in m_VehicleData
        // (a player with no race this week has none).
        if( ssGame.Instance.m_PlayerProfile.m_VehicleData.ContainsKey( item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek ) ) {
            sbyte							carRate = ssGame.Instance.m_PlayerProfile.m_VehicleData[item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek].chRate;
			VEHICLE_TYPE					enmCarType = (VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[item.stPlayerVisibleBaseInfoForLbsList.dwMaxSingleGameScoreVehicleThisWeek].bVehicleType;
			// Class sprite names join the rate to a prefix, e.g. rate 3 gives FriendClass3, or
			// FriendClassR3 and FriendClassT3 for the R-shape and transformer types.
			string							strSpriteName = "FriendClass" + carRate.ToString();
			if (enmCarType == VEHICLE_TYPE.VET_RSHAPE_CAR) {
				strSpriteName = "FriendClassR" + carRate.ToString();
			} else if (enmCarType == VEHICLE_TYPE.VET_TRANSFOMER) {
				strSpriteName = "FriendClassT" + carRate.ToString();
			}
			this.transform.FindChild ("Class").GetComponent<UISprite>().spriteName = strSpriteName;
        }
        rank.text = rank.ToString();
        remainSendMsgCount = item.bRemainSendMsgNum;
        
        if( item.stPlayerVisibleBaseInfoForLbsList.bVipLevel > 0 ) {
            
        } else {
            // The flag is only hidden here; for a VIP level above 0 it is left as it is.
            m_VipFlag.SetActiveRecursively( false );
        }

    }
    
    public void ReduceSendCount()
    {
        // Clamped at zero: a count of 0 goes to -1 and back to 0.
        remainSendMsgCount--;
        if( remainSendMsgCount < 0 ) {
            remainSendMsgCount = 0;
        }
    }
    
    void OnOrderChange( int newOrder )
    {
        // newOrder is shown one-based, so 0 becomes 1.
        rank.text = (newOrder+1).ToString();
    }

    void FillDistance( int dist )
    {
        // Integer division plus 1 rounds up to the next hundred: 250 gives 3, shown as 300, an
        // exact 200 also gives 3, and only 0 shows 0.
        int distance = (dist / 100) + 1;	//返回的距离
        if (dist == 0) {
            distance = 0;
        }
		this.distance.text = string .Format( Localization .instance.Get("MeterAway"), distance*100 );
    }

    void OnPlayerInfo()
    {
        MenuComponent<MenuPlayerInfo>.Instance.Open( id, ViewGarage.UIState.LOCATION, remainSendMsgCount );
    }
}
