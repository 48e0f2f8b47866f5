namespace Protocol
{
	/// <summary>
	/// Mail kinds (the EMT_ constants of ProtocolMacros). EMT_PVPMATCH_RESULT is the PVP match mail
	/// kind, and EMT_TYPE_NUM the count of kinds (EMT_MAX).
	/// </summary>
	public enum ENMMAILTYPE
	{
		EMT_TIRE_GIFT = ProtocolMacros.EMT_TIRE_GIFT,
		EMT_SYSTEM_MSG = ProtocolMacros.EMT_SYSTEM_MSG,
		EMT_STRANGER_MSG = ProtocolMacros.EMT_STRANGER_MSG,
		EMT_PVP_MATCH_INFO = ProtocolMacros.EMT_PVP_MATCH_INFO,
		EMT_ENERGY = ProtocolMacros.EMT_ENERGY,
		EMT_PVPMATCH_RESULT = ProtocolMacros.EMT_PVP_MATCH_INFO,
		EMT_TYPE_NUM = ProtocolMacros.EMT_MAX
	}
}
