// Stand-in for NGUI's UIWidget: colour, alpha and depth kept as plain state (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum E_Check
	{
		No,
		Yes,
	}

	public Color color = new Color(1f, 1f, 1f, 1f);
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public Transform cachedTransform { get { return transform; } }

	/// <summary>Sizes the widget to its content; without art there is no size to take.</summary>
	public virtual void MakePixelPerfect()
	{
	}
}
