// Stand-in for NGUI's UISlider: its value (0..1) as plain state.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
