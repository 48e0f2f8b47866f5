/*
 * Fills the post-race share page with the player's name, racer, car, score and record badges,
 * takes a screenshot, and shows the share buttons that match the platform the player logged in
 * with. There are two layouts: m_DFRoot with the fields ending in 2 for GM_DF races, and
 * m_NormalRoot for other races. Init hides the unused root, but Refresh writes both. Init opens
 * the page: it hides the buttons and refreshes the page, then 0.1s later ShootScreen captures the
 * screen and the buttons are shown again. Share clicks are passed on to MenuEndNormal unless the
 * matching bIsShare flag is set.
 */
using UnityEngine;
using System;
using Protocol;
public class ShareScoreController : MonoBehaviour {
    public GameObject m_NormalRoot;
    public GameObject m_DFRoot;
    public UILabel PlayerName2;
    public UILabel CurrentScore2;
    public GameObject[] m_Racer2;
    public UISprite CarClass2;
    public UILabel CarName2;
	/// <summary>
	/// Path of the latest screenshot file; because it is static, it keeps the last capture across
	/// instances.
	/// </summary>
	public static string mSavedFilePath = null;
    public GameObject m_BestHistory2;
    public GameObject m_BestWeek2;
    public GameObject m_BestNormal2;
	public UILabel PlayerName;
	public UILabel CurrentScore;
	public GameObject[] m_Racer;
	public UISprite CarSprite;
	public UISprite CarClass;
    public UILabel lbVehicleName;
    public GameObject m_BestHistory;
    public GameObject m_BestWeek;
    public GameObject m_BestNormal;
	public UILabel lbShareToFriend;
	public UILabel lbShareToAll;
	public UIButton btShareToFriend;
	public UIButton btShareToAll;
    public UIButton btFBShareToAll;
    public UIButton btConnect;
	public UIButton btBack;
    public UISprite m_SharePlatIcon;
    public UISprite m_SharePlatZone;
    public GameObject m_VipFlag;
	/// <summary>
	/// False until the first capture after Init; later ShootScreen calls skip capturing.
	/// </summary>
	private bool mCaptureScreen = false;
	
	public GameObject m_CurCarObj;
	public void Init()
	{
        if( ssPlayerInfo.m_RaceMode == GameMode.GM_DF) {
            m_NormalRoot.SetActiveRecursively(false);
            if (m_CurCarObj == null) {
                // In GM_DF mode a model of the current vehicle is instantiated once and placed at
                // y -100; OnCloseSharePage destroys it.
                m_CurCarObj = Instantiate(ssPlayerProfile.Instance.GetVehiclePrefab(ssPlayerInfo.CurVehicleID, false)) as GameObject;
                m_CurCarObj.transform.position = new Vector3(0,-100,0);
            }
        } else {
            m_DFRoot.SetActiveRecursively(false);
        }
		string storeDir = Utility.streamingAssetsPath;
		// Reset on each Init; ShootScreen overwrites it with a tick-based name when it captures.
		mSavedFilePath = storeDir + "/" + "tmp.bin";
		mCaptureScreen = false;
		
		// The buttons stay hidden from here until the capture callback ScreenCaptureDone runs.
		SetInputButtonVisible(false);
		
		Refresh();
		CoroutineManager.Invoke(this, "ShootScreen", 0.1f);
	}
	
	void ShootScreen()
	{
		if( mCaptureScreen == false )
		{
			// Every .bin file in the streaming assets folder is deleted before a new one is
			// written, so only the latest capture is kept there.
			ssUtil.DeleteFiles(Utility.streamingAssetsPath, "*.bin");
			
			// DateTime.Now.Ticks gives each capture a new file name.
			mSavedFilePath = Utility.streamingAssetsPath + "/" + System.DateTime.Now.Ticks.ToString() + ".bin";
			ScreenCapture.Instance.StartScreenShoot( new ScreenCapture.ScreenCaptureSuccessCallBack( this.ScreenCaptureDone), mSavedFilePath);
		
			mCaptureScreen = true;
		}
		else
		{
			// Later calls before the next Init reuse that capture and only restore the buttons.
			ScreenCaptureDone();
		}
	}
	
	void ScreenCaptureDone()
	{
		SetInputButtonVisible(true);
	}
	
