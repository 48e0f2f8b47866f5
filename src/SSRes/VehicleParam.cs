/*
 * A VehicleParam row is reset, packed into a TDR buffer and unpacked from one. pack writes
 * iVehicleID, the four size-prefixed strings, the byte and float scalars, the two curve ids, nine
 * float arrays of 5, the int arrays HP, EnhanceGold and SuccessRate, then five upgrade ints and
 * four flag bytes. unpack reads the same fields in the same order and must change in step with
 * pack. Each method stops at the first error that a buffer call or a string check returns.
 * construct clears every field in place and sets only iGoldAchievementLevel to a non-zero value.
 */
using tsf4g_tdr_csharp;

namespace SSRes
{
/// <summary>
/// A car: names and look, type, class, driving physics, accel curves, the five enhance levels of each stat
/// (value, bar and shown value), the costs of enhance levels 0..3, upgrade cost and rules, and change-power options.
/// </summary>
public class VehicleParam : tsf4g_csharp_interface
{
	public int iVehicleID;
	/// <summary>
	/// Zero-terminated; at most 15 bytes plus the 0, or pack returns TDR_ERR_STR_LEN_TOO_BIG.
	/// </summary>
	public byte[] szName;	//[16]
	/// <summary>
	/// At most 31 bytes plus the 0.
	/// </summary>
	public byte[] szResName;	//[32]
	/// <summary>
	/// At most 255 bytes plus the 0.
	/// </summary>
	public byte[] szDesc;	//[256]
	/// <summary>
	/// At most 31 bytes plus the 0.
	/// </summary>
	public byte[] szLogo;	//[32]
	public byte bVehicleType;
	public sbyte chRate;
	public float fInitialSpeed;
	public float fDamping;
	public float fBounciness;
	public float fMass;
	public float fMassBar;
	public float fChangeSubTrackMaxSpeed;
	public float fChangeSubTrackMinSpeed;
	public float fJumpSpeed;
	public float fJumpCD;
	public float fGravity;
	public float fTankCapacity;
	public float fWinAccelCoef;
	public float fCollisionSpeed;
	public float fMaxCollisionStayTime;
	public byte bAccelerationCurveID;
	public byte bWinAccelCurveID;
	/// <summary>
	/// This array and the eight after it, through GasConsumSpeedShow, are looped over exactly 5
	/// entries. Each must keep at least 5 entries or pack and unpack index past the end, and any
	/// entries past index 4 are neither written nor read.
	/// </summary>
	public float[] AccelCoef;	//[5]
	public float[] AccelCoefBar;	//[5]
	public float[] AccelCoefShow;	//[5]
	public float[] MaxSpeed;	//[5]
	public float[] MaxSpeedBar;	//[5]
	public float[] MaxSpeedShow;	//[5]
	public float[] GasConsumSpeed;	//[5]
	public float[] GasConsumSpeedBar;	//[5]
	public float[] GasConsumSpeedShow;	//[5]
	/// <summary>
	/// The same rule as the float arrays: exactly 5 int32 entries are packed.
	/// </summary>
	public int[] HP;	//[5]
	/// <summary>
	/// EnhanceGold and SuccessRate are each looped over exactly 4 entries, indices 0..3.
	/// </summary>
	public int[] EnhanceGold;	//[4]
	public int[] SuccessRate;	//[4]
	public int iUpgradeGold;
	public int iUpgradeTrophy;
	public int iGoldLevelLimit;
	public int iGoldAchievementID;
	/// <summary>
	/// The constructor leaves this at the C# default of 0, while construct sets it to -1, so a new
	/// object and a reset one differ here until unpack overwrites it.
	/// </summary>
	public int iGoldAchievementLevel;
	/// <summary>
	/// Each of these four flags is packed as one unsigned byte, so any value from 0 to 255 passes
	/// through unchanged.
	/// </summary>
	public byte bCanUpgrade;
	public byte bOpenRefitSuccessRate;
	public byte bIsOpenChangePower;
	public byte bChangePowerLvl;

