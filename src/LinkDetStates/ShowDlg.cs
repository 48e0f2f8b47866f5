/*
 * Hands a dialog number to TutorPanelProc's shared instance; DlgOver polls that same instance to
 * tell when the player has closed it.
 */
namespace LinkDetStates
{
	/// <summary>
	/// Opens tutorial dialog iDlg.
	/// </summary>
	public class ShowDlg : EventAtom<MenuToturialStart>
	{
		/// <summary>
		/// Passed to TutorPanelProc.ShowDlg as given, with no range check here.
		/// </summary>
		private int m_iDlg;

		public ShowDlg(int iDlg)
		{
			m_iDlg = iDlg;
		}

		public override void OnEventAct(MenuToturialStart tutorMain)
		{
			TutorPanelProc.Instance.ShowDlg(m_iDlg);
		}
	}
}
