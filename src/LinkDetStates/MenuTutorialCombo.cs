/*
 * Drives a combo tutorial in which each of four panels is shown when its own message arrives. The
 * static OnCountDown and OnEnergy30/60/Full calls go through OnMsgRaw to the live instance's
 * ComboTutStateMgr. They are dropped unless RebuildWidget has run and OnDestroy has not. On its
 * first Update the component hides every panel, builds the four message states and selects
 * ETS_ShowStart, then ticks the manager each frame. Every state fires the same three atoms: pause,
 * show its panel, and hide the in-game items chosen by flag 4. OnContinueClick reverses all three.
 */
using UnityEngine;
using LinkDetStates;

namespace LinkDetStates
{
	/// <summary>
	/// Event atom that shows or hides one combo panel together with the shared background; the
	/// panel and the visibility are fixed when it is constructed.
	/// </summary>
	public class ShowComboDlg : EventAtom<MenuTutorialCombo>
	{
		MenuTutorialCombo.EComboPanels m_eComboPanels = MenuTutorialCombo.EComboPanels.ECP_Start;
		bool m_bShow;
		
		public ShowComboDlg(MenuTutorialCombo.EComboPanels eComboPanels, bool bShow)
		{
			m_eComboPanels = eComboPanels;
			m_bShow = bShow;
		}
		
		public override void OnEventAct(MenuTutorialCombo tutorMain)
		{
			// ShowPanel indexes m_panel by the enum value, so EComboPanels order must match the
			// panel array order.
			tutorMain.ShowPanel(m_eComboPanels, m_bShow);
		}
	}
}

public class ComboTutStateMgr : StateMgr<MenuTutorialCombo>
{
    public enum ETutState
    {
        ETS_ShowStart = 0,
        ETS_ShowPanel30,
        ETS_ShowPanel60,
        ETS_ShowPanelFull,

        ETS_Count
    }

	/// <summary>
	/// One slot per ETutState; every slot stays null until InitStates fills it.
	/// </summary>
	private DetState<MenuTutorialCombo>[] m_states = 
		new DetState<MenuTutorialCombo>[(int)ETutState.ETS_Count];

    /// <summary>
    /// Passed to MenuInGameShower when a dialog opens. OnContinueClick passes the same value 4 to
    /// ProcShow to restore those items, so the two values must stay equal.
    /// </summary>
    int iShowItemsFlag = 4;

	private EventAtom<MenuTutorialCombo> _TPause()
	{
		return new Pause<MenuTutorialCombo>(true);
	}
	
	private EventAtom<MenuTutorialCombo> _TDlg0()
	{
		return new ShowComboDlg(MenuTutorialCombo.EComboPanels.ECP_Start, true);
	}
	
	private EventAtom<MenuTutorialCombo> _TDlg1()
	{
		return new ShowComboDlg(MenuTutorialCombo.EComboPanels.ECP_Energy30, true);
	}

	private EventAtom<MenuTutorialCombo> _TDlg2()
	{
		return new ShowComboDlg(MenuTutorialCombo.EComboPanels.ECP_Energy60, true);
	}
	
	private EventAtom<MenuTutorialCombo> _TDlg3()
	{
		return new ShowComboDlg(MenuTutorialCombo.EComboPanels.ECP_EnergyFull, true);
	}

	private EventAtom<MenuTutorialCombo> _HidePauseBtn()
	{
		return new MenuInGameShower<MenuTutorialCombo>(false, iShowItemsFlag);
	}


	/// <summary>
	/// Each state pairs one message type with pause, its matching panel (Start, 30, 60, Full), and
	/// hiding the flagged items, in that order. Every helper call creates a new atom, so no atom
	/// instance is shared between states.
	/// </summary>
	public override void InitStates(MenuTutorialCombo t)
	{
		m_states[(int)ETutState.ETS_ShowStart] = 
		new MsgReceiver<MenuTutorialCombo>(
		DetState<MenuTutorialCombo>.EMsgType.ET_OnCountDown,
		_TPause(), _TDlg0(), _HidePauseBtn());
		
		m_states[(int)ETutState.ETS_ShowPanel30] = 
		new MsgReceiver<MenuTutorialCombo>(
		DetState<MenuTutorialCombo>.EMsgType.ET_OnEnergy30,
		_TPause(), _TDlg1(), _HidePauseBtn());
		
		m_states[(int)ETutState.ETS_ShowPanel60] = 
		new MsgReceiver<MenuTutorialCombo>(
		DetState<MenuTutorialCombo>.EMsgType.ET_OnEnergy60,
		_TPause(), _TDlg2(), _HidePauseBtn());
		
		m_states[(int)ETutState.ETS_ShowPanelFull] = 
		new MsgReceiver<MenuTutorialCombo>(
		DetState<MenuTutorialCombo>.EMsgType.ET_OnEnergyFull,
		_TPause(), _TDlg3(), _HidePauseBtn());
	}
	
