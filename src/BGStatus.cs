/*
 * Names the game's background states: loading, garage, end screen and each play mode.
 */
using UnityEngine;

public enum BGStatus
{
	BGS_NONE = 0,
	BGS_LOADING = 1,
	BGS_GARAGE = 2,
	BGS_GAME_INFINITE = 3,
	BGS_GAME_END = 4,
	BGS_GAME_AWARD_LEVEL = 5,
	BGS_GAME_Tutor = 6,
	BGS_GAME_WarMode = 7,
	BGS_GAME_BossBattle = 8,
}
