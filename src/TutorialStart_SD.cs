/*
 * Runs the opening driving tutorial as a fixed set of detection states held by TutStartStateMgr
 * and ticked from MenuToturialStart.Update. The first Update builds the states from the inspector
 * fields (track indices, car and truck distances), starts the player vehicle, the music and the
 * tutorial routine, and presents the three control buttons. States pause the game, open dialogs,
 * forbid or highlight buttons and spawn traffic through event atoms. The component holds the
 * per-button state array, the one-press notify flag used by OnInGamePress, the spawned NPC cars,
 * and the end-of-tutorial exchange with the server.
 */
using UnityEngine;
using Protocol;
using LinkDetStates;

/// <summary>
/// Each slot pairs a detector (track, delay, dialog over, car distance, button end, gas) with up to
/// three atoms; null is passed where a state uses fewer.
/// </summary>
public class TutStartStateMgr : LinkDetStates.StateMgr<MenuToturialStart>
{
    public enum NewTutState
    {
        NTS_Gold = 0,
        NTS_GoldDelay,
        NTS_DlgOver0,
        NTS_PassWay,
        NTS_NearCar0,
        NTS_DlgOver1,	// 教学玩家切换到右车道：12更新后触发。
        NTS_BtnProcEnd0,
        NTS_NearCar1,
        NTS_DlgOver2,	// 教学玩家切换到左车道：12更新后触发。
        NTS_BtnProcEnd1,
        NTS_NearCar2,
        NTS_BtnProcEnd2,
        NTS_NearCar3,
        NTS_BtnProcEnd3,
        NTS_InTruckWay,
        NTS_NearTruck,
        NTS_DlgOver3,	// 教学玩家切换到跳（大车）：12更新后触发。
        NTS_BtnProcEnd4,	// 按完跳按钮后触发。
        NTS_ManyManyCarStart,
        NTS_ManyManyCarEnd,
        NTS_Gas,
        NTS_GasDlgWait, 

        NTS_Count
    }

	/// <summary>
	/// Indexed by NewTutState; every slot is null until InitStates runs.
	/// </summary>
	private DetState<MenuToturialStart>[] m_states = 
		new DetState<MenuToturialStart>[(int)NewTutState.NTS_Count];

	private EventAtom<MenuToturialStart> _TCenter()
	{
		return new GoCenter<MenuToturialStart>();
	}

	private EventAtom<MenuToturialStart> _TBtnProc()
	{
		return new StartBtnProc();
	}

	/// <summary>
	/// Every helper returns a new atom, so no atom instance is shared between states.
	/// </summary>
	private EventAtom<MenuToturialStart> _TForbidBtns()
	{
		return new InputKey(InputKey.EParaType.EIT_ForbidAll, 0);
	}

	private EventAtom<MenuToturialStart> _TNotifyLeft()
	{
		// The notify indices 0, 1 and 2 here are the same values as ETutCtrlBtn Left, Right and
		// Jump.
		return new InputKey(InputKey.EParaType.EIT_Notify, 0);
	}

	private EventAtom<MenuToturialStart> _TNotifyRight()
	{
		return new InputKey(InputKey.EParaType.EIT_Notify, 1);
	}

	private EventAtom<MenuToturialStart> _TNotifyJump()
	{
		return new InputKey(InputKey.EParaType.EIT_Notify, 2);
	}

	private EventAtom<MenuToturialStart> _TPause()
	{
		return new Pause<MenuToturialStart>(true);
	}

	private EventAtom<MenuToturialStart> _TContinue()
	{
		return new Pause<MenuToturialStart>(false);
	}

    private EventAtom<MenuToturialStart> _TDlg(int iDlg)
    {
        return new ShowDlg(iDlg);
    }
	
	private EventAtom<MenuToturialStart> _TManyCarOn()
	{
		return new ManyManyCar<MenuToturialStart>(this, true);
	}

	private EventAtom<MenuToturialStart> _TManyCarOff()
	{
		return new ManyManyCar<MenuToturialStart>(this, false);
	}

