/*
 * Shows one friend row for the relay list from a PlayerVisibleBaseInfoForFriendList. Awake caches
 * the default portrait and the prefab's score text, car icon sprite and scale, and class sprite.
 * Init puts those back, stores the info, removes any UIPanel on the row and calls Reflesh. Reflesh
 * reads the DF-mode weapon score and car when ssPlayerInfo.m_RaceMode is GM_DF, and the weekly
 * best score and car otherwise. It then sets the background, gold cost and name and requests the
 * portrait, which portraitStatus limits to one request per Reset.
 */
using UnityEngine;
using Protocol;

public class ItemRelay : MonoBehaviour {

    public PlayerVisibleBaseInfoForFriendList m_VisibleInfo;
	public UITexture						  uiPortrait;
	[HideInInspector] public uint			  UID;

	Transform								  selfTrans;
	Texture									  defaultPortrait;
	ssUtil.PortraitStatus					  portraitStatus;
	string									  defaultScoreText;
	string									  defaultCarIcon;
	Vector3									  defaultCarIconScale;
	string									  defaultClass;

	void Awake(){
		if (null != uiPortrait)	{
			defaultPortrait = uiPortrait.mainTexture;
		}
		selfTrans = transform;
		// Prefab defaults are captured once here so Init can restore them on a reused row.
		defaultScoreText = selfTrans.FindChild("Score").GetComponent<UILabel>().text;
		defaultCarIcon = selfTrans.FindChild("CarIcon").GetComponent<UISprite>().spriteName;
		defaultCarIconScale = selfTrans.FindChild("CarIcon").localScale;
		defaultClass = selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName;
	}
	
	public void Init( PlayerVisibleBaseInfoForFriendList info ) {
        // Reset clears portraitStatus so Reflesh can request the portrait again.
        Reset();
        selfTrans.FindChild("Score").GetComponent<UILabel>().text = defaultScoreText;
        selfTrans.FindChild("CarIcon").GetComponent<UISprite>().spriteName = defaultCarIcon;
        selfTrans.FindChild("CarIcon").localScale = defaultCarIconScale;
        selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName = defaultClass;
        m_VisibleInfo = info;
        UIPanel panel = GetComponent<UIPanel>();
        if( panel != null ) {
        	NGUITools.Destroy(panel);
        }
        Reflesh();
	}

	public void Reflesh(){
        UID = m_VisibleInfo.dwUID;
        // The mode decides which score and car are shown; a score of 0 leaves the restored
        // defaults.
        if( ssPlayerInfo.m_RaceMode == GameMode.GM_DF ) {
			if (m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore>0) {
				selfTrans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum ((int)m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore);
				// The row is named ten times the score, e.g. 1234 gives "12340".
				name = (m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwMainWeaponHighScore *10).ToString ();
				RefreshFighterGameModeCar ();
			}
        }else {
			if (m_VisibleInfo.dwMaxSingleGameScoreThisWeek>0) {
				selfTrans.FindChild("Score").GetComponent<UILabel>().text = ssUtil.FmtNum ((int)m_VisibleInfo.dwMaxSingleGameScoreThisWeek);
				name = (m_VisibleInfo.dwMaxSingleGameScoreThisWeek *10).ToString ();
				RefreshNormalGameModeCar ();
			}
        }
        selfTrans.FindChild("BackGround").gameObject.GetComponent<UISlicedSprite>().spriteName = "InsidePanelBG2";

		
		// With no gold cost the label keeps its current text, which Init does not restore.
		if( ssFriendRelayInfo.wRelayGoldConsume > 0 ) {
        	selfTrans.FindChild("GoldConsume").GetComponent<UILabel>().text = ssUtil.FmtNum ((int)ssFriendRelayInfo.wRelayGoldConsume); 
		}
		
		selfTrans.FindChild("Name").GetComponent<UILabel>().text = StringUtility.UTF8BytesToString(ref m_VisibleInfo.szName);
		RequestDownloadPortrait();
	}
	
	public void RequestDownloadPortrait(){
		// The status is set to Done before the request, so later calls send nothing until Reset.
		if(null != uiPortrait && portraitStatus ==ssUtil.PortraitStatus.PortraitNone) {
			portraitStatus = ssUtil.PortraitStatus.PortraitDone;
			ssNetTextureMgr.Instance.GetPortraitByID(UID, ref uiPortrait, false);
		}
	}
	
	public void Reset(){
		if (null != uiPortrait) {
			uiPortrait.mainTexture = defaultPortrait;
        } 
        portraitStatus = ssUtil.PortraitStatus.PortraitNone;
	}

    private void RefreshNormalGameModeCar()
    {
        if (ssPlayerProfile.Instance.m_ThingData.ContainsKey (m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek)) {
				selfTrans.FindChild("CarIcon").GetComponent<UISprite>().spriteName = m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek.ToString();
				selfTrans.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
        	}

		if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey (m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek)) {
			sbyte							carRate = ssPlayerProfile.Instance.m_VehicleData[m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek].chRate;
			VEHICLE_TYPE					enmCarType = (VEHICLE_TYPE)ssPlayerProfile.Instance.m_VehicleData[m_VisibleInfo.dwMaxSingleGameScoreVehicleThisWeek].bVehicleType;
			// Class sprite name as in ItemNearPlayer: rate 2 of the R-shape type gives
			// FriendClassR2.
			string							strSpriteName = "FriendClass" + carRate.ToString();
			if (enmCarType == VEHICLE_TYPE.VET_RSHAPE_CAR) {
				strSpriteName = "FriendClassR" + carRate.ToString();
			}else if (enmCarType == VEHICLE_TYPE.VET_TRANSFOMER) {
				strSpriteName = "FriendClassT" + carRate.ToString();
			}
			selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName = strSpriteName;
		}
   }
    
    private void RefreshFighterGameModeCar()
    {
		// In GM_DF mode the car is dwCarID rather than the weekly best vehicle.
		if (ssPlayerProfile.Instance.m_ThingData.ContainsKey (m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwCarID)) {
			selfTrans.FindChild("CarIcon").GetComponent<UISprite>().spriteName = m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwCarID.ToString();
			selfTrans.FindChild("CarIcon").GetComponent<UISprite>().MakePixelPerfect();
		}
		if (ssPlayerProfile.Instance.m_VehicleData.ContainsKey (m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwCarID)) {
			sbyte							carRate = ssPlayerProfile.Instance.m_VehicleData[m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwCarID].chRate;
			VEHICLE_TYPE					enmCarType = (VEHICLE_TYPE)ssPlayerProfile.Instance.m_VehicleData[m_VisibleInfo.stThisWeekDFModeVisibleInfo.dwCarID].bVehicleType;
			string							strSpriteName = "FriendClass" + carRate.ToString();
			if (enmCarType == VEHICLE_TYPE.VET_RSHAPE_CAR) {
				strSpriteName = "FriendClassR" + carRate.ToString();
			} else if (enmCarType == VEHICLE_TYPE.VET_TRANSFOMER) {
				strSpriteName = "FriendClassT" + carRate.ToString();
			}
			selfTrans.FindChild("Class").GetComponent<UISprite>().spriteName = strSpriteName;
		}
   }
}
