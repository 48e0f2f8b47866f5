namespace Protocol
{
	/// <summary>
	/// Currencies indexing MoneyUseInfoArray; the values are ProtocolMacros.MT_GOLD and MT_TROPHY.
	/// </summary>
	public enum ENMMONEYTYPE
	{
		EMT_GOLD = ProtocolMacros.MT_GOLD,
		EMT_TROPHY = ProtocolMacros.MT_TROPHY
	}
}
