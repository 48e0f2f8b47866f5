/*
 * Drives the vehicle power-change screen, a timed upgrade that steps a car's power level up to a
 * maximum from its profile. The level table is fetched once and cached in a static field, and the
 * server response either opens this screen or refreshes it. RebuildWidget reads the selected car's
 * level and start time, picks one of the three procedure states, and fills the matching panel.
 * While a procedure runs, Update rebuilds once per second. When the timer has passed, a coroutine
 * plays a finishing effect and then rebuilds again.
 */
using UnityEngine;
using System.Collections;
using Protocol;
using SSRes;

public class MenuVChangePower : MenuComponent<MenuVChangePower>
{
	/// <summary>
	/// Set only through SetProcingPanelState: true only in the EPS_LvUping state, and it lets
	/// Update rebuild every second.
	/// </summary>
	public static bool ms_bAutoRefresh;

	/// <summary>
	/// Cached level table shared by every instance; stays null until the first config response
	/// arrives.
	/// </summary>
	public static CSResGetVehicleChangePowerCfgPara ms_vChangePowerCfg = null;
	/// <summary>
	/// Records what the next config response should do; it defaults to EPP_DoNothing and is reset
	/// there after each response.
	/// </summary>
	static ePostDo_PullCfg m_ePostDo_PullCfg;

	public eProcingState m_eProcingState;

	public UILabel m_labLvs;
	public UILabel m_labLv2;

	public UILabel m_labTimes;
	public UILabel m_labStartBtnStr;
	public UILabel m_labQuickBtnStr;

	public UnityEngine.GameObject m_objStartBtn;

	public UILabel m_title_Procing;
	public UILabel m_title_Complete;

	public UIFilledSprite m_ProgressTime;

	public UnityEngine.GameObject m_ProcingPanel;
	public UnityEngine.GameObject m_CompletePanel;

	public UILabel m_labCost;
	public UnityEngine.GameObject m_GoldIcon;
	public UnityEngine.GameObject m_TrophyIcon;

	public UISprite m_carPicProcing;
	public UISprite m_carPicComplete;

	public UnityEngine.GameObject m_objProgEff;
	public UnityEngine.GameObject m_effMax;
	public UnityEngine.GameObject m_effStop;
	public UnityEngine.GameObject m_effEngining;

	public enum eProcingState
	{
		EPS_NoLvUp,
		EPS_LvUping,

		/// <summary>
		/// The timer has finished and the finishing effect is playing, before the level change
		/// shows in the UI.
		/// </summary>
		EPS_LvUpEffing,
	}

	public enum ePostDo_PullCfg
	{
		EPP_DoNothing = 0,
		EPP_ShowMenu = 1,
	}

	/// <summary>
	/// Starts at -1 so the first Update with auto refresh on rebuilds at once, without waiting a
	/// second.
	/// </summary>
	float m_fLastUpdateTime = -1;

	/// <summary>
	/// Without a cached config, the request goes out and the screen opens only when the response
	/// arrives; with one, the screen opens at once.
	/// </summary>
	public static void OnEntryBtnClick()
	{
		if ( MenuVChangePower.ms_vChangePowerCfg == null )
		{
			ssPlayerInfo.Instance.RequestGetVehicleChangePowerCfg();
			m_ePostDo_PullCfg = ePostDo_PullCfg.EPP_ShowMenu;
		}
		else
		{
			ViewGarage.Instance.SetUIState( ViewGarage.UIState.VCHANGE_POWER );
		}
	}


	public static void OnResponseGetVehicleChangePowerCfg( CSResGetVehicleChangePowerCfgPara para )
	{
		// Creates an empty config first so CopyCfg always has a target, even when the server says
		// no update is needed.
		if ( MenuVChangePower.ms_vChangePowerCfg == null )
		{
			ms_vChangePowerCfg = new CSResGetVehicleChangePowerCfgPara();
		}

		if ( para.bNeedUpdate > 0 )
		{
			VehicleChangePowerCfgCopyer.CopyCfg( ref ms_vChangePowerCfg ,ref para );
		}
		
		// A response asked for by the entry button opens the screen; any other response, such as
		// one from OkUpdate, only refreshes it.
		if ( m_ePostDo_PullCfg == ePostDo_PullCfg.EPP_ShowMenu )
		{
			ViewGarage.Instance.SetUIState( ViewGarage.UIState.VCHANGE_POWER );
		}
		else
		{
			MenuVChangePower.Refresh();
		}

		m_ePostDo_PullCfg = ePostDo_PullCfg.EPP_DoNothing;
	}

