namespace Protocol
{
	/// <summary>
	/// Bit indexes into a player's privacy flag bytes; the values are the PPFI_ constants of
	/// ProtocolMacros.
	/// </summary>
	public enum PLAYERPRIVACYFLAGIDX
	{
		PPFI_CAN_NOT_BE_CHALLENGED = ProtocolMacros.PPFI_CAN_NOT_BE_CHALLENGED,
		PPFI_CAN_NOT_RECV_PASS = ProtocolMacros.PPFI_CAN_NOT_RECV_PASS
	}
}
