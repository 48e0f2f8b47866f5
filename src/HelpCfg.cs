using UnityEngine;

/// <summary>
/// The in-race help hints, by name: each is a PlayerPrefs key (0 while the hint is pending, see
/// ssGame.CreateHelpStatus) and the prefab UI/HelpItem/&lt;name&gt;.
/// </summary>
public class HelpCfg : MonoBehaviour
{
	public string[] helpNames = new string[] {
		"LeftButton", "RightButton", "ChangeView", "EST_PASS", "EST_CHA", "EST_SIDEDESTROY", "EST_GETCOIN",
		"EBT_DRIFT", "EBT_SPECIAL_MINIBOOST", "NoJump", "EBT_BIGBOOST", "EBT_ANTICOLLISION", "EBT_MAGNITUDE",
		"EBT_GHOST", "EBT_LAND_MINIBOOST", "EST_TOPDESTROY", "GetMissile", "EST_GASSTATION", "EAT_CAPTURE", "GameEnd",
	};
}
