using UnityEngine;

/// <summary>
/// Puts a scrolled (clipped) panel back where it started: the panel's position and clip centre
/// as they were when this woke. The clip size is kept.
/// </summary>
public class ClipPanelInitPos : MonoBehaviour
{
	public UIPanel m_ClipPanel;

	Vector3 m_InitPos;
	Vector4 m_InitClip;

	void Awake()
	{
		m_InitPos = m_ClipPanel.transform.localPosition;
		m_InitClip = m_ClipPanel.clipRange;
	}

	public void SetClipPanelInit()
	{
		// A running spring would pull the panel away from the position set below.
		UIDraggablePanel drag = m_ClipPanel.GetComponent<UIDraggablePanel>();
		if (drag != null)
		{
			drag.DisableSpring();
		}
		m_ClipPanel.transform.localPosition = m_InitPos;
		m_ClipPanel.clipRange = new Vector4(m_InitClip.x, m_InitClip.y, m_ClipPanel.clipRange.z, m_ClipPanel.clipRange.w);
	}
}
