/*
 * Drives the network round trips of a race session. It checks resources, sends the start-game
 * request, applies the server's start reply and loads the matching scene, then packages the run's
 * statistics into the end-game request and routes the reply to the results menu, a retry or the
 * garage. All state is static: m_IsStartGame blocks a second start until a failure, the scene load
 * or a 20-second timer clears it, and m_SingleEndGameResult carries the server's end result into
 * EndGame. The usual order is RequestStartGame, StartGame, ResponseStartGame, WaitSubTireAnim,
 * OnGameSceneLoadingComplete, then RequestEndGame or RequestQuitGame with their responses. Guest
 * runs skip the server: StartGuestGame loads the scene directly and GuestEndGame builds a local
 * end result.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All members are static, so the start guard, the start mode and the end result are shared by
/// every caller, and the network callbacks below reach them without an instance.
/// </summary>
public class ssGameData
{


	/// <summary>
	/// Selects how StartGame fills the match fields. Normal sends the current race mode with both
	/// match IDs at 0. Prix and WorldPVP both send the endless mode, with the prix match ID or the
	/// world PVP match ID respectively.
	/// </summary>
	public enum StartGameMode
	{
		Normal,
		Prix,
		WorldPVP
	};
	
	/// <summary>
	/// Read by EndGame. ResponseEndGame stores the reply here even when its result code is a
	/// failure, GuestEndGame builds one locally, and a successful start resets it to null.
	/// </summary>
	public static Protocol.CSResEndGamePara m_SingleEndGameResult;
	
	/// <summary>
	/// Guard against duplicate start requests. StartGame sets it and RequestStartGame checks it.
	/// ResetStartGameFlag clears it on failure or timeout, and OnGameSceneLoadingComplete clears it
	/// once the scene is up.
	/// </summary>
	public static bool m_IsStartGame = false;
	public static int AutoTestCount = 0;

	/// <summary>
	/// Starts as Normal and is only read in this class, so any other mode must be assigned from
	/// outside before RequestStartGame.
	/// </summary>
	public static StartGameMode m_StartGameMode = StartGameMode.Normal;
	/// <summary>
	/// Filled by ResponseGetGameModeInfo, which appends the entries of each successful reply
	/// without clearing the list first.
	/// </summary>
	public static List<Protocol.STGameModeArray> m_GameModeInfo = new List<Protocol.STGameModeArray>();

    /// <summary>
    /// The four overloads turn exactly 10000000 into 0 and pass any other value through unchanged;
    /// for example 10000000 becomes 0 and 9999999 stays 9999999. The returning forms wrap single
    /// statistics in RequestEndGame, and the ref forms rewrite checkpoint fields in place.
    /// </summary>
    static int GameDataStaticMgrGetRealMinValue(int value)
    {
        if (value == 10000000) return 0;

        return value;
    }

    static uint GameDataStaticMgrGetRealMinValue(uint value)
    {
        if (value == 10000000u) return 0;

        return value;
    }

    static void GameDataStaticMgrGetRealMinValue(ref int value)
    {
        if (value == 10000000) value = 0;
    }

    static void GameDataStaticMgrGetRealMinValue(ref uint value)
    {
        if (value == 10000000u) value = 0;
    }
	
	/// <summary>
	/// Public so other code can release the start guard. StartGame also has CoroutineManager call
	/// it by name 20 seconds after a request.
	/// </summary>
	public static void ResetStartGameFlag()
	{
		m_IsStartGame = false;
	}
	
	/// <summary>
	/// OK callback of the popup shown after a forbidden-mode rejection. Going through
	/// RequestStartGame repeats the tire or energy checks before anything is sent again.
	/// </summary>
	static void RestartGame()
	{
		RequestStartGame();
	}
	
	/// <summary>
	/// Guest runs bypass the start request entirely. They set the guest flags, drop any earlier
	/// server start data and load the scene at once for the current race mode.
	/// </summary>
	public static void StartGuestGame()
	{
		ssGame.bGuest = true;
		ssGame.bGuestEnd = false;
		ssPlayerInfo.Instance.StartGameDataParam = null;
		WaitSubTireAnim();
	}

    /// <summary>
    /// Entry point for starting a race; it returns at once while a start is already pending.
    /// Station mode compares energy with the cost of the selected level and rate: energy 5 against
    /// a cost of 6 sends the player to buy energy instead. Every other mode only needs at least one
    /// tire; at zero, a popup offers ChargeHeart as its OK action.
    /// </summary>
    public static void RequestStartGame()
    {
        if (m_IsStartGame) return;

        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_START_GAME);

        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION)
        {
            if (ssPlayerInfo.Energy >= ssLevelData.GetEnergyCost(ssLevelData.m_SelectedLevelID, ssLevelData.m_SelectedRateID))
            {
                StartGame();
            }
            else
            {
                ssItemData.BuyEnergyBeforeStartGame();
            }
        }
        else if (ssPlayerInfo.Tire > 0)
        {
            StartGame();
        }
        else
        {
            MenuPopUp.Create(MenuPopUp.eStyle.OkCancel, ssPlayerInfo.ChargeHeart, null, Localization.instance.Get("NotEnoughTire"));
        }
    }
	
	/// <summary>
	/// Marks the start as pending, builds and sends the start request, and shows a loading screen;
	/// the reply arrives in ResponseStartGame. The 20-second delayed reset releases the guard if no
	/// reply path clears it first.
	/// </summary>
	static void StartGame()
	{
		m_IsStartGame = true;
	
		// The target method is named as a string, so this text must keep matching
		// ResetStartGameFlag's name.
		CoroutineManager.Invoke(typeof(ssGameData),"ResetStartGameFlag",20.0f);
		
		// Consume counts restart from zero here. RequestEndGame reports, and RequestQuitGame
		// refunds, whatever builds up after this point.
		foreach (ssItemInfo item in ssItemData.m_ItemList.Values)
		{
			item.ConsumeCount = 0;
		}
		
		//start game
		ssPvpData.m_PvpInfo.m_SelfID = ssPlayerInfo.ID;
		// The local player's identity, portrait URL, vehicle and racer are copied into the PVP
		// info. EndGame copies vehicle and racer again after ResponseStartGame may have replaced
		// them with the server's values.
		ssPvpData.m_PvpInfo.m_SelfName  = ssPlayerInfo.NickName;
		ssPvpData.m_PvpInfo.m_SelfURL  = StringUtility.UTF8BytesToString(ref ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.szPlayerPotraitURL);
		ssPvpData.m_PvpInfo.m_SelfCarID  = ssPlayerInfo.CurVehicleID;
		ssPvpData.m_PvpInfo.m_SelfRacerID  = ssPlayerInfo.CurRacerID;
		
		Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_START_GAME);
		Protocol.CSReqStartGamePara para = msg.stMsgPara.stReqStartGamePara;
		para.dwClientTime = (uint)ssUtil.GetNowSecondsSinc1970();
		para.bVipLevel = (byte)ssVipData.m_VipLevel;

		// The current vehicle ID is looked up in the local vehicle list to send its NativeID, so
		// that ID must be a key of the list.
		para.dwVehicleID = ssVehicleData.m_VehicleList[ssPlayerInfo.CurVehicleID].NativeID;
		para.dwRacerID = ssPlayerInfo.CurRacerID;
		// The seed is cast to 16 bits for the wire; ResponseStartGame resets it to 0 after a
		// successful start.
		para.wSequence = (ushort)ssPlayerInfo.StartGameRandSeed;
        para.dwFriendIDofRelay = ssFriendRelayInfo.dwCurrentBindFriendUID;

        // One weapon slot is filled only in DF and station modes, and only while an Arsenal
        // instance exists; otherwise this method does not set bWeaponNum.
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF || ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION)
		{
            if (null != Arsenal.Instance)
            {
                para.bWeaponNum = 1;
                para.WeaponIDArray[0] = ssPlayerInfo.CurWeaponID;
            }
		}

        // Station runs also send the selected level, the rate and the station config version. The
        // version-changed result codes in ResponseStartGame lead to a relogin.
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION)
        {
            para.wStartStationID = (ushort)ssLevelData.m_SelectedLevelID;
            para.bStartRateID = ssLevelData.m_SelectedRateID;
            para.dwStationCfgVersion = ssLevelData.m_dwVersion;
        }

		// Items ticked in MenuShop.m_Checked are sent in enumeration order when they exist locally
		// and have a nonzero count; item 41 is left out in DF and station modes. For example,
		// ticked items 12 (count 3) and 41 in station mode give UseItemID = {12} and bUseItemNum =
		// 1.
		int usedItemIndex = 0;
		foreach(KeyValuePair<uint, bool> pair in MenuShop.m_Checked)
		{
			uint itemKey = pair.Key;
			if (ssItemData.m_ItemList.ContainsKey(itemKey) && 
				pair.Value && 
				ssItemData.m_ItemList[itemKey].Count != 0)
			{
				if (itemKey == 41 && (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_DF || ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION))
				{
					continue;
				}
				para.UseItemID[usedItemIndex] = itemKey;
				usedItemIndex++;
			}
		}
		para.bUseItemNum = (byte)usedItemIndex;
		
		// Normal mode may rewrite the stored race mode itself. Endless becomes combo unless the
		// combo-disable close tag is set, and that change stays in ssPlayerInfo.m_RaceMode after
		// this call.
		switch (m_StartGameMode)
		{
			case StartGameMode.Normal:
			{
				if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_ENDLESS && !ssUtil.CheckCloseTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_COMBO_MODE_DISPLAY))
				{
					ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_COMBO;
				}
				
				para.bGameMode = (byte)ssPlayerInfo.m_RaceMode;
				para.dwMatchID = 0;
				para.dwPVPMatchID = 0;
				
				break;
			}
			// Prix and WorldPVP always send the endless mode whatever m_RaceMode holds, and they
			// leave the local m_RaceMode unchanged.
			case StartGameMode.Prix:
			{
				para.bGameMode = (byte)Protocol.GameMode.GM_ENDLESS;
				para.dwMatchID = ssPrixData.m_CurrentSelectedMatchID;
				para.dwPVPMatchID = 0;
				
				break;
			}
			case StartGameMode.WorldPVP:
			{
				para.bGameMode = (byte)Protocol.GameMode.GM_ENDLESS;
				para.dwMatchID = 0;
				para.dwPVPMatchID = ssWorldPVPData.m_CurrentWorldPVPMatchID;
				
				break;
			}
		}

        // Both challenge modes send the opponent's UID from the PVP info, so that field must
        // already be filled before the start.
        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_FRIEND_CHALLENGE ||
            ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE)
        {
            para.dwChallengeFriendUID = ssPvpData.m_PvpInfo.m_OthorID;
        }

        para.dwDFModeEventVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.FlightModeEvent);
        para.dwStationBaseFormationVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.StationBaseFormation);
        para.dwStationFormationVersion = ssPlayerProfile.GetFileVersion(ssPlayerProfile.NetTaskType.StationFormation);

		// ResponseStartGame's failure branches release the loading screen shown here. On success
		// it stays up while WaitSubTireAnim loads the scene.
		Network.Instance.SendCSMsg(ref msg, ResponseStartGame);
        MenuLoading.Create(string.Empty);
	}

    /// <summary>
    /// Maps the mode byte of the start reply onto the world's play mode. Combo becomes combo oil,
    /// raw value 6 becomes boss, station becomes station, and anything else becomes normal; for
    /// example, an endless reply, as Prix and WorldPVP send, falls to normal.
    /// </summary>
    public static void SetCommonStartPara(Protocol.CSResStartGamePara para)
    {
        if (para.bGameMode == (byte)Protocol.GameMode.GM_COMBO)
        {
            ssGameWorld.gameMode = ssGameWorld.GameMode.GAMEMODE_COMBO_OIL;
        }
        else if (para.bGameMode == 6)
        {
           ssGameWorld.gameMode = ssGameWorld.GameMode.GAMEMODE_BOSS;
        }
        else if (para.bGameMode == (byte)Protocol.GameMode.GM_STATION)
        {
            ssGameWorld.gameMode = ssGameWorld.GameMode.GAMEMODE_STATION;
        }
        else
        {
            ssGameWorld.gameMode = ssGameWorld.GameMode.GAMEMODE_NORMAL;
        }
    }

	/// <summary>
	/// Handles the start reply in three layers: transport failure, server rejection and success. On
	/// success, the server's values replace tires, items, racer, vehicle and in-game prices, and
	/// the scene load is scheduled. On rejection, local state is adjusted for specific codes, a
	/// popup is shown and the start guard is cleared.
	/// </summary>
	static void ResponseStartGame(CSMsgResult result, Protocol.CSMsg msg)
	{
		if (result == CSMsgResult.NoError)
		{
			Protocol.CSResStartGamePara para = msg.stMsgPara.stResStartGamePara;

            SetCommonStartPara(para);

			// When the server reports fewer tires than the client holds, the tire refill reference
			// time restarts now. Local 5 against server 4 resets it; local 4 against server 4
			// leaves it alone.
			if ((long)para.dwCurTireNum < ssPlayerInfo.Tire)
			{
				ssHeartData.lastRealTireTime = Time.realtimeSinceStartup;
			}
			ssPlayerInfo.Tire = (int)para.dwCurTireNum;
			ssPlayerInfo.m_SelfPlayerBaseInfo.dwTire = para.dwCurTireNum;

			// Each changed item's count becomes current plus used; for example, dwCurNum 2 and
			// dwUsedNum 1 set Count to 3. Item IDs missing from the local list are skipped.
			for (int i = 0; i < (int)para.bChangedGameItemNum; ++i)
			{
				Protocol.GameItemChangeInfo info = para.astGameItemChangeInfo[i];
				if (ssItemData.m_ItemList.ContainsKey(info.dwItemID))
				{
					ssItemData.m_ItemList[info.dwItemID].Count = (int)(info.dwCurNum + info.dwUsedNum);
				}
			}

            // Relay gold is deducted locally only when a friend is bound and the start succeeded.
            // The perf report below ends with 0 on success and -1 otherwise.
            if (ssFriendRelayInfo.dwCurrentBindFriendUID > 0 && ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                ssPlayerInfo.Gold -= ssFriendRelayInfo.wRelayGoldConsume;
            }

            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_START_GAME,ssUtil.IsSuccessfulResponse(para.stResultInfo) ? 0 : -1);

			if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
			{
                // The refill timers stop for the run; RequestEndGame and RequestQuitGame start
                // them again.
                ssHeartData.StopRefillTireTiming();
                ssEnergyData.StopRefillEnergyTiming();

                ssPlayerInfo.Instance.m_LastPassPlayerID = 0;

                ssPlayerInfo.StartGameRandSeed = 0;

                // Called before CurRacerID and CurVehicleID are overwritten with the server's
                // values below, so it still sees the IDs chosen before the start.
                ssPlayerInfo.SaveNotInGameVehicleAndRacerID();

                ssPlayerInfo.CurRacerID = para.stStartGameData.stRacerInfo.dwID;
                ssRacerInfo.CurRacerInfo = para.stStartGameData.stRacerInfo;

                ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID = para.stStartGameData.stRacerInfo.dwID;

                ssPlayerInfo.Instance.RemoteVehiclePhyParam = para.stStartGameData.stVehicleParam;
                ssPlayerInfo.Instance.StartGameDataParam = para.stStartGameData;

                ssPlayerInfo.CurVehicleID = ssPlayerInfo.Instance.RemoteVehiclePhyParam.dwVehicleID;
                ssPlayerInfo.m_SelfPlayerBaseInfo.stCurCar.dwVehicleID = ssPlayerInfo.Instance.RemoteVehiclePhyParam.dwVehicleID;

				// The ratio is scaled by 0.001; for example, wBuyInGameRatio 1500 becomes 1.5f.
				ssPlayerInfo.Instance.BuyInGameRatio = (float)para.stStartGameData.wBuyInGameRatio * 0.001f;
				ssPlayerInfo.Instance.FirstBuyGasTrophyPrice = para.stStartGameData.dwEmergencyGasTrophyPrice;
				ssPlayerInfo.Instance.FirstBuyGasGoldPrice = para.stStartGameData.dwEmergencyGasGoldPrice;

                ssNetTextureMgr.Instance.ReleaseAllTextures();

                MenuComponent<MenuTopNav>.Refresh();

                // The heart-fly animation plays only outside world PVP and station mode. The scene
                // load is delayed 1.3 seconds in every case, and, like the reset timer,
                // WaitSubTireAnim is named as a string.
                if (StartGameMode.WorldPVP != m_StartGameMode &&
                    ssPlayerInfo.m_RaceMode != Protocol.GameMode.GM_STATION)
                {
                    MenuComponent<MenuQuickStart>.Refresh();
                    MenuComponent<MenuQuickStart>.Instance.FlyHeartToStartButton();
                }
                CoroutineManager.Invoke(typeof(ssGameData),"WaitSubTireAnim",1.3f);

                m_SingleEndGameResult = null;

                ssPlayerInfo.Instance.m_bRandItemActed = false;

                // The skill buffer is cleared first so that no skill carries over from an earlier
                // run; then each of the bVehicleSkillNum entries is added.
                VehicleSkillBuffer.Clear();

                if (para.stStartGameData.bVehicleSkillNum > 0)
                {
                    for (byte i = 0; i < para.stStartGameData.bVehicleSkillNum; ++i)
                    {
                        VehicleSkillBuffer.SetSkill(para.stStartGameData.astVehicleSkill[i]);
                    }
                }
				
				//record boss cfg versions
				ssPlayerProfile.Instance.ReplaceAllBossCfgInStartGame( para.stStartGameData );
			}
			else 
			{
				// strTip stays empty unless the forbidden-mode branch sets it, and its value then
				// chooses the popup below.
				string strTip = string.Empty;
                // 场景中的朋友因为免费转蛋之间的攻击无法挑战
                if (para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_CANT_CHALLENGE_FRIEND_DELTA_1D_GIFT)
                {
                    // Marks the challenged friend as not challengeable in the local friend list,
                    // then rebuilds the sorted list and refreshes the friend menu.
                    ssPlayerInfo.SetPrivacyFlag(ref ssFriendData.m_FriendList[ssPvpData.m_PvpInfo.m_OthorID].szPrivacyFlag,
                        Protocol.PLAYERPRIVACYFLAGIDX.PPFI_CAN_NOT_BE_CHALLENGED,
                        true);
                    ssFriendData.RebuildSortedFriendList();
                    MenuComponent<MenuFriend>.Refresh();
                }
                else if (para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_VIP_NOT_IN_VALID_TEMPORAL_WINDOW)
                {
					//VIP not in valid temporal window, force local VIP to level 0
					ssVipData.m_VipLevel = 0;
					ssVipData.m_VipEndTime = 0;
                }
				else if (para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_VEHICLE_NOT_EXIST)
				{
					//change vehicle id
					uint rejectedVehiecleID = ssPlayerInfo.CurVehicleID;
					// The vehicle keys are copied before the rejected vehicle is removed, and the
					// first key becomes current; the list must hold at least one vehicle for
					// keys[0] to exist.
					uint[] keys = new uint[ssVehicleData.m_VehicleList.Count];
					ssVehicleData.m_VehicleList.Keys.CopyTo(keys, 0);
					ssPlayerInfo.CurVehicleID = keys[0];
					
					//remove rejected vehicle from cache
					ssVehicleData.m_VehicleList.Remove(rejectedVehiecleID);
					
					if (MenuComponent<MenuGarage>.HasInstance)
					{
						MenuComponent<MenuGarage>.Refresh();
					}
					if (Garage.Instance != null)
					{
						Garage.Instance.Refresh();
					}
				}
				else if (para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_RACER_NOT_EXIST)
				{
					//change racer id
					uint rejectedRacerID = ssPlayerInfo.CurRacerID;
					// Fixed fallback racer ID, the same value GuestEndGame uses. The rejected ID
					// is then removed from the local racer list, and any open racer menus refresh.
					ssPlayerInfo.CurRacerID = 20001;
					
					//remove rejected racer from cache
					ssPlayerInfo.m_RacerList.Remove(rejectedRacerID);
					
					if (MenuComponent<MenuQuickStart>.HasInstance)
					{
						MenuComponent<MenuQuickStart>.Refresh();
					}
					if (MenuComponent<MenuRacer>.HasInstance)
					{
						MenuComponent<MenuRacer>.Refresh();
					}
				}
				else if (para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_GAME_MODE_FORBIDDEN)
				{
                    // A forbidden mode flips the combo close tag: combo rejected turns the
                    // disable flag on, otherwise it is turned off; the tip then offers a restart.
                    if (para.bGameMode == (byte)Protocol.GameMode.GM_COMBO)
                    {
                        ssUtil.SetClostTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_COMBO_MODE_DISPLAY, true);
                        ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_ENDLESS;
                        strTip = Localization.instance.Get("DisableComboMode");
                    }
                    else
                    {
                        ssUtil.SetClostTag(Protocol.ENMCLIENTTAGCLOSETTYPE.ECTCT_DISABLE_COMBO_MODE_DISPLAY, false);
                        strTip = Localization.instance.Get("EnableComboMode");
                    }

				    MenuComponent<MenuQuickStart>.Refresh();
				}

                // The config-version codes override any tip and end in a relogin. Otherwise, an
                // empty strTip shows the server's tip text, and a set strTip offers RestartGame on
                // OK.
                if (para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_STATION_CONFIG_VERSION_CHANGED ||
                    para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_DF_CONFIG_VERSION_CHANGED ||
                    para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_FORMATION_VERSION_CHANGED ||
                    para.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_BASE_FORMATION_VERSION_CHANGED)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, ssPlayerInfo.Relogin, null, ssUtil.GetTipsString(para.stResultInfo));
                }
				else if (string.IsNullOrEmpty(strTip))
				{
					MenuPopUp.Create(MenuPopUp.eStyle.Done,null,string.Empty,string.Empty,ssUtil.GetTipsString(para.stResultInfo));
				}
				else
				{
					MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,RestartGame,null,strTip);
				}
			
				// Every rejection clears both the start guard and the loading screen, so the
				// player can press start again at once.
				ResetStartGameFlag();
                MenuLoading.ReleaseObject();
            }
		}
		else
		{
            // Transport failure: the perf timing ends as failed, the loading screen is dropped,
            // the network layer reports the error and the guard is cleared.
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_START_GAME,-1);
            MenuLoading.ReleaseObject();
			Network.Instance.DefaultErrorHandler();
			ResetStartGameFlag();
		}
	}
	
	/// <summary>
	/// Scene-load callback. It clears the start guard, then may show a station level's dialog
	/// before time resumes. The dialog runs only for a non-guest, Normal-mode station run whose
	/// level rate record is below 1 and whose wDialogID2 is nonzero; KeepGoing is then deferred
	/// until the dialog finishes.
	/// </summary>
	static void OnGameSceneLoadingComplete()
	{
		m_IsStartGame = false;

		// cfg is fetched in every mode, but its wDialogID2 is read only when all earlier
		// conditions pass, since && stops at the first false one.
		Protocol.SingleStationCfg cfg = ssLevelData.GetLevelCfg(ssLevelData.m_SelectedLevelID);

		if (!ssGame.bGuest && m_StartGameMode == StartGameMode.Normal &&
			ssLevelData.GetRateRecord(ssLevelData.m_SelectedLevelID) < 1 && 
			ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_STATION&& cfg.wDialogID2 != 0)
		{
			MenuTalks.Instance.onFinished = KeepGoing;			
			MenuTalks.Instance.ShowTalks(cfg.wDialogID2);
		}
		else
		{
			KeepGoing();
		}
	}
	
	/// <summary>
	/// Sets the time scale back to 1. It runs either at once or when the talks finish.
	/// </summary>
	static void KeepGoing()
	{
		Time.timeScale = 1.0f;
	}
	
	/// <summary>
	/// Passed to the scene loader as the custom loading step; it hands back the world's preload
	/// enumerator.
	/// </summary>
	static IEnumerator OnGameSceneCustomLoading()
	{
		return ssGameWorld.PreLoading();
	}
	
	/// <summary>
	/// Chooses the loader by the current race mode: DF and station load their special scenes, and
	/// every other mode loads the regular game scene, all with the same completion and preload
	/// callbacks. It runs 1.3 seconds after a successful start, or directly for guests.
	/// </summary>
	public static void WaitSubTireAnim()
	{
	  	switch (ssPlayerInfo.m_RaceMode)
        {
            case Protocol.GameMode.GM_DF:
                {
                    ssSceneLoader.LoadSpecialGameScene(ESceneType.ST_DFGame, OnGameSceneLoadingComplete, OnGameSceneCustomLoading);
                }
                break;

            case Protocol.GameMode.GM_STATION:
                {
                    ssSceneLoader.LoadSpecialGameScene(ESceneType.ST_Station, OnGameSceneLoadingComplete, OnGameSceneCustomLoading);
                }
                break;

            default:
                {
                    ssSceneLoader.LoadGameScene(OnGameSceneLoadingComplete, OnGameSceneCustomLoading);
                }
                break;
        }
	}
	
	/// <summary>
	/// Ends a guest run without the network. The base player info is replaced with a blank one
	/// whose racer is 20001, and a local end result is filled with coins and score only before the
	/// end menu loads.
	/// </summary>
	public static void GuestEndGame()
	{
		ssPlayerInfo.m_SelfPlayerBaseInfo = new Protocol.PlayerBaseInfo();
		ssPlayerInfo.m_SelfPlayerBaseInfo.stVisibleInfo.dwCurRacerID = 20001;
	
		m_SingleEndGameResult = new Protocol.CSResEndGamePara();
		m_SingleEndGameResult.dwFinalGold = (uint)(GameDataStaticMgr.TotalCoinCount);
		m_SingleEndGameResult.dwFinalScore = (uint)(GameDataStaticMgr.Score);
		
		ssGameWorld.Instance.LoadEndMenu();
	}

	/// <summary>
	/// Sends the run's statistics, with the reply handled in ResponseEndGame. After sending, the
	/// refill timers restart, any random item is cleared and the settlement loading screen appears;
	/// ResponseEndGame removes that screen.
	/// </summary>
	public static void RequestEndGame(Protocol.CLIENTENDGAMEREASON reason = Protocol.CLIENTENDGAMEREASON.CEGR_GAMEOVER)
	{
        SystemUtil.MTAPerfReportBegin(MTAPERFEVENT.MTAPE_COMMIT_SCORE);
		ssGame.bTutorial = false;
		ssGame.bTutorialShowTip = false;
		Protocol.CSMsg msg = null;
        // Returning here leaves the tutorial flags cleared and the perf timer started, but sends
        // nothing and starts no timers or loading screen.
        if (!ssPlayerInfo.Instance.NoCrack)
		{
			return;
		}
		msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_END_GAME);
		Protocol.CSReqEndGamePara para = msg.stMsgPara.stReqEndGamePara;
		ssBufferMgr.Instance.StopAll();
		para.bEndGameReason = (byte)reason;

		{
			para.bHasEndGameData = 1;
			
			Protocol.EndGameData dataPara = para.stEndGameData;

			GameDataStaticMgr inst = GameDataStaticMgr.Instance;
			
			// One counter, i, serves the item-effect, checkpoint, gas-event and speed-sample
			// loops. Each later loop resets it, and the first starts from the 0 set here.
			int i = 0;
			// Counts are cast to byte for the wire; for example, 256 entries would be sent as a
			// count of 0.
			dataPara.bItemEffectInfoNum = (byte)inst.astItemEffectInfo.Count;
			foreach (var set in inst.astItemEffectInfo)
			{
				dataPara.astItemEffectInfo[i] = set.Value;
				i++;
			}

			dataPara.wAccHijackTruckTime = (ushort)inst.wAccHijackTruckTime;
			dataPara.wMaxHijackTruckTime = (ushort)inst.wMaxHijackTruckTime;
			dataPara.wDefeatFriendNum = (ushort)inst.wDefeatFriendNum;
			// Masking keeps only the low 32 bits before the cast; for example, 0x100000005 becomes
			// 5.
			dataPara.dwScore = (uint)(GameDataStaticMgr.Score & 0xffffffff);
			dataPara.dwTotalCoinCount = (uint)(GameDataStaticMgr.TotalCoinCount);
			dataPara.bPassedCheckPointNum = (byte)inst.m_CheckPointStatData.Count;
			
			// Each checkpoint record is copied, and its three length fields are set to fixed sizes
			// before sending.
			for (i = 0; i < dataPara.bPassedCheckPointNum; i++)
			{
				dataPara.astCheckPointStatData[i] = inst.m_CheckPointStatData[i];
				dataPara.astCheckPointStatData[i].bChaCountsLen = 15;
				dataPara.astCheckPointStatData[i].bScoreTypeLen = 28;
				dataPara.astCheckPointStatData[i].bPickGoldNumLen = 4;

                // In combo energy mode, each add-power and consume-power minimum within the
                // recorded counts goes through the ref helper, so 10000000 becomes 0.
                if (ssGameWorld.EnableComboEnergyMode)
                {
                    Protocol.CheckPointStatData check_point_data = dataPara.astCheckPointStatData[i];
                    for (int j = 0; j < check_point_data.dwAddPowerNum; ++j)
                    {
                        GameDataStaticMgrGetRealMinValue(ref check_point_data.astAddPowerEventCount[j].dwAddPowerMinValue);
                    }

                    for (int j = 0; j < check_point_data.dwConsumePowerNum; ++j)
                    {
                        GameDataStaticMgrGetRealMinValue(ref check_point_data.astConsumePowerEventCount[j].dwConsumePowerMinValue);
                    }
                }
			}

            Protocol.PlayerVisibleBaseInfoForFriendList target;
            // The last passed friend is whatever GetScoreRank returns for the final score; when it
            // returns null, the UID is sent as 0.
            ssFriendData.GetScoreRank((uint)GameDataStaticMgr.Score, out target);
            if (target == null)
            {
                dataPara.dwLastPassedFriendUID = 0;
            }
            else
            {
                dataPara.dwLastPassedFriendUID = target.dwUID;
            }

			dataPara.bAddGasEventNum = (byte)inst.astGameAddGasEvent.Count;
			
			for (i = 0; i < dataPara.bAddGasEventNum; i++)
			{
				dataPara.astGameAddGasEvent[i] = inst.astGameAddGasEvent[i];
			}
			
			// Vehicle parameters are saved back into StartGameDataParam first, so the start data
			// sent below carries the values saved at this point.
			ssPlayerVehicle.Instance.SaveVehicleParam(ref ssPlayerInfo.Instance.StartGameDataParam.stVehicleParam);
			dataPara.stStartGameData = ssPlayerInfo.Instance.StartGameDataParam;
			
			dataPara.wMaxComboChaCount = (ushort)GameDataStaticMgr.MaxComboChaCount;
            dataPara.wCollisionCount = (ushort)GameDataStaticMgr.CollisionCount;
			dataPara.wJumpCarCount = (ushort)GameDataStaticMgr.JumpCount;
			dataPara.bDriftCount = inst.bDriftCount;
			dataPara.wDriftMilage = (ushort)GameDataStaticMgr.TotalDriftLength;
			dataPara.dwDestroyedCarNum = (uint)GameDataStaticMgr.DestroyedCarNum;
			dataPara.dwEndCountDownRealTime = GameDataStaticMgr.RealCountDownEndTime;
			dataPara.dwEndCountDownTime = GameDataStaticMgr.CountDownEndTime;

            dataPara.iSecSR_MaxRange = GameDataStaticMgr.iSecSR_MaxRange;
            // Scaled by 1000 and truncated; for example, 2.5 becomes 2500. MaxComboDistance is
            // scaled the same way below.
            dataPara.dwRockModeMaxTimeOnce = (uint)(GameDataStaticMgr.MaxSingleRockTime * 1000);
            dataPara.dwRockModeMinDistance = (uint)GameDataStaticMgrGetRealMinValue(GameDataStaticMgr.RockModeMinDistance);
            dataPara.wRockModeMaxDodgeCountOnce = (ushort)GameDataStaticMgr.RockModeMaxDodgeCountOnce;
            dataPara.wRockModeMaxHitCountOnce = (ushort)GameDataStaticMgr.RockModeMaxHitCountOnce;
            dataPara.dwFlyModeMaxTimeOnce = (uint)inst.m_FlyModeMaxTimeOnce.Value;
            dataPara.dwFlyModeMaxMilageOnce = (uint)inst.m_FlyModeMaxMilageOnce.Value;
            dataPara.dwFlyModeMinMilageOnce = (uint)GameDataStaticMgrGetRealMinValue(inst.m_FlyModeMinMilageOnce.Value);
            dataPara.dwFlyModeMaxGoldOnce = (uint)inst.m_FlyModeMaxGoldOnce.Value;
            dataPara.dwFlyModeMaxScoreOnce = (uint)inst.m_FlyModeMaxScoreOnce.Value;

            dataPara.dwTotalAddPowerNum = (uint)GameDataStaticMgr.TotalAddPower;
            dataPara.dwTotalConsumePowerNum = (uint)GameDataStaticMgr.TotalConsumeEnergy;
            dataPara.dwTotalLargerTime = (uint)GameDataStaticMgr.TotalLargerTransBufferTime;
            dataPara.dwTotalOilFreeTime = (uint)GameDataStaticMgr.TotalFreeOilBufferTime;
            dataPara.bRCarDeadBoostNum = (byte)GameDataStaticMgr.RCarDeadBoostNum;
            dataPara.wRCarDeadBoostTime = (ushort)GameDataStaticMgr.RCarDeadBoostTime;
            dataPara.bRCarTriStation = (byte)GameDataStaticMgr.RCarTrigerStation;
            dataPara.stGameRelayInfo.dwMaxMilage = (uint)GameDataStaticMgr.friendRelayMilage.Value;
            dataPara.stGameRelayInfo.dwBeginTime = (uint)GameDataStaticMgr.friendRelayBeginTime.Value;
            dataPara.stGameRelayInfo.dwEndTime = (uint)GameDataStaticMgr.friendRelayEndTime.Value;
            dataPara.stGameRelayInfo.dwMaxSpeed = (uint)GameDataStaticMgr.friendRelayMaxSpeed.Value;

			para.dwClientTime = (uint)ssUtil.GetNowSecondsSinc1970();
			para.bUsedGameItemNum = 0;
			// Only items with a positive consume count are listed, and bUsedGameItemNum serves as
			// the index and advances with each one. For example, two items with consume counts 1
			// and 2 give entries with wUsedNum 1 and 2, and a count of 2.
			foreach (ssItemInfo info in ssItemData.m_ItemList.Values)
			{
				if (info.ConsumeCount > 0)
				{
					Protocol.GameItemUseInfo item = para.astGameItemUseInfo[para.bUsedGameItemNum ++];
					item.dwItemID = info.ID;
					item.wUsedNum = (ushort)info.ConsumeCount;
				}
			}

            dataPara.iRaceLeftCount = GameDataStaticMgr.iRaceLeftCount;
            dataPara.iRaceRightCount = GameDataStaticMgr.iRaceRightCount;
            dataPara.iRaceJumpCount = GameDataStaticMgr.totalJumpCount;
            dataPara.iJumpUpTotalTime = (int)GameDataStaticMgr.fJumpUpTotalTime;
            dataPara.iSpeedDebuffMax = GameDataStaticMgr.iSpeedDebuffMax;
            // Minimum statistics wrapped in the helper send 0 in place of 10000000. Other minimum
            // fields, such as the attack minimums below, are sent as they are.
            dataPara.iSpeedDebuffMin = GameDataStaticMgrGetRealMinValue(GameDataStaticMgr.iSpeedDebuffMin);
            dataPara.iRaceSpeedUpMax = GameDataStaticMgr.iRaceSpeedUpMax;
            dataPara.iRaceFCMin = GameDataStaticMgrGetRealMinValue(GameDataStaticMgr.iRaceFCMin);
            dataPara.iSecSR_MinRange = GameDataStaticMgrGetRealMinValue(GameDataStaticMgr.iSecSR_MinRange);
            dataPara.dwMinAwardStageInterval = (uint)GameDataStaticMgrGetRealMinValue(GameDataStaticMgr.iSecSR_MinTime);
            dataPara.iSecSR_Score = GameDataStaticMgr.iSecSR_Score;
            dataPara.iSecSR_Count1 = GameDataStaticMgr.iSecSR_Count1;
            dataPara.iSecSR_Count2 = GameDataStaticMgr.iSecSR_Count2;
            dataPara.iSecBOSS_MinRange = GameDataStaticMgrGetRealMinValue(GameDataStaticMgr.iSecBOSS_MinRange);
            dataPara.iSecBOSS_MaxRange = GameDataStaticMgr.iSecBOSS_MaxRange;
            dataPara.iSecBOSS_Count1 = GameDataStaticMgr.iSecBOSS_Count1;
            dataPara.iSecBOSS_Count2 = GameDataStaticMgr.iSecBOSS_Count2;
            dataPara.dwTotalHelicopterTime = (uint)GameDataStaticMgr.fTotalHelicopterTime;
            dataPara.dwTotalAwardStageTime = (uint)GameDataStaticMgr.fTotalAwardStageTime;
            dataPara.dwTotalNoConsumeTime = (uint)GameDataStaticMgr.fTotalNormalZeroGasConsumeTime;
            // Each part is truncated on its own before adding; for example, 1.7 and 2.6 give 1 + 2
            // = 3, not 4.
            dataPara.dwTotalNoConsumeTimeEx = (uint)GameDataStaticMgr.fTotalSpecialZeroGasConsumeTime + (uint)GameDataStaticMgr.ghostRiderTime.Value;
            dataPara.dwMaxChaDistance = (uint)(GameDataStaticMgr.MaxComboDistance * 1000);
            dataPara.dwTriggerChaCount = (uint)GameDataStaticMgr.RealComboCount;
            // At most 20 speed samples are sent; for example, 35 collected samples send the first
            // 20.
            dataPara.bSpeedSampleNum = (byte)(Mathf.Min((int)inst.astSpeedSamples.Count, 20));
            for(i = 0; i < dataPara.bSpeedSampleNum; i++)
            {
                dataPara.szSpeedSample[i] = inst.astSpeedSamples[i];
            }

            para.bSceneID = GameDataStaticMgr.bSceneID;
            para.bHasTreasureBox = (byte)GameDataStaticMgr.iBossChestNum;
            dataPara.wBossSkillsAttackCount = (ushort)GameDataStaticMgr.iBossAttackCount;
            dataPara.dwBossSkillsAttackMin = (uint)GameDataStaticMgr.iBossAttackValueMin;
            dataPara.dwBossSkillsAttackMax = (uint)GameDataStaticMgr.iBossAttackValueMax;
            dataPara.wBossSkillsAttackCDMax = (ushort)GameDataStaticMgr.iBossAttackDeltaMax;
            dataPara.wUserNormalAttackCount = (ushort)GameDataStaticMgr.iPlayerAttackCount;
            dataPara.dwUserNormalAttackMin = (uint)GameDataStaticMgr.iPlayerAttackValueMin;
            dataPara.dwUserNormalAttackMax = (uint)GameDataStaticMgr.iPlayerAttackValueMax;
            dataPara.wUserNormalAttackCDMin = (ushort)GameDataStaticMgr.iPlayerAttackDeltaMin;
            dataPara.wUserNormalAttackCDMax = (ushort)GameDataStaticMgr.iPlayerAttackDeltaMax;
            dataPara.wHPLossMax = (ushort)GameDataStaticMgr.fPlayerHpLossMax;
            dataPara.wHPLossMin = (ushort)GameDataStaticMgr.fPlayerHpLossMin;
            dataPara.iHijackTruckCount1 = (ushort)GameDataStaticMgr.DestroyedCarNumInTruckMaxOnce;
            dataPara.iHijackTruckCount2 = (ushort)GameDataStaticMgr.DestroyedCarNumInTruck;

            // Station runs attach 29 parameters, asking the station manager for each
            // ENMCONDPARAMTYPE value from 0 to 28, plus the gem and N2O counts. Other modes send
            // bHasStationStat 0 and leave the station block unfilled.
            if (ssGameWorld.Instance.IsInStationMode)
            {
                dataPara.bHasStationStat = 1;
                dataPara.stStationStat.bParamNum = 29;
                for (i = 0; i < dataPara.stStationStat.bParamNum; ++i)
                {
                    dataPara.stStationStat.StationParam[i] = (uint)ssGameWorld.Instance.StationModeMgr.GetStationData((Protocol.ENMCONDPARAMTYPE)i);
                }
                dataPara.stStationStat.wPickGemNum = (ushort)GameDataStaticMgr.TotalRedRubyNum.Value;
                dataPara.stStationStat.wDropGemNum = (ushort)GameDataStaticMgr.LoseRedRubyNumInStation.Value;
                dataPara.stStationStat.wDropN2ONum = (ushort)GameDataStaticMgr.LoseNo2NumInStation.Value;
            }
            else
            {
                dataPara.bHasStationStat = 0;
            }

            // When a racer instance exists, it adds its own fields to the end data before the
            // message goes out.
            if (ssRacer.Instance != null)
            {
                ssRacer.Instance.FillAntiAddonData(ref dataPara);
            }
        }
		Network.Instance.SendCSMsg(ref msg, ResponseEndGame);

        ssHeartData.StartRefillTireTiming();
        ssEnergyData.StartRefillEnergyTiming();

        ssPlayerInfo player = ssPlayerInfo.Instance;

        if (player.StartGameDataParam.dwRandItemID > 0)
        {
            player.ClearPlayerRandItem();
        }

        MenuLoading.Create(Localization.instance.Get("Settlement"));
	}


	
	/// <summary>
	/// Unpauses and returns to the garage home screen with no further server call. It is used for
	/// the world PVP season-due and 5004 replies.
	/// </summary>
	static void BackToHome()
	{
        ssGame.Instance.SetPause(false);
        ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        ssSceneLoader.LoadGarageScene();
	}
	
	/// <summary>
	/// Applies m_SingleEndGameResult, which must be non-null. A nonzero match ID selects and
	/// refreshes that prix match, and the world PVP version is copied. Challenge modes record win,
	/// score and gold, and then gold, experience and updated tasks replace the local values before
	/// the end menu loads.
	/// </summary>
	static void EndGame()
	{
		Protocol.CSResEndGamePara resPara = m_SingleEndGameResult;
        
		if (resPara.dwMatchID != 0)
		{
			ssPrixData.m_CurrentSelectedMatchID = resPara.dwMatchID;
			ssPrixData.RequestGetMatchInfo();	
		}

        ssWorldPVPData.m_CurrentMatchVersion = resPara.stPVPMatchVersion;

		ssAudioManager.Instance.UnLoadVoicesAndEffects();

        if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_FRIEND_CHALLENGE)
        {
            ssPvpData.m_PvpInfo.m_Win = (resPara.stFriendChallengeResult.bWin == 1);
            ssPvpData.m_PvpInfo.m_SelfScore = resPara.dwFinalScore;
            ssPvpData.m_PvpInfo.m_SelfAwardGold = resPara.stFriendChallengeResult.dwMyAwardGold;
        }
        else if (ssPlayerInfo.m_RaceMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE)
        {
            ssLogger.Log(GameDataStaticMgr.Score);
            ssPvpData.m_PvpInfo.m_Win = (resPara.stFriendChallengeResult.bWin == 1);
            ssPvpData.m_PvpInfo.m_SelfScore = resPara.dwFinalScore;
            ssPvpData.m_PvpInfo.m_SelfAwardGold = resPara.stFriendChallengeResult.dwMyAwardGold;
			
			// For a taken challenge, the opponent's score comes from the locally stored challenge
			// info rather than from the reply.
			Protocol.STFriendChallengeInfo challengeInfo = ssPvpData.GetChallengeInfo(ssPvpData.m_PvpInfo.m_OthorID,Protocol.FRIEND_CHALLENGE_INFO_TYPE.FCIT_CHALLENGED);
			ssPvpData.m_PvpInfo.m_OthorScore = challengeInfo.stData.stFriendData.dwScore;
            ssPvpData.m_PvpInfo.m_OthorAwardGold = resPara.stFriendChallengeResult.dwFriendAwardGold;
        }

        ssPvpData.m_PvpInfo.m_SelfCarID = ssPlayerInfo.CurVehicleID;
        ssPvpData.m_PvpInfo.m_SelfRacerID = ssPlayerInfo.CurRacerID;

        ssPlayerInfo.Gold = (int)resPara.dwCurGold;
        ssPlayerInfo.Exp = (long)resPara.ullCurExp;

		ssTaskData.m_EndGameTaskList.Clear();
		// The end-game task list is always cleared, then refilled only when the reply's flag marks
		// tasks as updated.
		if (ssUtil.HasCertainInfo(resPara.dwFlag,Protocol.ENMENDGAMEFLAG.EEGF_TASK_UPDATED))
		{
			for (int i = 0; i < resPara.bUpdatedTaskNum; ++i)
			{
				Protocol.TaskInfo info = resPara.astUpdatedTaskInfo[i];
				ssTaskData.m_EndGameTaskList.Add(info);
			}
		}
		
		ssGameWorld.Instance.LoadEndMenu();
	}
	
	/// <summary>
	/// Stores the reply in m_SingleEndGameResult before checking its code, so EndGame can still
	/// read it when called from the season-over popup. Success goes straight to EndGame, world PVP
	/// season due and code 5004 return home, and any other rejection quits through RequestQuitGame.
	/// A transport failure offers retry or logout.
	/// </summary>
	static void ResponseEndGame(CSMsgResult result, Protocol.CSMsg msg)
	{
        MenuLoading.ReleaseObject();

		if (result == CSMsgResult.NoError)
		{
			Protocol.CSResEndGamePara resPara = msg.stMsgPara.stResEndGamePara;
			m_SingleEndGameResult = resPara;

            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_COMMIT_SCORE,ssUtil.IsSuccessfulResponse(resPara.stResultInfo) ? 0 : -1);

            if (ssUtil.IsSuccessfulResponse(resPara.stResultInfo))
			{
				EndGame();
			}	
			else
			{
				if (resPara.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_PVPMATCH_SEASON_OVER)
				{
					MenuPopUp.Create(MenuPopUp.eStyle.Done,EndGame,null,Localization.instance.Get("PrixMatchOver"));
				}
                else if (resPara.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_WORLDPVPMATCH_SEASON_DUE)
				{
					MenuPopUp.Create(MenuPopUp.eStyle.Done, BackToHome, null, Localization.instance.Get("WorldPVPMatchOverDue"));
				}
                else if (resPara.stResultInfo.wID == 5004)
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, BackToHome, null, ssUtil.GetTipsString(resPara.stResultInfo));
                }
				else 
				{
					MenuPopUp.Create(MenuPopUp.eStyle.Done,RequestQuitGame,null,ssUtil.GetTipsString(resPara.stResultInfo));
				}
			}
		}
		else
		{
            SystemUtil.MTAPerfReportEnd(MTAPERFEVENT.MTAPE_COMMIT_SCORE,-1);
			// Retry calls RequestEndGame with its default game-over reason and rebuilds the
			// statistics from current values, whatever reason the first attempt carried.
			MenuPopUp.Create(MenuPopUp.eStyle.OkCancel,DoRetry,DoLogout,Localization.instance.Get("RetryGameEnd"));
			Network.Instance.DefaultErrorHandler(false);
		}
	}
	
	static void DoLogout()
	{
        ssGame.Instance.SetPause(false);
        ssPlayerInfo.Instance.Logout();
	}
	
	static void DoRetry()
	{
        RequestEndGame();
	}
	
	/// <summary>
	/// Sends a quit with no statistics and, without waiting for the reply, unloads audio, unpauses,
	/// returns to the garage and restarts the refill timers. Consumed items are refunded; for
	/// example, Count 2 with ConsumeCount 1 becomes 3 with 0.
	/// </summary>
	public static void RequestQuitGame()
	{
		ssGame.bTutorial = false;
		ssGame.bTutorialShowTip = false;
		Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_END_GAME);
		Protocol.CSReqEndGamePara para = msg.stMsgPara.stReqEndGamePara;
		para.bEndGameReason = (byte)Protocol.CLIENTENDGAMEREASON.CEGR_QUIT;
		para.bHasEndGameData = 0;
		Network.Instance.SendCSMsg(ref msg, ResponseQuitGame);

		ssAudioManager.Instance.UnLoadVoicesAndEffects();
		
		//clear temp data
		ssGame.Instance.PauseImmediatelly(false);
		ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        ssSceneLoader.LoadGarageScene();
        ssHeartData.StartRefillTireTiming();
        ssEnergyData.StartRefillEnergyTiming();
		
		foreach (ssItemInfo info in ssItemData.m_ItemList.Values)
		{
			if (info.ConsumeCount > 0)
			{	
				info.Count += info.ConsumeCount;
				info.ConsumeCount = 0;
			}
		}

        ssPlayerInfo player = ssPlayerInfo.Instance;

        if (player.StartGameDataParam.dwRandItemID > 0)
        {
            player.ClearPlayerRandItem();
        }
	}
	
	/// <summary>
	/// Acts only on a delivered reply with a failing code: season over shows the tip with no
	/// callback, and any other failure resets to the main menu on OK. Transport errors and
	/// successful replies get no further handling here.
	/// </summary>
	static void ResponseQuitGame(CSMsgResult result, Protocol.CSMsg msg)
	{
		if (result == CSMsgResult.NoError)
		{
			if (!ssUtil.IsSuccessfulResponse(msg.stMsgPara.stResEndGamePara.stResultInfo))
			{
                if (msg.stMsgPara.stResEndGamePara.stResultInfo.wID == (ushort)Protocol.SCRET.SCRET_PVPMATCH_SEASON_OVER)
                {
                    // The null is cast to the callback delegate type so that the call resolves to
                    // the MenuPopUp.Create overload taking that type.
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, (MenuPopUp.DelegateOKCancelCallBack)null, null, ssUtil.GetTipsString(msg.stMsgPara.stResEndGamePara.stResultInfo));
                }
                else
                {
                    MenuPopUp.Create(MenuPopUp.eStyle.Done, ssGame.Instance.ResetToMainMenu, null, ssUtil.GetTipsString(msg.stMsgPara.stResEndGamePara.stResultInfo));
                }
			}
		}
	}

    /// <summary>
    /// Requests the list of game modes; ResponseGetGameModeInfo handles the reply.
    /// </summary>
    public static void RequestGetGameModeInfo()
    {
        Protocol.CSMsg msg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_REQ_GET_GAMEMODE_INFO);
        Network.Instance.SendCSMsg(ref msg, ResponseGetGameModeInfo);
    }

    /// <summary>
    /// FinishCurrentTask runs before the result is checked, so the task finishes even on failure. A
    /// successful reply appends its bGameModeNum entries to m_GameModeInfo after any held from
    /// earlier replies.
    /// </summary>
    static void ResponseGetGameModeInfo(CSMsgResult result, Protocol.CSMsg msg)
    {
        ssPlayerInfo.Instance.FinishCurrentTask();
        if (result == CSMsgResult.NoError)
        {
            Protocol.CSResGetGameModeInfoPara para = msg.stMsgPara.stResGetGameModeInfoPara;

            if (ssUtil.IsSuccessfulResponse(para.stResultInfo))
            {
                for (int i = 0; i < (int)para.bGameModeNum; i++)
                {
                    m_GameModeInfo.Add(para.astGameModeArray[i]);
                }
            }
            
        }
    }
}
