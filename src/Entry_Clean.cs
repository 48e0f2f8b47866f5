/*
 * Unloads unused assets, then loads scene index 1 asynchronously, starting from Awake.
 */
using UnityEngine;
using System.Collections;

public class Entry_Clean : MonoBehaviour
{
	
	void Awake()
    {
	    StartCoroutine(LoadLevel());
	}
	
    IEnumerator LoadLevel()
    {
        yield return Resources.UnloadUnusedAssets();

        yield return Application.LoadLevelAsync(1);
    }
}
