/*
 * Makes this scene's camera the global UI camera, without clearing, and opens the tutorial end
 * menu on start.
 */
using UnityEngine;

public class ViewTutorialEnd : MonoBehaviour
{
	public Camera m_UICamera;
	
	private GameObject cachedGo;

	private void Awake() 
	{ 
		cachedGo = gameObject;
	}
	
	void Start () 
	{
		m_UICamera.clearFlags = CameraClearFlags.Nothing;
		ssGame.UICamera = m_UICamera;

		MenuComponent<MenuEndTutorial>.Create(null, cachedGo, m_UICamera, "UI/Normal/MenuTutorialEnd", true).Visable(true);
	}
}
