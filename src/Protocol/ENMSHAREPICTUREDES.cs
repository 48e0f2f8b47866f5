namespace Protocol
{
	/// <summary>
	/// Share texts by what is shared; the values are the share data ids, which are the EOPTT_ codes of
	/// the same shares.
	/// </summary>
	public enum ENMSHAREPICTUREDES
	{
		ESD_SINGLE_NEW_WEEK_RECORD = ProtocolMacros.EOPTT_NEW_WEEK_RECORD,
		ESD_SINGLE_NEW_RECORD = ProtocolMacros.EOPTT_NEW_RECORD,
		ESD_SCORE_SHARE = ProtocolMacros.EOPTT_MATCH_COMMIT_SOCRE_SHARE
	}
}
