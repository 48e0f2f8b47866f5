namespace Protocol
{
/// <summary>
/// The prix list's view of a match: the match and whether the player has joined it. The prix data
/// keeps MatchDetailInfo records; one converts to this view sharing its match info.
/// </summary>
public class PrixMatchInfo
{
	public MatchInfo stMatchInfo;
	public byte bHasJoinMatch;

	public PrixMatchInfo()
	{
		stMatchInfo = new MatchInfo();
	}

	public static implicit operator PrixMatchInfo(MatchDetailInfo detail)
	{
		if (null == detail) { return null; }
		PrixMatchInfo info = new PrixMatchInfo();
		info.stMatchInfo = detail.stMatchInfo;
		info.bHasJoinMatch = detail.bHasJoinMatch;
		return info;
	}
}
}
