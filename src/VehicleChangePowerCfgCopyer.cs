/*
 * Copies the vehicle power-change configuration response field by field, from the outer parameter
 * down through the power array, its client version and each power level. Every level goes through
 * ref parameters, so the writes land in the caller's to.
 */
using Protocol;

public class VehicleChangePowerCfgCopyer
{
	public static void CopyCfg4(ref VehicleOnePowerLvl to, ref VehicleOnePowerLvl from)
	{
		to.dwNeedTime = from.dwNeedTime;
		
		to.dwSlowPaidGold = from.dwSlowPaidGold;
		to.dwSlowPaidTrophy = from.dwSlowPaidTrophy;

		to.dwFastPaidGold = from.dwFastPaidGold;
		to.dwFastPaidTrophy = from.dwFastPaidTrophy;
	}
	
	public static void CopyCfg3(ref DataVersion to, ref DataVersion from)
	{
		to.dwMajor = from.dwMajor;
		to.dwMinor = from.dwMinor;
	}
	
	public static void CopyCfg2(ref VehicleChangePowerArray to, ref VehicleChangePowerArray from)
	{
		to.dwVersion = from.dwVersion;
		CopyCfg3(ref to.stClientVersion, ref from.stClientVersion);
		to.wPowerLvlNum = from.wPowerLvlNum;

		// Only the first wPowerLvlNum entries, taken from from, are copied. The to array needs at
		// least that many elements, and entries past that count keep their old values.
		for( int i=0; i<(int)from.wPowerLvlNum; i++ )
		{
			CopyCfg4(ref to.astVehiclePowerLvlCfg[i], ref from.astVehiclePowerLvlCfg[i]);
		}
	}
	
	public static void CopyCfg(
		ref CSResGetVehicleChangePowerCfgPara to, ref CSResGetVehicleChangePowerCfgPara from)
	{
		to.bNeedUpdate = from.bNeedUpdate;
		CopyCfg2(ref to.stVehicleChangePowerArray, ref from.stVehicleChangePowerArray);
	}
}
