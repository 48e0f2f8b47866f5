namespace Protocol
{
	/// <summary>
	/// How an owned item is held; the values are the EIDBT_ constants of ProtocolMacros.
	/// </summary>
	public enum ItemDBType
	{
		EIDBT_PERIOD = ProtocolMacros.EIDBT_PERIOD
	}
}
