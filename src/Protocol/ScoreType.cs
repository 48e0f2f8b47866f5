namespace Protocol
{
	/// <summary>
	/// Score kinds, indexing CheckPointStatData.ScoreType; the values are the EST_ constants of
	/// ProtocolMacros, and EST_INVALID (a rival's car destroyed, no kind of its own) counts in the
	/// last slot, the statistics one no kind names.
	/// </summary>
	public enum ScoreType
	{
		EST_INVALID = ProtocolMacros.EST_BOSS_BONUS_DESTROY,
		EST_PASS = ProtocolMacros.EST_PASS,
		EST_CHA = ProtocolMacros.EST_CHA,
		EST_HARDDESTROY = ProtocolMacros.EST_HARDDESTROY,
		EST_NO2DESTROY = ProtocolMacros.EST_NO2DESTROY,
		EST_GASSTATION = ProtocolMacros.EST_GASSTATION,
		EST_GETCOIN = ProtocolMacros.EST_GETCOIN,
		EST_RUBY = ProtocolMacros.EST_RUBY,
		EST_SIDEDESTROY = ProtocolMacros.EST_SIDEDESTROY,
		EST_TOPDESTROY = ProtocolMacros.EST_TOPDESTROY,
		EST_SUCCESSPASS_PROVOCATIVEVEHICLE = ProtocolMacros.EST_SUCCESSPASS_PROVOCATIVEVEHICLE,
		EST_PERFECTDODGE = ProtocolMacros.EST_PERFECTDODGE,
		EST_BOSSBONUS = ProtocolMacros.EST_BOSSBONUS,
		EST_ENERGYBOMB = ProtocolMacros.EST_ENERGYBOMB,
		EST_BULLETSHOOT = ProtocolMacros.EST_BULLETSHOOT,
		EST_MILEAGE = ProtocolMacros.EST_MILEAGE,
		EST_MILEAGE_DRIFT = ProtocolMacros.EST_MILEAGE_DRIFT,
		EST_MILEAGE_AWARD = ProtocolMacros.EST_MILEAGE_AWARD,
		EST_ROCK_DODGE = ProtocolMacros.EST_ROCK_DODGE,
		EST_ROCK_PREFECT_DODGE = ProtocolMacros.EST_ROCK_PREFECT_DODGE,
		EST_DESTROY_ITEMTIMEREACHED = ProtocolMacros.EST_DESTROY_ITEMTIMEREACHED,
		EST_DESTROY_LARGER = ProtocolMacros.EST_DESTROY_LARGER,
		EST_DESTROY_BOSS_MINION = ProtocolMacros.EST_DESTROY_BOSS_MINION,
		EST_CRAZYRUSH_DESTROY = ProtocolMacros.EST_CRAZYRUSH_DESTROY,
		EST_NUCLEARBOOM_DESTROY_NPCCAR = ProtocolMacros.EST_NUCLEARBOOM_DESTROY_NPCCAR
	}
}
