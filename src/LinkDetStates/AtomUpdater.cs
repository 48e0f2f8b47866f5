namespace LinkDetStates
{
	/// <summary>
	/// Work an atom leaves running: StateMgr.Create makes it by type and StateMgr.Update calls it
	/// every frame until an atom stops it.
	/// </summary>
	public abstract class AtomUpdater<T>
	{
		public enum EType
		{
			EUD_ManyManyCar = 0,

			EUD_Count
		}

		public abstract void OnUpdate(T t);
	}
}
