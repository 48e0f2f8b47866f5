namespace Protocol
{
	/// <summary>
	/// Task states (TaskInfo.bStatus): 0 in progress, 1 finished, 2 award taken.
	/// </summary>
	public enum ENMTASKSTATUS
	{
		ETSTATUS_FINISH = 1
	}
}
