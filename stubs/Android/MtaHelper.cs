// Stand-in for the Java analytics helper (MTA): reports go nowhere.
namespace Android
{
	public class MtaHelper
	{
		public void MTAPerfReportBeginPlugin(string eventId)
		{
		}

		public void MTAPerfReportEndPlugin(string eventId, string errorCode)
		{
		}

		public static void reportButtonEvent(string eventId)
		{
		}
	}
}
