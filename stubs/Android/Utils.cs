// Stand-in for the Java mail helper: there is no mail app, so feedback mails are not sent.
namespace Android
{
	public class Utils
	{
		public static void mailFeedback(string text)
		{
		}

		public static void lunchMail(string category)
		{
		}
	}
}
