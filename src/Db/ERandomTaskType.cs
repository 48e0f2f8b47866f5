namespace Db
{
	/// <summary>
	/// The random kinds of a task's type byte (TaskDescInfo.bType), between the periodic (1) and the
	/// flight-mode kinds (6-8) of TASK_TYPE.
	/// </summary>
	public enum ERandomTaskType
	{
		RTT_RANDOM_CAR = 2,
		RTT_RANDOM_SKILL = 3,
		RTT_RANDOM_RACE = 4,
	}
}
