namespace Protocol
{
	/// <summary>
	/// Award kinds of AwardInfo.bContentType beyond ENMAWARDCONTENTTYPE: an avatar, the first value past
	/// the EACT_ kinds (EACT_MAX), so tire, gold, item, exp and trophy awards never read as one.
	/// </summary>
	public enum AwardContentType
	{
		ACT_TYPE_AVATAR = ProtocolMacros.EACT_MAX
	}
}
