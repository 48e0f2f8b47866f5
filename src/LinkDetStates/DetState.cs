namespace LinkDetStates
{
	/// <summary>
	/// A state of a tutorial script: it waits for its condition, then fires up to three atoms in
	/// order. A null atom is skipped.
	/// </summary>
	public abstract class DetState<T>
	{
		/// <summary>
		/// Game events sent in through MenuTutorialCombo.OnMsgRaw; MsgReceiver waits for one.
		/// </summary>
		public enum EMsgType
		{
			ET_OnCountDown = 0,
			ET_OnEnergy30,
			ET_OnEnergy60,
			ET_OnEnergyFull,
		}

		private EventAtom<T>[] m_atoms;

		protected DetState(EventAtom<T> atom0, EventAtom<T> atom1, EventAtom<T> atom2)
		{
			m_atoms = new EventAtom<T>[] { atom0, atom1, atom2 };
		}

		/// <summary>
		/// Called once when the state becomes current, before its first check.
		/// </summary>
		public virtual void OnEnter(T t)
		{
		}

		public virtual void OnMsg(EMsgType msg)
		{
		}

		public abstract bool IsDetected(T t);

		public void FireAtoms(T t)
		{
			for( int i=0; i<m_atoms.Length; i++ )
			{
				if( m_atoms[i] != null )
				{
					m_atoms[i].OnEventAct(t);
				}
			}
		}
	}
}
