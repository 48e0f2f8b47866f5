// Stand-in for NGUI's UIButton: whether the button takes clicks (UICamera.Press skips a disabled one).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;

	/// <summary>A disabled button gets no clicks; its collider, if it has one, follows.</summary>
	public bool isEnabled
	{
		get { return mEnabled; }
		set
		{
			mEnabled = value;
			Collider c = collider;
			if (c != null)
			{
				c.enabled = value;
			}
		}
	}
}
