namespace LinkDetStates
{
	/// <summary>
	/// Waits until the player has closed the tutorial dialog ShowDlg opened.
	/// </summary>
	public class DlgOver : DetState<MenuToturialStart>
	{
		public DlgOver(
			EventAtom<MenuToturialStart> atom0, 
			EventAtom<MenuToturialStart> atom1, 
			EventAtom<MenuToturialStart> atom2)
			: base(atom0, atom1, atom2)
		{
		}

		public override bool IsDetected(MenuToturialStart t)
		{
			return !TutorPanelProc.Instance.IsDlgShowing();
		}
	}
}
