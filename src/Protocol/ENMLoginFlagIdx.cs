namespace Protocol
{
	/// <summary>
	/// Bit indexes of the login reply's flag word; the values are the ELFI_ constants of
	/// ProtocolMacros.
	/// </summary>
	public enum ENMLoginFlagIdx
	{
		ELFI_SHOW_TUTORIAL = ProtocolMacros.ELFI_SHOW_TUTORIAL,
		ELFI_SHOW_PLAT_CHANGE_TIPS = ProtocolMacros.ELFI_SHOW_PLAT_CHANGE_TIPS,
		ELFI_CAN_SHARE_SNS = ProtocolMacros.ELFI_CAN_SHARE_SNS,
		ELFI_NEED_ENCRYPT = ProtocolMacros.ELFI_NEED_ENCRYPT,
		ELFI_QQ_VIP = ProtocolMacros.ELFI_QQ_VIP,
		ELFI_WX_CUU_VIP = ProtocolMacros.ELFI_WX_CUU_VIP,
		ELFI_DUMMY_PAY = ProtocolMacros.ELFI_DUMMY_PAY
	}
}
