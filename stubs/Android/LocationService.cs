// Stand-in for the Java location service: a fixed position from settings GAME_LONGITUDE / GAME_LATITUDE, no cells, no wifi.
using System;
using System.Globalization;
using UnityEngine;

namespace Android
{
	public class LocationService
	{
		static readonly LocationService s_Instance = new LocationService();

		public static LocationService getInstance()
		{
			return s_Instance;
		}

		static double Setting(string name)
		{
			double v;
			return double.TryParse(Environment.GetEnvironmentVariable(name), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
		}

		/// <summary>Answers at once that a position is there (RET_CODE_HAS_GPS_DATA).</summary>
		public void startLocating()
		{
			AndroidJNI.UnitySendMessage("ssGame", "LocationServiceOnSuccess", "1");
		}

		public double getLongitude()
		{
			return Setting("GAME_LONGITUDE");
		}

		public double getLatitude()
		{
			return Setting("GAME_LATITUDE");
		}

		public ArrayList getCellInfoList()
		{
			return new ArrayList();
		}

		public ArrayList getWifiInfoList()
		{
			return new ArrayList();
		}
	}
}