	void SetInputButtonVisible(bool visible)
	{
		SetShareButtonVisible(visible, true);
        SetShareButtonVisible(visible, false);
	}

    public void SetShareButtonVisible(bool visible, bool toAll = false)
    {
        btBack.gameObject.SetActiveRecursively(visible);

        // All share buttons are hidden first so that only the ones for the current platform end up
        // active. When visible is false, only these resets happen.
        btShareToFriend.gameObject.SetActiveRecursively(false);
        btShareToAll.gameObject.SetActiveRecursively(false);
        btFBShareToAll.gameObject.SetActiveRecursively(false);
        btConnect.gameObject.SetActiveRecursively(false);

        if (!visible) 
            return;
        // WX and QQ get the friend and timeline buttons, FB gets its own share button, and QK gets
        // the connect button; any other platform shows only Back.
        switch (WGPlatform.LastSelectedPlat) { 
        case WGPlatform.ePlat.WXPLATID:
        case WGPlatform.ePlat.QQPLATID:
            btShareToFriend.gameObject.SetActiveRecursively(true);
            btShareToAll.gameObject.SetActiveRecursively(true);
            break;
        case WGPlatform.ePlat.FBPLATID:
            btFBShareToAll.gameObject.SetActiveRecursively(true);
            break;
        case WGPlatform.ePlat.QKPLATID:
            btConnect.gameObject.SetActiveRecursively(true);
            break;
        }
    }

	public void Refresh()
	{
		CSResEndGamePara result = ssGameData.m_SingleEndGameResult;
		PlayerBaseInfo baseInfo = ssPlayerInfo.m_SelfPlayerBaseInfo;
		for(int i=0; i<m_Racer.Length; i++)
		{
           if(ssPlayerInfo.m_RaceMode == GameMode.GM_DF) {
                // Racer slot i stands for racer ID 20001 + i: for example, ID 20003 activates slot
                // 2 and deactivates the others. In GM_DF the loop is bounded by m_Racer.Length but
                // indexes m_Racer2, so that array must be at least as long.
                if (baseInfo.stVisibleInfo.dwCurRacerID == (20001 + i))
                { 
                    m_Racer2[i].SetActiveRecursively(true);
                }
                else
                {
                    m_Racer2[i].SetActiveRecursively(false);
                }
            }
            else if (baseInfo.stVisibleInfo.dwCurRacerID == (20001 + i))
			{
				m_Racer[i].SetActiveRecursively(true);
			}
			else
			{
				m_Racer[i].SetActiveRecursively(false);
			}
		}
        PlayerName.text = StringUtility.UTF8BytesToString(ref baseInfo.stVisibleInfo.szName);
        PlayerName2.text = StringUtility.UTF8BytesToString(ref baseInfo.stVisibleInfo.szName);
		CarSprite.spriteName = ssPlayerInfo.CurVehicleID.ToString();
		CarSprite.MakeSizePerfect();
		sbyte rate = ssGame.Instance.m_PlayerProfile.m_VehicleData[ssPlayerInfo.CurVehicleID].chRate;
		VEHICLE_TYPE vehicleType = (VEHICLE_TYPE)ssGame.Instance.m_PlayerProfile.m_VehicleData[ssPlayerInfo.CurVehicleID].bVehicleType;
		// Example: rate 3 gives Class3, or ClassR3 for an R-shape car, or ClassT3 for a
		// transformer.
		string sprite = "Class" + rate;

		if ( vehicleType == VEHICLE_TYPE.VET_RSHAPE_CAR)
		{
			sprite = "ClassR" + rate;
		}
		else if ( vehicleType == VEHICLE_TYPE.VET_TRANSFOMER)
		{
			sprite = "ClassT" + rate;
		}
		CarClass.spriteName = sprite;
        CarClass2.spriteName = sprite;
        CarName2.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[ssPlayerInfo.CurVehicleID].szName);
        lbVehicleName.text = StringUtility.UTF8BytesToString(ref ssGame.Instance.m_PlayerProfile.m_VehicleData[ssPlayerInfo.CurVehicleID].szName);
		
