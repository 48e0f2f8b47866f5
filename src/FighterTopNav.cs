/*
 * Drives the fighter menus' top bar: trophy and gold labels, five tire icons with a refill
 * countdown, the current car's class badge and stars, and the back and home buttons. Awake builds
 * the star sprites and tire icons once. RebuildWidget then refreshes the labels, fills the tire
 * icons and switches between the class and tire panels according to the garage UI state, while
 * Update keeps the refill countdown ticking. Buttons here open the gold, diamond and settings
 * menus, change the garage state or filter the car list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FighterTopNav : MenuComponent<FighterTopNav>
{
    /// <summary>
    /// Number of tire icons; tire counts above it are shown as "+N" rather than as extra icons.
    /// </summary>
    const int MaxTireCount = 5;


    public GameObject m_TopBackButton;
    public GameObject m_HomeButton;


    public GameObject	m_ShowClass;
    public GameObject	m_ShowTire;
    public GameObject	m_ShowDiamend;

	public UILabel  m_LabelTrophy;

    public UILabel m_LabelTrophy2;

    public UILabel m_LabelGold;
    public UILabel m_LabelGold2;
    public UILabel m_LabelTime;

	public GameObject m_ClassRoot;
	public UISprite m_ClassFlag;
	public UISprite m_Class;
	public UISprite m_ClassR;
	public UILabel m_CarName;

    public int m_StarSpacing = 30;


    public static ViewGarage.UIState m_StateFrom = ViewGarage.UIState.STATE_NULL;


    List<UIFilledSprite> m_TireIcons = new List<UIFilledSprite>();
    
    public GameObject[] m_Effects;
    public GameObject m_Effect1;
    public Transform m_HeartGroup;
    List<GameObject> m_Stars = new List<GameObject>();
    private ssPlayerInfo _playerInfo;
    /// <summary>
    /// Fetches ssPlayerInfo.Instance on first access and caches it.
    /// </summary>
    private ssPlayerInfo playerInfo
    {

        get
        {
            if(null == _playerInfo)
            {
                _playerInfo = ssPlayerInfo.Instance;
            }
            return _playerInfo;
        }
    }

    void Awake()
    {

		// Builds five background and five foreground stars at matching positions, m_StarSpacing
		// apart, starting 180 units right of the class flag and 2 above it. With spacing 30 and
		// the flag at x 100, the stars sit at x 280 to 400. Only the depth-2 foreground stars go
		// into m_Stars for ChangeClass.
		for (int i = 0 ; i < 5 ; i++)
		{

            GameObject star = new GameObject("StarBG" + i.ToString());
            star.layer = m_ClassRoot.layer;
			UISprite img = star.AddComponent<UISprite>();
            star.transform.parent = m_ClassRoot.transform;
			img.atlas = m_Class.atlas;
            img.spriteName = "TopStarBG";
            img.MakePixelPerfect();
            star.transform.localPosition = new Vector3(m_StarSpacing * i + m_ClassFlag.transform.localPosition.x + 180.0f, m_ClassFlag.transform.localPosition.y + 2, 0);

            star = new GameObject("Star" + i.ToString());
            star.layer = m_ClassRoot.layer;
            img = star.AddComponent<UISprite>();
            star.transform.parent = m_ClassRoot.transform;
            img.atlas = m_Class.atlas;
            img.spriteName = "TopStar";
            img.depth = 2;
            img.MakePixelPerfect();
            star.transform.localPosition = new Vector3(m_StarSpacing * i + m_ClassFlag.transform.localPosition.x + 180.0f, m_ClassFlag.transform.localPosition.y + 2, 0);
			m_Stars.Add(star);

		}

        // Tire icons are laid out from the heart group's position, 50 units apart, scaled to their
        // sprite's outer size, and each gets a TweenFillAmount for RebuildWidget to drive.
        float startX = m_HeartGroup.localPosition.x;
        float startY = m_HeartGroup.localPosition.y;
        UnityEngine.Object tireIcon = Resources.Load("UI/Normal/ItemTire");
        for (int i = 0; i < MaxTireCount; i++)
        {
            GameObject t = Instantiate(tireIcon) as GameObject;
            t.transform.parent = m_ShowTire.transform;
            t.transform.localPosition = new Vector3(startX + i * 50, startY, 0);
            UISprite sp = t.GetComponent<UISprite>();
            t.transform.localScale = new Vector3(sp.sprite.outer.width, sp.sprite.outer.height, 1);
            t.AddComponent<TweenFillAmount>();
            m_TireIcons.Add(t.GetComponent<UIFilledSprite>());
        }


    }


    public void PlayGetLoginAwordAnim(Vector3 worldPos)
    {
        

    }

    void PlayGetLoginAwordAnimFinish(UITweener t)
    {

    }

    /// <summary>
    /// Only the upper bound is clamped: 7 tires still returns icon 4.
    /// </summary>
    public Vector3 GetCurrentHeartWorldPos()
    {
        int index = ssPlayerInfo.Tire > 4 ? 4 : ssPlayerInfo.Tire;
        return m_TireIcons[index].transform.position;
    }

    /// <summary>
    /// Only changes the label at five or more tires: exactly five shows a yellow "Max", and more
    /// shows white "+" plus the excess, so 8 gives "+3". Below five, Update writes the countdown
    /// instead.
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
        // The countdown refreshes at most once per second, tracked by mLastRefillTimeUpdateTime,
        // and only while below the cap with a refill pending.
        if (ssPlayerInfo.Tire < MaxTireCount && ssHeartData.NextRefillTireTime > 0.0f && Time.time - mLastRefillTimeUpdateTime > 1.0f)
		{
            m_LabelTime.text = GetTimeString(ssHeartData.NextRefillTireTime);
            m_LabelTime.color = Color.white;
            mLastRefillTimeUpdateTime = Time.time;
		} 
	}

	/// <summary>
	/// Minutes are capped at 59, but seconds are still time mod 60: 125.7 gives "2:05" and 4000
	/// gives "59:40".
	/// </summary>
	string GetTimeString(float time)
	{
		uint min = (uint)(time / 60f);
        min = (uint)(min > 59 ? 59 : min);
		uint sec = (uint)time % 60;
		return min.ToString() + ":" + sec.ToString("d2");
	}
	
    float mLastRefillTimeUpdateTime;

	public void RefreshTopBackButton()
	{
		if (this.gameObject.active)
		{
			// A state value of 0 shows the home button instead of the back button; nothing changes
			// while this object is inactive.
			if ((int)ViewGarage.m_CurrentUIState == 0)
			{
				m_TopBackButton.SetActiveRecursively(false);
				m_HomeButton.SetActiveRecursively(true);
			}
			else
			{
				m_TopBackButton.SetActiveRecursively(true);
				m_HomeButton.SetActiveRecursively(false);
			}
		}
	}

    public override void RebuildWidget()
    {
		RefreshTopBackButton();


		m_LabelTrophy.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
        m_LabelTrophy2.text = ssUtil.FmtNum(ssPlayerInfo.Trophy);
        m_LabelGold.text = ssUtil.FmtNum(ssPlayerInfo.Gold);
        m_LabelGold2.text = ssUtil.FmtNum(ssPlayerInfo.Gold);

        // Icons below the tire count are full, the next one is partly filled and tweened to full
        // over the remaining refill time, and the rest are empty. With RefillTime 600 and 150
        // left, it starts at 0.75 and reaches 1 after 150 seconds.
        for (int i = 0; i < MaxTireCount; i++)
        {
            m_TireIcons[i].gameObject.GetComponent<TweenFillAmount>().enabled = false;
            if (i < ssPlayerInfo.Tire)
            {
                m_TireIcons[i].fillAmount = 1f;
            }
            else if (i == ssPlayerInfo.Tire)
            {
                m_TireIcons[i].fillAmount = (ssHeartData.RefillTime - ssHeartData.NextRefillTireTime) / ssHeartData.RefillTime;
                TweenFillAmount.Begin(m_TireIcons[i].gameObject, ssHeartData.NextRefillTireTime, 1f);
            }
            else
            {
                m_TireIcons[i].fillAmount = 0;
            }
        }

		// The hangar shows the car class panel; the shop shows tires and diamonds and hides the
		// class root; other states keep whatever was visible.
		if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_HANGAR)
		{
			m_ShowClass.SetActiveRecursively(true);
			m_ShowTire.SetActiveRecursively(false);
			m_ShowDiamend.SetActiveRecursively(false);

			ChangeClass();
		}
		else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_SHOP)
		{
			m_ShowClass.SetActiveRecursively(false);
			m_ShowTire.SetActiveRecursively(true);
            m_ShowDiamend.SetActiveRecursively(true);
			m_ClassRoot.SetActiveRecursively(false);
      
		}

        RefreshTireCount();
    }


    public void PlayEffect()
    {
        // Removing any pending call first means repeated calls fire only once, 0.5 seconds after
        // the last one.
        CoroutineManager.RemoveInvoke(this, "DelayPlayEffect");
        CoroutineManager.Invoke(this, "DelayPlayEffect", 0.5f);
    }

    private void DelayPlayEffect()
    {
        m_Effect1.SetActiveRecursively(true);
        m_Effect1.SendMessage("Play");
    }

	void ChangeClass()
	{
		List<uint> cars = Garage.Instance.m_CurCarsTypeList;
		int index = Garage.Instance.m_CurrentIndex;
        // An out-of-range index wraps, so index 7 with 3 cars picks car 1. An empty list logs a
        // warning and leaves the display unchanged, as does a car with no vehicle data.
        if (index >= cars.Count)
        {
            if (cars.Count > 0)
            {
                index = index % cars.Count;
            }
            else
            {
                index = -1;
                ssLogger.LogWarning("CarList Is Empty!!!!");
            }
        }

        ssPlayerProfile pp = ssPlayerProfile.Instance;
        if (index >= 0)
        {
            uint id = cars[index];
            if (!pp.m_VehicleData.ContainsKey(id))
            {
                ssLogger.LogWarning("Car Not Exist, ID = " + id);
                return;
            }

			SSRes.VehicleParam vehicle_info = pp.m_VehicleData[id];
			
            sbyte rate = vehicle_info.chRate;
            Protocol.VEHICLE_TYPE vehicle_type = (Protocol.VEHICLE_TYPE)vehicle_info.bVehicleType;
            // R-shape and transformer cars use the m_ClassR sprite with the ClassR or ClassT
            // prefix; all others use m_Class.
            if (vehicle_type == Protocol.VEHICLE_TYPE.VET_RSHAPE_CAR)
            {
                m_ClassR.spriteName = "ClassR" + rate.ToString();
                m_ClassR.gameObject.active = true;
                m_Class.gameObject.active = false;
            }
            else if(vehicle_type == Protocol.VEHICLE_TYPE.VET_TRANSFOMER)
            {
                m_ClassR.spriteName = "ClassT" + rate.ToString();
                m_ClassR.gameObject.active = true;
                m_Class.gameObject.active = false;
            }
            else
            {
                m_Class.spriteName = "Class" + rate.ToString();
                m_ClassR.gameObject.active = false;
                m_Class.gameObject.active = true;
            }
            m_ClassFlag.spriteName = "ClassFlag" + rate.ToString();
            m_CarName.text = StringUtility.UTF8BytesToString(ref vehicle_info.szName);

            // Star i is shown when i <= rate, so rate 2 shows three stars, rate 4 or more shows
            // all five, and a negative rate shows none.
            for (int i = 0; i < 5; i++)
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
    /// Back steps from the shop to the hangar and from the hangar to home; other states are
    /// ignored.
    /// </summary>
    protected void OnBack()
    {
        if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_SHOP)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.FIGHTER_HANGAR);
        }
        else if (ViewGarage.m_CurrentUIState == ViewGarage.UIState.FIGHTER_HANGAR)
        {
            ViewGarage.Instance.SetUIState(ViewGarage.UIState.HOME);
        }
    }

    public void OnAddTire()
    {
        MenuShopGold _script = MenuShopGold.Create();
        _script.SendMessage("Select1");   
    }

    public void OnAddGold()
    {
        MenuShopGold _script = MenuShopGold.Create();
        _script.SendMessage("Select2");     
    }

    public void OnAddTrophy()
    {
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

    void onNotifyIntegral(int tireIndex)
    {
        // Starts the cooldown on the icon after tireIndex; an index of 4 or above has no next icon
        // and is skipped.
        if (tireIndex >= MaxTireCount - 1)
            return;
        
        m_TireIcons[tireIndex + 1].GetComponent<TireController>().BeginCD(0.0f);
    }

    void OnNotifyUpdateCDTime(float time)
    {

    }


    public void ScrollMoney(int newValue)
    {

        // The old value is read back from the label text. The time is 0 when the old value is 0,
        // otherwise 1 minus 0.8 times the relative gain, floored at 0: going from 1000 to 1500
        // gives 0.6, and any gain of 125% or more gives 0.
        int oldValue = System.Int32.Parse(m_LabelGold.text);
        float time = oldValue != 0 ? Mathf.Max(0.0f, 1.0f - ((float)(newValue - oldValue) / (float)oldValue) * 0.8f) : 0.0f;
        m_LabelGold.BeginSmoothNumber(oldValue, newValue, false, 1.5f, time);
        m_LabelGold2.BeginSmoothNumber(oldValue, newValue, false, 1.5f, time);

    }

    /// <summary>
    /// Each of the three list handlers switches the garage filter and does nothing when no Garage
    /// instance exists.
    /// </summary>
    public void OnChangeNormalCarList()
    {
        if (Garage.Instance != null)
        {
            Garage.Instance.FilterByType(Garage.CarListType.Normal);
        }
    }

    public void OnChangeRCarList()
    {
        if (Garage.Instance != null)
        {
            Garage.Instance.FilterByType(Garage.CarListType.RType);
        }
    }

    public void OnChangeTCarList()
    {
        if (Garage.Instance != null)
        {
            Garage.Instance.FilterByType(Garage.CarListType.Transform);
        }
    }

    public void RefreshCarTypeSelect()
    {

    }

}
