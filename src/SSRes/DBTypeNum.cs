namespace SSRes
{
/// <summary>
/// Thing.bDBType of timed items (owned for a time, with a use toggle) rather than counted ones.
/// </summary>
public enum DBTypeNum
{
	TypeItem = 3,
}
}
