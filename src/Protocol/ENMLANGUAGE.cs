namespace Protocol
{
	/// <summary>
	/// Languages; the values are the EL_ constants of ProtocolMacros.
	/// </summary>
	public enum ENMLANGUAGE
	{
		EL_ZH = ProtocolMacros.EL_ZH,
		EL_EN = ProtocolMacros.EL_EN
	}
}
