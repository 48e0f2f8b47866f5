// Stand-in for the Java ad statistics reporter: reports go nowhere.
namespace Android
{
	public class AdStatisticsManager
	{
		public static void reportAdStatisticsEvent(string eventId, string openId)
		{
		}
	}
}
