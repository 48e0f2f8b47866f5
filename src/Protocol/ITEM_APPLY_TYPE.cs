namespace Protocol
{
	/// <summary>
	/// Kinds of item an award gives (ItemValueInfo.bItemType): no kind, a counted item carried by the
	/// player, or an owned item with a duration (ProtocolMacros.EIDBT_PERIOD).
	/// </summary>
	public enum ITEM_APPLY_TYPE
	{
		IT_NONE_DEFINE = ProtocolMacros.EIDBT_MIN,
		IT_PLAYER_CARRY = ProtocolMacros.EIDBT_GENERALQUANTITY,
		IT_PERMANENT = ProtocolMacros.EIDBT_PERIOD
	}
}
