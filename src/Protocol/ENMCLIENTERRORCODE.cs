namespace Protocol
{
	/// <summary>
	/// Result codes the client acts on; the values are ProtocolMacros error codes
	/// (ERR_CLIENT_VIP_INVALID is ERR_VIP_OUT_TIME).
	/// </summary>
	public enum ENMCLIENTERRORCODE
	{
		ERR_CLIENT_COMMODITY_LIST_UPDATED = ProtocolMacros.ERR_CLIENT_COMMODITY_LIST_UPDATED,
		ERR_CLIENT_VEHICLE_PARAM_NEED_UPDATE = ProtocolMacros.ERR_CLIENT_VEHICLE_PARAM_NEED_UPDATE,
		ERR_CLIENT_SPECIALCAR_REFIT_NEED_UPDATE = ProtocolMacros.ERR_CLIENT_SPECIALCAR_REFIT_NEED_UPDATE,
		ERR_CLIENT_VIP_INVALID = ProtocolMacros.ERR_VIP_OUT_TIME
	}
}
