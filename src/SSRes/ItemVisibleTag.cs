namespace SSRes
{
/// <summary>
/// Bits of Commodity.iItemListVisibleTag: the shop lists an item in normal mode, in flight (DF) mode.
/// </summary>
public enum ItemVisibleTag
{
	EIVT_FORMAL = SSResMacros.EIVT_FORMAL,
	EIVT_DF = SSResMacros.EIVT_DF,
}
}
