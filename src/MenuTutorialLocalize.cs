/*
 * Shows this object only when the current localization language equals myLanguage, checked once in
 * Start.
 */
using UnityEngine;

public class MenuTutorialLocalize : MonoBehaviour 
{
	public string myLanguage; 

	void Start () 
	{
		gameObject.SetActiveRecursively(Localization.instance.currentLanguage.Equals(myLanguage));
	}

	void Update () 
	{
	}
}
