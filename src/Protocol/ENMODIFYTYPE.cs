namespace Protocol
{
	/// <summary>
	/// Kinds of a level-up award (AwardInfo.bContentType): the ENMAWARDCONTENTTYPE gold and tire codes.
	/// </summary>
	public enum ENMODIFYTYPE
	{
		EMDT_TIRE = (int)ENMAWARDCONTENTTYPE.EACT_TIRE,
		EMDT_GOLD = (int)ENMAWARDCONTENTTYPE.EACT_GOLD
	}
}
