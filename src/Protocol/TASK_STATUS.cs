namespace Protocol
{
	/// <summary>
	/// Task states (TaskInfo.bStatus) as the friend page counts them: 1 is a finished task whose award
	/// is still to take.
	/// </summary>
	public enum TASK_STATUS
	{
		TASK_COMPLETED = 1
	}
}
