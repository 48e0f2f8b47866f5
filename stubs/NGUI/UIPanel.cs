// Stand-in for NGUI's UIPanel: clip range and update flags as plain state.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
	public bool disableUpdateWhenPause;
	public bool widgetsAreStatic;
}