	VehicleOnePowerLvl GetVehicleOnePowerLvl( byte bPowerLvl )
	{
		if ( ms_vChangePowerCfg == null )
		{
			return null;
		}

		// Returns null for a level past the last entry: with wPowerLvlNum 5, valid levels are 0 to
		// 4 and level 5 gives null.
		if ( ms_vChangePowerCfg.stVehicleChangePowerArray.wPowerLvlNum - 1 < bPowerLvl )
		{
			return null;
		}

		return ms_vChangePowerCfg.stVehicleChangePowerArray.astVehiclePowerLvlCfg[bPowerLvl];
	}

	uint GetCurSelCarID()
	{
		// The garage's current type list and index together pick the car this screen shows.
		return Garage.Instance.m_CurCarsTypeList[Garage.Instance.m_CurrentIndex];
	}

	void SetCost( uint gold, uint trophy )
	{
		// Gold takes priority: a level that costs both gold and trophies shows only the gold
		// price.
		if ( gold > 0 )
		{
			m_labCost.text = ssUtil.FmtNum( gold );
			m_GoldIcon.SetActiveRecursively( true );
			m_TrophyIcon.SetActiveRecursively( false );
		}
		else if ( trophy > 0 )
		{
			m_labCost.text = ssUtil.FmtNum( trophy );
			m_GoldIcon.SetActiveRecursively( false );
			m_TrophyIcon.SetActiveRecursively( true );
		}
		else
		{
			// With no cost at all, the amount label is hidden as well as both icons.
			m_labCost.gameObject.SetActiveRecursively( false );
			m_GoldIcon.SetActiveRecursively( false );
			m_TrophyIcon.SetActiveRecursively( false );
		}
	}


	public void SetProcingPanelState( eProcingState procingState )
	{
		// Cleared first, so every state except EPS_LvUping stops the per-second rebuild, including
		// the effect state, which keeps Update from rebuilding while the coroutine runs.
		ms_bAutoRefresh = false;

		m_eProcingState = procingState;
		if ( procingState == eProcingState.EPS_LvUping )
		{
			ms_bAutoRefresh = true;
		}
	}

	public override void RebuildWidget()
	{
		uint carID = GetCurSelCarID();
		ssVehicleInfo vehicle = ssVehicleData.m_VehicleList[carID];

		VehicleOnePowerLvl vehicleOnePowerLvl = GetVehicleOnePowerLvl( vehicle.bPowerLvl );
		int maxLv = GetMaxChangePowerLv( carID );
		// Reaching the maximum from the car's profile shows the complete panel. A car with no
		// profile entry gets a maximum of 0, so it counts as complete.
		bool isCompleted = vehicle.bPowerLvl >= maxLv;

		if ( isCompleted )
		{
			RefreshCompletePanel();
		}
		else
		{
			SetProcingPanelState( eProcingState.EPS_NoLvUp );
			if ( vehicle.dwPowerStartTime == 0 )
			{
				SetProcingPanelState( eProcingState.EPS_NoLvUp );
			}
			else
			{
				// Needs a level entry for the current level, because a running procedure reads
				// that entry's duration.
				float progress = CalcProgress( vehicle.dwPowerStartTime, vehicleOnePowerLvl.dwNeedTime );
				if ( progress < 1.0f )
				{
					SetProcingPanelState( eProcingState.EPS_LvUping );
				}
				else
				{
					SetProcingPanelState( eProcingState.EPS_LvUpEffing );
				}
			}
			RefreshProcingPanel();

			// Once the timer has passed, the level goes up and the start time is cleared in local
			// data, so the rebuild after the effect sees no running procedure.
			if ( m_eProcingState == eProcingState.EPS_LvUpEffing )
			{
				vehicle.bPowerLvl++;
				vehicle.dwPowerStartTime = 0;

				PlayEffAndRebuild();
			}
		}
	}

	public void PlayEffAndRebuild()
	{
		StartCoroutine( XCProc() );
	}

