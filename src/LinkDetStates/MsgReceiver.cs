namespace LinkDetStates
{
	/// <summary>
	/// Waits for the message eMsg; messages that arrive before the state is current are not kept.
	/// </summary>
	public class MsgReceiver<T> : DetState<T>
	{
		private EMsgType m_eMsg;
		private bool m_bReceived = false;

		public MsgReceiver(EMsgType eMsg, EventAtom<T> atom0, EventAtom<T> atom1, EventAtom<T> atom2)
			: base(atom0, atom1, atom2)
		{
			m_eMsg = eMsg;
		}

		public override void OnEnter(T t)
		{
			m_bReceived = false;
		}

		public override void OnMsg(EMsgType msg)
		{
			if( msg == m_eMsg )
			{
				m_bReceived = true;
			}
		}

		public override bool IsDetected(T t)
		{
			return m_bReceived;
		}
	}
}
