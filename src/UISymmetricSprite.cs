using UnityEngine;

/// <summary>
/// A sprite that can be drawn as its image plus the image mirrored beside it (m_Symmetric), which
/// makes it twice as wide. The medal screens mirror narrow icons.
/// </summary>
public class UISymmetricSprite : UISprite
{
	public bool m_Symmetric;

	public override void MakeSizePerfect()
	{
		Rect r = sprite.outer;
		if (r.width > 0f && r.height > 0f)
		{
			transform.localScale = new Vector3(m_Symmetric ? r.width * 2f : r.width, r.height, 1f);
		}
	}
}