    /// <summary>
    /// Used only by NTS_GasDlgWait to hide the in-game items selected by flag 2.
    /// </summary>
    int iShowItemsFlag = 2;

	private EventAtom<MenuToturialStart> _HideGasBar()
	{
		return new MenuInGameShower<MenuToturialStart>(false, iShowItemsFlag);
	}

	/// <summary>
	/// Track indices and distances are read from t once, as values, so changing those fields after
	/// the first Update does not change the built states.
	/// </summary>
	public override void InitStates(MenuToturialStart t)
	{
		m_states[(int)NewTutState.NTS_Gold] = 
		new TrackDet<MenuToturialStart>(
		t.m_iGoldTipTrackIndex,
		null, null, null);

		// Waits 3 seconds, then pauses the game and opens dialog 0.
		m_states[(int)NewTutState.NTS_GoldDelay] = 
		new DelayTime<MenuToturialStart>(
		3.0f,
		_TPause(), _TDlg(0), null);

		m_states[(int)NewTutState.NTS_DlgOver0] = 
		new DlgOver(_TContinue(), null, null);

		m_states[(int)NewTutState.NTS_PassWay] =
		new TrackDet<MenuToturialStart>(
		t.m_iPassCarTrackIndex,
		_TForbidBtns(), _TCenter(), null);
		
		// The first argument is 0 to 3 across the four car states and 4 for the truck, the same
		// numbering as m_pNormalNpcCars, where GenTruck always writes slot 4.
		m_states[(int)NewTutState.NTS_NearCar0] =
		new CarDist(0, t.m_fCarDist, _TPause(), _TDlg(1), null);
		
		m_states[(int)NewTutState.NTS_DlgOver1] = 
		new DlgOver(_TNotifyRight(), _TBtnProc(), null);
		
		m_states[(int)NewTutState.NTS_BtnProcEnd0] = 
		new BtnProcEndDet(_TForbidBtns(), _TContinue(), null);
		
		m_states[(int)NewTutState.NTS_NearCar1] = 
		new CarDist(1, t.m_fCarDist, _TPause(), _TDlg(2), null);
		
		m_states[(int)NewTutState.NTS_DlgOver2] = 
		new DlgOver(_TNotifyLeft(), _TBtnProc(), null);
		
		m_states[(int)NewTutState.NTS_BtnProcEnd1] = 
		new BtnProcEndDet(_TForbidBtns(), _TContinue(), null);
		
		// Unlike NearCar0 and NearCar1, this state opens no dialog. It pauses, highlights the
		// button and starts button processing directly. Its BtnProcEnd continues the game first
		// and then forbids the buttons, the reverse of BtnProcEnd0 and BtnProcEnd1.
		m_states[(int)NewTutState.NTS_NearCar2] = 
		new CarDist(
		2, t.m_fCarDist, 
		_TPause(), _TNotifyRight(), _TBtnProc());
		
		m_states[(int)NewTutState.NTS_BtnProcEnd2] = 
		new BtnProcEndDet(_TContinue(), _TForbidBtns(), null);
		
		m_states[(int)NewTutState.NTS_NearCar3] = 
		new CarDist(
		3, t.m_fCarDist, 
		_TPause(), _TNotifyLeft(), _TBtnProc());
		
		m_states[(int)NewTutState.NTS_BtnProcEnd3] = 
		new BtnProcEndDet(_TContinue(), _TForbidBtns(), null);
		
		m_states[(int)NewTutState.NTS_InTruckWay] = 
		new TrackDet<MenuToturialStart>(
		t.m_iTruckTrackIndex, 
		_TForbidBtns(), _TCenter(), null);
		
		m_states[(int)NewTutState.NTS_NearTruck] = 
		new CarDist(
		4, t.m_fTruckDist, 
		_TPause(), _TDlg(3), null);
		
		m_states[(int)NewTutState.NTS_DlgOver3] = 
		new DlgOver(_TNotifyJump(), _TBtnProc(), null);
		
		m_states[(int)NewTutState.NTS_BtnProcEnd4] = 
		new BtnProcEndDet(_TContinue(), null, null);
		
		m_states[(int)NewTutState.NTS_ManyManyCarStart] = 
		new DelayTime<MenuToturialStart>(
		0.8f, 	// 0.8过后车来。
		_TManyCarOn(), null, null);
		
		// Switches the many-car traffic off 2.1 seconds after its own start.
		m_states[(int)NewTutState.NTS_ManyManyCarEnd] = 
		new DelayTime<MenuToturialStart>(
		2.1f,
		_TManyCarOff(), null, null);

		m_states[(int)NewTutState.NTS_Gas] = 
		new GasDet<MenuToturialStart>(null, null, null);

		// Waits 4 seconds, then hides the items selected by flag 2 and opens dialog 4.
		m_states[(int)NewTutState.NTS_GasDlgWait] = 
		new DelayTime<MenuToturialStart>(
		4.0f,
		_HideGasBar(), _TDlg(4), null);
	}

