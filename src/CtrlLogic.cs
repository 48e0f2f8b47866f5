using UnityEngine;

/// <summary>
/// 游戏中左、右、跳跃按钮(MenuInGame的LeftButton、RightButton、JumpButton)。
/// A press or release sets the player vehicle's input flags by the button's name; in the tutorial
/// the press also goes to MenuToturialStart.OnInGamePress, which waits for it on a notify step.
/// </summary>
public class CtrlLogic : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		HandleUIButtonPress(isPressed, gameObject.name);
	}

	void HandleUIButtonPress(bool isPressed, string strBtnName)
	{
		ssPlayerVehicle vehicle = ssPlayerVehicle.Instance;
		if(vehicle == null)
		{
			return;
		}

		if(strBtnName == "LeftButton")
		{
			vehicle.LeftBtnPressed = isPressed;
		}
		else if(strBtnName == "RightButton")
		{
			vehicle.RightBtnPressed = isPressed;
		}
		else if(strBtnName == "JumpButton")
		{
			// A jump is taken once on the press; the vehicle clears the flag when it jumps.
			if(isPressed)
			{
				vehicle.JumpBtnDown = true;
			}
		}

		if(ssGame.bTutorial && MenuToturialStart.HasInstance)
		{
			MenuToturialStart.Instance.OnInGamePress(isPressed, strBtnName);
		}
	}
}
