using UnityEngine;

namespace LinkDetStates
{
	/// <summary>
	/// Waits fDelay seconds of game time from entering the state, so a pause stops the count.
	/// </summary>
	public class DelayTime<T> : DetState<T>
	{
		private float m_fDelay;
		private float m_fPassTime = 0.0f;

		public DelayTime(float fDelay, EventAtom<T> atom0, EventAtom<T> atom1, EventAtom<T> atom2)
			: base(atom0, atom1, atom2)
		{
			m_fDelay = fDelay;
		}

		public override void OnEnter(T t)
		{
			m_fPassTime = 0.0f;
		}

		public override bool IsDetected(T t)
		{
			m_fPassTime += Time.deltaTime;
			return m_fPassTime >= m_fDelay;
		}
	}
}
