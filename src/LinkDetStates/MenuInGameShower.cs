namespace LinkDetStates
{
	/// <summary>
	/// Shows or hides in-game items chosen by the bits of iShowItemsFlag: 2 the gas bar (the first
	/// tutorial), 4 the pause button (the combo tutorial).
	/// </summary>
	public class MenuInGameShower<T> : EventAtom<T>
	{
		private const int SHOW_GAS_BAR = 2;
		private const int SHOW_PAUSE_BTN = 4;

		private bool m_bShow;
		private int m_iShowItemsFlag;

		public MenuInGameShower(bool bShow, int iShowItemsFlag)
		{
			m_bShow = bShow;
			m_iShowItemsFlag = iShowItemsFlag;
		}

		public override void OnEventAct(T tutorMain)
		{
			ProcShow(m_iShowItemsFlag, m_bShow);
		}

		public static void ProcShow(int iShowItemsFlag, bool bShow)
		{
			if( !MenuInGame.HasInstance )
			{
				return;
			}

			if( (iShowItemsFlag & SHOW_GAS_BAR) != 0 )
			{
				MenuInGame.Instance.SetGasBarShow(bShow);
			}

			if( (iShowItemsFlag & SHOW_PAUSE_BTN) != 0 )
			{
				MenuInGame.Instance.SetPauseBtnShow(bShow);
			}
		}
	}
}
