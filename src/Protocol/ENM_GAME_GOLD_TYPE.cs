namespace Protocol
{
	/// <summary>
	/// Kinds of gold picked in a race, indexing CheckPointStatData.PickGoldNum; the values are the
	/// EGGT_ constants of ProtocolMacros.
	/// </summary>
	public enum ENM_GAME_GOLD_TYPE
	{
		EGGT_COIN = ProtocolMacros.EGGT_COIN,
		EGGT_BRICK_10 = ProtocolMacros.EGGT_BRICK_10,
		EGGT_BRICK_20 = ProtocolMacros.EGGT_BRICK_20,
		EGGT_BRICK_30 = ProtocolMacros.EGGT_BRICK_30
	}
}
