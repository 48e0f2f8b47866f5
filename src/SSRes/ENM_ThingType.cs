namespace SSRes
{
/// <summary>
/// Thing.chType of the things the item shop lists.
/// </summary>
public enum ENM_ThingType
{
	ETT_ITEM = SSResMacros.TT_ITEM,
}
}