	public override DetState<MenuToturialStart> GetState(int iTutState)
	{
		// Only 0 to NTS_GasDlgWait is accepted; NTS_Count or a negative value returns null.
		if( iTutState >= (int)NewTutState.NTS_Gold &&
			iTutState <= (int)NewTutState.NTS_GasDlgWait)
		{
			return m_states[iTutState];
		}
		
		return null;
	}
	
	/// <summary>
	/// Only EUD_ManyManyCar produces an updater; any other type returns null.
	/// </summary>
	public override AtomUpdater<MenuToturialStart> Create(
		AtomUpdater<MenuToturialStart>.EType eType)
	{
		AtomUpdater<MenuToturialStart> ret = null;
		
		switch( eType )
		{
		case AtomUpdater<MenuToturialStart>.EType.EUD_ManyManyCar:
			
			ret = new ManyManyCarUd<MenuToturialStart>();
			break;
		}
		
		return ret;
	}
}
public class MenuToturialStart : MenuComponent<MenuToturialStart> 
{
    /// <summary>
    /// Values start at 1. PresentBtnState has a case for each of these four, and any other value
    /// changes no objects.
    /// </summary>
    public enum ETutBtnState
    {
        ETS_Normal = 1,
        ETS_Forbid = 2,
        ETS_Hide = 3,
        ETS_NotifyClk = 4,
    }

    /// <summary>
    /// EFB_BtnNum is the button count (3) and matches the length of m_tutBtnState.
    /// </summary>
    public enum ETutCtrlBtn
    {
        EFB_Left = 0,
        EFB_Right,
        EFB_Jump,
        EFB_BtnNum
    }

    /// <summary>
    /// Values of ssGame.ms_iTutorialFrom: WORLD is the default; 1 is entered from login, 2 a
    /// replay from the settings.
    /// </summary>
    public static class EnterFrom
    {
        public const int WORLD = 0;
    }

	/// <summary>
	/// False means the MenuInGame button references must be fetched again. While it is false,
	/// PresentBtnState only keeps the stored state, and the next Update presents it.
	/// </summary>
	private bool m_bInitInGameUI = false;

    public TutStartStateMgr m_tutStartStateMgr = new TutStartStateMgr();

	private bool bUpdate = false;

	#region  开局的参数。
	public int m_iGoldTipTrackIndex = 1;
	public int m_iPassCarTrackIndex = 2;
	public int m_iTruckTrackIndex = 3;

	public float m_fCarDist = 22.0f;
	public float m_fTruckDist = 35.0f;

	public GameObject m_objRightTip;
	public GameObject m_objLeftTip;
	public GameObject m_objJumpTip;
	
	public GameObject m_objForbidBtnLeft;
	public GameObject m_objForbidBtnRight;
	public GameObject m_objForbidBtnJump;

	// 动画父节点。
	private GameObject m_objRightBtnAnim;
	private GameObject m_objLeftBtnAnim;
	private GameObject m_objJumpBtnAnim;


	private GameObject m_objRightBtn;
	private GameObject m_objLeftBtn;

