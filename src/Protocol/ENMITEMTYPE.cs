namespace Protocol
{
	/// <summary>
	/// Item kinds (ItemValueInfo.bItemType); an item with a duration is ProtocolMacros.EIDBT_PERIOD.
	/// </summary>
	public enum ENMITEMTYPE
	{
		ITEMTYPE_TIME = ProtocolMacros.EIDBT_PERIOD
	}
}
