/// <summary>
/// Vehicle skill ids (VehicleSkill.wID) that VehicleSkillBuffer turns into buffers.
/// </summary>
public enum EVehicleSkillType
{
	EVST_BIGBOOST = 1,			// nitro
	EVST_BIGBOOST1 = 2,			// nitro, second kind
	EVST_GHOST = 3,				// ghost
	EVST_ANTICOLLISION = 4,		// anti-collision
	EVST_MAGNITUDE = 5,			// magnet
	EVST_EATGOLDADDOIL = 6,		// coins refill gas
}
