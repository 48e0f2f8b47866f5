namespace Protocol
{
	/// <summary>
	/// Kick-off reasons the server sends in CSNtySvrKickOffPara.stReasonInfo.wID; this client's own
	/// codes, above the ProtocolMacros error range.
	/// </summary>
	public enum RETCODE
	{
		RET_PVP_KICK_OFF_GAME_DESTORY = 6001,
		RET_PVP_KICK_OFF_OPEN_ID_CHANGED = 6002
	}
}
