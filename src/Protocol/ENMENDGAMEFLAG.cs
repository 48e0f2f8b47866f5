namespace Protocol
{
	/// <summary>
	/// Bits of the end-game reply's flag word; the values are the EEGF_ constants of ProtocolMacros.
	/// </summary>
	public enum ENMENDGAMEFLAG
	{
		EEGF_NEW_RECORD = ProtocolMacros.EEGF_NEW_RECORD,
		EEGF_NEW_WEEK_RECORD = ProtocolMacros.EEGF_NEW_WEEK_RECORD,
		EEGF_LEVEL_UP = ProtocolMacros.EEGF_LEVEL_UP,
		EEGF_TASK_UPDATED = ProtocolMacros.EEGF_TASK_UPDATED,
		EEGF_CAN_SHOWOFF_NEW_RECORD = ProtocolMacros.EEGF_CAN_SHOWOFF_NEW_RECORD,
		EEGF_CAN_SHOWOFF_NEW_WEEK_RECORD = ProtocolMacros.EEGF_CAN_SHOWOFF_NEW_WEEK_RECORD,
		EEGF_FIRST_WIN_RATE = ProtocolMacros.EEGF_FIRST_WIN_RATE,
		EEGF_WIN_STATION = ProtocolMacros.EEGF_WIN_STATION
	}
}
