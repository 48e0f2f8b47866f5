namespace LinkDetStates
{
	/// <summary>
	/// Waits until the player's tank is empty.
	/// </summary>
	public class GasDet<T> : DetState<T>
	{
		public GasDet(EventAtom<T> atom0, EventAtom<T> atom1, EventAtom<T> atom2)
			: base(atom0, atom1, atom2)
		{
		}

		public override bool IsDetected(T t)
		{
			ssPlayerVehicle player = ssPlayerVehicle.Instance;
			return player != null && player.Gas <= 0.0f;
		}
	}
}
