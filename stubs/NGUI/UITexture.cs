// Stand-in for NGUI's UITexture: the texture it shows as plain state.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
