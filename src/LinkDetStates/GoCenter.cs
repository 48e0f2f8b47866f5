namespace LinkDetStates
{
	/// <summary>
	/// Steers the player's car back to the middle lane (lane 0).
	/// </summary>
	public class GoCenter<T> : EventAtom<T>
	{
		public override void OnEventAct(T tutorMain)
		{
			ssPlayerVehicle.Instance.Turn2ChannelNoShake(0);
		}
	}
}
