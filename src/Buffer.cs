/*
 * Declares the buffer type enum and two delegates for buffers. BufferActived receives a buffer
 * type, and SpecialBufferHandler receives an on/off flag and an optional float and returns a bool.
 */
using UnityEngine;

internal struct BitString
{
    /// <summary>
    /// Count of meaningful bits held in val.
    /// </summary>
    public int len;
    public int val;
}

public delegate void BufferActived(EBufferType type);

/// <summary>
/// When the caller omits param, it is 0f.
/// </summary>
public delegate bool SpecialBufferHandler(bool bActive, float param = 0f);

public enum EBufferType
{
	/// <summary>
	/// At -1, EBT_NONE lies outside any index range that starts at 0.
	/// </summary>
	EBT_NONE = -1,
	EBT_WINDACCEL = 0,
	EBT_MINIBOOST = 1,
	EBT_BIGBOOST = 2,
	EBT_MAGNITUDE = 3,
	EBT_ANTICOLLISION = 4,
	EBT_GHOST = 5,
	EBT_DRIFT = 6,
	EBT_SPECIAL_MINIBOOST = 7,
	EBT_LAND_MINIBOOST = 8,
	EBT_CHECK_BOOST = 9,
	EBT_TURBO = 10,
	EBT_SUPER_NITRO = 11,
	EBT_ACCEL_BANDING = 12,
	EBT_OIL = 13,
	EBT_EMERGENT_GAS = 14,
	EBT_MAGNITUDE_GIFT = 15,
	EBT_MASS_ENLARGER = 16,
	EBT_RADAR = 17,
	EBT_SCORE_ENHANCER = 18,
	EBT_EFFICIENT_GAS = 19,
	EBT_EMERGENT_GAS_GIFT = 20,
	EBT_SHIELD = 21,
	EBT_ACCUM_BOOST = 22,
	EBT_ICE_BRIDGE = 23,
	EBT_ENERGY_BOMB = 24,
	EBT_RAND_ITEM_GOLD_BONUS = 25,
	EBT_RAND_ITEM_CHECK_POINT_SCORE_BONUS = 26,
	EBT_RAND_ITEM_MASS_ENLARGER = 27,
	EBT_RAND_ITEM_EXP_BONUS = 28,
	EBT_RAND_ITEM_SUPER_NITRO = 29,
	EBT_RAND_ITEM_EFFICIENT_GAS = 30,
	EBT_RAND_ITEM_RADAR = 31,
	EBT_RAND_ITEM_EMERGENT_GAS = 32,
	EBT_RAND_ITEM_MAGNITUDE = 33,
	EBT_FLY = 34,
	EBT_GASSTATION_BOOST = 35,
	EBT_CONCENTRATE_FIRE = 36,
	EBT_LARGER_TRANS = 37,
	EBT_OILFREE = 38,
	EBT_ITEMTIME_REACHED = 39,
	EBT_EXTRA_GAS_GIFT = 40,
	EBT_EATGOLDADDOIL = 41,
	EBT_CRAZY_RUSH = 42,
	EBT_NUCLEAR_BOOM = 43,
	EBT_HP_RECOVERY = 44,
	EBT_MISSILE_ATTACK = 45,
	EBT_GAS_BUCKET_ITEM = 46,
	EBT_NITROGEN_ITEM = 47,
	/// <summary>
	/// Members after EBT_MAX have values above 48, so a loop or array sized by EBT_MAX leaves them
	/// out.
	/// </summary>
	EBT_MAX = 48,
	EBT_GASSTATION = 49,
	EBT_CHA = 50,
	EBT_CHA_RIGHT = 51,
	EBT_TaxiLaugh = 52,
	EBT_TaxiFriendLaugh = 53,
	/// <summary>
	/// EBT_RacerSkillStart shares 54 with EBT_RacerAddOil, and EBT_RacerSkillEnd shares 56 with
	/// EBT_RacerHasteFly. The Start/End pair therefore bounds 54 to 56 inclusive, which covers
	/// AddOil, AddBossBattleHp and HasteFly.
	/// </summary>
	EBT_RacerSkillStart = 54,
	EBT_RacerAddOil = 54,
	EBT_RacerAddBossBattleHp = 55,
	EBT_RacerHasteFly = 56,
	EBT_RacerSkillEnd = 56,
	EBT_SkillOil = 57,
}
