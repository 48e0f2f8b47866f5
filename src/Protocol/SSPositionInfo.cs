/*
 * Serializes two variable-length lists, cells and then wifi networks, each as a 32-bit count
 * followed by that many element records. The constructor allocates both arrays at full capacity
 * and nothing here resizes them. iCellRefer and iWifiRefer say how many leading entries are live,
 * and pack and unpack visit only those. construct zeroes both counts and resets every slot.
 */
using tsf4g_tdr_csharp;

namespace Protocol
{
/// <summary>
/// The cells and wifi networks the device sees, for the nearby list.
/// </summary>
public class SSPositionInfo
{
	public int iCellRefer;
	public LBSCellInfo[] astLBSCells;	//[SS_MAX_CELL_CNT] referto iCellRefer
	public int iWifiRefer;
	public LBSWifiInfo[] astLBSWifi;	//[SS_MAX_WIFI_CNT] referto iWifiRefer

	public SSPositionInfo()
	{
		// Every slot is filled with an object up front, so unpack can decode into astLBSCells[i]
		// without allocating.
		astLBSCells = new LBSCellInfo[ProtocolMacros.SS_MAX_CELL_CNT];
		for (int i = 0; i < ProtocolMacros.SS_MAX_CELL_CNT; i++) { astLBSCells[i] = new LBSCellInfo(); }
		astLBSWifi = new LBSWifiInfo[ProtocolMacros.SS_MAX_WIFI_CNT];
		for (int i = 0; i < ProtocolMacros.SS_MAX_WIFI_CNT; i++) { astLBSWifi[i] = new LBSWifiInfo(); }
	}

	public static readonly uint BASEVERSION = 1;
	public static readonly uint CURRVERSION = 136;

	public TdrError.ErrorType construct()
	{
		TdrError.ErrorType iRet = TdrError.ErrorType.TDR_NO_ERROR;

		iCellRefer = 0;
		for (int i = 0; i < astLBSCells.Length; i++)
		{
			iRet = astLBSCells[i].construct();
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}
		iWifiRefer = 0;
		for (int i = 0; i < astLBSWifi.Length; i++)
		{
			iRet = astLBSWifi[i].construct();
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

		iRet = destBuf.writeInt32(iCellRefer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The count goes to the buffer before it is checked against the capacity. A count above
		// SS_MAX_CELL_CNT therefore fails with TDR_ERR_REFER_SURPASS_COUNT after its four bytes
		// are already written.
		if (ProtocolMacros.SS_MAX_CELL_CNT < iCellRefer) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < iCellRefer; i++)
		{
			iRet = astLBSCells[i].pack(ref destBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = destBuf.writeInt32(iWifiRefer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		if (ProtocolMacros.SS_MAX_WIFI_CNT < iWifiRefer) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < iWifiRefer; i++)
		{
			iRet = astLBSWifi[i].pack(ref destBuf, cutVer);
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

		iRet = srcBuf.readInt32(ref iCellRefer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The received count is bounded before the loop, so it cannot index past the array. On
		// success, slots from iCellRefer onward keep whatever they held before this call.
		if (ProtocolMacros.SS_MAX_CELL_CNT < iCellRefer) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < iCellRefer; i++)
		{
			iRet = astLBSCells[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		iRet = srcBuf.readInt32(ref iWifiRefer);
		if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }

		// The wifi count is read only after the whole cell list, so the order of the two lists is
		// fixed on the wire. It gets the same bound against its own capacity.
		if (ProtocolMacros.SS_MAX_WIFI_CNT < iWifiRefer) { return TdrError.ErrorType.TDR_ERR_REFER_SURPASS_COUNT; }
		for (int i = 0; i < iWifiRefer; i++)
		{
			iRet = astLBSWifi[i].unpack(ref srcBuf, cutVer);
			if (TdrError.ErrorType.TDR_NO_ERROR != iRet) { return iRet; }
		}

		return iRet;
	}
}
}
