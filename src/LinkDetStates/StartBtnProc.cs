namespace LinkDetStates
{
	/// <summary>
	/// Opens the wait for the player's press on the highlighted button (see OnInGamePress).
	/// </summary>
	public class StartBtnProc : EventAtom<MenuToturialStart>
	{
		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			tutorMain.StartNotifyBtnProc();
		}
	}
}
