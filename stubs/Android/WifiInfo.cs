// Stand-in for the Java wifi record whose fields the game reads through AndroidJNI.
namespace Android
{
	public class WifiInfo
	{
		public string mac;
		public int rssi;
	}
}