	IEnumerator XCProc()
	{
		// Fills the progress bar to full over 0.4 s, waits 0.6 s, shows the max effect, waits 0.3
		// s, then rebuilds into the next state.
		TweenFillAmount.Begin( m_ProgressTime.gameObject, 0.4f, 1.0f	);

		yield return new WaitForSeconds( 0.6f );

		m_effMax.SetActiveRecursively( true );

		yield return new WaitForSeconds( 0.3f );

		RebuildWidget();
	}

	int GetMaxChangePowerLv( uint carId )
	{
		VehicleParam vp = ssPlayerProfile.Instance.GetVehicleParam( carId );
		if ( vp != null )
		{
			return vp.bChangePowerLvl;
		}

		return 0;
	}

	float CalcProgress( uint dwPowerStartTime, uint dwNeedTime )
	{
		// Progress is elapsed server seconds over the needed seconds. Start 1000, now 1030, need
		// 60 gives 0.5. It is not clamped, so it can go above 1.
		int curTime = ssUtil.GetCurrentServerTime();

		if ( dwPowerStartTime == 0 )
		{
			return 0;
		}

		return (float)( curTime - dwPowerStartTime ) / ( dwNeedTime * 1.0f );;
	}

	public void RefreshCompletePanel()
	{
		uint carID = GetCurSelCarID();
		// Car sprites are named by ID plus one, so car 4 uses sprite "5".
		string carIDFmt = ( carID + 1 ).ToString();

		m_title_Procing.gameObject.SetActiveRecursively( false );
		m_title_Complete.gameObject.SetActiveRecursively( true );

		m_ProcingPanel.SetActiveRecursively( false );
		m_CompletePanel.SetActiveRecursively( true );

		m_carPicComplete.spriteName = carIDFmt;
		m_carPicComplete.MakePixelPerfect();

	}

	public void RefreshProcingPanel()
	{
		uint carID = GetCurSelCarID();
		ssVehicleInfo vehicle = ssVehicleData.m_VehicleList[carID];
		
		VehicleOnePowerLvl vehicleOnePowerLvl = GetVehicleOnePowerLvl( vehicle.bPowerLvl );
		string carIDFmt = ( carID + 1 ).ToString();
		
		m_title_Procing.gameObject.SetActiveRecursively( true );
		m_title_Complete.gameObject.SetActiveRecursively( false );
		
		m_ProcingPanel.SetActiveRecursively( true );
		m_CompletePanel.SetActiveRecursively( false );
		
		m_carPicProcing.spriteName = carIDFmt;
		m_carPicProcing.MakePixelPerfect();
		
		int maxLv = GetMaxChangePowerLv( carID );
		m_labLvs.text = Localization.instance.Get( "VChangePower_Lvs" );
		// Shows the level as a percentage of the maximum: level 2 of 8 gives "25". This is only
		// reached from RebuildWidget when the level is below the maximum, so the maximum is above
		// zero there.
		m_labLv2.text = string.Format( Localization.instance.Get( "VChangePower_Lv2" ),
		                              ( vehicle.bPowerLvl / (float)maxLv * 100.0f ).ToString("F0") );

		
		int curTime = ssUtil.GetCurrentServerTime();
		// Reads the entry for the current level, so the config must already be loaded.
		float progress = CalcProgress( vehicle.dwPowerStartTime, vehicleOnePowerLvl.dwNeedTime );
		
		m_effMax.SetActiveRecursively( false );
		// Acts on the state RebuildWidget has already set, so the state must be set before this
		// panel refresh is called.
		switch ( m_eProcingState )
		{
		// Idle: the start label and the slow-pay price are shown.
		case eProcingState.EPS_NoLvUp:
		{
			m_effStop.SetActiveRecursively( true );
			m_effEngining.SetActiveRecursively( false );

			m_labTimes.text = Localization.instance.Get( "VChangePower_NotifyStart" );
			m_ProgressTime.fillAmount = progress;
			
			m_objStartBtn.SetActiveRecursively( true );
			m_labStartBtnStr.gameObject.SetActiveRecursively( true );
			m_labQuickBtnStr.gameObject.SetActiveRecursively( false );
			
			m_objProgEff.SetActiveRecursively( false );
			SetCost( vehicleOnePowerLvl.dwSlowPaidGold, vehicleOnePowerLvl.dwSlowPaidTrophy );
			break;
		}
		case eProcingState.EPS_LvUping:
		{
			m_effStop.SetActiveRecursively( false );
			m_effEngining.SetActiveRecursively( true );

			// Remaining seconds, clamped at zero. Need 60, start 1000, now 1030 gives 30.
			int leftTime = (int)( vehicleOnePowerLvl.dwNeedTime - ( curTime - vehicle.dwPowerStartTime ) );
			if ( leftTime < 0 ) leftTime = 0;

			m_labTimes.text = string.Format( Localization.instance.Get( "VChangePower_Times" ),
			                                ssUtil.GetTimeDesc( leftTime ) );
			m_ProgressTime.fillAmount = progress;
			
			m_objStartBtn.SetActiveRecursively( true );
			m_labStartBtnStr.gameObject.SetActiveRecursively( false );
			m_labQuickBtnStr.gameObject.SetActiveRecursively( true );
			
			m_objProgEff.SetActiveRecursively( true );
			// While running, the button switches to its quick label and shows the fast-pay price
			// for finishing early.
			SetCost( vehicleOnePowerLvl.dwFastPaidGold, vehicleOnePowerLvl.dwFastPaidTrophy );
			break;
		}

		case eProcingState.EPS_LvUpEffing:
		{
			m_effStop.SetActiveRecursively( false );
			m_effEngining.SetActiveRecursively( true );
			
			int leftTime = (int)( vehicleOnePowerLvl.dwNeedTime - ( curTime - vehicle.dwPowerStartTime ) );
			if ( leftTime < 0 ) leftTime = 0;
			
			m_labTimes.text = string.Format( Localization.instance.Get( "VChangePower_Times" ),
			                                ssUtil.GetTimeDesc( leftTime ) );
			m_ProgressTime.fillAmount = progress;
			
			// The button is hidden during the finishing effect so no payment can be sent for a
			// level that is already done.
			m_objStartBtn.SetActiveRecursively( false );
			
			m_objProgEff.SetActiveRecursively( false );
		}
			break;
		}
	}