	/// <summary>
	/// Allocates every array at the length that the pack and unpack loops and the string limits
	/// expect. construct only clears these arrays, so it needs them to exist.
	/// </summary>
	public VehicleParam()
	{
		szName = new byte[16];
		szResName = new byte[32];
		szDesc = new byte[256];
		szLogo = new byte[32];
		AccelCoef = new float[5];
		AccelCoefBar = new float[5];
		AccelCoefShow = new float[5];
		MaxSpeed = new float[5];
		MaxSpeedBar = new float[5];
		MaxSpeedShow = new float[5];
		GasConsumSpeed = new float[5];
		GasConsumSpeedBar = new float[5];
		GasConsumSpeedShow = new float[5];
		HP = new int[5];
		EnhanceGold = new int[4];
		SuccessRate = new int[4];
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 1;
	/// <summary>
	/// Array.Clear keeps each array's length, so a row reset between unpacks keeps the sizes that
	/// the loops index.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;
		iVehicleID = 0;
		System.Array.Clear(szName, 0, szName.Length);
		System.Array.Clear(szResName, 0, szResName.Length);
		System.Array.Clear(szDesc, 0, szDesc.Length);
		System.Array.Clear(szLogo, 0, szLogo.Length);
		bVehicleType = 0;
		chRate = 0;
		fInitialSpeed = 0;
		fDamping = 0;
		fBounciness = 0;
		fMass = 0;
		fMassBar = 0;
		fChangeSubTrackMaxSpeed = 0;
		fChangeSubTrackMinSpeed = 0;
		fJumpSpeed = 0;
		fJumpCD = 0;
		fGravity = 0;
		fTankCapacity = 0;
		fWinAccelCoef = 0;
		fCollisionSpeed = 0;
		fMaxCollisionStayTime = 0;
		bAccelerationCurveID = 0;
		bWinAccelCurveID = 0;
		System.Array.Clear(AccelCoef, 0, AccelCoef.Length);
		System.Array.Clear(AccelCoefBar, 0, AccelCoefBar.Length);
		System.Array.Clear(AccelCoefShow, 0, AccelCoefShow.Length);
		System.Array.Clear(MaxSpeed, 0, MaxSpeed.Length);
		System.Array.Clear(MaxSpeedBar, 0, MaxSpeedBar.Length);
		System.Array.Clear(MaxSpeedShow, 0, MaxSpeedShow.Length);
		System.Array.Clear(GasConsumSpeed, 0, GasConsumSpeed.Length);
		System.Array.Clear(GasConsumSpeedBar, 0, GasConsumSpeedBar.Length);
		System.Array.Clear(GasConsumSpeedShow, 0, GasConsumSpeedShow.Length);
		System.Array.Clear(HP, 0, HP.Length);
		System.Array.Clear(EnhanceGold, 0, EnhanceGold.Length);
		System.Array.Clear(SuccessRate, 0, SuccessRate.Length);
		iUpgradeGold = 0;
		iUpgradeTrophy = 0;
		iGoldLevelLimit = 0;
		iGoldAchievementID = 0;
		// This is the one field construct does not set to zero.
		iGoldAchievementLevel = -1;
		bCanUpgrade = 0;
		bOpenRefitSuccessRate = 0;
		bIsOpenChangePower = 0;
		bChangePowerLvl = 0;
		return iRet;
	}
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Both versions are 1, so any cutVer ends up as 1; for example, 0 and 3 both become 1.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeInt32(iVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string is a uint32 size (characters + the 0), the characters, then the 0.
		int iSizePos_szName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szName = TdrTypeUtil.cstrlen(szName);
		// The reader allows a size of at most 16, so a 16-byte name with no room for the 0 is
		// refused before any character is written.
		if (16 <= iLen_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szName, iLen_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szName + 1), iSizePos_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szResName uses the same layout with a 32-slot limit: a 31-byte name gets size 32, the
		// largest that unpack accepts for this array.
		int iSizePos_szResName = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szResName = TdrTypeUtil.cstrlen(szResName);
		if (32 <= iLen_szResName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szResName, iLen_szResName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szResName + 1), iSizePos_szResName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szDesc allows up to 255 bytes; a 255-byte text packs as a size of 256 followed by 256
		// bytes, the 0 included.
		int iSizePos_szDesc = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szDesc = TdrTypeUtil.cstrlen(szDesc);
		if (256 <= iLen_szDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szDesc, iLen_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szDesc + 1), iSizePos_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// szLogo uses the same 32-slot limit as szResName.
		int iSizePos_szLogo = destBuf.getUsedSize();
		iRet = destBuf.reserve(4);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		int iLen_szLogo = TdrTypeUtil.cstrlen(szLogo);
		if (32 <= iLen_szLogo) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		iRet = destBuf.writeCString(szLogo, iLen_szLogo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt8(0);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		iRet = destBuf.writeUInt32((uint)(iLen_szLogo + 1), iSizePos_szLogo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Every field from here on has a fixed width, so only the four strings make the packed
		// length vary.
		iRet = destBuf.writeUInt8(bVehicleType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt8(chRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The 14 float scalars follow in declaration order, from fInitialSpeed to
		// fMaxCollisionStayTime.
		iRet = destBuf.writeFloat(fInitialSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fDamping);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fBounciness);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fMass);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fMassBar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fChangeSubTrackMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fChangeSubTrackMinSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fJumpSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fJumpCD);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fGravity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fTankCapacity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fWinAccelCoef);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fCollisionSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeFloat(fMaxCollisionStayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Each curve id goes out as one unsigned byte, so ids above 255 cannot be stored.
		iRet = destBuf.writeUInt8(bAccelerationCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bWinAccelCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The nine float arrays are written whole, one after another, element 0 first:
		// AccelCoef[0..4], then AccelCoefBar[0..4], and so on, 45 floats in all.
		for (int i_AccelCoef = 0; i_AccelCoef < 5; i_AccelCoef++)
		{
			iRet = destBuf.writeFloat(AccelCoef[i_AccelCoef]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_AccelCoefBar = 0; i_AccelCoefBar < 5; i_AccelCoefBar++)
		{
			iRet = destBuf.writeFloat(AccelCoefBar[i_AccelCoefBar]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_AccelCoefShow = 0; i_AccelCoefShow < 5; i_AccelCoefShow++)
		{
			iRet = destBuf.writeFloat(AccelCoefShow[i_AccelCoefShow]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_MaxSpeed = 0; i_MaxSpeed < 5; i_MaxSpeed++)
		{
			iRet = destBuf.writeFloat(MaxSpeed[i_MaxSpeed]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_MaxSpeedBar = 0; i_MaxSpeedBar < 5; i_MaxSpeedBar++)
		{
			iRet = destBuf.writeFloat(MaxSpeedBar[i_MaxSpeedBar]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_MaxSpeedShow = 0; i_MaxSpeedShow < 5; i_MaxSpeedShow++)
		{
			iRet = destBuf.writeFloat(MaxSpeedShow[i_MaxSpeedShow]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_GasConsumSpeed = 0; i_GasConsumSpeed < 5; i_GasConsumSpeed++)
		{
			iRet = destBuf.writeFloat(GasConsumSpeed[i_GasConsumSpeed]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_GasConsumSpeedBar = 0; i_GasConsumSpeedBar < 5; i_GasConsumSpeedBar++)
		{
			iRet = destBuf.writeFloat(GasConsumSpeedBar[i_GasConsumSpeedBar]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_GasConsumSpeedShow = 0; i_GasConsumSpeedShow < 5; i_GasConsumSpeedShow++)
		{
			iRet = destBuf.writeFloat(GasConsumSpeedShow[i_GasConsumSpeedShow]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// HP goes out as 5 int32 values, 20 bytes.
		for (int i_HP = 0; i_HP < 5; i_HP++)
		{
			iRet = destBuf.writeInt32(HP[i_HP]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// EnhanceGold[0..3] and then SuccessRate[0..3] follow, 8 int32 values in all.
		for (int i_EnhanceGold = 0; i_EnhanceGold < 4; i_EnhanceGold++)
		{
			iRet = destBuf.writeInt32(EnhanceGold[i_EnhanceGold]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_SuccessRate = 0; i_SuccessRate < 4; i_SuccessRate++)
		{
			iRet = destBuf.writeInt32(SuccessRate[i_SuccessRate]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// Five int32 scalars follow, from iUpgradeGold to iGoldAchievementLevel.
		iRet = destBuf.writeInt32(iUpgradeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iUpgradeTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// After construct this writes -1; both sides use signed int32, so it reads back as -1.
		iRet = destBuf.writeInt32(iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bCanUpgrade);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bOpenRefitSuccessRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bIsOpenChangePower);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// This is the last field written, and unpack reads it last.
		iRet = destBuf.writeUInt8(bChangePowerLvl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Reached only when every write and string check succeeded.
		return iRet;
	}
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// Uses the same clamp as pack, so a row packed with any cutVer is read back as version 1.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Fields are read into this object directly, so a failure part-way leaves the fields read
		// before it with their new values.
		iRet = srcBuf.readInt32(ref iVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A string size must fit what is left and the buffer, and end on the string's only 0.
		uint iSize_szName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// The left-size test comes before the array test: with 10 bytes left, a size of 12 returns
		// TDR_ERR_SHORT_BUF_FOR_READ even though 12 fits the 16-slot array.
		if ((int)iSize_szName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// A size of 17 is refused because szName has only 16 slots.
		if ((int)iSize_szName > szName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		// A size of 0 is refused here, before szName[iSize_szName - 1] below would index out of
		// range.
		if (1 > iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szName, (int)iSize_szName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		// A size of 4 with bytes a, 0, b, 0 passes this test, but cstrlen gives 1, and 1 + 1 != 4
		// fails the next one.
		if (0 != szName[iSize_szName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szName) + 1 != (int)iSize_szName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szResName = 0;
		iRet = srcBuf.readUInt32(ref iSize_szResName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szResName > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Sizes from 1 to 32 pass here, matching pack's limit of 31 bytes plus the 0.
		if ((int)iSize_szResName > szResName.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szResName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szResName, (int)iSize_szResName);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szResName[iSize_szResName - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szResName) + 1 != (int)iSize_szResName) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szDesc = 0;
		iRet = srcBuf.readUInt32(ref iSize_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szDesc > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Sizes from 1 to 256 pass here.
		if ((int)iSize_szDesc > szDesc.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szDesc, (int)iSize_szDesc);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szDesc[iSize_szDesc - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szDesc) + 1 != (int)iSize_szDesc) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		uint iSize_szLogo = 0;
		iRet = srcBuf.readUInt32(ref iSize_szLogo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if ((int)iSize_szLogo > srcBuf.getLeftSize()) { return TdrError.ErrorType.TDR_ERR_SHORT_BUF_FOR_READ; }
		// Sizes from 1 to 32 pass here, as for szResName.
		if ((int)iSize_szLogo > szLogo.GetLength(0)) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_BIG; }
		if (1 > iSize_szLogo) { return TdrError.ErrorType.TDR_ERR_STR_LEN_TOO_SMALL; }
		iRet = srcBuf.readCString(ref szLogo, (int)iSize_szLogo);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		if (0 != szLogo[iSize_szLogo - 1]) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }
		if (TdrTypeUtil.cstrlen(szLogo) + 1 != (int)iSize_szLogo) { return TdrError.ErrorType.TDR_ERR_STR_LEN_CONFLICT; }

		// The fixed-width fields follow in pack's order; reading one of them out of order would
		// shift every later value.
		iRet = srcBuf.readUInt8(ref bVehicleType);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt8(ref chRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fInitialSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fDamping);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fBounciness);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fMass);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fMassBar);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fChangeSubTrackMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fChangeSubTrackMinSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fJumpSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fJumpCD);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fGravity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fTankCapacity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fWinAccelCoef);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fCollisionSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readFloat(ref fMaxCollisionStayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bAccelerationCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bWinAccelCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Each loop reads one element into its array slot by ref, in the same element order that
		// pack wrote.
		for (int i_AccelCoef = 0; i_AccelCoef < 5; i_AccelCoef++)
		{
			iRet = srcBuf.readFloat(ref AccelCoef[i_AccelCoef]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_AccelCoefBar = 0; i_AccelCoefBar < 5; i_AccelCoefBar++)
		{
			iRet = srcBuf.readFloat(ref AccelCoefBar[i_AccelCoefBar]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_AccelCoefShow = 0; i_AccelCoefShow < 5; i_AccelCoefShow++)
		{
			iRet = srcBuf.readFloat(ref AccelCoefShow[i_AccelCoefShow]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_MaxSpeed = 0; i_MaxSpeed < 5; i_MaxSpeed++)
		{
			iRet = srcBuf.readFloat(ref MaxSpeed[i_MaxSpeed]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_MaxSpeedBar = 0; i_MaxSpeedBar < 5; i_MaxSpeedBar++)
		{
			iRet = srcBuf.readFloat(ref MaxSpeedBar[i_MaxSpeedBar]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_MaxSpeedShow = 0; i_MaxSpeedShow < 5; i_MaxSpeedShow++)
		{
			iRet = srcBuf.readFloat(ref MaxSpeedShow[i_MaxSpeedShow]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_GasConsumSpeed = 0; i_GasConsumSpeed < 5; i_GasConsumSpeed++)
		{
			iRet = srcBuf.readFloat(ref GasConsumSpeed[i_GasConsumSpeed]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_GasConsumSpeedBar = 0; i_GasConsumSpeedBar < 5; i_GasConsumSpeedBar++)
		{
			iRet = srcBuf.readFloat(ref GasConsumSpeedBar[i_GasConsumSpeedBar]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_GasConsumSpeedShow = 0; i_GasConsumSpeedShow < 5; i_GasConsumSpeedShow++)
		{
			iRet = srcBuf.readFloat(ref GasConsumSpeedShow[i_GasConsumSpeedShow]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// HP is read as 5 signed int32 values.
		for (int i_HP = 0; i_HP < 5; i_HP++)
		{
			iRet = srcBuf.readInt32(ref HP[i_HP]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		// EnhanceGold and then SuccessRate are read as 4 int32 values each.
		for (int i_EnhanceGold = 0; i_EnhanceGold < 4; i_EnhanceGold++)
		{
			iRet = srcBuf.readInt32(ref EnhanceGold[i_EnhanceGold]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		for (int i_SuccessRate = 0; i_SuccessRate < 4; i_SuccessRate++)
		{
			iRet = srcBuf.readInt32(ref SuccessRate[i_SuccessRate]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readInt32(ref iUpgradeGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iUpgradeTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iGoldLevelLimit);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iGoldAchievementID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Overwrites the -1 that construct may have set with whatever value was packed.
		iRet = srcBuf.readInt32(ref iGoldAchievementLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCanUpgrade);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bOpenRefitSuccessRate);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bIsOpenChangePower);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Any bytes left in srcBuf after this field are not read by this method.
		iRet = srcBuf.readUInt8(ref bChangePowerLvl);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// TDR_NO_ERROR here means every read and every string check passed.
		return iRet;
	}
}
}
