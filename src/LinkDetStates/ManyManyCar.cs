namespace LinkDetStates
{
	/// <summary>
	/// Starts (bOn) or stops the traffic wave: the state manager's EUD_ManyManyCar updater.
	/// </summary>
	public class ManyManyCar<T> : EventAtom<T>
	{
		private StateMgr<T> m_stateMgr;
		private bool m_bOn;

		public ManyManyCar(StateMgr<T> stateMgr, bool bOn)
		{
			m_stateMgr = stateMgr;
			m_bOn = bOn;
		}

		public override void OnEventAct(T tutorMain)
		{
			if( m_bOn )
			{
				m_stateMgr.StartUpdater(AtomUpdater<T>.EType.EUD_ManyManyCar);
			}
			else
			{
				m_stateMgr.StopUpdater(AtomUpdater<T>.EType.EUD_ManyManyCar);
			}
		}
	}
}
