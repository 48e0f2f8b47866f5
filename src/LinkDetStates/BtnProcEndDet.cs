namespace LinkDetStates
{
	/// <summary>
	/// Waits until the player has pressed the button StartBtnProc waits for.
	/// </summary>
	public class BtnProcEndDet : DetState<MenuToturialStart>
	{
		public BtnProcEndDet(
			EventAtom<MenuToturialStart> atom0, 
			EventAtom<MenuToturialStart> atom1, 
			EventAtom<MenuToturialStart> atom2)
			: base(atom0, atom1, atom2)
		{
		}

		public override bool IsDetected(MenuToturialStart t)
		{
			return !t.IsNotifyBtnProcing();
		}
	}
}
