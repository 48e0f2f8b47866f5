namespace LinkDetStates
{
	/// <summary>
	/// Runs a tutorial script. States are numbered in script order; the current one is checked each
	/// Update, and when its condition is met it fires its atoms and hands on to the next number.
	/// GetState returning null (past the last state) ends the script. Updaters started by atoms
	/// (ManyManyCar) run every Update until stopped.
	/// </summary>
	public class StateMgr<T>
	{
		private int m_iCurState = 0;
		private bool m_bEntered = false;

		private AtomUpdater<T>[] m_updaters = 
			new AtomUpdater<T>[(int)AtomUpdater<T>.EType.EUD_Count];

		public virtual void InitStates(T t)
		{
		}

		public virtual DetState<T> GetState(int iTutState)
		{
			return null;
		}

		/// <summary>
		/// Makes the updater a ManyManyCar-style atom starts. The base has none.
		/// </summary>
		public virtual AtomUpdater<T> Create(AtomUpdater<T>.EType eType)
		{
			return null;
		}

		public int CurState
		{
			get { return m_iCurState; }
		}

		/// <summary>
		/// The state is entered on the next Update or message.
		/// </summary>
		public void SetState(int iTutState)
		{
			m_iCurState = iTutState;
			m_bEntered = false;
		}

		public void OnMsg(DetState<T>.EMsgType msg, T t)
		{
			DetState<T> state = _EnterCurState(t);

			if( state != null )
			{
				state.OnMsg(msg);
			}
		}

		public void Update(T t)
		{
			for( int i=0; i<m_updaters.Length; i++ )
			{
				if( m_updaters[i] != null )
				{
					m_updaters[i].OnUpdate(t);
				}
			}

			DetState<T> state = _EnterCurState(t);

			if( state != null && state.IsDetected(t) )
			{
				state.FireAtoms(t);

				SetState(m_iCurState + 1);
				_EnterCurState(t);
			}
		}

		public void StartUpdater(AtomUpdater<T>.EType eType)
		{
			m_updaters[(int)eType] = Create(eType);
		}

		public void StopUpdater(AtomUpdater<T>.EType eType)
		{
			m_updaters[(int)eType] = null;
		}

		private DetState<T> _EnterCurState(T t)
		{
			DetState<T> state = GetState(m_iCurState);

			if( state != null && !m_bEntered )
			{
				m_bEntered = true;
				state.OnEnter(t);
			}

			return state;
		}
	}
}
