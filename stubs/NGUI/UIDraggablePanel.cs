// Stand-in for NGUI's UIDraggablePanel: drag scale as plain state; ResetPosition scrolls the panel back to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = new Vector3(1f, 1f, 1f);

	bool mStarted;
	Vector3 mStartPos;
	Vector4 mStartClip;

	protected void Awake()
	{
		mStartPos = transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			mStartClip = panel.clipRange;
		}
		mStarted = true;
	}

	/// <summary>Stops a running spring; a drag never springs here, so there is nothing to stop.</summary>
	public void DisableSpring()
	{
	}

	/// <summary>Moves the panel and its clip window back to their start.</summary>
	public void ResetPosition()
	{
		if (!mStarted)
		{
			return;
		}
		transform.localPosition = mStartPos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipRange = mStartClip;
		}
	}
}
