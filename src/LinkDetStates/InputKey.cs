namespace LinkDetStates
{
	/// <summary>
	/// Sets the tutorial's in-game button states: EIT_Notify highlights button iBtn (an
	/// ETutCtrlBtn) for a press, EIT_ForbidAll locks all three.
	/// </summary>
	public class InputKey : EventAtom<MenuToturialStart>
	{
		public enum EParaType
		{
			EIT_Notify = 0,
			EIT_ForbidAll,
		}

		private EParaType m_eType;
		private int m_iBtn;

		public InputKey(EParaType eType, int iBtn)
		{
			m_eType = eType;
			m_iBtn = iBtn;
		}

		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			if( m_eType == EParaType.EIT_ForbidAll )
			{
				for( int i=0; i<(int)MenuToturialStart.ETutCtrlBtn.EFB_BtnNum; i++ )
				{
					_SetBtn(tutorMain, (MenuToturialStart.ETutCtrlBtn)i, MenuToturialStart.ETutBtnState.ETS_Forbid);
				}
			}
			else
			{
				_SetBtn(tutorMain, (MenuToturialStart.ETutCtrlBtn)m_iBtn, MenuToturialStart.ETutBtnState.ETS_NotifyClk);
			}
		}

		private void _SetBtn(MenuToturialStart tutorMain, 
			MenuToturialStart.ETutCtrlBtn btn, MenuToturialStart.ETutBtnState state)
		{
			tutorMain.SetBtnState(btn, state);
			tutorMain.PresentBtnState(btn);
		}
	}
}
