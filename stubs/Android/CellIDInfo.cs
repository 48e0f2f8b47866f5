// Stand-in for the Java cell tower record whose fields the game reads through AndroidJNI.
namespace Android
{
	public class CellIDInfo
	{
		public int cellId;
		public int mobileCountryCode;
		public int mobileNetworkCode;
		public int locationAreaCode;
		public int rssi;
	}
}
