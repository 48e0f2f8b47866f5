namespace Protocol
{
	/// <summary>
	/// Sources of gas added during a race; the values are the EGAGET_ constants of ProtocolMacros.
	/// </summary>
	public enum ENMGAMEADDGASEVENTTYPE
	{
		EGAGET_DEFEAT_BOSS = ProtocolMacros.EGAGET_DEFEAT_BOSS,
		EGAGET_PICK_GAS_ITEM = ProtocolMacros.EGAGET_PICK_GAS_ITEM,
		EGAGET_RACER_SKILL = ProtocolMacros.EGAGET_RACER_SKILL,
		EGAGET_RAND_ITEM = ProtocolMacros.EGAGET_RAND_ITEM,
		EGAGET_RCAR_SKILL = ProtocolMacros.EGAGET_RCAR_SKILL,
		EGAGET_USE_EMERGENCY_GAS = ProtocolMacros.EGAGET_USE_EMERGENCY_GAS
	}
}