		// When both flags are set, a new all-time record takes priority over a new weekly record.
		bool isBestHistory = ssUtil.HasCertainInfo(result.dwFlag, ENMENDGAMEFLAG.EEGF_NEW_RECORD);
       	bool isBestWeek = ssUtil.HasCertainInfo(result.dwFlag, ENMENDGAMEFLAG.EEGF_NEW_WEEK_RECORD);
        if(ssPlayerInfo.m_RaceMode == GameMode.GM_DF) {
            if( isBestHistory ){
                m_BestHistory2.SetActiveRecursively(true);
                m_BestWeek2.SetActiveRecursively(false);
                m_BestNormal2.SetActiveRecursively(false);
            }else if( isBestWeek ){
                m_BestHistory2.SetActiveRecursively(false);
                m_BestWeek2.SetActiveRecursively(true);
                m_BestNormal2.SetActiveRecursively(false);
            }else{
                m_BestHistory2.SetActiveRecursively(false);
                m_BestWeek2.SetActiveRecursively(false);
                m_BestNormal2.SetActiveRecursively(true);
            }
        } else {
            // In the normal layout, when neither flag is set, the badges keep whatever state they
            // already had.
            if( isBestHistory ){
                m_BestHistory.SetActiveRecursively(true);
                m_BestWeek.SetActiveRecursively(false);
            }else if( isBestWeek ){
                m_BestHistory.SetActiveRecursively(false);
                m_BestWeek.SetActiveRecursively(true);
            }else{
            }
        }
				
		CurrentScore.text = ssUtil.FmtNum(result.dwFinalScore);
        CurrentScore2.text = ssUtil.FmtNum(result.dwFinalScore);
		
		lbShareToFriend.text = Localization.instance.Get("ShareToFriend");
       // QQ labels the second button for QZone and uses QQ icons; every other platform gets the
       // Moments text and the WeChat icons.
       lbShareToAll.text = WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID ?
                           Localization.instance.Get("ShareToQZone") : Localization.instance.Get("ShareToMoments");
	   if (WGPlatform.LastSelectedPlat == WGPlatform.ePlat.QQPLATID)
	   {
           m_SharePlatIcon.spriteName  = "ShareCarIcon_QQ";
           m_SharePlatZone.spriteName  = "ShareCarIcon_QQzone";
       }
       else
       {
           m_SharePlatIcon.spriteName  = "ShareCarIcon_WeChat";
           m_SharePlatZone.spriteName  = "ShareCarIcon_Friend";
       }
		m_SharePlatZone.MakeSizePerfect();
		m_SharePlatIcon.MakeSizePerfect();
        // The VIP flag is only ever hidden here; for VIP players it keeps its prefab state.
        if (ssVipData.m_VipLevel>0){
        }else{

            m_VipFlag.SetActiveRecursively(false);
        }
	}
	
	void OnCloseSharePage()
	{
		if(m_CurCarObj != null)
		{
			Destroy(m_CurCarObj);
		}
		MenuComponent<MenuEndNormal>.Instance.OnCloseSharePage();
	}

    [HideInInspector]
    public bool bIsShareToFriend;

	public void OnShareToFriend()
	{
        // Ignored while bIsShareToFriend is true; this method does not change the flag.
        if (bIsShareToFriend)
        {
            return;
        }

		MenuComponent<MenuEndNormal>.Instance.OnShareToFriend();
	}

    [HideInInspector]
    public bool bIsShareToTimeline;
	public void OnShareToAll()
	{

        if (bIsShareToTimeline)
        {
            return;
        }

		MenuComponent<MenuEndNormal>.Instance.OnShareToAll();
	}

    /// <summary>
    /// Facebook sharing goes through the same OnShareToAll handler and is guarded by the same
    /// bIsShareToTimeline flag.
    /// </summary>
    public void OnShareFBAll()
    {
        if (bIsShareToTimeline)
        {
            return;
        }

        MenuComponent<MenuEndNormal>.Instance.OnShareToAll();
    }

    public UISprite m_ShareToFriendBG;
    public UISprite m_ShareToTimelineBG;
    public UISprite m_FBShareToAllBG;

    private void OnConnect() {
        // Opens the share popup, passing this object and the name OnConnectExit as its callback.
        MenuPopUpQK.CreateShare(gameObject, "OnConnectExit", MenuPopUpQK.ePage.ShareGame);
    }

    private void OnConnectExit() {
        // Leaving the connect popup through OnConnectExit logs the player out.
        ssPlayerInfo.Instance.Logout();
	}
}
