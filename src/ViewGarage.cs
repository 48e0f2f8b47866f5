/*
 * Drives the out-of-race menu screens. Awake creates each menu component and stores it in a
 * dictionary keyed by its type name, and also exposes this component through a static Instance.
 * SetUIState then shows the menus named in the m_UIState row for the chosen state and hides every
 * other non-null registered menu. Each state switch also flips between the garage and arsenal
 * scene objects through ChangeMode, and when a Garage exists it moves the matching 3D camera. The
 * current state lives in a static field, so RefreshCurrentUI and ConfigUpdate can replay it after
 * data changes. While a MenuWeekResult panel opened by ShowWeekResult exists, state switches are
 * ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Protocol;

/// <summary>
/// 指示池,负责管理所有界面
/// </summary>
public class ViewGarage : MonoBehaviour , IMenuComponentContainer
{

    const int m_MinScreenHeight = 640;	// 非Fighter模式下 最小适配高度
    const int m_MaxScreenHeight = 720;	// 非Fighter模式下 最大适配高度
    const int m_MinScreenHeightFighter = 960;	// Fighter模式下 最小适配高度
    const int m_MaxScreenHeightFighter = 960;	// Fighter模式下 最大适配高度

    /// <summary>
    /// After ChangeMode runs, exactly one of m_Garage and m_Arsenal is active: the arsenal for
    /// ARSENAL, SHARE_WEAPON and WEAPON_VIEW, and the garage for every other state.
    /// </summary>
    public GameObject m_Garage = null;						// 车库模式对象
    public GameObject m_Arsenal = null;						// 武器库模式对象

    // 说明:更改此对象只能使用UIState的枚举值,以后需要增加子界面直接在此添加即可;
    // 允许七个同时出现(暂时是人工控制的,如果更改,则仅仅修改index和存储数组长度即可)
    public string[,] m_UIState = new string[,]{
        {"MenuTopNav", "AnchorReady", "MenuFriend", "MenuStartInHall", string.Empty, string.Empty, string.Empty},
        {"MenuTopNav", "MenuShop", "MenuQuickStart", string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav", "MenuGarage", "MenuArrow", "MenuQuickStart", string.Empty, string.Empty, string.Empty},
        {"MenuTopNav", "MenuRacer", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav", "MenuPVP", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty}, 
        {"MenuTopNav", "MenuGarage", "MenuModi", "MenuQuickStart", string.Empty, string.Empty, string.Empty },
        {"MenuTopNav", "MenuRefitting", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty },
        {"MenuViewCar", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuQuest", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuMail", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuPlayerInfo", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuMedal", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuFriendBonus", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","FriendFundProc", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuSetting", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuFlow", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav","MenuLocation", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuHelp", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuPowerUp", "MenuTopNav", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuFeedBack", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuShareCar", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuLottery", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav", "MenuBuyVIP", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        {"MenuTopNav", "MenuGarage", "MenuVChangePower", "MenuQuickStart", string.Empty, string.Empty, string.Empty }, //车辆战斗力变化
        {"MenuTopNav", "MenuPrix", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty }, //比赛菜单
        {"MenuTopNav", "MenuPrixDetail", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty }, //比赛详情(主页)
        {"MenuTopNav", "MenuPrixRank", "MenuQuickStart", string.Empty, string.Empty, string.Empty, string.Empty }, //比赛积分榜
        {"MenuTopNav", "MenuPrixAward", "MenuQuickStart", string.Empty, string.Empty, string.Empty, string.Empty }, //比赛排名奖励榜
        {"MenuTopNav", "MenuPrixHonor", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty }, //我的比赛荣耀
        {"MenuTopNav", "FighterHangar", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty      }, //	战机机库UI
        {"MenuTopNav", "FighterShop", "FighterStart",		 string.Empty, string.Empty, string.Empty, string.Empty    },				//	战机商店UI
        {"MenuTopNav", "FighterRelay", "FighterStart",		 string.Empty, string.Empty, string.Empty, string.Empty    },
        {"MenuTopNav", "WorldPVP", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty    },					//	WorldPVPUI;
        {"MenuTopNav", "WorldPVPList", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty    },					//	WorldPVP 列表查询UI
        {"MenuTopNav", "WorldPVPFriend", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty    },					//	WorldPVP 好友房UI
        {"MenuTopNav", "WorldPVPRoom", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty      },					//	WorldPVP 房间UI
        {"WorldPVPMatch", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty    },					//	WorldPVP 匹配UI
        {"WorldPVPSettle", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty   },					//	WorldPVP 结算UI
        { "MenuTopNav", "MenuRelay", "MenuQuickStart", string.Empty, string.Empty, string.Empty, string.Empty   }, 
        { "MenuGetPoint", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty   }, //获取积分
        { "MenuArsenalTopNav", "MenuArsenal", "MenuQuickStart", string.Empty, string.Empty, string.Empty, string.Empty }, // 武器库界面
        { "MenuShareWeapon", " ", " ", string.Empty, string.Empty, string.Empty, string.Empty   }, //武器分享
        { "MenuViewWeapon", " ", " ", string.Empty, string.Empty, string.Empty, string.Empty   }, // 武器界面
        { "MenuSelectLevel", "MenuLevelTopNav", " ", string.Empty, string.Empty, string.Empty, string.Empty   }, // 选关界面
        { "MenuLevelInfo", "MenuLevelTopNav", " ", string.Empty, string.Empty, string.Empty, string.Empty   }, // 关卡介绍界面
        { "MenuTopNav", "MenuStarInfo", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty}, //星际赛界面
        { "MenuTopNav", "MenuStarQuest", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty}, //星际赛任务界面
        { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
        { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty},
    };

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns null before the first Awake and
    /// after this component is destroyed.
    /// </summary>
    private static ViewGarage m_View = null;

    /// 是否是fighter模式
    public bool IsFighterMode
    {
        get
        {
            // Fighter mode depends only on the player's race mode being GM_DF, not on the current
            // UI state.
            return GameMode.GM_DF == ssPlayerInfo.m_RaceMode;
        }
    }

    /// <summary>
    /// 主界面
    /// </summary>
    public static ViewGarage Instance
    {
        get
        {
            return m_View;
        }
    }

    /// <summary>
    /// 保存所有菜单
    /// </summary>
    private Dictionary<string, MenuComponentBase> m_Menu = new Dictionary<string, MenuComponentBase>();


    /// <summary>
    /// Must be assigned before Awake runs, because Awake dereferences it at once and passes it to
    /// every menu it creates.
    /// </summary>
    public Camera m_UICamera;							// UI相机
    /// <summary>
    /// Cached in Awake and passed to every MenuComponent Create call made by this class, including
    /// the week-result panels.
    /// </summary>
    private GameObject cachedGo;

    /// <summary>
    /// Clearing the static reference makes Instance return null once this screen is gone, so code
    /// that reaches this class through Instance must handle null.
    /// </summary>
    void OnDestroy()
    {
        m_Menu.Clear();
        m_View = null;
    }



    // 设置菜单
    public void SetMenuComponent<T>(T menuComp) where T : MenuComponent<T>
    {
        // The key is typeof(T).ToString(), the same key Awake uses, so this replaces any menu
        // already registered for T. SetUIState can only show it if that exact string appears in a
        // row of m_UIState.
        m_Menu[typeof(T).ToString()] = menuComp;
    }

    // 改变模式
    public void ChangeMode()
    {
        // Reads the static m_CurrentUIState, so SetUIState must assign the new state before
        // calling this. Each object is toggled only when its active flag differs from the target,
        // which skips redundant activation and deactivation.
        if (m_CurrentUIState == UIState.ARSENAL ||m_CurrentUIState == UIState.SHARE_WEAPON ||m_CurrentUIState == UIState.WEAPON_VIEW ) {

            if (m_Garage.active)
            {
                m_Garage.SetActiveRecursively(false);
            }

            if (!m_Arsenal.active)
            {
                m_Arsenal.SetActiveRecursively(true);
            }
        }
        else
        {
            if (!m_Garage.active)
            {
                m_Garage.SetActiveRecursively(true);
                // Besides activating the garage hierarchy, this explicitly sends an OnEnable
                // message to its components. It happens only on the transition from inactive to
                // active.
                m_Garage.SendMessage("OnEnable");
            }

            if (m_Arsenal.active)
            {
                m_Arsenal.SetActiveRecursively(false);
            }
        }

    }

    void Awake()
    {

        // Published first, so Instance is already set while the menus below are being created.
        m_View = this;
        cachedGo = gameObject;
        // With CameraClearFlags.Nothing, the UI camera keeps what earlier cameras rendered this
        // frame and draws the menus over it.
        m_UICamera.clearFlags = CameraClearFlags.Nothing;
        ssGame.UICamera = m_UICamera;

        // Creates a host object with an ssGame component on demand when this scene starts without
        // one. Start relies on ssGame.Instance when it unpauses.
        if (ssGame.Instance == null)
        {
            GameObject ssGameGo = new GameObject("ssGame");
            ssGameGo.AddComponent<ssGame>();
        }

        // Each entry is keyed by the component type, not by the prefab path. MenuShop loaded from
        // MenuShop2 is matched by "MenuShop", and MenuCarClick loaded from MenuVehicleView is
        // matched by "MenuCarClick". A registered menu whose type name is in no m_UIState row,
        // such as MenuLeftNav or MenuWebView, is hidden by every SetUIState call that passes the
        // week-result check, as long as its entry is not null.
        m_Menu[typeof(MenuQuest).ToString()] = MenuComponent<MenuQuest>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuQuest", false);		//任务
        m_Menu[typeof(MenuPVP).ToString()] = MenuComponent<MenuPVP>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuPVP", false);	// pvp
        m_Menu[typeof(MenuViewCar).ToString()] = MenuComponent<MenuViewCar>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuViewCar", false);//赛车界面,核心按钮
        m_Menu[typeof(MenuLeftNav).ToString()] = MenuComponent<MenuLeftNav>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuLeftNav", false);

        m_Menu[typeof(MenuQuickStart).ToString()] = MenuComponent<MenuQuickStart>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuQuickStart", false); ;//快速开始按钮
        m_Menu[typeof(MenuTopNav).ToString()] = MenuComponent<MenuTopNav>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuTopNav", false);//改头换面菜单(上方导航)

        m_Menu[typeof(MenuShop).ToString()] = MenuComponent<MenuShop>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuShop2", false);//商店菜单
        m_Menu[typeof(MenuModi).ToString()] = MenuComponent<MenuModi>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuModi", false);//改装菜单
        m_Menu[typeof(MenuRefitting).ToString()] = MenuComponent<MenuRefitting>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuRefitting", false);//改装菜单
        m_Menu[typeof(MenuGarage).ToString()] = MenuComponent<MenuGarage>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuGarage", false);//车库菜单
        m_Menu[typeof(MenuFriend).ToString()] = MenuComponent<MenuFriend>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuFriend", false);//好友菜单
        m_Menu[typeof(MenuRacer).ToString()] = MenuComponent<MenuRacer>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuRacer", false);//赛车手菜单
        m_Menu[typeof(MenuArrow).ToString()] = MenuComponent<MenuArrow>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuArrow", false);//箭头菜单
        m_Menu[typeof(MenuSetting).ToString()] = MenuComponent<MenuSetting>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuSetting", false);//设置菜单     
        m_Menu[typeof(MenuMail).ToString()] = MenuComponent<MenuMail>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuMail", false);//邮件菜单
        m_Menu[typeof(MenuWebView).ToString()] = MenuComponent<MenuWebView>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuWebView", false);//网页菜单
        m_Menu[typeof(MenuPlayerInfo).ToString()] = MenuComponent<MenuPlayerInfo>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuPlayerInfo", false);//玩家信息菜单
        m_Menu[typeof(MenuMedal).ToString()] = MenuComponent<MenuMedal>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuMedal", false);//奖章菜单    
        m_Menu[typeof(MenuCarClick).ToString()] = MenuComponent<MenuCarClick>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuVehicleView", false);//3d对象点击  
        m_Menu[typeof(MenuAchievementInfo).ToString()] = MenuComponent<MenuAchievementInfo>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuAchievementInfo", false);//成就信息  
        m_Menu[typeof(MenuFriendBonus).ToString()] = MenuComponent<MenuFriendBonus>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuFriendBonus", false);//邀请好友大礼包  
        m_Menu[typeof(MenuSetting).ToString()] = MenuComponent<MenuSetting>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuSetting", false);//设置菜单  
        m_Menu[typeof(MenuFlow).ToString()] = MenuComponent<MenuFlow>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuFlow", false);//流量统计菜单  
        m_Menu[typeof(MenuLocation).ToString()] = MenuComponent<MenuLocation>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuLocation", false);//支付地点功能菜单  
        m_Menu[typeof(MenuHelp).ToString()] = MenuComponent<MenuHelp>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuHelp", false);// 帮助界面
        m_Menu[typeof(MenuPowerUp).ToString()] = MenuComponent<MenuPowerUp>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuPowerUp", false);// PowerUP界面
        m_Menu[typeof(MenuFeedBack).ToString()] = MenuComponent<MenuFeedBack>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuFeedBack", false);// 反馈界面
        m_Menu[typeof(MenuShareCar).ToString()] = MenuComponent<MenuShareCar>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuShareCar", false);// 分享车辆界面
        m_Menu[typeof(MenuLottery).ToString()] = MenuComponent<MenuLottery>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuLottery", false);// 抽奖界面
        m_Menu[typeof(MenuBuyVIP).ToString()] = MenuComponent<MenuBuyVIP>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuBuyVIP", false);// 购买VIP界面
        m_Menu[typeof(MenuVChangePower).ToString()] = MenuComponent<MenuVChangePower>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuVChangePower", false);//车辆战斗力变化
        m_Menu[typeof(MenuGetPoint).ToString()] = MenuComponent<MenuGetPoint>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuGetPoint", false);//获取积分

        m_Menu[typeof(MenuPrix).ToString()] = MenuComponent<MenuPrix>.Create(this, cachedGo, m_UICamera, "UI/Prix/MenuPrix", false); //比赛菜单
        m_Menu[typeof(MenuPrixDetail).ToString()] = MenuComponent<MenuPrixDetail>.Create(this, cachedGo, m_UICamera, "UI/Prix/MenuPrixDetail", false); // 比赛详情(主页);
        m_Menu[typeof(MenuPrixRank).ToString()] = MenuComponent<MenuPrixRank>.Create(this, cachedGo, m_UICamera, "UI/Prix/MenuPrixRank", false); // 比赛积分榜
        m_Menu[typeof(MenuPrixAward).ToString()] = MenuComponent<MenuPrixAward>.Create(this, cachedGo, m_UICamera, "UI/Prix/MenuPrixAward", false); // 比赛排名奖励榜
        m_Menu[typeof(MenuPrixHonor).ToString()] = MenuComponent<MenuPrixHonor>.Create(this, cachedGo, m_UICamera, "UI/Prix/MenuPrixHonor", false); // 比赛荣耀界面
        m_Menu[typeof(FighterStart).ToString()] = MenuComponent<FighterStart>.Create(this, cachedGo, m_UICamera, "UI/Fighter/FighterStart", false);  //	战机开始菜单
        m_Menu[typeof(FighterTopNav).ToString()] = MenuComponent<FighterTopNav>.Create(this, cachedGo, m_UICamera, "UI/Fighter/FighterTopNav", false);	//	战机上方导航
        m_Menu[typeof(FighterHangar).ToString()] = MenuComponent<FighterHangar>.Create(this, cachedGo, m_UICamera, "UI/Fighter/FighterHangar", false);  //	战机机库UI
        m_Menu[typeof(FighterShop).ToString()] = MenuComponent<FighterShop>.Create(this, cachedGo, m_UICamera, "UI/Fighter/FighterShop", false);		//	战机商店UI
        m_Menu[typeof(FighterRelay).ToString()] = MenuComponent<FighterRelay>.Create(this, cachedGo, m_UICamera, "UI/Fighter/FighterRelay", false);	//	战机中继

        m_Menu[typeof(WorldPVP).ToString()] = MenuComponent<WorldPVP>.Create(this, cachedGo, m_UICamera, "UI/PVP/WorldPVP", false);				//	WorldPVPUI;
        m_Menu[typeof(WorldPVPList).ToString()] = MenuComponent<WorldPVPList>.Create(this, cachedGo, m_UICamera, "UI/PVP/WorldPVPList", false);	//	WorldPVP 列表查询UI
        m_Menu[typeof(WorldPVPFriend).ToString()] = MenuComponent<WorldPVPFriend>.Create(this, cachedGo, m_UICamera, "UI/PVP/WorldPVPFriend", false);			//	WorldPVP 好友房UI
        m_Menu[typeof(WorldPVPRoom).ToString()] = MenuComponent<WorldPVPRoom>.Create(this, cachedGo, m_UICamera, "UI/PVP/WorldPVPRoom", false);				//	WorldPVP 房间UI
        m_Menu[typeof(WorldPVPMatch).ToString()] = MenuComponent<WorldPVPMatch>.Create(this, cachedGo, m_UICamera, "UI/PVP/WorldPVPMatch", false);			//	WorldPVP 匹配UI
        m_Menu[typeof(WorldPVPSettle).ToString()] = MenuComponent<WorldPVPSettle>.Create(this, cachedGo, m_UICamera, "UI/PVP/WorldPVPSettle", false);		//	WorldPVP 结算UI
        m_Menu[typeof(MenuRelay).ToString()] = MenuComponent<MenuRelay>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuRelay", false);
        m_Menu[typeof(MenuArsenal).ToString()] = MenuComponent<MenuArsenal>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuArsenal", false);			//	武器界面
        m_Menu[typeof(MenuArsenalTopNav).ToString()] = MenuComponent<MenuArsenalTopNav>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuArsenalTopNav", false);			//	武器库上方导航
        m_Menu[typeof(MenuShareWeapon).ToString()] = MenuComponent<MenuShareWeapon>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuShareWeapon", false);			//   武器分享
        m_Menu[typeof(MenuViewWeapon).ToString()] = MenuComponent<MenuViewWeapon>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuViewWeapon", false);			//   武器查看
        m_Menu[typeof(MenuSelectLevel ).ToString()] = MenuComponent<MenuSelectLevel>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuSelectLevel", false);			//   选关界面
        m_Menu[typeof(MenuLevelInfo).ToString()] = MenuComponent<MenuLevelInfo>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuLevelInfo", false);			//   关卡介绍界面
        m_Menu[typeof(MenuLevelTopNav).ToString()] = MenuComponent<MenuLevelTopNav>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuLevelTopNav", false);			//   关卡上方导航

        m_Menu[typeof(MenuStartInHall).ToString()] = MenuComponent<MenuStartInHall>.Create(this, cachedGo, m_UICamera, "UI/Normal/MenuStartInHall", false);	//首页(核心)
        m_Menu[typeof(MenuStarInfo).ToString()] = MenuComponent<MenuStarInfo>.Create(this, cachedGo, m_UICamera, "UI/Normal/StarRace/MenuStarInfo", false);//星际界面
        m_Menu[typeof(MenuStarQuest).ToString()] = MenuComponent<MenuStarQuest>.Create(this, cachedGo, m_UICamera, "UI/Normal/StarRace/MenuStarQuest", false);//星际任务界面
        // Runs after every menu above has been registered.
        RechargeManager.Instance.Init();

    }
	
    void Start()
    {
        // Unpauses the game as soon as the garage scene starts, before the music and coroutines
        // begin.
        ssGame.Instance.SetPause(false);

        // 播放BGM
        ssAudioManager.PlayBGM(BGStatus.BGS_GARAGE, true);

        // Clear followed by Init resets the coroutine manager against the real-time clock, which,
        // unlike Time.time, is not scaled by Time.timeScale.
        CoroutineManager.Clear();
        CoroutineManager.Init(Time.realtimeSinceStartup);
        // Until the player's base info is present, RefreshCurrentUI does nothing, so replaying the
        // UI state waits on this data.
        ssPlayerInfo.Instance.RequestGetPlayerInfo();
    }

    /// <summary>
    /// 刷新当前UI
    /// </summary>
    public void RefreshCurrentUI()
    {
        // Without the player's base info, nothing is re-applied. Once it exists, the stored static
        // state is passed back through SetUIState, which re-applies menu visibility, garage or
        // arsenal mode and camera placement.
        if (ssPlayerInfo.m_SelfPlayerBaseInfo != null)
        {
            SetUIState(m_CurrentUIState);
        }

    }

    /// <summary>
    /// UI状态索引,与m_UIState的index对应
    /// </summary>
    public enum UIState
    {
        /// <summary>
        /// Values from HOME = 0 upward are used directly as row indexes into m_UIState, so a new
        /// state must be added at the same position in both the enum and the table. STATE_NULL (-1)
        /// has no row. SHOP_GOLD (14), SHOP_DIAMOND (48) and ONLY_BACKGROUND (49) point to
        /// all-empty rows, so selecting one of them hides every non-null registered menu.
        /// </summary>
        STATE_NULL = -1,								//	状态空
        HOME = 0,										//	home页面
        SHOP,											//	商店页面
        GARAGE,											//	车库页面
        RACER,											//	赛车手
        PVP,											//	pvp页面
        MODI,											//	改车页面
        Refitting,										//	改装页面
        CAR_VIEW,										//	预览页面
        QUEST,											//	任务页面
        MAIL,											//	邮件
        PLAYER_INFO,									//	玩家信息
        MEDAL,											//	奖章
        FRIEND_BONUS,									//	邀请好友大礼包
        FRIEND_FUND,									//	友情基金
        SHOP_GOLD,										//	商店充值金币
        SETTING,										//	设置
        FLOW,											//	流量统计菜单 
        LOCATION,										//	支付地点功能菜单 
        HELP,											//	帮助
        POWERUP,										//	PowerUp
        FEEDBACK,										//	反馈
        SHARE_CAR,										//	分享车辆
        LOTTERY,										//	抽奖
        BUYVIP,											//	购买VIP
        VCHANGE_POWER,									//	车辆战斗力变化
        PRIX,											//	比赛
        PRIX_DETAIL,									//	比赛详情(主界面)
        PRIX_RANK,										//	比赛积分榜
        PRIX_AWARD,										//	比赛排名奖励榜
        PRIX_HONOR,										//	比赛荣耀界面
        FIGHTER_HANGAR,									//	战机机库
        FIGHTER_SHOP,									//	战机商店
        FIGHTER_RELAY,									//	战机中继
        WORLD_PVP,										//	WorldPVP;
        WORLD_PVP_LIST,									//	WorldPVP 列表查询UI
        WORLD_PVP_FRIEND,								//	WorldPVP 好友房UI
        WORLD_PVP_ROOM,									//	WorldPVP 房间UI
        WORLD_PVP_MATCH,								//	WorldPVP 匹配UI
        WORLD_PVP_SETTLE,								//	WorldPVP 结算UI	
        RELAY,											//	中继赛
        GET_POINT,										//	获取积分
        ARSENAL,										//	武器库
        SHARE_WEAPON,									//	武器库分享
        WEAPON_VIEW,									//	武器库查看界面
        SELECT_LEVEL,									//	选关界面
        LEVEL_INFO,										//	关卡介绍界面
        STARINFO,										//  星际赛UI
        STARQUEST,										//	星际任务UI
        SHOP_DIAMOND,									//  钻石充值界面  
        ONLY_BACKGROUND,								//  只有背景
    }

    /// <summary>
    /// Being static, the state outlives this component and is kept across scene loads for the whole
    /// run. It starts as HOME.
    /// </summary>
    public static UIState m_CurrentUIState = UIState.HOME;	// 当前UI状态
    /// <summary>
    /// Example: GARAGE is row 2, which lists MenuTopNav, MenuGarage, MenuArrow and MenuQuickStart.
    /// The scan stops at index 4 and those four are shown. Every other non-null menu is hidden,
    /// ChangeMode activates m_Garage, and the camera moves to the GARAGE position.
    /// </summary>
    public void SetUIState(UIState state)
    {
        // While a MenuWeekResult panel exists, the whole call is dropped, including the update of
        // m_CurrentUIState. MenuWeekResultDF is not checked here.
        if (MenuComponent<MenuWeekResult>.HasInstance)
        {
            return;
        }

        m_CurrentUIState = state;
        ChangeMode();

        //遍历数组,设置要显示的组件
        ArrayList arrTotal = new ArrayList();
        // Collects the row's names up to the first null or empty entry, and slots after it are
        // never read. A single-space entry is not empty, so it is collected and the scan
        // continues, but it matches no registered type-name key. Names such as "AnchorReady" only
        // take effect if a menu is registered under that key.
        for (int i = 0; ; ++i)
        {
            string name = m_UIState[(int)m_CurrentUIState, i];
            if (!string.IsNullOrEmpty(name))
            {
                arrTotal.Add(name);
            }
            else
            {
                break;
            }
        }


        // Keys are copied first because an entry may be reassigned inside the loop, and changing a
        // Dictionary while enumerating its Keys can invalidate the enumerator.
        List<string> keys = new List<string>();
        foreach (string val in m_Menu.Keys)
        {
            keys.Add(val);
        }
            
        foreach (string menu in keys)
        {
            if (arrTotal.Contains(menu))
            {
                // A null entry is instantiated by name first. The Visable call that follows reads
                // m_Menu again, so that creation must leave the new instance under the same key.
                if (m_Menu[menu] == null)
                {
                    MenuComponentBase.CreateInstanceByName(menu);
                }
                m_Menu[menu].Visable(true);
            }
            else if (m_Menu[menu] != null)
            {
                // Only non-null menus outside the row are hidden. A menu that was never
                // instantiated stays uncreated.
                m_Menu[menu].Visable(false);
            }
        }

        // Camera and 3D scene handling runs only when a Garage instance exists. This includes the
        // arsenal cases, even though they use Arsenal.Instance.
        if (Garage.Instance)
        {
            switch (m_CurrentUIState)
            {
                case UIState.CAR_VIEW:
                case UIState.SHARE_CAR:
                    // Viewing and sharing a car both zoom the garage into view mode with the VIEW
                    // camera.
                    Garage.Instance.GarageInView();
                    Garage.Instance.MoveCamera(Garage.CameraType.VIEW);
                    break;
                case UIState.GARAGE:
                    Garage.Instance.GarageOutView();
                    Garage.Instance.MoveCamera(Garage.CameraType.GARAGE);
                    break;
                case UIState.ARSENAL:
                    // 适配武器库Camera的ViewPort,在Arsenal.ArsenalOutView()之前调用
                    ArsenalWeaponCameraAdapter.Instance.PrepareAdjustViewPortRect();
                    ArsenalBulletCameraAdapter.Instance.PrepareAdjustViewPortRect();
                    Arsenal.Instance.ArsenalOutView();
                    // The weapon display camera is off in the arsenal list and turned on for the
                    // sharing and viewing states.
                    Arsenal.Instance.SetWeaponShowCameraActive(false);
                    break;
                case UIState.SHARE_WEAPON:
                case UIState.WEAPON_VIEW:
                    Arsenal.Instance.ArsenalInView();
                    Arsenal.Instance.SetWeaponShowCameraActive(true);
                    break;
                default:
                    // Every state without its own case takes this branch, HOME included, and ends
                    // with the camera at the SHOP position.
                    Garage.Instance.GarageOutView();

                    // 已拥有的车辆在脱离车库动态模型之后，应该恢复动态模型
                    Garage.Instance.RestoreAlreadyHasCar();

                    Garage.Instance.MoveCamera(Garage.CameraType.SHOP);
                    break;

            }
        }

        // Runs for every state change that passes the week-result check, after visibility and
        // m_CurrentUIState have been updated.
        MenuComponent<MenuTopNav>.Instance.RefreshTopBackButton();
    }

    /// <summary>
    /// Changes no dictionary entry, so it can enumerate Keys directly. It leaves m_CurrentUIState
    /// untouched.
    /// </summary>
    void HideAllUI()
    {
        // 遍历所有面板设为不可视
        foreach (string menu in m_Menu.Keys)
        {
            if (m_Menu[menu] != null)
            {
                m_Menu[menu].Visable(false);
            }
        }
    }

    /// <summary>
    /// Hides every registered menu and opens the DF weekly result panel. Because SetUIState checks
    /// only for MenuWeekResult, a later state change can still re-show menus while this panel is
    /// open.
    /// </summary>
    public void ShowWeekResultDF(int lastRank)
    {
        HideAllUI();

        // 显示一周结果
        MenuWeekResultDF weekResult = MenuComponent<MenuWeekResultDF>.Create(null, cachedGo, m_UICamera, "UI/Normal/MenuWeekResultDF");
        weekResult.ShowWeekResult(lastRank);
    }

    /// <summary>
    /// While MenuComponent&lt;MenuWeekResult&gt;.HasInstance is true, SetUIState returns early. The
    /// menus hidden here therefore stay hidden, and RefreshCurrentUI cannot bring them back.
    /// </summary>
    public void ShowWeekResult(int lastRank)
    {
        HideAllUI();

        // 显示一周结果
        MenuWeekResult weekResult = MenuComponent<MenuWeekResult>.Create(null, cachedGo, m_UICamera, "UI/Normal/MenuWeekResult");
        weekResult.ShowWeekResult(lastRank);
    }


    /// <summary>
    /// Handles a config update by its type. Commodity data re-initialises the shop and racer menus,
    /// red-point config replays the current UI, and Android adaptation config re-initialises
    /// graphics quality. Any other type is ignored.
    /// </summary>
    private void ConfigUpdate(ssPlayerProfile.NetTaskType type)
    {
        if (type == ssPlayerProfile.NetTaskType.commodity)
        {
            // 商店
            if (MenuComponent<MenuShop>.HasInstance)
            {
                // Records whether the shop was hidden before Init and hides it again afterwards if
                // so, so it ends up hidden whatever Init does. Refresh is called after this block
                // even when no shop instance exists.
                bool flag = !MenuComponent<MenuShop>.Instance.gameObject.active;
                MenuComponent<MenuShop>.Instance.Init();
                if (flag)
                {
                    MenuComponent<MenuShop>.Instance.Visable(false);
                }
            }
            MenuComponent<MenuShop>.Refresh();

            // 赛车手
            if (MenuComponent<MenuRacer>.HasInstance)
            {
                // The racer menu keeps its hidden state across Init in the same way as the shop.
                bool flag = !MenuComponent<MenuRacer>.Instance.gameObject.active;
                MenuComponent<MenuRacer>.Instance.Init();
                if (flag)
                {
                    MenuComponent<MenuRacer>.Instance.Visable(false);
                }
            }
            MenuComponent<MenuRacer>.Refresh();
        }
        else if (type == ssPlayerProfile.NetTaskType.redpointcfg)
        {
            // Goes through RefreshCurrentUI, so nothing changes until the player's base info
            // exists or while a MenuWeekResult panel is shown.
            RefreshCurrentUI();
        }
        else if (type == ssPlayerProfile.NetTaskType.androidadaptcfg)
        {
            ssGFXQuality.Instance.ReInitialize();
        }
    }
}