	/// <summary>
	/// One entry per ETutCtrlBtn, read and written by GetBtnState and SetBtnState.
	/// </summary>
	private ETutBtnState[] m_tutBtnState =
	{
		ETutBtnState.ETS_Normal, ETutBtnState.ETS_Normal, ETutBtnState.ETS_Normal
	};
	
	/// <summary>
	/// Slots 0 to 3 receive normal cars in the order they are generated; slot 4 holds the truck.
	/// </summary>
	private GameObject[] m_pNormalNpcCars = new GameObject[5];
	private int m_iCurNormalNpcIndex = 0;
	#endregion

	public bool CanShowPauseDlg()
	{
		return TutorRoutineProc.Instance.CanUIPause();
	}
    /// <summary>
    /// 引擎更新后，有些Widget被重建。需要此函数。
    /// </summary>
    public override void RebuildWidget()
    {
        TutorPanelProc.Instance.OnPanelRebuild();

        m_bInitInGameUI = false;
    }

	// 是否需要暂停逻辑区的计时。
	public bool NeedProcPause()
	{
		// True only when ms_iTutorialFrom is 2. HideInGameUIObjs then keeps the pause button
		// visible.
		return ssGame.ms_iTutorialFrom == 2;
	}

	public void HideInGameUIObjs()
	{
		MenuInGame.Instance.m_ChangeCamera.SetActiveRecursively(false);
		MenuInGame.Instance.m_GameRecord.SetActiveRecursively(false);

		if( !NeedProcPause() && MenuInGame.HasInstance )
		{
			MenuInGame.Instance.SetPauseBtnShow(false);
		}
	}

	private void _InitCtrlInGameBtns()
	{
		m_objRightBtn = MenuInGame.Instance.m_ButtonRight;
		m_objLeftBtn = MenuInGame.Instance.m_ButtonLeft;
		// Left and right animate their "Background" child, while jump animates the jump button
		// itself; PresentBtnState also uses that same object as the jump back.
		m_objRightBtnAnim = m_objRightBtn.transform.Find("Background").gameObject;
		m_objLeftBtnAnim = m_objLeftBtn.transform.Find("Background").gameObject;
		m_objJumpBtnAnim = MenuInGame.Instance.m_ButtonJump;
	}

	/// <summary>
	/// The first frame does the full startup. A later frame with m_bInitInGameUI false, after
	/// RebuildWidget, only refetches the buttons and presents them again. The state manager ticks
	/// last on every frame.
	/// </summary>
	private void Update () 
	{
		if( !bUpdate )
		{
			m_tutStartStateMgr.InitStates(this);

			bUpdate = true;

			// Gas use stays off until ShowAndStartConsumeGas turns it on.
			m_bCanStartConsumeGas = false;			
			_InitCtrlInGameBtns();
			
			ssGameWorld.LoadAndPrePlaySounds();
			ssAudioManager.PlayBGM(BGStatus.BGS_GAME_Tutor, true);

            // 玩家车开始运行;
            (ssPlayerVehicle.Instance).RealStartGame();
			
			TutorRoutineProc.Instance.StartRout();
			
			// Set before PresentBtnState, which returns early while it is false.
			m_bInitInGameUI = true;
			PresentBtnState(ETutCtrlBtn.EFB_Left);
			PresentBtnState(ETutCtrlBtn.EFB_Right);
			PresentBtnState(ETutCtrlBtn.EFB_Jump);
		}
		else if( !m_bInitInGameUI )
		{
			_InitCtrlInGameBtns();
			m_bInitInGameUI = true;
			PresentBtnState(ETutCtrlBtn.EFB_Left);
			PresentBtnState(ETutCtrlBtn.EFB_Right);
			PresentBtnState(ETutCtrlBtn.EFB_Jump);
		}

		m_tutStartStateMgr.Update(this);
	}
	
	#region  被CtrlLogic.HandleUIButtonPress调用。
	/// <summary>
	/// Set by StartNotifyBtnProc and cleared by the first press of a recognised button, so exactly
	/// one lane change or jump gets through per notify.
	/// </summary>
	bool m_bNotifyBtnProcing = false;