	public override DetState<MenuTutorialCombo> GetState(int iTutState)
	{
		// Only 0 to 3 are accepted; ETS_Count (4) or a negative value returns null instead of
		// indexing past the array.
		if( iTutState >= (int)ETutState.ETS_ShowStart &&
			iTutState <= (int)ETutState.ETS_ShowPanelFull)
		{
			return m_states[iTutState];
		}
		
		return null;
	}
}


public class MenuTutorialCombo : MenuComponent<MenuTutorialCombo>
{
	private bool m_bUpdate = false;

	/// <summary>
	/// Static so that the static OnMsgRaw can tell whether the widgets exist. RebuildWidget sets it
	/// and OnDestroy clears it.
	/// </summary>
	private static bool ms_MenuTutComboCreate = false;

	public ComboTutStateMgr m_ComboTutStateMgr = new ComboTutStateMgr();

    public override void RebuildWidget()
    {
        ms_MenuTutComboCreate = true;

        foreach (GameObject objPanel in m_panel)
        {
            objPanel.SetActiveRecursively(false);
        }
    }
	
	void OnDestroy()
	{
		ms_MenuTutComboCreate = false;
	}

	public enum EComboPanels
	{
		ECP_Start = 0, ECP_Energy30, ECP_Energy60, ECP_EnergyFull,

		ECP_Count
	}
	public GameObject[] m_panel = new GameObject[(int)EComboPanels.ECP_Count];
	public GameObject m_panelBK;

	public void ShowPanel(EComboPanels eComboPanels, bool bShow)
	{
		m_panel[(int)eComboPanels].SetActiveRecursively(bShow);
		m_panelBK.SetActiveRecursively(bShow);
	}

	public static void OnMsgRaw(DetState<MenuTutorialCombo>.EMsgType msg)
	{
		// Both the creation flag and a live instance are required; a message failing either check
		// is dropped with no effect.
		if(!ms_MenuTutComboCreate)
		{
			return;
		}
		
		if(MenuTutorialCombo.HasInstance)
		{
			MenuTutorialCombo tutorialComboMain = MenuTutorialCombo.Instance;				
			MenuTutorialCombo.Instance.m_ComboTutStateMgr.OnMsg(msg, tutorialComboMain);
		}		
	}
	
	void Update()
	{
		// Setup is done on the first frame. InitStates runs before SetState so that the m_states
		// slots are filled when the start state is selected.
		if( !m_bUpdate )
		{
			m_bUpdate = true;

			// 只在开局调用一次。
			for( int i=0; i<(int)EComboPanels.ECP_Count; i++ )
			{
				m_panel[i].SetActiveRecursively(false);
			}

			m_panelBK.SetActiveRecursively(false);

			m_ComboTutStateMgr.InitStates(this);

			m_ComboTutStateMgr.SetState(
				(int)ComboTutStateMgr.ETutState.ETS_ShowStart);
		}

		m_ComboTutStateMgr.Update(this);
	}

	#region  响应函数。
	private void OnContinueClick()
	{
		// All panels and the background are hidden, whichever one was shown.
		for( int i=0; i<(int)EComboPanels.ECP_Count; i++ )
		{
			m_panel[i].SetActiveRecursively(false);
		}

		m_panelBK.SetActiveRecursively(false);

		Pause<MenuTutorialCombo>.PauseGame(false);

        // Local copy of the flag value that ComboTutStateMgr used to hide the items.
        int iShowItemsFlag = 4;

		MenuInGameShower<MenuTutorialCombo>.ProcShow(iShowItemsFlag, true);
	}
	
	/// <summary>
	/// Each static entry maps to one EMsgType through OnMsgRaw, so calling it before RebuildWidget
	/// or after destruction does nothing.
	/// </summary>
	public static void OnCountDown()
	{
		OnMsgRaw(DetState<MenuTutorialCombo>.EMsgType.ET_OnCountDown);
	}

	public static void OnEnergy30()
	{
		OnMsgRaw(DetState<MenuTutorialCombo>.EMsgType.ET_OnEnergy30);
	}
	
	public static void OnEnergy60()
	{
		OnMsgRaw(DetState<MenuTutorialCombo>.EMsgType.ET_OnEnergy60);
	}
	
	public static void OnEnergyFull()
	{
		OnMsgRaw(DetState<MenuTutorialCombo>.EMsgType.ET_OnEnergyFull);
	}
	#endregion
}