	void OnStartClick()
	{
		uint carID = GetCurSelCarID();
		ssVehicleInfo vehicle = ssVehicleData.m_VehicleList[carID];
		VehicleOnePowerLvl vehicleOnePowerLvl = GetVehicleOnePowerLvl( vehicle.bPowerLvl );

		// Mode 1 starts the slow upgrade and mode 2 pays to finish a running one. The request goes
		// out only when IsMoneyOK accepts the price, and nothing else happens otherwise.
		if ( vehicle.dwPowerStartTime == 0 )
		{
			bool bEnouth = ssUtil.IsMoneyOK( vehicleOnePowerLvl.dwSlowPaidGold, vehicleOnePowerLvl.dwSlowPaidTrophy );
			if ( bEnouth )
			{
				ssPlayerInfo.Instance.RequestChangePower( carID, 1, vehicleOnePowerLvl.dwSlowPaidGold, vehicleOnePowerLvl.dwSlowPaidTrophy );
			}
		}
		else
		{
			bool bEnouth = ssUtil.IsMoneyOK( vehicleOnePowerLvl.dwFastPaidGold, vehicleOnePowerLvl.dwFastPaidTrophy );
			if ( bEnouth )
			{
				ssPlayerInfo.Instance.RequestChangePower( carID, 2, vehicleOnePowerLvl.dwFastPaidGold, vehicleOnePowerLvl.dwFastPaidTrophy );
			}
		}
	}

	void OnUpgrade()
	{
		uint carID = GetCurSelCarID();
		
		bool bIsAutoPayGold = false;
		ssVehicleData.RequestUpgradeVehicleReal( ref bIsAutoPayGold, carID, ENMPAYTYPE.EPT_PAY_GOLD );
	}

	public void OkUpdate()
	{
		// The response goes through OnResponseGetVehicleChangePowerCfg; when no entry-button
		// request is pending, it refreshes this screen.
		ssPlayerInfo.Instance.RequestGetVehicleChangePowerCfg();
	}

	void Update()
	{
		// Rebuilds at most once a second, only while a procedure runs and this object is active.
		if ( ms_bAutoRefresh && this.gameObject.active && Time.time - m_fLastUpdateTime  > 1.0f )
		{
			m_fLastUpdateTime = Time.time;

			RebuildWidget();
		}
	}
}
