/*
 * Holds one record of six unsigned 32-bit values and moves it between object and buffer. construct
 * zeroes them, pack writes them in declaration order, and unpack reads them in that same order.
 * The wire layout is six 4-byte fields with no count or tag, so reordering or inserting a field
 * changes the layout on both ends.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// One racer skill use during a race: skill, when, and three figures.
/// </summary>
public class RacerSkillStatInfo
{
	public uint dwSkillID;
	public uint dwSkillBeginTime;
	public uint dwSkillEndTime;
	public uint dwStatPara1;
	public uint dwStatPara2;
	public uint dwStatPara3;

	public RacerSkillStatInfo()
	{
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		dwSkillID = 0;
		dwSkillBeginTime = 0;
		dwSkillEndTime = 0;
		dwStatPara1 = 0;
		dwStatPara2 = 0;
		dwStatPara3 = 0;

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		// 0 or any value above 136 becomes 136. No field here depends on the version, so cutVer
		// only decides whether the call proceeds.
		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Each write is checked, and the method returns at the first failure, so on error the
		// later fields are not written.
		iRet = destBuf.writeUInt32(dwSkillID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSkillBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwSkillEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwStatPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwStatPara2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = destBuf.writeUInt32(dwStatPara3);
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
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		// Reads in exactly the pack order. A failed read leaves the fields before it updated and
		// the fields after it with their previous values.
		iRet = srcBuf.readUInt32(ref dwSkillID);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSkillBeginTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwSkillEndTime);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwStatPara1);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwStatPara2);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		iRet = srcBuf.readUInt32(ref dwStatPara3);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		return iRet;
	}
}
}
