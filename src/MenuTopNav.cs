/*
 * Runs the top navigation bar of the garage menus: trophy and gold counts, a row of five tire
 * icons filling toward the next refill, a refill countdown, a class badge with stars for the
 * current car, car list filter buttons, and back or home buttons. Awake builds the star sprites
 * under m_ClassRoot and five tire icons under m_ShowTire, and it must run first, because
 * RebuildWidget and ChangeClass index those lists up to slot 4. RebuildWidget reads the static
 * ssPlayerInfo, ssHeartData, ViewGarage and Garage state to set the labels and choose which groups
 * show. Update only rewrites the countdown. OnBackHome maps the current ViewGarage state to the
 * state to return to, with the static m_StateFrom as a one-shot override.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class MenuTopNav : MenuComponent<MenuTopNav>
{
    /// <summary>
    /// Sizes both the star row and the tire icon row. It is also the tire count at or above which
    /// the time label shows "Max" or "+N" instead of a countdown.
    /// </summary>
    private const int MaxTireCount = 5;
	
	/// <summary>
	/// Horizontal gap in local units between neighbouring stars; with 30, star 3 sits 90 units
	/// right of star 0.
	/// </summary>
	public int m_StarSpacing = 30;

    /// <summary>
    /// Filled by Awake with one entry per tire slot; slot i shows full while Tire is above i.
    /// </summary>
    private List<UIFilledSprite> m_TireIcons = new List<UIFilledSprite>() ;
    /// <summary>
    /// Holds only the foreground stars, so ChangeClass can hide them while the background stars
    /// stay visible.
    /// </summary>
    private List<GameObject> m_Stars = new List<GameObject>();
    /// <summary>
    /// Time.time of the last countdown write; Update compares against it to write at most about
    /// once a second.
    /// </summary>
    private float mLastRefillTimeUpdateTime = 0.0f;
    /// <summary>
    /// RefreshTopBackButton shows either this button or m_HomeButton, never both.
    /// </summary>
    public GameObject m_TopBackButton;
    public GameObject m_HomeButton;
    public GameObject m_ShowClass;
    public GameObject m_ShowTire;
    public GameObject m_ShowDiamend;
    public UILabel m_LabelTrophy;
    public UILabel m_LabelTrophy2;
    public UILabel m_LabelGold;
    public UILabel m_LabelGold2;
    public UILabel m_LabelTime;
    public GameObject m_DiamondBonus;
    public GameObject m_DiamondBonus2;
    public GameObject m_ClassRoot;
    public UISprite m_ClassFlag;
    public UISprite m_Class;
    public UISprite m_ClassR;
    public UILabel m_CarName;
    public GameObject m_ClassTitle;
    public GameObject[] m_Effects;
    public GameObject m_Effect1;
    public GameObject m_LoginAwordAnim;
    /// <summary>
    /// Cached in Awake from m_LoginAwordAnim, which Awake reads without a null check, so that
    /// object must be assigned.
    /// </summary>
    UIItemFly uiItemFly;
	
	//当前体力排布
	public Transform m_HeartGroup;
    /// <summary>
    /// One-shot return target: OnBackHome goes there and resets it to STATE_NULL, but only when the
    /// current state matched none of the branches tested before it.
    /// </summary>
    public static ViewGarage.UIState m_StateFrom = ViewGarage.UIState.STATE_NULL;

    public GameObject m_ChangCarListBtn;
    public GameObject m_objCarTypeSelect;

    /// <summary>
    /// For each of the five slots this creates a background star and a foreground star at depth 2
    /// in the same place. It then instantiates five copies of the ItemTire prefab, 50 units apart,
    /// starting at m_HeartGroup's local position.
    /// </summary>
    void Awake()
    {
        uiItemFly = m_LoginAwordAnim.GetComponent<UIItemFly>();

        //buildStars
        for (int i = 0; i < MaxTireCount; i++)
        {
            //背景
            GameObject star = new GameObject("StarBG" + i);
            // Each new sprite takes m_ClassRoot's layer so that it renders on the same layer as
            // the badge it sits in.
            star.layer = m_ClassRoot.layer;

            UISprite starSprite = star.AddComponent<UISprite>();

            star.transform.parent = m_ClassRoot.transform;

            starSprite.atlas = m_Class.atlas;
            starSprite.spriteName = "TopStarBG";
            starSprite.MakePixelPerfect();

            // x = spacing * i + flag x + 154 and y = flag y + 2; with spacing 30 and the flag at
            // (10, 5), slot 2 lands at (224, 7).
            star.transform.localPosition = new Vector3(m_StarSpacing * i + m_ClassFlag.transform.localPosition.x + 154, m_ClassFlag.transform.localPosition.y + 2, 0);

            //Star
            star = new GameObject("Star" + i);
            star.layer = m_ClassRoot.layer;

            starSprite = star.AddComponent<UISprite>();

            star.transform.parent = m_ClassRoot.transform;

            starSprite.atlas = m_Class.atlas;
            starSprite.spriteName = "TopStar";
            starSprite.depth = 2;
            starSprite.MakePixelPerfect();

            star.transform.localPosition = new Vector3(m_StarSpacing * i + m_ClassFlag.transform.localPosition.x + 154, m_ClassFlag.transform.localPosition.y + 2, 0);

            m_Stars.Add(star);
        }
		// These values are read as m_HeartGroup's local position but are applied as local
		// positions under m_ShowTire.
		float x = m_HeartGroup.localPosition.x;
        float y = m_HeartGroup.localPosition.y;
		
		UnityEngine.Object item = Resources.Load("UI/Normal/ItemTire");
        
        for (int i = 0; i < MaxTireCount; i++)
        {
            GameObject tireObj = Instantiate(item) as GameObject;
            tireObj.transform.parent = m_ShowTire.transform;
            tireObj.transform.localPosition = new Vector3(x + i * (50) , y, 0);
            UISprite sprite = tireObj.GetComponent<UISprite>();
            // Sets the icon's on-screen size through its transform scale, using the width and
            // height of the sprite's outer rect in the atlas.
            tireObj.transform.localScale = new Vector3(sprite.sprite.outer.width, sprite.sprite.outer.height, 1);       

            // RebuildWidget later fetches this tween to disable it, and TweenFillAmount.Begin
            // drives it. The prefab itself must carry a UIFilledSprite, because the next line
            // stores that component.
            tireObj.AddComponent<TweenFillAmount>();
            m_TireIcons.Add(tireObj.GetComponent<UIFilledSprite>());
        }
    }

    /// <summary>
    /// Activates the fly object, aims it from worldPos to the gold label's world position, restarts
    /// its timing and plays its particles. After PlayGetLoginAwordAnimFinish destroys the object,
    /// Unity's null comparison makes this method do nothing.
    /// </summary>
    public void PlayGetLoginAwordAnim(Vector3 worldPos) 
    {
        if(m_LoginAwordAnim != null)
        {
            m_LoginAwordAnim.SetActiveRecursively(true);
            uiItemFly.StartPos = worldPos;
            uiItemFly.EndPos = m_LabelGold2.transform.position;
            uiItemFly.LastTime = Time.time;
            uiItemFly.IsFinished = false;
            m_LoginAwordAnim.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// Takes the UITweener parameter that tween finish callbacks pass. It destroys the fly object
    /// for good.
    /// </summary>
    void PlayGetLoginAwordAnimFinish(UITweener t)
    {
        Destroy(m_LoginAwordAnim);
    }

    /// <summary>
    /// Clamps the index to the last of the five icons; Tire 2 gives icon 2, the slot now refilling,
    /// and Tire 7 gives icon 4.
    /// </summary>
    public Vector3 GetCurrentHeartWorldPos() 
    {
        int idx = (ssPlayerInfo.Tire > 4) ? 4 : ssPlayerInfo.Tire;
        return m_TireIcons[idx].transform.position;
    }

    /// <summary>
    /// Only acts at or above the maximum: exactly 5 shows "Max" in yellow, and 8 shows "+3" in
    /// white. Below the maximum the label is left to Update's countdown.
    /// </summary>
    void RefreshTireCount()
    {
        if (ssPlayerInfo.Tire >= MaxTireCount)
        {
            if (ssPlayerInfo.Tire == MaxTireCount)
            {
                m_LabelTime.text = "Max";
                m_LabelTime.color = Color.yellow;
            }
            else
            {
                m_LabelTime.text = "+" + ssUtil.FmtNum(ssPlayerInfo.Tire - MaxTireCount);
                m_LabelTime.color = Color.white;
            }
        }
    }

    void Update() 
    {
        // Runs only while tires are below the maximum and a refill is pending, and at most once
        // per second of game time.
        if (ssPlayerInfo.Tire < MaxTireCount && ssHeartData.NextRefillTireTime > 0 && Time.time - mLastRefillTimeUpdateTime > 1.0f)
        {           
            m_LabelTime.text = GetTimeString(ssHeartData.NextRefillTireTime);
            m_LabelTime.color = Color.white;
            mLastRefillTimeUpdateTime = Time.time;
        }
    }

    /// <summary>
    /// Formats as minutes:seconds with minutes capped at 59. For example, 125.7 gives "2:05", and
    /// 4000 gives 66 minutes capped to 59 and 40 seconds, "59:40".
    /// </summary>
    string GetTimeString(float time)
    {
        uint mintue = (uint)(time / 60.0f);
        mintue = (uint)((mintue > 59)? 59 : mintue);
        // The cast binds before %, so the fraction is dropped first: 125.7 becomes 125, and 125 %
        // 60 gives 5.
        uint second = (uint)time % 60;
        return mintue.ToString() + ":" + second.ToString("d2");
    }

    /// <summary>
    /// Does nothing while this object is inactive. The home button appears only on HOME, with PVP
    /// not shown and a friend or world rank panel open; every other case shows the back button.
    /// </summary>
    public void RefreshTopBackButton()
    {
        if (gameObject.active == false)
            return;

        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME)
        {
            if (MenuFriend.m_IsShowPVP == false)
            {
                if (MenuFriend.m_PanelType == MenuFriend.PanelType.FriendRank || MenuFriend.m_PanelType == MenuFriend.PanelType.WorldRank)
                {

                    m_TopBackButton.SetActiveRecursively(false);
                    m_HomeButton.SetActiveRecursively(true);
                    return;
                }
            }
            m_TopBackButton.SetActiveRecursively(true);
            m_HomeButton.SetActiveRecursively(false);
        }
        else
        {
            m_TopBackButton.SetActiveRecursively(true);
            m_HomeButton.SetActiveRecursively(false);
        }
    }

    /// <summary>
    /// Order matters: the labels and icons are set first, then the groups are chosen by UI state,
    /// and RefreshBonus runs last because it reads the active flags of m_ShowClass and m_ShowTire
    /// set just above.
    /// </summary>
    public override void RebuildWidget()
    {
        RefreshTopBackButton();
        m_LabelTrophy.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
        m_LabelTrophy2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
        m_LabelGold.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
        m_LabelGold2.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
        for (int i = 0; i < MaxTireCount; i++)
        {
            // Stops any fill tween left from an earlier rebuild so it cannot overwrite the value
            // set below.
            m_TireIcons[i].gameObject.GetComponent<TweenFillAmount>().enabled = false;
            if (i < ssPlayerInfo.Tire)
            {
                
                m_TireIcons[i].fillAmount = 1f;
            }
            else if (i == ssPlayerInfo.Tire)
            {
                // Shows the elapsed share of the current refill; with RefillTime 300 and 120
                // seconds left this is 180 / 300 = 0.6, and the tween then fills to 1 over the
                // remaining 120 seconds.
                m_TireIcons[i].fillAmount = (ssHeartData.RefillTime - ssHeartData.NextRefillTireTime) / ssHeartData.RefillTime;

                TweenFillAmount.Begin(m_TireIcons[i].gameObject, ssHeartData.NextRefillTireTime, 1.0f);
            }
            else
            {
                m_TireIcons[i].fillAmount = 0f;
            }
        }

        // Garage-like states show the class badge and car type buttons in place of tires and
        // diamonds.
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE || ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI || ViewGarage.m_CurrentUIState == ViewGarage.UIState.Refitting)
        {
            m_ShowClass.SetActiveRecursively(true);
            m_ShowTire.SetActiveRecursively(false);
            m_ShowDiamend.SetActiveRecursively(false);
            ChangeClass();
            _ShowOrHideChangeCarTypeBtn();
            RefreshCarTypeSelect();
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FRIEND_BONUS || ViewGarage.m_CurrentUIState == ViewGarage.UIState.RACER)
        {
            m_ShowClass.SetActiveRecursively(false);
            m_ShowTire.SetActiveRecursively(true);
            m_ShowDiamend.SetActiveRecursively(true);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME || ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP || ViewGarage.m_CurrentUIState == ViewGarage.UIState.POWERUP)
        {
            m_ShowClass.SetActiveRecursively(false);
            m_ShowTire.SetActiveRecursively(true);
            m_ShowDiamend.SetActiveRecursively(true);
        }
        else if (ViewGarage.m_CurrentUIState != ViewGarage.UIState.CAR_VIEW)
        {
            m_ShowClass.SetActiveRecursively(false);
            m_ShowTire.SetActiveRecursively(true);
        }
        RefreshTireCount();
        RefreshBonus();
    }

    /// <summary>
    /// Cancels any pending call before scheduling a new one, so several calls within half a second
    /// give one play. The call is found by its name string, so renaming DelayPlayEffect stops it.
    /// </summary>
    public void PlayEffect() 
    {
        CoroutineManager.RemoveInvoke(this, "DelayPlayEffect");
        CoroutineManager.Invoke(this, "DelayPlayEffect", 0.5f);
        
    }
    private void DelayPlayEffect() 
    {
        // The effect object must be active before it receives "Play"; Unity's SendMessage reaches
        // only active objects.
        m_Effect1.SetActiveRecursively(true);
        m_Effect1.SendMessage("Play");
    }

    /// <summary>
    /// Reads the garage's filtered car list and index, and wraps an index past the end; index 7 in
    /// a list of 5 becomes 2. An empty list gives -1 and leaves the badge untouched, as does an ID
    /// missing from the profile's vehicle data.
    /// </summary>
    void ChangeClass()
    {
        List<uint> CarsTypeList = Garage.Instance.m_CurCarsTypeList;
        int CurrentIndex = Garage.Instance.m_CurrentIndex;
        if (CurrentIndex >= CarsTypeList.Count)
        {
            if (CarsTypeList.Count > 0)
                CurrentIndex = CurrentIndex % CarsTypeList.Count;
            else
            {
                CurrentIndex = -1;
                ssLogger.LogWarning("CarList Is Empty!!!!");
            }
        }

        ssPlayerProfile profile = ssPlayerProfile.Instance;
        if (CurrentIndex >= 0)
        {
            uint CarID = CarsTypeList[CurrentIndex];
            if (!profile.m_VehicleData.ContainsKey(CarID))
            {
                ssLogger.LogWarning("Car Not Exist, ID = " + CarID);
                return;
            }

            SSRes.VehicleParam param = profile.m_VehicleData[CarID];
            sbyte rate = param.chRate;

            VEHICLE_TYPE _cartype = (VEHICLE_TYPE)param.bVehicleType;
            // R-shape and transformer cars share the m_ClassR sprite with different name prefixes;
            // all other types use m_Class. Whichever sprite is not used is hidden.
            if (_cartype == VEHICLE_TYPE.VET_RSHAPE_CAR)
            {
                m_ClassR.spriteName = "ClassR" + rate;
                m_ClassR.gameObject.active = true;
                m_Class.gameObject.active = false;
            }
            else if (_cartype == VEHICLE_TYPE.VET_TRANSFOMER)
            {
                m_ClassR.spriteName = "ClassT" + rate;
                m_ClassR.gameObject.active = true;
                m_Class.gameObject.active = false;
            }
            else
            {
                m_Class.spriteName = "Class" + rate;
                m_ClassR.gameObject.active = false;
                m_Class.gameObject.active = true;
            }
            m_ClassFlag.spriteName = "ClassFlag" + rate;
            m_CarName.text = StringUtility.UTF8BytesToString(ref param.szName);

            // Shows stars 0 through rate: rate 0 shows one star and rate 2 shows three. A negative
            // rate hides all stars, and rate 4 or more shows all five.
            for (int i = 0; i < MaxTireCount; i++)
            {
                if (i <= rate)
                {
                    m_Stars[i].active = true;
                }
                else
                {
					m_Stars[i].active = false;
                }
            }
        }
    }

    void OnChangeClassFinish(UITweener tween)
    {
        
    }

    /// <summary>
    /// Branches are tested in order and the first match wins. m_StateFrom is only read when the
    /// state is none of WORLD_PVP_LIST, WORLD_PVP_ROOM, WORLD_PVP_FRIEND, PVP, FRIEND_FUND, the
    /// three fighter states, RELAY, MEDAL or PRIX_HONOR, and then it takes precedence over every
    /// later branch.
    /// </summary>
    protected void OnBackHome()
    {
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_LIST)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_ROOM);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_ROOM)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP_FRIEND)
        {
            MenuFriend.m_IsShowPVP = false;
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PVP)
        {
            // When the arena close tag is set, going back skips the friend PVP screen and returns
            // straight to HOME.
            if(ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_ARENA))
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
            }
            else
            {
				ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_FRIEND);
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FRIEND_FUND)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_RELAY)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.FIGHTER_SHOP);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_SHOP)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.FIGHTER_HANGAR);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_HANGAR)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.RELAY)
        {
            if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
            {
                // In GM_DF mode the weapons are cleared off the car before the arsenal opens.
                Garage.Instance.DestroyWeaponOnCar();
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
            }
            else
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MEDAL)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.PLAYER_INFO);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_HONOR)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.PLAYER_INFO);
        }
        else if (MenuTopNav.m_StateFrom != ViewGarage.UIState.STATE_NULL)
        {
            ViewGarage.Instance.SetUIState(MenuTopNav.m_StateFrom);
            MenuTopNav.m_StateFrom = ViewGarage.UIState.STATE_NULL;
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MAIL
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.LOCATION
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.SETTING	
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.RACER
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.PLAYER_INFO
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.PVP
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.FRIEND_BONUS
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.BUYVIP
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.WORLD_PVP
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARINFO
            || ViewGarage.m_CurrentUIState == ViewGarage.UIState.STARQUEST
            )
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.QUEST)
        {
            ViewGarage.Instance.SetUIState(MenuEndNormal.m_AfterShowTaskPanel);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX)
        {
            // The first back press closes the history panel in place and stays on PRIX; the next
            // one leaves for WORLD_PVP.
            if (MenuPrix.showHistoryPanel == true)
            {
                MenuPrix.showHistoryPanel = false;
                MenuPrix.Refresh();
            }
            else
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_DETAIL)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX);
        }  
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_RANK)
        {
            //如果玩家已经报名了则返回比赛首页
            if (ssPrixData.m_MatchList[ssPrixData.m_CurrentSelectedMatchID].bHasJoinMatch > 0)
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX);
            else
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_DETAIL);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.PRIX_AWARD)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_RANK);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.POWERUP)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.RACER);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.SHOP)
        {

            // Goes to RELAY unless the friend-relay display is closed. When it is closed, this
            // takes the same path as pressing back on RELAY.
            if (!ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_DF_FRIENDRELAY_DISPLAY))
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.RELAY);
            }
            else
            {
                if (ssPlayerInfo.m_RaceMode == GameMode.GM_DF)
                {
                    Garage.Instance.DestroyWeaponOnCar();
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.ARSENAL);
                }
                else
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);

                }
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.MODI || ViewGarage.m_CurrentUIState == ViewGarage.UIState.VCHANGE_POWER)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.Refitting)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.GARAGE);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
        {
            // The target depends on how the game was started. Friend challenge modes are reset to
            // GM_ENDLESS before leaving, so the garage does not reopen in challenge mode.
            if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.WorldPVP)
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_ROOM);
            }
            else if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.Prix)
            {
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.PRIX_RANK);
            }
            else if (ssPlayerInfo.m_RaceMode == GameMode.GM_FRIEND_CHALLENGE || ssPlayerInfo.m_RaceMode == GameMode.GM_TAKEN_FRIEND_CHALLENGE)
            {
                ssPlayerInfo.m_RaceMode = GameMode.GM_ENDLESS;
                if (ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_ARENA))
                {
                    ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
                }
                else
                {
					ViewGarage.Instance.SetUIState(ViewGarage.UIState.WORLD_PVP_FRIEND);
                }
            }
            else
            {
                ssPlayerInfo.m_RaceMode = GameMode.GM_ENDLESS;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.HOME)
        {
            // If PVP is showing, or a non-rank panel is open, this returns to the friend or world
            // rank tab chosen by m_IsFriendRankTab. On a rank tab already nothing happens,
            // matching RefreshTopBackButton showing the home button there.
            if (MenuFriend.m_IsShowPVP)
            {
                MenuFriend.m_IsShowPVP = false;
                MenuFriend.m_PanelType = MenuFriend.m_IsFriendRankTab ? MenuFriend.PanelType.FriendRank : MenuFriend.PanelType.WorldRank;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
            }
            else if (MenuFriend.m_PanelType != MenuFriend.PanelType.FriendRank && MenuFriend.m_PanelType != MenuFriend.PanelType.WorldRank)
            {
                MenuFriend.m_PanelType = MenuFriend.m_IsFriendRankTab ? MenuFriend.PanelType.FriendRank : MenuFriend.PanelType.WorldRank;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
            }
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FLOW)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.SETTING);
        }
    }

    /// <summary>
    /// Both add handlers open the same gold shop and pick a tab by message name, so the shop must
    /// have a handler with that name.
    /// </summary>
    public void OnAddTire()
    {
        MenuShopGold menu = MenuShopGold.Create();
        menu.SendMessage("Select1");
    }

    public void OnAddGold()
    {
        MenuShopGold menu = MenuShopGold.Create();
        menu.SendMessage("Select2");
    }

    public void OnAddTrophy()
    {
        // Reports the click before opening the diamond shop.
        SystemUtil.MTAButtonReport("add_diamond_click");
        MenuShopDiamond.Create(null);
    }

    public void OnSetting()
    {
        MenuSetting.Instance.Visable(true);
    }

    void OnMessage()
    {
        ViewGarage.Instance.SetUIState(ViewGarage.UIState.MAIL);
        MenuLeftNav.Refresh();
    }

    /// <summary>
    /// When a tire slot finishes, this starts the cooldown on the next icon: index 2 starts icon 3.
    /// Index 4 or above has no next slot and returns. Each icon must carry a TireController.
    /// </summary>
    void onNotifyIntegral(int tireIndex)
    {
        if (tireIndex >= MaxTireCount - 1)
        {
            return;
        }
        m_TireIcons[tireIndex + 1].GetComponent<TireController>().BeginCD(0);
    }

    void OnNotifyUpdateCDTime(float time)
    {

    }

	/// <summary>
	/// 刷新金币数量特效
	/// </summary>
	public void ScrollMoney(int newValue)
	{
		string DesValue = m_LabelGold.text.Replace(",",string.Empty);
		int intDesValue = int.Parse(DesValue);
		// Speed depends on the gain relative to the current value; e.g. 1000 to 1500 gives 1 - 0.5
		// * 0.8 = 0.6. A gold label showing 0, or a gain above the current value, counts as a full
		// gain of 1, and the label text must parse as an int once commas are removed.
		float ratio = intDesValue > 0 ? (float)(newValue-intDesValue)/(float)intDesValue : 1f;
		// A loss gives a negative ratio and a speed above 1; for example, 1000 to 500 gives -0.5,
		// so 1 + 0.4 = 1.4.
		float speed = 1-(Mathf.Min(ratio, 1f)*0.8f);
		// Both gold labels animate from the value parsed out of m_LabelGold, whatever m_LabelGold2
		// showed before.
		m_LabelGold.BeginSmoothNumber(intDesValue, newValue, true, 1.5f, speed);
		m_LabelGold2.BeginSmoothNumber(intDesValue, newValue, true, 1.5f, speed);
	}
	
	/// <summary>
	/// The three filter handlers change the garage's list type only when a Garage instance exists;
	/// Unity's object-to-bool check also treats a destroyed instance as absent.
	/// </summary>
	public void OnChangeNormalCarList()
	{
		if(Garage.Instance)
		{
			Garage.Instance.FilterByType(Garage.CarListType.Normal);
		}
	}
	
	public void OnChangeRCarList()
	{
		if(Garage.Instance)
		{
			Garage.Instance.FilterByType(Garage.CarListType.RType);
		}
	}
	
	public void OnChangeTCarList()
	{
		if(Garage.Instance)
		{
			Garage.Instance.FilterByType(Garage.CarListType.Transform);
		}
	}
	
	/// <summary>
	/// Moves the selection marker to the world position of the button matching the current list
	/// type; any other type falls back to the normal button. The child names must match the names
	/// looked up here, or FindChild returns null.
	/// </summary>
	public void RefreshCarTypeSelect()
	{
		if(Garage.Instance)
		{
			Garage.CarListType type = Garage.Instance.enmCurCarListType;
			
			Vector3 objSelectPos;
			
			switch(type)
			{
			case Garage.CarListType.Normal:
				objSelectPos = m_ChangCarListBtn.transform.FindChild("ButtonNormalCarList").position;
				break;
			case Garage.CarListType.RType:
				objSelectPos = m_ChangCarListBtn.transform.FindChild("ButtonRCarList").position;
				break;
			case Garage.CarListType.Transform:
				objSelectPos = m_ChangCarListBtn.transform.FindChild("ButtonTCarList").position;
				break;
			default:
				objSelectPos = m_ChangCarListBtn.transform.FindChild("ButtonNormalCarList").position;
				break;
			}
			
			m_objCarTypeSelect.transform.position = objSelectPos;
		}
	}
	
	/// <summary>
	/// The type buttons show only on GARAGE, when the R-car display tag is open and the R-type list
	/// has cars. The transformer button also needs a non-empty transformer list. On GARAGE with no
	/// Garage instance the buttons keep their last state, and every other state hides them.
	/// </summary>
	private void _ShowOrHideChangeCarTypeBtn()
	{
		//R型开关
		bool bIsRButtonTagIsClosed = ssUtil.CheckCloseTag (ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_RCAR_DISPLAY);
		if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.GARAGE)
		{
			if(Garage.Instance)
			{
				if (bIsRButtonTagIsClosed || Garage.Instance.m_TotalCarsList[(int)Garage.CarListType.RType].Count == 0) 
				{
		            m_ChangCarListBtn.SetActiveRecursively(false);
				} 
				else 
				{
					m_ChangCarListBtn.SetActiveRecursively(true);
					
					if(Garage.Instance.m_TotalCarsList[(int)Garage.CarListType.Transform].Count > 0)
					{
						m_ChangCarListBtn.transform.FindChild("ButtonTCarList").gameObject.SetActiveRecursively(true);
                    }
					else
					{
						m_ChangCarListBtn.transform.FindChild("ButtonTCarList").gameObject.SetActiveRecursively(false);
                    }
                }
            }
        } 
		else 
		{
	            m_ChangCarListBtn.SetActiveRecursively(false);
        }
    } 
	
	private void RefreshBonus()
	{
	    // A bonus badge needs a first purchase still pending and bonus data present.
	    // m_DiamondBonus then follows the class group and m_DiamondBonus2 follows the tire group,
	    // so at most the visible group's badge shows.
	    bool showDiamondBonus = ssPlayerInfo.Instance.isFirstPurchase && ssPlayerInfo.Instance.m_stPurchaseBonus != null;
	    m_DiamondBonus.SetActiveRecursively(m_ShowClass.active && showDiamondBonus);
	    m_DiamondBonus2.SetActiveRecursively(m_ShowTire.active && showDiamondBonus);
	}
}
