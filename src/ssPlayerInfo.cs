/*
 * Holds the local player's session state, split between static fields and an instance reached
 * through ssGame, and runs many of the player's client/server exchanges. Each request method
 * builds a CSMsg, sends it through Network.Instance with a handler in this class, and usually
 * brackets the round trip with MenuLoading.Create and ReleaseObject. Handlers copy server values
 * into the static stores and refresh whichever menus exist. ResponseGetPlayerInfo is the hub: it
 * rebuilds item, racer, vehicle and VIP data, corrects current IDs that have no data, and sends
 * follow-up requests. ActionAfterGetFriendList fills a queue of SingleTask steps that run one at a
 * time, and each step advances only when FinishCurrentTask is called. Reset clears the shared
 * static stores and runs from the constructor and on every logout or relogin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Protocol;
using UnityEngine;

public class ssPlayerInfo
{

	/// <summary>
	/// Static accessor that goes through the game singleton. It returns null while ssGame.Instance
	/// is null, so static callers such as GetVehicleSkill and GetScoreRatio check the result before
	/// using it.
	/// </summary>
	public static ssPlayerInfo Instance
	{
		get
		{
			if (ssGame.Instance == null)
				return null;
			
			return ssGame.Instance.m_PlayerInfo;
		}
	}

	/// <summary>
	/// NoCrack is kept in a BoolCrypto wrapper and read and written through its Value, like the
	/// numeric crypto fields below. Reset sets it back to true.
	/// </summary>
	private BoolCrypto _NoCrack = new BoolCrypto(true);
	public bool NoCrack
	{
		get { return _NoCrack.Value; }
		set { _NoCrack.Value = value; }
	}
	
	//------------------------------------------------------------------------------
	public static Protocol.PlayerBaseInfo m_SelfPlayerBaseInfo;
	/// <summary>
	/// Server UID of the local player. It stays 0 until ResponseGetPlayerInfo fills it, and
	/// RequestGetPlayerInfo and its handler use ID == 0 to tell the first load from a refresh.
	/// </summary>
	public static uint     ID;
	public static GENDER   Gender;
	public static string   NickName;
	public static int      CameraID;
	
	/// <summary>
	/// Balance captured by RequestGetTrophy(true) before a purchase check. ResponseGetPayResult
	/// compares each polled balance against it.
	/// </summary>
	public static int      currentTrophy = 0;
	/// <summary>
	/// Retry budget for pay-result polling. ResponseGetPayResult decrements it for each unchanged
	/// balance and resets it to 3 once polling stops.
	/// </summary>
	public static int      getBalanceTimes = 3;

    /// <summary>
    /// RemoteVehiclePhyParam and StartGameDataParam are filled from the start-game response in
    /// ResponseStartTutorial. GetVehicleSkill and GetScoreRatio read StartGameDataParam and fall
    /// back to defaults while it is null.
    /// </summary>
    public Protocol.VehiclePhyParam RemoteVehiclePhyParam { get; set; }
    public Protocol.StartGameData StartGameDataParam { get; set; }
    public Protocol.DFModeVisibleInfo FriendRelayDFModePara { get; set; }

    private static IntCrypto _startGameRandSeed = new IntCrypto(0);
	/// <summary>
	/// A zero seed counts as unset. The getter logs a warning and replaces it with
	/// UnityEngine.Random.Range(1, 65535), which for ints yields 1 to 65534, so a read never
	/// returns 0.
	/// </summary>
	public static int StartGameRandSeed
	{
		get
		{
			if(_startGameRandSeed.Value == 0)
			{
				ssLogger.LogWarning("Random seed is zero!!!");
				_startGameRandSeed.Value = UnityEngine.Random.Range(1, 65535);
			}

			return _startGameRandSeed.Value; 
		} 
		// The setter ignores the assigned value and stores a fresh random seed in the same 1 to
		// 65534 range. Assigning rerolls the seed; it does not choose one.
		set 
		{ 
			_startGameRandSeed.Value = UnityEngine.Random.Range(1, 65535);
		} 
	}

	private static IntCrypto _GameUseGasRandSeed = new IntCrypto(0);
	/// <summary>
	/// Same scheme as StartGameRandSeed, with its own independent seed: a zero is replaced on read,
	/// and any assignment rerolls.
	/// </summary>
	public static int GameUseGasRandSeed
	{
		get
		{
			if(_GameUseGasRandSeed.Value == 0)
			{
				ssLogger.LogWarning("Random seed is zero!!!");
				_GameUseGasRandSeed.Value = UnityEngine.Random.Range(1, 65535);
			}
			
			return _GameUseGasRandSeed.Value; 
		} 
		set 
		{ 
			_GameUseGasRandSeed.Value = UnityEngine.Random.Range(1, 65535);
		} 
	}
	
	private static IntCrypto _GameBuyGasRandSeed  = new IntCrypto(0);
	/// <summary>
	/// Third independent seed with the same behaviour: a zero read becomes a random value from 1 to
	/// 65534, and any assignment rerolls.
	/// </summary>
	public static int GameBuyGasRandSeed 
	{
		get
		{
			if(_GameBuyGasRandSeed.Value == 0)
			{
				ssLogger.LogWarning("Random seed is zero!!!");
				_GameBuyGasRandSeed.Value = UnityEngine.Random.Range(1, 65535);
			}
			
			return _GameBuyGasRandSeed.Value; 
		} 
		set 
		{ 
			_GameBuyGasRandSeed.Value = UnityEngine.Random.Range(1, 65535); 
		} 
	}

    /// <summary>
    /// Deadline measured in Time.realtimeSinceStartup seconds. Because it starts at 0, the first
    /// successful player-info response always requests the balance. ResponseGetTrophy and
    /// ResponseGetPayResult move it RefreshBalanceInterval ahead.
    /// </summary>
    public static float NextRefreshBalanceTime = 0.0f;
    /// <summary>
    /// 7200 seconds. After a successful balance fetch at 100 s, the next automatic fetch from
    /// ResponseGetPlayerInfo is allowed only after 7300 s.
    /// </summary>
    const float RefreshBalanceInterval = 7200.0f;
    //------------------------------------------------------------------------------

    public static Protocol.GameMode m_RaceMode = GameMode.GM_ENDLESS;

    /// <summary>
    /// ResponseStartTutorial sets this multiplier to wBuyInGameRatio * 0.001. It starts at 1.0
    /// here, but Reset sets it to 0.
    /// </summary>
    public float BuyInGameRatio = 1.0f;

    public bool m_bRandItemActed;

    /// <summary>
    /// Holds the whole last successful invitation-info response. Reset sets it back to null.
    /// </summary>
    public Protocol.CSResFriendGetInvitationInfoPara m_stFriendInvitationInfo;
    /// <summary>
    /// First recharge-type icon content taken from ResponseGetIconInfo. It is null until that
    /// response arrives and again after Reset.
    /// </summary>
    public Protocol.STIconContent m_stPurchaseBonus;

    /// <summary>
    /// Set to 0 by Reset and again when the tutorial starts.
    /// </summary>
    public uint m_LastPassPlayerID;
    public int m_LastRank;

    /// <summary>
    /// Per-instance price values with fixed defaults. No method in this class changes them.
    /// </summary>
    public uint FirstBuyGasTrophyPrice   = 10;
    public uint FirstBuyGasGoldPrice     = 2000;

    /// <summary>
    /// Runtime racer records. Each player-info response rebuilds the list, and
    /// ResponseUpgradeRacerSkill updates entries in place or appends new ones. GetRacerRTInfo
    /// searches it by dwID.
    /// </summary>
    public static List<RacerInfo> m_astRacerInfo = new List<RacerInfo>();

    #region vehicleid and racerid

    private static IntCrypto _CurVehicleID = new IntCrypto(10040);
    /// <summary>
    /// Callers see an unsigned ID, but it is stored in an IntCrypto as int. The casts are plain
    /// conversions, so in the default unchecked context a value above int.MaxValue still
    /// round-trips to the same uint.
    /// </summary>
    public static uint CurVehicleID
    {
        get { return (uint)_CurVehicleID.Value; }
        set { _CurVehicleID.Value = (int)value; }
    }

    //------------------------------------------------------------------------------
    private static IntCrypto _CurRacerID = new IntCrypto(20001);
    public static uint CurRacerID
    {
        get { return (uint)_CurRacerID.Value; }
        set { _CurRacerID.Value = (int)value; }
    }
    //------------------------------------------------------------------------------
    private static IntCrypto _NotInGameVehicleID = new IntCrypto(10040);
    /// <summary>
    /// Private snapshot slots used only by SaveNotInGameVehicleAndRacerID and
    /// RecoverNotInGameVehicleAndRacerID. Their defaults match the defaults of the current IDs.
    /// </summary>
    private static uint NotInGameVehicleID
    {
        get { return (uint)_NotInGameVehicleID.Value; }
        set { _NotInGameVehicleID.Value = (int)value; }
    }

    //------------------------------------------------------------------------------
    private static IntCrypto _NotInGameRacerID = new IntCrypto(20001);
    private static uint NotInGameRacerID
    {
        get { return (uint)_NotInGameRacerID.Value; }
        set { _NotInGameRacerID.Value = (int)value; }
    }
    //------------------------------------------------------------------------------
    public static void SaveNotInGameVehicleAndRacerID()
    {
        // ResponseStartTutorial takes this snapshot before the tutorial overwrites the current
        // vehicle and racer, so the earlier choice can be restored.
        NotInGameVehicleID = CurVehicleID;
        NotInGameRacerID = CurRacerID;
    }

    //------------------------------------------------------------------------------
    public static void RecoverNotInGameVehicleAndRacerID()
    {
        // Copies the snapshot back. Without an earlier save this restores the defaults 10040 and
        // 20001.
        CurVehicleID = NotInGameVehicleID;
        CurRacerID = NotInGameRacerID;
    }

    #endregion

    private static IntCrypto _CurWeaponID = new IntCrypto(40001);
    public static uint CurWeaponID
    {
        get { return (uint)_CurWeaponID.Value; }
        set { _CurWeaponID.Value = (int)value; }
    }

    /// <summary>
    /// Per-ID racer data read by QueryRacerInfo. Both Reset and ResponseGetPlayerInfo clear it.
    /// </summary>
    public static Dictionary<uint, ssRacerInfo> m_RacerList = new Dictionary<uint, ssRacerInfo>();

    #region values about player's base info.
    private static IntCrypto _Tire = new IntCrypto();
    /// <summary>
    /// Base-info counters like this one are filled from the player-info response and zeroed by
    /// Reset. Each is stored through a crypto wrapper instead of a plain field.
    /// </summary>
    public static int Tire
    {
        get { return _Tire.Value; }
        set { _Tire.Value = value; }
    }

    private static IntCrypto _Trophy = new IntCrypto();
    public static int Trophy
    {
        get { return _Trophy.Value; }
        set { _Trophy.Value = value; }
    }


    private static IntCrypto _Gold = new IntCrypto();
    public static int Gold
    {
        get { return _Gold.Value; }
        set { _Gold.Value = value; }
    }


    private static IntCrypto _Energy = new IntCrypto();
    public static int Energy
    {
        get { return _Energy.Value; }
        set { _Energy.Value = value; }
    }
    //------------------------------------------------------------------------------
    private static IntCrypto _BuyEnergyRemainNum = new IntCrypto();
    public static int BuyEnergyRemainNum
    {
        get { return _BuyEnergyRemainNum.Value; }
        set { _BuyEnergyRemainNum.Value = value; }
    }
    //------------------------------------------------------------------------------
    private static IntCrypto _RecvEnergyRemainNum = new IntCrypto();
    public static int RecvEnergyRemainNum
    {
        get { return _RecvEnergyRemainNum.Value; }
        set { _RecvEnergyRemainNum.Value = value; }
    }
    //------------------------------------------------------------------------------
    private static IntCrypto _KeyNum = new IntCrypto();
    public static int KeyNum
    {
        get { return _KeyNum.Value; }
        set { _KeyNum.Value = value; }
    }


    private static IntCrypto _Point = new IntCrypto();
    public static int Point
    {
        get { return _Point.Value; }
        set { _Point.Value = value; }
    }


    /// <summary>
    /// Exp uses LongCrypto because ResponseGetPlayerInfo casts the server's unsigned 64-bit ullExp
    /// to long before storing it.
    /// </summary>
    static private LongCrypto _Exp = new LongCrypto();
    public static long Exp
    {
        get { return _Exp.Value; }
        set { _Exp.Value = value; }
    }
    //------------------------------------------------------------------------------
    public static Int32 Level
    {
        // The level is not stored. Every read recomputes it from the current Exp through
        // ssPlayerProfile.Instance.CalcLevel, so it follows Exp immediately and needs that profile
        // instance to exist.
        get
        {
            return ssPlayerProfile.Instance.CalcLevel(_Exp.Value);
        }
    } 
    #endregion


	/// <summary>
	/// Reset runs with bFromCtor true. It clears the shared stores but skips the broadcast clearing
	/// and config reloads done by later resets. mTaskQueue already exists here because field
	/// initializers run before the constructor body.
	/// </summary>
	public ssPlayerInfo()
	{
        Reset(true);
    }
	
    //------------------------------------------------------------------------------
    private void Reset(Boolean bFromCtor = false)
    {
        // The data classes cleared here are static and outlive a login. Reset empties their lists
        // and counters so one account's friends, tasks, levels, mail, items, vehicles, weapons and
        // racers do not show up for the next.
        ssFriendData.m_TimeToReflashFriendList      = 0;
        ssFriendData.m_FriendList.Clear();
        ssFriendData.m_SortedFriendList.Clear();
        ssFriendData.m_HasGotFriendList = false;

		ssFriendData.m_PotraitURL.Clear();
        ssFriendData.m_TimeToNextGift.Clear();
        ssFriendData.m_LocalFriendListVer = new Protocol.DataVersion();

        ssFriendFundData.m_FriendFundStatueList.Clear();
        ssFriendFundData.m_FriendFundGoldNumList.Clear();
        ssFriendFundData.m_wRemainFriendFundNum = 0;
        ssFriendFundData.m_wMaxFriendFundNum = 0;
        ssFriendFundData.m_dwMinFriendFundScore = 0;

        ssPvpData.m_FriendChallengeList.Clear();
        ssPvpData.lastRefreshChallengeListTime = -1;

        ssTaskData.m_NormalTaskList.Clear();
        ssTaskData.m_NormalTaskIDList.Clear();
        ssTaskData.m_PeriodicTaskList.Clear();
        ssTaskData.m_PeriodicTaskIDList.Clear();

        ssLevelData.m_dwVersion = 0;
        ssLevelData.m_stClientVersion.dwMajor = 0;
        ssLevelData.m_stClientVersion.dwMinor = 0;
        ssLevelData.m_LevelCfg.Clear();
        ssLevelData.m_SelectedLevelID = 0;
        ssLevelData.m_SelectedRateID = 0;
        ssLevelData.m_EnableRefresh = false;
        ssLevelData.m_bScaled = false;

        ssNearPlayerData.m_NearPlayerList.Clear();

        ssMailData.m_MailList.Clear();
		// Each mail type, indexed 0 to EMT_TYPE_NUM - 1, gets a fresh DataVersion, so later mail
		// fetches start from empty versions.
		for (int i = 0; i < (int)ENMMAILTYPE.EMT_TYPE_NUM; i++)
		{
			ssMailData.m_MailVersions[i] = new Protocol.DataVersion();
		}

        MenuLottery.ms_iLotteryVer = 0;
        ssLotteryData.m_ValidLotteryInfoPara = null;

        m_RacerList.Clear();
        m_astRacerInfo.Clear();
        
        ssItemData.m_ItemList.Clear();
        ssItemData.m_DiscountItemList.Clear();
        ssStarRaceData.hasBaseInfo = false;
        ssWorldRankData.hasBaseInfo = false;

        ssAdvertisementData.Reset();

        ssHeartData.EnableRefillTireTiming = false;

        ssVehicleData.m_VehicleList.Clear();

        ssWeaponInfo.m_WeaponList.Clear();

        ssFriendRelayInfo.m_BindedFriendList.Clear();

        m_LastPassPlayerID = 0;
        m_LastRank = 0;

        m_stFriendInvitationInfo = null;
        m_stPurchaseBonus = null;
        ssTaskData.m_EndGameTaskList.Clear();
        // Dropping the current task and the queued ones stops any pending popup sequence from the
        // previous session. The next ActionAfterGetFriendList call starts a new sequence.
        mCurrentTask = SingleTask.None;
        mTaskQueue.Clear();
        //------------------------------------------------------------------------------
        ID              = 0;
        Gender          = GENDER.GENDER_UNKNOWN;
        NickName        = string.Empty;
        
        Tire            = 0;
        Trophy          = 0;
        Gold            = 0;
        Energy          = 0;
        BuyEnergyRemainNum = 0;             // 今天剩余购买能量次数
        RecvEnergyRemainNum = 0;           // 今天收到的能量次数
        KeyNum          = 0;
        Point           = 0;    //抽转盘
        Exp             = 0;
		// BuyInGameRatio becomes 0 here, not the 1.0 of its initializer, until a start-game
		// response sets it again.
		BuyInGameRatio	= 0;
        m_SelfPlayerBaseInfo = null;

        // The current racer, vehicle and weapon IDs go back to the same defaults as their
        // initializers.
        CurRacerID      = 20001;
        CurVehicleID    = 10040;
        CurWeaponID     = 40001;
        ssGameData.m_IsStartGame = false;
        NextRefreshBalanceTime = 0;
        NoCrack = true;
        ssGame.bTutorial = false;
        ssGame.bTutorialShowTip = false;
        ssGame.showSwitchPlatformTip = false;

        // Only a reset outside the constructor, with a live profile, clears broadcast messages and
        // reloads the local and server config through ssPlayerProfile.
        if (!bFromCtor && ssPlayerProfile.Instance != null)
        {
            if (ViewBroadcast.Instance != null)
            {
                ViewBroadcast.Instance.ClearMsg();
            }
            if (MenuLottery.HasInstance)
            {
                MenuLottery.Instance.ClearBroadcastMsg();
            }
            ssPlayerProfile.Instance.LoadLocalConfig();
            ssPlayerProfile.Instance.LoadConfig();
        }
    }
    //------------------------------------------------------------------------------
    public static ssItemInfo QueryItemInfo(uint ID)
    {
        // Unknown IDs return null. GetItemCount and HasItem turn that into 0 and false.
        if (ssItemData.m_ItemList.ContainsKey(ID))
        {
            return ssItemData.m_ItemList[ID];
        }
        return null;
    }

    //------------------------------------------------------------------------------
    public ssRacerInfo QueryRacerInfo(uint ID)
    {
        if (m_RacerList.ContainsKey(ID))
        {
            return m_RacerList[ID];
        }
        return null;
    }

    public RacerInfo GetRacerRTInfo(uint iRacerID)
    {
        // Linear scan by dwID that returns the first match or null. ResponseUpgradeRacerSkill uses
        // the null result to choose between updating an entry and appending one.
        for (int i = 0; i < m_astRacerInfo.Count; i++)
        {
            if (m_astRacerInfo[i].dwID == iRacerID)
            {
                return m_astRacerInfo[i];
            }
        }
        return null;
    }

    //------------------------------------------------------------------------------
    public void SetItemCount(uint id, int Count)
    {
        ssLogger.Log("id " + id + "  c " + Count);
        // Creates the entry on first use, so after this call an ssItemInfo always exists for that
        // ID.
        if (QueryItemInfo(id) == null)
        {
            ssItemData.m_ItemList[id] = new ssItemInfo(id);
        }
        ssItemData.m_ItemList[id].Count = Count;
    }
    //------------------------------------------------------------------------------
    public Boolean UseItem(uint ID)
    {
        // Outside game mode nothing changes and the method returns false.
        if (ssGame.Instance.InGameMode)
        {
            ssItemInfo item = QueryItemInfo(ID);
            // Items whose parameters allow use before purchase get one unit added through
            // ssMailData.AddItem when the player holds none. The item is then looked up again so
            // the decrement below can succeed. GetItemParam's result is dereferenced for every ID
            // passed in.
            if (ssPlayerProfile.Instance.GetItemParam(ID).bCanUseBeforeBuy != 0)
            {
                if (item == null || item.Count == 0)
                {
                    ssMailData.AddItem(ID, 1);
                    item = QueryItemInfo(ID);
                }
            }
            if (item != null && item.Count > 0)
            {
                // Count drops by one on every use. ConsumeCount counts only manual uses, because
                // auto-used items skip it.
                item.Count--;
                if (!item.bAutoUse)
                {
                    item.ConsumeCount++;
                }
                // The item ID is cast directly to EBufferType, so IDs used here double as buffer
                // type values.
                ssBufferMgr.Instance.ActiveBuffer((EBufferType)ID, true);
                return true;
            }
        }
        return false;
    }

    //------------------------------------------------------------------------------
    public Int32 GetItemCount(uint ID)
    {
        ssItemInfo item = QueryItemInfo(ID);

        if (item != null)
        {
            return item.Count;
        }
        return 0;
    }
    //------------------------------------------------------------------------------
    public Boolean HasItem(uint ID)
    {
        ssItemInfo Item = QueryItemInfo(ID);
        return Item != null && Item.Count > 0;
    }
    //------------------------------------------------------------------------------
    public static void ChargeHeart()
    {
        // Reuses the open gold shop or creates one, then calls Unity's SendMessage, which invokes
        // a method named "Select1" on the shop's GameObject. The string must match that method
        // name. ChargeGold does the same with "Select2".
        MenuShopGold Shop = MenuShopGold.Instance;
        if (Shop == null)
        {
            Shop = MenuShopGold.Create();
        }
        Shop.SendMessage("Select1");
    }
    //------------------------------------------------------------------------------
    public static void ChargeGold()
    {
        MenuShopGold Shop = MenuShopGold.Instance;
        if (Shop == null)
        {
            Shop = MenuShopGold.Create();
        }
        Shop.SendMessage("Select2");
    }
    //------------------------------------------------------------------------------
    public static void ChargeTrophy()
    {
        SystemUtil.MTAButtonReport("jump_diamond_shop");
        MenuShopDiamond.Create(null);
    }
    //------------------------------------------------------------------------------
    public static void ChargePoint()
    {
        MenuGetPoint.GotoGetPointMenu();
    }
    public static void BuyKey()
    {
    }
    #region network part 
    //------------------------------------------------------------------------------
	public static Protocol.VehicleSkill GetVehicleSkill(UInt16 vehicleSkillID)
	{
		// Only skill IDs 1 to 21 are searched. Any other ID, or missing start data, returns null.
		if(vehicleSkillID > 0 && vehicleSkillID < 22)
		{
			ssPlayerInfo LocalPlayer = Instance;
			
			if(LocalPlayer != null && LocalPlayer.StartGameDataParam != null)
			{
				// Mathf.Min with a single argument returns bVehicleSkillNum itself, so the loop
				// checks that many entries of astVehicleSkill.
				int iSkillNum = Mathf.Min(LocalPlayer.StartGameDataParam.bVehicleSkillNum);
				
				for(int i = 0; i < iSkillNum; i++)
				{
					if(LocalPlayer.StartGameDataParam.astVehicleSkill[i].wID == vehicleSkillID)
					{
						return LocalPlayer.StartGameDataParam.astVehicleSkill[i];
					}
				}
			}
		}
		
		return null;
	}
	
	//------------------------------------------------------------------------------
	public static void GetScoreRatio(ScoreType scoreType, ref float scoreRatio, ref int deltaScore)
	{
		// Defaults are written first. Callers get ratio 1.0 and delta 0 when there is no start
		// data, when the type is outside 0 to 27, or when the type index is not below
		// bScoreTypeNum.
		deltaScore = 0;
		scoreRatio = 1.0f;
		
		ssPlayerInfo LocalPlayer = Instance;
		
		if(LocalPlayer != null && LocalPlayer.StartGameDataParam != null && (int)scoreType >= 0 && (int)scoreType < 28)
		{
			VehiclePhyParam phyParam = LocalPlayer.StartGameDataParam.stVehicleParam;
			// The loop matches index scoreType only when it is below min(bScoreTypeNum, 28).
			// Ratios arrive in thousandths, so ScoreRatio 1500 gives scoreRatio 1.5. ScoreDelta is
			// copied unchanged.
			for (int i = 0; i < Mathf.Min(phyParam.bScoreTypeNum, 28); ++i)
			{
				if((int)scoreType == i)
				{
					scoreRatio = phyParam.ScoreRatio[i] / 1000.0f;
					deltaScore  = phyParam.ScoreDelta[i];
					break;
				}
			}
		}
	}
    //------------------------------------------------------------------------------
    public void RequestGetPlayerInfo()
    {
        // The request is sent first. With a known ID, cached data is pushed to the garage and
        // menus at once and the tire and energy refill timers restart. On the first load (ID 0) a
        // loading screen is shown instead, and ResponseGetPlayerInfo releases it.
        Protocol.CSMsg msg;
        msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_PLAYERINFO_REQ_PLAYERINFO);
        Protocol.CSReqPlayerInfoPara stReqPara = msg.stMsgPara.stReqPlayerInfoPara;
        stReqPara.dwClientTime = 0;
        Network.Instance.SendCSMsg(ref msg, ResponseGetPlayerInfo);
        if (ID != 0)
        {
            if (Garage.Instance)
            {
                Garage.Instance.Refresh();
            }
            ViewGarage.Instance.RefreshCurrentUI();
            MenuGarage.Refresh();
            MenuTopNav.Refresh();
            MenuQuickStart.Refresh();
            MenuQuickStart.Instance.UpdateSingleGameTask();
            ssHeartData.StartRefillTireTiming();
            ssHeartData.RequestRefillTire();
            ssEnergyData.StartRefillEnergyTiming();
            ssEnergyData.RequestRefillEnergy();
        }
        else
        {
            //创建MenuLoading，消除airborad服务没有响应的需求
            MenuLoading.Create(string.Empty);
        }
    }
    //------------------------------------------------------------------------------
    void ResponseGetPlayerInfo(CSMsgResult result, Protocol.CSMsg msg)
    {
        // This check runs before ID is assigned below, so it pairs with the loading screen
        // RequestGetPlayerInfo created only when ID was 0.
        if (ID == 0)
        {
            MenuLoading.ReleaseObject();
        }
        if (result == CSMsgResult.NoError)
        {
            //------------------------------------------------------------------------------
            m_RacerList.Clear();
            // Racer, vehicle and item lists are emptied first so the response replaces them
            // instead of merging. Items are added back through ssMailData.AddThing.
            ssVehicleData.m_VehicleList.Clear();
            ssItemData.m_ItemList.Clear();
            //------------------------------------------------------------------------------
            Protocol.CSResPlayerInfoPara stResPara = msg.stMsgPara.stResPlayerInfoPara;
            for (int i = 0; i < stResPara.wItemNum; i++)
            {
                ssMailData.AddThing(stResPara.astItemInfo[i], true);
            }
            for (int i = 0; i < stResPara.bWeaponInfoNum; i++)
            {
                ssWeaponInfo.UpdateWeaponInfo(stResPara.astWeaponInfo[i].dwID, stResPara.astWeaponInfo[i].bLevel);
            }
            ssVehicleData.SetVehicleRefitInfo(stResPara.stPlayerBaseInfo.stVisibleInfo.stVehicleRefitDisplayInfo);

            // Achievements are keyed by wID and overwritten entry by entry. The dictionary is not
            // cleared, so IDs missing from this response keep their earlier values.
            for (int i = 0; i < stResPara.stPlayerBaseInfo.stVisibleInfo.stAchievementArray.wNum; i++)
            {
                ssAchievementData.m_AchievementList[(uint)stResPara.stPlayerBaseInfo.stVisibleInfo.stAchievementArray.astInfo[i].wID] =
                    stResPara.stPlayerBaseInfo.stVisibleInfo.stAchievementArray.astInfo[i];
            }
            //------------------------------------------------------------------------------
            m_astRacerInfo.Clear();
            for (int i = 0; i < stResPara.bRacerInfoNum; i++)
            {
                // The list is cleared first, so each successful response replaces the racers.
                m_astRacerInfo.Add(stResPara.astRacerInfo[i]);
            }
            //------------------------------------------------------------------------------
            m_SelfPlayerBaseInfo    = stResPara.stPlayerBaseInfo;
            // The whole base info is kept in m_SelfPlayerBaseInfo, and its fields are copied into
            // the static counters, with unsigned server values cast to int.
            ID                      = m_SelfPlayerBaseInfo.stVisibleInfo.stID.dwUID;
            // The vehicle ID comes from ssVehicleInfo.MappingID applied to stCurCar, not from a
            // direct field read.
            CurVehicleID            = ssVehicleInfo.MappingID(m_SelfPlayerBaseInfo.stCurCar);
            CurWeaponID             = m_SelfPlayerBaseInfo.stVisibleInfo.dwCurWeaponID;
            CurRacerID              = m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID;
            NickName                = StringUtility.UTF8BytesToString(ref m_SelfPlayerBaseInfo.stVisibleInfo.szName);
            Gender                  = (GENDER)m_SelfPlayerBaseInfo.stVisibleInfo.bGender;
            Tire                    = (int)m_SelfPlayerBaseInfo.dwTire;
            Gold                    = (int)m_SelfPlayerBaseInfo.dwGold;
            Point                   = (int)m_SelfPlayerBaseInfo.dwLuckPoint;
            Exp                     = (long)m_SelfPlayerBaseInfo.stVisibleInfo.ullExp;
            Energy                  = (int)m_SelfPlayerBaseInfo.dwEnergy;           //当前能量
            KeyNum                  = (int)m_SelfPlayerBaseInfo.dwStationKey;       //钥匙数
            BuyEnergyRemainNum      = m_SelfPlayerBaseInfo.bBuyEnergyRemainNum;     // 今天剩余购买能量次数
            RecvEnergyRemainNum     = m_SelfPlayerBaseInfo.bRecvEnergyRemainNum;    // 今天收到的能量次数
            // VIP free items are cleared and rebuilt from the first bVipFreeItemNum entries of the
            // response.
            ssVipData.m_VipFreeItemID.Clear();
            for (int i = 0; i < stResPara.bVipFreeItemNum; i++)
            {
                ssVipData.m_VipFreeItemID.Add(stResPara.VipFreeItemID[i]);
            }
            ssVipData.m_VipLevel    = stResPara.stPlayerBaseInfo.stVisibleInfo.bVipLevel;
            ssVipData.m_VipDiscount = stResPara.iVipDiscount;
            ssVipData.m_VipFreeItemNum = stResPara.bVipFreeItemNum;
            ssVipData.m_VipEndTime = (int)stResPara.dwVipEndTime;
            //------------------------------------------------------------------------------
			ssFriendData.m_PotraitURL[ID]   = StringUtility.UTF8BytesToString(ref m_SelfPlayerBaseInfo.stVisibleInfo.szPlayerPotraitURL);
            // A racer ID with no entry in the profile's thing data falls back to 20001. A vehicle
            // ID with no entry falls back to the first key of the vehicle list.
            if (!ssPlayerProfile.Instance.m_ThingData.ContainsKey(CurRacerID))
            {
                CurRacerID = 20001;
            }
            if (!ssPlayerProfile.Instance.m_ThingData.ContainsKey(CurVehicleID))
            {
                uint[] tempUIDArray = new uint[ssVehicleData.m_VehicleList.Count];
                ssVehicleData.m_VehicleList.Keys.CopyTo(tempUIDArray, 0);
                CurVehicleID = tempUIDArray[0];
            }
            // Garage, VIP and level menus refresh next. Some calls are guarded by Instance or
            // HasInstance, while others call the static Refresh directly.
            if (Garage.Instance)
            {
                Garage.Instance.Refresh();
            }
            MenuGarage.Refresh();
            MenuTopNav.Refresh();
            MenuQuickStart.Refresh();
            if (MenuQuickStart.HasInstance)
            {
                MenuQuickStart.Instance.UpdateSingleGameTask();
            }
            MenuBuyVIP.Refresh();
            if(MenuSelectLevel.HasInstance)
            {
                MenuSelectLevel.Refresh();
            }
            if(MenuLevelInfo.HasInstance)
            {
                MenuLevelInfo.Refresh();
            }
            if (MenuLevelTopNav.HasInstance)
            {
                MenuLevelTopNav.Refresh();
            }

            // Every successful load restarts tire and energy refill timing and requests the friend
            // list, discount info and advertisement info again.
            ssHeartData.StartRefillTireTiming();
            ssHeartData.RequestRefillTire();
            ssFriendData.RequestGetFriendList();
            ssEnergyData.StartRefillEnergyTiming();
            ssEnergyData.RequestRefillEnergy();
            ssItemData.RequestGetDiscountInfo();
            ssAdvertisementData.RequestGetAdvertisementInfo();
            // Star-race base info is fetched only while it is missing. Once it is present and a
            // race is in progress, only the team rank is requested, after clearing the star menu's
            // update status.
            if (!ssStarRaceData.hasBaseInfo)
            {
                ssStarRaceData.RequestGetBaseInfo();
            }
            else
            {
                if (ssStarRaceData.IsStarRaceInProgress)
                {
                    MenuStarInfo.Instance.ClearUpdateStatus();
                    ssStarRaceData.RequestGetTeamRank();
                }
            }

            ViewGarage.Instance.RefreshCurrentUI();
            // The balance is refreshed only after NextRefreshBalanceTime has passed. That is
            // immediate on the first load and then at most once every 7200 seconds.
            if (Time.realtimeSinceStartup > NextRefreshBalanceTime)
            {
                RequestGetTrophy();
            }
            if (WGPlatform.Instance != null)
            {
                WGPlatform.Instance.ProcessPendingWakeup();
            }
        }
        else
        {
            //------------------------------------------------------------------------------
            Network.Instance.DefaultErrorHandler(true);
            // On failure the popup offers retry, which calls RequestGetPlayerInfo again, or
            // cancel, which runs DoLogout. The message is the localized text for the result's
            // name.
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestGetPlayerInfo, DoLogout, Localization.instance.Get(result.ToString()));
        }
    }
    //------------------------------------------------------------------------------
    public void ActionAfterGetFriendList()
    {
        //赖皮任务弹窗可能引起的服务器返回顺序混乱问题，改为一次只弹一个窗的队列处理
        AddSingleTask(SingleTask.DailyReward);
        // Tasks are added in order. The first runs at once if none is active, and the rest wait in
        // mTaskQueue, so this sequence fixes the order in which login popups appear.
        AddSingleTask(SingleTask.TotalLogin);

        // ShowAd is queued only when the tutorial has not just ended. When it has ended, the flag
        // is cleared and TutorialTips replaces StarTaskInfo at the end of the queue.
        if (!ssGame.bTutorialEnd)
        {
            AddSingleTask(SingleTask.ShowAd);
        }
        // ShowNews is queued only while the report-data close tag is not set.
        if (!ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_REPORT_DATA))
        {
            AddSingleTask(SingleTask.ShowNews);
        }
        AddSingleTask(SingleTask.RacerSkill);
        AddSingleTask(SingleTask.RacerDFSkill);
        
        AddSingleTask(SingleTask.FriendChallengeInfo);
        AddSingleTask(SingleTask.FriendInvitationInfo);
        AddSingleTask(SingleTask.GetMailHeart);
        AddSingleTask(SingleTask.GetMailSys);
        AddSingleTask(SingleTask.GetTaskList);
        AddSingleTask(SingleTask.GetGameModeInfo);
        AddSingleTask(SingleTask.VehicleActivity);
        AddSingleTask(SingleTask.GetMailEnergy);

        if (ssGame.bTutorialEnd)
        {
            ssGame.bTutorialEnd = false;
            AddSingleTask(SingleTask.TutorialTips);
        }
        else
        {
            AddSingleTask(SingleTask.StarTaskInfo);
        }
    }

    //------------------------------------------------------------------------------
    public void ActionAfterGetStarTaskList()
    {
        // m_bIsFirstTime is set only when the daily award menu was shown, and it is cleared here
        // after the garage switches to STARQUEST. The star quest view therefore opens at most once
        // per such login, and only while some star task is unfinished. The current task is always
        // finished afterwards.
        if (ViewGarage.Instance != null && m_bIsFirstTime)
        {
            if (ssStarRaceData.IsStarRaceInProgress && !isFinishAllStarTask(ssStarRaceData.TaskList))
            {
                m_bIsFirstTime = false;
                ViewGarage.Instance.SetUIState(ViewGarage.UIState.STARQUEST);
            }
        }
        FinishCurrentTask();
    }
    //------------------------------------------------------------------------------
    public void RequestFriendGetInvitationInfo()
    {
        // With the friend-bonus close tag set, nothing is sent. ExecuteEvent checks the same tag
        // beforehand so the queue still advances.
        if (ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_FRIENDBOUNS))
        {
            return;
        }

        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_GET_INVITATION_INFO);
        Protocol.CSReqFriendGetInvitationInfoPara stReqPara = msg.stMsgPara.stReqFriendGetInvitationInfoPara;
        stReqPara.bDuumyData = 0;
        Network.Instance.SendCSMsg(ref msg, ResponseFriendGetInvitationInfo);
        MenuLoading.Create(Localization.instance.Get("GetInvitationInfo"));
    }
    //------------------------------------------------------------------------------
    void ResponseFriendGetInvitationInfo(CSMsgResult result, Protocol.CSMsg msg)
    {
        // FinishCurrentTask runs before the result is examined, so the queue advances on success,
        // server error and network error alike.
        FinishCurrentTask();
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResFriendGetInvitationInfoPara stResPara = msg.stMsgPara.stResFriendGetInvitationInfoPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                m_stFriendInvitationInfo = stResPara;
                // The whole response is stored on success. The friend menu is refreshed only when
                // there is at least one info entry and the menu exists.
                if (stResPara.bInfoNum > 0 && MenuFriend.HasInstance)
                {
                    MenuFriend.Instance.RefreshButtonStateAndCount();
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            //------------------------------------------------------------------------------
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    
    //------------------------------------------------------------------------------
    public static void RequestGetConLoginAward()
    {
        // The handler for this request takes no action on any result.
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_GET_CONTINUED_LOGIN_AWARD_IMPL);

        Network.Instance.SendCSMsg(ref msg, ResponseGetConLoginAward);
    }
    static void ResponseGetConLoginAward(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
        }
    }

    //------------------------------------------------------------------------------
    public void RequestTotalLogin()
    {
        // The loading screen is released at the start of ResponseTotalLogin.
        MenuLoading.Create(string.Empty);

        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_TASK_REQ_GET_CONTINUED_LOGIN_AWARD);

        Network.Instance.SendCSMsg(ref msg, ResponseTotalLogin);
    }

    private void ResponseTotalLogin(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetContinuedLoginAwardPara stResPara = msg.stMsgPara.stResGetContinuedLoginAwardPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // If the award has not been taken, the login-total menu opens and this task stays
                // current, which pauses the queue. If the award was already taken, or the server
                // reports an error, the task finishes.
                if (stResPara.bAlreadyTakenAwardToday == 0)
                {
                    MenuLoginTotal Menu = MenuComponent<MenuLoginTotal>.Create(null, ViewGarage.Instance.gameObject, ViewGarage.Instance.m_UICamera,
                        "UI/Normal/MenuLoginTotal", true);//创建
                    if (Menu != null)
                    {
                        Menu.OnShowLoginAward(stResPara);
                    }
                }
                else
                {
                    FinishCurrentTask();
                }
            }
            else
            {
                FinishCurrentTask();
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            // On a network error the request is retried after 10 seconds through
            // CoroutineManager.Invoke, which looks the method up by name, so the string must match
            // this method. The task stays current while it waits.
            CoroutineManager.Invoke(this, "RequestTotalLogin", 10f);
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    //------------------------------------------------------------------------------
    public void RequestGetDailyAward()
    {
        MenuLoading.Create(string.Empty);

        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_TASK_REQ_GET_ACC_LOGIN_TASK_INFO);

        Network.Instance.SendCSMsg(ref msg, ResponseGetDailyAward);
    }
    //------------------------------------------------------------------------------
    void ResponseGetDailyAward(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        // Without a garage view the handler returns right after releasing the loading screen and
        // leaves the current task unchanged.
        if (ViewGarage.Instance == null)
        {
            return;
        }

        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetAccLoginTaskInfoPara stResPara = msg.stMsgPara.stResGetAccLoginTaskInfoPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // Same flow as ResponseTotalLogin, but m_bIsFirstTime also records whether the
                // award menu was shown. ActionAfterGetStarTaskList reads it later.
                if (stResPara.bAlreadyTakenAwardToday == 0)
                {
                    MenuLoginTask Menu = MenuComponent<MenuLoginTask>.Create(null, ViewGarage.Instance.gameObject, ViewGarage.Instance.m_UICamera,
                        "UI/Normal/MenuLoginTask", true);//创建
                    if (Menu != null)
                    {
                        Menu.OnShowLoginAward(stResPara);
                    }
                    m_bIsFirstTime = true;
                }
                else
                {
                    m_bIsFirstTime = false;
                    FinishCurrentTask();
                }
            }
            else
            {
                m_bIsFirstTime = false;
                FinishCurrentTask();
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResGetAccLoginTaskInfoPara.stResultInfo));
            }
        }
        else
        {
            // On a network error the request is retried after 10 seconds by method name, as in
            // ResponseTotalLogin.
            CoroutineManager.Invoke(this, "RequestGetDailyAward", 10f);
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    //------------------------------------------------------------------------------
    public static void Relogin()
    {
        // Clears session state and logs out of the platform with no callback. It then resets
        // network and login info, returns to the entry scene and zeroes the login count.
        Instance.Reset(false);
        ssGame.Instance.CurrentWGPlatform.Logout(null);
        Network.Instance.Reset(RpcLogin.PTLoginErrorType.AutoReLogin);
        LoginInfo.Instance.Reset();
        ssSceneLoader.LoadEntryScene();
        ssGame.LoginCountSinceApplicationBegin = 0;
    }
    //自动重登
    public static void AutoRelogin()
    {
        // Unlike Relogin, this keeps the platform login and calls ResetLoginCount instead of
        // LoginInfo.Reset.
        Instance.Reset(false);
        Network.Instance.Reset(RpcLogin.PTLoginErrorType.AutoReLogin);
        LoginInfo.Instance.ResetLoginCount();
        ssSceneLoader.LoadEntryScene();
        ssGame.LoginCountSinceApplicationBegin = 0;
    }
    //------------------------------------------------------------------------------
    public bool RequestSendFriendTire(uint uid)
    {
        // Sends only after the per-friend cooldown deadline, kept in seconds since startup, has
        // passed. The return value tells the caller whether a request went out.
        if (Time.realtimeSinceStartup > ssFriendData.m_TimeToNextGift[uid])
        {
            Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_FRIEND_REQ_SEND_TIRE_GIFT);
            Protocol.CSReqSendFriendTireGiftPara stReqPara = msg.stMsgPara.stReqSendFriendTireGiftPara;
            stReqPara.dwFriendUID = uid;
            Network.Instance.SendCSMsg(ref msg, ResponseSendFriendTire);

            MenuLoading.Create(string.Empty);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ResponseSendFriendTire(CSMsgResult result, Protocol.CSMsg msg)
    {

        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResSendFriendTireGiftPara stResPara = msg.stMsgPara.stResSendFriendTireGiftPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // The cooldown becomes an absolute deadline: wTimeToNextGift 3600 received at
                // realtimeSinceStartup 120 gives 3720.
                ssFriendData.m_TimeToNextGift[stResPara.dwFriendUID] = stResPara.wTimeToNextGift + Time.realtimeSinceStartup;
                if (MenuFriend.HasInstance)
                {
                    MenuFriend.Instance.ReflashItemState(stResPara.dwFriendUID);
                }
                if (stResPara.bCanShareTips > 0)
                {
                    string friendOpenID;
                    // The share target is the numeric UID as text, except on FBPLATID, where the
                    // friend's open ID bytes from the response are used.
                    if (WGPlatform.LastSelectedPlat != WGPlatform.ePlat.FBPLATID)
                    {
                        friendOpenID = stResPara.dwFriendUID.ToString();
                    }
                    else
                    {
                        friendOpenID = StringUtility.UTF8BytesToString(ref stResPara.szFriendOpenID);
                    }
                    MenuShareWeiXin.Create(friendOpenID, WGPlatform.LastSelectedPlat);
                }
            }
            else
            {
                // Result 5016 still stores the returned cooldown and refreshes that friend's row.
                // Result 5047 sets the friend's PPFI_CAN_NOT_RECV_PASS privacy bit locally. Every
                // non-success result then shows the server tip.
                if (stResPara.stResultInfo.wID == 5016)
                {
                    ssFriendData.m_TimeToNextGift[stResPara.dwFriendUID] = stResPara.wTimeToNextGift + Time.realtimeSinceStartup;
                    if (MenuFriend.HasInstance)
                    {
                        MenuFriend.Instance.ReflashItemState(stResPara.dwFriendUID);
                    }
                }
                else if (stResPara.stResultInfo.wID == 5047)
                {
                    if (ssFriendData.m_FriendList.ContainsKey(stResPara.dwFriendUID))
                    {
                        ssPlayerInfo.SetPrivacyFlag(ref ssFriendData.m_FriendList[stResPara.dwFriendUID].szPrivacyFlag, PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_RECV_PASS, true);
                        if (MenuFriend.HasInstance)
                        {
                            MenuFriend.Instance.ReflashItemState(stResPara.dwFriendUID);
                        }
                    }
                }
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            //------------------------------------------------------------------------------
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    //------------------------------------------------------------------------------
    public static int GetPrivacyFlag(ref byte[] szFlags, PLAYERPRIVACYFLAGIDX flag)
    {
        // Flags are packed eight per byte, lowest bit first. Flag 10 reads byte 1, bit 2. A flag
        // past the end of the array logs a warning and reads as 0.
        int byteidx = (int)flag / 8;
        if (szFlags.Length <= byteidx)
        {
            ssLogger.LogWarning("flag is bigger than flag array!!!");
            return 0;
        }
        int bitidx = (int)flag % 8;
        // Masking and then shifting right by bitidx reduces the byte to a single 0 or 1.
        return (szFlags[byteidx] & (1 << bitidx)) >> bitidx;
    }
    //------------------------------------------------------------------------------
    public static void SetPrivacyFlag(ref byte[] szFlags, PLAYERPRIVACYFLAGIDX flag, bool tag)
    {
        // Uses the same byte and bit mapping as GetPrivacyFlag. An array too short for the flag is
        // left untouched after a warning.
        int byteidx = (int)flag / 8;
        if (szFlags.Length <= byteidx)
        {
            ssLogger.LogWarning("flag is bigger than flag array!!!");
            return;
        }
        int bitidx = (int)flag % 8;
        // A true tag ORs the bit in, and false ANDs with the inverted mask, so other bits keep
        // their values. Setting flag 10 on byte 1 = 0x01 gives 0x05.
        if (tag)
        {
            szFlags[byteidx] = (byte)(szFlags[byteidx] | (1 << (int)bitidx));
        }
        else
        {
            szFlags[byteidx] = (byte)(szFlags[byteidx] & ~(1 << (int)bitidx));
        }
    }
    //------------------------------------------------------------------------------
    public void RequestSetPrivacyFlag(byte[] szFlags, CSMsgDelegate callback = null)
    {
        MenuLoading.Create(string.Empty);

        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_PLAYERINFO_REQ_SET_PRIVACY_FLAG);
        Protocol.CSReqSetPrivacyFlagPara stReqPara = msg.stMsgPara.stReqSetPrivacyFlagPara;
        // The length field is fixed at 2 whatever the length of szFlags, and the array is placed
        // in the request as given.
        stReqPara.bPrivacyFlagLen = 2;
        stReqPara.szPrivacyFlag = szFlags;

        // A supplied callback replaces ResponseSetPrivacyFlag entirely, so it also takes over
        // releasing the loading screen created above.
        if (callback == null)
        {
            Network.Instance.SendCSMsg(ref msg, ResponseSetPrivacyFlag);
        }
        else
        {
            Network.Instance.SendCSMsg(ref msg, callback);
        }
    }
    //------------------------------------------------------------------------------
    public void ResponseSetPrivacyFlag(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResSetPrivacyFlagPara stResPara = msg.stMsgPara.stResSetPrivacyFlagPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // WorldPVPFriend and MenuFriend are both refreshed, but only when MenuFriend
                // exists.
                if (MenuFriend.HasInstance)
                {
                    WorldPVPFriend.Instance.RefreshSelfHeartOrPVP();
                    MenuFriend.Instance.RefreshSelfHeartOrPVP();
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            //------------------------------------------------------------------------------
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    #endregion

    #region language
    //------------------------------------------------------------------------------
    public void RequestSwitchLanguage(Protocol.ENMLANGUAGE language)
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_SWITCH_LANGUAGE);
        Protocol.CSReqSwitchLanguagePara stReqPara = msg.stMsgPara.stReqSwitchLanguagePara;
        stReqPara.bLanguage = (byte)language;
        // The request carries the version Localization reports for the target language, so the
        // server can say whether a new config must be downloaded.
        stReqPara.dwCfgVersion = (uint)Localization.GetLanguageVersion(ssUtil.GetLanguageStr(language));
        Network.Instance.SendCSMsg(ref msg, OnResponseSwitchLanguage);
    }
    //------------------------------------------------------------------------------
    public void OnResponseSwitchLanguage(CSMsgResult result, Protocol.CSMsg msg)
    {

        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResSwitchLanguagePara stResPara = msg.stMsgPara.stResSwitchLanguagePara;
            // The download check runs before the success check and does not depend on it.
            // bNeedUpdateCfg 1 starts CheckFileAndUpdate with the CDN URL and version.
            if (stResPara.bNeedUpdateCfg == 1)
            {
                string strURL = StringUtility.UTF8BytesToString(ref stResPara.stCDNFileInfo.szURL);
                ssPlayerProfile.CheckFileAndUpdate(ssPlayerProfile.NetTaskType.languageCfg, stResPara.stCDNFileInfo.dwVersion, strURL);
            }
			if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
			{
				// On success the localization language is set to the one the server reports in
				// bCurLanguage.
				Localization.instance.currentLanguage = ssUtil.GetLanguageStr((ENMLANGUAGE)stResPara.bCurLanguage);
                if (MenuSetting.HasInstance)
                {
                    MenuSetting set = MenuSetting.Instance;
                }
            }
			else
			{
				MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResSwitchLanguagePara.stResultInfo));
			}
		}
		else
		{
			Network.Instance.DefaultErrorHandler(true);
		}
    }

    //------------------------------------------------------------------------------
    public void RequestGetFloatingLayerAD()
    { 
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_GET_FLOATING_LAYER_AD);
        Protocol.CSReqGetFloatingLayerADPara stReqPara = msg.stMsgPara.stReqGetFloatingLayerADPara;
        stReqPara.bDummy = 0;
        Network.Instance.SendCSMsg(ref msg, ResponseFloatingLayerAD);
        // The loading screen is released at the start of ResponseFloatingLayerAD.
        MenuLoading.Create(string.Empty);
    }
    //------------------------------------------------------------------------------
    void ResponseFloatingLayerAD(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetFloatingLayerADPara stResPara = msg.stMsgPara.stResGetFloatingLayerADPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // Each URL entry opens in the web view, and each content entry becomes a rolling
                // announcement. A content entry whose URL byte array is empty passes null as its
                // URL.
                if (stResPara.bURLNum > 0 || stResPara.bContentNum > 0 || stResPara.bActivityQualifyNum > 0)
                {
                    if (stResPara.bURLNum > 0)
                    {
                        for (int i = 0; i < stResPara.bURLNum; i++)
                        {
                            string sURL;
                            sURL = StringUtility.UTF8BytesToString(ref stResPara.astStURL[i].szStrURL);
                            MenuWebView.Instance.ShowURL(sURL);
                        }
                    }
                    if (stResPara.bContentNum > 0)
                    {
                        for (int i = 0; i < stResPara.bContentNum; i++)
                        {
                            string sTitle, sContent, sURL;
                            sTitle = StringUtility.UTF8BytesToString(ref stResPara.astStContent[i].szTitle);
                            sContent = StringUtility.UTF8BytesToString(ref stResPara.astStContent[i].szStrContent);
                            if (stResPara.astStContent[i].szURL.Length > 0)
                            {
                                sURL = StringUtility.UTF8BytesToString(ref stResPara.astStContent[i].szURL);
                            }
                            else
                            {
                                sURL = null;
                            }
                            MenuAnnouncementRoll.Create(sTitle, sContent, sURL);
                        }
                    }
                    if (stResPara.bActivityQualifyNum > 0)
                    {
                        string sTitle = StringUtility.UTF8BytesToString(ref stResPara.stActivityQualifyInfo.szTitle);
                        string sContent = StringUtility.UTF8BytesToString(ref stResPara.stActivityQualifyInfo.szContend);
                        string sType = StringUtility.UTF8BytesToString(ref stResPara.stActivityQualifyInfo.szDiscountType);
                        // The discount URL is passed only when iNeedShowActPage is positive.
                        // Otherwise the pay launch gets null.
                        string sURL = stResPara.stActivityQualifyInfo.iNeedShowActPage > 0 ? StringUtility.UTF8BytesToString(ref stResPara.stActivityQualifyInfo.szDiscountURL) : null;
                        WGPlatform.Instance.LaunchAndroidMPPay(stResPara.stActivityQualifyInfo.bPayChannel, stResPara.stActivityQualifyInfo.dwSaveValue.ToString(), sType, sURL);
                    }
                    // Every path through this handler finishes the current task, failures
                    // included, so the ShowAd step cannot stall the queue.
                    FinishCurrentTask();
                }
                else
                {
                    FinishCurrentTask();
                }
            }
            else
            {
                FinishCurrentTask();
            }
        }
        else
        {
            FinishCurrentTask();
            Network.Instance.DefaultErrorHandler(true);
        }
        // The switch-platform announcement appears once, after the ad handling and whatever the
        // result. Its flag is cleared first.
        if (ssGame.showSwitchPlatformTip)
        {
            ssGame.showSwitchPlatformTip = false;
            MenuAnnouncement.Create(Localization.instance.Get("Announcement"), Localization.instance.Get("SwitchPlatform2AndroidTip"), Localization.instance.Get("switchAdditionMsg"));
        }
    }
    #endregion
    #region balance
    //------------------------------------------------------------------------------
    public static void RequestGetTrophy(bool bGetPayResult = false)
    {
        // With bGetPayResult, the current balance is saved in currentTrophy and the reply goes to
        // ResponseGetPayResult for purchase polling. Otherwise ResponseGetTrophy just updates the
        // balance.
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_PLAYERINFO_REQ_GETBLANCE);
        if (bGetPayResult)
        {
            currentTrophy = ssPlayerInfo.Trophy;
            Network.Instance.SendCSMsg(ref msg, ResponseGetPayResult);
        }
        else
        {
            Network.Instance.SendCSMsg(ref msg, ResponseGetTrophy);
        }
        // In game mode no loading screen is shown. The static flag records this so
        // ResponseGetTrophy releases only a screen that was created.
        bInGameGetTrophy = ssGame.Instance.InGameMode;
        if (!bInGameGetTrophy)
        {
            MenuLoading.Create(string.Empty);
        }
    }
    private static bool bInGameGetTrophy = false;
    //------------------------------------------------------------------------------
    static void ResponseGetTrophy(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (!bInGameGetTrophy)
        {
            MenuLoading.ReleaseObject();
        }
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetBalancePara stResPara = msg.stMsgPara.stResGetBalancePara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                ssLogger.Log("ResponseGetTrophy Done!");
                // On success Trophy takes iBalance, the diamond shop and nav bars refresh, and
                // NextRefreshBalanceTime moves 7200 seconds ahead.
                ssPlayerInfo.Trophy = stResPara.iBalance;
                if (MenuShopDiamond.Instance != null)
                {
                    MenuShopDiamond.Instance.RefreshDiamond();
                }
                MenuTopNav.Refresh();
                if (MenuLevelTopNav.HasInstance)
                {
                    MenuLevelTopNav.Refresh();
                }
                NextRefreshBalanceTime = Time.realtimeSinceStartup + RefreshBalanceInterval;
            }
            else
            {
                // For result 5030 the popup sends "RefreshToken" to ssGame's GameObject, where a
                // method of that name handles it. Other failures show the server tip.
                if (msg.stMsgPara.stResGetBalancePara.stResultInfo.wID == 5030)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.gameObject, "RefreshToken", null,
                        Localization.instance.Get("WGPayLoginExpiry"));
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResGetBalancePara.stResultInfo));
                }
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    //------------------------------------------------------------------------------
    static void ResponseGetPayResult(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetBalancePara stResPara = msg.stMsgPara.stResGetBalancePara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                ssLogger.Log("ResponseGetTrophy Done!");
                ssPlayerInfo.Trophy = stResPara.iBalance;
                // While the balance equals the pre-purchase value and retries remain, another
                // request is sent. With getBalanceTimes at 3 and a balance stuck at 100, the
                // counter goes 3, 2, 1, 0 over three retries. The fourth unchanged reply resets it
                // to 3 and stops.
                if (stResPara.iBalance == currentTrophy && getBalanceTimes > 0)
                {
                    getBalanceTimes--;
                    // The retry re-enters RequestGetTrophy(true), which records currentTrophy
                    // again from the Trophy just set. Since the balance did not change, the value
                    // is the same.
                    ssPlayerInfo.RequestGetTrophy(true);
                    return;
                }
                getBalanceTimes = 3;
                // When polling ends with no change, the handler returns without a popup and
                // without calling onPurchaseFinished.
                if (stResPara.iBalance == currentTrophy)
                {
                    return;
                }

                if (MenuShopDiamond.Instance != null)
                {
                    MenuShopDiamond.Instance.RefreshDiamond();
                }
                MenuTopNav.Refresh();
                NextRefreshBalanceTime = Time.realtimeSinceStartup + RefreshBalanceInterval;
                // A changed balance counts as a completed recharge. The popup's button runs
                // onPurchaseFinished.
                MenuPopUp.Create(MenuPopUp.eStyle.Done, onPurchaseFinished, null, Localization.instance.Get("RechargeSuccess"));
            }
            else
            {
                if (msg.stMsgPara.stResGetBalancePara.stResultInfo.wID == 5030)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.gameObject, "RefreshToken", null, Localization.instance.Get("WGPayLoginExpiry"));
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(msg.stMsgPara.stResGetBalancePara.stResultInfo));
                }
                // The failure paths call onPurchaseFinished directly, so MenuInGame gets BuyOver
                // when it exists.
                onPurchaseFinished();
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
            onPurchaseFinished();
        }
    }

    static void onPurchaseFinished()
    {
        if (MenuInGame.HasInstance)
        {
            MenuInGame.Instance.BuyOver();
        }
    }
    #endregion

    #region power up
    //------------------------------------------------------------------------------
    public bool ReqUpgradeRacerSkill(uint racerID)
    {
        // Returns true as soon as the request is sent. Whether the upgrade succeeded is known only
        // in ResponseUpgradeRacerSkill.
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_UPGRADE_RACER_SKILL);
        Protocol.CSReqUpgradeRacerSkillPara stReqPara = msg.stMsgPara.stReqUpgradeRacerSkillPara;
        stReqPara.dwRacerID = racerID;
        Network.Instance.SendCSMsg(ref msg, ResponseUpgradeRacerSkill);

        MenuLoading.Create(string.Empty);
        return true;
    }
    //------------------------------------------------------------------------------
    private void _CopyRacerInfo(ref RacerInfo dest, ref RacerInfo src)
    {
        // Builds a new skill array and new RacerSkillInfo objects and copies bID, bLevel and
        // iPara1 one by one. The stored record therefore shares no skill objects with the message.
        dest.dwID = src.dwID;
        dest.bLevel = src.bLevel;
        dest.bSkillInfoNum = src.bSkillInfoNum;
        dest.astRacerSkillInfo = new RacerSkillInfo[src.bSkillInfoNum];
        for (int i = 0; i < src.bSkillInfoNum; i++)
        {
            dest.astRacerSkillInfo[i] = new RacerSkillInfo();
            RacerSkillInfo dest_skill = dest.astRacerSkillInfo[i];
            RacerSkillInfo src_skill = src.astRacerSkillInfo[i];
            dest_skill.bID = src_skill.bID;
            dest_skill.bLevel = src_skill.bLevel;
            dest_skill.iPara1 = src_skill.iPara1;
        }
    }
    public void ResponseUpgradeRacerSkill(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResUpgradeRacerSkillPara stResPara = msg.stMsgPara.stResUpgradeRacerSkillPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // GetRacerRTInfo can return null, so RacerInfo is a reference type. Copying into
                // destInfo updates the entry already in m_astRacerInfo. An unknown racer is copied
                // into a new record and appended.
                RacerInfo destInfo = GetRacerRTInfo(stResPara.stRacerInfo.dwID);
                if (destInfo != null)
                {
                    _CopyRacerInfo(ref destInfo, ref stResPara.stRacerInfo);
                }
                else
                {
                    RacerInfo newInfo = new RacerInfo();
                    _CopyRacerInfo(ref newInfo, ref stResPara.stRacerInfo);
                    m_astRacerInfo.Add(newInfo);
                }
                // Gold is set from the server's dwCurGold rather than by subtracting a cost
                // locally.
                ssPlayerInfo.Gold = (int)stResPara.dwCurGold;
                MenuPowerUp.Refresh();
                MenuTopNav.Refresh();
            }
            else if (stResPara.stResultInfo.wID == 5012)
            {
                // For result 5012 the popup offers ChargeGold as its OK action.
                // ResponseGetRandomItem uses the same pattern.
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null, Localization.instance.Get("NotEnoughGold"));
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    #endregion
    #region random item
    //------------------------------------------------------------------------------
    public void RequestGetRandomItem()
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_GET_RANDOM_ITEM);
        Protocol.CSReqGetRandomItemPara stReqPara = msg.stMsgPara.stReqGetRandomItemPara;
        stReqPara.bDummyData = 1;
        Network.Instance.SendCSMsg(ref msg, ResponseGetRandomItem);
        MenuLoading.Create(string.Empty);
    }
    public void ResponseGetRandomItem(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetRandomItemPara stResPara = msg.stMsgPara.stResGetRandomItemPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // The previous random item is read before it is overwritten. If one was held,
                // MenuShop.Check1stOverBuyRandom runs first.
                uint t1 = 0;
                int i1 = 0;
                GetPlayerRandItem(ref t1, ref i1);
                if (t1 > 0)
                {
                    MenuShop.Instance.Check1stOverBuyRandom();
                }
                // The new item and parameter go into m_SelfPlayerBaseInfo, and then whichever shop
                // is active is notified.
                SetPlayerRandItem(stResPara.dwGetItemID, stResPara.iPara1);
                if (MenuShop.HasInstance && MenuShop.Instance.gameObject.active)
                {
                    MenuShop.Instance.OnBuyRandItemOK();
                }
                if (FighterShop.HasInstance && FighterShop.Instance.gameObject.active)
                {
                    FighterShop.Instance.OnBuyRandItemOK();
                }
                ssPlayerInfo.Gold = (int)stResPara.dwCurGold;
                MenuTopNav.Refresh();
                RedPoint.Touch("RandomItem", false);
            }
            else if (stResPara.stResultInfo.wID == 5012)
            {
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeGold, null, Localization.instance.Get("NotEnoughGold"));
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    /// <summary>
    /// Writes straight into m_SelfPlayerBaseInfo, so the player info must already be loaded. The
    /// getter and ClearPlayerRandItem accept a null base info.
    /// </summary>
    public void SetPlayerRandItem(uint uiRandItemID, int iPara)
    {
        m_SelfPlayerBaseInfo.dwRandItemID = uiRandItemID;
        m_SelfPlayerBaseInfo.iRandItemPara1 = iPara;
    }

    public void GetPlayerRandItem(ref uint uiRandItemID, ref int iPara)
    {
        // Outputs are zeroed first, so with no player info the caller sees item 0, which
        // ResponseGetRandomItem treats as none held.
        uiRandItemID = 0;
        iPara = 0;
        if (m_SelfPlayerBaseInfo != null)
        {
            uiRandItemID = m_SelfPlayerBaseInfo.dwRandItemID;
            iPara = m_SelfPlayerBaseInfo.iRandItemPara1;
        }
    }
    public void ClearPlayerRandItem()
    {
        if (m_SelfPlayerBaseInfo != null)
        {
            m_SelfPlayerBaseInfo.dwRandItemID = 0;
            m_SelfPlayerBaseInfo.iRandItemPara1 = 0;
        }
    }
    #endregion

	#region exit login
    //------------------------------------------------------------------------------
    private void DoLogout()
    {
        // Unpauses the game before logging out.
        ssGame.Instance.SetPause(false);
        Logout();
    }
	
	//------------------------------------------------------------------------------
	void LogoutCallback()
	{
		// Runs after the platform logout completes. It releases the loading screen shown by
		// Logout, resets network and login state, returns to the entry scene and clears the last
		// selected platform.
		MenuLoading.ReleaseObject();
		Network.Instance.Reset(RpcLogin.PTLoginErrorType.AutoReLogin);
		LoginInfo.Instance.Reset();
        ssSceneLoader.LoadEntryScene();
        ssGame.LoginCountSinceApplicationBegin = 0;
        WGPlatform.LastSelectedPlat = WGPlatform.ePlat.UNKNOWNPLATID;
    }
	
	//------------------------------------------------------------------------------
	public void Logout()
	{	
		// Local state is cleared first. The platform logout then runs with LogoutCallback, which
		// completes the return to the entry scene.
		this.Reset(false);
		ssGame.Instance.CurrentWGPlatform.Logout(LogoutCallback);
		MenuLoading.Create(string.Empty);
	}
	#endregion

    #region Share App
    public bool CanOpenShareLogic()
    {
        // Returns true unconditionally.
        return true;
    }
    #endregion

    #region tutorial
    public void RequestStartTutorial()
    {
        Protocol.CSMsg msg;
        msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_START_GAME);
        Protocol.CSReqStartGamePara stReqPara = msg.stMsgPara.stReqStartGamePara;
        // The tutorial uses the normal start-game request with mode GM_ROOKIE_TUTORIAL and the
        // client time in seconds since 1970.
        stReqPara.bGameMode = (byte)GameMode.GM_ROOKIE_TUTORIAL;
        stReqPara.dwClientTime = (uint)ssUtil.GetNowSecondsSinc1970();
        Network.Instance.SendCSMsg(ref msg, ResponseStartTutorial);

        MenuLoading.Create(string.Empty);
    }

    private void ResponseStartTutorial(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResStartGamePara stResPara = msg.stMsgPara.stResStartGamePara;
            // Common start parameters and item counts are applied before the success check, so
            // they apply even to a failed result. A changed item's count becomes current plus
            // used: dwCurNum 3 and dwUsedNum 2 give 5. Items not already in the list are skipped.
            ssGameData.SetCommonStartPara(stResPara);
            for (int i = 0; i < stResPara.bChangedGameItemNum; i++)
            {
                Protocol.GameItemChangeInfo change = stResPara.astGameItemChangeInfo[i];
                if (ssItemData.m_ItemList.ContainsKey(change.dwItemID))
                {
                    ssItemData.m_ItemList[change.dwItemID].Count = (int)(change.dwCurNum + change.dwUsedNum);
                }
            }
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                // The earlier vehicle and racer are saved before the tutorial IDs overwrite them,
                // and the tire and energy refill timers stop.
                SaveNotInGameVehicleAndRacerID();
                ssHeartData.StopRefillTireTiming();
                ssEnergyData.StopRefillEnergyTiming();
                m_LastPassPlayerID = 0;
                ssGame.bTutorial = true;
                // A fresh PlayerBaseInfo replaces the loaded one. Its racer and vehicle fields are
                // filled from the start data, so code reading m_SelfPlayerBaseInfo sees the
                // tutorial choice.
                m_SelfPlayerBaseInfo = new Protocol.PlayerBaseInfo();
                ssPlayerInfo.CurRacerID = stResPara.stStartGameData.stRacerInfo.dwID;
                //-----prevent from saving wrong racer and vehicle, when restart game, which will cause a chaos. 
                m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID = stResPara.stStartGameData.stRacerInfo.dwID;
                RemoteVehiclePhyParam = stResPara.stStartGameData.stVehicleParam;
                CurVehicleID = RemoteVehiclePhyParam.dwVehicleID;
                StartGameDataParam = stResPara.stStartGameData;
                m_SelfPlayerBaseInfo.stCurCar.dwVehicleID = RemoteVehiclePhyParam.dwVehicleID;
                // wBuyInGameRatio is in thousandths, so 1500 gives 1.5.
                BuyInGameRatio = stResPara.stStartGameData.wBuyInGameRatio * 0.001f;
                ssNetTextureMgr.Instance.ReleaseAllTextures();
                ssGameData.m_SingleEndGameResult = null;
                VehicleSkillBuffer.Clear();
                ssSceneLoader.LoadTutorialScene();
            }
            else
            {
                // Both failure popups offer retry, which calls RequestStartTutorial again, or
                // cancel, which runs Logout.
                MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestStartTutorial, Logout, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, RequestStartTutorial, Logout, Localization.instance.Get(result.ToString()));
        }
    }
    #endregion

    #region vehicle change power

    //getVChangePowerCfg
    public void RequestGetVehicleChangePowerCfg()
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_VEHICLE_REQ_GET_CHANGE_POWER_CFG);
        Protocol.CSReqGetVehicleChangePowerCfgPara para = msg.stMsgPara.stCSReqGetVehicleChangePowerCfgPara;
        // With no cached config, version 0 and client version 0.0 are sent. Otherwise the cached
        // version and client version go out so the server can compare them.
        if (MenuVChangePower.ms_vChangePowerCfg == null)
        {
            para.dwVersion = 0;
            para.stClientVersion.dwMajor = 0;
            para.stClientVersion.dwMinor = 0;
        }
        else
        {
            para.dwVersion = MenuVChangePower.ms_vChangePowerCfg.stVehicleChangePowerArray.dwVersion;
            VehicleChangePowerCfgCopyer.CopyCfg3(ref para.stClientVersion, ref MenuVChangePower.ms_vChangePowerCfg.stVehicleChangePowerArray.stClientVersion);
        }
        Network.Instance.SendCSMsg(ref msg, OnResponseGetVehicleChangePowerCfg);

        MenuLoading.Create(string.Empty);
    }

    public void OnResponseGetVehicleChangePowerCfg(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetVehicleChangePowerCfgPara res = msg.stMsgPara.stCSResGetVehicleChangePowerCfgPara;
            if (ssUtil.IsSuccessfulResponse(res.stResultInfo))
            {
                MenuVChangePower.OnResponseGetVehicleChangePowerCfg(res);
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(res.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }

    //ChangePower
    public void RequestChangePower(uint dwVehicleID, byte bChangePowerMode, uint dwPaidGold, uint dwPaidTrophy)
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_VEHICLE_REQ_CHANGE_POWER);
        Protocol.CSReqChangePowerPara para = msg.stMsgPara.stCSReqChangePowerPara;
        // Reads the cached config without a null check, so the config response must have filled
        // MenuVChangePower.ms_vChangePowerCfg before this is called.
        para.dwVersion = MenuVChangePower.ms_vChangePowerCfg.stVehicleChangePowerArray.dwVersion;
        VehicleChangePowerCfgCopyer.CopyCfg3(ref para.stClientVersion, ref MenuVChangePower.ms_vChangePowerCfg.stVehicleChangePowerArray.stClientVersion);
        para.dwVehicleID = dwVehicleID;
        para.bChangePowerMode = bChangePowerMode;//这里只涉及到1和2，去除跨点请求
        para.dwPaidGold = dwPaidGold;
        para.dwPaidTrophy = dwPaidTrophy;
        Network.Instance.SendCSMsg(ref msg, OnResponseChangePower);

        MenuLoading.Create(string.Empty);
    }

    public void OnResponseChangePower(CSMsgResult result, Protocol.CSMsg msg)
    {
        MenuLoading.ReleaseObject();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResChangePowerPara res = msg.stMsgPara.stCSResChangePowerPara;
            if (ssUtil.IsSuccessfulResponse(res.stResultInfo))
            {
                // vInfo is dereferenced in both branches below, so the vehicle must exist in
                // ssVehicleData.
                ssVehicleInfo vInfo = ssVehicleData.QueryVehicleInfo(res.dwVehicleID, false);
                // A non-zero power start time is also used to refresh the client's server-time
                // reference.
                if (res.dwPowerStartTime > 0)
                {
                    ssUtil.RefreshServerTime(res.dwPowerStartTime);
                }

                //升级处理
                if (res.bChangePowerMode == (byte)ENMCHANGEPOWERFUNCTIONCODE.ECPF_ADVANCE)
                {
                    // The ECPF_ADVANCE mode plays the level-up effect on the open panel. Both
                    // modes then store the new power start time and level on the vehicle record.
                    if (MenuVChangePower.HasInstance && MenuVChangePower.Instance.gameObject.active)
                    {
                        MenuVChangePower ins = MenuVChangePower.Instance;
                        ins.SetProcingPanelState(MenuVChangePower.eProcingState.EPS_LvUpEffing);
                        ins.RefreshProcingPanel();
                        ins.PlayEffAndRebuild();
                    }
                    vInfo.dwPowerStartTime = res.dwPowerStartTime;
                    vInfo.bPowerLvl = res.bPowerLevel;
                }
                else
                {
                    vInfo.dwPowerStartTime = res.dwPowerStartTime;
                    vInfo.bPowerLvl = res.bPowerLevel;
                    MenuVChangePower.Refresh();
                }

                // Gold is always replaced by dwCurGold. Trophy is replaced only when
                // dwConsumedTrophy is positive.
                ssPlayerInfo.Gold = (int)res.dwCurGold;
                if (res.dwConsumedTrophy > 0)
                {
                    ssPlayerInfo.Trophy = (int)res.dwCurTrophy;
                }
                MenuTopNav.Refresh();
            }
            else if (res.stResultInfo.wID == 5105)
            {
                // For result 5105 a YesNo popup sends "OkUpdate" to the change-power menu. The
                // popup appears only when that menu exists.
                if (MenuVChangePower.HasInstance)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.YesNo, MenuVChangePower.Instance.gameObject, "OkUpdate"
                        , string.Empty, Localization.instance.Get("VChangePower_Repull"));
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, null, string.Empty, string.Empty, ssUtil.GetTipsString(res.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    #endregion

    //获取icon信息
    public void RequestGetIconInfo()
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_ICON_INFO);
        Protocol.CSReqGetIconInfoPara stReqPara = msg.stMsgPara.stReqGetIconInfoPara;
        stReqPara.bDummy = 0;
        Network.Instance.SendCSMsg(ref msg, ResponseGetIconInfo);
    }

    void ResponseGetIconInfo(CSMsgResult result, Protocol.CSMsg msg)
    {
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetIconInfoPara stResPara = msg.stMsgPara.stResGetIconInfoPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                if (stResPara.bContentNum > 0)
                {
                    // Only the first icon of type EIT_RECHARGE is kept, and the nav bar refreshes.
                    // Failures and network errors change nothing.
                    for (int i = 0; i < stResPara.bContentNum; i++)
                    {
                        if (stResPara.astIconContent[i].bIconType == (byte)ENMICONTYPE.EIT_RECHARGE)
                        {
                            m_stPurchaseBonus = stResPara.astIconContent[i];
                            MenuTopNav.Refresh();
                            break;
                        }
                    }
                }
            }
        }
    }

    public bool isFirstPurchase
    {
        get
        {
            // Stored per account in PlayerPrefs under "IsFirstPurchase_" followed by the open ID.
            // A missing key defaults to 1, which reads as true.
            WGPlatform.AuthRet ar = LoginInfo.Instance.GetAuthRet();
            return PlayerPrefs.GetInt("IsFirstPurchase_" + ar.open_id, 1) == 1;
        }
        set
        {
            WGPlatform.AuthRet ar = LoginInfo.Instance.GetAuthRet();
            // Any assignment, true or false, writes 0, so this setter can only clear the flag.
            PlayerPrefs.SetInt("IsFirstPurchase_" + ar.open_id, 0);
        }
    }

    #region task process

    /// <summary>
    /// Steps of the queued login sequence. None marks an idle queue.
    /// </summary>
    public enum SingleTask
    {
        None,
        WeekRank,           //排名邮件提示窗
        DailyReward,        //首次登陆的第几天奖励信息（内置检测）
        TotalLogin,         //累计登陆奖励
        ShowAd,             //弹出浮动广告
        ShowNews,           //游戏一览
        RacerSkill,         //默认技能信息
        RacerDFSkill,       //可声望购买技能信息
        FriendChallengeInfo,//病毒挑战提示信息
        FriendInvitationInfo,//病毒邀请信息
        GetMailHeart,       //弹出系统邮件界面
        GetMailSys,         //弹出系统邮件界面
        GetTaskList,        //日周活动信息
        GetGameModeInfo,    //游戏模式信息与激活状态
        VehicleActivity,    //车辆活动（欧冠活动）
        GetMailEnergy,      //弹出系统邮件界面（能量部分）
        StarTaskInfo,       //任务榜信息
        TutorialTips,       //出现教学后任务提示
    }

    /// <summary>
    /// Set by ResponseGetDailyAward and read and cleared by ActionAfterGetStarTaskList.
    /// </summary>
    private bool m_bIsFirstTime;
    private SingleTask mCurrentTask;
    /// <summary>
    /// Initial capacity 10; the queue grows past it when needed.
    /// </summary>
    private Queue<SingleTask> mTaskQueue = new Queue<SingleTask>(10);

    /// <summary>
    /// 添加一个任务到任务队列
    /// </summary>
    /// <param name="task"></param>
    public void AddSingleTask(SingleTask task)
    {
        // Runs the task immediately when idle and queues it otherwise. A queued task starts only
        // when the current one calls FinishCurrentTask.
        if (mCurrentTask == SingleTask.None)
        {
            ExecuteEvent(task);
        }
        else
        {
            mTaskQueue.Enqueue(task);
        }
    }
    private void ExecuteEvent(SingleTask task)
    {
        // The task becomes current before its action runs. Cases that call FinishCurrentTask
        // themselves complete synchronously and chain into the next queued task. The others wait
        // for a later FinishCurrentTask, such as one in a response handler, and the queue stays
        // blocked until then.
        mCurrentTask = task;
        switch (task)
        {
            case SingleTask.WeekRank:
                ViewGarage.Instance.ShowWeekResultDF(ssFriendData.m_SelfLastWeekRankDF);
                break;
            case SingleTask.DailyReward:
                RequestGetDailyAward();
                break;
            case SingleTask.TotalLogin:
                RequestTotalLogin();
                break;
            case SingleTask.ShowAd:
                RequestGetFloatingLayerAD();
                break;
            case SingleTask.ShowNews:
                MenuNews.Create();
                FinishCurrentTask();
                break;
            case SingleTask.RacerSkill:
                ssPlayerInfo.Instance.ReqGetVehicleDefSkillInfoPara();
                break;
            case SingleTask.RacerDFSkill:
                ssRacerInfo.RequestGetRacerDFSkillInfo();
                break;
            case SingleTask.FriendChallengeInfo:
                ssPvpData.RequestGetFriendChallengeInfo();
                break;
            // When the friend-bonus close tag is set, nothing is requested and the task finishes
            // at once.
            case SingleTask.FriendInvitationInfo:
                if (ssUtil.CheckCloseTag(ENMCLIENTTAGCLOSETTYPE.ECTCT_FRIENDBOUNS))
                {
                    FinishCurrentTask();
                }
                else
                {
                    ssPlayerInfo.Instance.RequestFriendGetInvitationInfo();
                }
                break;
            // The mail and task-list requests are sent without waiting for their replies. Each
            // finishes its task immediately, so these steps do not hold the queue.
            case SingleTask.GetMailHeart:
                ssMailData.RequestGetMail(ENMMAILTYPE.EMT_TIRE_GIFT);
                FinishCurrentTask();
                break;
            case SingleTask.GetMailSys:
                ssMailData.RequestGetMail(ENMMAILTYPE.EMT_SYSTEM_MSG);
                FinishCurrentTask();
                break;
            case SingleTask.GetTaskList:
                ssTaskData.RequestGetTaskList();
                ssPlayerInfo.Instance.FinishCurrentTask();
                break;
            case SingleTask.GetGameModeInfo:
                ssGameData.RequestGetGameModeInfo();
                break;
            case SingleTask.VehicleActivity:
                ssVehicleActivityData.RequestVehicleActivity();
                break;
            case SingleTask.GetMailEnergy:
                ssMailData.RequestGetMail(ENMMAILTYPE.EMT_ENERGY);
                FinishCurrentTask();
                break;
            case SingleTask.StarTaskInfo:
                // With no star race in progress there is nothing to request, so the step finishes
                // at once.
                if (ssStarRaceData.IsStarRaceInProgress)
                {
                    ssStarRaceData.RequestGetTaskInfo();
                }
                else
                {
                    FinishCurrentTask();
                }
                break;
            case SingleTask.TutorialTips:
                MenuTutorialTips.Create();
                FinishCurrentTask();
                break;
            // None lands here and leaves mCurrentTask as None.
            default:
                break;
        }
    }

    public void FinishCurrentTask()
    {
        // Dequeues and runs the next task, or goes idle when the queue is empty. Each task must
        // finish exactly once, because an extra call starts the next queued task early. Since
        // ExecuteEvent can call back here, a run of synchronous tasks completes within one call
        // chain.
        if (mTaskQueue.Count > 0)
        {
            ExecuteEvent(mTaskQueue.Dequeue());
        }
        else
        {
            mCurrentTask = SingleTask.None;
        }
    }

    bool isFinishAllStarTask(List<Protocol.MatchTaskInfoForClient> list)
    {
        // True only when every task has status EMTS_CASH_OVER. An empty list counts as all
        // finished.
        bool ret = true;
        foreach (Protocol.MatchTaskInfoForClient i in list)
        {
            if (i.stTaskInfo.bStatus != (byte)Protocol.MatchTaskStatus.EMTS_CASH_OVER)
            {
                ret = false;
            }
        }
        return ret;
    }

    public void ReqGetVehicleDefSkillInfoPara()
    {
        Protocol.CSMsg msg;
        msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_VEHICLE_REQ_DEFAULT_SKILL_INFO);
        Protocol.CSReqGetVehicleDefSkillInfoPara stReqPara = msg.stMsgPara.stCSReqGetVehicleDefSkillInfoPara;
        // Version fields start at 0, and the profile's cached values replace them when it holds an
        // earlier reply.
        stReqPara.dwVersion = 0;
        stReqPara.stClientVersion.dwMajor = 0;
        stReqPara.stClientVersion.dwMinor = 0;

        ssPlayerProfile profile = ssPlayerProfile.Instance;
        if ((profile != null) && (profile.m_VehicleDefSkillInfoPara != null))
        {
            stReqPara.dwVersion = profile.m_VehicleDefSkillInfoPara.stVehicleSkillInfoArray.dwVersion;
            stReqPara.stClientVersion = profile.m_VehicleDefSkillInfoPara.stVehicleSkillInfoArray.stClientVersion;
        }
        Network.Instance.SendCSMsg(ref msg, ResGetVehicleDefSkillInfoPara);
    }

    private void ResGetVehicleDefSkillInfoPara(CSMsgResult result, Protocol.CSMsg msg)
    {
        // The task finishes before the result is checked, so the RacerSkill step cannot stall the
        // queue. New config is saved only when bNeedUpdate is 1.
        FinishCurrentTask();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetVehicleDefSkillInfoPara stResPara = msg.stMsgPara.stCSResGetVehicleDefSkillInfoPara;
            if (ssUtil.IsSuccessfulResponse(stResPara.stResultInfo))
            {
                if (stResPara.bNeedUpdate == 1)
                {
                    ssPlayerProfile.Instance.SaveVehicleSkillPara(stResPara);
                }
            }
            else
            {
                MenuPopUp.Create(MenuPopUp.eStyle.Done, ssUtil.GetTipsString(stResPara.stResultInfo));
            }
        }
        else
        {
            Network.Instance.DefaultErrorHandler(true);
        }
    }
    #endregion
}
