/*
 * Holds up to 50 VehicleRefit records behind a 16-bit count and moves them through a TDR buffer.
 * The constructor creates all 50 element objects up front, so pack, unpack and construct index
 * them without null checks. pack and unpack handle the count and then that many elements, passing
 * the same normalized cutVer down to each.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// Counted list of vehicle refit states.
/// </summary>
public class VehicleRefitArray
{
	public ushort wVehicleRefitNum;
	public VehicleRefit[] astVehicleRefit;	//[50] referto wVehicleRefitNum

	public VehicleRefitArray()
	{
		astVehicleRefit = new VehicleRefit[50];
		for (int i = 0; i < 50; i++) { astVehicleRefit[i] = new VehicleRefit(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		wVehicleRefitNum = 0;
		// Resets all 50 elements, not just the first wVehicleRefitNum, and stops at the first
		// element whose construct fails.
		for (int i = 0; i < astVehicleRefit.Length; i++)
		{
			iRet = astVehicleRefit[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}

	public TdrError.ErrorType pack(ref TdrWriteBuf destBuf, uint cutVer)
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		if (0 == cutVer || CURRVERSION < cutVer)
		{
			cutVer = CURRVERSION;
		}
		if (BASEVERSION > cutVer) { return TdrError.ErrorType.TDR_ERR_CUTVER_TOO_SMALL; }

		iRet = destBuf.writeUInt16(wVehicleRefitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// A ushort count can reach 65535, so anything above 50 is refused here, after the count is
		// already in destBuf. For example, a count of 2 packs only astVehicleRefit[0] and [1].
		if (50 < wVehicleRefitNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wVehicleRefitNum; i++)
		{
			iRet = astVehicleRefit[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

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

		iRet = srcBuf.readUInt16(ref wVehicleRefitNum);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (50 < wVehicleRefitNum) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < wVehicleRefitNum; i++)
		{
			iRet = astVehicleRefit[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
