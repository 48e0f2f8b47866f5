// Stand-in for NGUI's UIStretch: its camera as plain state (no screen to stretch to).
using UnityEngine;

public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
}
