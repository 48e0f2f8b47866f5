namespace LinkDetStates
{
	/// <summary>
	/// Stops or restarts the race under a tutorial dialog, without the pause menu.
	/// </summary>
	public class Pause<T> : EventAtom<T>
	{
		private bool m_bPause;

		public Pause(bool bPause)
		{
			m_bPause = bPause;
		}

		public override void OnEventAct(T tutorMain)
		{
			PauseGame(m_bPause);
		}

		/// <summary>
		/// The same as ssGame.SetPause does when no pause menu applies: coroutines and time stop.
		/// </summary>
		public static void PauseGame(bool bPause)
		{
			CoroutineManager.SetPause(bPause);
			ssGame.Instance.PauseImmediatelly(bPause);
		}
	}
}
