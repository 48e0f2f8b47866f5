namespace Protocol
{
	/// <summary>
	/// Match task states (TaskInfo.bStatus of a match task): 0 in progress, 1 finished, 2 award cashed.
	/// </summary>
	public enum MatchTaskStatus
	{
		EMTS_CASH_OVER = 2
	}
}
