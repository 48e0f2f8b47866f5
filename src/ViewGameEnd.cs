/*
 * Sets up the end-of-race view. It registers itself as the static instance, hands its camera to
 * ssGame as the UI camera, and in SetGameEndMode creates the matching result menu under its own
 * GameObject. The World PVP start mode is checked before the race mode; friend challenge modes get
 * the PVP end menu, and all other modes get the normal one.
 */
using UnityEngine;

public class ViewGameEnd : MonoBehaviour 
{
	private static ViewGameEnd m_View=null;
	public static ViewGameEnd Instance{get {return m_View;}}
	
	public Camera m_UICamera;

	private GameObject cachedGo =null;
	public Transform m_CameraCar;						//跟随的资源
	
	void Awake()
	{
		m_View = this;
        cachedGo = gameObject;
	}
	
	void Start()
	{
		// This camera clears nothing, so it draws over what other cameras have already rendered.
		m_UICamera.clearFlags = CameraClearFlags.Nothing;
        ssGame.UICamera = m_UICamera;
			
		// The followed car transform is detached from this view's hierarchy.
		m_CameraCar.parent = null;		
	}

	public void SetGameEndMode(Protocol.GameMode raceMode)
	{
        if (ssGameData.m_StartGameMode == ssGameData.StartGameMode.WorldPVP)
        {
            WorldPVPSettle script = MenuComponent<WorldPVPSettle>.Create(null, cachedGo, m_UICamera, "UI/PVP/WorldPVPSettle", true);
            WorldPVPSettle.m_ShowResultInGarage = false;
            script.Visable(true);
        }
        else if (raceMode == Protocol.GameMode.GM_TAKEN_FRIEND_CHALLENGE ||
            raceMode == Protocol.GameMode.GM_FRIEND_CHALLENGE)
        {
            MenuEndPVP script = MenuComponent<MenuEndPVP>.Create(null, cachedGo, m_UICamera, "UI/Normal/MenuEndPVP", true);
            script.Visable(true);
        }
        else
        {
            MenuEndNormal script = MenuComponent<MenuEndNormal>.Create(null, cachedGo, m_UICamera, "UI/Normal/MenuEndNormal", true);
            script.Visable(true);
        }
		
	}	
}
