/*
 * PlayOver sets m_IsShowComicOver on the LoadingScene component of the GameObject named
 * ViewLoading.
 */
using UnityEngine;

public class ViewLoadingComic : MonoBehaviour 
{	
	public void PlayOver()
	{
		LoadingScene script = GameObject.Find("ViewLoading").GetComponent<LoadingScene>();
		script.m_IsShowComicOver = true;
	}
}
