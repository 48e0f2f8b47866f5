namespace Protocol
{
	/// <summary>
	/// Station rule kinds as the buffer code names them; the fast-burn rule is
	/// ProtocolMacros.ESLT_FASTBURN_MILAGE.
	/// </summary>
	public enum ENMFreeCSSingleRateType
	{
		ENMFCSSET_FASTBURN = ProtocolMacros.ESLT_FASTBURN_MILAGE
	}
}
