// Stand-in for NGUI's UISprite: atlas and sprite name as plain state; sizing follows the sprite's rectangle when it has one.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	UIAtlas.Sprite mLoose;

	/// <summary>The atlas entry for spriteName (an empty one when the sprite has no atlas).</summary>
	public UIAtlas.Sprite sprite
	{
		get
		{
			if (atlas != null)
			{
				return atlas.GetSprite(spriteName);
			}
			if (mLoose == null || mLoose.name != spriteName)
			{
				mLoose = new UIAtlas.Sprite();
				mLoose.name = spriteName;
			}
			return mLoose;
		}
	}

	public override void MakePixelPerfect()
	{
		MakeSizePerfect();
	}

	/// <summary>Scales the widget to the sprite's size; a sprite without a size leaves the scale alone.</summary>
	public virtual void MakeSizePerfect()
	{
		Rect r = sprite.outer;
		if (r.width > 0f && r.height > 0f)
		{
			transform.localScale = new Vector3(r.width, r.height, 1f);
		}
	}
}
