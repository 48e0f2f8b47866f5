namespace LinkDetStates
{
	/// <summary>
	/// One action a state fires once its condition is met (pause, open a dialog, ...).
	/// </summary>
	public abstract class EventAtom<T>
	{
		public abstract void OnEventAct(T tutorMain);
	}
}
