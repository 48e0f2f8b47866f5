/*
 * Carries the weapon upgrade reply: a PromptInfo, then a 32-bit weapon ID, a one-byte level and
 * four 32-bit gold and trophy amounts. pack writes and unpack reads them in one fixed order, each
 * returning the first failure it meets. Versions below 75 cannot carry the message.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Weapon upgrade reply: the weapon's new level and the balances.
/// </summary>
public class CSResUpgradeWeaponPara
{
	public PromptInfo stResultInfo;
	public uint dwWeaponID;
	public byte bCurLevel;
	public uint dwConsumedGold;
	public uint dwCurGold;
	public uint dwConsumedTrophy;
	public uint dwCurTrophy;

	public CSResUpgradeWeaponPara()
	{
		stResultInfo = new PromptInfo();
	}

	/// <summary>
	/// cutVer 60 is refused with TDR_ERR_CUTVER_TOO_SMALL; 0 or 150 becomes 136 and is accepted; 75
	/// through 136 are used as given.
	/// </summary>
	public static readonly uint BASEVERSION = 75;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct() { TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;   ; return iRet; }
	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = stResultInfo.pack(ref destBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// bCurLevel takes one byte on the wire between two 32-bit values; changing its width means
		// changing readUInt8 in unpack too.
		iRet = destBuf.writeUInt8(bCurLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The consumed and current amounts are sent as given; nothing here checks that they agree
		// with each other.
		iRet = destBuf.writeUInt32(dwConsumedGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwConsumedTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwCurTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
	public TdrError.ErrorType unpack(ref TdrReadBuf srcBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}

		// Is cut version enough?
		if (BASEVERSION > cutVer ) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Reads mirror the writes in pack; a failed read returns its code with earlier fields
		// already overwritten and later ones untouched.
		iRet = stResultInfo.unpack(ref srcBuf, cutVer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwWeaponID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt8(ref bCurLevel);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumedGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurGold);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwConsumedTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwCurTrophy);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
