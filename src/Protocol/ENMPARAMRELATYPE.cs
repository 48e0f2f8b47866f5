namespace Protocol
{
	/// <summary>
	/// How a station condition compares its parameter; EPRT_LT is ProtocolMacros.EPRT_LESS_EQUAL (op
	/// 0).
	/// </summary>
	public enum ENMPARAMRELATYPE
	{
		EPRT_LT = ProtocolMacros.EPRT_LESS_EQUAL
	}
}
