/*
 * Declares three contracts: what a boss exposes to tile preparation, traffic, scoring and
 * cinematics; a container that accepts a typed menu component; and a callback for when root motion
 * ends.
 */
using UnityEngine;

public interface IBossBehivour
{
	void PrepareNewTile(GameObject Tile);
	GameObject GetGameObject();
	bool ControlNPCVehicleCount();
	float GetVehicleCountCoef();
	bool IsCinematicTime();
	void SetMute(bool mute);
	float GetPerfectDodgeScoreFactor();
	bool DisableGeneralBonus();
	int GetBossScore();
	bool ExcludeBossMileage();
}

public interface IMenuComponentContainer
{
	void SetMenuComponent<T>(T menuComp) where T : MenuComponent<T>;
}

public interface IMotionable
{
	void OnRootMotionEnd();
}