	public bool IsNotifyBtnProcing()
	{
		return m_bNotifyBtnProcing;
	}

	public void StartNotifyBtnProc()
	{
		m_bNotifyBtnProcing = true;
	}

	public void OnInGamePress(bool isPressed, string strBtnName)
	{
		if(!m_bNotifyBtnProcing)
		{
			return;
		}
		
		// Releases are ignored, so JumpBtnDown below is only ever set to true here.
		if(!isPressed)
		{
			return;
		}
		
		// Moves one sub-track from the current target, for example from target 1 to 2 for right or
		// to 0 for left.
		if(strBtnName == "RightButton")
		{
			(ssPlayerVehicle.Instance).Turn2ChannelNoShake((ssPlayerVehicle.Instance).TargetSubTrack + 1);
		}
		else if(strBtnName == "LeftButton")
		{
			(ssPlayerVehicle.Instance).Turn2ChannelNoShake((ssPlayerVehicle.Instance).TargetSubTrack - 1);
		}
		else if(strBtnName == "JumpButton")
		{
            (ssPlayerVehicle.Instance).EnableInput = true;
            (ssPlayerVehicle.Instance).JumpBtnDown = isPressed;
		}
		
		// An unrecognised name leaves the flag set, so the tutorial keeps waiting for a real
		// control press.
		if(strBtnName == "RightButton" ||
		   strBtnName == "LeftButton" ||
		   strBtnName == "JumpButton")
		{
			m_bNotifyBtnProcing = false;
		}
	}

	/// <summary>
	/// 玩家Npc车进入中间部分后会触发。
	/// </summary>
	/// <param name="objNpcCar"></param>
	public void OnEnterChaRegion(GameObject objNpcCar)
	{
	}
	#endregion

	#region 开局时，如果玩家Gas彻底耗干，会有对话框提示玩家油已经消耗完了，并且回到选关界面。
	private bool m_bCanStartConsumeGas = false;
	
	public bool CanStartConsumeGas()
	{
		return m_bCanStartConsumeGas;
	}
	
	public void ShowAndStartConsumeGas()
	{
        // Multiplies the current gas by 0.2, for example from 50 to 10.
        ssPlayerVehicle.Instance.Gas = (ssPlayerVehicle.Instance).Gas * 0.2f;         // 20%的油量;
        m_bCanStartConsumeGas = true;
		
		// Both notifications are null-checked; the fill bar receives the same 0.2 fraction.
		if( ssGameWorld.NotifyStartConsumeGas != null )
		{
			ssGameWorld.NotifyStartConsumeGas();
		}
		
		if( ssGameWorld.NotifyStartFillOilBar != null )
		{
			ssGameWorld.NotifyStartFillOilBar(0.2f);
		}
	}
	#endregion
	
	#region 教程结束。为避免外部干扰，需要将自己游戏世界的标志置为false，同时通知服务器游戏结束。

	/// <summary>
	/// Marks the world over and clears the tutorial flags before sending, starts the refill timers,
	/// sends an end request with reason 0 and shows loading until ResponseEndGame runs. The popups
	/// below pass it in again as their retry callback.
	/// </summary>
	public void OnToturEnd()
	{
		ssGameWorld.IsGameOver = true;
		ssGame.bTutorial = false;
		ssGame.bTutorialShowTip = false;
		ssHeartData.StartRefillTireTiming();
		ssEnergyData.StartRefillEnergyTiming();

		CSMsg csMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_END_GAME);
		CSReqEndGamePara param = csMsg.stMsgPara.stReqEndGamePara;
		param.bEndGameReason = 0;
		param.bHasEndGameData = 0;

		Network.Instance.SendCSMsg(ref csMsg, ResponseEndGame);

