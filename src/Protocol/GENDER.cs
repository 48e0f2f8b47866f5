namespace Protocol
{
	/// <summary>
	/// Player gender; the values are the GENDER constants of ProtocolMacros.
	/// </summary>
	public enum GENDER
	{
		GENDER_UNKNOWN = ProtocolMacros.GENDER_UNKNOWN,
		MALE = ProtocolMacros.MALE,
		FEMALE = ProtocolMacros.FEMALE
	}
}
