/*
 * Keeps at most one tips panel alive through the static currentTips. Create releases any existing
 * panel, loads the prefab under the UI camera and wires its anchor and mask to that camera. OK and
 * Close both destroy the panel. OK also sets normal start mode and station race mode, and moves
 * the garage to level selection.
 */
using UnityEngine;

public class MenuTutorialTips : MonoBehaviour 
{
	static private MenuTutorialTips currentTips;
	public UIStretch m_Mask;
	
	static public MenuTutorialTips Create()
	{
		ReleaseObject();

		Camera camera = ssGame.UICamera;

		// Returns null without creating anything when there is no UI camera; the previous panel
		// has already been released by this point.
		if( camera == null )
			return null;

		GameObject oMenuCam = camera.gameObject;

		GameObject oTipsPanel = null;
		if (oMenuCam != null)
		{
			oTipsPanel = Instantiate(Resources.Load("UI/Normal/MenuTutorialTips")) as GameObject;
			oTipsPanel.transform.parent = oMenuCam.transform;
			oTipsPanel.transform.localPosition = new Vector3(0f, 0f, -20f);
			oTipsPanel.transform.localRotation = Quaternion.identity;
			oTipsPanel.transform.localScale = Vector3.one;
			oTipsPanel.GetComponent<UIAnchor>().uiCamera = oMenuCam.camera;
			oTipsPanel.GetComponent<MenuTutorialTips>().m_Mask.uiCamera = oMenuCam.camera;
		}
		else
		{
			return null;
		}
		
		MenuTutorialTips tips = oTipsPanel.GetComponent<MenuTutorialTips>();
		currentTips = tips;
		return tips;
	}

	static public void ReleaseObject()
	{
		if( currentTips != null )
		{
			Destroy(currentTips.gameObject);
			// Clearing the reference makes repeated ReleaseObject calls do nothing.
			currentTips = null;
		}
	}

	public void OnClickOK()
	{
		ReleaseObject();

		ssGameData.m_StartGameMode = ssGameData.StartGameMode.Normal;
		ssPlayerInfo.m_RaceMode = Protocol.GameMode.GM_STATION;
		ViewGarage.Instance.SetUIState(ViewGarage.UIState.SELECT_LEVEL);
	}

	public void OnClickClose()
	{
		ReleaseObject();
	}
}
