namespace Protocol
{
	/// <summary>
	/// Task kinds (TaskDescInfo.bType): 0 a plain task, 1 a periodic one; 6, 7 and 8 are the DF mode
	/// goals, listed only in that mode.
	/// </summary>
	public enum TASK_TYPE
	{
		TT_DEFAULT = 0,
		TT_PERIODIC = 1,
		TT_PVPGOAL = 6,
		TT_PVGGOAL = 7,
		TT_PVPREDUCE = 8
	}
}
