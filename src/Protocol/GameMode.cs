namespace Protocol
{
	/// <summary>
	/// Game modes; the values are the GM_ constants of ProtocolMacros.
	/// </summary>
	public enum GameMode
	{
		GM_ENDLESS = ProtocolMacros.GM_ENDLESS,
		GM_FRIEND_CHALLENGE = ProtocolMacros.GM_FRIEND_CHALLENGE,
		GM_TAKEN_FRIEND_CHALLENGE = ProtocolMacros.GM_TAKEN_FRIEND_CHALLENGE,
		GM_ROOKIE_TUTORIAL = ProtocolMacros.GM_ROOKIE_TUTORIAL,
		GM_COMBO = ProtocolMacros.GM_COMBO,
		GM_DF = ProtocolMacros.GM_DF,
		GM_STATION = ProtocolMacros.GM_STATION
	}
}
