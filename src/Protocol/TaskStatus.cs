namespace Protocol
{
	/// <summary>
	/// Task states (TaskInfo.bStatus): 0 in progress, 1 cleared, 2 award taken.
	/// </summary>
	public enum TaskStatus
	{
		TST_CLEAR = 1,
		TST_AWARDED = 2
	}
}
