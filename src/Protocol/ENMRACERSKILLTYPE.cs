namespace Protocol
{
	/// <summary>
	/// Racer skill kinds indexing RacerInfo.astRacerSkillInfo (the ERST_ constants of ProtocolMacros);
	/// the two ERST_ADD_ names are the score and exp bonus ratios.
	/// </summary>
	public enum ENMRACERSKILLTYPE
	{
		ERST_SHOOT_BONUS_SCORE_RATIO = ProtocolMacros.ERST_SHOOT_BONUS_SCORE_RATIO,
		ERST_SUPER_JET_EXTRA_TIME = ProtocolMacros.ERST_SUPER_JET_EXTRA_TIME,
		ERST_MAGNET_EXTRA_TIME = ProtocolMacros.ERST_MAGNET_EXTRA_TIME,
		ERST_ENERGY_BOMB_BONUS_SCORE_RATIO = ProtocolMacros.ERST_ENERGY_BOMB_BONUS_SCORE_RATIO,
		ERST_INVISIBLE_EXTRA_TIME = ProtocolMacros.ERST_INVISIBLE_EXTRA_TIME,
		ERST_ADD_SCORE_BONUS_RATIO = ProtocolMacros.ERST_SCORE_BONUS_RATIO,
		ERST_ADD_EXP_BONUS_RATIO = ProtocolMacros.ERST_EXP_BONUS_RATIO
	}
}
