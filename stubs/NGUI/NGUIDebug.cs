// Stand-in for NGUI's NGUIDebug: its log goes to the console.
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
	public static void Log(string text)
	{
		Debug.Log(text);
	}
}
