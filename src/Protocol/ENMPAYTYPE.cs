namespace Protocol
{
	/// <summary>
	/// Payment currencies; the values are the EPT_ constants of ProtocolMacros.
	/// </summary>
	public enum ENMPAYTYPE
	{
		EPT_PAY_MIN = ProtocolMacros.EPT_PAY_MIN,
		EPT_PAY_GOLD = ProtocolMacros.EPT_PAY_GOLD,
		EPT_PAY_TROPHY = ProtocolMacros.EPT_PAY_TROPHY
	}
}
