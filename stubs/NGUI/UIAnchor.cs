// Stand-in for NGUI's UIAnchor: camera and offset as plain state (no screen to anchor to).
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public Vector2 relativeOffset;
}
