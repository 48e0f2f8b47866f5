// Stand-in for NGUI's NGUITools: the helpers the game calls (sounds are silent: there is no audio).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Volume of UI sounds; kept, though no sound is played.</summary>
	public static float soundVolume = 1f;

	public static void PlaySound(AudioClip clip)
	{
	}

	public static void PlaySound(AudioClip clip, float volume, float pitch)
	{
	}

	/// <summary>A random integer from min to max, both included.</summary>
	public static int RandomRange(int min, int max)
	{
		if (min == max)
		{
			return min;
		}
		return Random.Range(min, max + 1);
	}

	/// <summary>Destroys obj; a GameObject leaves its parent at once, so the parent's children no longer list it.</summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	/// <summary>
	/// Switches go off, or on; switching on also switches on its children when all of them are off
	/// (as SetActiveRecursively(false) leaves them), down the tree.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			go.SetActive(false);
		}
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < t.childCount; ++i)
		{
			Activate(t.GetChild(i));
		}
	}
}
