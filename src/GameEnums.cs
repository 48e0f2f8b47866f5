/*
 * Gathers the game's small enumerations: daily award states, damage and destroy kinds, boss
 * movement, scene types, end conditions, enemy kinds and behaviours, and launcher attachment and
 * state. It also holds rock-escape grades and sounds, seek direction, side collisions, bullet
 * switching, track themes, and transform animations and modes. Most values are written out
 * explicitly, so reordering members does not change them.
 */
using UnityEngine;

public enum DailyAwardStatus
{
	EDAS_ACCEPTED = 0,
	EDAS_TODAY_ACCEPT = 1,
	EDAS_WAIT_ACCEPTED = 2,
}

public enum DamageType
{
	NONE = 0,
	BULLET_MINIGUN = 1,
	BULLET_LASER = 2,
	BULLET_MISSLE = 3,
	MECHA_BOSS = 4,
	MECHA_MISSLE_TRUCK = 5,
	MECHA_ENEMY = 6,
}

public enum DestroyType
{
	EDT_NORMAL = 0,
	EDT_ENERGY_BOMB = 1,
	EDT_BIGBOOST = 2,
	EDT_SUPER_BIGBOOST = 3,
	EDT_DRIFT = 4,
	EDT_MACHINEGUN = 5,
	EDT_MISSILE = 6,
	EDT_LANDMINE = 7,
	EDT_CLEARNPC = 8,
	EDT_CONCENTRATE_FIRE = 9,
	EDT_CRAZYRUSH = 10,
	EDT_LARGER = 11,
	EDT_ROADBLOCK = 12,
}

public enum EBOSSMOVETYPE
{
	MOVE_NONE = 0,
	MOVE_ROW = 1,
	MOVE_COL = 2,
	MOVE_RUN_AWAY = 3,
	/// <summary>
	/// MOVE_COUNT equals the number of moves before it (0 to 3), so it can size arrays indexed by
	/// move type and is not a move itself.
	/// </summary>
	MOVE_COUNT = 4,
}

public enum ESceneType
{
	/// <summary>
	/// The values have gaps (3 to 8, 9 to 16), so members can't index a dense array. No member is
	/// 0, so default(ESceneType) matches none of them.
	/// </summary>
	ST_Entry = 1,
	ST_Garage = 2,
	ST_Game = 3,
	ST_Loading = 8,
	ST_Tutorial = 9,
	ST_DFGame = 16,
	ST_Station = 17,
}

public enum EndConditionType
{
	None = 0,
	GasConsume = 1,
	TimeLimit = 2,
	MileageLimit = 3,
	CheckPointSpeed = 4,
	Hp = 5,
	BossHp = 6,
	StatisticsNum = 7,
}

public enum EnemyBehavor
{
	appear = 0,
	win = 1,
	lose = 2,
}

public enum EnemyType
{
	dragRacer = 0,
	bossHelicopter = 1,
}

public enum LauncerAttachType
{
	LAUNCHER_ATTACH_TYPE_UNKNOWN = 0,
	LAUNCHER_ATTACH_TYPE_SIDE = 1,
	LAUNCHER_ATTACH_TYPE_FRONT = 2,
	LAUNCHER_ATTACH_TYPE_TOP = 3,
}

public enum LauncherState
{
	LAUNCHER_STATE_INVALID = 0,
	LAUNCHER_STATE_SHOOTING = 1,
	LAUNCHER_STATE_RELOADING = 2,
	LAUNCHER_STATE_FIRERATE = 3,
	LAUNCHER_STATE_FREE = 4,
}

public enum RockEscType
{
	ESC_PERFECT = 0,
	ESC_SUCCESS = 1,
	ESC_DANGER = 2,
}

public enum RockModeSoundEffect
{
	DustAppear = 0,
	RockFall = 1,
	RockPass = 2,
	RockBreak = 3,
	PerfectEscape = 4,
	/// <summary>
	/// COUNT is 5, one past PerfectEscape, and fits arrays indexed by these sounds.
	/// </summary>
	COUNT = 5,
}

public enum SEEK_DIR
{
	FRONT = 0,
	BACK = 1,
}

public enum SideCollisionType
{
	ECT_NONE = 0,
	ECT_LEFT = 1,
	ECT_RIGHT = 2,
	/// <summary>
	/// ECT_BOTH is 3, the bitwise OR of ECT_LEFT (1) and ECT_RIGHT (2).
	/// </summary>
	ECT_BOTH = 3,
}

public enum SwitchMode
{
	PER_BULLET = 0,
	PER_SHOOT = 1,
}

public enum TrackType
{
	track_corner = 0,
	track_desert = 1,
	track_city = 2,
	track_seaside = 3,
	track_tunnel = 4,
	track_forest = 5,
	track_Roof = 6,
	track_bridge = 7,
	/// <summary>
	/// track_count is 8, the number of track kinds before it.
	/// </summary>
	track_count = 8,
}

public enum TransformAnimType
{
	TR_RTC = 0,
	TR_CTR = 1,
	TR_POSSESS_R = 2,
	TR_POSSESS_C = 3,
	TR_RUN = 4,
	TR_JUMP = 5,
	TR_STOP = 6,
	TR_DRIFT_LEFT = 7,
	TR_DRIFT_RIGHT = 8,
	TR_FLY = 9,
	TR_CHARLEFT = 10,
	TR_CHARRIGHT = 11,
	TR_COLLISION = 12,
}

public enum TransformModeState
{
	TRS_ROBOT = 0,
	TRS_CAR = 1,
	TRS_BOTH = 2,
	TRS_NONE = 3,
}
