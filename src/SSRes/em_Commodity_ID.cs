namespace SSRes
{
/// <summary>
/// Commodity ids the code names: the two resurrections, which the flight-mode shop never lists.
/// </summary>
public enum em_Commodity_ID
{
	EC_RESURRECTION_SELF = 15,
	EC_RESURRECTION_OTHER = 16,
}
}