		MenuLoading.Create(string.Empty);
	}

	void ResponseEndGame(CSMsgResult result, CSMsg msg)
	{
		// The loading screen is released on every outcome.
		MenuLoading.ReleaseObject();
		
		if(result == CSMsgResult.NoError)
		{
			CSResEndGamePara rspParam = msg.stMsgPara.stResEndGamePara;
			ssGameData.m_SingleEndGameResult = rspParam;
			// On success, gold is updated and the last panel shows the final gold. On failure, an
			// OkCancel popup retries with OnToturEnd or gives up with OnTerminateTutorial.
			if(ssUtil.IsSuccessfulResponse(rspParam.stResultInfo))
			{
			    ssPlayerInfo.Gold = (int)rspParam.dwCurGold;
			    TutorPanelProc.Instance.OnLastPanelShow((int)rspParam.dwFinalGold);
			}
            else
            {
				MenuPopUp.Create(
					MenuPopUp.eStyle.OkCancel,
					OnToturEnd, OnTerminateTutorial, 
                    ssUtil.GetTipsString(rspParam.stResultInfo));
            }

		}
		else
		{
			// A network error shows a Done popup that retries OnToturEnd, and the default error
			// handler is invoked as well.
			MenuPopUp.Create(
				MenuPopUp.eStyle.Done,
				OnToturEnd, null, Localization.instance.Get("FinishTutorialError"));
			
			// 确保进入这里后游戏必须退出。
			Network.Instance.DefaultErrorHandler(false);
		}
	}

    #endregion

    public void OnLastPanelClick()
    {
		ssAudioManager.Instance.UnLoadVoicesAndEffects();
		ssPlayerInfo.m_RaceMode = GameMode.GM_ENDLESS;
		Switch2Garage();
	}
	
	private void Switch2Garage()
	{
        // True only when ms_iTutorialFrom is 1.
        ssGame.bTutorialEnd = ssGame.ms_iTutorialFrom == 1;

		ViewGarage.m_CurrentUIState = ViewGarage.UIState.HOME;
        ssAudioManager.Instance.UnLoadVoicesAndEffects();
		MenuLoading.Create(string.Empty);
		ssSceneLoader.LoadGarageScene();
	}

	#region 教程没发发生异常导致退出的。
	/// <summary>
	/// Sends end reason 1 (OnToturEnd sends 0) and goes straight to the garage without waiting.
	/// OnQuitTutorial is empty, so the server's reply is ignored.
	/// </summary>
	void OnTerminateTutorial()
	{
		ssGame.bTutorial = false;
		ssGame.bTutorialShowTip = false;
		
		CSMsg csMsg = ssProtocolUtility.BuildCSMsg(Protocol.CSMSGIDS.CS_MSG_GAME_REQ_END_GAME);
		CSReqEndGamePara param = csMsg.stMsgPara.stReqEndGamePara;
		param.bEndGameReason = 1;
		param.bHasEndGameData = 0;
		ssPlayerInfo.m_RaceMode = GameMode.GM_ENDLESS;
		Network.Instance.SendCSMsg (ref csMsg, OnQuitTutorial);
		
		Switch2Garage();
	}
	
	void OnQuitTutorial(CSMsgResult result, CSMsg msg)
	{
	}
	#endregion
	
	public ETutBtnState GetBtnState(ETutCtrlBtn btn)
	{
		return m_tutBtnState[(int)btn];
	}

	public void SetBtnState(ETutCtrlBtn setBtn, ETutBtnState setState)
	{
		m_tutBtnState[(int)setBtn] = setState;
	}

	/// <summary>
	/// Maps the button to its tip, animation, forbid and back objects, then applies the stored
	/// state. Hide also clears the vehicle's press flag for that button.
	/// </summary>
	public void PresentBtnState(ETutCtrlBtn btn)
	{
		if(!m_bInitInGameUI)
		{
			return;
		}

		ETutBtnState state = m_tutBtnState[(int)btn];
	
		GameObject objTip = null, objAnim = null, objForbid = null, objBack = null;

		switch (btn)
		{
		case ETutCtrlBtn.EFB_Left:
			objTip = m_objLeftTip;
			objAnim = m_objLeftBtnAnim;
			objForbid = m_objForbidBtnLeft;
			objBack = m_objLeftBtn;
			break;

		case ETutCtrlBtn.EFB_Right:
			objTip = m_objRightTip;
			objAnim = m_objRightBtnAnim;
			objForbid = m_objForbidBtnRight;
			objBack = m_objRightBtn;
			break;

		case ETutCtrlBtn.EFB_Jump:
			objTip = m_objJumpTip;
			objAnim = m_objJumpBtnAnim;
			objForbid = m_objForbidBtnJump;
			// For jump, the animation object and the back object are the same, so Hide deactivates
			// it and every other state activates it.
			objBack = m_objJumpBtnAnim;
			break;
		}
		
		switch (state)
		{
		// Normal and Forbid both stop the animation and differ only in whether the forbid overlay
		// is shown.
		case ETutBtnState.ETS_Normal:
			
			objAnim.animation.Stop();
			objTip.SetActiveRecursively(false);
			objForbid.SetActiveRecursively(false);
			objBack.SetActiveRecursively(true);
			
			break;
			
		case ETutBtnState.ETS_Forbid:
			
			objAnim.animation.Stop();
			objTip.SetActiveRecursively(false);
			objForbid.SetActiveRecursively(true);
			objBack.SetActiveRecursively(true);
			
			break;
			
		case ETutBtnState.ETS_Hide:
			
			objAnim.SetActiveRecursively(false);
			objTip.SetActiveRecursively(false);
			objForbid.SetActiveRecursively(false);
			objBack.SetActiveRecursively(false);

			break;

		case ETutBtnState.ETS_NotifyClk:

			objAnim.animation.Play();
			objTip.SetActiveRecursively(true);
			objForbid.SetActiveRecursively(false);
			objBack.SetActiveRecursively(true);

			break;
		}
		
		if ( state == ETutBtnState.ETS_Hide )
		{
			if(btn == ETutCtrlBtn.EFB_Left)
			{
                (ssPlayerVehicle.Instance).LeftBtnPressed = false;
			}
			else if(btn == ETutCtrlBtn.EFB_Right)
			{
				(ssPlayerVehicle.Instance).RightBtnPressed = false;
			}
			else if(btn == ETutCtrlBtn.EFB_Jump)
			{
				(ssPlayerVehicle.Instance).JumpBtnDown = false;
			}
		}
	}

	public GameObject GetNpcCar(int iCarIndex)
	{
		// Returns null for a slot that has not been generated yet.
		return m_pNormalNpcCars[iCarIndex];
	}

	/// <summary>
	/// 普通车，被教学过程要求生成在教学玩家前方某处某车道上。
	/// </summary>
	/// <param name="fDistToMe"></param>
	/// <param name="iChannel"></param>
	public void GenNormalCar(float fDistToMe, int iChannel)
	{
		GameObject tile;
        Vector3 vPlayerPos = (ssPlayerVehicle.Instance).Position;
		
		tile = ssTrackManager.Instance.GetTileByZ(vPlayerPos.z);
		
		// The post-increment fills slot 0 on the first call, then 1, and so on.
		m_pNormalNpcCars[m_iCurNormalNpcIndex++] =
			ssNPCVehicleManager.Instance.GenerateSpecNpc(tile, fDistToMe, iChannel);
	}

	
	public ssNPCVehicleManager.StrictProbalityPrefabCfg truckPrefab;
	
	/// <summary>
	/// 卡车，被教学过程要求生成在教学玩家前方某处某车道上。
	/// </summary>
	/// <param name="fDistToMe"></param>
	/// <param name="iChannel"></param>
	public void GenTruck(float fDistToMe, int iChannel)
	{
		// The tile is looked up from the player's current z position, and the truck is placed at
		// fDistToMe on channel iChannel.
		GameObject tile = ssTrackManager.Instance.GetTileByZ((ssPlayerVehicle.Instance).Position.z);
		
		// The prefab is initialised on every call before its pool is used.
		truckPrefab.Init();
		m_pNormalNpcCars[4] =
			ssNPCVehicleManager.Instance.GenerateSpecNpc(tile, fDistToMe, iChannel, truckPrefab.pool);
	}
}
