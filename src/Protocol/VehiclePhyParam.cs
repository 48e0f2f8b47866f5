/*
 * Stores one vehicle's tuning numbers (physics, jump, gas, boost pairs, item values and two score
 * tables) and moves them through a TDR buffer. The constructor allocates the two 28-slot score
 * arrays once, and construct then zeroes every scalar and clears both arrays in place without
 * reallocating. pack and unpack walk the fields in one fixed order, with a width chosen by field
 * type: uint as UInt32, int as Int32, ushort as UInt16 and byte as UInt8. They finish with the
 * score tables, whose length on the wire is bScoreTypeNum rather than 28. Each call returns the
 * first non-success code it meets.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// A vehicle's physics and buffer parameters for one game.
/// </summary>
public class VehiclePhyParam
{
	public uint dwVehicleID;
	public uint dwMass;
	public uint dwMaxSpeed;
	public uint dwInitialSpeed;
	public uint dwAccelCoef;
	public uint dwWinAccelCoef;
	public byte bAccelerationCurveID;
	public byte bWinAccelCurveID;
	public uint dwGravity;
	public uint dwDamping;
	public uint dwBounciness;
	/// <summary>
	/// This is the only signed scalar in the class. It goes through writeInt32 and readInt32, so
	/// negative values keep their sign across a round trip.
	/// </summary>
	public int iCollisionSpeed;
	public uint dwMaxCollisionStayTime;
	public uint dwChangeSubTrackMaxSpeed;
	public uint dwChangeSubTrackMinSpeed;
	public uint dwJumpSpeed;
	public uint dwJumpCD;
	public uint dwTankCapacity;
	public uint dwGasConsumSpeed;
	/// <summary>
	/// Both gas ratios are single bytes, so they hold 0 to 255.
	/// </summary>
	public byte bCheckPointGasRatio;
	public byte bEmergentGasRatio;
	public uint dwLife;
	/// <summary>
	/// Each boost kind is a Time/Force pair of 32-bit unsigned values, and the time is always
	/// written before its force.
	/// </summary>
	public uint dwBigBoostTime;
	public uint dwBigBoostForce;
	public uint dwSuperNitroTime;
	public uint dwSuperNitroForce;
	public uint dwMiniJetTime;
	public uint dwMiniJetForce;
	public uint dwSpecialMiniBoostTime;
	public uint dwSpecialMiniBoostForce;
	public uint dwLandMiniBoostTime;
	public uint dwLandMiniBoostForce;
	/// <summary>
	/// CheckBoost through Shoot are single 32-bit values with no force partner.
	/// </summary>
	public uint dwCheckBoostTime;
	public uint dwFlyTime;
	public uint dwGhostTime;
	public uint dwMagnetTime;
	public uint dwShootTime;
	public uint dwShootScoreRatio;
	public uint dwEnergyBombScoreRatio;
	/// <summary>
	/// These five ushort fields go on the wire as 16-bit values, 0 to 65535.
	/// </summary>
	public ushort wEnergyBombRadius;
	public ushort wHijackTime;
	public ushort wChaDistRatioX;
	public ushort wChaDistRatioY;
	public ushort wChaDistRatioZ;
	/// <summary>
	/// Number of score entries in use. As a byte it can reach 255, but pack and unpack refuse
	/// anything above 28, the capacity of the two arrays below.
	/// </summary>
	public byte bScoreTypeNum;
	/// <summary>
	/// Only slots 0 to bScoreTypeNum-1 are live. pack and unpack never write or read higher slots.
	/// </summary>
	public uint[] ScoreRatio;	//[28] referto bScoreTypeNum
	/// <summary>
	/// Shares bScoreTypeNum as its live length with ScoreRatio. The values are signed and use the
	/// Int32 calls.
	/// </summary>
	public int[] ScoreDelta;	//[28] referto bScoreTypeNum

	/// <summary>
	/// Only the arrays need allocating here, because the scalar fields already start at zero by C#
	/// field defaults.
	/// </summary>
	public VehiclePhyParam()
	{
		ScoreRatio = new uint[28];
		ScoreDelta = new int[28];
	}

	/// <summary>
	/// After 0 and too-large values are mapped to CURRVERSION, pack and unpack compare cutVer
	/// against these two bounds.
	/// </summary>
	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	/// <summary>
	/// Resets to the all-zero state and always returns TDR_NO_ERROR. It relies on the constructor
	/// having created both arrays, since Array.Clear is given their current references.
	/// </summary>
	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwVehicleID = 0;
		dwMass = 0;
		dwMaxSpeed = 0;
		dwInitialSpeed = 0;
		dwAccelCoef = 0;
		dwWinAccelCoef = 0;
		bAccelerationCurveID = 0;
		bWinAccelCurveID = 0;
		dwGravity = 0;
		dwDamping = 0;
		dwBounciness = 0;
		iCollisionSpeed = 0;
		dwMaxCollisionStayTime = 0;
		dwChangeSubTrackMaxSpeed = 0;
		dwChangeSubTrackMinSpeed = 0;
		dwJumpSpeed = 0;
		dwJumpCD = 0;
		dwTankCapacity = 0;
		dwGasConsumSpeed = 0;
		bCheckPointGasRatio = 0;
		bEmergentGasRatio = 0;
		dwLife = 0;
		dwBigBoostTime = 0;
		dwBigBoostForce = 0;
		dwSuperNitroTime = 0;
		dwSuperNitroForce = 0;
		dwMiniJetTime = 0;
		dwMiniJetForce = 0;
		dwSpecialMiniBoostTime = 0;
		dwSpecialMiniBoostForce = 0;
		dwLandMiniBoostTime = 0;
		dwLandMiniBoostForce = 0;
		dwCheckBoostTime = 0;
		dwFlyTime = 0;
		dwGhostTime = 0;
		dwMagnetTime = 0;
		dwShootTime = 0;
		dwShootScoreRatio = 0;
		dwEnergyBombScoreRatio = 0;
		wEnergyBombRadius = 0;
		wHijackTime = 0;
		wChaDistRatioX = 0;
		wChaDistRatioY = 0;
		wChaDistRatioZ = 0;
		bScoreTypeNum = 0;
		// Clears all 28 slots, not only the first bScoreTypeNum, so stale entries from an earlier
		// unpack do not survive.
		System.Array.Clear(ScoreRatio, 0, ScoreRatio.Length);
		System.Array.Clear(ScoreDelta, 0, ScoreDelta.Length);

		return iRet;
	}

	/// <summary>
	/// Serializes the fields in declaration order, and this order is the wire format. The shown
	/// writes carry only values, with no field tags or sizes, so unpack must read in exactly the
	/// same order and widths.
	/// </summary>
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// 0 or anything above 136 becomes 136, while 1 through 136 pass unchanged.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Every write is checked, and the first failing one returns its code at once. Bytes from
		// earlier writes stay in destBuf, so a failed pack leaves a partial record there.
		iRet = destBuf.writeUInt32(dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMass);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwInitialSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwAccelCoef);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWinAccelCoef);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bAccelerationCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bWinAccelCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwGravity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwDamping);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBounciness);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeInt32(iCollisionSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMaxCollisionStayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwChangeSubTrackMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwChangeSubTrackMinSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwJumpSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwJumpCD);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwTankCapacity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwGasConsumSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bCheckPointGasRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt8(bEmergentGasRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLife);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBigBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwBigBoostForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSuperNitroTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSuperNitroForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMiniJetTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMiniJetForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSpecialMiniBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSpecialMiniBoostForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLandMiniBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwLandMiniBoostForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCheckBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwFlyTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwGhostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwMagnetTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwShootTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwShootScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwEnergyBombScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wEnergyBombRadius);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wHijackTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wChaDistRatioX);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wChaDistRatioY);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt16(wChaDistRatioZ);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count goes out before it is range-checked. A value above 28 therefore still leaves
		// the count in destBuf ahead of the error return.
		iRet = destBuf.writeUInt8(bScoreTypeNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// Example: with bScoreTypeNum 3, this loop writes ScoreRatio[0], [1] and [2], and the next
		// loop writes ScoreDelta[0], [1] and [2]. A value of 29 returns
		// TDR_ERR_REFER_SURPASS_COUNT before either loop, which keeps every index inside the
		// 28-slot arrays.
		if (28 < bScoreTypeNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < bScoreTypeNum; i++)
		{
			iRet = destBuf.writeUInt32(ScoreRatio[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (28 < bScoreTypeNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// All ratios are written before any delta, so the two tables are not interleaved on the
		// wire. With a count of 0, neither loop writes anything.
		for (int i = 0; i < bScoreTypeNum; i++)
		{
			iRet = destBuf.writeInt32(ScoreDelta[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	/// <summary>
	/// Reads into this instance in place, in the same order pack writes. Fields already read keep
	/// their new values if a later read fails.
	/// </summary>
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = srcBuf.readUInt32(ref dwVehicleID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMass);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwInitialSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwAccelCoef);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWinAccelCoef);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The curve ids are single bytes read between 32-bit values, so a width mismatch with pack
		// here would shift every field after it.
		iRet = srcBuf.readUInt8(ref bAccelerationCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bWinAccelCurveID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGravity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwDamping);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBounciness);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readInt32(ref iCollisionSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMaxCollisionStayTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwChangeSubTrackMaxSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwChangeSubTrackMinSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwJumpSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwJumpCD);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwTankCapacity);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGasConsumSpeed);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCheckPointGasRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bEmergentGasRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLife);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBigBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwBigBoostForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSuperNitroTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSuperNitroForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMiniJetTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMiniJetForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSpecialMiniBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSpecialMiniBoostForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLandMiniBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwLandMiniBoostForce);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCheckBoostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwFlyTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwGhostTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwMagnetTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwShootTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwShootScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwEnergyBombScoreRatio);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// From here the widths drop to 16 bits for five fields, then to 8 bits for the score
		// count.
		iRet = srcBuf.readUInt16(ref wEnergyBombRadius);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wHijackTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wChaDistRatioX);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wChaDistRatioY);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt16(ref wChaDistRatioZ);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count is stored before the check. After a rejected count above 28, this field holds
		// that out-of-range value while both arrays keep their earlier contents.
		iRet = srcBuf.readUInt8(ref bScoreTypeNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (28 < bScoreTypeNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Only the first bScoreTypeNum slots are overwritten and higher slots keep what they held,
		// so call construct first if those slots must be zero.
		for (int i = 0; i < bScoreTypeNum; i++)
		{
			iRet = srcBuf.readUInt32(ref ScoreRatio[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		if (28 < bScoreTypeNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		// Deltas are read only after every ratio, matching the order pack uses.
		for (int i = 0; i < bScoreTypeNum; i++)
		{
			iRet = srcBuf.readInt32(ref ScoreDelta[i]);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
