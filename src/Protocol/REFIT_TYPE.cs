namespace Protocol
{
	/// <summary>
	/// Vehicle refit parts; the values are the ERT_ constants of ProtocolMacros.
	/// </summary>
	public enum REFIT_TYPE
	{
		ERT_ACCEL = ProtocolMacros.ERT_ACCEL,
		ERT_SPEED = ProtocolMacros.ERT_SPEED,
		ERT_GAS = ProtocolMacros.ERT_GAS
	}
}
